namespace AccountingUi.Lottery
{
    partial class FRMSelectLottery
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.TXTCount = new System.Windows.Forms.NumericUpDown();
            this.BTNCancel = new DevComponents.DotNetBar.ButtonX();
            this.BTNOK = new DevComponents.DotNetBar.ButtonX();
            this.labelX2 = new System.Windows.Forms.Label();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TXTCount)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.TXTCount);
            this.panelEx1.Controls.Add(this.BTNCancel);
            this.panelEx1.Controls.Add(this.BTNOK);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(236, 96);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // TXTCount
            // 
            this.TXTCount.Location = new System.Drawing.Point(12, 18);
            this.TXTCount.Name = "TXTCount";
            this.TXTCount.Size = new System.Drawing.Size(103, 21);
            this.TXTCount.TabIndex = 20;
            // 
            // BTNCancel
            // 
            this.BTNCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNCancel.Location = new System.Drawing.Point(12, 51);
            this.BTNCancel.Name = "BTNCancel";
            this.BTNCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNCancel.Size = new System.Drawing.Size(103, 33);
            this.BTNCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNCancel.TabIndex = 19;
            this.BTNCancel.Text = "[انصراف (ESC)]";
            this.BTNCancel.Click += new System.EventHandler(this.BTNCancel_Click);
            // 
            // BTNOK
            // 
            this.BTNOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNOK.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNOK.Location = new System.Drawing.Point(121, 51);
            this.BTNOK.Name = "BTNOK";
            this.BTNOK.Size = new System.Drawing.Size(103, 33);
            this.BTNOK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNOK.TabIndex = 18;
            this.BTNOK.Text = "[تایید (F5)]";
            this.BTNOK.Click += new System.EventHandler(this.BTNOK_Click);
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.Location = new System.Drawing.Point(121, 18);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(103, 21);
            this.labelX2.TabIndex = 12;
            this.labelX2.Text = "[تعداد برندگان :]";
            this.labelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FRMSelectLottery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(236, 96);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMSelectLottery";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[قرعه کشی]";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSelectLottery_KeyDown);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TXTCount)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label labelX2;
        internal DevComponents.DotNetBar.ButtonX BTNCancel;
        internal DevComponents.DotNetBar.ButtonX BTNOK;
        private System.Windows.Forms.NumericUpDown TXTCount;
    }
}
