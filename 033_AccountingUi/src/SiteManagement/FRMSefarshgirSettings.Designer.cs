namespace AccountingUi.SiteManagement
{
    partial class FRMSefarshgirSettings
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = ((DevComponents.DotNetBar.eButtonColor)(3));
            this.BtnCancel.Image = global::AccountingUi.Properties.Resources.cancel;
            this.BtnCancel.Location = new System.Drawing.Point(12, 406);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(113, 32);
            this.BtnCancel.Style = ((DevComponents.DotNetBar.eDotNetBarStyle)(3));
            this.BtnCancel.TabIndex = 22;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو(Esc)]";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = ((DevComponents.DotNetBar.eButtonColor)(2));
            this.BtnAccept.Image = global::AccountingUi.Properties.Resources.accept;
            this.BtnAccept.Location = new System.Drawing.Point(131, 406);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.Size = new System.Drawing.Size(113, 32);
            this.BtnAccept.Style = ((DevComponents.DotNetBar.eDotNetBarStyle)(3));
            this.BtnAccept.TabIndex = 21;
            this.BtnAccept.Text = "[ثبت(F5)]";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // FRMSefarshgirSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            // The editor the rules are written in, above the buttons.
            this.editor2 = new Editor { Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right, Location = new System.Drawing.Point(12, 12), Name = "editor2", Size = new System.Drawing.Size(776, 388) };
            this.Controls.Add(this.editor2);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnAccept);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMSefarshgirSettings";
            this.Text = "FRMSefarshgirSettings";
            this.Load += new System.EventHandler(this.FRMSefarshgirSettings_Load);
            this.ResumeLayout(false);

        }

        private Editor editor2;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
    }
}
