/*
 * Lets the user rename presets 1-4. Load fills each row from indices 1-4 of the name and
 * left/right value arrays, which the caller must set first with at least five entries. Set checks
 * each name, writes it straight into the MainForm's Preset_Name, closes the window and then runs
 * MainForm.Preset_Name_SetButton_Click.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace HMD_VS1W_SettingApp
{
	public partial class BrightPreset : Form
	{
		private MainForm _mainForm;

		public string[] Preset_Name { get; set; }

		public int[] Preset_Val_L { get; set; }

		public int[] Preset_Val_R { get; set; }

		public int Presets { get; set; }

		public BrightPreset(MainForm mainForm)
		{
			_mainForm = mainForm;

			MaximizeBox = !MaximizeBox;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			InitializeComponent();
		}

		private void BrightPreset_Load(object sender, EventArgs e)
        {
			Set_MainForm_Preset();
		}

		private void Set_MainForm_Preset()
        {
			string[] str_priset_valL = Preset_Val_L.Select(x => x.ToString()).ToArray();
			string[] str_priset_valR = Preset_Val_R.Select(x => x.ToString()).ToArray();

			text_preset_1.Text = Preset_Name[1];
			L_val_preset_1.Text = str_priset_valL[1];
			R_val_preset_1.Text = str_priset_valR[1];

			text_preset_2.Text = Preset_Name[2];
			L_val_preset_2.Text = str_priset_valL[2];
			R_val_preset_2.Text = str_priset_valR[2];

			text_preset_3.Text = Preset_Name[3];
			L_val_preset_3.Text = str_priset_valL[3];
			R_val_preset_3.Text = str_priset_valR[3];

			text_preset_4.Text = Preset_Name[4];
			L_val_preset_4.Text = str_priset_valL[4];
			R_val_preset_4.Text = str_priset_valR[4];
		}

        private void button_P_set_Click(object sender, EventArgs e)
        {
			// Slot 0 is copied unchanged and is never edited here.
			string[] str_priset_name = new string[5];
			str_priset_name[0] = Preset_Name[0];
			str_priset_name[1] = text_preset_1.Text;
			str_priset_name[2] = text_preset_2.Text;
			str_priset_name[3] = text_preset_3.Text;
			str_priset_name[4] = text_preset_4.Text;

			// Checks indices 1 to Presets - 1; with Presets = 3, only boxes 1 and 2 are checked
			// and stored.
			for (int i = 1; i < Presets; i++)
            {
				try
				{
					//空のテキストをチェック
					if (string.IsNullOrEmpty(str_priset_name[i]))
					{
						MessageBox.Show("Cannot use an empty name.", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						// Returning keeps the form open, yet names from earlier indices are
						// already stored in the main form.
						return;
					}

					//使用禁止記号が無いかチェックする
					if (!Regex.IsMatch(str_priset_name[i], @"^[\x21-\x7E]+$"))
					{
						// Any character outside '!'..'~' fails, so a space or non-ASCII letter
						// rejects a name such as "My set".
						MessageBox.Show("Contains characters that cannot be used.", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					_mainForm.Preset_Name[i] = str_priset_name[i];
				}
				catch (Exception ex)
                {
					// The error is logged and the loop moves on to the next preset.
					Console.Error.WriteLine(ex);
                }
			}
			this.Close();

			// Close does not end this method, so the main form's handler still runs afterwards.
			_mainForm.Preset_Name_SetButton_Click();
        }
    }
}
