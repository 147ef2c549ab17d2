namespace HMD_VS1W_SettingApp
{
	partial class BrightPreset
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrightPreset));
			this.text_preset_1 = new System.Windows.Forms.TextBox();
			this.label_R_p1 = new System.Windows.Forms.Label();
			this.L_val_preset_1 = new System.Windows.Forms.Label();
			this.label_L_p1 = new System.Windows.Forms.Label();
			this.R_val_preset_1 = new System.Windows.Forms.Label();
			this.label_L_p2 = new System.Windows.Forms.Label();
			this.R_val_preset_2 = new System.Windows.Forms.Label();
			this.label_R_p2 = new System.Windows.Forms.Label();
			this.L_val_preset_2 = new System.Windows.Forms.Label();
			this.text_preset_2 = new System.Windows.Forms.TextBox();
			this.label_L_p3 = new System.Windows.Forms.Label();
			this.R_val_preset_3 = new System.Windows.Forms.Label();
			this.label_R_p3 = new System.Windows.Forms.Label();
			this.L_val_preset_3 = new System.Windows.Forms.Label();
			this.text_preset_3 = new System.Windows.Forms.TextBox();
			this.label_L_p4 = new System.Windows.Forms.Label();
			this.R_val_preset_4 = new System.Windows.Forms.Label();
			this.label_R_p4 = new System.Windows.Forms.Label();
			this.L_val_preset_4 = new System.Windows.Forms.Label();
			this.text_preset_4 = new System.Windows.Forms.TextBox();
			this.button_P_set = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// text_preset_1
			// 
			this.text_preset_1.Location = new System.Drawing.Point(22, 17);
			this.text_preset_1.MaxLength = 8;
			this.text_preset_1.Name = "text_preset_1";
			this.text_preset_1.Size = new System.Drawing.Size(131, 19);
			this.text_preset_1.TabIndex = 0;
			// 
			// label_R_p1
			// 
			this.label_R_p1.AutoSize = true;
			this.label_R_p1.Location = new System.Drawing.Point(206, 20);
			this.label_R_p1.Name = "label_R_p1";
			this.label_R_p1.Size = new System.Drawing.Size(19, 12);
			this.label_R_p1.TabIndex = 22;
			this.label_R_p1.Text = "R :";
			// 
			// L_val_preset_1
			// 
			this.L_val_preset_1.AutoSize = true;
			this.L_val_preset_1.Location = new System.Drawing.Point(179, 20);
			this.L_val_preset_1.Name = "L_val_preset_1";
			this.L_val_preset_1.Size = new System.Drawing.Size(11, 12);
			this.L_val_preset_1.TabIndex = 21;
			this.L_val_preset_1.Text = "0";
			// 
			// label_L_p1
			// 
			this.label_L_p1.AutoSize = true;
			this.label_L_p1.Location = new System.Drawing.Point(159, 20);
			this.label_L_p1.Name = "label_L_p1";
			this.label_L_p1.Size = new System.Drawing.Size(17, 12);
			this.label_L_p1.TabIndex = 23;
			this.label_L_p1.Text = "L :";
			// 
			// R_val_preset_1
			// 
			this.R_val_preset_1.AutoSize = true;
			this.R_val_preset_1.Location = new System.Drawing.Point(226, 20);
			this.R_val_preset_1.Name = "R_val_preset_1";
			this.R_val_preset_1.Size = new System.Drawing.Size(11, 12);
			this.R_val_preset_1.TabIndex = 24;
			this.R_val_preset_1.Text = "0";
			// 
			// label_L_p2
			// 
			this.label_L_p2.AutoSize = true;
			this.label_L_p2.Location = new System.Drawing.Point(159, 70);
			this.label_L_p2.Name = "label_L_p2";
			this.label_L_p2.Size = new System.Drawing.Size(17, 12);
			this.label_L_p2.TabIndex = 28;
			this.label_L_p2.Text = "L :";
			// 
			// R_val_preset_2
			// 
			this.R_val_preset_2.AutoSize = true;
			this.R_val_preset_2.Location = new System.Drawing.Point(226, 70);
			this.R_val_preset_2.Name = "R_val_preset_2";
			this.R_val_preset_2.Size = new System.Drawing.Size(11, 12);
			this.R_val_preset_2.TabIndex = 29;
			this.R_val_preset_2.Text = "0";
			// 
			// label_R_p2
			// 
			this.label_R_p2.AutoSize = true;
			this.label_R_p2.Location = new System.Drawing.Point(206, 70);
			this.label_R_p2.Name = "label_R_p2";
			this.label_R_p2.Size = new System.Drawing.Size(19, 12);
			this.label_R_p2.TabIndex = 27;
			this.label_R_p2.Text = "R :";
			// 
			// L_val_preset_2
			// 
			this.L_val_preset_2.AutoSize = true;
			this.L_val_preset_2.Location = new System.Drawing.Point(179, 70);
			this.L_val_preset_2.Name = "L_val_preset_2";
			this.L_val_preset_2.Size = new System.Drawing.Size(11, 12);
			this.L_val_preset_2.TabIndex = 26;
			this.L_val_preset_2.Text = "0";
			// 
			// text_preset_2
			// 
			this.text_preset_2.Location = new System.Drawing.Point(22, 67);
			this.text_preset_2.MaxLength = 8;
			this.text_preset_2.Name = "text_preset_2";
			this.text_preset_2.Size = new System.Drawing.Size(131, 19);
			this.text_preset_2.TabIndex = 25;
			// 
			// label_L_p3
			// 
			this.label_L_p3.AutoSize = true;
			this.label_L_p3.Location = new System.Drawing.Point(159, 115);
			this.label_L_p3.Name = "label_L_p3";
			this.label_L_p3.Size = new System.Drawing.Size(17, 12);
			this.label_L_p3.TabIndex = 33;
			this.label_L_p3.Text = "L :";
			// 
			// R_val_preset_3
			// 
			this.R_val_preset_3.AutoSize = true;
			this.R_val_preset_3.Location = new System.Drawing.Point(226, 115);
			this.R_val_preset_3.Name = "R_val_preset_3";
			this.R_val_preset_3.Size = new System.Drawing.Size(11, 12);
			this.R_val_preset_3.TabIndex = 34;
			this.R_val_preset_3.Text = "0";
			// 
			// label_R_p3
			// 
			this.label_R_p3.AutoSize = true;
			this.label_R_p3.Location = new System.Drawing.Point(204, 115);
			this.label_R_p3.Name = "label_R_p3";
			this.label_R_p3.Size = new System.Drawing.Size(19, 12);
			this.label_R_p3.TabIndex = 32;
			this.label_R_p3.Text = "R :";
			// 
			// L_val_preset_3
			// 
			this.L_val_preset_3.AutoSize = true;
			this.L_val_preset_3.Location = new System.Drawing.Point(179, 115);
			this.L_val_preset_3.Name = "L_val_preset_3";
			this.L_val_preset_3.Size = new System.Drawing.Size(11, 12);
			this.L_val_preset_3.TabIndex = 31;
			this.L_val_preset_3.Text = "0";
			// 
			// text_preset_3
			// 
			this.text_preset_3.Location = new System.Drawing.Point(22, 112);
			this.text_preset_3.MaxLength = 8;
			this.text_preset_3.Name = "text_preset_3";
			this.text_preset_3.Size = new System.Drawing.Size(131, 19);
			this.text_preset_3.TabIndex = 30;
			// 
			// label_L_p4
			// 
			this.label_L_p4.AutoSize = true;
			this.label_L_p4.Location = new System.Drawing.Point(159, 165);
			this.label_L_p4.Name = "label_L_p4";
			this.label_L_p4.Size = new System.Drawing.Size(17, 12);
			this.label_L_p4.TabIndex = 38;
			this.label_L_p4.Text = "L :";
			// 
			// R_val_preset_4
			// 
			this.R_val_preset_4.AutoSize = true;
			this.R_val_preset_4.Location = new System.Drawing.Point(226, 165);
			this.R_val_preset_4.Name = "R_val_preset_4";
			this.R_val_preset_4.Size = new System.Drawing.Size(11, 12);
			this.R_val_preset_4.TabIndex = 39;
			this.R_val_preset_4.Text = "0";
			// 
			// label_R_p4
			// 
			this.label_R_p4.AutoSize = true;
			this.label_R_p4.Location = new System.Drawing.Point(206, 165);
			this.label_R_p4.Name = "label_R_p4";
			this.label_R_p4.Size = new System.Drawing.Size(19, 12);
			this.label_R_p4.TabIndex = 37;
			this.label_R_p4.Text = "R :";
			// 
			// L_val_preset_4
			// 
			this.L_val_preset_4.AutoSize = true;
			this.L_val_preset_4.Location = new System.Drawing.Point(179, 165);
			this.L_val_preset_4.Name = "L_val_preset_4";
			this.L_val_preset_4.Size = new System.Drawing.Size(11, 12);
			this.L_val_preset_4.TabIndex = 36;
			this.L_val_preset_4.Text = "0";
			// 
			// text_preset_4
			// 
			this.text_preset_4.Location = new System.Drawing.Point(22, 162);
			this.text_preset_4.MaxLength = 8;
			this.text_preset_4.Name = "text_preset_4";
			this.text_preset_4.Size = new System.Drawing.Size(131, 19);
			this.text_preset_4.TabIndex = 35;
			// 
			// button_P_set
			// 
			this.button_P_set.Location = new System.Drawing.Point(188, 200);
			this.button_P_set.Name = "button_P_set";
			this.button_P_set.Size = new System.Drawing.Size(75, 23);
			this.button_P_set.TabIndex = 40;
			this.button_P_set.Text = "Set";
			this.button_P_set.UseVisualStyleBackColor = true;
			this.button_P_set.Click += new System.EventHandler(this.button_P_set_Click);
			// 
			// BrightPreset
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(273, 230);
			this.Controls.Add(this.button_P_set);
			this.Controls.Add(this.label_L_p4);
			this.Controls.Add(this.R_val_preset_4);
			this.Controls.Add(this.label_R_p4);
			this.Controls.Add(this.L_val_preset_4);
			this.Controls.Add(this.text_preset_4);
			this.Controls.Add(this.label_L_p3);
			this.Controls.Add(this.R_val_preset_3);
			this.Controls.Add(this.label_R_p3);
			this.Controls.Add(this.L_val_preset_3);
			this.Controls.Add(this.text_preset_3);
			this.Controls.Add(this.label_L_p2);
			this.Controls.Add(this.R_val_preset_2);
			this.Controls.Add(this.label_R_p2);
			this.Controls.Add(this.L_val_preset_2);
			this.Controls.Add(this.text_preset_2);
			this.Controls.Add(this.label_L_p1);
			this.Controls.Add(this.R_val_preset_1);
			this.Controls.Add(this.label_R_p1);
			this.Controls.Add(this.L_val_preset_1);
			this.Controls.Add(this.text_preset_1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BrightPreset";
			this.Text = global::HMD_VS1W_SettingApp.Properties.Resources.PRESET_SETTING;
			this.Load += new System.EventHandler(this.BrightPreset_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox text_preset_1;
		private System.Windows.Forms.Label label_R_p1;
		private System.Windows.Forms.Label L_val_preset_1;
		private System.Windows.Forms.Label label_L_p1;
		private System.Windows.Forms.Label R_val_preset_1;
		private System.Windows.Forms.Label label_L_p2;
		private System.Windows.Forms.Label R_val_preset_2;
		private System.Windows.Forms.Label label_R_p2;
		private System.Windows.Forms.Label L_val_preset_2;
		private System.Windows.Forms.TextBox text_preset_2;
		private System.Windows.Forms.Label label_L_p3;
		private System.Windows.Forms.Label R_val_preset_3;
		private System.Windows.Forms.Label label_R_p3;
		private System.Windows.Forms.Label L_val_preset_3;
		private System.Windows.Forms.TextBox text_preset_3;
		private System.Windows.Forms.Label label_L_p4;
		private System.Windows.Forms.Label R_val_preset_4;
		private System.Windows.Forms.Label label_R_p4;
		private System.Windows.Forms.Label L_val_preset_4;
		private System.Windows.Forms.TextBox text_preset_4;
		private System.Windows.Forms.Button button_P_set;
	}
}
