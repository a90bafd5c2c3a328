namespace TimeAttendanceUI.Forms.Other
{

public partial class FrmSetting : FormCustom.BaseForm
{
    /// <summary>
    /// Lays out company, sync, attendance, contract and display tabs; days-back range 1–730.
    /// </summary>
    private void InitializeComponentPart3()
{
// 
// labelX18
// 
this.labelX18.Name = "labelX18";
this.labelX18.Size = new System.Drawing.Size(157, 23);
this.labelX18.TabIndex = 9;
this.labelX18.Text = "[فاکس] :";
this.labelX18.TextAlignment = System.Drawing.StringAlignment.Far;
// 
// TxtFax
// 
this.TxtFax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.TxtFax.Border.Class = "TextBoxBorder";
this.TxtFax.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.TxtFax.Location = new System.Drawing.Point(30, 223);
this.TxtFax.MaxLength = 11;
this.TxtFax.Name = "TxtFax";
this.TxtFax.Size = new System.Drawing.Size(922, 21);
this.TxtFax.TabIndex = 10;
this.TxtFax.Enter += new System.EventHandler(this.TxtMobs_Enter);
this.TxtFax.Leave += new System.EventHandler(this.TxtMobs_Leave);


// 
// labelX16
// 
this.labelX16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX16.BackColor = System.Drawing.Color.Transparent;
this.labelX16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX16.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelX16.Location = new System.Drawing.Point(956, 250);
this.labelX16.Name = "labelX16";
this.labelX16.Size = new System.Drawing.Size(157, 23);
this.labelX16.TabIndex = 11;
this.labelX16.Text = "[آدرس] :";
this.labelX16.TextAlignment = System.Drawing.StringAlignment.Far;
// 
// TxtCompany
// 
this.TxtCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.TxtCompany.Border.Class = "TextBoxBorder";
this.TxtCompany.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.TxtCompany.Location = new System.Drawing.Point(30, 103);
this.TxtCompany.Name = "TxtCompany";
this.TxtCompany.Size = new System.Drawing.Size(922, 21);
this.TxtCompany.TabIndex = 1;
this.TxtCompany.Enter += new System.EventHandler(this.TxtMobs_Enter);
this.TxtCompany.Leave += new System.EventHandler(this.TxtMobs_Leave);


// 
// labelX1
// 
this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX1.BackColor = System.Drawing.Color.Transparent;
this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelX1.Location = new System.Drawing.Point(956, 101);
this.labelX1.Name = "labelX1";
this.labelX1.Size = new System.Drawing.Size(157, 23);
this.labelX1.TabIndex = 0;
this.labelX1.Text = "[عنوان شرکت] :";
this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;



// 
// tabItem7
// 
this.tabItem7.AttachedControl = this.tabControlPanel7;
this.tabItem7.Name = "tabItem7";
this.tabItem7.Text = "[مشخصات شرکت]";


// 
// tabControlPanel9
// 
this.tabControlPanel9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.tabControlPanel9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
this.tabControlPanel9.Controls.Add(this.ChkWebService);
this.tabControlPanel9.Controls.Add(this.GrpWebservice);
this.tabControlPanel9.DisabledBackColor = System.Drawing.Color.Empty;
this.tabControlPanel9.Location = new System.Drawing.Point(0, 26);
this.tabControlPanel9.Name = "tabControlPanel9";
this.tabControlPanel9.Padding = new System.Windows.Forms.Padding(1);
this.tabControlPanel9.Size = new System.Drawing.Size(1124, 483);
this.tabControlPanel9.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
this.tabControlPanel9.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
this.tabControlPanel9.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
this.tabControlPanel9.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
this.tabControlPanel9.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
this.tabControlPanel9.Style.GradientAngle = 90;
this.tabControlPanel9.TabIndex = 2;
this.tabControlPanel9.TabItem = this.WebServiceTab;
// 
// ChkWebService
// 
this.ChkWebService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkWebService.BackColor = System.Drawing.Color.Transparent;
this.ChkWebService.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkWebService.Location = new System.Drawing.Point(885, 13);
this.ChkWebService.Name = "ChkWebService";
this.ChkWebService.Size = new System.Drawing.Size(228, 23);
this.ChkWebService.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkWebService.TabIndex = 31;
this.ChkWebService.Text = "[ارتباط با وب سرویس برقرار باشد]";
this.ChkWebService.CheckedChanged += new System.EventHandler(this.ChkWebService_CheckedChanged);
// 
// GrpWebservice
// 
this.GrpWebservice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.GrpWebservice.CanvasColor = System.Drawing.SystemColors.Control;
this.GrpWebservice.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
this.GrpWebservice.Controls.Add(this.CmbURL);
this.GrpWebservice.Controls.Add(this.lblURL);
this.GrpWebservice.Controls.Add(this.lbllinkwebservice);
this.GrpWebservice.Controls.Add(this.labelX67);
this.GrpWebservice.Controls.Add(this.TxtNpPass);
this.GrpWebservice.Controls.Add(this.labelX66);
this.GrpWebservice.Controls.Add(this.TxtNpUser);
this.GrpWebservice.DisabledBackColor = System.Drawing.Color.Empty;
this.GrpWebservice.Location = new System.Drawing.Point(13, 52);
this.GrpWebservice.Name = "GrpWebservice";
this.GrpWebservice.Size = new System.Drawing.Size(1100, 69);
this.GrpWebservice.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
this.GrpWebservice.Style.BackColorGradientAngle = 90;
this.GrpWebservice.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
this.GrpWebservice.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.GrpWebservice.Style.BorderBottomWidth = 1;
this.GrpWebservice.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
this.GrpWebservice.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.GrpWebservice.Style.BorderLeftWidth = 1;
this.GrpWebservice.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.GrpWebservice.Style.BorderRightWidth = 1;
this.GrpWebservice.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.GrpWebservice.Style.BorderTopWidth = 1;
this.GrpWebservice.Style.CornerDiameter = 4;
this.GrpWebservice.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
this.GrpWebservice.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
this.GrpWebservice.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
this.GrpWebservice.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
this.GrpWebservice.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.GrpWebservice.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.GrpWebservice.TabIndex = 30;
// 
// CmbURL
// 
this.CmbURL.FormattingEnabled = true;
this.CmbURL.Items.AddRange(new object[] {
            "http://www.hub-one.example/hubCore",
            "http://api.hub-two.example/hubCore",
            "http://webservice.hub-three.example/hubCore",
            "http://localhost:7005/hubCore"});
this.CmbURL.Location = new System.Drawing.Point(170, 22);
this.CmbURL.Name = "CmbURL";
this.CmbURL.Size = new System.Drawing.Size(247, 21);
this.CmbURL.TabIndex = 10;
// 
// lblURL
// 
this.lblURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.lblURL.BackColor = System.Drawing.Color.Transparent;
this.lblURL.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.lblURL.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.lblURL.Location = new System.Drawing.Point(432, 21);
this.lblURL.Name = "lblURL";
this.lblURL.Size = new System.Drawing.Size(75, 23);
this.lblURL.TabIndex = 9;
this.lblURL.Text = "[آدرس سرور]";
this.lblURL.TextAlignment = System.Drawing.StringAlignment.Far;
// 
// lbllinkwebservice
// 
this.lbllinkwebservice.BackColor = System.Drawing.Color.Cyan;
this.lbllinkwebservice.DisabledLinkColor = System.Drawing.SystemColors.ActiveCaption;
this.lbllinkwebservice.Location = new System.Drawing.Point(23, 21);
this.lbllinkwebservice.Name = "lbllinkwebservice";
this.lbllinkwebservice.RightToLeft = System.Windows.Forms.RightToLeft.No;
this.lbllinkwebservice.Size = new System.Drawing.Size(139, 23);
this.lbllinkwebservice.TabIndex = 7;
this.lbllinkwebservice.TabStop = true;
this.lbllinkwebservice.Text = "[ثبت نام وب سرویس]";
this.lbllinkwebservice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
this.lbllinkwebservice.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblLinkWebService_LinkClicked);
// 
// labelX67
// 
this.labelX67.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX67.BackColor = System.Drawing.Color.Transparent;
this.labelX67.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX67.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelX67.Location = new System.Drawing.Point(728, 21);
this.labelX67.Name = "labelX67";
this.labelX67.Size = new System.Drawing.Size(75, 23);
this.labelX67.TabIndex = 6;
this.labelX67.Text = "[رمز عبور] :";
this.labelX67.TextAlignment = System.Drawing.StringAlignment.Far;
// 
// TxtNpPass
// 
this.TxtNpPass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.TxtNpPass.Location = new System.Drawing.Point(558, 22);
this.TxtNpPass.Name = "TxtNpPass";
this.TxtNpPass.Size = new System.Drawing.Size(155, 21);
this.TxtNpPass.TabIndex = 5;
this.TxtNpPass.TextChanged += new System.EventHandler(this.TxtNpPass_TextChanged);
// 
// labelX66
// 
this.labelX66.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX66.BackColor = System.Drawing.Color.Transparent;
this.labelX66.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX66.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelX66.Location = new System.Drawing.Point(1003, 21);
this.labelX66.Name = "labelX66";
this.labelX66.Size = new System.Drawing.Size(75, 23);
this.labelX66.TabIndex = 5;
this.labelX66.Text = "[نام کاربری] :";
this.labelX66.TextAlignment = System.Drawing.StringAlignment.Far;
// 
// TxtNpUser
// 
this.TxtNpUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.TxtNpUser.Location = new System.Drawing.Point(834, 22);
this.TxtNpUser.Name = "TxtNpUser";
this.TxtNpUser.Size = new System.Drawing.Size(148, 21);
this.TxtNpUser.TabIndex = 4;
this.TxtNpUser.TextChanged += new System.EventHandler(this.TxtNpUser_TextChanged);
// 
// WebServiceTab
// 
this.WebServiceTab.AttachedControl = this.tabControlPanel9;
this.WebServiceTab.Name = "WebServiceTab";
this.WebServiceTab.Text = "[همگام سازی با سرور]";


// 
// tabControlPanel10
// 
this.tabControlPanel10.Controls.Add(this.labelX79);
this.tabControlPanel10.Controls.Add(this.NumGetTaradodFormCountDaysAgo);
this.tabControlPanel10.Controls.Add(this.labelX75);
this.tabControlPanel10.Controls.Add(this.ChkCalcEK_KK);
this.tabControlPanel10.Controls.Add(this.ChkCalcEkInSourceDate);
this.tabControlPanel10.Controls.Add(this.ChkCalcEkWhenHasVacationOrMission);
this.tabControlPanel10.Controls.Add(this.ChkAutomaticCalcMoveToNextDay);
this.tabControlPanel10.Controls.Add(this.ChkNotKarkardWhenNoGharardad);
this.tabControlPanel10.Controls.Add(this.ChkCalcEzafeOutOfShift);
this.tabControlPanel10.Controls.Add(this.ChkCalcHoliday);
this.tabControlPanel10.DisabledBackColor = System.Drawing.Color.Empty;
this.tabControlPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
this.tabControlPanel10.Location = new System.Drawing.Point(0, 26);
this.tabControlPanel10.Name = "tabControlPanel10";
this.tabControlPanel10.Padding = new System.Windows.Forms.Padding(1);
this.tabControlPanel10.Size = new System.Drawing.Size(1124, 483);
this.tabControlPanel10.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
this.tabControlPanel10.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
this.tabControlPanel10.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
this.tabControlPanel10.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
this.tabControlPanel10.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
this.tabControlPanel10.Style.GradientAngle = 90;
this.tabControlPanel10.TabIndex = 28;
this.tabControlPanel10.TabItem = this.tabItemSettingTaradod;
// 
// labelX79
// 
this.labelX79.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX79.BackColor = System.Drawing.Color.Transparent;
this.labelX79.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX79.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelX79.Location = new System.Drawing.Point(24, 98);
this.labelX79.Name = "labelX79";
this.labelX79.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.labelX79.Size = new System.Drawing.Size(548, 23);
this.labelX79.TabIndex = 28;
this.labelX79.Text = "به جهت عدم پردازش ترددهایی که قبلا نیز دریافت شده است بهتر است بازه متناسب با ن" +
    "یاز درج شود";
// 
// NumGetTaradodFormCountDaysAgo
// 
this.NumGetTaradodFormCountDaysAgo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.NumGetTaradodFormCountDaysAgo.Location = new System.Drawing.Point(586, 100);
this.NumGetTaradodFormCountDaysAgo.Maximum = new decimal(new int[] {
            730,
            0,
            0,
            0});
this.NumGetTaradodFormCountDaysAgo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
this.NumGetTaradodFormCountDaysAgo.Name = "NumGetTaradodFormCountDaysAgo";
this.NumGetTaradodFormCountDaysAgo.Size = new System.Drawing.Size(70, 21);
this.NumGetTaradodFormCountDaysAgo.TabIndex = 27;
this.NumGetTaradodFormCountDaysAgo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
this.NumGetTaradodFormCountDaysAgo.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
// 
// labelX75
// 
this.labelX75.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX75.BackColor = System.Drawing.Color.Transparent;
this.labelX75.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX75.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.labelX75.Location = new System.Drawing.Point(661, 99);
this.labelX75.Name = "labelX75";
this.labelX75.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.labelX75.Size = new System.Drawing.Size(432, 23);
this.labelX75.TabIndex = 26;
this.labelX75.Text = "هنگام دریافت ترددها از فایل، ترددهای مربوط به چند روز قبل تا کنون، دریافت شوند؟";
// 
// ChkCalcEK_KK
// 
this.ChkCalcEK_KK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkCalcEK_KK.BackColor = System.Drawing.Color.Transparent;
this.ChkCalcEK_KK.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkCalcEK_KK.ConsiderEmptyStringAsNull = false;
this.ChkCalcEK_KK.Location = new System.Drawing.Point(216, 215);
this.ChkCalcEK_KK.Name = "ChkCalcEK_KK";
this.ChkCalcEK_KK.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkCalcEK_KK.Size = new System.Drawing.Size(877, 23);
this.ChkCalcEK_KK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkCalcEK_KK.TabIndex = 24;
this.ChkCalcEK_KK.Text = "  اضافه کار، کسر کار محاسبه نشود . بیشتر برای مدارس و جاهایی که کسر کار و اضافه" +
    " کار کاربرد ندارد استفاده می شود  تا سرعت پردازش گزارشات بیشتر شود";
this.ChkCalcEK_KK.Visible = false;
// 
// ChkCalcEkInSourceDate
// 
this.ChkCalcEkInSourceDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkCalcEkInSourceDate.BackColor = System.Drawing.Color.Transparent;
this.ChkCalcEkInSourceDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkCalcEkInSourceDate.Enabled = false;
this.ChkCalcEkInSourceDate.Location = new System.Drawing.Point(575, 157);
this.ChkCalcEkInSourceDate.Name = "ChkCalcEkInSourceDate";
this.ChkCalcEkInSourceDate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkCalcEkInSourceDate.Size = new System.Drawing.Size(518, 23);
this.ChkCalcEkInSourceDate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkCalcEkInSourceDate.TabIndex = 23;
this.ChkCalcEkInSourceDate.Text = "کارکرد و اضافه کار نیز در روز مبدا محاسبه شود";
// 
// ChkCalcEkWhenHasVacationOrMission
// 
this.ChkCalcEkWhenHasVacationOrMission.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkCalcEkWhenHasVacationOrMission.BackColor = System.Drawing.Color.Transparent;
this.ChkCalcEkWhenHasVacationOrMission.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkCalcEkWhenHasVacationOrMission.Checked = true;
this.ChkCalcEkWhenHasVacationOrMission.CheckState = System.Windows.Forms.CheckState.Checked;
this.ChkCalcEkWhenHasVacationOrMission.CheckValue = "Y";
this.ChkCalcEkWhenHasVacationOrMission.ConsiderEmptyStringAsNull = false;
this.ChkCalcEkWhenHasVacationOrMission.Location = new System.Drawing.Point(575, 70);
this.ChkCalcEkWhenHasVacationOrMission.Name = "ChkCalcEkWhenHasVacationOrMission";
this.ChkCalcEkWhenHasVacationOrMission.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkCalcEkWhenHasVacationOrMission.Size = new System.Drawing.Size(518, 23);
this.ChkCalcEkWhenHasVacationOrMission.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkCalcEkWhenHasVacationOrMission.TabIndex = 22;
this.ChkCalcEkWhenHasVacationOrMission.Text = "کارکرد ایامی که مرخصی یا ماموریت می باشد بعنوان اضافه کار محاسبه شود";
// 
// ChkAutomaticCalcMoveToNextDay
// 
this.ChkAutomaticCalcMoveToNextDay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkAutomaticCalcMoveToNextDay.BackColor = System.Drawing.Color.Transparent;
this.ChkAutomaticCalcMoveToNextDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkAutomaticCalcMoveToNextDay.Location = new System.Drawing.Point(12, 128);
this.ChkAutomaticCalcMoveToNextDay.Name = "ChkAutomaticCalcMoveToNextDay";
this.ChkAutomaticCalcMoveToNextDay.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkAutomaticCalcMoveToNextDay.Size = new System.Drawing.Size(1081, 23);
this.ChkAutomaticCalcMoveToNextDay.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkAutomaticCalcMoveToNextDay.TabIndex = 21;
this.ChkAutomaticCalcMoveToNextDay.Text = "بصورت اتومات عملیات انتقال به روز بعد انجام شود.    در صورتیکه قرارداد شخص فاقد" +
    " شیفت باشد یا چند روز تعطیلی بدون شیفت داشته باشد این ویژگی کاربرد خواهد داشت" +
    "";
this.ChkAutomaticCalcMoveToNextDay.CheckedChanged += new System.EventHandler(this.ChkAutomaticCalcMoveToNextDay_CheckedChanged);
// 
// ChkNotKarkardWhenNoGharardad
// 
this.ChkNotKarkardWhenNoGharardad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkNotKarkardWhenNoGharardad.BackColor = System.Drawing.Color.Transparent;
this.ChkNotKarkardWhenNoGharardad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkNotKarkardWhenNoGharardad.Checked = true;
this.ChkNotKarkardWhenNoGharardad.CheckState = System.Windows.Forms.CheckState.Checked;
this.ChkNotKarkardWhenNoGharardad.CheckValue = "Y";
this.ChkNotKarkardWhenNoGharardad.Location = new System.Drawing.Point(575, 41);
this.ChkNotKarkardWhenNoGharardad.Name = "ChkNotKarkardWhenNoGharardad";
this.ChkNotKarkardWhenNoGharardad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkNotKarkardWhenNoGharardad.Size = new System.Drawing.Size(518, 23);
this.ChkNotKarkardWhenNoGharardad.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkNotKarkardWhenNoGharardad.TabIndex = 20;
this.ChkNotKarkardWhenNoGharardad.Text = "[روزهای خارج از بازه قرارداد شخص جزء روزهای کارکرد محاسبه نشود]";
// 
// ChkCalcEzafeOutOfShift
// 
this.ChkCalcEzafeOutOfShift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkCalcEzafeOutOfShift.BackColor = System.Drawing.Color.Transparent;
this.ChkCalcEzafeOutOfShift.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkCalcEzafeOutOfShift.Checked = true;
this.ChkCalcEzafeOutOfShift.CheckState = System.Windows.Forms.CheckState.Checked;
this.ChkCalcEzafeOutOfShift.CheckValue = "Y";
this.ChkCalcEzafeOutOfShift.Location = new System.Drawing.Point(575, 12);
this.ChkCalcEzafeOutOfShift.Name = "ChkCalcEzafeOutOfShift";
this.ChkCalcEzafeOutOfShift.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkCalcEzafeOutOfShift.Size = new System.Drawing.Size(518, 23);
this.ChkCalcEzafeOutOfShift.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkCalcEzafeOutOfShift.TabIndex = 19;
this.ChkCalcEzafeOutOfShift.Text = "[بازه ترددهای خارج از شیفت بعنوان اضافه کار محاسبه شود]";
// 
// ChkCalcHoliday
// 
this.ChkCalcHoliday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkCalcHoliday.BackColor = System.Drawing.Color.Transparent;
this.ChkCalcHoliday.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkCalcHoliday.Location = new System.Drawing.Point(549, 186);
this.ChkCalcHoliday.Name = "ChkCalcHoliday";
this.ChkCalcHoliday.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
this.ChkCalcHoliday.Size = new System.Drawing.Size(544, 23);
this.ChkCalcHoliday.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkCalcHoliday.TabIndex = 18;
this.ChkCalcHoliday.Text = "[روزهای جمعه کارکرد به عنوان جمعه کاری و روزهای تعطیل بعنوان تعطیل کاری در نظر" +
    " گرفته شود]";


// 
// tabItemSettingTaradod
// 
this.tabItemSettingTaradod.AttachedControl = this.tabControlPanel10;
this.tabItemSettingTaradod.Name = "tabItemSettingTaradod";
this.tabItemSettingTaradod.Text = "محاسبات تردد";


// 
// tabControlPanel8
// 
this.tabControlPanel8.Controls.Add(this.labelX50);
this.tabControlPanel8.Controls.Add(this.flowLayoutPanel1);
this.tabControlPanel8.Controls.Add(this.ChkFromDateEndedGharardad);
this.tabControlPanel8.Controls.Add(this.labelX48);
this.tabControlPanel8.Controls.Add(this.labelX49);
this.tabControlPanel8.Controls.Add(this.NUMGharardadEndedNext);
this.tabControlPanel8.Controls.Add(this.labelX52);
this.tabControlPanel8.Controls.Add(this.labelX54);
this.tabControlPanel8.Controls.Add(this.ChkViewEndedGharardad);
this.tabControlPanel8.Controls.Add(this.NUMGharardadEndedAgo);
this.tabControlPanel8.DisabledBackColor = System.Drawing.Color.Empty;
this.tabControlPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
this.tabControlPanel8.Location = new System.Drawing.Point(0, 26);
this.tabControlPanel8.Name = "tabControlPanel8";
this.tabControlPanel8.Padding = new System.Windows.Forms.Padding(1);
this.tabControlPanel8.Size = new System.Drawing.Size(1124, 483);
this.tabControlPanel8.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
this.tabControlPanel8.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
this.tabControlPanel8.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
this.tabControlPanel8.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
this.tabControlPanel8.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
this.tabControlPanel8.Style.GradientAngle = 90;
this.tabControlPanel8.TabIndex = 1;
this.tabControlPanel8.TabItem = this.tabItem8;
// 
// labelX50
// 
this.labelX50.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX50.BackColor = System.Drawing.Color.Transparent;
this.labelX50.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX50.Location = new System.Drawing.Point(834, 163);
this.labelX50.Name = "labelX50";
this.labelX50.Size = new System.Drawing.Size(271, 23);
this.labelX50.TabIndex = 19;
this.labelX50.Text = "[نمایش قراردادهای با وضعیت های انتخاب شده زیر] :";
// 
// flowLayoutPanel1
// 
this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.flowLayoutPanel1.AutoSize = true;
this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
this.flowLayoutPanel1.Location = new System.Drawing.Point(11, 190);
this.flowLayoutPanel1.Name = "flowLayoutPanel1";
this.flowLayoutPanel1.Size = new System.Drawing.Size(1096, 33);
this.flowLayoutPanel1.TabIndex = 18;
// 
// ChkFromDateEndedGharardad
// 
this.ChkFromDateEndedGharardad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkFromDateEndedGharardad.BackColor = System.Drawing.Color.Transparent;
this.ChkFromDateEndedGharardad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkFromDateEndedGharardad.Location = new System.Drawing.Point(723, 51);
this.ChkFromDateEndedGharardad.Name = "ChkFromDateEndedGharardad";
this.ChkFromDateEndedGharardad.Size = new System.Drawing.Size(389, 23);
this.ChkFromDateEndedGharardad.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkFromDateEndedGharardad.TabIndex = 3;
this.ChkFromDateEndedGharardad.Text = "[جستجو از تاریخ فعال باشد]";
// 
// labelX48
// 
this.labelX48.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX48.BackColor = System.Drawing.Color.Transparent;
this.labelX48.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX48.Location = new System.Drawing.Point(723, 118);
this.labelX48.Name = "labelX48";
this.labelX48.Size = new System.Drawing.Size(106, 23);
this.labelX48.TabIndex = 0;
this.labelX48.Text = "[روز آینده]";
// 
// labelX49
// 
this.labelX49.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX49.BackColor = System.Drawing.Color.Transparent;
this.labelX49.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX49.Location = new System.Drawing.Point(888, 118);
this.labelX49.Name = "labelX49";
this.labelX49.Size = new System.Drawing.Size(199, 23);
this.labelX49.TabIndex = 0;
this.labelX49.Text = "[نمایش قراردادهای در حال خاتمه طی]";
// 
// NUMGharardadEndedNext
// 
this.NUMGharardadEndedNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.NUMGharardadEndedNext.Location = new System.Drawing.Point(835, 120);
this.NUMGharardadEndedNext.Maximum = new decimal(new int[] {
            3650,
            0,
            0,
            0});
this.NUMGharardadEndedNext.Name = "NUMGharardadEndedNext";
this.NUMGharardadEndedNext.Size = new System.Drawing.Size(54, 21);
this.NUMGharardadEndedNext.TabIndex = 2;
this.NUMGharardadEndedNext.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
this.NUMGharardadEndedNext.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
// 
// labelX52
// 
this.labelX52.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX52.BackColor = System.Drawing.Color.Transparent;
this.labelX52.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX52.Location = new System.Drawing.Point(722, 84);
this.labelX52.Name = "labelX52";
this.labelX52.Size = new System.Drawing.Size(106, 23);
this.labelX52.TabIndex = 0;
this.labelX52.Text = "[روز قبل]";
// 
// labelX54
// 
this.labelX54.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX54.BackColor = System.Drawing.Color.Transparent;
this.labelX54.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX54.Location = new System.Drawing.Point(887, 84);
this.labelX54.Name = "labelX54";
this.labelX54.Size = new System.Drawing.Size(198, 23);
this.labelX54.TabIndex = 0;
this.labelX54.Text = "[نمایش قراردادهای خاتمه یافته از ]";
// 
// ChkViewEndedGharardad
// 
this.ChkViewEndedGharardad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkViewEndedGharardad.BackColor = System.Drawing.Color.Transparent;
this.ChkViewEndedGharardad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkViewEndedGharardad.Location = new System.Drawing.Point(599, 24);
this.ChkViewEndedGharardad.Name = "ChkViewEndedGharardad";
this.ChkViewEndedGharardad.Size = new System.Drawing.Size(513, 23);
this.ChkViewEndedGharardad.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkViewEndedGharardad.TabIndex = 0;
this.ChkViewEndedGharardad.Text = "[نمایش صفحه یادآوری قراردادهای خاتمه یافته در حین ورود به نرم افزار]";
// 
// NUMGharardadEndedAgo
// 
this.NUMGharardadEndedAgo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.NUMGharardadEndedAgo.Location = new System.Drawing.Point(834, 86);
this.NUMGharardadEndedAgo.Maximum = new decimal(new int[] {
            3650,
            0,
            0,
            0});
this.NUMGharardadEndedAgo.Name = "NUMGharardadEndedAgo";
this.NUMGharardadEndedAgo.Size = new System.Drawing.Size(54, 21);
this.NUMGharardadEndedAgo.TabIndex = 1;
this.NUMGharardadEndedAgo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
this.NUMGharardadEndedAgo.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});


// 
// tabItem8
// 
this.tabItem8.AttachedControl = this.tabControlPanel8;
this.tabItem8.Name = "tabItem8";
this.tabItem8.Text = "[قراردادهای منقضی]";



// 
// tabControlPanel2
// 
this.tabControlPanel2.Controls.Add(this.groupPanel9);
this.tabControlPanel2.Controls.Add(this.groupPanel6);
this.tabControlPanel2.Controls.Add(this.groupPanel5);
this.tabControlPanel2.Controls.Add(this.groupPanel1);
this.tabControlPanel2.Controls.Add(this.LBLPreviwe);
this.tabControlPanel2.Controls.Add(this.groupPanel3);
this.tabControlPanel2.DisabledBackColor = System.Drawing.Color.Empty;
this.tabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
this.tabControlPanel2.Location = new System.Drawing.Point(0, 26);
this.tabControlPanel2.Name = "tabControlPanel2";
this.tabControlPanel2.Padding = new System.Windows.Forms.Padding(1);
this.tabControlPanel2.Size = new System.Drawing.Size(1124, 483);
this.tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
this.tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
this.tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
this.tabControlPanel2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
this.tabControlPanel2.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
this.tabControlPanel2.Style.GradientAngle = 90;
this.tabControlPanel2.TabIndex = 0;
this.tabControlPanel2.TabItem = this.tabItem2;
// 
// groupPanel9
// 
this.groupPanel9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.groupPanel9.CanvasColor = System.Drawing.SystemColors.Control;
this.groupPanel9.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
this.groupPanel9.Controls.Add(this.ChkViewGridReportDevices);
this.groupPanel9.Controls.Add(this.labelX69);
this.groupPanel9.Controls.Add(this.ChkViewGridLastTaradods);
this.groupPanel9.Controls.Add(this.TbxCountReportDevices);
this.groupPanel9.Controls.Add(this.labelX68);
this.groupPanel9.Controls.Add(this.TbxCountLastTaradods);
this.groupPanel9.Controls.Add(this.CmbCalendarType);
this.groupPanel9.Controls.Add(this.labelX59);
this.groupPanel9.DisabledBackColor = System.Drawing.Color.Empty;
this.groupPanel9.Location = new System.Drawing.Point(12, 254);
this.groupPanel9.Name = "groupPanel9";
this.groupPanel9.Size = new System.Drawing.Size(1100, 100);
this.groupPanel9.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
this.groupPanel9.Style.BackColorGradientAngle = 90;
this.groupPanel9.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
this.groupPanel9.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.groupPanel9.Style.BorderBottomWidth = 1;
this.groupPanel9.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
this.groupPanel9.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.groupPanel9.Style.BorderLeftWidth = 1;
this.groupPanel9.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.groupPanel9.Style.BorderRightWidth = 1;
this.groupPanel9.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.groupPanel9.Style.BorderTopWidth = 1;
this.groupPanel9.Style.CornerDiameter = 4;
this.groupPanel9.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
this.groupPanel9.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
this.groupPanel9.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
this.groupPanel9.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
this.groupPanel9.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.groupPanel9.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.groupPanel9.TabIndex = 30;
// 
// ChkViewGridReportDevices
// 
this.ChkViewGridReportDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkViewGridReportDevices.BackColor = System.Drawing.Color.Transparent;
this.ChkViewGridReportDevices.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkViewGridReportDevices.Location = new System.Drawing.Point(837, 49);
this.ChkViewGridReportDevices.Name = "ChkViewGridReportDevices";
this.ChkViewGridReportDevices.Size = new System.Drawing.Size(254, 28);
this.ChkViewGridReportDevices.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkViewGridReportDevices.TabIndex = 36;
this.ChkViewGridReportDevices.Text = "نمایش فرم وضعیت ارتباطات دستگاه ها";
this.ChkViewGridReportDevices.CheckedChanged += new System.EventHandler(this.ChkViewGridReportDevices_CheckedChanged);
// 
// labelX69
// 
this.labelX69.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX69.BackColor = System.Drawing.Color.Transparent;
this.labelX69.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX69.Location = new System.Drawing.Point(610, 50);
this.labelX69.Name = "labelX69";
this.labelX69.Size = new System.Drawing.Size(109, 23);
this.labelX69.TabIndex = 34;
this.labelX69.Text = "تعداد رکورد گزارش:";
// 
// ChkViewGridLastTaradods
// 
this.ChkViewGridLastTaradods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.ChkViewGridLastTaradods.BackColor = System.Drawing.Color.Transparent;
this.ChkViewGridLastTaradods.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.ChkViewGridLastTaradods.Checked = true;
this.ChkViewGridLastTaradods.CheckState = System.Windows.Forms.CheckState.Checked;
this.ChkViewGridLastTaradods.CheckValue = "Y";
this.ChkViewGridLastTaradods.Location = new System.Drawing.Point(837, 28);
this.ChkViewGridLastTaradods.Name = "ChkViewGridLastTaradods";
this.ChkViewGridLastTaradods.Size = new System.Drawing.Size(254, 28);
this.ChkViewGridLastTaradods.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
this.ChkViewGridLastTaradods.TabIndex = 36;
this.ChkViewGridLastTaradods.Text = "نمایش فرم آخرین ترددها در صفحه اصلی";
this.ChkViewGridLastTaradods.CheckedChanged += new System.EventHandler(this.ChkViewGridLastTaradods_CheckedChanged);
// 
// TbxCountReportDevices
// 
this.TbxCountReportDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.TbxCountReportDevices.Enabled = false;
this.TbxCountReportDevices.Location = new System.Drawing.Point(547, 51);
this.TbxCountReportDevices.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
this.TbxCountReportDevices.Name = "TbxCountReportDevices";
this.TbxCountReportDevices.Size = new System.Drawing.Size(54, 21);
this.TbxCountReportDevices.TabIndex = 35;
this.TbxCountReportDevices.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
this.TbxCountReportDevices.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
// 
// labelX68
// 
this.labelX68.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX68.BackColor = System.Drawing.Color.Transparent;
this.labelX68.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX68.Location = new System.Drawing.Point(610, 29);
this.labelX68.Name = "labelX68";
this.labelX68.Size = new System.Drawing.Size(109, 23);
this.labelX68.TabIndex = 34;
this.labelX68.Text = "تعداد آخرین ترددها:";
// 
// TbxCountLastTaradods
// 
this.TbxCountLastTaradods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.TbxCountLastTaradods.Enabled = false;
this.TbxCountLastTaradods.Location = new System.Drawing.Point(547, 30);
this.TbxCountLastTaradods.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
this.TbxCountLastTaradods.Name = "TbxCountLastTaradods";
this.TbxCountLastTaradods.Size = new System.Drawing.Size(54, 21);
this.TbxCountLastTaradods.TabIndex = 35;
this.TbxCountLastTaradods.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
this.TbxCountLastTaradods.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
// 
// CmbCalendarType
// 
this.CmbCalendarType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.CmbCalendarType.FormattingEnabled = true;
this.CmbCalendarType.Location = new System.Drawing.Point(821, 4);
this.CmbCalendarType.Name = "CmbCalendarType";
this.CmbCalendarType.Size = new System.Drawing.Size(151, 21);
this.CmbCalendarType.TabIndex = 33;
this.CmbCalendarType.Text = "CmbCalendar";
// 
// labelX59
// 
this.labelX59.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
this.labelX59.BackColor = System.Drawing.Color.Transparent;
this.labelX59.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
this.labelX59.Location = new System.Drawing.Point(978, 3);
this.labelX59.Name = "labelX59";
this.labelX59.Size = new System.Drawing.Size(115, 23);
this.labelX59.TabIndex = 32;
this.labelX59.Text = "[زبان محلی نرم افزار]:";
this.labelX59.TextAlignment = System.Drawing.StringAlignment.Far;
// 
// groupPanel6
// 
this.groupPanel6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
this.groupPanel6.BackColor = System.Drawing.Color.Transparent;
this.groupPanel6.CanvasColor = System.Drawing.SystemColors.Control;
this.groupPanel6.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
this.groupPanel6.Controls.Add(this.TbxManualEditTaradod);
this.groupPanel6.Controls.Add(this.labelX58);
this.groupPanel6.Controls.Add(this.TbxManualAddTaradod);
this.groupPanel6.Controls.Add(this.labelX57);
this.groupPanel6.DisabledBackColor = System.Drawing.Color.Empty;
this.groupPanel6.Location = new System.Drawing.Point(12, 190);
this.groupPanel6.Name = "groupPanel6";
this.groupPanel6.Size = new System.Drawing.Size(1100, 60);
this.groupPanel6.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
this.groupPanel6.Style.BackColorGradientAngle = 90;
this.groupPanel6.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
this.groupPanel6.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.groupPanel6.Style.BorderBottomWidth = 1;
this.groupPanel6.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
this.groupPanel6.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
this.groupPanel6.Style.BorderLeftWidth = 1;
}
    }
}
