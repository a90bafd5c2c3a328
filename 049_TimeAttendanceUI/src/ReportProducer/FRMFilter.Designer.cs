namespace TimeAttendanceUI.ReportProducer
{
    partial class FrmFilter
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnDesign = new DevComponents.DotNetBar.ButtonX();
            this.ucPerson1 = new TimeAttendanceUI.ReportProducer.UC.UCPerson();
            this.ucDate1 = new TimeAttendanceUI.ReportProducer.UC.UCDate();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.BtnDesign);
            this.panelEx1.Controls.Add(this.ucPerson1);
            this.panelEx1.Controls.Add(this.ucDate1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.MinimumSize = new System.Drawing.Size(630, 20);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(630, 545);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // BtnDesign
            // 
            this.BtnDesign.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDesign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDesign.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnDesign.Location = new System.Drawing.Point(15, 474);
            this.BtnDesign.Name = "BtnDesign";
            this.BtnDesign.Size = new System.Drawing.Size(600, 59);
            this.BtnDesign.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDesign.TabIndex = 4;
            this.BtnDesign.Text = "[تهیه گزارش]";
            this.BtnDesign.Click += new System.EventHandler(this.BtnDesign_Click);
            // 
            // ucPerson1
            // 
            this.ucPerson1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ucPerson1.EnalbleControl = true;
            this.ucPerson1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPerson1.Location = new System.Drawing.Point(15, 41);
            this.ucPerson1.Margin = new System.Windows.Forms.Padding(0);
            this.ucPerson1.MaximumSize = new System.Drawing.Size(600, 1000);
            this.ucPerson1.MinimumSize = new System.Drawing.Size(600, 10);
            this.ucPerson1.Name = "ucPerson1";
            this.ucPerson1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPerson1.Size = new System.Drawing.Size(600, 430);
            this.ucPerson1.TabIndex = 2;
            this.ucPerson1.Resize += new System.EventHandler(this.ucPerson1_Resize);
            // 
            // ucDate1
            // 
            this.ucDate1.EnalbleControl = true;
            this.ucDate1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDate1.Location = new System.Drawing.Point(15, 6);
            this.ucDate1.Margin = new System.Windows.Forms.Padding(0);
            this.ucDate1.MaximumSize = new System.Drawing.Size(600, 200);
            this.ucDate1.MinimumSize = new System.Drawing.Size(600, 10);
            this.ucDate1.Name = "ucDate1";
            this.ucDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDate1.Size = new System.Drawing.Size(600, 178);
            this.ucDate1.TabIndex = 3;
            this.ucDate1.Resize += new System.EventHandler(this.ucDate1_Resize);
            // 
            // FrmFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(624, 545);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(640, 800);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 39);
            this.Name = "FrmFilter";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[فیلتر گزارش ساز پویا]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmFilter_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMFilter_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private UC.UCDate ucDate1;
        private UC.UCPerson ucPerson1;
        internal DevComponents.DotNetBar.ButtonX BtnDesign;
    }
}
