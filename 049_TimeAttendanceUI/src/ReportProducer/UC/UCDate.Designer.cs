namespace TimeAttendanceUI.ReportProducer.UC
{
    partial class UCDate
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.PanelDateMain = new DevComponents.DotNetBar.PanelEx();
            this.TXTInDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.PanelDateBetween = new System.Windows.Forms.Panel();
            this.TXTDate2 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TXTDate1 = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.RBToday = new System.Windows.Forms.RadioButton();
            this.RBInDate = new System.Windows.Forms.RadioButton();
            this.LBLToday = new System.Windows.Forms.Label();
            this.RBAllGardesh = new System.Windows.Forms.RadioButton();
            this.RBTarikhBetween = new System.Windows.Forms.RadioButton();
            this.ucPanel1 = new UCPanel();
            this.PanelDateMain.SuspendLayout();
            this.PanelDateBetween.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelDateMain
            // 
            this.PanelDateMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelDateMain.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelDateMain.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelDateMain.Controls.Add(this.TXTInDate);
            this.PanelDateMain.Controls.Add(this.PanelDateBetween);
            this.PanelDateMain.Controls.Add(this.RBToday);
            this.PanelDateMain.Controls.Add(this.RBInDate);
            this.PanelDateMain.Controls.Add(this.LBLToday);
            this.PanelDateMain.Controls.Add(this.RBAllGardesh);
            this.PanelDateMain.Controls.Add(this.RBTarikhBetween);
            this.PanelDateMain.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelDateMain.Location = new System.Drawing.Point(1, 30);
            this.PanelDateMain.Name = "PanelDateMain";
            this.PanelDateMain.Size = new System.Drawing.Size(599, 170);
            this.PanelDateMain.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelDateMain.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelDateMain.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelDateMain.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelDateMain.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelDateMain.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelDateMain.Style.GradientAngle = 90;
            this.PanelDateMain.TabIndex = 26;
            // 
            // TXTInDate
            // 
            this.TXTInDate.AllowNull = false;
            this.TXTInDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTInDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTInDate.Border.Class = "TextBoxBorder";
            this.TXTInDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTInDate.EnterToTab = true;
            this.TXTInDate.EscToClose = true;
            this.TXTInDate.FarsyDateStyle = default(FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle);
            this.TXTInDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTInDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTInDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTInDate.FocusTextSelect = true;
            this.TXTInDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTInDate.Location = new System.Drawing.Point(247, 48);
            this.TXTInDate.MessageEmptyShowDialog = false;
            this.TXTInDate.MessegeEmpty = "";
            this.TXTInDate.MessegeEmptyInFormRight = true;
            this.TXTInDate.MessegeEmptyShowInForm = false;
            this.TXTInDate.MiladiDate = new System.DateTime(2024, 7, 31, 8, 22, 54, 928);
            this.TXTInDate.Name = "TXTInDate";
            this.TXTInDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTInDate.ShowNameOfDayOnToolTip = false;
            this.TXTInDate.ShowToolTipText = false;
            this.TXTInDate.Size = new System.Drawing.Size(116, 26);
            this.TXTInDate.TabIndex = 27;
            this.TXTInDate.Text = "30/07/2024";
            this.TXTInDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTInDate.TootTipDelay = 500;
            // 
            // PanelDateBetween
            // 
            this.PanelDateBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelDateBetween.BackColor = System.Drawing.Color.Transparent;
            this.PanelDateBetween.Controls.Add(this.TXTDate2);
            this.PanelDateBetween.Controls.Add(this.TXTDate1);
            this.PanelDateBetween.Controls.Add(this.Label1);
            this.PanelDateBetween.Controls.Add(this.Label2);
            this.PanelDateBetween.Enabled = false;
            this.PanelDateBetween.Location = new System.Drawing.Point(24, 78);
            this.PanelDateBetween.Name = "PanelDateBetween";
            this.PanelDateBetween.Size = new System.Drawing.Size(421, 28);
            this.PanelDateBetween.TabIndex = 23;
            // 
            // TXTDate2
            // 
            this.TXTDate2.AllowNull = false;
            this.TXTDate2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate2.Border.Class = "TextBoxBorder";
            this.TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate2.EnterToTab = true;
            this.TXTDate2.EscToClose = true;
            this.TXTDate2.FarsyDateStyle = default(FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle);
            this.TXTDate2.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate2.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate2.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate2.FocusTextSelect = true;
            this.TXTDate2.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTDate2.Location = new System.Drawing.Point(6, 1);
            this.TXTDate2.MessageEmptyShowDialog = false;
            this.TXTDate2.MessegeEmpty = "";
            this.TXTDate2.MessegeEmptyInFormRight = true;
            this.TXTDate2.MessegeEmptyShowInForm = false;
            this.TXTDate2.MiladiDate = new System.DateTime(2024, 7, 31, 8, 22, 54, 932);
            this.TXTDate2.Name = "TXTDate2";
            this.TXTDate2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate2.ShowNameOfDayOnToolTip = false;
            this.TXTDate2.ShowToolTipText = false;
            this.TXTDate2.Size = new System.Drawing.Size(116, 26);
            this.TXTDate2.TabIndex = 26;
            this.TXTDate2.Text = "30/07/2024";
            this.TXTDate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate2.TootTipDelay = 500;
            // 
            // TXTDate1
            // 
            this.TXTDate1.AllowNull = false;
            this.TXTDate1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate1.Border.Class = "TextBoxBorder";
            this.TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDate1.EnterToTab = true;
            this.TXTDate1.EscToClose = true;
            this.TXTDate1.FarsyDateStyle = default(FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle);
            this.TXTDate1.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDate1.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDate1.FocusTextSelect = true;
            this.TXTDate1.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTDate1.Location = new System.Drawing.Point(224, 1);
            this.TXTDate1.MessageEmptyShowDialog = false;
            this.TXTDate1.MessegeEmpty = "";
            this.TXTDate1.MessegeEmptyInFormRight = true;
            this.TXTDate1.MessegeEmptyShowInForm = false;
            this.TXTDate1.MiladiDate = new System.DateTime(2024, 7, 31, 8, 22, 54, 934);
            this.TXTDate1.Name = "TXTDate1";
            this.TXTDate1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDate1.ShowNameOfDayOnToolTip = false;
            this.TXTDate1.ShowToolTipText = false;
            this.TXTDate1.Size = new System.Drawing.Size(116, 26);
            this.TXTDate1.TabIndex = 25;
            this.TXTDate1.Text = "30/07/2024";
            this.TXTDate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDate1.TootTipDelay = 500;
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(345, 3);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(58, 22);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "از:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(128, 3);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(54, 22);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "تا:";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBToday
            // 
            this.RBToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBToday.BackColor = System.Drawing.Color.Transparent;
            this.RBToday.ForeColor = System.Drawing.Color.Black;
            this.RBToday.Location = new System.Drawing.Point(470, 15);
            this.RBToday.Name = "RBToday";
            this.RBToday.Size = new System.Drawing.Size(110, 28);
            this.RBToday.TabIndex = 17;
            this.RBToday.Text = "[امروز]";
            this.RBToday.UseVisualStyleBackColor = false;
            this.RBToday.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // RBInDate
            // 
            this.RBInDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBInDate.BackColor = System.Drawing.Color.Transparent;
            this.RBInDate.ForeColor = System.Drawing.Color.Black;
            this.RBInDate.Location = new System.Drawing.Point(470, 47);
            this.RBInDate.Name = "RBInDate";
            this.RBInDate.Size = new System.Drawing.Size(110, 28);
            this.RBInDate.TabIndex = 19;
            this.RBInDate.Text = "[تاریخ]";
            this.RBInDate.UseVisualStyleBackColor = false;
            this.RBInDate.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // LBLToday
            // 
            this.LBLToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLToday.BackColor = System.Drawing.Color.Transparent;
            this.LBLToday.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLToday.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.LBLToday.Location = new System.Drawing.Point(24, 18);
            this.LBLToday.Name = "LBLToday";
            this.LBLToday.Size = new System.Drawing.Size(449, 22);
            this.LBLToday.TabIndex = 24;
            this.LBLToday.Text = "------";
            this.LBLToday.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RBAllGardesh
            // 
            this.RBAllGardesh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBAllGardesh.BackColor = System.Drawing.Color.Transparent;
            this.RBAllGardesh.ForeColor = System.Drawing.Color.Black;
            this.RBAllGardesh.Location = new System.Drawing.Point(441, 107);
            this.RBAllGardesh.Name = "RBAllGardesh";
            this.RBAllGardesh.Size = new System.Drawing.Size(139, 28);
            this.RBAllGardesh.TabIndex = 21;
            this.RBAllGardesh.Text = "[همه تاریخها]";
            this.RBAllGardesh.UseVisualStyleBackColor = false;
            this.RBAllGardesh.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // RBTarikhBetween
            // 
            this.RBTarikhBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RBTarikhBetween.BackColor = System.Drawing.Color.Transparent;
            this.RBTarikhBetween.Checked = true;
            this.RBTarikhBetween.ForeColor = System.Drawing.Color.Black;
            this.RBTarikhBetween.Location = new System.Drawing.Point(470, 78);
            this.RBTarikhBetween.Name = "RBTarikhBetween";
            this.RBTarikhBetween.Size = new System.Drawing.Size(110, 28);
            this.RBTarikhBetween.TabIndex = 20;
            this.RBTarikhBetween.TabStop = true;
            this.RBTarikhBetween.Text = "[بین دو تاریخ]";
            this.RBTarikhBetween.UseVisualStyleBackColor = false;
            this.RBTarikhBetween.CheckedChanged += new System.EventHandler(this.RadioButtons_CheckedChanged);
            // 
            // ucPanel1
            // 
            this.ucPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPanel1.Expand = true;
            this.ucPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucPanel1.HeaderText = "";
            this.ucPanel1.HeaderText2 = "";
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.MaximumSize = new System.Drawing.Size(600, 400);
            this.ucPanel1.MinimumSize = new System.Drawing.Size(600, 10);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(600, 200);
            this.ucPanel1.TabIndex = 25;
            this.ucPanel1.Resize += new System.EventHandler(this.ucPanel1_Resize);
            // 
            // UCDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelDateMain);
            this.Controls.Add(this.ucPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.MaximumSize = new System.Drawing.Size(600, 200);
            this.MinimumSize = new System.Drawing.Size(600, 10);
            this.Name = "UCDate";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(600, 200);
            this.Load += new System.EventHandler(this.UCDate_Load);
            this.PanelDateMain.ResumeLayout(false);
            this.PanelDateBetween.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private UCPanel ucPanel1;
        private DevComponents.DotNetBar.PanelEx PanelDateMain;
        private System.Windows.Forms.Panel PanelDateBetween;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.RadioButton RBToday;
        private System.Windows.Forms.RadioButton RBInDate;
        private System.Windows.Forms.Label LBLToday;
        private System.Windows.Forms.RadioButton RBAllGardesh;
        private System.Windows.Forms.RadioButton RBTarikhBetween;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTInDate;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTDate2;
        private FormCustom.CurrencyTextBox.DateBoxFa TXTDate1;
    }
}
