namespace IPD_Adjust
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.button_minus = new System.Windows.Forms.Button();
            this.button_plus = new System.Windows.Forms.Button();
            this.label_ipd = new System.Windows.Forms.Label();
            this.label_value = new System.Windows.Forms.Label();
            this.label_difference = new System.Windows.Forms.Label();
            this.button_reset = new System.Windows.Forms.Button();
            this.label_default = new System.Windows.Forms.Label();
            this.label_defaultIpd = new System.Windows.Forms.Label();
            this.label_offset = new System.Windows.Forms.Label();
            this.label_offsetvalue = new System.Windows.Forms.Label();
            this.button_exit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.licenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_minus
            // 
            this.button_minus.BackColor = System.Drawing.Color.SkyBlue;
            this.button_minus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_minus.FlatAppearance.BorderSize = 0;
            this.button_minus.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_minus.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_minus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_minus.Font = new System.Drawing.Font("Yu Gothic UI", 72F);
            this.button_minus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_minus.Location = new System.Drawing.Point(21, 374);
            this.button_minus.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_minus.Name = "button_minus";
            this.button_minus.Size = new System.Drawing.Size(214, 200);
            this.button_minus.TabIndex = 0;
            this.button_minus.TabStop = false;
            this.button_minus.UseVisualStyleBackColor = false;
            this.button_minus.Click += new System.EventHandler(this.Button_minus_Click);
            this.button_minus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_minus_mousedown);
            this.button_minus.MouseEnter += new System.EventHandler(this.Button_minus_mouseover);
            this.button_minus.MouseLeave += new System.EventHandler(this.Button_minus_mouseleave);
            this.button_minus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_minus_mouseup);
            // 
            // button_plus
            // 
            this.button_plus.BackColor = System.Drawing.Color.SkyBlue;
            this.button_plus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_plus.FlatAppearance.BorderSize = 0;
            this.button_plus.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_plus.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_plus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_plus.Font = new System.Drawing.Font("Yu Gothic UI", 72F);
            this.button_plus.Location = new System.Drawing.Point(639, 374);
            this.button_plus.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_plus.Name = "button_plus";
            this.button_plus.Size = new System.Drawing.Size(214, 200);
            this.button_plus.TabIndex = 1;
            this.button_plus.TabStop = false;
            this.button_plus.UseVisualStyleBackColor = false;
            this.button_plus.Click += new System.EventHandler(this.Button_plus_Click);
            this.button_plus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_plus_mousedown);
            this.button_plus.MouseEnter += new System.EventHandler(this.Button_plus_mouseover);
            this.button_plus.MouseLeave += new System.EventHandler(this.Button_plus_mouseleave);
            this.button_plus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_plus_mouseup);
            // 
            // label_ipd
            // 
            this.label_ipd.AutoSize = true;
            this.label_ipd.Font = new System.Drawing.Font("HGPｺﾞｼｯｸE", 72F, System.Drawing.FontStyle.Bold);
            this.label_ipd.Location = new System.Drawing.Point(344, 94);
            this.label_ipd.Name = "label_ipd";
            this.label_ipd.Size = new System.Drawing.Size(177, 97);
            this.label_ipd.TabIndex = 2;
            this.label_ipd.Text = "IPD";
            this.label_ipd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_value
            // 
            this.label_value.AutoSize = true;
            this.label_value.Font = new System.Drawing.Font("HGPｺﾞｼｯｸE", 48F);
            this.label_value.Location = new System.Drawing.Point(310, 194);
            this.label_value.Name = "label_value";
            this.label_value.Size = new System.Drawing.Size(0, 64);
            this.label_value.TabIndex = 3;
            this.label_value.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_difference
            // 
            this.label_difference.AutoSize = true;
            this.label_difference.Enabled = false;
            this.label_difference.Font = new System.Drawing.Font("Yu Gothic UI", 26.25F);
            this.label_difference.Location = new System.Drawing.Point(69, 278);
            this.label_difference.Name = "label_difference";
            this.label_difference.Size = new System.Drawing.Size(111, 47);
            this.label_difference.TabIndex = 4;
            this.label_difference.Text = "+ or -";
            this.label_difference.Visible = false;
            // 
            // button_reset
            // 
            this.button_reset.BackColor = System.Drawing.Color.SkyBlue;
            this.button_reset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_reset.Cursor = System.Windows.Forms.Cursors.AppStarting;
            this.button_reset.FlatAppearance.BorderSize = 0;
            this.button_reset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_reset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_reset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_reset.ForeColor = System.Drawing.Color.Silver;
            this.button_reset.Location = new System.Drawing.Point(12, 35);
            this.button_reset.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_reset.Name = "button_reset";
            this.button_reset.Size = new System.Drawing.Size(111, 104);
            this.button_reset.TabIndex = 6;
            this.button_reset.TabStop = false;
            this.button_reset.UseVisualStyleBackColor = false;
            this.button_reset.Click += new System.EventHandler(this.Button_reset_Click);
            this.button_reset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_reset_mousedown);
            this.button_reset.MouseEnter += new System.EventHandler(this.Button_reset_mouseover);
            this.button_reset.MouseLeave += new System.EventHandler(this.Button_reset_mouseleave);
            this.button_reset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_reset_mouseup);
            // 
            // label_default
            // 
            this.label_default.AutoSize = true;
            this.label_default.Enabled = false;
            this.label_default.Font = new System.Drawing.Font("Yu Gothic UI", 26.25F);
            this.label_default.Location = new System.Drawing.Point(62, 160);
            this.label_default.Name = "label_default";
            this.label_default.Size = new System.Drawing.Size(132, 47);
            this.label_default.TabIndex = 7;
            this.label_default.Text = "Default";
            this.label_default.Visible = false;
            // 
            // label_defaultIpd
            // 
            this.label_defaultIpd.AutoSize = true;
            this.label_defaultIpd.Enabled = false;
            this.label_defaultIpd.Font = new System.Drawing.Font("Yu Gothic UI", 27.75F);
            this.label_defaultIpd.Location = new System.Drawing.Point(71, 198);
            this.label_defaultIpd.Name = "label_defaultIpd";
            this.label_defaultIpd.Size = new System.Drawing.Size(108, 50);
            this.label_defaultIpd.TabIndex = 8;
            this.label_defaultIpd.Text = "value";
            this.label_defaultIpd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_defaultIpd.Visible = false;
            // 
            // label_offset
            // 
            this.label_offset.AutoSize = true;
            this.label_offset.Font = new System.Drawing.Font("HGPｺﾞｼｯｸE", 54.75F, System.Drawing.FontStyle.Bold);
            this.label_offset.Location = new System.Drawing.Point(258, 388);
            this.label_offset.Name = "label_offset";
            this.label_offset.Size = new System.Drawing.Size(360, 73);
            this.label_offset.TabIndex = 9;
            this.label_offset.Text = "IPD Offset";
            this.label_offset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_offsetvalue
            // 
            this.label_offsetvalue.AutoSize = true;
            this.label_offsetvalue.Font = new System.Drawing.Font("HGPｺﾞｼｯｸE", 48F);
            this.label_offsetvalue.Location = new System.Drawing.Point(305, 469);
            this.label_offsetvalue.Name = "label_offsetvalue";
            this.label_offsetvalue.Size = new System.Drawing.Size(0, 64);
            this.label_offsetvalue.TabIndex = 10;
            this.label_offsetvalue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_exit
            // 
            this.button_exit.BackColor = System.Drawing.Color.SkyBlue;
            this.button_exit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_exit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_exit.FlatAppearance.BorderSize = 0;
            this.button_exit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_exit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_exit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_exit.Location = new System.Drawing.Point(741, 35);
            this.button_exit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_exit.Name = "button_exit";
            this.button_exit.Size = new System.Drawing.Size(111, 104);
            this.button_exit.TabIndex = 11;
            this.button_exit.TabStop = false;
            this.button_exit.UseVisualStyleBackColor = false;
            this.button_exit.Click += new System.EventHandler(this.Button_exit_Click);
            this.button_exit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_exit_mousedown);
            this.button_exit.MouseEnter += new System.EventHandler(this.Button_exit_mouseover);
            this.button_exit.MouseLeave += new System.EventHandler(this.Button_exit_mouseleave);
            this.button_exit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_exit_mouseup);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Font = new System.Drawing.Font("Yu Gothic UI Semibold", 15.75F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(356, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 30);
            this.label1.TabIndex = 12;
            this.label1.Text = "version : 1.0.0";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.licenceToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(864, 24);
            this.menuStrip1.TabIndex = 13;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // licenceToolStripMenuItem
            // 
            this.licenceToolStripMenuItem.Name = "licenceToolStripMenuItem";
            this.licenceToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.licenceToolStripMenuItem.Text = "License";
            this.licenceToolStripMenuItem.Click += new System.EventHandler(this.licenceToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AcceptButton = this.button_reset;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.button_exit;
            this.ClientSize = new System.Drawing.Size(864, 583);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_exit);
            this.Controls.Add(this.label_offsetvalue);
            this.Controls.Add(this.label_offset);
            this.Controls.Add(this.label_defaultIpd);
            this.Controls.Add(this.label_default);
            this.Controls.Add(this.button_reset);
            this.Controls.Add(this.label_difference);
            this.Controls.Add(this.label_value);
            this.Controls.Add(this.label_ipd);
            this.Controls.Add(this.button_plus);
            this.Controls.Add(this.button_minus);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "MainForm";
            this.Text = "HMD-VS1W IPD Adjustment software";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Button button_minus;
        private System.Windows.Forms.Button button_plus;
        private System.Windows.Forms.Label label_ipd;
        private System.Windows.Forms.Label label_value;
        private System.Windows.Forms.Label label_difference;
        private System.Windows.Forms.Button button_reset;
        private System.Windows.Forms.Label label_default;
        private System.Windows.Forms.Label label_defaultIpd;
        private System.Windows.Forms.Label label_offset;
        private System.Windows.Forms.Label label_offsetvalue;
        private System.Windows.Forms.Button button_exit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem licenceToolStripMenuItem;
    }
}
