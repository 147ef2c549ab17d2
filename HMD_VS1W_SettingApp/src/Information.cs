/*
 * Displays device details that the caller must assign to the properties before showing the form;
 * the Load handler copies them into labels once, and two buttons open the licence and notice
 * windows.
 */
using System;
using System.Windows.Forms;

namespace HMD_VS1W_SettingApp
{
	public partial class Information : Form
	{
		private MainForm _mainForm;

		public string ProductName { get; set; }

		public string SerialNumber { get; set; }

		public int LaunchCount { get; set; }

		public TimeSpan LightingTime { get; set; }

		public string FirmwareVersion { get; set; }

		public string OcmVersionLeft { get; set; }

		public string OcmVersionRight { get; set; }

		public Information(MainForm mainForm)
		{
			_mainForm = mainForm;

			// Flips the default true to false; InitializeComponent sets neither this nor the
			// border style, so both settings stay.
			this.MaximizeBox = !MaximizeBox;
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			InitializeComponent();
		}

		private void Information_Load(object sender, EventArgs e)
        {
			label_title.Text = ProductName + " Information";
			label_no.Text    = SerialNumber;

			label_count_val.Text = LaunchCount.ToString();
			// Uses the default TimeSpan text, e.g. 26 hours shows as "1.02:00:00".
			label_time_val.Text  = LightingTime.ToString();
			label_ver_val.Text   = FirmwareVersion;
			// label_aR_val sits on the row captioned "left", so the left version shows beside that
			// caption.
			label_aR_val.Text    = OcmVersionLeft;
			label_aL_val.Text    = OcmVersionRight;			
		}

        private void button1_Click(object sender, EventArgs e)
        {
			SoftwareLicenseAgreement sla = new SoftwareLicenseAgreement();

			// Show is modeless, so each click opens another window.
			sla.Show();
		}

        private void button2_Click(object sender, EventArgs e)
        {
			Important_Notice_on_Software ins = new Important_Notice_on_Software();

			ins.Show();
		}

    }
}
