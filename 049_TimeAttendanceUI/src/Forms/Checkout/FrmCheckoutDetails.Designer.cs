namespace TimeAttendanceUI.Forms.Checkout
{
    partial class FrmCheckoutDetails
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CheckoutPersonBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.TbxDurationDate = new System.Windows.Forms.TextBox();
            this.TbxName = new System.Windows.Forms.TextBox();
            this.TbxNationalCode = new System.Windows.Forms.TextBox();
            this.TbxVacationPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.BtnDetailSaati = new DevComponents.DotNetBar.ButtonX();
            this.LblVacationLeft = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.TbxSumVacationDaily = new DevComponents.DotNetBar.LabelX();
            this.TbxVacationLeft = new DevComponents.DotNetBar.LabelX();
            this.TbxSumVacationHourly = new DevComponents.DotNetBar.LabelX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.BtnDetailMorakhasi = new DevComponents.DotNetBar.ButtonX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.TbxEndDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.TbxStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX26 = new DevComponents.DotNetBar.LabelX();
            this.TbxSumCheckoutPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.labelX25 = new DevComponents.DotNetBar.LabelX();
            this.TbxSumRewardPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TbxSumSanavatPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TbxSumVacationPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.labelX24 = new DevComponents.DotNetBar.LabelX();
            this.labelX23 = new DevComponents.DotNetBar.LabelX();
            this.labelX19 = new DevComponents.DotNetBar.LabelX();
            this.labelX12 = new DevComponents.DotNetBar.LabelX();
            this.TbxCheckoutDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX17 = new DevComponents.DotNetBar.LabelX();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept2 = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.CheckoutPersonBindingSource)).BeginInit();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CheckoutPersonBindingSource
            // 
            this.CheckoutPersonBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORGharardad.GharardadNew);
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.BackgroundStyle.Class = "";
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Location = new System.Drawing.Point(663, 4);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(58, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "[جستجو]  :";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.tabControl1);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept2);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(915, 561);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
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
            this.tabControl1.Size = new System.Drawing.Size(891, 506);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl1.Tabs.Add(this.tabItem1);
            this.tabControl1.TabStop = false;
            this.tabControl1.Text = "tabControl1";
            // 
            // tabControlPanel1
            // 
            this.tabControlPanel1.Controls.Add(this.TbxDurationDate);
            this.tabControlPanel1.Controls.Add(this.TbxName);
            this.tabControlPanel1.Controls.Add(this.TbxNationalCode);
            this.tabControlPanel1.Controls.Add(this.TbxVacationPrice);
            this.tabControlPanel1.Controls.Add(this.BtnDetailSaati);
            this.tabControlPanel1.Controls.Add(this.LblVacationLeft);
            this.tabControlPanel1.Controls.Add(this.labelX7);
            this.tabControlPanel1.Controls.Add(this.TbxSumVacationDaily);
            this.tabControlPanel1.Controls.Add(this.TbxVacationLeft);
            this.tabControlPanel1.Controls.Add(this.TbxSumVacationHourly);
            this.tabControlPanel1.Controls.Add(this.labelX9);
            this.tabControlPanel1.Controls.Add(this.BtnDetailMorakhasi);
            this.tabControlPanel1.Controls.Add(this.labelX4);
            this.tabControlPanel1.Controls.Add(this.TbxEndDate);
            this.tabControlPanel1.Controls.Add(this.labelX3);
            this.tabControlPanel1.Controls.Add(this.TbxStartDate);
            this.tabControlPanel1.Controls.Add(this.labelX2);
            this.tabControlPanel1.Controls.Add(this.labelX5);
            this.tabControlPanel1.Controls.Add(this.labelX26);
            this.tabControlPanel1.Controls.Add(this.TbxSumCheckoutPrice);
            this.tabControlPanel1.Controls.Add(this.labelX25);
            this.tabControlPanel1.Controls.Add(this.TbxSumRewardPrice);
            this.tabControlPanel1.Controls.Add(this.TbxSumSanavatPrice);
            this.tabControlPanel1.Controls.Add(this.TbxSumVacationPrice);
            this.tabControlPanel1.Controls.Add(this.labelX24);
            this.tabControlPanel1.Controls.Add(this.labelX23);
            this.tabControlPanel1.Controls.Add(this.labelX19);
            this.tabControlPanel1.Controls.Add(this.labelX12);
            this.tabControlPanel1.Controls.Add(this.TbxCheckoutDate);
            this.tabControlPanel1.Controls.Add(this.labelX17);
            this.tabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel1.Location = new System.Drawing.Point(0, 26);
            this.tabControlPanel1.Name = "tabControlPanel1";
            this.tabControlPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel1.Size = new System.Drawing.Size(891, 480);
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
            // TbxDurationDate
            // 
            this.TbxDurationDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxDurationDate.Location = new System.Drawing.Point(14, 33);
            this.TbxDurationDate.MaxLength = 3652;
            this.TbxDurationDate.Name = "TbxDurationDate";
            this.TbxDurationDate.ReadOnly = true;
            this.TbxDurationDate.Size = new System.Drawing.Size(119, 22);
            this.TbxDurationDate.TabIndex = 16;
            // 
            // TbxName
            // 
            this.TbxName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxName.Location = new System.Drawing.Point(588, 5);
            this.TbxName.Name = "TbxName";
            this.TbxName.ReadOnly = true;
            this.TbxName.Size = new System.Drawing.Size(138, 22);
            this.TbxName.TabIndex = 0;
            this.TbxName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TbxNationalCode
            // 
            this.TbxNationalCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxNationalCode.Location = new System.Drawing.Point(589, 32);
            this.TbxNationalCode.Name = "TbxNationalCode";
            this.TbxNationalCode.ReadOnly = true;
            this.TbxNationalCode.Size = new System.Drawing.Size(137, 22);
            this.TbxNationalCode.TabIndex = 1;
            // 
            // TbxVacationPrice
            // 
            this.TbxVacationPrice.AllowEmpty = true;
            this.TbxVacationPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TbxVacationPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TbxVacationPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxVacationPrice.CurrencyFormat = "";
            this.TbxVacationPrice.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxVacationPrice.ForeColor = System.Drawing.Color.Green;
            this.TbxVacationPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TbxVacationPrice.GetColoresFromSettingDLL = true;
            this.TbxVacationPrice.HandleKeydown = true;
            this.TbxVacationPrice.Location = new System.Drawing.Point(323, 153);
            this.TbxVacationPrice.MaxLength = 7;
            this.TbxVacationPrice.Name = "TbxVacationPrice";
            this.TbxVacationPrice.SendShiftTabAfterDown = true;
            this.TbxVacationPrice.SendShiftTabAfterEnter = true;
            this.TbxVacationPrice.SendTabAfterEnter = true;
            this.TbxVacationPrice.SendTabAfterUP = true;
            this.TbxVacationPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TbxVacationPrice.ShowToolTipText = true;
            this.TbxVacationPrice.Size = new System.Drawing.Size(120, 22);
            this.TbxVacationPrice.TabIndex = 11;
            this.TbxVacationPrice.TootTipDelay = 1000;
            this.TbxVacationPrice.Text = "";
            // 
            // BtnDetailSaati
            // 
            this.BtnDetailSaati.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDetailSaati.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDetailSaati.Image = global::TimeAttendanceUI.Properties.Resources.search2;
            this.BtnDetailSaati.Location = new System.Drawing.Point(557, 114);
            this.BtnDetailSaati.Name = "BtnDetailSaati";
            this.BtnDetailSaati.Size = new System.Drawing.Size(24, 24);
            this.BtnDetailSaati.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDetailSaati.TabIndex = 9;
            this.BtnDetailSaati.Click += new System.EventHandler(this.BtnDetailSaati_Click);
            // 
            // LblVacationLeft
            // 
            this.LblVacationLeft.BackColor = System.Drawing.Color.Transparent;
            this.LblVacationLeft.BackgroundStyle.Class = "";
            this.LblVacationLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblVacationLeft.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblVacationLeft.Location = new System.Drawing.Point(670, 153);
            this.LblVacationLeft.Name = "LblVacationLeft";
            this.LblVacationLeft.Size = new System.Drawing.Size(143, 21);
            this.LblVacationLeft.TabIndex = 0;
            this.LblVacationLeft.Text = "[مانده مرخصی استحقاقی] : ";
            this.LblVacationLeft.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX7
            // 
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(670, 115);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(194, 27);
            this.labelX7.TabIndex = 0;
            this.labelX7.Text = "[جمع مرخصی ساعتی استفاده شده] :";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxSumVacationDaily
            // 
            this.TbxSumVacationDaily.BackColor = System.Drawing.Color.White;
            this.TbxSumVacationDaily.BackgroundStyle.Class = "";
            this.TbxSumVacationDaily.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxSumVacationDaily.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxSumVacationDaily.Location = new System.Drawing.Point(589, 79);
            this.TbxSumVacationDaily.Name = "TbxSumVacationDaily";
            this.TbxSumVacationDaily.Size = new System.Drawing.Size(57, 21);
            this.TbxSumVacationDaily.TabIndex = 6;
            this.TbxSumVacationDaily.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // TbxVacationLeft
            // 
            this.TbxVacationLeft.BackColor = System.Drawing.Color.White;
            this.TbxVacationLeft.BackgroundStyle.Class = "";
            this.TbxVacationLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxVacationLeft.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxVacationLeft.Location = new System.Drawing.Point(589, 152);
            this.TbxVacationLeft.Name = "TbxVacationLeft";
            this.TbxVacationLeft.Size = new System.Drawing.Size(57, 21);
            this.TbxVacationLeft.TabIndex = 10;
            this.TbxVacationLeft.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // TbxSumVacationHourly
            // 
            this.TbxSumVacationHourly.BackColor = System.Drawing.Color.White;
            this.TbxSumVacationHourly.BackgroundStyle.Class = "";
            this.TbxSumVacationHourly.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TbxSumVacationHourly.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxSumVacationHourly.Location = new System.Drawing.Point(589, 117);
            this.TbxSumVacationHourly.Name = "TbxSumVacationHourly";
            this.TbxSumVacationHourly.Size = new System.Drawing.Size(57, 21);
            this.TbxSumVacationHourly.TabIndex = 8;
            this.TbxSumVacationHourly.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX9
            // 
            this.labelX9.BackColor = System.Drawing.Color.Transparent;
            this.labelX9.BackgroundStyle.Class = "";
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.Location = new System.Drawing.Point(672, 77);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(211, 27);
            this.labelX9.TabIndex = 0;
            this.labelX9.Text = "[جمع مرخصی استحقاقی استفاده شده] :";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnDetailMorakhasi
            // 
            this.BtnDetailMorakhasi.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDetailMorakhasi.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDetailMorakhasi.Image = global::TimeAttendanceUI.Properties.Resources.search2;
            this.BtnDetailMorakhasi.Location = new System.Drawing.Point(557, 79);
            this.BtnDetailMorakhasi.Name = "BtnDetailMorakhasi";
            this.BtnDetailMorakhasi.Size = new System.Drawing.Size(24, 23);
            this.BtnDetailMorakhasi.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDetailMorakhasi.TabIndex = 7;
            this.BtnDetailMorakhasi.Click += new System.EventHandler(this.BtnDetailMorakhasi_Click);
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(139, 32);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(125, 26);
            this.labelX4.TabIndex = 0;
            this.labelX4.Text = "[مدت قرارداد (روز)]:";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxEndDate
            // 
            this.TbxEndDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxEndDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TbxEndDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxEndDate.Location = new System.Drawing.Point(323, 33);
            this.TbxEndDate.MiladiDate = new System.DateTime(2013, 3, 2, 1, 1, 1, 0);
            this.TbxEndDate.Name = "TbxEndDate";
            this.TbxEndDate.ReadOnly = true;
            this.TbxEndDate.Size = new System.Drawing.Size(120, 22);
            this.TbxEndDate.TabIndex = 4;
            this.TbxEndDate.Text = "1391/12/12";
            this.TbxEndDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TbxEndDate.TootTipDelay = 500;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX3.Location = new System.Drawing.Point(449, 33);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(125, 26);
            this.labelX3.TabIndex = 0;
            this.labelX3.Text = "[تاریخ پایان قرارداد]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxStartDate
            // 
            this.TbxStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxStartDate.Enabled = false;
            this.TbxStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TbxStartDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxStartDate.Location = new System.Drawing.Point(323, 5);
            this.TbxStartDate.MiladiDate = new System.DateTime(2013, 3, 2, 1, 1, 1, 0);
            this.TbxStartDate.Name = "TbxStartDate";
            this.TbxStartDate.ReadOnly = true;
            this.TbxStartDate.Size = new System.Drawing.Size(121, 22);
            this.TbxStartDate.TabIndex = 3;
            this.TbxStartDate.Text = "1391/12/12";
            this.TbxStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TbxStartDate.TootTipDelay = 500;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX2.Location = new System.Drawing.Point(450, 5);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(125, 26);
            this.labelX2.TabIndex = 0;
            this.labelX2.Text = "[تاریخ شروع قرارداد]:";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(139, 441);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(145, 21);
            this.labelX5.TabIndex = 0;
            this.labelX5.Text = "[مبلغ کل تسویه حساب]:";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX26
            // 
            this.labelX26.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX26.BackColor = System.Drawing.Color.Transparent;
            this.labelX26.BackgroundStyle.Class = "";
            this.labelX26.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX26.Location = new System.Drawing.Point(139, 80);
            this.labelX26.Name = "labelX26";
            this.labelX26.Size = new System.Drawing.Size(145, 21);
            this.labelX26.TabIndex = 0;
            this.labelX26.Text = "[مبلغ عیدی]: ";
            this.labelX26.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxSumCheckoutPrice
            // 
            this.TbxSumCheckoutPrice.AllowEmpty = true;
            this.TbxSumCheckoutPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TbxSumCheckoutPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TbxSumCheckoutPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxSumCheckoutPrice.CurrencyFormat = "";
            this.TbxSumCheckoutPrice.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxSumCheckoutPrice.ForeColor = System.Drawing.Color.Green;
            this.TbxSumCheckoutPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TbxSumCheckoutPrice.GetColoresFromSettingDLL = true;
            this.TbxSumCheckoutPrice.HandleKeydown = true;
            this.TbxSumCheckoutPrice.Location = new System.Drawing.Point(14, 439);
            this.TbxSumCheckoutPrice.MaxLength = 12;
            this.TbxSumCheckoutPrice.Name = "TbxSumCheckoutPrice";
            this.TbxSumCheckoutPrice.ReadOnly = true;
            this.TbxSumCheckoutPrice.SendShiftTabAfterDown = true;
            this.TbxSumCheckoutPrice.SendShiftTabAfterEnter = true;
            this.TbxSumCheckoutPrice.SendTabAfterEnter = true;
            this.TbxSumCheckoutPrice.SendTabAfterUP = true;
            this.TbxSumCheckoutPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TbxSumCheckoutPrice.ShowToolTipText = true;
            this.TbxSumCheckoutPrice.Size = new System.Drawing.Size(119, 22);
            this.TbxSumCheckoutPrice.TabIndex = 15;
            this.TbxSumCheckoutPrice.TootTipDelay = 1000;
            this.TbxSumCheckoutPrice.Text = "";
            // 
            // labelX25
            // 
            this.labelX25.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX25.BackColor = System.Drawing.Color.Transparent;
            this.labelX25.BackgroundStyle.Class = "";
            this.labelX25.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX25.Location = new System.Drawing.Point(139, 118);
            this.labelX25.Name = "labelX25";
            this.labelX25.Size = new System.Drawing.Size(145, 21);
            this.labelX25.TabIndex = 0;
            this.labelX25.Text = "[مبلغ سنوات]: ";
            this.labelX25.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxSumRewardPrice
            // 
            this.TbxSumRewardPrice.AllowEmpty = true;
            this.TbxSumRewardPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TbxSumRewardPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TbxSumRewardPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxSumRewardPrice.CurrencyFormat = "";
            this.TbxSumRewardPrice.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxSumRewardPrice.ForeColor = System.Drawing.Color.Green;
            this.TbxSumRewardPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TbxSumRewardPrice.GetColoresFromSettingDLL = true;
            this.TbxSumRewardPrice.HandleKeydown = true;
            this.TbxSumRewardPrice.Location = new System.Drawing.Point(14, 81);
            this.TbxSumRewardPrice.MaxLength = 11;
            this.TbxSumRewardPrice.Name = "TbxSumRewardPrice";
            this.TbxSumRewardPrice.ReadOnly = true;
            this.TbxSumRewardPrice.SendShiftTabAfterDown = true;
            this.TbxSumRewardPrice.SendShiftTabAfterEnter = true;
            this.TbxSumRewardPrice.SendTabAfterEnter = true;
            this.TbxSumRewardPrice.SendTabAfterUP = true;
            this.TbxSumRewardPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TbxSumRewardPrice.ShowToolTipText = true;
            this.TbxSumRewardPrice.Size = new System.Drawing.Size(119, 22);
            this.TbxSumRewardPrice.TabIndex = 12;
            this.TbxSumRewardPrice.TootTipDelay = 1000;
            this.TbxSumRewardPrice.Text = "";
            // 
            // TbxSumSanavatPrice
            // 
            this.TbxSumSanavatPrice.AllowEmpty = true;
            this.TbxSumSanavatPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TbxSumSanavatPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TbxSumSanavatPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxSumSanavatPrice.CurrencyFormat = "";
            this.TbxSumSanavatPrice.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxSumSanavatPrice.ForeColor = System.Drawing.Color.Green;
            this.TbxSumSanavatPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TbxSumSanavatPrice.GetColoresFromSettingDLL = true;
            this.TbxSumSanavatPrice.HandleKeydown = true;
            this.TbxSumSanavatPrice.Location = new System.Drawing.Point(14, 118);
            this.TbxSumSanavatPrice.MaxLength = 11;
            this.TbxSumSanavatPrice.Name = "TbxSumSanavatPrice";
            this.TbxSumSanavatPrice.ReadOnly = true;
            this.TbxSumSanavatPrice.SendShiftTabAfterDown = true;
            this.TbxSumSanavatPrice.SendShiftTabAfterEnter = true;
            this.TbxSumSanavatPrice.SendTabAfterEnter = true;
            this.TbxSumSanavatPrice.SendTabAfterUP = true;
            this.TbxSumSanavatPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TbxSumSanavatPrice.ShowToolTipText = true;
            this.TbxSumSanavatPrice.Size = new System.Drawing.Size(119, 22);
            this.TbxSumSanavatPrice.TabIndex = 13;
            this.TbxSumSanavatPrice.TootTipDelay = 1000;
            this.TbxSumSanavatPrice.Text = "";
            // 
            // TbxSumVacationPrice
            // 
            this.TbxSumVacationPrice.AllowEmpty = true;
            this.TbxSumVacationPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TbxSumVacationPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TbxSumVacationPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxSumVacationPrice.CurrencyFormat = "";
            this.TbxSumVacationPrice.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxSumVacationPrice.ForeColor = System.Drawing.Color.Green;
            this.TbxSumVacationPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TbxSumVacationPrice.GetColoresFromSettingDLL = true;
            this.TbxSumVacationPrice.HandleKeydown = true;
            this.TbxSumVacationPrice.Location = new System.Drawing.Point(14, 153);
            this.TbxSumVacationPrice.MaxLength = 10;
            this.TbxSumVacationPrice.Name = "TbxSumVacationPrice";
            this.TbxSumVacationPrice.ReadOnly = true;
            this.TbxSumVacationPrice.SendShiftTabAfterDown = true;
            this.TbxSumVacationPrice.SendShiftTabAfterEnter = true;
            this.TbxSumVacationPrice.SendTabAfterEnter = true;
            this.TbxSumVacationPrice.SendTabAfterUP = true;
            this.TbxSumVacationPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TbxSumVacationPrice.ShowToolTipText = true;
            this.TbxSumVacationPrice.Size = new System.Drawing.Size(119, 22);
            this.TbxSumVacationPrice.TabIndex = 14;
            this.TbxSumVacationPrice.TootTipDelay = 1000;
            this.TbxSumVacationPrice.Text = "";
            // 
            // labelX24
            // 
            this.labelX24.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX24.BackColor = System.Drawing.Color.Transparent;
            this.labelX24.BackgroundStyle.Class = "";
            this.labelX24.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX24.Location = new System.Drawing.Point(139, 153);
            this.labelX24.Name = "labelX24";
            this.labelX24.Size = new System.Drawing.Size(145, 21);
            this.labelX24.TabIndex = 0;
            this.labelX24.Text = "[مبلغ کل مانده مرخصی]: ";
            this.labelX24.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX23
            // 
            this.labelX23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX23.BackColor = System.Drawing.Color.Transparent;
            this.labelX23.BackgroundStyle.Class = "";
            this.labelX23.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX23.Location = new System.Drawing.Point(449, 153);
            this.labelX23.Name = "labelX23";
            this.labelX23.Size = new System.Drawing.Size(145, 21);
            this.labelX23.TabIndex = 0;
            this.labelX23.Text = "[مبلغ هر ساعت مرخصی] : ";
            this.labelX23.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX19
            // 
            this.labelX19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX19.BackColor = System.Drawing.Color.Transparent;
            this.labelX19.BackgroundStyle.Class = "";
            this.labelX19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX19.Location = new System.Drawing.Point(732, 35);
            this.labelX19.Name = "labelX19";
            this.labelX19.Size = new System.Drawing.Size(59, 21);
            this.labelX19.TabIndex = 0;
            this.labelX19.Text = "[کد ملی] : ";
            this.labelX19.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX12
            // 
            this.labelX12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX12.BackColor = System.Drawing.Color.Transparent;
            this.labelX12.BackgroundStyle.Class = "";
            this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX12.Location = new System.Drawing.Point(732, 4);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new System.Drawing.Size(125, 21);
            this.labelX12.TabIndex = 0;
            this.labelX12.Text = "[نام و نام خانوادگی] : ";
            this.labelX12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TbxCheckoutDate
            // 
            this.TbxCheckoutDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TbxCheckoutDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
            this.TbxCheckoutDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.TbxCheckoutDate.Location = new System.Drawing.Point(14, 5);
            this.TbxCheckoutDate.MiladiDate = new System.DateTime(2013, 3, 2, 1, 1, 1, 0);
            this.TbxCheckoutDate.Name = "TbxCheckoutDate";
            this.TbxCheckoutDate.Size = new System.Drawing.Size(119, 22);
            this.TbxCheckoutDate.TabIndex = 2;
            this.TbxCheckoutDate.Text = "1391/12/12";
            this.TbxCheckoutDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TbxCheckoutDate.TootTipDelay = 500;
            // 
            // labelX17
            // 
            this.labelX17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX17.BackColor = System.Drawing.Color.Transparent;
            this.labelX17.BackgroundStyle.Class = "";
            this.labelX17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX17.Location = new System.Drawing.Point(139, 5);
            this.labelX17.Name = "labelX17";
            this.labelX17.Size = new System.Drawing.Size(125, 26);
            this.labelX17.TabIndex = 0;
            this.labelX17.Text = "[تاریخ تسویه قرارداد] : ";
            this.labelX17.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this.tabControlPanel1;
            this.tabItem1.Name = "tabItem1";
            this.tabItem1.Text = "[اطلاعات تسویه حساب]";
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(12, 524);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnAccept2
            // 
            this.BtnAccept2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept2.ForeColor = System.Drawing.Color.Black;
            this.BtnAccept2.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept2.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept2.Location = new System.Drawing.Point(271, 524);
            this.BtnAccept2.Name = "BtnAccept2";
            this.BtnAccept2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept2.Size = new System.Drawing.Size(114, 34);
            this.BtnAccept2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept2.TabIndex = 1;
            this.BtnAccept2.Text = "[ثبت و تمام]";
            this.BtnAccept2.Click += new System.EventHandler(this.BtnAccept2_Click);
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.ForeColor = System.Drawing.Color.Black;
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(118, 524);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
            this.BtnAccept.Size = new System.Drawing.Size(147, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 0;
            this.BtnAccept.Text = "[ثبت و ادامه]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // FrmCheckoutDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(915, 561);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.MaximumSize = new System.Drawing.Size(931, 600);
            this.MinimumSize = new System.Drawing.Size(931, 600);
            this.Name = "FrmCheckoutDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[فرم تسویه حساب]";
            ((System.ComponentModel.ISupportInitialize)(this.CheckoutPersonBindingSource)).EndInit();
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel1.ResumeLayout(false);
            this.tabControlPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        internal DevComponents.DotNetBar.LabelX LabelX1;
        private System.Windows.Forms.BindingSource CheckoutPersonBindingSource;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private DevComponents.DotNetBar.LabelX labelX12;
        internal FormCustom.CurrencyTextBox.DateBoxFa TbxCheckoutDate;
        internal DevComponents.DotNetBar.LabelX labelX17;
        private DevComponents.DotNetBar.TabItem tabItem1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.LabelX labelX24;
        private DevComponents.DotNetBar.LabelX labelX23;
        private DevComponents.DotNetBar.LabelX labelX19;
        internal DevComponents.DotNetBar.LabelX labelX4;
        internal FormCustom.CurrencyTextBox.DateBoxFa TbxEndDate;
        internal DevComponents.DotNetBar.LabelX labelX3;
        internal FormCustom.CurrencyTextBox.DateBoxFa TbxStartDate;
        internal DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX26;
        private FormCustom.CurrencyTextBox.TextBoxFa TbxSumCheckoutPrice;
        private DevComponents.DotNetBar.LabelX labelX25;
        private FormCustom.CurrencyTextBox.TextBoxFa TbxSumRewardPrice;
        private FormCustom.CurrencyTextBox.TextBoxFa TbxSumSanavatPrice;
        private FormCustom.CurrencyTextBox.TextBoxFa TbxSumVacationPrice;
        internal DevComponents.DotNetBar.ButtonX BtnDetailMorakhasi;
        internal DevComponents.DotNetBar.ButtonX BtnDetailSaati;
        private DevComponents.DotNetBar.LabelX LblVacationLeft;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.LabelX TbxSumVacationDaily;
        private DevComponents.DotNetBar.LabelX TbxVacationLeft;
        private DevComponents.DotNetBar.LabelX TbxSumVacationHourly;
        private DevComponents.DotNetBar.LabelX labelX9;
        private FormCustom.CurrencyTextBox.TextBoxFa TbxVacationPrice;
        private DevComponents.DotNetBar.ButtonX BtnAccept2;
        private System.Windows.Forms.TextBox TbxNationalCode;
        private System.Windows.Forms.TextBox TbxName;
        private System.Windows.Forms.TextBox TbxDurationDate;
    }
}
