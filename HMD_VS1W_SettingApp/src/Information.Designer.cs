namespace HMD_VS1W_SettingApp
{
	partial class Information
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Information));
			this.label_title = new System.Windows.Forms.Label();
			this.label_count = new System.Windows.Forms.Label();
			this.label_time = new System.Windows.Forms.Label();
			this.label_ver = new System.Windows.Forms.Label();
			this.label_analogix = new System.Windows.Forms.Label();
			this.label_a_R = new System.Windows.Forms.Label();
			this.label_a_L = new System.Windows.Forms.Label();
			this.label_count_val = new System.Windows.Forms.Label();
			this.label_time_val = new System.Windows.Forms.Label();
			this.label_ver_val = new System.Windows.Forms.Label();
			this.label_aR_val = new System.Windows.Forms.Label();
			this.label_aL_val = new System.Windows.Forms.Label();
			this.label_sirial = new System.Windows.Forms.Label();
			this.label_no = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.label_version = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label_title
			// 
			this.label_title.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_title.ForeColor = System.Drawing.Color.Blue;
			this.label_title.Location = new System.Drawing.Point(12, 9);
			this.label_title.Name = "label_title";
			this.label_title.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_title.Size = new System.Drawing.Size(269, 25);
			this.label_title.TabIndex = 0;
			this.label_title.Text = "info";
			this.label_title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label_count
			// 
			this.label_count.AutoSize = true;
			this.label_count.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_count.Location = new System.Drawing.Point(41, 91);
			this.label_count.Name = "label_count";
			this.label_count.Size = new System.Drawing.Size(96, 12);
			this.label_count.TabIndex = 1;
			this.label_count.Text = "No. of startups";
			// 
			// label_time
			// 
			this.label_time.AutoSize = true;
			this.label_time.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_time.Location = new System.Drawing.Point(41, 122);
			this.label_time.Name = "label_time";
			this.label_time.Size = new System.Drawing.Size(106, 12);
			this.label_time.TabIndex = 2;
			this.label_time.Text = "Illumination time";
			// 
			// label_ver
			// 
			this.label_ver.AutoSize = true;
			this.label_ver.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_ver.Location = new System.Drawing.Point(41, 153);
			this.label_ver.Name = "label_ver";
			this.label_ver.Size = new System.Drawing.Size(109, 12);
			this.label_ver.TabIndex = 3;
			this.label_ver.Text = "Firmware version";
			// 
			// label_analogix
			// 
			this.label_analogix.AutoSize = true;
			this.label_analogix.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_analogix.Location = new System.Drawing.Point(41, 183);
			this.label_analogix.Name = "label_analogix";
			this.label_analogix.Size = new System.Drawing.Size(111, 12);
			this.label_analogix.TabIndex = 4;
			this.label_analogix.Text = "DP driver version";
			// 
			// label_a_R
			// 
			this.label_a_R.AutoSize = true;
			this.label_a_R.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_a_R.Location = new System.Drawing.Point(158, 207);
			this.label_a_R.Name = "label_a_R";
			this.label_a_R.Size = new System.Drawing.Size(33, 12);
			this.label_a_R.TabIndex = 5;
			this.label_a_R.Text = "right";
			// 
			// label_a_L
			// 
			this.label_a_L.AutoSize = true;
			this.label_a_L.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_a_L.Location = new System.Drawing.Point(158, 183);
			this.label_a_L.Name = "label_a_L";
			this.label_a_L.Size = new System.Drawing.Size(26, 12);
			this.label_a_L.TabIndex = 6;
			this.label_a_L.Text = "left";
			// 
			// label_count_val
			// 
			this.label_count_val.Location = new System.Drawing.Point(190, 91);
			this.label_count_val.Name = "label_count_val";
			this.label_count_val.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_count_val.Size = new System.Drawing.Size(63, 12);
			this.label_count_val.TabIndex = 7;
			this.label_count_val.Text = "0";
			// 
			// label_time_val
			// 
			this.label_time_val.Location = new System.Drawing.Point(190, 122);
			this.label_time_val.Name = "label_time_val";
			this.label_time_val.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_time_val.Size = new System.Drawing.Size(63, 12);
			this.label_time_val.TabIndex = 8;
			this.label_time_val.Text = "0";
			// 
			// label_ver_val
			// 
			this.label_ver_val.Location = new System.Drawing.Point(190, 153);
			this.label_ver_val.Name = "label_ver_val";
			this.label_ver_val.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_ver_val.Size = new System.Drawing.Size(63, 12);
			this.label_ver_val.TabIndex = 9;
			this.label_ver_val.Text = "0";
			// 
			// label_aR_val
			// 
			this.label_aR_val.Location = new System.Drawing.Point(190, 183);
			this.label_aR_val.Name = "label_aR_val";
			this.label_aR_val.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_aR_val.Size = new System.Drawing.Size(63, 12);
			this.label_aR_val.TabIndex = 10;
			this.label_aR_val.Text = "0";
			// 
			// label_aL_val
			// 
			this.label_aL_val.Location = new System.Drawing.Point(190, 207);
			this.label_aL_val.Name = "label_aL_val";
			this.label_aL_val.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_aL_val.Size = new System.Drawing.Size(63, 12);
			this.label_aL_val.TabIndex = 11;
			this.label_aL_val.Text = "0";
			// 
			// label_sirial
			// 
			this.label_sirial.AutoSize = true;
			this.label_sirial.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_sirial.Location = new System.Drawing.Point(41, 63);
			this.label_sirial.Name = "label_sirial";
			this.label_sirial.Size = new System.Drawing.Size(88, 12);
			this.label_sirial.TabIndex = 12;
			this.label_sirial.Text = "Serial number";
			// 
			// label_no
			// 
			this.label_no.Location = new System.Drawing.Point(190, 63);
			this.label_no.Name = "label_no";
			this.label_no.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_no.Size = new System.Drawing.Size(63, 12);
			this.label_no.TabIndex = 13;
			this.label_no.Text = "0";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(38, 232);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(213, 23);
			this.button1.TabIndex = 14;
			this.button1.Text = "Software Licensing Agreement";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(38, 261);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(213, 23);
			this.button2.TabIndex = 15;
			this.button2.Text = global::HMD_VS1W_SettingApp.Properties.Resources.IMPORTANT_NOTICE;
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// label_version
			// 
			this.label_version.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_version.ForeColor = System.Drawing.Color.Blue;
			this.label_version.Location = new System.Drawing.Point(12, 37);
			this.label_version.Name = "label_version";
			this.label_version.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label_version.Size = new System.Drawing.Size(269, 18);
			this.label_version.TabIndex = 16;
			this.label_version.Text = "version : 1.0.0";
			this.label_version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Information
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(293, 291);
			this.Controls.Add(this.label_version);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label_no);
			this.Controls.Add(this.label_sirial);
			this.Controls.Add(this.label_aL_val);
			this.Controls.Add(this.label_aR_val);
			this.Controls.Add(this.label_ver_val);
			this.Controls.Add(this.label_time_val);
			this.Controls.Add(this.label_count_val);
			this.Controls.Add(this.label_a_L);
			this.Controls.Add(this.label_a_R);
			this.Controls.Add(this.label_analogix);
			this.Controls.Add(this.label_ver);
			this.Controls.Add(this.label_time);
			this.Controls.Add(this.label_count);
			this.Controls.Add(this.label_title);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Information";
			this.Text = "Information";
			this.Load += new System.EventHandler(this.Information_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label_title;
		private System.Windows.Forms.Label label_count;
		private System.Windows.Forms.Label label_time;
		private System.Windows.Forms.Label label_ver;
		private System.Windows.Forms.Label label_analogix;
		private System.Windows.Forms.Label label_a_R;
		private System.Windows.Forms.Label label_a_L;
		private System.Windows.Forms.Label label_count_val;
		private System.Windows.Forms.Label label_time_val;
		private System.Windows.Forms.Label label_ver_val;
		private System.Windows.Forms.Label label_aR_val;
		private System.Windows.Forms.Label label_aL_val;
		private System.Windows.Forms.Label label_sirial;
		private System.Windows.Forms.Label label_no;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label_version;
	}
}
