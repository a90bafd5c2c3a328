namespace TimeAttendanceUI.UC.Base
{
    partial class UCDeviceImg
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

        private void InitializeComponent()
        {
            this.panelEx9 = new DevComponents.DotNetBar.PanelEx();
            this.PicBxHozor = new System.Windows.Forms.PictureBox();
            this.GetRDBTN = new System.Windows.Forms.RadioButton();
            this.panelEx9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicBxHozor)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx9
            // 
            this.panelEx9.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx9.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx9.Controls.Add(this.PicBxHozor);
            this.panelEx9.Controls.Add(this.GetRDBTN);
            this.panelEx9.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx9.Location = new System.Drawing.Point(3, 3);
            this.panelEx9.Name = "panelEx9";
            this.panelEx9.Size = new System.Drawing.Size(83, 75);
            this.panelEx9.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx9.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx9.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx9.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx9.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx9.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx9.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx9.Style.GradientAngle = 90;
            this.panelEx9.TabIndex = 4;
            // 
            // PicBxHozor
            // 
            this.PicBxHozor.Image = global::TimeAttendanceUI.Properties.Resources.EN261;
            this.PicBxHozor.Location = new System.Drawing.Point(15, 5);
            this.PicBxHozor.Name = "PicBxHozor";
            this.PicBxHozor.Size = new System.Drawing.Size(49, 46);
            this.PicBxHozor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicBxHozor.TabIndex = 1;
            this.PicBxHozor.TabStop = false;
            // 
            // RdBtnHozor
            // 
            this.GetRDBTN.Font = new System.Drawing.Font("Tahoma", 8F);
            this.GetRDBTN.Location = new System.Drawing.Point(5, 55);
            this.GetRDBTN.Margin = new System.Windows.Forms.Padding(0);
            this.GetRDBTN.Name = "RdBtnHozor";
            this.GetRDBTN.Size = new System.Drawing.Size(62, 17);
            this.GetRDBTN.TabIndex = 0;
            this.GetRDBTN.TabStop = true;
            this.GetRDBTN.Text = "NP2815";
            this.GetRDBTN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.GetRDBTN.UseVisualStyleBackColor = true;
            this.GetRDBTN.CheckedChanged += new System.EventHandler(this.RdBtnHozor_CheckedChanged);
            // 
            // UCDeviceImg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelEx9);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "UCDeviceImg";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(89, 82);
            this.panelEx9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicBxHozor)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.PanelEx panelEx9;
        private System.Windows.Forms.PictureBox PicBxHozor;
    }
}
