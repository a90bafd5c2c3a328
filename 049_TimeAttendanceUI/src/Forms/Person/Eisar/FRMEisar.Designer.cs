namespace TimeAttendanceUI.Forms.Person.Eisar
{
    partial class FRMEisar
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnRegister = new DevComponents.DotNetBar.ButtonX();
            this.Btncancela = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.TxtType = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.PanelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx1.Controls.Add(this.BtnRegister);
            this.PanelEx1.Controls.Add(this.Btncancela);
            this.PanelEx1.Controls.Add(this.PanelEx2);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(368, 147);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.SteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // BtnRegister
            // 
            this.BtnRegister.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnRegister.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnRegister.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnRegister.Image = global::TimeAttendanceUI.Properties.Resources.accept;
            this.BtnRegister.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnRegister.Location = new System.Drawing.Point(118, 102);
            this.BtnRegister.Name = "BtnRegister";
            this.BtnRegister.Size = new System.Drawing.Size(106, 33);
            this.BtnRegister.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnRegister.TabIndex = 1;
            this.BtnRegister.Text = " ذخیره (F5)";
            this.BtnRegister.Click += new System.EventHandler(this.BtnRegister_Click);
            // 
            // Btncancela
            // 
            this.Btncancela.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Btncancela.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Btncancela.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Btncancela.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Btncancela.Image = global::TimeAttendanceUI.Properties.Resources.stop1;
            this.Btncancela.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.Btncancela.Location = new System.Drawing.Point(3, 102);
            this.Btncancela.Name = "Btncancela";
            this.Btncancela.Size = new System.Drawing.Size(106, 33);
            this.Btncancela.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.Btncancela.TabIndex = 2;
            this.Btncancela.TabStop = false;
            this.Btncancela.Text = "لغو (Esc)";
            this.Btncancela.Click += new System.EventHandler(this.Btncancela_Click);
            // 
            // PanelEx2
            // 
            this.PanelEx2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx2.Controls.Add(this.TxtDesc);
            this.PanelEx2.Controls.Add(this.labelX2);
            this.PanelEx2.Controls.Add(this.TxtType);
            this.PanelEx2.Controls.Add(this.LabelX1);
            this.PanelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx2.Location = new System.Drawing.Point(3, 12);
            this.PanelEx2.Name = "PanelEx2";
            this.PanelEx2.Size = new System.Drawing.Size(359, 84);
            this.PanelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx2.Style.GradientAngle = 90;
            this.PanelEx2.TabIndex = 0;
            // 
            // TxtDesc
            // 
            this.TxtDesc.Border.Class = "TextBoxBorder";
            this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtDesc.Location = new System.Drawing.Point(9, 41);
            this.TxtDesc.Multiline = true;
            this.TxtDesc.Name = "TxtDesc";
            this.TxtDesc.Size = new System.Drawing.Size(262, 40);
            this.TxtDesc.TabIndex = 3;
            this.TxtDesc.Enter += new System.EventHandler(this.TxtType_Enter);
            this.TxtDesc.Leave += new System.EventHandler(this.TxtType_Leave);
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX2.Location = new System.Drawing.Point(276, 50);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(72, 23);
            this.labelX2.TabIndex = 2;
            this.labelX2.Text = "شرح :";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtType
            // 
            this.TxtType.Border.Class = "TextBoxBorder";
            this.TxtType.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtType.Location = new System.Drawing.Point(121, 14);
            this.TxtType.Name = "TxtType";
            this.TxtType.Size = new System.Drawing.Size(150, 21);
            this.TxtType.TabIndex = 1;
            this.TxtType.Enter += new System.EventHandler(this.TxtType_Enter);
            this.TxtType.Leave += new System.EventHandler(this.TxtType_Leave);
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX1.Location = new System.Drawing.Point(276, 13);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(72, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "نوع ایثارگری:";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FRMEisar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 147);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(384, 186);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(384, 186);
            this.Name = "FRMEisar";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ایثارگری";
            this.Load += new System.EventHandler(this.FRMEisar_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMEisar_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.ButtonX BtnRegister;
        internal DevComponents.DotNetBar.ButtonX Btncancela;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtType;
        internal DevComponents.DotNetBar.LabelX LabelX1;
        internal DevComponents.DotNetBar.LabelX labelX2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
    }
}
