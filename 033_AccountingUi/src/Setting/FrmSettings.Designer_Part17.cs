/*
 * Lays out the last settings tabs (installment accounts, reservation status, fiscal date ranges,
 * other SMS templates) and the save button, then wires the form's events and resumes every
 * container's layout.
 */
using System.Diagnostics;
using System.Windows.Forms;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : AccountingBaseForm
    {
        /// <summary>
        /// Ends with the EndInit and ResumeLayout calls that apply the form's deferred
        /// initialization and layout.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponentPart17()
        {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::AccountingUi.Setting.FrmSettings));
        // 
        // label406
        // 
        this.label406.Margin = new Padding(4, 0, 4, 0);
        this.label406.Name = "label406";
        this.label406.Size = new global::System.Drawing.Size(56, 13);
        this.label406.TabIndex = 1057;
        this.label406.Text = "[تفصیلی:]";
        this.label406.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // btnAghsatTafsil
        // 
        this.btnAghsatTafsil.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.btnAghsatTafsil.Location = new global::System.Drawing.Point(142, 44);
        this.btnAghsatTafsil.Margin = new Padding(4, 3, 4, 3);
        this.btnAghsatTafsil.Name = "btnAghsatTafsil";
        this.btnAghsatTafsil.Size = new global::System.Drawing.Size(31, 23);
        this.btnAghsatTafsil.TabIndex = 1056;
        this.btnAghsatTafsil.Text = "...";
        this.btnAghsatTafsil.UseVisualStyleBackColor = true;
        this.btnAghsatTafsil.Click += new global::System.EventHandler(this.BTNTafsils_Click);
        // 
        // lblVam_LoanMoein
        // 
        this.lblVam_LoanMoein.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.lblVam_LoanMoein.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.lblVam_LoanMoein.ForeColor = global::System.Drawing.Color.Blue;
        this.lblVam_LoanMoein.Location = new global::System.Drawing.Point(138, 324);
        this.lblVam_LoanMoein.Margin = new Padding(4, 0, 4, 0);
        this.lblVam_LoanMoein.Name = "lblVam_LoanMoein";
        this.lblVam_LoanMoein.Size = new global::System.Drawing.Size(232, 20);
        this.lblVam_LoanMoein.TabIndex = 1055;
        this.lblVam_LoanMoein.Text = "--";
        this.lblVam_LoanMoein.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblAghsatPaneltyMoein
        // 
        this.lblAghsatPaneltyMoein.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.lblAghsatPaneltyMoein.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.lblAghsatPaneltyMoein.ForeColor = global::System.Drawing.Color.Blue;
        this.lblAghsatPaneltyMoein.Location = new global::System.Drawing.Point(470, 74);
        this.lblAghsatPaneltyMoein.Margin = new Padding(4, 0, 4, 0);
        this.lblAghsatPaneltyMoein.Name = "lblAghsatPaneltyMoein";
        this.lblAghsatPaneltyMoein.Size = new global::System.Drawing.Size(232, 20);
        this.lblAghsatPaneltyMoein.TabIndex = 1055;
        this.lblAghsatPaneltyMoein.Text = "--";
        this.lblAghsatPaneltyMoein.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblVam_BaseMoein
        // 
        this.lblVam_BaseMoein.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.lblVam_BaseMoein.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.lblVam_BaseMoein.ForeColor = global::System.Drawing.Color.Blue;
        this.lblVam_BaseMoein.Location = new global::System.Drawing.Point(543, 324);
        this.lblVam_BaseMoein.Margin = new Padding(4, 0, 4, 0);
        this.lblVam_BaseMoein.Name = "lblVam_BaseMoein";
        this.lblVam_BaseMoein.Size = new global::System.Drawing.Size(232, 20);
        this.lblVam_BaseMoein.TabIndex = 1055;
        this.lblVam_BaseMoein.Text = "--";
        this.lblVam_BaseMoein.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblAghsatMoein
        // 
        this.lblAghsatMoein.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.lblAghsatMoein.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.lblAghsatMoein.ForeColor = global::System.Drawing.Color.Blue;
        this.lblAghsatMoein.Location = new global::System.Drawing.Point(470, 45);
        this.lblAghsatMoein.Margin = new Padding(4, 0, 4, 0);
        this.lblAghsatMoein.Name = "lblAghsatMoein";
        this.lblAghsatMoein.Size = new global::System.Drawing.Size(232, 20);
        this.lblAghsatMoein.TabIndex = 1055;
        this.lblAghsatMoein.Text = "--";
        this.lblAghsatMoein.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label382
        // 
        this.label382.Location = new global::System.Drawing.Point(675, 19);
        this.label382.Margin = new Padding(4, 0, 4, 0);
        this.label382.Name = "label382";
        this.label382.Size = new global::System.Drawing.Size(286, 21);
        this.label382.TabIndex = 1054;
        this.label382.Text = "[تعداد روزهای مجاز جهت تاخیر در بازپرداخت اقساط:]";
        // 
        // txtAghatMNumberOfPenaltyDays
        // 
        this.txtAghatMNumberOfPenaltyDays.Location = new global::System.Drawing.Point(592, 17);
        this.txtAghatMNumberOfPenaltyDays.Margin = new Padding(4, 3, 4, 3);
        this.txtAghatMNumberOfPenaltyDays.Maximum = new decimal(new int[] { int.Parse("10000"), 0, 0, 0 });
        this.txtAghatMNumberOfPenaltyDays.Name = "txtAghatMNumberOfPenaltyDays";
        this.txtAghatMNumberOfPenaltyDays.Size = new global::System.Drawing.Size(75, 21);
        this.txtAghatMNumberOfPenaltyDays.TabIndex = 1053;
        // 
        // tabPage6
        // 
        this.tabPage6.Controls.Add(this.label411);
        this.tabPage6.Controls.Add(this.cmbSanadType);
        this.tabPage6.Location = new global::System.Drawing.Point(4, 76);
        this.tabPage6.Name = "tabPage6";
        this.tabPage6.Padding = new Padding(3);
        this.tabPage6.Size = new global::System.Drawing.Size(992, 471);
        this.tabPage6.TabIndex = 37;
        this.tabPage6.Text = "[رزرواسیون]";
        this.tabPage6.UseVisualStyleBackColor = true;
        // 
        // label411
        // 
        this.label411.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.label411.AutoSize = true;
        this.label411.Location = new global::System.Drawing.Point(805, 29);
        this.label411.Margin = new Padding(4, 0, 4, 0);
        this.label411.Name = "label411";
        this.label411.Size = new global::System.Drawing.Size(171, 13);
        this.label411.TabIndex = 1061;
        this.label411.Text = "[وضعیت فاکتورها بعد از تسویه میز:]";
        this.label411.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // cmbSanadType
        // 
        this.cmbSanadType.DataSource = this.SanadStatusReportBindingSource;
        this.cmbSanadType.DisplayMember = "Name";
        this.cmbSanadType.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbSanadType.Font = new global::System.Drawing.Font("B Yekan", 9.75F);
        this.cmbSanadType.FormattingEnabled = true;
        this.cmbSanadType.Location = new global::System.Drawing.Point(550, 24);
        this.cmbSanadType.Name = "cmbSanadType";
        this.cmbSanadType.Size = new global::System.Drawing.Size(248, 28);
        this.cmbSanadType.TabIndex = 151;
        this.cmbSanadType.ValueMember = "Id";
        // 
        // SanadStatusReportBindingSource
        // 
        this.SanadStatusReportBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
        // 
        // tabPage7
        // 
        this.tabPage7.Controls.Add(this.txtResidDateCount);
        this.tabPage7.Controls.Add(this.label419);
        this.tabPage7.Controls.Add(this.TXTEndDore);
        this.tabPage7.Controls.Add(this.txtDateAndTimePriodEnd);
        this.tabPage7.Controls.Add(this.txtDateAndTimePriodStart);
        this.tabPage7.Controls.Add(this.TXTStartDore);
        this.tabPage7.Controls.Add(this.TXTEftetahie);
        this.tabPage7.Controls.Add(this.Label214);
        this.tabPage7.Controls.Add(this.label420);
        this.tabPage7.Controls.Add(this.Label124);
        this.tabPage7.Controls.Add(this.label418);
        this.tabPage7.Controls.Add(this.label417);
        this.tabPage7.Controls.Add(this.Label90);
        this.tabPage7.Location = new global::System.Drawing.Point(4, 76);
        this.tabPage7.Name = "tabPage7";
        this.tabPage7.Padding = new Padding(3);
        this.tabPage7.Size = new global::System.Drawing.Size(992, 471);
        this.tabPage7.TabIndex = 38;
        this.tabPage7.Text = "[تاریخ و بازه های زمانی]";
        this.tabPage7.UseVisualStyleBackColor = true;
        // 
        // txtResidDateCount
        // 
        this.txtResidDateCount.Location = new global::System.Drawing.Point(634, 104);
        this.txtResidDateCount.Margin = new Padding(4, 3, 4, 3);
        this.txtResidDateCount.Maximum = new decimal(new int[] { int.Parse("10000"), 0, 0, 0 });
        this.txtResidDateCount.Name = "txtResidDateCount";
        this.txtResidDateCount.Size = new global::System.Drawing.Size(75, 21);
        this.txtResidDateCount.TabIndex = 1007;
        // 
        // label419
        // 
        this.label419.AutoSize = true;
        this.label419.Location = new global::System.Drawing.Point(712, 108);
        this.label419.Margin = new Padding(4, 0, 4, 0);
        this.label419.Name = "label419";
        this.label419.Size = new global::System.Drawing.Size(235, 13);
        this.label419.TabIndex = 1006;
        this.label419.Text = "[حداکثر بازه مجاز جهت سررسید رسید تحویل کالا:]";
        // 
        // TXTEndDore
        // 
        this.TXTEndDore.AllowNull = false;
        this.TXTEndDore.BackcolorTooltip = global::System.Drawing.Color.Red;
        this.TXTEndDore.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
        this.TXTEndDore.EnterToTab = true;
        this.TXTEndDore.EscToClose = true;
        this.TXTEndDore.FarsyDateStyle = global::FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.YearMonthDay;
        this.TXTEndDore.FocusBackColor = global::System.Drawing.Color.Yellow;
        this.TXTEndDore.FocusFont = new global::System.Drawing.Font("Times New Roman", 12.0F, global::System.Drawing.FontStyle.Bold);
        this.TXTEndDore.FocusForeColor = global::System.Drawing.Color.Blue;
        this.TXTEndDore.FocusTextSelect = true;
        this.TXTEndDore.Font = new global::System.Drawing.Font("Arial", 12.0F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.TXTEndDore.Location = new global::System.Drawing.Point(162, 15);
        this.TXTEndDore.Margin = new Padding(4, 3, 4, 3);
        this.TXTEndDore.MessageEmptyShowDialog = false;
        this.TXTEndDore.MessegeEmpty = "";
        this.TXTEndDore.MessegeEmptyInFormRight = true;
        this.TXTEndDore.MessegeEmptyShowInForm = false;
        this.TXTEndDore.MiladiDate = new global::System.DateTime(2025, 3, 19, 10, 11, 30, 147);
        this.TXTEndDore.Name = "TXTEndDore";
        this.TXTEndDore.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
        this.TXTEndDore.ShowNameOfDayOnToolTip = false;
        this.TXTEndDore.ShowToolTipText = false;
        this.TXTEndDore.Size = new global::System.Drawing.Size(126, 20);
        this.TXTEndDore.TabIndex = 85;
        this.TXTEndDore.Text = "3/18/2025 ";
        this.TXTEndDore.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
        this.TXTEndDore.TootTipDelay = 500;
        // 
        // txtDateAndTimePriodEnd
        // 
        this.txtDateAndTimePriodEnd.AllowNull = false;
        this.txtDateAndTimePriodEnd.BackcolorTooltip = global::System.Drawing.Color.Red;
        this.txtDateAndTimePriodEnd.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
        this.txtDateAndTimePriodEnd.EnterToTab = true;
        this.txtDateAndTimePriodEnd.EscToClose = true;
        this.txtDateAndTimePriodEnd.FarsyDateStyle = global::FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.YearMonthDay;
        this.txtDateAndTimePriodEnd.FocusBackColor = global::System.Drawing.Color.Yellow;
        this.txtDateAndTimePriodEnd.FocusFont = new global::System.Drawing.Font("Times New Roman", 12.0F, global::System.Drawing.FontStyle.Bold);
        this.txtDateAndTimePriodEnd.FocusForeColor = global::System.Drawing.Color.Blue;
        this.txtDateAndTimePriodEnd.FocusTextSelect = true;
        this.txtDateAndTimePriodEnd.Font = new global::System.Drawing.Font("Arial", 12.0F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.txtDateAndTimePriodEnd.Location = new global::System.Drawing.Point(429, 72);
        this.txtDateAndTimePriodEnd.Margin = new Padding(4, 3, 4, 3);
        this.txtDateAndTimePriodEnd.MessageEmptyShowDialog = false;
        this.txtDateAndTimePriodEnd.MessegeEmpty = "";
        this.txtDateAndTimePriodEnd.MessegeEmptyInFormRight = true;
        this.txtDateAndTimePriodEnd.MessegeEmptyShowInForm = false;
        this.txtDateAndTimePriodEnd.MiladiDate = new global::System.DateTime(2025, 3, 19, 11, 16, 4, 161);
        this.txtDateAndTimePriodEnd.Name = "txtDateAndTimePriodEnd";
        this.txtDateAndTimePriodEnd.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
        this.txtDateAndTimePriodEnd.ShowNameOfDayOnToolTip = false;
        this.txtDateAndTimePriodEnd.ShowToolTipText = false;
        this.txtDateAndTimePriodEnd.Size = new global::System.Drawing.Size(126, 20);
        this.txtDateAndTimePriodEnd.TabIndex = 84;
        this.txtDateAndTimePriodEnd.Text = "3/18/2025 ";
        this.txtDateAndTimePriodEnd.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
        this.txtDateAndTimePriodEnd.TootTipDelay = 500;
        // 
        // txtDateAndTimePriodStart
        // 
        this.txtDateAndTimePriodStart.AllowNull = false;
        this.txtDateAndTimePriodStart.BackcolorTooltip = global::System.Drawing.Color.Red;
        this.txtDateAndTimePriodStart.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
        this.txtDateAndTimePriodStart.EnterToTab = true;
        this.txtDateAndTimePriodStart.EscToClose = true;
        this.txtDateAndTimePriodStart.FarsyDateStyle = global::FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.YearMonthDay;
        this.txtDateAndTimePriodStart.FocusBackColor = global::System.Drawing.Color.Yellow;
        this.txtDateAndTimePriodStart.FocusFont = new global::System.Drawing.Font("Times New Roman", 12.0F, global::System.Drawing.FontStyle.Bold);
        this.txtDateAndTimePriodStart.FocusForeColor = global::System.Drawing.Color.Blue;
        this.txtDateAndTimePriodStart.FocusTextSelect = true;
        this.txtDateAndTimePriodStart.Font = new global::System.Drawing.Font("Arial", 12.0F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.txtDateAndTimePriodStart.Location = new global::System.Drawing.Point(429, 44);
        this.txtDateAndTimePriodStart.Margin = new Padding(4, 3, 4, 3);
        this.txtDateAndTimePriodStart.MessageEmptyShowDialog = false;
        this.txtDateAndTimePriodStart.MessegeEmpty = "";
        this.txtDateAndTimePriodStart.MessegeEmptyInFormRight = true;
        this.txtDateAndTimePriodStart.MessegeEmptyShowInForm = false;
        this.txtDateAndTimePriodStart.MiladiDate = new global::System.DateTime(2025, 3, 18, 22, 43, 44, 164);
        this.txtDateAndTimePriodStart.Name = "txtDateAndTimePriodStart";
        this.txtDateAndTimePriodStart.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
        this.txtDateAndTimePriodStart.ShowNameOfDayOnToolTip = false;
        this.txtDateAndTimePriodStart.ShowToolTipText = false;
        this.txtDateAndTimePriodStart.Size = new global::System.Drawing.Size(126, 20);
        this.txtDateAndTimePriodStart.TabIndex = 84;
        this.txtDateAndTimePriodStart.Text = "3/18/2025 ";
        this.txtDateAndTimePriodStart.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
        this.txtDateAndTimePriodStart.TootTipDelay = 500;
        // 
        // TXTStartDore
        // 
        this.TXTStartDore.AllowNull = false;
        this.TXTStartDore.BackcolorTooltip = global::System.Drawing.Color.Red;
        this.TXTStartDore.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
        this.TXTStartDore.EnterToTab = true;
        this.TXTStartDore.EscToClose = true;
        this.TXTStartDore.FarsyDateStyle = global::FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.YearMonthDay;
        this.TXTStartDore.FocusBackColor = global::System.Drawing.Color.Yellow;
        this.TXTStartDore.FocusFont = new global::System.Drawing.Font("Times New Roman", 12.0F, global::System.Drawing.FontStyle.Bold);
        this.TXTStartDore.FocusForeColor = global::System.Drawing.Color.Blue;
        this.TXTStartDore.FocusTextSelect = true;
        this.TXTStartDore.Font = new global::System.Drawing.Font("Arial", 12.0F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
        this.TXTStartDore.Location = new global::System.Drawing.Point(429, 15);
        this.TXTStartDore.Margin = new Padding(4, 3, 4, 3);
        this.TXTStartDore.MessageEmptyShowDialog = false;
        this.TXTStartDore.MessegeEmpty = "";
        this.TXTStartDore.MessegeEmptyInFormRight = true;
        this.TXTStartDore.MessegeEmptyShowInForm = false;
        this.TXTStartDore.MiladiDate = new global::System.DateTime(2025, 3, 19, 10, 11, 31, 167);
        this.TXTStartDore.Name = "TXTStartDore";
        this.TXTStartDore.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
        this.TXTStartDore.ShowNameOfDayOnToolTip = false;
        this.TXTStartDore.ShowToolTipText = false;
        this.TXTStartDore.Size = new global::System.Drawing.Size(126, 20);
        this.TXTStartDore.TabIndex = 84;
        this.TXTStartDore.Text = "3/18/2025 ";
        this.TXTStartDore.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
        this.TXTStartDore.TootTipDelay = 500;
        // 
        // TXTEftetahie
        // 
        this.TXTEftetahie.AllowNull = false;
        this.TXTEftetahie.BackColor = global::System.Drawing.Color.Yellow;
        this.TXTEftetahie.BackcolorTooltip = global::System.Drawing.Color.Red;
        this.TXTEftetahie.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
        this.TXTEftetahie.EnterToTab = true;
        this.TXTEftetahie.EscToClose = true;
        this.TXTEftetahie.FarsyDateStyle = global::FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.YearMonthDay;
        this.TXTEftetahie.FocusBackColor = global::System.Drawing.Color.Yellow;
        this.TXTEftetahie.FocusFont = new global::System.Drawing.Font("Times New Roman", 12.0F, global::System.Drawing.FontStyle.Bold);
        this.TXTEftetahie.FocusForeColor = global::System.Drawing.Color.Blue;
        this.TXTEftetahie.FocusTextSelect = true;
        this.TXTEftetahie.Font = new global::System.Drawing.Font("Times New Roman", 12.0F, global::System.Drawing.FontStyle.Bold);
        this.TXTEftetahie.ForeColor = global::System.Drawing.Color.Blue;
        this.TXTEftetahie.Location = new global::System.Drawing.Point(706, 15);
        this.TXTEftetahie.Margin = new Padding(4, 3, 4, 3);
        this.TXTEftetahie.MessageEmptyShowDialog = false;
        this.TXTEftetahie.MessegeEmpty = "";
        this.TXTEftetahie.MessegeEmptyInFormRight = true;
        this.TXTEftetahie.MessegeEmptyShowInForm = false;
        this.TXTEftetahie.MiladiDate = new global::System.DateTime(2025, 3, 19, 10, 11, 33, 170);
        this.TXTEftetahie.Name = "TXTEftetahie";
        this.TXTEftetahie.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
        this.TXTEftetahie.ShowNameOfDayOnToolTip = false;
        this.TXTEftetahie.ShowToolTipText = false;
        this.TXTEftetahie.Size = new global::System.Drawing.Size(126, 20);
        this.TXTEftetahie.TabIndex = 83;
        this.TXTEftetahie.Text = "3/18/2025 ";
        this.TXTEftetahie.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Center;
        this.TXTEftetahie.TootTipDelay = 500;
        // 
        // Label214
        // 
        this.Label214.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.Label214.Location = new global::System.Drawing.Point(295, 12);
        this.Label214.Margin = new Padding(4, 0, 4, 0);
        this.Label214.Name = "Label214";
        this.Label214.Size = new global::System.Drawing.Size(136, 23);
        this.Label214.TabIndex = 82;
        this.Label214.Text = "[تاریخ پایان دوره مالی :]";
        this.Label214.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label420
        // 
        this.label420.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.label420.AutoSize = true;
        this.label420.Location = new global::System.Drawing.Point(517, 108);
        this.label420.Margin = new Padding(4, 0, 4, 0);
        this.label420.Name = "label420";
        this.label420.Size = new global::System.Drawing.Size(109, 13);
        this.label420.TabIndex = 81;
        this.label420.Text = "[روز پس از تاریخ جاری]";
        this.label420.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label124
        // 
        this.Label124.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.Label124.Location = new global::System.Drawing.Point(562, 12);
        this.Label124.Margin = new Padding(4, 0, 4, 0);
        this.Label124.Name = "Label124";
        this.Label124.Size = new global::System.Drawing.Size(136, 23);
        this.Label124.TabIndex = 81;
        this.Label124.Text = "[تاریخ شروع دوره مالی :]";
        this.Label124.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label418
        // 
        this.label418.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.label418.AutoSize = true;
        this.label418.Location = new global::System.Drawing.Point(599, 76);
        this.label418.Margin = new Padding(4, 0, 4, 0);
        this.label418.Name = "label418";
        this.label418.Size = new global::System.Drawing.Size(348, 13);
        this.label418.TabIndex = 80;
        this.label418.Text = "[بازه تاریخی مجاز جهت پایان سررسید اسناد و اقساط دریافتنی و پرداختنی:]";
        this.label418.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label417
        // 
        this.label417.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.label417.AutoSize = true;
        this.label417.Location = new global::System.Drawing.Point(601, 46);
        this.label417.Margin = new Padding(4, 0, 4, 0);
        this.label417.Name = "label417";
        this.label417.Size = new global::System.Drawing.Size(346, 13);
        this.label417.TabIndex = 80;
        this.label417.Text = "[بازه تاریخی مجاز جهت آغاز سررسید اسناد و اقساط دریافتنی و پرداختنی:]";
        this.label417.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // Label90
        // 
        this.Label90.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right);
        this.Label90.Location = new global::System.Drawing.Point(839, 12);
        this.Label90.Margin = new Padding(4, 0, 4, 0);
        this.Label90.Name = "Label90";
        this.Label90.Size = new global::System.Drawing.Size(136, 23);
        this.Label90.TabIndex = 80;
        this.Label90.Text = "[تاریخ سند افتتاحیه :]";
        this.Label90.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tabPage8
        // 
        // The other-SMS page (transfers' payment and reception messages, stock messages) is one of the settings' tabs.
        this.TCSettings.Controls.Add(this.tabPage8);
        this.tabPage8.Controls.Add(this.flowLayoutPanel1);
        this.tabPage8.Location = new global::System.Drawing.Point(4, 76);
        this.tabPage8.Name = "tabPage8";
        this.tabPage8.Padding = new Padding(3);
        this.tabPage8.Size = new global::System.Drawing.Size(992, 471);
        this.tabPage8.TabIndex = 39;
        this.tabPage8.Text = "[سایر پیامک ها]";
        this.tabPage8.UseVisualStyleBackColor = true;
        // 
        // flowLayoutPanel1
        // 
        this.flowLayoutPanel1.AutoScroll = true;
        this.flowLayoutPanel1.Controls.Add(this.groupBox4);
        this.flowLayoutPanel1.Controls.Add(this.groupBox3);
        this.flowLayoutPanel1.Controls.Add(this.groupBox5);
        this.flowLayoutPanel1.Controls.Add(this.groupBox43);
        this.flowLayoutPanel1.Controls.Add(this.groupBox44);
        this.flowLayoutPanel1.Dock = global::System.Windows.Forms.DockStyle.Top;
        this.flowLayoutPanel1.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
        this.flowLayoutPanel1.Location = new global::System.Drawing.Point(3, 3);
        this.flowLayoutPanel1.Name = "flowLayoutPanel1";
        this.flowLayoutPanel1.Size = new global::System.Drawing.Size(986, 462);
        this.flowLayoutPanel1.TabIndex = 229;
        // 
        // groupBox4
        // 
        this.groupBox4.Controls.Add(this.btnReceptionEnteghalPattern);
        this.groupBox4.Controls.Add(this.cmbReceptionEnteghalStatus);
        this.groupBox4.Controls.Add(this.label5);
        this.groupBox4.Controls.Add(this.label7);
        this.groupBox4.Controls.Add(this.txtReceptionEnteghal_Message);
        this.groupBox4.Controls.Add(this.chbEditReceptionEnteghal);
        this.groupBox4.Controls.Add(this.chbAddReceptionEnteghal);
        this.groupBox4.Location = new global::System.Drawing.Point(633, 3);
        this.groupBox4.Margin = new Padding(4, 3, 4, 3);
        this.groupBox4.Name = "groupBox4";
        this.groupBox4.Padding = new Padding(4, 3, 4, 3);
        this.groupBox4.Size = new global::System.Drawing.Size(349, 146);
        this.groupBox4.TabIndex = 104;
        this.groupBox4.TabStop = false;
        this.groupBox4.Text = "[الگوی پیامک دریافت (طرف انتقال)]";
        // 
        // btnReceptionEnteghalPattern
        // 
        this.btnReceptionEnteghalPattern.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
        this.btnReceptionEnteghalPattern.Location = new global::System.Drawing.Point(76, 109);
        this.btnReceptionEnteghalPattern.Margin = new Padding(4, 3, 4, 3);
        this.btnReceptionEnteghalPattern.Name = "btnReceptionEnteghalPattern";
        this.btnReceptionEnteghalPattern.Size = new global::System.Drawing.Size(88, 21);
        this.btnReceptionEnteghalPattern.TabIndex = 101;
        this.btnReceptionEnteghalPattern.Text = "[ویرایش الگو]";
        this.btnReceptionEnteghalPattern.UseVisualStyleBackColor = true;
        this.btnReceptionEnteghalPattern.Click += new global::System.EventHandler(this.btnReceptionEnteghalPattern_Click);
        // 
        // cmbReceptionEnteghalStatus
        // 
        this.cmbReceptionEnteghalStatus.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbReceptionEnteghalStatus.FormattingEnabled = true;
        this.cmbReceptionEnteghalStatus.Location = new global::System.Drawing.Point(168, 109);
        this.cmbReceptionEnteghalStatus.Margin = new Padding(4, 3, 4, 3);
        this.cmbReceptionEnteghalStatus.Name = "cmbReceptionEnteghalStatus";
        this.cmbReceptionEnteghalStatus.Size = new global::System.Drawing.Size(129, 21);
        this.cmbReceptionEnteghalStatus.TabIndex = 94;
        // 
        // label5
        // 
        this.label5.Location = new global::System.Drawing.Point(293, 111);
        this.label5.Margin = new Padding(4, 0, 4, 0);
        this.label5.Name = "label5";
        this.label5.Size = new global::System.Drawing.Size(56, 17);
        this.label5.TabIndex = 93;
        this.label5.Text = "[وضعیت:]";
        this.label5.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label7
        // 
        this.label7.Location = new global::System.Drawing.Point(302, 37);
        this.label7.Margin = new Padding(4, 0, 4, 0);
        this.label7.Name = "label7";
        this.label7.Size = new global::System.Drawing.Size(46, 29);
        this.label7.TabIndex = 88;
        this.label7.Text = "[متن پیامک:]";
        this.label7.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtReceptionEnteghal_Message
        // 
        this.txtReceptionEnteghal_Message.Enabled = false;
        this.txtReceptionEnteghal_Message.Location = new global::System.Drawing.Point(76, 20);
        this.txtReceptionEnteghal_Message.Margin = new Padding(4, 3, 4, 3);
        this.txtReceptionEnteghal_Message.Multiline = true;
        this.txtReceptionEnteghal_Message.Name = "txtReceptionEnteghal_Message";
        this.txtReceptionEnteghal_Message.ReadOnly = true;
        this.txtReceptionEnteghal_Message.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
        this.txtReceptionEnteghal_Message.Size = new global::System.Drawing.Size(221, 84);
        this.txtReceptionEnteghal_Message.TabIndex = 81;
        this.txtReceptionEnteghal_Message.TabStop = false;
        // 
        // chbEditReceptionEnteghal
        // 
        this.chbEditReceptionEnteghal.Location = new global::System.Drawing.Point(0, 62);
        this.chbEditReceptionEnteghal.Margin = new Padding(4, 3, 4, 3);
        this.chbEditReceptionEnteghal.Name = "chbEditReceptionEnteghal";
        this.chbEditReceptionEnteghal.Size = new global::System.Drawing.Size(69, 21);
        this.chbEditReceptionEnteghal.TabIndex = 79;
        this.chbEditReceptionEnteghal.Text = "[ویرایش]";
        this.chbEditReceptionEnteghal.UseVisualStyleBackColor = true;
        // 
        // chbAddReceptionEnteghal
        // 
        this.chbAddReceptionEnteghal.Location = new global::System.Drawing.Point(-1, 35);
        this.chbAddReceptionEnteghal.Margin = new Padding(4, 3, 4, 3);
        this.chbAddReceptionEnteghal.Name = "chbAddReceptionEnteghal";
        this.chbAddReceptionEnteghal.Size = new global::System.Drawing.Size(70, 21);
        this.chbAddReceptionEnteghal.TabIndex = 78;
        this.chbAddReceptionEnteghal.Text = "[صدور]";
        this.chbAddReceptionEnteghal.UseVisualStyleBackColor = true;
        // 
        // groupBox3
        // 
        this.groupBox3.Controls.Add(this.btnPardakhtEnteghalPattern);
        this.groupBox3.Controls.Add(this.cmbPardakhtEnteghalStatus);
        this.groupBox3.Controls.Add(this.label2);
        this.groupBox3.Controls.Add(this.label3);
        this.groupBox3.Controls.Add(this.txtPardakhtEnteghal_Message);
        this.groupBox3.Controls.Add(this.chbEditPardakhtEnteghal);
        this.groupBox3.Controls.Add(this.chbAddPardakhtEnteghal);
        this.groupBox3.Location = new global::System.Drawing.Point(276, 3);
        this.groupBox3.Margin = new Padding(4, 3, 4, 3);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.Padding = new Padding(4, 3, 4, 3);
        this.groupBox3.Size = new global::System.Drawing.Size(349, 146);
        this.groupBox3.TabIndex = 103;
        this.groupBox3.TabStop = false;
        this.groupBox3.Text = "[الگوی پیامک پرداخت (طرف انتقال)]";
        // 
        // btnPardakhtEnteghalPattern
        // 
        this.btnPardakhtEnteghalPattern.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
        this.btnPardakhtEnteghalPattern.Location = new global::System.Drawing.Point(76, 109);
        this.btnPardakhtEnteghalPattern.Margin = new Padding(4, 3, 4, 3);
        this.btnPardakhtEnteghalPattern.Name = "btnPardakhtEnteghalPattern";
        this.btnPardakhtEnteghalPattern.Size = new global::System.Drawing.Size(88, 21);
        this.btnPardakhtEnteghalPattern.TabIndex = 101;
        this.btnPardakhtEnteghalPattern.Text = "[ویرایش الگو]";
        this.btnPardakhtEnteghalPattern.UseVisualStyleBackColor = true;
        this.btnPardakhtEnteghalPattern.Click += new global::System.EventHandler(this.btnPardakhtEnteghalPattern_Click);
        // 
        // cmbPardakhtEnteghalStatus
        // 
        this.cmbPardakhtEnteghalStatus.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbPardakhtEnteghalStatus.FormattingEnabled = true;
        this.cmbPardakhtEnteghalStatus.Location = new global::System.Drawing.Point(168, 109);
        this.cmbPardakhtEnteghalStatus.Margin = new Padding(4, 3, 4, 3);
        this.cmbPardakhtEnteghalStatus.Name = "cmbPardakhtEnteghalStatus";
        this.cmbPardakhtEnteghalStatus.Size = new global::System.Drawing.Size(129, 21);
        this.cmbPardakhtEnteghalStatus.TabIndex = 94;
        // 
        // label2
        // 
        this.label2.Location = new global::System.Drawing.Point(293, 111);
        this.label2.Margin = new Padding(4, 0, 4, 0);
        this.label2.Name = "label2";
        this.label2.Size = new global::System.Drawing.Size(56, 17);
        this.label2.TabIndex = 93;
        this.label2.Text = "[وضعیت:]";
        this.label2.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label3
        // 
        this.label3.Location = new global::System.Drawing.Point(302, 37);
        this.label3.Margin = new Padding(4, 0, 4, 0);
        this.label3.Name = "label3";
        this.label3.Size = new global::System.Drawing.Size(46, 29);
        this.label3.TabIndex = 88;
        this.label3.Text = "[متن پیامک:]";
        this.label3.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtPardakhtEnteghal_Message
        // 
        this.txtPardakhtEnteghal_Message.Enabled = false;
        this.txtPardakhtEnteghal_Message.Location = new global::System.Drawing.Point(76, 20);
        this.txtPardakhtEnteghal_Message.Margin = new Padding(4, 3, 4, 3);
        this.txtPardakhtEnteghal_Message.Multiline = true;
        this.txtPardakhtEnteghal_Message.Name = "txtPardakhtEnteghal_Message";
        this.txtPardakhtEnteghal_Message.ReadOnly = true;
        this.txtPardakhtEnteghal_Message.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
        this.txtPardakhtEnteghal_Message.Size = new global::System.Drawing.Size(221, 84);
        this.txtPardakhtEnteghal_Message.TabIndex = 81;
        this.txtPardakhtEnteghal_Message.TabStop = false;
        // 
        // chbEditPardakhtEnteghal
        // 
        this.chbEditPardakhtEnteghal.Location = new global::System.Drawing.Point(0, 62);
        this.chbEditPardakhtEnteghal.Margin = new Padding(4, 3, 4, 3);
        this.chbEditPardakhtEnteghal.Name = "chbEditPardakhtEnteghal";
        this.chbEditPardakhtEnteghal.Size = new global::System.Drawing.Size(69, 21);
        this.chbEditPardakhtEnteghal.TabIndex = 79;
        this.chbEditPardakhtEnteghal.Text = "[ویرایش]";
        this.chbEditPardakhtEnteghal.UseVisualStyleBackColor = true;
        // 
        // chbAddPardakhtEnteghal
        // 
        this.chbAddPardakhtEnteghal.Location = new global::System.Drawing.Point(-1, 35);
        this.chbAddPardakhtEnteghal.Margin = new Padding(4, 3, 4, 3);
        this.chbAddPardakhtEnteghal.Name = "chbAddPardakhtEnteghal";
        this.chbAddPardakhtEnteghal.Size = new global::System.Drawing.Size(70, 21);
        this.chbAddPardakhtEnteghal.TabIndex = 78;
        this.chbAddPardakhtEnteghal.Text = "[صدور]";
        this.chbAddPardakhtEnteghal.UseVisualStyleBackColor = true;
        // 
        // groupBox5
        // 
        this.groupBox5.Controls.Add(this.btnProductOrderPoint);
        this.groupBox5.Controls.Add(this.txtProductOrderPoint);
        this.groupBox5.Controls.Add(this.chbProductOrderPoint);
        this.groupBox5.Location = new global::System.Drawing.Point(633, 155);
        this.groupBox5.Margin = new Padding(4, 3, 4, 3);
        this.groupBox5.Name = "groupBox5";
        this.groupBox5.Padding = new Padding(4, 3, 4, 3);
        this.groupBox5.Size = new global::System.Drawing.Size(349, 146);
        this.groupBox5.TabIndex = 105;
        this.groupBox5.TabStop = false;
        this.groupBox5.Text = "[الگوی کالای زیرنقطه سفارش]";
        // 
        // btnProductOrderPoint
        // 
        this.btnProductOrderPoint.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
        this.btnProductOrderPoint.Location = new global::System.Drawing.Point(8, 109);
        this.btnProductOrderPoint.Margin = new Padding(4, 3, 4, 3);
        this.btnProductOrderPoint.Name = "btnProductOrderPoint";
        this.btnProductOrderPoint.Size = new global::System.Drawing.Size(88, 21);
        this.btnProductOrderPoint.TabIndex = 101;
        this.btnProductOrderPoint.Text = "[ویرایش الگو]";
        this.btnProductOrderPoint.UseVisualStyleBackColor = true;
        this.btnProductOrderPoint.Click += new global::System.EventHandler(this.btnProductOrderPoint_Click);
        // 
        // txtProductOrderPoint
        // 
        this.txtProductOrderPoint.Enabled = false;
        this.txtProductOrderPoint.Location = new global::System.Drawing.Point(8, 19);
        this.txtProductOrderPoint.Margin = new Padding(4, 3, 4, 3);
        this.txtProductOrderPoint.Multiline = true;
        this.txtProductOrderPoint.Name = "txtProductOrderPoint";
        this.txtProductOrderPoint.ReadOnly = true;
        this.txtProductOrderPoint.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
        this.txtProductOrderPoint.Size = new global::System.Drawing.Size(244, 84);
        this.txtProductOrderPoint.TabIndex = 81;
        this.txtProductOrderPoint.TabStop = false;
        // 
        // chbProductOrderPoint
        // 
        this.chbProductOrderPoint.AutoSize = true;
        this.chbProductOrderPoint.Location = new global::System.Drawing.Point(260, 22);
        this.chbProductOrderPoint.Margin = new Padding(4, 3, 4, 3);
        this.chbProductOrderPoint.Name = "chbProductOrderPoint";
        this.chbProductOrderPoint.Size = new global::System.Drawing.Size(86, 17);
        this.chbProductOrderPoint.TabIndex = 79;
        this.chbProductOrderPoint.Text = "[متن پیامک:]";
        this.chbProductOrderPoint.UseVisualStyleBackColor = true;
        // 
        // groupBox43
        // 
        this.groupBox43.Controls.Add(this.btnProductNegativeAmount);
        this.groupBox43.Controls.Add(this.txtProductNegativeAmount);
        this.groupBox43.Controls.Add(this.chbProductNegativeAmount);
        this.groupBox43.Location = new global::System.Drawing.Point(276, 155);
        this.groupBox43.Margin = new Padding(4, 3, 4, 3);
        this.groupBox43.Name = "groupBox43";
        this.groupBox43.Padding = new Padding(4, 3, 4, 3);
        this.groupBox43.Size = new global::System.Drawing.Size(349, 146);
        this.groupBox43.TabIndex = 106;
        this.groupBox43.TabStop = false;
        this.groupBox43.Text = "[الگوی کالای موجودی منفی]";
        // 
        // btnProductNegativeAmount
        // 
        this.btnProductNegativeAmount.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
        this.btnProductNegativeAmount.Location = new global::System.Drawing.Point(7, 112);
        this.btnProductNegativeAmount.Margin = new Padding(4, 3, 4, 3);
        this.btnProductNegativeAmount.Name = "btnProductNegativeAmount";
        this.btnProductNegativeAmount.Size = new global::System.Drawing.Size(88, 21);
        this.btnProductNegativeAmount.TabIndex = 101;
        this.btnProductNegativeAmount.Text = "[ویرایش الگو]";
        this.btnProductNegativeAmount.UseVisualStyleBackColor = true;
        this.btnProductNegativeAmount.Click += new global::System.EventHandler(this.btnProductNegativeAmount_Click);
        // 
        // txtProductNegativeAmount
        // 
        this.txtProductNegativeAmount.Enabled = false;
        this.txtProductNegativeAmount.Location = new global::System.Drawing.Point(7, 22);
        this.txtProductNegativeAmount.Margin = new Padding(4, 3, 4, 3);
        this.txtProductNegativeAmount.Multiline = true;
        this.txtProductNegativeAmount.Name = "txtProductNegativeAmount";
        this.txtProductNegativeAmount.ReadOnly = true;
        this.txtProductNegativeAmount.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
        this.txtProductNegativeAmount.Size = new global::System.Drawing.Size(244, 84);
        this.txtProductNegativeAmount.TabIndex = 81;
        this.txtProductNegativeAmount.TabStop = false;
        // 
        // chbProductNegativeAmount
        // 
        this.chbProductNegativeAmount.AutoSize = true;
        this.chbProductNegativeAmount.Location = new global::System.Drawing.Point(259, 25);
        this.chbProductNegativeAmount.Margin = new Padding(4, 3, 4, 3);
        this.chbProductNegativeAmount.Name = "chbProductNegativeAmount";
        this.chbProductNegativeAmount.Size = new global::System.Drawing.Size(86, 17);
        this.chbProductNegativeAmount.TabIndex = 79;
        this.chbProductNegativeAmount.Text = "[متن پیامک:]";
        this.chbProductNegativeAmount.UseVisualStyleBackColor = true;
        // 
        // groupBox44
        // 
        this.groupBox44.Controls.Add(this.btnProductZiroAmount);
        this.groupBox44.Controls.Add(this.txtProductZiroAmount);
        this.groupBox44.Controls.Add(this.chbProductZiroAmount);
        this.groupBox44.Location = new global::System.Drawing.Point(633, 307);
        this.groupBox44.Margin = new Padding(4, 3, 4, 3);
        this.groupBox44.Name = "groupBox44";
        this.groupBox44.Padding = new Padding(4, 3, 4, 3);
        this.groupBox44.Size = new global::System.Drawing.Size(349, 146);
        this.groupBox44.TabIndex = 107;
        this.groupBox44.TabStop = false;
        this.groupBox44.Text = "[الگوی کالای فاقد موجودی]";
        // 
        // btnProductZiroAmount
        // 
        this.btnProductZiroAmount.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
        this.btnProductZiroAmount.Location = new global::System.Drawing.Point(8, 110);
        this.btnProductZiroAmount.Margin = new Padding(4, 3, 4, 3);
        this.btnProductZiroAmount.Name = "btnProductZiroAmount";
        this.btnProductZiroAmount.Size = new global::System.Drawing.Size(88, 21);
        this.btnProductZiroAmount.TabIndex = 101;
        this.btnProductZiroAmount.Text = "[ویرایش الگو]";
        this.btnProductZiroAmount.UseVisualStyleBackColor = true;
        this.btnProductZiroAmount.Click += new global::System.EventHandler(this.btnProductZiroAmount_Click);
        // 
        // txtProductZiroAmount
        // 
        this.txtProductZiroAmount.Enabled = false;
        this.txtProductZiroAmount.Location = new global::System.Drawing.Point(8, 20);
        this.txtProductZiroAmount.Margin = new Padding(4, 3, 4, 3);
        this.txtProductZiroAmount.Multiline = true;
        this.txtProductZiroAmount.Name = "txtProductZiroAmount";
        this.txtProductZiroAmount.ReadOnly = true;
        this.txtProductZiroAmount.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
        this.txtProductZiroAmount.Size = new global::System.Drawing.Size(244, 84);
        this.txtProductZiroAmount.TabIndex = 81;
        this.txtProductZiroAmount.TabStop = false;
        // 
        // chbProductZiroAmount
        // 
        this.chbProductZiroAmount.AutoSize = true;
        this.chbProductZiroAmount.Location = new global::System.Drawing.Point(260, 23);
        this.chbProductZiroAmount.Margin = new Padding(4, 3, 4, 3);
        this.chbProductZiroAmount.Name = "chbProductZiroAmount";
        this.chbProductZiroAmount.Size = new global::System.Drawing.Size(86, 17);
        this.chbProductZiroAmount.TabIndex = 79;
        this.chbProductZiroAmount.Text = "[متن پیامک:]";
        this.chbProductZiroAmount.UseVisualStyleBackColor = true;
        // 
        // btnSaveSetting
        // 
        this.btnSaveSetting.Dock = global::System.Windows.Forms.DockStyle.Bottom;
        this.btnSaveSetting.Location = new global::System.Drawing.Point(0, 562);
        this.btnSaveSetting.Margin = new Padding(4, 3, 4, 3);
        this.btnSaveSetting.Name = "btnSaveSetting";
        this.btnSaveSetting.Size = new global::System.Drawing.Size(1028, 40);
        this.btnSaveSetting.TabIndex = 1;
        this.btnSaveSetting.Text = "[ذخیره تنظیمات]";
        this.btnSaveSetting.UseVisualStyleBackColor = true;
        this.btnSaveSetting.Click += new global::System.EventHandler(this.btnSaveSetting_Click);
        // 
        // FrmSettings
        // 
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(7.0F, 13.0F);
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new global::System.Drawing.Size(1028, 602);
        this.Controls.Add(this.btnSaveSetting);
        this.Controls.Add(this.TCSettings);
        this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Margin = new Padding(5, 3, 5, 3);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FrmSettings";
        this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "[تنظیمات]";
        this.Load += new global::System.EventHandler(this.FRMSettings_Load);
        this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.FRMSettings_KeyDown);
        ((global::System.ComponentModel.ISupportInitialize)(this.DGCustomerMotafareghe)).EndInit();
        this.Panel8.ResumeLayout(false);
        this.Panel8.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.NumericUpDown1)).EndInit();
        this.Panel9.ResumeLayout(false);
        this.Panel9.PerformLayout();
        this.TPSell_.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(this.OrderBarcodeBindingSource)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.txtStartIndex)).EndInit();
        this.Panel10.ResumeLayout(false);
        this.Restaurant_GroupBox.ResumeLayout(false);
        this.Restaurant_GroupBox.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.PriceLevelBindingSource)).EndInit();
        this.TPSell2.ResumeLayout(false);
        this.panel16.ResumeLayout(false);
        this.panel15.ResumeLayout(false);
        this.PNL_ReceptionDefault.ResumeLayout(false);
        this.PNL_ReceptionDefault.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTTasviyeYad)).EndInit();
        this.PNLTasviye.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTTasviyeDay)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.Sell_OrderSellDefaultQT)).EndInit();
        this.panel14.ResumeLayout(false);
        this.TPSell1.ResumeLayout(false);
        this.GroupBox17.ResumeLayout(false);
        this.PNLFactorAddHazine.ResumeLayout(false);
        this.PNLFactorAddHazine.PerformLayout();
        this.PNLFactorKasreRial.ResumeLayout(false);
        this.PNLFactorKasreRial.PerformLayout();
        this.GroupBox8.ResumeLayout(false);
        this.GroupBox8.PerformLayout();
        this.PShowKholaseGardeshCustomer.ResumeLayout(false);
        this.PShowKholaseGardeshCustomer.PerformLayout();
        this.GroupBox7.ResumeLayout(false);
        this.GroupBox7.PerformLayout();
        this.PSegestSellPrice.ResumeLayout(false);
        this.PSegestSellPrice.PerformLayout();
        this.TPDigitalScal.ResumeLayout(false);
        this.pnlScaleEnable.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(this.priceTypeBindingSource)).EndInit();
        this.TPBarcode.ResumeLayout(false);
        this.PNLVazni.ResumeLayout(false);
        this.Panel11.ResumeLayout(false);
        this.Panel11.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTMablaghT_Sell)).EndInit();
        this.PNLBarcodeT3.ResumeLayout(false);
        this.PNLBarcodeT3.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTMablaghT3)).EndInit();
        this.PNLBarcodeT2.ResumeLayout(false);
        this.PNLBarcodeT2.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTMablaghT2)).EndInit();
        this.PNLBarcodeT1.ResumeLayout(false);
        this.PNLBarcodeT1.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTMablaghT1)).EndInit();
        this.PNLBarcode3.ResumeLayout(false);
        this.PNLBarcode3.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTVahed3)).EndInit();
        this.PNLBarcode2.ResumeLayout(false);
        this.PNLBarcode2.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTVahed2)).EndInit();
        this.PNLBarcode1.ResumeLayout(false);
        this.PNLBarcode1.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTVahed1)).EndInit();
        this.GroupBox14.ResumeLayout(false);
        this.PNL_BarcodeEnableNew.ResumeLayout(false);
        this.PNL_BarcodeEnableNew.PerformLayout();
        this.TPProducts.ResumeLayout(false);
        this.groupBox28.ResumeLayout(false);
        this.groupBox28.PerformLayout();
        this.groupBox29.ResumeLayout(false);
        this.groupBox29.PerformLayout();
        this.TPProductsTech.ResumeLayout(false);
        this.TPProductsTech.PerformLayout();
        this.PNLProductsFullScreen.ResumeLayout(false);
        this.PNLProductsFullScreen.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.ProductsMainH)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.ProductsMainW)).EndInit();
        this.TPPayamakSarresid.ResumeLayout(false);
        this.GroupBox10.ResumeLayout(false);
        this.GroupBox10.PerformLayout();
        this.Panel3.ResumeLayout(false);
        this.Panel3.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TXTPayamak_Check_Count)).EndInit();
        this.Panel4.ResumeLayout(false);
        this.Panel4.PerformLayout();
        this.Panel5.ResumeLayout(false);
        this.Panel5.PerformLayout();
        this.Panel6.ResumeLayout(false);
        this.Panel6.PerformLayout();
        this.Panel7.ResumeLayout(false);
        this.Panel7.PerformLayout();
        this.TPPayamak.ResumeLayout(false);
        this.TPPayamak.PerformLayout();
        this.PNLPayamak_Sell.ResumeLayout(false);
        this.groupBox41.ResumeLayout(false);
        this.groupBox41.PerformLayout();
        this.groupBox40.ResumeLayout(false);
        this.groupBox40.PerformLayout();
        this.groupBox39.ResumeLayout(false);
        this.groupBox39.PerformLayout();
        this.GroupBox13.ResumeLayout(false);
        this.GroupBox13.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.NUHDore)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.NUMSaat)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.NUHSaat)).EndInit();
        this.groupBox37.ResumeLayout(false);
        this.groupBox37.PerformLayout();
        this.groupBox38.ResumeLayout(false);
        this.groupBox38.PerformLayout();
        this.TPLottery.ResumeLayout(false);
        this.PNLLottery.ResumeLayout(false);
        this.PNLLottery.PerformLayout();
        this.TPNPACC_Save.ResumeLayout(false);
        this.PNLNPACCEnable.ResumeLayout(false);
        this.PNLNPACCEnable.PerformLayout();
        this.PNLCBNPACCSen2Server.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(this.NUD_IXRIVAN_Gardesh)).EndInit();
        this.TPResid.ResumeLayout(false);
        this.TPResid.PerformLayout();
        this.TPSanad.ResumeLayout(false);
        this.TPSanad.PerformLayout();
        this.GroupBox18.ResumeLayout(false);
        this.GroupBox18.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.NDTafsil)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.NDMoein)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.NDKol)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.NDGroupHesab)).EndInit();
        this.TPKardex.ResumeLayout(false);
        this.groupBox26.ResumeLayout(false);
        this.GroupBox11.ResumeLayout(false);
        this.TCCheckBediheTalab.ResumeLayout(false);
        this.TCCheckBediheTalab.PerformLayout();
        this.PNLCheckBediheTalab.ResumeLayout(false);
        this.PNLCheckBediheTalab.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.CheckBedehiTalabCount)).EndInit();
        this.TPCheckPrint.ResumeLayout(false);
        this.Panel2.ResumeLayout(false);
        this.Panel2.PerformLayout();
        this.TPBackup.ResumeLayout(false);
        this.TPBackup.PerformLayout();
        this.PNLAutoBackup.ResumeLayout(false);
        this.PNLAutoBackup.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.TPBackup_BackupTimeBetween)).EndInit();
        this.TPPrint.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(this.TPPrintReceptionCountPrint)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.TPPrintOrderSellCountPrint)).EndInit();
        this.Panel1.ResumeLayout(false);
        this.Panel1.PerformLayout();
        this.PNLPrintAskWouldYouLikeToPrint.ResumeLayout(false);
        this.TPCustomers2.ResumeLayout(false);
        this.panel27.ResumeLayout(false);
        this.panel27.PerformLayout();
        this.panel26.ResumeLayout(false);
        this.panel26.PerformLayout();
        this.panel25.ResumeLayout(false);
        this.panel25.PerformLayout();
        this.groupBox34.ResumeLayout(false);
        this.panel24.ResumeLayout(false);
        this.panel24.PerformLayout();
        this.panel23.ResumeLayout(false);
        this.panel23.PerformLayout();
        this.panel22.ResumeLayout(false);
        this.panel22.PerformLayout();
        this.panel21.ResumeLayout(false);
        this.panel21.PerformLayout();
        this.panel20.ResumeLayout(false);
        this.panel20.PerformLayout();
        this.panel19.ResumeLayout(false);
        this.panel19.PerformLayout();
        this.GroupBox16.ResumeLayout(false);
        this.GroupBox16.PerformLayout();
        this.GroupBox15.ResumeLayout(false);
        this.GroupBox15.PerformLayout();
        this.TPCustomers.ResumeLayout(false);
        this.GroupBox9.ResumeLayout(false);
        this.GroupBox9.PerformLayout();
        this.groupBox27.ResumeLayout(false);
        this.groupBox27.PerformLayout();
        this.PNLCustomersFullScreen.ResumeLayout(false);
        this.PNLCustomersFullScreen.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.CustomersMainH)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.CustomersMainW)).EndInit();
        this.TPMalyYear.ResumeLayout(false);
        this.GroupBox6.ResumeLayout(false);
        this.GroupBox6.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.PIC)).EndInit();
        this.TPFont.ResumeLayout(false);
        this.GroupBox1.ResumeLayout(false);
        this.GroupBox2.ResumeLayout(false);
        this.TCSettings.ResumeLayout(false);
        this.TPAutoSanad.ResumeLayout(false);
        this.Panel12.ResumeLayout(false);
        this.groupBox31.ResumeLayout(false);
        this.GroupBox25.ResumeLayout(false);
        this.GroupBox20.ResumeLayout(false);
        this.GroupBox24.ResumeLayout(false);
        this.GroupBox12.ResumeLayout(false);
        this.GroupBox19.ResumeLayout(false);
        this.groupBox30.ResumeLayout(false);
        this.TPAutoDescription.ResumeLayout(false);
        this.Panel13.ResumeLayout(false);
        this.GroupBox23.ResumeLayout(false);
        this.GroupBox23.PerformLayout();
        this.GroupBox22.ResumeLayout(false);
        this.GroupBox22.PerformLayout();
        this.GroupBox21.ResumeLayout(false);
        this.GroupBox21.PerformLayout();
        this.TPSell3.ResumeLayout(false);
        this.groupBox42.ResumeLayout(false);
        this.groupBox36.ResumeLayout(false);
        this.groupBox36.PerformLayout();
        this.groupBox35.ResumeLayout(false);
        this.groupBox33.ResumeLayout(false);
        this.panel29.ResumeLayout(false);
        this.panel29.PerformLayout();
        this.panel18.ResumeLayout(false);
        this.panel18.PerformLayout();
        this.panel17.ResumeLayout(false);
        this.panel17.PerformLayout();
        this.groupBox32.ResumeLayout(false);
        this.TP_CRM.ResumeLayout(false);
        this.TP_CRM.PerformLayout();
        this.tabPage1.ResumeLayout(false);
        this.tabPage1.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.currencyBindingSource)).EndInit();
        this.tabPage3.ResumeLayout(false);
        this.grpTax13.ResumeLayout(false);
        this.grpTax13.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.nudTaxApiBillBranckNumber)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(this.TaxBillTypeBindingSource)).EndInit();
        this.grpTax1.ResumeLayout(false);
        this.grpTax1.PerformLayout();
        this.grpTax2.ResumeLayout(false);
        this.grpTax2.PerformLayout();
        this.tabPage2.ResumeLayout(false);
        this.tabPage2.PerformLayout();
        this.tabPage4.ResumeLayout(false);
        this.tabPage4.PerformLayout();
        this.panel28.ResumeLayout(false);
        this.panel28.PerformLayout();
        this.tabPage5.ResumeLayout(false);
        this.tabPage5.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.txtAghatMNumberOfPenaltyDays)).EndInit();
        this.tabPage6.ResumeLayout(false);
        this.tabPage6.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).EndInit();
        this.tabPage7.ResumeLayout(false);
        this.tabPage7.PerformLayout();
        ((global::System.ComponentModel.ISupportInitialize)(this.txtResidDateCount)).EndInit();
        this.tabPage8.ResumeLayout(false);
        this.flowLayoutPanel1.ResumeLayout(false);
        this.groupBox4.ResumeLayout(false);
        this.groupBox4.PerformLayout();
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.groupBox5.ResumeLayout(false);
        this.groupBox5.PerformLayout();
        this.groupBox43.ResumeLayout(false);
        this.groupBox43.PerformLayout();
        this.groupBox44.ResumeLayout(false);
        this.groupBox44.PerformLayout();
        this.ResumeLayout(false);
    }
    }
}
