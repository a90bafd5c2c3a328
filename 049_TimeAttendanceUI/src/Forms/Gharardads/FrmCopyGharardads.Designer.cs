using System;

namespace TimeAttendanceUI.Forms.Gharardads
{
    partial class FrmCopyGharardads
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
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _loadDataToken?.Cancel(); _loadDataToken?.Dispose(); _loadDataToken = null;
                _searchToken?.Cancel(); _searchToken?.Dispose(); _searchToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.lblSanavat = new DevComponents.DotNetBar.LabelX();
            this.chbShift = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chbBaseSalary = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chbMazayaKosorat = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.numberCod = new System.Windows.Forms.NumericUpDown();
            this.TXTDateRegister = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX12 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.TxtEndDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TXTStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.TamdidContractLbl1 = new System.Windows.Forms.Label();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.tabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberCod)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.tabControl1);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(514, 285);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.BackColor = System.Drawing.Color.Transparent;
            this.tabControl1.CanReorderTabs = true;
            this.tabControl1.Controls.Add(this.tabControlPanel1);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControl1.SelectedTabIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(490, 207);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl1.Tabs.Add(this.tabItem1);
            this.tabControl1.TabStop = false;
            this.tabControl1.Text = "tabControl1";
            // 
            // tabControlPanel1
            // 
            this.tabControlPanel1.Controls.Add(this.lblSanavat);
            this.tabControlPanel1.Controls.Add(this.chbShift);
            this.tabControlPanel1.Controls.Add(this.chbBaseSalary);
            this.tabControlPanel1.Controls.Add(this.chbMazayaKosorat);
            this.tabControlPanel1.Controls.Add(this.numberCod);
            this.tabControlPanel1.Controls.Add(this.TXTDateRegister);
            this.tabControlPanel1.Controls.Add(this.labelX12);
            this.tabControlPanel1.Controls.Add(this.labelX3);
            this.tabControlPanel1.Controls.Add(this.TxtEndDate);
            this.tabControlPanel1.Controls.Add(this.TXTStartDate);
            this.tabControlPanel1.Controls.Add(this.labelX8);
            this.tabControlPanel1.Controls.Add(this.labelX10);
            this.tabControlPanel1.Controls.Add(this.TamdidContractLbl1);
            this.tabControlPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.tabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel1.Location = new System.Drawing.Point(0, 26);
            this.tabControlPanel1.Name = "tabControlPanel1";
            this.tabControlPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel1.Size = new System.Drawing.Size(490, 181);
            // 
            // 
            // 
            this.tabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.tabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.tabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.tabControlPanel1.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel1.Style.GradientAngle = 90;
            this.tabControlPanel1.TabIndex = 0;
            this.tabControlPanel1.TabItem = this.tabItem1;
            // 
            // lblSanavat
            // 
            this.lblSanavat.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.lblSanavat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSanavat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblSanavat.ForeColor = System.Drawing.Color.Green;
            this.lblSanavat.Location = new System.Drawing.Point(9, 73);
            this.lblSanavat.Name = "lblSanavat";
            this.lblSanavat.Size = new System.Drawing.Size(249, 26);
            this.lblSanavat.TabIndex = 12;
            this.lblSanavat.Text = "---";
            this.lblSanavat.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // chbShift
            // 
            this.chbShift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbShift.AutoSize = true;
            this.chbShift.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.chbShift.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chbShift.Location = new System.Drawing.Point(4, 120);
            this.chbShift.Name = "chbShift";
            this.chbShift.Size = new System.Drawing.Size(352, 16);
            this.chbShift.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chbShift.TabIndex = 10;
            this.chbShift.Text = "[شیفت ها هم بر مبنای تاریخ قراردادها در سال جدید ایجاد شود]";
            this.chbShift.Visible = false;
            this.chbShift.CheckedChanged += new System.EventHandler(this.chbShift_CheckedChanged);
            // 
            // chbBaseSalary
            // 
            this.chbBaseSalary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbBaseSalary.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.chbBaseSalary.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chbBaseSalary.Location = new System.Drawing.Point(11, 76);
            this.chbBaseSalary.Name = "chbBaseSalary";
            this.chbBaseSalary.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbBaseSalary.Size = new System.Drawing.Size(471, 16);
            this.chbBaseSalary.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chbBaseSalary.TabIndex = 8;
            this.chbBaseSalary.Text = "[اعمال حقوق روزانه بر مبنای قانون کار]";
            this.chbBaseSalary.CheckValueChanged += new System.EventHandler(this.chbBaseSalary_CheckValueChanged);
            // 
            // chbMazayaKosorat
            // 
            this.chbMazayaKosorat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbMazayaKosorat.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.chbMazayaKosorat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chbMazayaKosorat.Location = new System.Drawing.Point(11, 98);
            this.chbMazayaKosorat.Name = "chbMazayaKosorat";
            this.chbMazayaKosorat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbMazayaKosorat.Size = new System.Drawing.Size(471, 16);
            this.chbMazayaKosorat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chbMazayaKosorat.TabIndex = 9;
            this.chbMazayaKosorat.Text = "[مزایا و کسورات براساس قیمت های جدید بروزرسانی شود]";
            this.chbMazayaKosorat.CheckValueChanged += new System.EventHandler(this.chbMazayaKosorat_CheckValueChanged);
            // 
            // numberCod
            // 
            this.numberCod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numberCod.Location = new System.Drawing.Point(244, 9);
            this.numberCod.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numberCod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numberCod.Name = "numberCod";
            this.numberCod.Size = new System.Drawing.Size(107, 21);
            this.numberCod.TabIndex = 1;
            this.numberCod.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numberCod.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // TXTDateRegister
            // 
            this.TXTDateRegister.AllowNull = false;
            this.TXTDateRegister.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.TXTDateRegister.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDateRegister.EnterToTab = true;
            this.TXTDateRegister.EscToClose = true;
            this.TXTDateRegister.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.SixDigit;
            this.TXTDateRegister.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTDateRegister.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTDateRegister.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTDateRegister.FocusTextSelect = true;
            this.TXTDateRegister.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTDateRegister.Location = new System.Drawing.Point(9, 9);
            this.TXTDateRegister.MessageEmptyShowDialog = false;
            this.TXTDateRegister.MessegeEmpty = "";
            this.TXTDateRegister.MessegeEmptyInFormRight = true;
            this.TXTDateRegister.MessegeEmptyShowInForm = false;
            this.TXTDateRegister.MiladiDate = new System.DateTime(2025, 4, 8, 23, 59, 39, 794);
            this.TXTDateRegister.Name = "TXTDateRegister";
            this.TXTDateRegister.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTDateRegister.ShowNameOfDayOnToolTip = false;
            this.TXTDateRegister.ShowToolTipText = false;
            this.TXTDateRegister.Size = new System.Drawing.Size(107, 26);
            this.TXTDateRegister.TabIndex = 3;
            this.TXTDateRegister.Text = "08/04/2025";
            this.TXTDateRegister.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTDateRegister.TootTipDelay = 500;
            // 
            // labelX12
            // 
            this.labelX12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX12.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX12.Location = new System.Drawing.Point(357, 9);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new System.Drawing.Size(125, 26);
            this.labelX12.TabIndex = 0;
            this.labelX12.Text = "[شماره شروع قرار داد]:";
            this.labelX12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(122, 9);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(116, 26);
            this.labelX3.TabIndex = 2;
            this.labelX3.Text = "[,تاریخ ثبت قرارداد ها]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtEndDate
            // 
            this.TxtEndDate.AllowNull = false;
            this.TxtEndDate.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.TxtEndDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtEndDate.EnterToTab = true;
            this.TxtEndDate.EscToClose = true;
            this.TxtEndDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.SixDigit;
            this.TxtEndDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TxtEndDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TxtEndDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TxtEndDate.FocusTextSelect = true;
            this.TxtEndDate.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TxtEndDate.Location = new System.Drawing.Point(9, 41);
            this.TxtEndDate.MessageEmptyShowDialog = false;
            this.TxtEndDate.MessegeEmpty = "";
            this.TxtEndDate.MessegeEmptyInFormRight = true;
            this.TxtEndDate.MessegeEmptyShowInForm = false;
            this.TxtEndDate.MiladiDate = new System.DateTime(2025, 4, 8, 23, 59, 39, 799);
            this.TxtEndDate.Name = "TxtEndDate";
            this.TxtEndDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtEndDate.ShowNameOfDayOnToolTip = false;
            this.TxtEndDate.ShowToolTipText = false;
            this.TxtEndDate.Size = new System.Drawing.Size(107, 26);
            this.TxtEndDate.TabIndex = 7;
            this.TxtEndDate.Text = "08/04/2025";
            this.TxtEndDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtEndDate.TootTipDelay = 500;
            // 
            // TXTStartDate
            // 
            this.TXTStartDate.AllowNull = false;
            this.TXTStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            this.TXTStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTStartDate.EnterToTab = true;
            this.TXTStartDate.EscToClose = true;
            this.TXTStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.SixDigit;
            this.TXTStartDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTStartDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTStartDate.FocusTextSelect = true;
            this.TXTStartDate.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTStartDate.Location = new System.Drawing.Point(244, 41);
            this.TXTStartDate.MessageEmptyShowDialog = false;
            this.TXTStartDate.MessegeEmpty = "";
            this.TXTStartDate.MessegeEmptyInFormRight = true;
            this.TXTStartDate.MessegeEmptyShowInForm = false;
            this.TXTStartDate.MiladiDate = new System.DateTime(2025, 4, 8, 23, 59, 39, 801);
            this.TXTStartDate.Name = "TXTStartDate";
            this.TXTStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTStartDate.ShowNameOfDayOnToolTip = false;
            this.TXTStartDate.ShowToolTipText = false;
            this.TXTStartDate.Size = new System.Drawing.Size(107, 26);
            this.TXTStartDate.TabIndex = 5;
            this.TXTStartDate.Text = "08/04/2025";
            this.TXTStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTStartDate.TootTipDelay = 500;
            // 
            // labelX8
            // 
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX8.Location = new System.Drawing.Point(122, 41);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(116, 26);
            this.labelX8.TabIndex = 6;
            this.labelX8.Text = "[تاریخ پایان قرارداد ها] :";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX10.Location = new System.Drawing.Point(357, 41);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(125, 26);
            this.labelX10.TabIndex = 4;
            this.labelX10.Text = "[تاریخ شروع قرارداد ها] :";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TamdidContractLbl1
            // 
            this.TamdidContractLbl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TamdidContractLbl1.BackColor = System.Drawing.Color.Transparent;
            this.TamdidContractLbl1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TamdidContractLbl1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.TamdidContractLbl1.Location = new System.Drawing.Point(11, 117);
            this.TamdidContractLbl1.Name = "TamdidContractLbl1";
            this.TamdidContractLbl1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TamdidContractLbl1.Size = new System.Drawing.Size(476, 51);
            this.TamdidContractLbl1.TabIndex = 11;
            this.TamdidContractLbl1.Text = "بصورت اتومات امکان انتقال شیفت به سال بعد وجود ندارد . لذا در سال جدید، شیفت ها بایستی بصورت دستی تعریف شوند سپس در قراردادهای تمدید شده، اختصاص شیفت جدید اعمال شود";
            this.TamdidContractLbl1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this.tabControlPanel1;
            this.tabItem1.Name = "tabItem1";
            this.tabItem1.Text = "[اطلاعات عمومی]";
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(12, 223);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 3;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]  (Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(118, 223);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
            this.BtnAccept.Size = new System.Drawing.Size(95, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 2;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // tabItem2
            // 
            this.tabItem2.Name = "tabItem2";
            this.tabItem2.Text = "[مزایا و کسورات]";
            // 
            // FrmCopyGharardads
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(514, 285);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCopyGharardads";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[تمدید قراردادها]";
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel1.ResumeLayout(false);
            this.tabControlPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberCod)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private System.Windows.Forms.NumericUpDown numberCod;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDateRegister;
        private DevComponents.DotNetBar.LabelX labelX12;
        private DevComponents.DotNetBar.LabelX labelX3;
        internal FormCustom.CurrencyTextBox.DateBoxFa TxtEndDate;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTStartDate;
        internal DevComponents.DotNetBar.LabelX labelX8;
        internal DevComponents.DotNetBar.LabelX labelX10;
        private DevComponents.DotNetBar.TabItem tabItem1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.TabItem tabItem2;
        private DevComponents.DotNetBar.Controls.CheckBoxX chbShift;
        private DevComponents.DotNetBar.Controls.CheckBoxX chbBaseSalary;
        private DevComponents.DotNetBar.Controls.CheckBoxX chbMazayaKosorat;
        private System.Windows.Forms.Label TamdidContractLbl1;
        internal DevComponents.DotNetBar.LabelX lblSanavat;
    }
}
