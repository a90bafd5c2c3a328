using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TimeAttendanceUI.Forms.Other;

namespace TimeAttendanceUI.Forms.Other
{
    public partial class FrmSetting : FormCustom.BaseForm
    {
        #region Component Designer generated code
        /// -----------------------------------------------------------------------------------------------------------
        /// <summary>
        ///     Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart6()
        {
            this.txtHaghMaskan.SendShiftTabAfterEnter = true;
            this.txtHaghMaskan.SendTabAfterEnter = true;
            this.txtHaghMaskan.SendTabAfterUP = true;
            this.txtHaghMaskan.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.txtHaghMaskan.ShowToolTipText = true;
            this.txtHaghMaskan.Size = new System.Drawing.Size(209, 21);
            this.txtHaghMaskan.TabIndex = 9;
            this.txtHaghMaskan.Text = "0";
            this.txtHaghMaskan.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(178));
            this.txtHaghMaskan.ToolTipPostFix = "";
            this.txtHaghMaskan.TootTipDelay = 1000;
            this.txtHaghMaskan.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackColor = System.Drawing.Color.Transparent;
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(993, 4);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(121, 23);
            this.labelX10.TabIndex = 0;
            this.labelX10.Text = "[یک روز کاری معادل]";
            this.labelX10.Visible = false;
            // 
            // labelX44
            // 
            this.labelX44.BackColor = System.Drawing.Color.Transparent;
            this.labelX44.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX44.Location = new System.Drawing.Point(529, 178);
            this.labelX44.Name = "labelX44";
            this.labelX44.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX44.Size = new System.Drawing.Size(106, 21);
            this.labelX44.TabIndex = 0;
            this.labelX44.Text = "[حق مسکن]:";
            this.labelX44.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // btnGetLabor
            // 
            this.btnGetLabor.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnGetLabor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGetLabor.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnGetLabor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.btnGetLabor.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.btnGetLabor.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnGetLabor.ImageTextSpacing = 20;
            this.btnGetLabor.Location = new System.Drawing.Point(13, 179);
            this.btnGetLabor.Name = "btnGetLabor";
            this.btnGetLabor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnGetLabor.Size = new System.Drawing.Size(292, 48);
            this.btnGetLabor.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnGetLabor.TabIndex = 12;
            this.btnGetLabor.Text = "[بروزرسانی طبق حداقل قانون کار]";
            this.btnGetLabor.Click += new System.EventHandler(this.btnGetLabor_Click);
            // 
            // txtBon
            // 
            this.txtBon.AllowEmpty = true;
            this.txtBon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBon.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtBon.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtBon.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtBon.CurrencyFormat = "";
            this.txtBon.ForeColor = System.Drawing.Color.Green;
            this.txtBon.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtBon.GetColoresFromSettingDLL = true;
            this.txtBon.HandleKeydown = true;
            this.txtBon.Location = new System.Drawing.Point(744, 206);
            this.txtBon.MaxLength = 19;
            this.txtBon.Name = "txtBon";
            this.txtBon.SendShiftTabAfterDown = true;
            this.txtBon.SendShiftTabAfterEnter = true;
            this.txtBon.SendTabAfterEnter = true;
            this.txtBon.SendTabAfterUP = true;
            this.txtBon.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.txtBon.ShowToolTipText = true;
            this.txtBon.Size = new System.Drawing.Size(207, 21);
            this.txtBon.TabIndex = 10;
            this.txtBon.Text = "0";
            this.txtBon.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(178));
            this.txtBon.ToolTipPostFix = "";
            this.txtBon.TootTipDelay = 1000;
            this.txtBon.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelX42
            // 
            this.labelX42.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX42.BackColor = System.Drawing.Color.Transparent;
            this.labelX42.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX42.Location = new System.Drawing.Point(957, 206);
            this.labelX42.Name = "labelX42";
            this.labelX42.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX42.Size = new System.Drawing.Size(156, 21);
            this.labelX42.TabIndex = 0;
            this.labelX42.Text = "[حق بن و خوار و بار]:";
            this.labelX42.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtDailyWage
            // 
            this.txtDailyWage.AllowEmpty = true;
            this.txtDailyWage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDailyWage.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtDailyWage.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtDailyWage.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtDailyWage.CurrencyFormat = "";
            this.txtDailyWage.ForeColor = System.Drawing.Color.Green;
            this.txtDailyWage.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtDailyWage.GetColoresFromSettingDLL = true;
            this.txtDailyWage.HandleKeydown = true;
            this.txtDailyWage.Location = new System.Drawing.Point(744, 179);
            this.txtDailyWage.MaxLength = 19;
            this.txtDailyWage.Name = "txtDailyWage";
            this.txtDailyWage.SendShiftTabAfterDown = true;
            this.txtDailyWage.SendShiftTabAfterEnter = true;
            this.txtDailyWage.SendTabAfterEnter = true;
            this.txtDailyWage.SendTabAfterUP = true;
            this.txtDailyWage.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Rial;
            this.txtDailyWage.ShowToolTipText = true;
            this.txtDailyWage.Size = new System.Drawing.Size(207, 21);
            this.txtDailyWage.TabIndex = 8;
            this.txtDailyWage.Text = "0";
            this.txtDailyWage.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(178));
            this.txtDailyWage.ToolTipPostFix = "";
            this.txtDailyWage.TootTipDelay = 1000;
            this.txtDailyWage.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelX37
            // 
            this.labelX37.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX37.BackColor = System.Drawing.Color.Transparent;
            this.labelX37.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX37.Location = new System.Drawing.Point(957, 179);
            this.labelX37.Name = "labelX37";
            this.labelX37.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX37.Size = new System.Drawing.Size(156, 21);
            this.labelX37.TabIndex = 0;
            this.labelX37.Text = "[حداقل دستمزد روزانه]:";
            this.labelX37.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // CHAutoEzafe
            // 
            this.CHAutoEzafe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHAutoEzafe.BackColor = System.Drawing.Color.Transparent;
            this.CHAutoEzafe.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CHAutoEzafe.Checked = true;
            this.CHAutoEzafe.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CHAutoEzafe.CheckValue = "Y";
            this.CHAutoEzafe.Location = new System.Drawing.Point(491, 32);
            this.CHAutoEzafe.Name = "CHAutoEzafe";
            this.CHAutoEzafe.Size = new System.Drawing.Size(243, 23);
            this.CHAutoEzafe.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CHAutoEzafe.TabIndex = 3;
            this.CHAutoEzafe.Text = "[اضافه کاری به صورت اتوماتیک لحاظ شود]";
            this.CHAutoEzafe.Visible = false;
            // 
            // groupPanel4
            // 
            this.groupPanel4.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.groupPanel4.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel4.Controls.Add(this.btnFraction3);
            this.groupPanel4.Controls.Add(this.btnFraction2);
            this.groupPanel4.Controls.Add(this.btnFraction1);
            this.groupPanel4.Controls.Add(this.btnAdditions1);
            this.groupPanel4.Controls.Add(this.labelX31);
            this.groupPanel4.Controls.Add(this.labelX34);
            this.groupPanel4.Controls.Add(this.labelX23);
            this.groupPanel4.Controls.Add(this.labelX24);
            this.groupPanel4.Controls.Add(this.txtFraction3Title);
            this.groupPanel4.Controls.Add(this.txtFraction2Title);
            this.groupPanel4.Controls.Add(this.txtFraction1Title);
            this.groupPanel4.Controls.Add(this.txtAdditions1Title);
            this.groupPanel4.Controls.Add(this.txtFraction3Tafsil);
            this.groupPanel4.Controls.Add(this.txtFraction3Moein);
            this.groupPanel4.Controls.Add(this.txtFraction2Tafsil);
            this.groupPanel4.Controls.Add(this.txtFraction2Moein);
            this.groupPanel4.Controls.Add(this.txtFraction1Tafsil);
            this.groupPanel4.Controls.Add(this.txtFraction1Moein);
            this.groupPanel4.Controls.Add(this.txtAdditions1Tafsil);
            this.groupPanel4.Controls.Add(this.txtAdditions1Moein);
            this.groupPanel4.Controls.Add(this.lblAdditions1);
            this.groupPanel4.Controls.Add(this.labelX29);
            this.groupPanel4.Controls.Add(this.labelX30);
            this.groupPanel4.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel4.Location = new System.Drawing.Point(13, 253);
            this.groupPanel4.Name = "groupPanel4";
            this.groupPanel4.Size = new System.Drawing.Size(1099, 180);
            // 
            // 
            // 
            this.groupPanel4.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel4.Style.BackColorGradientAngle = 90;
            this.groupPanel4.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel4.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderBottomWidth = 1;
            this.groupPanel4.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel4.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderLeftWidth = 1;
            this.groupPanel4.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderRightWidth = 1;
            this.groupPanel4.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderTopWidth = 1;
            this.groupPanel4.Style.CornerDiameter = 4;
            this.groupPanel4.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel4.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel4.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel4.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel4.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel4.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel4.TabIndex = 0;
            this.groupPanel4.Text = "[مشخص کردن کد و شرح حسابهای انتخابی در گزارش لیست حقوق]";
            // 
            // btnFraction3
            // 
            this.btnFraction3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFraction3.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnFraction3.Location = new System.Drawing.Point(13, 131);
            this.btnFraction3.Name = "btnFraction3";
            this.btnFraction3.Size = new System.Drawing.Size(29, 21);
            this.btnFraction3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnFraction3.TabIndex = 28;
            this.btnFraction3.TabStop = false;
            this.btnFraction3.Text = "...";
            this.btnFraction3.Click += new System.EventHandler(this.btnFraction3_Click);
            // 
            // btnFraction2
            // 
            this.btnFraction2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFraction2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnFraction2.Location = new System.Drawing.Point(13, 100);
            this.btnFraction2.Name = "btnFraction2";
            this.btnFraction2.Size = new System.Drawing.Size(29, 21);
            this.btnFraction2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnFraction2.TabIndex = 24;
            this.btnFraction2.TabStop = false;
            this.btnFraction2.Text = "...";
            this.btnFraction2.Click += new System.EventHandler(this.btnFraction2_Click);
            // 
            // btnFraction1
            // 
            this.btnFraction1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFraction1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnFraction1.Location = new System.Drawing.Point(13, 71);
            this.btnFraction1.Name = "btnFraction1";
            this.btnFraction1.Size = new System.Drawing.Size(29, 21);
            this.btnFraction1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnFraction1.TabIndex = 20;
            this.btnFraction1.TabStop = false;
            this.btnFraction1.Text = "...";
            this.btnFraction1.Click += new System.EventHandler(this.btnFraction1_Click);
            // 
            // btnAdditions1
            // 
            this.btnAdditions1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAdditions1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAdditions1.Location = new System.Drawing.Point(13, 42);
            this.btnAdditions1.Name = "btnAdditions1";
            this.btnAdditions1.Size = new System.Drawing.Size(29, 21);
            this.btnAdditions1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnAdditions1.TabIndex = 16;
            this.btnAdditions1.TabStop = false;
            this.btnAdditions1.Text = "...";
            this.btnAdditions1.Click += new System.EventHandler(this.btnAdditions1_Click);
            // 
            // labelX31
            // 
            this.labelX31.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX31.BackColor = System.Drawing.Color.Transparent;
            this.labelX31.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX31.Location = new System.Drawing.Point(898, 129);
            this.labelX31.Name = "labelX31";
            this.labelX31.Size = new System.Drawing.Size(181, 23);
            this.labelX31.TabIndex = 0;
            this.labelX31.Text = "[حساب انتخابی کسورات 3] :";
            this.labelX31.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX34
            // 
            this.labelX34.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX34.BackColor = System.Drawing.Color.Transparent;
            this.labelX34.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX34.Location = new System.Drawing.Point(306, 13);
            this.labelX34.Name = "labelX34";
            this.labelX34.Size = new System.Drawing.Size(126, 23);
            this.labelX34.TabIndex = 0;
            this.labelX34.Text = "[شرح حساب]";
            // 
            // labelX23
            // 
            this.labelX23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX23.BackColor = System.Drawing.Color.Transparent;
            this.labelX23.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX23.Location = new System.Drawing.Point(679, 13);
            this.labelX23.Name = "labelX23";
            this.labelX23.Size = new System.Drawing.Size(105, 23);
            this.labelX23.TabIndex = 0;
            this.labelX23.Text = "[کد حساب تفصیل]";
            this.labelX23.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX24
            // 
            this.labelX24.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX24.BackColor = System.Drawing.Color.Transparent;
            this.labelX24.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX24.Location = new System.Drawing.Point(792, 13);
            this.labelX24.Name = "labelX24";
            this.labelX24.Size = new System.Drawing.Size(93, 23);
            this.labelX24.TabIndex = 0;
            this.labelX24.Text = "[کد حساب معین]";
            this.labelX24.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // txtFraction3Title
            // 
            this.txtFraction3Title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction3Title.Location = new System.Drawing.Point(48, 129);
            this.txtFraction3Title.Name = "txtFraction3Title";
            this.txtFraction3Title.Size = new System.Drawing.Size(630, 21);
            this.txtFraction3Title.TabIndex = 27;
            this.txtFraction3Title.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction2Title
            // 
            this.txtFraction2Title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction2Title.Location = new System.Drawing.Point(48, 100);
            this.txtFraction2Title.Name = "txtFraction2Title";
            this.txtFraction2Title.Size = new System.Drawing.Size(630, 21);
            this.txtFraction2Title.TabIndex = 23;
            this.txtFraction2Title.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction1Title
            // 
            this.txtFraction1Title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction1Title.Location = new System.Drawing.Point(48, 71);
            this.txtFraction1Title.Name = "txtFraction1Title";
            this.txtFraction1Title.Size = new System.Drawing.Size(630, 21);
            this.txtFraction1Title.TabIndex = 19;
            this.txtFraction1Title.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtAdditions1Title
            // 
            this.txtAdditions1Title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdditions1Title.Location = new System.Drawing.Point(48, 42);
            this.txtAdditions1Title.Name = "txtAdditions1Title";
            this.txtAdditions1Title.Size = new System.Drawing.Size(630, 21);
            this.txtAdditions1Title.TabIndex = 15;
            this.txtAdditions1Title.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction3Tafsil
            // 
            this.txtFraction3Tafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction3Tafsil.Location = new System.Drawing.Point(684, 129);
            this.txtFraction3Tafsil.Name = "txtFraction3Tafsil";
            this.txtFraction3Tafsil.Size = new System.Drawing.Size(101, 21);
            this.txtFraction3Tafsil.TabIndex = 26;
            this.txtFraction3Tafsil.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction3Moein
            // 
            this.txtFraction3Moein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction3Moein.Location = new System.Drawing.Point(791, 129);
            this.txtFraction3Moein.Name = "txtFraction3Moein";
            this.txtFraction3Moein.Size = new System.Drawing.Size(101, 21);
            this.txtFraction3Moein.TabIndex = 25;
            this.txtFraction3Moein.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction2Tafsil
            // 
            this.txtFraction2Tafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction2Tafsil.Location = new System.Drawing.Point(684, 100);
            this.txtFraction2Tafsil.Name = "txtFraction2Tafsil";
            this.txtFraction2Tafsil.Size = new System.Drawing.Size(101, 21);
            this.txtFraction2Tafsil.TabIndex = 22;
            this.txtFraction2Tafsil.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction2Moein
            // 
            this.txtFraction2Moein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction2Moein.Location = new System.Drawing.Point(791, 100);
            this.txtFraction2Moein.Name = "txtFraction2Moein";
            this.txtFraction2Moein.Size = new System.Drawing.Size(101, 21);
            this.txtFraction2Moein.TabIndex = 21;
            this.txtFraction2Moein.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction1Tafsil
            // 
            this.txtFraction1Tafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction1Tafsil.Location = new System.Drawing.Point(684, 71);
            this.txtFraction1Tafsil.Name = "txtFraction1Tafsil";
            this.txtFraction1Tafsil.Size = new System.Drawing.Size(101, 21);
            this.txtFraction1Tafsil.TabIndex = 18;
            this.txtFraction1Tafsil.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtFraction1Moein
            // 
            this.txtFraction1Moein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFraction1Moein.Location = new System.Drawing.Point(791, 71);
            this.txtFraction1Moein.Name = "txtFraction1Moein";
            this.txtFraction1Moein.Size = new System.Drawing.Size(101, 21);
            this.txtFraction1Moein.TabIndex = 17;
            this.txtFraction1Moein.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtAdditions1Tafsil
            // 
            this.txtAdditions1Tafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdditions1Tafsil.Location = new System.Drawing.Point(685, 42);
            this.txtAdditions1Tafsil.Name = "txtAdditions1Tafsil";
            this.txtAdditions1Tafsil.Size = new System.Drawing.Size(101, 21);
            this.txtAdditions1Tafsil.TabIndex = 14;
            this.txtAdditions1Tafsil.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtAdditions1Moein
            // 
            this.txtAdditions1Moein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdditions1Moein.Location = new System.Drawing.Point(791, 42);
            this.txtAdditions1Moein.Name = "txtAdditions1Moein";
            this.txtAdditions1Moein.Size = new System.Drawing.Size(101, 21);
            this.txtAdditions1Moein.TabIndex = 13;
            this.txtAdditions1Moein.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblAdditions1
            // 
            this.lblAdditions1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAdditions1.BackColor = System.Drawing.Color.Transparent;
            this.lblAdditions1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblAdditions1.Location = new System.Drawing.Point(898, 42);
            this.lblAdditions1.Name = "lblAdditions1";
            this.lblAdditions1.Size = new System.Drawing.Size(181, 23);
            this.lblAdditions1.TabIndex = 0;
            this.lblAdditions1.Text = "[حساب انتخابی مزایا] :";
            this.lblAdditions1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX29
            // 
            this.labelX29.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX29.BackColor = System.Drawing.Color.Transparent;
            this.labelX29.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX29.Location = new System.Drawing.Point(898, 71);
            this.labelX29.Name = "labelX29";
            this.labelX29.Size = new System.Drawing.Size(181, 23);
            this.labelX29.TabIndex = 0;
            this.labelX29.Text = "[حساب انتخابی کسورات 1] :";
            this.labelX29.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX30
            // 
            this.labelX30.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX30.BackColor = System.Drawing.Color.Transparent;
            this.labelX30.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX30.Location = new System.Drawing.Point(898, 100);
            this.labelX30.Name = "labelX30";
            this.labelX30.Size = new System.Drawing.Size(181, 23);
            this.labelX30.TabIndex = 0;
            this.labelX30.Text = "[حساب انتخابی کسورات 2] :";
            this.labelX30.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtMaxTedadOlaad
            // 
            this.txtMaxTedadOlaad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaxTedadOlaad.Location = new System.Drawing.Point(639, 150);
            this.txtMaxTedadOlaad.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.txtMaxTedadOlaad.Name = "txtMaxTedadOlaad";
            this.txtMaxTedadOlaad.Size = new System.Drawing.Size(54, 21);
            this.txtMaxTedadOlaad.TabIndex = 7;
            this.txtMaxTedadOlaad.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaxTedadOlaad.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(695, 150);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(418, 23);
            this.labelX5.TabIndex = 0;
            this.labelX5.Text = "[حداکثر تعداد فرزندان که شخص میتواند در یک قرارداد بعنوان حق اولاد بگیرد]: ";
            // 
            // tabItem3
            // 
            this.tabItem3.AttachedControl = this.tabControlPanel3;
            this.tabItem3.Name = "tabItem3";
            this.tabItem3.Text = "[اطلاعات حقوقی]";
            // 
            // tabControlPanel5
            // 
            this.tabControlPanel5.Controls.Add(this.groupPanel7);
            this.tabControlPanel5.Controls.Add(this.pictureBox5);
            this.tabControlPanel5.Controls.Add(this.groupPanel8);
            this.tabControlPanel5.DisabledBackColor = System.Drawing.Color.Empty;
            this.tabControlPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel5.Location = new System.Drawing.Point(0, 26);
            this.tabControlPanel5.Name = "tabControlPanel5";
            this.tabControlPanel5.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel5.Size = new System.Drawing.Size(1124, 483);
            // 
            // 
            // 
            this.tabControlPanel5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.tabControlPanel5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.tabControlPanel5.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel5.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.tabControlPanel5.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right)
                        | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel5.Style.GradientAngle = 90;
            this.tabControlPanel5.TabIndex = 0;
            this.tabControlPanel5.TabItem = this.tabItem5;
            // 
            // groupPanel7
            // 
            this.groupPanel7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel7.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.groupPanel7.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel7.Controls.Add(this.CHEnableAutoBackupAllPartions);
            this.groupPanel7.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel7.Location = new System.Drawing.Point(16, 181);
            this.groupPanel7.Name = "groupPanel7";
            this.groupPanel7.Size = new System.Drawing.Size(1096, 100);
            // 
            // 
            // 
            this.groupPanel7.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel7.Style.BackColorGradientAngle = 90;
            this.groupPanel7.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel7.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderBottomWidth = 1;
            this.groupPanel7.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel7.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderLeftWidth = 1;
            this.groupPanel7.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderRightWidth = 1;
            this.groupPanel7.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderTopWidth = 1;
            this.groupPanel7.Style.CornerDiameter = 4;
            this.groupPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel7.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.groupPanel7.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel7.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.TabIndex = 0;
            this.groupPanel7.Text = "[پشتیبان گیری اتوماتیک هنگام خروج از نرم افزار]";
            // 
            // CHEnableAutoBackupAllPartions
            // 
            this.CHEnableAutoBackupAllPartions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHEnableAutoBackupAllPartions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CHEnableAutoBackupAllPartions.Location = new System.Drawing.Point(717, 20);
            this.CHEnableAutoBackupAllPartions.Name = "CHEnableAutoBackupAllPartions";
            this.CHEnableAutoBackupAllPartions.Size = new System.Drawing.Size(358, 23);
            this.CHEnableAutoBackupAllPartions.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CHEnableAutoBackupAllPartions.TabIndex = 0;
            this.CHEnableAutoBackupAllPartions.Text = "[پشتیبان گیری اتوماتیک هنگام خروج از نرم افزار فعال باشد]";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.Image = global::TimeAttendanceUI.Properties.Resources.backup;
            this.pictureBox5.Location = new System.Drawing.Point(1051, 4);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(61, 51);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 17;
            this.pictureBox5.TabStop = false;
            // 
            // groupPanel8
            // 
            this.groupPanel8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel8.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.groupPanel8.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel8.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel8.Controls.Add(this.labelX6);
            this.groupPanel8.Controls.Add(this.labelX7);
            this.groupPanel8.Controls.Add(this.BackupBTNFindPath);
            this.groupPanel8.Controls.Add(this.labelX8);
            this.groupPanel8.Controls.Add(this.TPBackup_DefaultPath);
            this.groupPanel8.Controls.Add(this.TbxBackupTimeBetween);
            this.groupPanel8.Controls.Add(this.CHEnableAutoBackup);
            this.groupPanel8.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel8.Location = new System.Drawing.Point(16, 61);
            this.groupPanel8.Name = "groupPanel8";
            this.groupPanel8.Size = new System.Drawing.Size(1096, 114);
            // 
            // 
            // 
            this.groupPanel8.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel8.Style.BackColorGradientAngle = 90;
            this.groupPanel8.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel8.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel8.Style.BorderBottomWidth = 1;
            this.groupPanel8.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel8.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel8.Style.BorderLeftWidth = 1;
            this.groupPanel8.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel8.Style.BorderRightWidth = 1;
            this.groupPanel8.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel8.Style.BorderTopWidth = 1;
            this.groupPanel8.Style.CornerDiameter = 4;
            this.groupPanel8.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel8.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.groupPanel8.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel8.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel8.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel8.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel8.TabIndex = 0;
            this.groupPanel8.Text = "[زمانبندی تهیه نسخه پشتیبان]";
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(762, 32);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(110, 23);
            this.labelX6.TabIndex = 3;
            this.labelX6.Text = "[دقیقه]";
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(938, 61);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(110, 23);
            this.labelX7.TabIndex = 0;
            this.labelX7.Text = "[مسیر تهیه پشتیبان] :";
            // 
            // BackupBTNFindPath
            // 
            this.BackupBTNFindPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BackupBTNFindPath.Location = new System.Drawing.Point(906, 61);
            this.BackupBTNFindPath.Name = "BackupBTNFindPath";
            this.BackupBTNFindPath.Size = new System.Drawing.Size(26, 23);
            this.BackupBTNFindPath.TabIndex = 5;
            this.BackupBTNFindPath.Text = "...";
            this.BackupBTNFindPath.UseVisualStyleBackColor = true;
            this.BackupBTNFindPath.Click += new System.EventHandler(this.BackupBTNFindPath_Click);
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(938, 32);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(110, 23);
            this.labelX8.TabIndex = 0;
            this.labelX8.Text = "[پشتیبان گیری پس از]";
            // 
            // TPBackup_DefaultPath
            // 
            this.TPBackup_DefaultPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TPBackup_DefaultPath.Location = new System.Drawing.Point(3, 61);
            this.TPBackup_DefaultPath.Name = "TPBackup_DefaultPath";
            this.TPBackup_DefaultPath.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TPBackup_DefaultPath.Size = new System.Drawing.Size(897, 23);
            this.TPBackup_DefaultPath.TabIndex = 6;
            this.TPBackup_DefaultPath.TabStop = true;
            this.TPBackup_DefaultPath.Text = "LinkLabel1";
            this.TPBackup_DefaultPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TPBackup_DefaultPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TPBackup_DefaultPath_LinkClicked);
            // 
            // TbxBackupTimeBetween
            // 
            this.TbxBackupTimeBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TbxBackupTimeBetween.Location = new System.Drawing.Point(878, 32);
            this.TbxBackupTimeBetween.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.TbxBackupTimeBetween.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.TbxBackupTimeBetween.Name = "TbxBackupTimeBetween";
            this.TbxBackupTimeBetween.Size = new System.Drawing.Size(54, 21);
            this.TbxBackupTimeBetween.TabIndex = 2;
            this.TbxBackupTimeBetween.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // CHEnableAutoBackup
            // 
            this.CHEnableAutoBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CHEnableAutoBackup.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CHEnableAutoBackup.Location = new System.Drawing.Point(877, 3);
            this.CHEnableAutoBackup.Name = "CHEnableAutoBackup";
            this.CHEnableAutoBackup.Size = new System.Drawing.Size(198, 23);
            this.CHEnableAutoBackup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CHEnableAutoBackup.TabIndex = 0;
            this.CHEnableAutoBackup.Text = "[پشتیبان گیری زمانبندی فعال باشد]";
            // 
            // tabItem5
            // 
            this.tabItem5.AttachedControl = this.tabControlPanel5;
            this.tabItem5.Name = "tabItem5";
            this.tabItem5.Text = "[پشتیبان گیری]";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // FrmSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1124, 561);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(0));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(521, 416);
            this.Name = "FrmSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[تنظیمات نرم افزار]*";
            this.Load += new System.EventHandler(this.FRMSetting_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSetting_KeyDown);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel12.ResumeLayout(false);
            this.tabControlPanel11.ResumeLayout(false);
            this.pnlPayamakServiceSettings.ResumeLayout(false);
            this.tabControlPanel6.ResumeLayout(false);
            this.tabControlPanel6.PerformLayout();
            this.groupPanel2.ResumeLayout(false);
            this.groupPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendAbsentSmsMaxMinutesAfterShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendSmsToClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendSmsFromClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendIncompleteSmsToClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendIncompleteSmsFromClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendAbsentSmsMinMinutesAfterShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendTaradodSmsMaxMinutes)).EndInit();
            this.groupPanel14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.tabControlPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.groupPanel12.ResumeLayout(false);
            this.tabControlPanel9.ResumeLayout(false);
            this.GrpWebservice.ResumeLayout(false);
            this.GrpWebservice.PerformLayout();
            this.tabControlPanel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumGetTaradodFormCountDaysAgo)).EndInit();
            this.tabControlPanel8.ResumeLayout(false);
            this.tabControlPanel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUMGharardadEndedNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUMGharardadEndedAgo)).EndInit();
            this.tabControlPanel2.ResumeLayout(false);
            this.groupPanel9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TbxCountReportDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TbxCountLastTaradods)).EndInit();
            this.groupPanel6.ResumeLayout(false);
            this.groupPanel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumLockTime)).EndInit();
            this.groupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.groupPanel3.ResumeLayout(false);
            this.groupPanel3.PerformLayout();
            this.tabControlPanel4.ResumeLayout(false);
            this.tabControlPanel4.PerformLayout();
            this.tabControlPanel3.ResumeLayout(false);
            this.tabControlPanel3.PerformLayout();
            this.groupPanel4.ResumeLayout(false);
            this.groupPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxTedadOlaad)).EndInit();
            this.tabControlPanel5.ResumeLayout(false);
            this.groupPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.groupPanel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TbxBackupTimeBetween)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
