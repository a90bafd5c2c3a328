using FormCustom.CurrencyTextBox;

using System;
using System.Windows.Forms;

namespace PayamakUi.UC.UCPhoneBook


{
    public partial class UCPhoneBook : UserControl
    {

        //UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PhoneBookTitleBindingSource = new BindingSource(components);
            GpProperty = new DevComponents.DotNetBar.Controls.GroupPanel();
            BtnMoroGroup = new DevComponents.DotNetBar.ButtonX();
            CMBGroup = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            PhoneBookGroupBindingSource = new BindingSource(components);
            LabelX2 = new Label();
            BtnMore = new DevComponents.DotNetBar.ButtonX();
            LabelX6 = new Label();
            LabelX5 = new Label();
            TXTNumber3 = new DevComponents.DotNetBar.Controls.TextBoxX();
            LblMob3 = new Label();
            Lbl_Family = new Label();
            TXTFamily = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTMob3 = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTNumber6 = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTMeliCode = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTDate4 = new DateBoxFa();
            TXTDate3 = new DateBoxFa();
            CBDate3 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            CBDate4 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            TXTDate2 = new DateBoxFa();
            LabelX9 = new Label();
            CBDate0 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            CBDate1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            Lbl_Melicode = new Label();
            CBDate2 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            TxtDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTDate0 = new DateBoxFa();
            TXTDate1 = new DateBoxFa();
            BTNSave = new DevComponents.DotNetBar.ButtonX();
            TXTAdd2 = new DevComponents.DotNetBar.Controls.TextBoxX();
            BTNExit = new DevComponents.DotNetBar.ButtonX();
            LabelX8 = new Label();
            TXTADD1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            LabelX16 = new Label();
            TXTNumber4 = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTNumber1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTZipCode = new DevComponents.DotNetBar.Controls.TextBoxX();
            CMBTitle = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            TXTCompany = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTName = new DevComponents.DotNetBar.Controls.TextBoxX();
            LabelX14 = new Label();
            LblCompany = new Label();
            TXTMob1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            TXTMob2 = new DevComponents.DotNetBar.Controls.TextBoxX();
            LabelX1 = new Label();
            Lbl_Name = new Label();
            LblMob2 = new Label();
            LblMob1 = new Label();
            LabelX11 = new Label();
            LabelX4 = new Label();
            LBLNumber4 = new Label();
            TXTNumber5 = new DevComponents.DotNetBar.Controls.TextBoxX();
            LabelX3 = new Label();
            TXTNumber2 = new DevComponents.DotNetBar.Controls.TextBoxX();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            ((System.ComponentModel.ISupportInitialize)PhoneBookTitleBindingSource)
                .BeginInit();
            GpProperty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PhoneBookGroupBindingSource)
                .BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // GpProperty
            // 
            GpProperty.BackColor = System.Drawing.Color.Transparent;
            GpProperty.CanvasColor = System.Drawing.SystemColors.Control;
            GpProperty.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            GpProperty.Controls.Add(BtnMoroGroup);
            GpProperty.Controls.Add(CMBGroup);
            GpProperty.Controls.Add(LabelX2);
            GpProperty.Controls.Add(BtnMore);
            GpProperty.Controls.Add(LabelX6);
            GpProperty.Controls.Add(LabelX5);
            GpProperty.Controls.Add(TXTNumber3);
            GpProperty.Controls.Add(LblMob3);
            GpProperty.Controls.Add(Lbl_Family);
            GpProperty.Controls.Add(TXTFamily);
            GpProperty.Controls.Add(TXTMob3);
            GpProperty.Controls.Add(TXTNumber6);
            GpProperty.Controls.Add(TXTMeliCode);
            GpProperty.Controls.Add(TXTDate4);
            GpProperty.Controls.Add(TXTDate3);
            GpProperty.Controls.Add(CBDate3);
            GpProperty.Controls.Add(CBDate4);
            GpProperty.Controls.Add(TXTDate2);
            GpProperty.Controls.Add(LabelX9);
            GpProperty.Controls.Add(CBDate0);
            GpProperty.Controls.Add(CBDate1);
            GpProperty.Controls.Add(Lbl_Melicode);
            GpProperty.Controls.Add(CBDate2);
            GpProperty.Controls.Add(TxtDescription);
            GpProperty.Controls.Add(TXTDate0);
            GpProperty.Controls.Add(TXTDate1);
            GpProperty.Controls.Add(BTNSave);
            GpProperty.Controls.Add(TXTAdd2);
            GpProperty.Controls.Add(BTNExit);
            GpProperty.Controls.Add(LabelX8);
            GpProperty.Controls.Add(TXTADD1);
            GpProperty.Controls.Add(LabelX16);
            GpProperty.Controls.Add(TXTNumber4);
            GpProperty.Controls.Add(TXTNumber1);
            GpProperty.Controls.Add(TXTZipCode);
            GpProperty.Controls.Add(CMBTitle);
            GpProperty.Controls.Add(TXTCompany);
            GpProperty.Controls.Add(TXTName);
            GpProperty.Controls.Add(LabelX14);
            GpProperty.Controls.Add(LblCompany);
            GpProperty.Controls.Add(TXTMob1);
            GpProperty.Controls.Add(TXTMob2);
            GpProperty.Controls.Add(LabelX1);
            GpProperty.Controls.Add(Lbl_Name);
            GpProperty.Controls.Add(LblMob2);
            GpProperty.Controls.Add(LblMob1);
            GpProperty.Controls.Add(LabelX11);
            GpProperty.Controls.Add(LabelX4);
            GpProperty.Controls.Add(LBLNumber4);
            GpProperty.Controls.Add(TXTNumber5);
            GpProperty.Controls.Add(LabelX3);
            GpProperty.Controls.Add(TXTNumber2);
            GpProperty.DisabledBackColor = System.Drawing.Color.Empty;
            GpProperty.Dock = DockStyle.Fill;
            GpProperty.Location = new System.Drawing.Point(0, 0);
            GpProperty.Name = "GpProperty";
            GpProperty.Size = new System.Drawing.Size(702, 455);
            // 
            // 
            // 
            GpProperty.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            GpProperty.Style.BackColorGradientAngle = 90;
            GpProperty.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            GpProperty.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpProperty.Style.BorderBottomWidth = 1;
            GpProperty.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            GpProperty.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpProperty.Style.BorderLeftWidth = 1;
            GpProperty.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpProperty.Style.BorderRightWidth = 1;
            GpProperty.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpProperty.Style.BorderTopWidth = 1;
            GpProperty.Style.CornerDiameter = 4;
            GpProperty.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            GpProperty.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            GpProperty.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            GpProperty.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            GpProperty.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            GpProperty.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            GpProperty.TabIndex = 0;
            GpProperty.Text = "مشخصات مخاطب";
            // 
            // BtnMoroGroup
            // 
            BtnMoroGroup.AccessibleRole = AccessibleRole.PushButton;
            BtnMoroGroup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnMoroGroup.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            BtnMoroGroup.Location = new System.Drawing.Point(231, 10);
            BtnMoroGroup.Name = "BtnMoroGroup";
            BtnMoroGroup.Size = new System.Drawing.Size(30, 21);
            BtnMoroGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnMoroGroup.TabIndex = 5;
            BtnMoroGroup.TabStop = false;
            BtnMoroGroup.Text = "...";
            BtnMoroGroup.Tooltip = "افزودن گروه جدید";
            BtnMoroGroup.Click += new EventHandler(BtnMoroGroup_Click);
            // 
            // CMBGroup
            // 
            CMBGroup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CMBGroup.DataSource = PhoneBookGroupBindingSource;
            CMBGroup.DisplayMember = "Name";
            CMBGroup.DrawMode = DrawMode.OwnerDrawFixed;
            CMBGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBGroup.FormattingEnabled = true;
            CMBGroup.ItemHeight = 15;
            CMBGroup.Location = new System.Drawing.Point(262, 10);
            CMBGroup.Name = "CMBGroup";
            CMBGroup.Size = new System.Drawing.Size(115, 21);
            CMBGroup.TabIndex = 4;
            CMBGroup.ValueMember = "ID";
            PhoneBookGroupBindingSource.DataMember = "PhoneBook_Group";
            // 
            // LabelX2
            // 
            LabelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX2.Location = new System.Drawing.Point(405, 10);
            LabelX2.Name = "LabelX2";
            LabelX2.Size = new System.Drawing.Size(50, 21);
            LabelX2.TabIndex = 3;
            LabelX2.Text = "گروه :";
            LabelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LabelX2.Click += new EventHandler(LabelX2_Click);
            // 
            // BtnMore
            // 
            BtnMore.AccessibleRole = AccessibleRole.PushButton;
            BtnMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnMore.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            BtnMore.Location = new System.Drawing.Point(466, 10);
            BtnMore.Name = "BtnMore";
            BtnMore.Size = new System.Drawing.Size(30, 21);
            BtnMore.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnMore.TabIndex = 2;
            BtnMore.TabStop = false;
            BtnMore.Text = "...";
            BtnMore.Tooltip = "افزودن عنوان جدید";
            BtnMore.Click += new EventHandler(BtnMore_Click_1);
            // 
            // LabelX6
            // 
            LabelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX6.Location = new System.Drawing.Point(154, 132);
            LabelX6.Name = "LabelX6";
            LabelX6.Size = new System.Drawing.Size(56, 21);
            LabelX6.TabIndex = 26;
            LabelX6.Text = "&فکس :";
            LabelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelX5
            // 
            LabelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX5.Location = new System.Drawing.Point(154, 101);
            LabelX5.Name = "LabelX5";
            LabelX5.Size = new System.Drawing.Size(56, 21);
            LabelX5.TabIndex = 20;
            LabelX5.Text = "&تلفن 3 :";
            LabelX5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TXTNumber3
            // 
            TXTNumber3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTNumber3.Border.Class = "TextBoxBorder";
            TXTNumber3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTNumber3.Location = new System.Drawing.Point(2, 101);
            TXTNumber3.Name = "TXTNumber3";
            TXTNumber3.Size = new System.Drawing.Size(146, 20);
            TXTNumber3.TabIndex = 21;
            // 
            // LblMob3
            // 
            LblMob3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblMob3.Location = new System.Drawing.Point(154, 70);
            LblMob3.Name = "LblMob3";
            LblMob3.Size = new System.Drawing.Size(56, 21);
            LblMob3.TabIndex = 14;
            LblMob3.Text = "&همراه 3 :";
            LblMob3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_Family
            // 
            Lbl_Family.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Lbl_Family.Location = new System.Drawing.Point(379, 35);
            Lbl_Family.Name = "Lbl_Family";
            Lbl_Family.Size = new System.Drawing.Size(76, 21);
            Lbl_Family.TabIndex = 8;
            Lbl_Family.Text = "&نام خانوادگی :";
            Lbl_Family.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Lbl_Family.Click += new EventHandler(Lbl_Family_Click);
            // 
            // TXTFamily
            // 
            TXTFamily.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTFamily.Border.Class = "TextBoxBorder";
            TXTFamily.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTFamily.Location = new System.Drawing.Point(231, 37);
            TXTFamily.MaxLength = 200;
            TXTFamily.Name = "TXTFamily";
            TXTFamily.Size = new System.Drawing.Size(146, 20);
            TXTFamily.TabIndex = 9;
            // 
            // TXTMob3
            // 
            TXTMob3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTMob3.Border.Class = "TextBoxBorder";
            TXTMob3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTMob3.Location = new System.Drawing.Point(2, 68);
            TXTMob3.MaxLength = 11;
            TXTMob3.Name = "TXTMob3";
            TXTMob3.Size = new System.Drawing.Size(146, 20);
            TXTMob3.TabIndex = 15;
            // 
            // TXTNumber6
            // 
            TXTNumber6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTNumber6.Border.Class = "TextBoxBorder";
            TXTNumber6.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTNumber6.Location = new System.Drawing.Point(2, 132);
            TXTNumber6.Name = "TXTNumber6";
            TXTNumber6.Size = new System.Drawing.Size(146, 20);
            TXTNumber6.TabIndex = 27;
            // 
            // TXTMeliCode
            // 
            TXTMeliCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTMeliCode.Border.Class = "TextBoxBorder";
            TXTMeliCode.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTMeliCode.Location = new System.Drawing.Point(466, 296);
            TXTMeliCode.MaxLength = 10;
            TXTMeliCode.Name = "TXTMeliCode";
            TXTMeliCode.Size = new System.Drawing.Size(139, 20);
            TXTMeliCode.TabIndex = 45;
            // 
            // TXTDate4
            // 
            TXTDate4.AllowNull = false;
            TXTDate4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TXTDate4.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            TXTDate4.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate4.Enabled = false;
            TXTDate4.EnterToTab = true;
            TXTDate4.EscToClose = true;
            TXTDate4.FarsyDateStyle =
                DateBoxFa.ENFarsyDateStyle.NonSeparatorLeadingZero;
            TXTDate4.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDate4.FocusFont = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold);
            TXTDate4.FocusForeColor = System.Drawing.Color.Blue;
            TXTDate4.FocusTextSelect = true;
            TXTDate4.Font = new System.Drawing.Font("Times New Roman", 12f);
            TXTDate4.Location = new System.Drawing.Point(2, 268);
            TXTDate4.MessageEmptyShowDialog = false;
            TXTDate4.MessegeEmpty = "";
            TXTDate4.MessegeEmptyInFormRight = true;
            TXTDate4.MessegeEmptyShowInForm = false;
            TXTDate4.MiladiDate = new DateTime(2023, 8, 10, 17, 19, 48, 214);
            TXTDate4.Name = "TXTDate4";
            TXTDate4.RightToLeft = RightToLeft.No;
            TXTDate4.ShowNameOfDayOnToolTip = false;
            TXTDate4.ShowToolTipText = false;
            TXTDate4.Size = new System.Drawing.Size(143, 20);
            TXTDate4.TabIndex = 43;
            TXTDate4.Text = "8/10/2023 ";
            TXTDate4.TextAlign = HorizontalAlignment.Center;
            TXTDate4.TootTipDelay = 500;
            // 
            // TXTDate3
            // 
            TXTDate3.AllowNull = false;
            TXTDate3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TXTDate3.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            TXTDate3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate3.Enabled = false;
            TXTDate3.EnterToTab = true;
            TXTDate3.EscToClose = true;
            TXTDate3.FarsyDateStyle =
                DateBoxFa.ENFarsyDateStyle.NonSeparatorLeadingZero;
            TXTDate3.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDate3.FocusFont = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold);
            TXTDate3.FocusForeColor = System.Drawing.Color.Blue;
            TXTDate3.FocusTextSelect = true;
            TXTDate3.Font = new System.Drawing.Font("Times New Roman", 12f);
            TXTDate3.Location = new System.Drawing.Point(241, 269);
            TXTDate3.MessageEmptyShowDialog = false;
            TXTDate3.MessegeEmpty = "";
            TXTDate3.MessegeEmptyInFormRight = true;
            TXTDate3.MessegeEmptyShowInForm = false;
            TXTDate3.MiladiDate = new DateTime(2023, 8, 10, 17, 19, 48, 217);
            TXTDate3.Name = "TXTDate3";
            TXTDate3.RightToLeft = RightToLeft.No;
            TXTDate3.ShowNameOfDayOnToolTip = false;
            TXTDate3.ShowToolTipText = false;
            TXTDate3.Size = new System.Drawing.Size(146, 20);
            TXTDate3.TabIndex = 41;
            TXTDate3.Text = "8/10/2023 ";
            TXTDate3.TextAlign = HorizontalAlignment.Center;
            TXTDate3.TootTipDelay = 500;
            // 
            // CBDate3
            // 
            CBDate3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            CBDate3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CBDate3.Location = new System.Drawing.Point(384, 269);
            CBDate3.Name = "CBDate3";
            CBDate3.RightToLeft = RightToLeft.Yes;
            CBDate3.Size = new System.Drawing.Size(69, 21);
            CBDate3.TabIndex = 40;
            CBDate3.TabStop = false;
            CBDate3.Text = ": تاریخ 2";
            CBDate3.CheckedChanged += new EventHandler(CBDate3_CheckedChanged);
            // 
            // CBDate4
            // 
            CBDate4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            CBDate4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CBDate4.Location = new System.Drawing.Point(154, 269);
            CBDate4.Name = "CBDate4";
            CBDate4.Size = new System.Drawing.Size(64, 21);
            CBDate4.TabIndex = 42;
            CBDate4.TabStop = false;
            CBDate4.Text = ": تاریخ 3 ";
            CBDate4.CheckedChanged += new EventHandler(CBDate4_CheckedChanged);
            // 
            // TXTDate2
            // 
            TXTDate2.AllowNull = false;
            TXTDate2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TXTDate2.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            TXTDate2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate2.Enabled = false;
            TXTDate2.EnterToTab = true;
            TXTDate2.EscToClose = true;
            TXTDate2.FarsyDateStyle =
                DateBoxFa.ENFarsyDateStyle.NonSeparatorLeadingZero;
            TXTDate2.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDate2.FocusFont = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold);
            TXTDate2.FocusForeColor = System.Drawing.Color.Blue;
            TXTDate2.FocusTextSelect = true;
            TXTDate2.Font = new System.Drawing.Font("Times New Roman", 12f);
            TXTDate2.Location = new System.Drawing.Point(466, 268);
            TXTDate2.MessageEmptyShowDialog = false;
            TXTDate2.MessegeEmpty = "";
            TXTDate2.MessegeEmptyInFormRight = true;
            TXTDate2.MessegeEmptyShowInForm = false;
            TXTDate2.MiladiDate = new DateTime(2023, 8, 10, 17, 19, 48, 222);
            TXTDate2.Name = "TXTDate2";
            TXTDate2.RightToLeft = RightToLeft.No;
            TXTDate2.ShowNameOfDayOnToolTip = false;
            TXTDate2.ShowToolTipText = false;
            TXTDate2.Size = new System.Drawing.Size(139, 20);
            TXTDate2.TabIndex = 39;
            TXTDate2.Text = "8/10/2023 ";
            TXTDate2.TextAlign = HorizontalAlignment.Center;
            TXTDate2.TootTipDelay = 500;
            // 
            // LabelX9
            // 
            LabelX9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX9.Location = new System.Drawing.Point(606, 321);
            LabelX9.Name = "LabelX9";
            LabelX9.Size = new System.Drawing.Size(89, 21);
            LabelX9.TabIndex = 48;
            LabelX9.Text = "تو&ضیحات :";
            LabelX9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CBDate0
            // 
            CBDate0.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            CBDate0.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CBDate0.Location = new System.Drawing.Point(619, 242);
            CBDate0.Name = "CBDate0";
            CBDate0.RightToLeft = RightToLeft.Yes;
            CBDate0.Size = new System.Drawing.Size(76, 21);
            CBDate0.TabIndex = 34;
            CBDate0.TabStop = false;
            CBDate0.Text = ": &تاریخ تولد";
            CBDate0.CheckedChanged += new EventHandler(CBDate0_CheckedChanged);
            // 
            // CBDate1
            // 
            CBDate1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            CBDate1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CBDate1.Location = new System.Drawing.Point(154, 240);
            CBDate1.Name = "CBDate1";
            CBDate1.RightToLeft = RightToLeft.Yes;
            CBDate1.Size = new System.Drawing.Size(128, 21);
            CBDate1.TabIndex = 36;
            CBDate1.TabStop = false;
            CBDate1.Text = ": تاریخ &انقضای اعتبار";
            CBDate1.CheckedChanged += new EventHandler(CBDate1_CheckedChanged);
            // 
            // Lbl_Melicode
            // 
            Lbl_Melicode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Lbl_Melicode.Location = new System.Drawing.Point(606, 294);
            Lbl_Melicode.Name = "Lbl_Melicode";
            Lbl_Melicode.Size = new System.Drawing.Size(89, 21);
            Lbl_Melicode.TabIndex = 44;
            Lbl_Melicode.Text = "کد &ملی :";
            Lbl_Melicode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CBDate2
            // 
            CBDate2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            CBDate2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CBDate2.Location = new System.Drawing.Point(624, 269);
            CBDate2.Name = "CBDate2";
            CBDate2.Size = new System.Drawing.Size(71, 21);
            CBDate2.TabIndex = 38;
            CBDate2.TabStop = false;
            CBDate2.Text = ": تاریخ 1";
            CBDate2.CheckedChanged += new EventHandler(CBDate2_CheckedChanged);
            // 
            // TxtDescription
            // 
            TxtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // 
            // 
            TxtDescription.Border.Class = "TextBoxBorder";
            TxtDescription.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtDescription.Location = new System.Drawing.Point(2, 324);
            TxtDescription.Multiline = true;
            TxtDescription.Name = "TxtDescription";
            TxtDescription.Size = new System.Drawing.Size(603, 51);
            TxtDescription.TabIndex = 49;
            // 
            // TXTDate0
            // 
            TXTDate0.AllowNull = false;
            TXTDate0.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TXTDate0.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            TXTDate0.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate0.Enabled = false;
            TXTDate0.EnterToTab = true;
            TXTDate0.EscToClose = true;
            TXTDate0.FarsyDateStyle =
                DateBoxFa.ENFarsyDateStyle.NonSeparatorLeadingZero;
            TXTDate0.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDate0.FocusFont = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold);
            TXTDate0.FocusForeColor = System.Drawing.Color.Blue;
            TXTDate0.FocusTextSelect = true;
            TXTDate0.Font = new System.Drawing.Font("Times New Roman", 12f);
            TXTDate0.Location = new System.Drawing.Point(466, 240);
            TXTDate0.MessageEmptyShowDialog = false;
            TXTDate0.MessegeEmpty = "";
            TXTDate0.MessegeEmptyInFormRight = true;
            TXTDate0.MessegeEmptyShowInForm = false;
            TXTDate0.MiladiDate = new DateTime(2023, 8, 10, 17, 19, 48, 231);
            TXTDate0.Name = "TXTDate0";
            TXTDate0.RightToLeft = RightToLeft.No;
            TXTDate0.ShowNameOfDayOnToolTip = false;
            TXTDate0.ShowToolTipText = false;
            TXTDate0.Size = new System.Drawing.Size(139, 20);
            TXTDate0.TabIndex = 35;
            TXTDate0.Text = "8/10/2023 ";
            TXTDate0.TextAlign = HorizontalAlignment.Center;
            TXTDate0.TootTipDelay = 500;
            TXTDate0.Enter += new EventHandler(TXTDate_GotFocus);
            TXTDate0.Leave += new EventHandler(TXTName_LostFocus);
            // 
            // TXTDate1
            // 
            TXTDate1.AllowNull = false;
            TXTDate1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TXTDate1.BackcolorTooltip = System.Drawing.Color.Red;
            // 
            // 
            // 
            TXTDate1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate1.Enabled = false;
            TXTDate1.EnterToTab = true;
            TXTDate1.EscToClose = true;
            TXTDate1.FarsyDateStyle =
                DateBoxFa.ENFarsyDateStyle.NonSeparatorLeadingZero;
            TXTDate1.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDate1.FocusFont = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold);
            TXTDate1.FocusForeColor = System.Drawing.Color.Blue;
            TXTDate1.FocusTextSelect = true;
            TXTDate1.Font = new System.Drawing.Font("Times New Roman", 12f);
            TXTDate1.Location = new System.Drawing.Point(2, 240);
            TXTDate1.MessageEmptyShowDialog = false;
            TXTDate1.MessegeEmpty = "";
            TXTDate1.MessegeEmptyInFormRight = true;
            TXTDate1.MessegeEmptyShowInForm = false;
            TXTDate1.MiladiDate = new DateTime(2023, 8, 10, 17, 19, 48, 233);
            TXTDate1.Name = "TXTDate1";
            TXTDate1.RightToLeft = RightToLeft.No;
            TXTDate1.ShowNameOfDayOnToolTip = false;
            TXTDate1.ShowToolTipText = false;
            TXTDate1.Size = new System.Drawing.Size(143, 20);
            TXTDate1.TabIndex = 37;
            TXTDate1.Text = "8/10/2023 ";
            TXTDate1.TextAlign = HorizontalAlignment.Center;
            TXTDate1.TootTipDelay = 500;
            // 
            // BTNSave
            // 
            BTNSave.AccessibleRole = AccessibleRole.PushButton;
            BTNSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BTNSave.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            BTNSave.Location = new System.Drawing.Point(37, 382);
            BTNSave.Name = "BTNSave";
            BTNSave.Size = new System.Drawing.Size(568, 33);
            BTNSave.TabIndex = 50;
            BTNSave.Text = "تایید";
            BTNSave.Tooltip = "ثبت اطلاعات";
            BTNSave.Click += new EventHandler(BTNSave_Click);
            // 
            // TXTAdd2
            // 
            TXTAdd2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // 
            // 
            TXTAdd2.Border.Class = "TextBoxBorder";
            TXTAdd2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTAdd2.Location = new System.Drawing.Point(2, 212);
            TXTAdd2.Name = "TXTAdd2";
            TXTAdd2.Size = new System.Drawing.Size(603, 20);
            TXTAdd2.TabIndex = 33;
            // 
            // BTNExit
            // 
            BTNExit.AccessibleRole = AccessibleRole.PushButton;
            BTNExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTNExit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            BTNExit.Image = Properties.Resources._123;
            BTNExit.Location = new System.Drawing.Point(5, 382);
            BTNExit.Name = "BTNExit";
            BTNExit.Size = new System.Drawing.Size(30, 33);
            BTNExit.TabIndex = 51;
            BTNExit.TabStop = false;
            BTNExit.Tooltip = "خروج";
            BTNExit.Click += new EventHandler(BTNExit_Click_1);
            // 
            // LabelX8
            // 
            LabelX8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX8.Location = new System.Drawing.Point(600, 213);
            LabelX8.Name = "LabelX8";
            LabelX8.Size = new System.Drawing.Size(95, 21);
            LabelX8.TabIndex = 32;
            LabelX8.Text = "آدرس &منزل :";
            LabelX8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TXTADD1
            // 
            TXTADD1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // 
            // 
            TXTADD1.Border.Class = "TextBoxBorder";
            TXTADD1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTADD1.Location = new System.Drawing.Point(2, 184);
            TXTADD1.Name = "TXTADD1";
            TXTADD1.Size = new System.Drawing.Size(603, 20);
            TXTADD1.TabIndex = 31;
            // 
            // LabelX16
            // 
            LabelX16.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX16.Location = new System.Drawing.Point(606, 182);
            LabelX16.Name = "LabelX16";
            LabelX16.Size = new System.Drawing.Size(89, 21);
            LabelX16.TabIndex = 30;
            LabelX16.Text = "آدرس محل &کار :";
            LabelX16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TXTNumber4
            // 
            TXTNumber4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTNumber4.Border.Class = "TextBoxBorder";
            TXTNumber4.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTNumber4.Location = new System.Drawing.Point(466, 126);
            TXTNumber4.Name = "TXTNumber4";
            TXTNumber4.Size = new System.Drawing.Size(139, 20);
            TXTNumber4.TabIndex = 23;
            // 
            // TXTNumber1
            // 
            TXTNumber1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTNumber1.Border.Class = "TextBoxBorder";
            TXTNumber1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTNumber1.Location = new System.Drawing.Point(466, 97);
            TXTNumber1.Name = "TXTNumber1";
            TXTNumber1.Size = new System.Drawing.Size(139, 20);
            TXTNumber1.TabIndex = 17;
            // 
            // TXTZipCode
            // 
            TXTZipCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTZipCode.Border.Class = "TextBoxBorder";
            TXTZipCode.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTZipCode.Location = new System.Drawing.Point(2, 296);
            TXTZipCode.MaxLength = 10;
            TXTZipCode.Name = "TXTZipCode";
            TXTZipCode.Size = new System.Drawing.Size(143, 20);
            TXTZipCode.TabIndex = 47;
            // 
            // CMBTitle
            // 
            CMBTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CMBTitle.DataSource = PhoneBookTitleBindingSource;
            CMBTitle.DisplayMember = "Name";
            CMBTitle.DrawMode = DrawMode.OwnerDrawFixed;
            CMBTitle.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBTitle.FormattingEnabled = true;
            CMBTitle.ItemHeight = 15;
            CMBTitle.Location = new System.Drawing.Point(496, 10);
            CMBTitle.Name = "CMBTitle";
            CMBTitle.Size = new System.Drawing.Size(109, 21);
            CMBTitle.TabIndex = 1;
            CMBTitle.ValueMember = "ID";
            // 
            // TXTCompany
            // 
            TXTCompany.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTCompany.Border.Class = "TextBoxBorder";
            TXTCompany.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTCompany.Location = new System.Drawing.Point(466, 155);
            TXTCompany.MaxLength = 200;
            TXTCompany.Name = "TXTCompany";
            TXTCompany.Size = new System.Drawing.Size(139, 20);
            TXTCompany.TabIndex = 29;
            // 
            // TXTName
            // 
            TXTName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTName.Border.Class = "TextBoxBorder";
            TXTName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTName.Location = new System.Drawing.Point(466, 39);
            TXTName.MaxLength = 200;
            TXTName.Name = "TXTName";
            TXTName.Size = new System.Drawing.Size(138, 20);
            TXTName.TabIndex = 7;
            TXTName.Enter += new EventHandler(TXTName_GotFocus);
            TXTName.Leave += new EventHandler(TXTName_LostFocus);
            // 
            // LabelX14
            // 
            LabelX14.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX14.Location = new System.Drawing.Point(154, 300);
            LabelX14.Name = "LabelX14";
            LabelX14.Size = new System.Drawing.Size(95, 21);
            LabelX14.TabIndex = 46;
            LabelX14.Text = "کد &پستی :";
            LabelX14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LblCompany
            // 
            LblCompany.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblCompany.Location = new System.Drawing.Point(600, 155);
            LblCompany.Name = "LblCompany";
            LblCompany.Size = new System.Drawing.Size(95, 21);
            LblCompany.TabIndex = 28;
            LblCompany.Text = "نام &شرکت :";
            LblCompany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LblCompany.Click += new EventHandler(LblCompany_Click);
            // 
            // TXTMob1
            // 
            TXTMob1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTMob1.Border.Class = "TextBoxBorder";
            TXTMob1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTMob1.Location = new System.Drawing.Point(466, 70);
            TXTMob1.MaxLength = 11;
            TXTMob1.Name = "TXTMob1";
            TXTMob1.Size = new System.Drawing.Size(139, 20);
            TXTMob1.TabIndex = 11;
            // 
            // TXTMob2
            // 
            TXTMob2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTMob2.Border.Class = "TextBoxBorder";
            TXTMob2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTMob2.Location = new System.Drawing.Point(231, 68);
            TXTMob2.MaxLength = 11;
            TXTMob2.Name = "TXTMob2";
            TXTMob2.Size = new System.Drawing.Size(146, 20);
            TXTMob2.TabIndex = 13;
            // 
            // LabelX1
            // 
            LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX1.Location = new System.Drawing.Point(645, 10);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new System.Drawing.Size(50, 21);
            LabelX1.TabIndex = 0;
            LabelX1.Text = "&عنوان :";
            LabelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LabelX1.Click += new EventHandler(LabelX1_Click);
            // 
            // Lbl_Name
            // 
            Lbl_Name.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Lbl_Name.Location = new System.Drawing.Point(668, 39);
            Lbl_Name.Name = "Lbl_Name";
            Lbl_Name.Size = new System.Drawing.Size(27, 21);
            Lbl_Name.TabIndex = 6;
            Lbl_Name.Text = "&نام :";
            Lbl_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Lbl_Name.Click += new EventHandler(Lbl_Name_Click);
            // 
            // LblMob2
            // 
            LblMob2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblMob2.Location = new System.Drawing.Point(405, 70);
            LblMob2.Name = "LblMob2";
            LblMob2.Size = new System.Drawing.Size(50, 21);
            LblMob2.TabIndex = 12;
            LblMob2.Text = "&همراه 2 :";
            LblMob2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LblMob2.Click += new EventHandler(LblMob2_Click);
            // 
            // LblMob1
            // 
            LblMob1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblMob1.Location = new System.Drawing.Point(600, 68);
            LblMob1.Name = "LblMob1";
            LblMob1.Size = new System.Drawing.Size(95, 21);
            LblMob1.TabIndex = 10;
            LblMob1.Text = "&همراه 1 :";
            LblMob1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LblMob1.Click += new EventHandler(LblMob1_Click);
            // 
            // LabelX11
            // 
            LabelX11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX11.Location = new System.Drawing.Point(405, 130);
            LabelX11.Name = "LabelX11";
            LabelX11.Size = new System.Drawing.Size(50, 21);
            LabelX11.TabIndex = 24;
            LabelX11.Text = "&تلفن 5 :";
            LabelX11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LabelX11.Click += new EventHandler(LabelX11_Click);
            // 
            // LabelX4
            // 
            LabelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX4.Location = new System.Drawing.Point(405, 100);
            LabelX4.Name = "LabelX4";
            LabelX4.Size = new System.Drawing.Size(50, 21);
            LabelX4.TabIndex = 18;
            LabelX4.Text = "&تلفن 2 :";
            LabelX4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LabelX4.Click += new EventHandler(LabelX4_Click);
            // 
            // LBLNumber4
            // 
            LBLNumber4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLNumber4.Location = new System.Drawing.Point(600, 126);
            LBLNumber4.Name = "LBLNumber4";
            LBLNumber4.Size = new System.Drawing.Size(95, 21);
            LBLNumber4.TabIndex = 22;
            LBLNumber4.Text = "&تلفن 4 :";
            LBLNumber4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LBLNumber4.Click += new EventHandler(LBLNumber4_Click);
            // 
            // TXTNumber5
            // 
            TXTNumber5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTNumber5.Border.Class = "TextBoxBorder";
            TXTNumber5.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTNumber5.Location = new System.Drawing.Point(231, 132);
            TXTNumber5.Name = "TXTNumber5";
            TXTNumber5.Size = new System.Drawing.Size(146, 20);
            TXTNumber5.TabIndex = 25;
            // 
            // LabelX3
            // 
            LabelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX3.Location = new System.Drawing.Point(600, 97);
            LabelX3.Name = "LabelX3";
            LabelX3.Size = new System.Drawing.Size(95, 21);
            LabelX3.TabIndex = 16;
            LabelX3.Text = "&تلفن 1 :";
            LabelX3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LabelX3.Click += new EventHandler(LabelX3_Click);
            // 
            // TXTNumber2
            // 
            TXTNumber2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // 
            // 
            TXTNumber2.Border.Class = "TextBoxBorder";
            TXTNumber2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTNumber2.Location = new System.Drawing.Point(231, 101);
            TXTNumber2.Name = "TXTNumber2";
            TXTNumber2.Size = new System.Drawing.Size(146, 20);
            TXTNumber2.TabIndex = 19;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(GpProperty);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(702, 455);
            // 
            // 
            // 
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // UCPhoneBook
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            BackColor = System.Drawing.Color.White;
            Controls.Add(PanelEx1);
            Name = "UCPhoneBook";
            RightToLeft = RightToLeft.Yes;
            Size = new System.Drawing.Size(702, 455);
            ((System.ComponentModel.ISupportInitialize)PhoneBookTitleBindingSource)
                .EndInit();
            GpProperty.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PhoneBookGroupBindingSource)
                .EndInit();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal BindingSource PhoneBookTitleBindingSource;
        internal DevComponents.DotNetBar.Controls.GroupPanel GpProperty;
        internal DevComponents.DotNetBar.ButtonX BtnMore;
        internal Label LabelX6;
        internal Label LabelX5;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTNumber3;
        internal Label LblMob3;
        internal Label Lbl_Family;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTFamily;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTMob3;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTNumber6;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTMeliCode;
        internal DateBoxFa TXTDate4;
        internal DateBoxFa TXTDate3;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CBDate3;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CBDate4;
        internal DateBoxFa TXTDate2;
        internal Label LabelX9;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CBDate0;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CBDate1;
        internal Label Lbl_Melicode;
        internal DevComponents.DotNetBar.Controls.CheckBoxX CBDate2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtDescription;
        internal DateBoxFa TXTDate0;
        internal DateBoxFa TXTDate1;
        internal DevComponents.DotNetBar.ButtonX BTNSave;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTAdd2;
        internal DevComponents.DotNetBar.ButtonX BTNExit;
        internal Label LabelX8;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTADD1;
        internal Label LabelX16;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTNumber4;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTNumber1;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTZipCode;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBTitle;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTCompany;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTName;
        internal Label LabelX14;
        internal Label LblCompany;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTMob1;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTMob2;
        internal Label LabelX1;
        internal Label Lbl_Name;
        internal Label LblMob2;
        internal Label LblMob1;
        internal Label LabelX11;
        internal Label LabelX4;
        internal Label LBLNumber4;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTNumber5;
        internal Label LabelX3;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTNumber2;
        internal DevComponents.DotNetBar.ButtonX BtnMoroGroup;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBGroup;
        internal Label LabelX2;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal BindingSource PhoneBookGroupBindingSource;
    }
}
