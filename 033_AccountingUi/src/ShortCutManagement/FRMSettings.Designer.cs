namespace AccountingUi.ShortCutManagement
{
    partial class FRMSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.TV = new System.Windows.Forms.TreeView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BTNSave = new System.Windows.Forms.Button();
            this.CMBKeys = new System.Windows.Forms.ComboBox();
            this.CHBAlt = new System.Windows.Forms.CheckBox();
            this.CHBShift = new System.Windows.Forms.CheckBox();
            this.CHBCtrl = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TV
            // 
            this.TV.Location = new System.Drawing.Point(211, 12);
            this.TV.Name = "TV";
            this.TV.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TV.RightToLeftLayout = true;
            this.TV.Size = new System.Drawing.Size(441, 384);
            this.TV.TabIndex = 0;
            this.TV.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterSelect);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(193, 390);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.BTNSave);
            this.panel1.Controls.Add(this.CMBKeys);
            this.panel1.Controls.Add(this.CHBAlt);
            this.panel1.Controls.Add(this.CHBShift);
            this.panel1.Controls.Add(this.CHBCtrl);
            this.panel1.Enabled = false;
            this.panel1.Location = new System.Drawing.Point(6, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(179, 359);
            this.panel1.TabIndex = 4;
            // 
            // BTNSave
            // 
            this.BTNSave.Location = new System.Drawing.Point(3, 309);
            this.BTNSave.Name = "BTNSave";
            this.BTNSave.Size = new System.Drawing.Size(173, 47);
            this.BTNSave.TabIndex = 5;
            this.BTNSave.Text = "ذخیره";
            this.BTNSave.UseVisualStyleBackColor = true;
            this.BTNSave.Click += new System.EventHandler(this.BTNSave_Click);
            // 
            // CMBKeys
            // 
            this.CMBKeys.FormattingEnabled = true;
            this.CMBKeys.Location = new System.Drawing.Point(10, 35);
            this.CMBKeys.Name = "CMBKeys";
            this.CMBKeys.Size = new System.Drawing.Size(157, 21);
            this.CMBKeys.TabIndex = 3;
            this.CMBKeys.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CMBKeys_KeyDown);
            // 
            // CHBAlt
            // 
            this.CHBAlt.AutoSize = true;
            this.CHBAlt.Location = new System.Drawing.Point(10, 12);
            this.CHBAlt.Name = "CHBAlt";
            this.CHBAlt.Size = new System.Drawing.Size(38, 17);
            this.CHBAlt.TabIndex = 0;
            this.CHBAlt.Text = "Alt";
            this.CHBAlt.UseVisualStyleBackColor = true;
            // 
            // CHBShift
            // 
            this.CHBShift.AutoSize = true;
            this.CHBShift.Location = new System.Drawing.Point(120, 12);
            this.CHBShift.Name = "CHBShift";
            this.CHBShift.Size = new System.Drawing.Size(47, 17);
            this.CHBShift.TabIndex = 2;
            this.CHBShift.Text = "Shift";
            this.CHBShift.UseVisualStyleBackColor = true;
            // 
            // CHBCtrl
            // 
            this.CHBCtrl.AutoSize = true;
            this.CHBCtrl.Location = new System.Drawing.Point(63, 12);
            this.CHBCtrl.Name = "CHBCtrl";
            this.CHBCtrl.Size = new System.Drawing.Size(41, 17);
            this.CHBCtrl.TabIndex = 1;
            this.CHBCtrl.Text = "Ctrl";
            this.CHBCtrl.UseVisualStyleBackColor = true;
            // 
            // FRMSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 408);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TV);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMSettings";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "تنظیم کلیدهای میانبر";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSettings_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView TV;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox CMBKeys;
        private System.Windows.Forms.CheckBox CHBShift;
        private System.Windows.Forms.CheckBox CHBCtrl;
        private System.Windows.Forms.CheckBox CHBAlt;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button BTNSave;
    }
}
