namespace TimeAttendanceUI.Salary.Forms.Codeing
{
    partial class FrmTaxTable
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.TxtEndDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.TxtYear = new System.Windows.Forms.NumericUpDown();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.TxtDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TxtTaxPrecentage = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.TxtInitValue = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TxtToPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.TxtFromPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TxtYear)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.TxtEndDate);
            this.panelEx1.Controls.Add(this.labelX6);
            this.panelEx1.Controls.Add(this.TxtYear);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.TxtDescription);
            this.panelEx1.Controls.Add(this.TxtStartDate);
            this.panelEx1.Controls.Add(this.TxtTaxPrecentage);
            this.panelEx1.Controls.Add(this.labelX7);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.TxtInitValue);
            this.panelEx1.Controls.Add(this.TxtToPrice);
            this.panelEx1.Controls.Add(this.labelX10);
            this.panelEx1.Controls.Add(this.TxtFromPrice);
            this.panelEx1.Controls.Add(this.labelX9);
            this.panelEx1.Controls.Add(this.labelX8);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(402, 310);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // TxtEndDate
            // 
            this.TxtEndDate.AllowNull = false;
            this.TxtEndDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtEndDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtEndDate.EnterToTab = true;
            this.TxtEndDate.EscToClose = true;
            this.TxtEndDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TxtEndDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TxtEndDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TxtEndDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TxtEndDate.FocusTextSelect = true;
            this.TxtEndDate.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TxtEndDate.Location = new System.Drawing.Point(13, 41);
            this.TxtEndDate.MessageEmptyShowDialog = false;
            this.TxtEndDate.MessegeEmpty = "";
            this.TxtEndDate.MessegeEmptyInFormRight = true;
            this.TxtEndDate.MessegeEmptyShowInForm = false;
            this.TxtEndDate.MiladiDate = new System.DateTime(2021, 12, 19, 23, 8, 36, 922);
            this.TxtEndDate.Name = "TxtEndDate";
            this.TxtEndDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtEndDate.Size = new System.Drawing.Size(95, 26);
            this.TxtEndDate.TabIndex = 5;
            this.TxtEndDate.Text = "19/12/2021";
            this.TxtEndDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtEndDate.TootTipDelay = 500;
            // 
            // labelX6
            // 
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(113, 41);
            this.labelX6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(72, 26);
            this.labelX6.TabIndex = 4;
            this.labelX6.Text = "[تاریخ پایان] :";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtYear
            // 
            this.TxtYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtYear.Location = new System.Drawing.Point(215, 14);
            this.TxtYear.Maximum = new decimal(new int[] {
            2010,
            0,
            0,
            0});
            this.TxtYear.Minimum = new decimal(new int[] {
            1397,
            0,
            0,
            0});
            this.TxtYear.Name = "TxtYear";
            this.TxtYear.Size = new System.Drawing.Size(95, 21);
            this.TxtYear.TabIndex = 1;
            this.TxtYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtYear.Value = new decimal(new int[] {
            1397,
            0,
            0,
            0});
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(316, 125);
            this.labelX3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(60, 19);
            this.labelX3.TabIndex = 14;
            this.labelX3.Text = "[شرح] :";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtDescription
            // 
            this.TxtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDescription.Border.Class = "TextBoxBorder";
            this.TxtDescription.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtDescription.Location = new System.Drawing.Point(12, 127);
            this.TxtDescription.Multiline = true;
            this.TxtDescription.Name = "TxtDescription";
            this.TxtDescription.Size = new System.Drawing.Size(297, 113);
            this.TxtDescription.TabIndex = 15;
            // 
            // TxtStartDate
            // 
            this.TxtStartDate.AllowNull = false;
            this.TxtStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtStartDate.EnterToTab = true;
            this.TxtStartDate.EscToClose = true;
            this.TxtStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TxtStartDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TxtStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TxtStartDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TxtStartDate.FocusTextSelect = true;
            this.TxtStartDate.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TxtStartDate.Location = new System.Drawing.Point(215, 41);
            this.TxtStartDate.MessageEmptyShowDialog = false;
            this.TxtStartDate.MessegeEmpty = "";
            this.TxtStartDate.MessegeEmptyInFormRight = true;
            this.TxtStartDate.MessegeEmptyShowInForm = false;
            this.TxtStartDate.MiladiDate = new System.DateTime(2021, 12, 19, 23, 8, 37, 122);
            this.TxtStartDate.Name = "TxtStartDate";
            this.TxtStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtStartDate.Size = new System.Drawing.Size(95, 26);
            this.TxtStartDate.TabIndex = 3;
            this.TxtStartDate.Text = "19/12/2021";
            this.TxtStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtStartDate.TootTipDelay = 500;
            // 
            // TxtTaxPrecentage
            // 
            this.TxtTaxPrecentage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtTaxPrecentage.Border.Class = "TextBoxBorder";
            this.TxtTaxPrecentage.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtTaxPrecentage.Location = new System.Drawing.Point(215, 100);
            this.TxtTaxPrecentage.Name = "TxtTaxPrecentage";
            this.TxtTaxPrecentage.Size = new System.Drawing.Size(95, 21);
            this.TxtTaxPrecentage.TabIndex = 11;
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(316, 12);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(43, 21);
            this.labelX7.TabIndex = 0;
            this.labelX7.Text = "[سال] :";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(12, 246);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(117, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 17;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(135, 246);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(111, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 16;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(316, 41);
            this.labelX5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(73, 26);
            this.labelX5.TabIndex = 2;
            this.labelX5.Text = "[تاریخ شروع] :";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtInitValue
            // 
            this.TxtInitValue.AllowEmpty = true;
            this.TxtInitValue.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TxtInitValue.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TxtInitValue.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtInitValue.CurrencyFormat = "";
            this.TxtInitValue.ForeColorTooltip = System.Drawing.Color.Black;
            this.TxtInitValue.GetColoresFromSettingDLL = true;
            this.TxtInitValue.HandleKeydown = true;
            this.TxtInitValue.Location = new System.Drawing.Point(12, 100);
            this.TxtInitValue.MaxLength = 19;
            this.TxtInitValue.Name = "TxtInitValue";
            this.TxtInitValue.SendShiftTabAfterDown = true;
            this.TxtInitValue.SendShiftTabAfterEnter = true;
            this.TxtInitValue.SendTabAfterEnter = true;
            this.TxtInitValue.SendTabAfterUP = true;
            this.TxtInitValue.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TxtInitValue.ShowToolTipText = true;
            this.TxtInitValue.Size = new System.Drawing.Size(95, 21);
            this.TxtInitValue.TabIndex = 13;
            this.TxtInitValue.Text = "0";
            this.TxtInitValue.ToolTipPostFix = "";
            this.TxtInitValue.TootTipDelay = 1000;
            this.TxtInitValue.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // TxtToPrice
            // 
            this.TxtToPrice.AllowEmpty = true;
            this.TxtToPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TxtToPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TxtToPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtToPrice.CurrencyFormat = "";
            this.TxtToPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TxtToPrice.GetColoresFromSettingDLL = true;
            this.TxtToPrice.HandleKeydown = true;
            this.TxtToPrice.Location = new System.Drawing.Point(12, 73);
            this.TxtToPrice.MaxLength = 19;
            this.TxtToPrice.Name = "TxtToPrice";
            this.TxtToPrice.SendShiftTabAfterDown = true;
            this.TxtToPrice.SendShiftTabAfterEnter = true;
            this.TxtToPrice.SendTabAfterEnter = true;
            this.TxtToPrice.SendTabAfterUP = true;
            this.TxtToPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TxtToPrice.ShowToolTipText = true;
            this.TxtToPrice.Size = new System.Drawing.Size(95, 21);
            this.TxtToPrice.TabIndex = 9;
            this.TxtToPrice.Text = "0";
            this.TxtToPrice.ToolTipPostFix = "";
            this.TxtToPrice.TootTipDelay = 1000;
            this.TxtToPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelX10
            // 
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(113, 100);
            this.labelX10.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(72, 21);
            this.labelX10.TabIndex = 12;
            this.labelX10.Text = "[مقدار اولیه] :";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtFromPrice
            // 
            this.TxtFromPrice.AllowEmpty = true;
            this.TxtFromPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtFromPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TxtFromPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TxtFromPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtFromPrice.CurrencyFormat = "";
            this.TxtFromPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TxtFromPrice.GetColoresFromSettingDLL = true;
            this.TxtFromPrice.HandleKeydown = true;
            this.TxtFromPrice.Location = new System.Drawing.Point(215, 73);
            this.TxtFromPrice.MaxLength = 19;
            this.TxtFromPrice.Name = "TxtFromPrice";
            this.TxtFromPrice.SendShiftTabAfterDown = true;
            this.TxtFromPrice.SendShiftTabAfterEnter = true;
            this.TxtFromPrice.SendTabAfterEnter = true;
            this.TxtFromPrice.SendTabAfterUP = true;
            this.TxtFromPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TxtFromPrice.ShowToolTipText = true;
            this.TxtFromPrice.Size = new System.Drawing.Size(95, 21);
            this.TxtFromPrice.TabIndex = 7;
            this.TxtFromPrice.Text = "0";
            this.TxtFromPrice.ToolTipPostFix = "";
            this.TxtFromPrice.TootTipDelay = 1000;
            this.TxtFromPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelX9
            // 
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.Location = new System.Drawing.Point(316, 100);
            this.labelX9.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(74, 21);
            this.labelX9.TabIndex = 10;
            this.labelX9.Text = "[درصد مالیات] :";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX8
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(113, 73);
            this.labelX8.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(52, 21);
            this.labelX8.TabIndex = 8;
            this.labelX8.Text = "[ToPrice] :";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(316, 73);
            this.labelX1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(52, 21);
            this.labelX1.TabIndex = 6;
            this.labelX1.Text = "[از مبلغ] :";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmTaxTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 310);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(418, 323);
            this.Name = "FrmTaxTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[افزودن مزایا و کسورات]";
            this.Load += new System.EventHandler(this.FrmTaxTable_Load);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TxtYear)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private FormCustom.CurrencyTextBox.TextBoxFa TxtFromPrice;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.LabelX labelX7;
        private FormCustom.CurrencyTextBox.TextBoxFa TxtToPrice;
        internal FormCustom.CurrencyTextBox.DateBoxFa TxtStartDate;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtDescription;
        internal FormCustom.CurrencyTextBox.DateBoxFa TxtEndDate;
        private DevComponents.DotNetBar.LabelX labelX6;
        private System.Windows.Forms.NumericUpDown TxtYear;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtTaxPrecentage;
        private FormCustom.CurrencyTextBox.TextBoxFa TxtInitValue;
        private DevComponents.DotNetBar.LabelX labelX10;
        private DevComponents.DotNetBar.LabelX labelX9;
    }
}
