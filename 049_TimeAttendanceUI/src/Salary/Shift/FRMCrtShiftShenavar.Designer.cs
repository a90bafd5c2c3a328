namespace TimeAttendanceUI.Salary.Shift
{
    partial class FrmCrtShiftShenavar
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.groupPanel7 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.groupPanelTaradod = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.LblNextDay = new DevComponents.DotNetBar.LabelX();
            this.LblDescPeakOverTime = new DevComponents.DotNetBar.LabelX();
            this.LblPeakOvertime = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.LblValStartTime = new DevComponents.DotNetBar.LabelX();
            this.LblStartTime = new DevComponents.DotNetBar.LabelX();
            this.groupPanelSelTaradod = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.TXTStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TxtFinishM = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX39 = new DevComponents.DotNetBar.LabelX();
            this.BtnMorePlace = new DevComponents.DotNetBar.ButtonX();
            this.TxtSelectTaradod = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.RbMustWork = new System.Windows.Forms.RadioButton();
            this.RbOptionalNotKarkerd = new System.Windows.Forms.RadioButton();
            this.RbOptionalKarkerd = new System.Windows.Forms.RadioButton();
            this.BtnHelp = new DevComponents.DotNetBar.ButtonX();
            this.ChbSTTatili = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbSat = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbMon = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbSun = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbThr = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbTue = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbWed = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.PanelEx1.SuspendLayout();
            this.groupPanel7.SuspendLayout();
            this.groupPanelTaradod.SuspendLayout();
            this.groupPanelSelTaradod.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.groupPanel7);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Font = new System.Drawing.Font("B Homa", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.PanelEx1.Size = new System.Drawing.Size(499, 500);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // groupPanel7
            // 
            this.groupPanel7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel7.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel7.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel7.Controls.Add(this.labelX1);
            this.groupPanel7.Controls.Add(this.TxtDesc);
            this.groupPanel7.Controls.Add(this.groupPanelTaradod);
            this.groupPanel7.Controls.Add(this.groupPanelSelTaradod);
            this.groupPanel7.Controls.Add(this.groupPanel1);
            this.groupPanel7.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel7.Location = new System.Drawing.Point(12, 12);
            this.groupPanel7.Name = "groupPanel7";
            this.groupPanel7.Size = new System.Drawing.Size(475, 476);
            this.groupPanel7.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel7.Style.BackColorGradientAngle = 90;
            this.groupPanel7.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel7.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderBottomWidth = 3;
            this.groupPanel7.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel7.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderLeftWidth = 3;
            this.groupPanel7.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderRightWidth = 3;
            this.groupPanel7.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderTopWidth = 3;
            this.groupPanel7.Style.CornerDiameter = 4;
            this.groupPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel7.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel7.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel7.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.TabIndex = 1;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(391, 399);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(62, 24);
            this.labelX1.TabIndex = 5;
            this.labelX1.Text = "[شرح] :";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtDesc
            // 
            this.TxtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDesc.Border.Class = "TextBoxBorder";
            this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtDesc.Location = new System.Drawing.Point(20, 399);
            this.TxtDesc.Multiline = true;
            this.TxtDesc.Name = "TxtDesc";
            this.TxtDesc.Size = new System.Drawing.Size(367, 68);
            this.TxtDesc.TabIndex = 6;
            this.TxtDesc.Enter += new System.EventHandler(this.TxtDesc_Enter);
            this.TxtDesc.Leave += new System.EventHandler(this.TxtDesc_Leave);
            // 
            // groupPanelTaradod
            // 
            this.groupPanelTaradod.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelTaradod.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelTaradod.Controls.Add(this.LblNextDay);
            this.groupPanelTaradod.Controls.Add(this.LblDescPeakOverTime);
            this.groupPanelTaradod.Controls.Add(this.LblPeakOvertime);
            this.groupPanelTaradod.Controls.Add(this.labelX4);
            this.groupPanelTaradod.Controls.Add(this.LblValStartTime);
            this.groupPanelTaradod.Controls.Add(this.LblStartTime);
            this.groupPanelTaradod.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanelTaradod.Location = new System.Drawing.Point(20, 91);
            this.groupPanelTaradod.Name = "groupPanelTaradod";
            this.groupPanelTaradod.Size = new System.Drawing.Size(435, 106);
            this.groupPanelTaradod.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelTaradod.Style.BackColorGradientAngle = 90;
            this.groupPanelTaradod.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelTaradod.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderBottomWidth = 1;
            this.groupPanelTaradod.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelTaradod.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderLeftWidth = 1;
            this.groupPanelTaradod.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderRightWidth = 1;
            this.groupPanelTaradod.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelTaradod.Style.BorderTopWidth = 1;
            this.groupPanelTaradod.Style.CornerDiameter = 4;
            this.groupPanelTaradod.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelTaradod.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelTaradod.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelTaradod.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelTaradod.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelTaradod.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelTaradod.TabIndex = 3;
            this.groupPanelTaradod.Text = "[مشخصات تردد شناور]";
            // 
            // LblNextDay
            // 
            this.LblNextDay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblNextDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblNextDay.ForeColor = System.Drawing.Color.DarkRed;
            this.LblNextDay.Location = new System.Drawing.Point(14, 33);
            this.LblNextDay.Name = "LblNextDay";
            this.LblNextDay.Size = new System.Drawing.Size(410, 26);
            this.LblNextDay.TabIndex = 5;
            this.LblNextDay.Text = "[انتقال از روز قبل دارد]";
            // 
            // LblDescPeakOverTime
            // 
            this.LblDescPeakOverTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblDescPeakOverTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblDescPeakOverTime.ForeColor = System.Drawing.Color.DarkRed;
            this.LblDescPeakOverTime.Location = new System.Drawing.Point(3, 3);
            this.LblDescPeakOverTime.Name = "LblDescPeakOverTime";
            this.LblDescPeakOverTime.Size = new System.Drawing.Size(213, 24);
            this.LblDescPeakOverTime.TabIndex = 4;
            this.LblDescPeakOverTime.Text = "[شخص حداکثر میتواند این مقدار ساعت اضافه کاری کند]";
            // 
            // LblPeakOvertime
            // 
            this.LblPeakOvertime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblPeakOvertime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblPeakOvertime.ForeColor = System.Drawing.Color.DarkRed;
            this.LblPeakOvertime.Location = new System.Drawing.Point(225, 3);
            this.LblPeakOvertime.Name = "LblPeakOvertime";
            this.LblPeakOvertime.Size = new System.Drawing.Size(31, 24);
            this.LblPeakOvertime.TabIndex = 3;
            this.LblPeakOvertime.Text = "-----";
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(261, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(74, 24);
            this.labelX4.TabIndex = 2;
            this.labelX4.Text = "[سقف اضافه کاری] :";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblValStartTime
            // 
            this.LblValStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblValStartTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblValStartTime.ForeColor = System.Drawing.Color.DarkRed;
            this.LblValStartTime.Location = new System.Drawing.Point(334, 3);
            this.LblValStartTime.Name = "LblValStartTime";
            this.LblValStartTime.Size = new System.Drawing.Size(30, 24);
            this.LblValStartTime.TabIndex = 1;
            this.LblValStartTime.Text = "-----";
            // 
            // LblStartTime
            // 
            this.LblStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblStartTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblStartTime.Location = new System.Drawing.Point(369, 3);
            this.LblStartTime.Name = "LblStartTime";
            this.LblStartTime.Size = new System.Drawing.Size(54, 24);
            this.LblStartTime.TabIndex = 0;
            this.LblStartTime.Text = "[مقدار کارکرد] :";
            this.LblStartTime.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // groupPanelSelTaradod
            // 
            this.groupPanelSelTaradod.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelSelTaradod.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelSelTaradod.Controls.Add(this.labelX3);
            this.groupPanelSelTaradod.Controls.Add(this.labelX2);
            this.groupPanelSelTaradod.Controls.Add(this.TXTStartDate);
            this.groupPanelSelTaradod.Controls.Add(this.TxtFinishM);
            this.groupPanelSelTaradod.Controls.Add(this.labelX39);
            this.groupPanelSelTaradod.Controls.Add(this.BtnMorePlace);
            this.groupPanelSelTaradod.Controls.Add(this.TxtSelectTaradod);
            this.groupPanelSelTaradod.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanelSelTaradod.Location = new System.Drawing.Point(20, 3);
            this.groupPanelSelTaradod.Name = "groupPanelSelTaradod";
            this.groupPanelSelTaradod.Size = new System.Drawing.Size(435, 82);
            this.groupPanelSelTaradod.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelSelTaradod.Style.BackColorGradientAngle = 90;
            this.groupPanelSelTaradod.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelSelTaradod.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSelTaradod.Style.BorderBottomWidth = 1;
            this.groupPanelSelTaradod.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelSelTaradod.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSelTaradod.Style.BorderLeftWidth = 1;
            this.groupPanelSelTaradod.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSelTaradod.Style.BorderRightWidth = 1;
            this.groupPanelSelTaradod.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSelTaradod.Style.BorderTopWidth = 1;
            this.groupPanelSelTaradod.Style.CornerDiameter = 4;
            this.groupPanelSelTaradod.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelSelTaradod.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelSelTaradod.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelSelTaradod.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelSelTaradod.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelSelTaradod.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelSelTaradod.TabIndex = 2;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(104, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(62, 24);
            this.labelX3.TabIndex = 6;
            this.labelX3.Text = "[تاریخ پایان]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(373, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(51, 24);
            this.labelX2.TabIndex = 6;
            this.labelX2.Text = "[تاریخ شروع] :";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TXTStartDate
            // 
            this.TXTStartDate.AllowNull = false;
            this.TXTStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTStartDate.EnterToTab = true;
            this.TXTStartDate.EscToClose = true;
            this.TXTStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Month;
            this.TXTStartDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTStartDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTStartDate.FocusTextSelect = true;
            this.TXTStartDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTStartDate.Location = new System.Drawing.Point(280, 3);
            this.TXTStartDate.MessageEmptyShowDialog = false;
            this.TXTStartDate.MessegeEmpty = "";
            this.TXTStartDate.MessegeEmptyInFormRight = true;
            this.TXTStartDate.MessegeEmptyShowInForm = false;
            this.TXTStartDate.MiladiDate = new System.DateTime(2021, 12, 11, 15, 30, 3, 515);
            this.TXTStartDate.Name = "TXTStartDate";
            this.TXTStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTStartDate.Size = new System.Drawing.Size(87, 20);
            this.TXTStartDate.TabIndex = 0;
            this.TXTStartDate.Text = "11/12/2021";
            this.TXTStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTStartDate.TootTipDelay = 500;
            // 
            // TxtFinishM
            // 
            this.TxtFinishM.AllowNull = false;
            this.TxtFinishM.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtFinishM.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtFinishM.EnterToTab = true;
            this.TxtFinishM.EscToClose = true;
            this.TxtFinishM.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Month;
            this.TxtFinishM.FocusBackColor = System.Drawing.Color.Yellow;
            this.TxtFinishM.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TxtFinishM.FocusForeColor = System.Drawing.Color.Blue;
            this.TxtFinishM.FocusTextSelect = true;
            this.TxtFinishM.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TxtFinishM.Location = new System.Drawing.Point(11, 2);
            this.TxtFinishM.MessageEmptyShowDialog = false;
            this.TxtFinishM.MessegeEmpty = "";
            this.TxtFinishM.MessegeEmptyInFormRight = true;
            this.TxtFinishM.MessegeEmptyShowInForm = false;
            this.TxtFinishM.MiladiDate = new System.DateTime(2021, 12, 11, 15, 30, 3, 520);
            this.TxtFinishM.Name = "TxtFinishM";
            this.TxtFinishM.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtFinishM.Size = new System.Drawing.Size(87, 20);
            this.TxtFinishM.TabIndex = 0;
            this.TxtFinishM.Text = "11/12/2021";
            this.TxtFinishM.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtFinishM.TootTipDelay = 500;
            // 
            // labelX39
            // 
            this.labelX39.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX39.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX39.BackColor = System.Drawing.Color.Transparent;
            this.labelX39.Location = new System.Drawing.Point(381, 40);
            this.labelX39.Name = "labelX39";
            this.labelX39.Size = new System.Drawing.Size(43, 31);
            this.labelX39.TabIndex = 0;
            this.labelX39.Text = "[نوع تردد] :";
            this.labelX39.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnMorePlace
            // 
            this.BtnMorePlace.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnMorePlace.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnMorePlace.Location = new System.Drawing.Point(11, 40);
            this.BtnMorePlace.Name = "BtnMorePlace";
            this.BtnMorePlace.Size = new System.Drawing.Size(34, 31);
            this.BtnMorePlace.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnMorePlace.TabIndex = 2;
            this.BtnMorePlace.TabStop = false;
            this.BtnMorePlace.Text = "...";
            this.BtnMorePlace.Click += new System.EventHandler(this.BtnMorePlace_Click);
            // 
            // TxtSelectTaradod
            // 
            this.TxtSelectTaradod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSelectTaradod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.TxtSelectTaradod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TxtSelectTaradod.FormattingEnabled = true;
            this.TxtSelectTaradod.ItemHeight = 26;
            this.TxtSelectTaradod.Location = new System.Drawing.Point(49, 40);
            this.TxtSelectTaradod.Name = "TxtSelectTaradod";
            this.TxtSelectTaradod.Size = new System.Drawing.Size(325, 32);
            this.TxtSelectTaradod.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TxtSelectTaradod.TabIndex = 1;
            this.TxtSelectTaradod.SelectedIndexChanged += new System.EventHandler(this.TxtSelectTaradod_SelectedIndexChanged);
            // 
            // groupPanel1
            // 
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.labelX5);
            this.groupPanel1.Controls.Add(this.RbMustWork);
            this.groupPanel1.Controls.Add(this.RbOptionalNotKarkerd);
            this.groupPanel1.Controls.Add(this.RbOptionalKarkerd);
            this.groupPanel1.Controls.Add(this.BtnHelp);
            this.groupPanel1.Controls.Add(this.ChbSTTatili);
            this.groupPanel1.Controls.Add(this.ChbSat);
            this.groupPanel1.Controls.Add(this.ChbMon);
            this.groupPanel1.Controls.Add(this.ChbSun);
            this.groupPanel1.Controls.Add(this.ChbThr);
            this.groupPanel1.Controls.Add(this.ChbTue);
            this.groupPanel1.Controls.Add(this.ChbWed);
            this.groupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel1.Location = new System.Drawing.Point(20, 203);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(435, 190);
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.TabIndex = 4;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.ForeColor = System.Drawing.Color.DarkRed;
            this.labelX5.Location = new System.Drawing.Point(367, 80);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(58, 24);
            this.labelX5.TabIndex = 19;
            this.labelX5.Text = "[[روزهای جمعه]] :";
            // 
            // RbMustWork
            // 
            this.RbMustWork.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbMustWork.Location = new System.Drawing.Point(67, 110);
            this.RbMustWork.Name = "RbMustWork";
            this.RbMustWork.Size = new System.Drawing.Size(295, 24);
            this.RbMustWork.TabIndex = 22;
            this.RbMustWork.Text = "[حضور الزامی است و در صورت عدم حضور غیبت محسوب میشود]";
            this.RbMustWork.UseVisualStyleBackColor = true;
            // 
            // RbOptionalNotKarkerd
            // 
            this.RbOptionalNotKarkerd.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbOptionalNotKarkerd.Location = new System.Drawing.Point(67, 79);
            this.RbOptionalNotKarkerd.Name = "RbOptionalNotKarkerd";
            this.RbOptionalNotKarkerd.Size = new System.Drawing.Size(295, 24);
            this.RbOptionalNotKarkerd.TabIndex = 21;
            this.RbOptionalNotKarkerd.Text = "[حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه نمیشود]";
            this.RbOptionalNotKarkerd.UseVisualStyleBackColor = true;
            // 
            // RbOptionalKarkerd
            // 
            this.RbOptionalKarkerd.Checked = true;
            this.RbOptionalKarkerd.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RbOptionalKarkerd.Location = new System.Drawing.Point(67, 50);
            this.RbOptionalKarkerd.Name = "RbOptionalKarkerd";
            this.RbOptionalKarkerd.Size = new System.Drawing.Size(295, 24);
            this.RbOptionalKarkerd.TabIndex = 20;
            this.RbOptionalKarkerd.TabStop = true;
            this.RbOptionalKarkerd.Text = "[حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه میشود]";
            this.RbOptionalKarkerd.UseVisualStyleBackColor = true;
            // 
            // BtnHelp
            // 
            this.BtnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnHelp.Image = global::TimeAttendanceUI.Properties.Resources.helpinfo32;
            this.BtnHelp.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnHelp.Location = new System.Drawing.Point(8, 50);
            this.BtnHelp.Name = "BtnHelp";
            this.BtnHelp.Size = new System.Drawing.Size(54, 84);
            this.BtnHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnHelp.TabIndex = 23;
            this.BtnHelp.TabStop = false;
            this.BtnHelp.Text = "[شرح]";
            this.BtnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
            // 
            // ChbSTTatili
            // 
            this.ChbSTTatili.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbSTTatili.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSTTatili.Location = new System.Drawing.Point(231, 140);
            this.ChbSTTatili.Name = "ChbSTTatili";
            this.ChbSTTatili.Size = new System.Drawing.Size(193, 35);
            this.ChbSTTatili.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSTTatili.TabIndex = 9;
            this.ChbSTTatili.Text = "[در نظر گرفتن تعطیلات رسمی بعنوان روزکاری]";
            // 
            // ChbSat
            // 
            this.ChbSat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSat.Checked = true;
            this.ChbSat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbSat.CheckValue = "Y";
            this.ChbSat.Location = new System.Drawing.Point(387, 3);
            this.ChbSat.Name = "ChbSat";
            this.ChbSat.Size = new System.Drawing.Size(36, 33);
            this.ChbSat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSat.TabIndex = 0;
            this.ChbSat.Text = "[شنبه]";
            // 
            // ChbMon
            // 
            this.ChbMon.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbMon.Checked = true;
            this.ChbMon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbMon.CheckValue = "Y";
            this.ChbMon.Location = new System.Drawing.Point(242, 3);
            this.ChbMon.Name = "ChbMon";
            this.ChbMon.Size = new System.Drawing.Size(45, 33);
            this.ChbMon.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbMon.TabIndex = 2;
            this.ChbMon.Text = "[دوشنبه]";
            // 
            // ChbSun
            // 
            this.ChbSun.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSun.Checked = true;
            this.ChbSun.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbSun.CheckValue = "Y";
            this.ChbSun.Location = new System.Drawing.Point(314, 3);
            this.ChbSun.Name = "ChbSun";
            this.ChbSun.Size = new System.Drawing.Size(46, 33);
            this.ChbSun.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSun.TabIndex = 1;
            this.ChbSun.Text = "[یکشنبه]";
            // 
            // ChbThr
            // 
            this.ChbThr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbThr.Location = new System.Drawing.Point(8, 3);
            this.ChbThr.Name = "ChbThr";
            this.ChbThr.Size = new System.Drawing.Size(50, 33);
            this.ChbThr.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbThr.TabIndex = 5;
            this.ChbThr.Text = "[پنجشنبه]";
            // 
            // ChbTue
            // 
            this.ChbTue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbTue.Checked = true;
            this.ChbTue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbTue.CheckValue = "Y";
            this.ChbTue.Location = new System.Drawing.Point(164, 3);
            this.ChbTue.Name = "ChbTue";
            this.ChbTue.Size = new System.Drawing.Size(51, 33);
            this.ChbTue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbTue.TabIndex = 3;
            this.ChbTue.Text = "[سه شنبه]";
            // 
            // ChbWed
            // 
            this.ChbWed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbWed.Checked = true;
            this.ChbWed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbWed.CheckValue = "Y";
            this.ChbWed.Location = new System.Drawing.Point(85, 3);
            this.ChbWed.Name = "ChbWed";
            this.ChbWed.Size = new System.Drawing.Size(51, 33);
            this.ChbWed.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbWed.TabIndex = 4;
            this.ChbWed.Text = "[چهارشنبه]";
            // 
            // FrmCrtShiftShenavar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(499, 500);
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmCrtShiftShenavar";
            this.Text = "FRMCrtShift1";
            this.Load += new System.EventHandler(this.FRMCrtShiftShenavar_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMCrtShiftShenavar_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.groupPanel7.ResumeLayout(false);
            this.groupPanelTaradod.ResumeLayout(false);
            this.groupPanelSelTaradod.ResumeLayout(false);
            this.groupPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public DevComponents.DotNetBar.PanelEx PanelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel7;
        internal FormCustom.CurrencyTextBox.DateBoxFa TxtFinishM;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTStartDate;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelTaradod;
        private DevComponents.DotNetBar.LabelX LblValStartTime;
        private DevComponents.DotNetBar.LabelX LblStartTime;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelSelTaradod;
        private DevComponents.DotNetBar.LabelX labelX39;
        internal DevComponents.DotNetBar.ButtonX BtnMorePlace;
        private DevComponents.DotNetBar.Controls.ComboBoxEx TxtSelectTaradod;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbSat;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbMon;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbSun;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbThr;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbTue;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbWed;
        private DevComponents.DotNetBar.LabelX LblDescPeakOverTime;
        private DevComponents.DotNetBar.LabelX LblPeakOvertime;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX LblNextDay;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbSTTatili;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX5;
        private System.Windows.Forms.RadioButton RbMustWork;
        private System.Windows.Forms.RadioButton RbOptionalNotKarkerd;
        private System.Windows.Forms.RadioButton RbOptionalKarkerd;
        internal DevComponents.DotNetBar.ButtonX BtnHelp;
    }
}
