/*
 * Builds the contract window's controls in code. InitializeComponent creates every control, starts
 * batch initialisation and suspends layout, then fills the main panel with the tab control, the
 * accept and cancel buttons and the total labels. The recruitment tab is laid out through three
 * helpers that compute positions from a row index. The remaining properties are set by the three
 * later parts.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.CurrencyTextBox;
using DotNetBar = DevComponents.DotNetBar;
using CheckBoxX = DevComponents.DotNetBar.Controls.CheckBoxX;

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// The first part of the contract window's layout, which no piece held (written for this build; the other three
    /// parts, InitializeComponentPart2 to 4, set the controls' properties): it creates the controls, puts the four
    /// tabs (general, salary, recruitment, additions and deductions) in the tab control, the buttons and sums under
    /// it, and lays out the recruitment tab (bank, account kind, part, service state, kind of recruitment, place,
    /// job, account and IBAN numbers, insurance and tax), whose controls no part places.
    /// </summary>
    public partial class FrmGharardad
    {
        /// <summary>
        /// The later parts run last, so any property they set overrides the value given here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panelEx1 = new DotNetBar.PanelEx();
            BtnCancel = new DotNetBar.ButtonX();
            BtnAccept = new DotNetBar.ButtonX();
            tabControl1 = new DotNetBar.TabControl();
            tabControlPanel1 = new DotNetBar.TabControlPanel();
            tabItem1 = new DotNetBar.TabItem();
            tabControlPanel2 = new DotNetBar.TabControlPanel();
            LblPriceAbsent = new DotNetBar.LabelX();
            LblPriceNobatkari1 = new DotNetBar.LabelX();
            LblPriceNight = new DotNetBar.LabelX();
            LblPriceHoliday = new DotNetBar.LabelX();
            LblPriceLeave = new DotNetBar.LabelX();
            LblPriceOverTime = new DotNetBar.LabelX();
            LblPriceLowTime = new DotNetBar.LabelX();
            tabItem2 = new DotNetBar.TabItem();
            tabControlPanel3 = new DotNetBar.TabControlPanel();
            BtnDelPlace = new DotNetBar.ButtonX();
            BtnDelRecruitmentType = new DotNetBar.ButtonX();
            BtnDelRecruitmentST = new DotNetBar.ButtonX();
            BtnDelPart = new DotNetBar.ButtonX();
            BtnDelBank = new DotNetBar.ButtonX();
            BtnMorePlace = new DotNetBar.ButtonX();
            CmbPlace = new DotNetBar.Controls.ComboBoxEx();
            labelX39 = new DotNetBar.LabelX();
            BtnMoreRecruitmentType = new DotNetBar.ButtonX();
            CmbRecruitmentType = new DotNetBar.Controls.ComboBoxEx();
            labelX38 = new DotNetBar.LabelX();
            labelX36 = new DotNetBar.LabelX();
            BtnMoreRecruitmentST = new DotNetBar.ButtonX();
            CmbRecruitmentST = new DotNetBar.Controls.ComboBoxEx();
            BtnMorePart = new DotNetBar.ButtonX();
            CmbPart = new DotNetBar.Controls.ComboBoxEx();
            labelX35 = new DotNetBar.LabelX();
            labelX32 = new DotNetBar.LabelX();
            BtnMorebank = new DotNetBar.ButtonX();
            CmbBank = new DotNetBar.Controls.ComboBoxEx();
            labelX21 = new DotNetBar.LabelX();
            tabItem3 = new DotNetBar.TabItem();
            labelX31 = new DotNetBar.LabelX();
            labelX40 = new DotNetBar.LabelX();
            NumberCountChild = new NumericUpDown();
            labelX6 = new DotNetBar.LabelX();
            labelX20 = new DotNetBar.LabelX();
            CmbSalaryType = new DotNetBar.Controls.ComboBoxEx();
            labelX4 = new DotNetBar.LabelX();
            labelX19 = new DotNetBar.LabelX();
            numberCod = new NumericUpDown();
            BtnmoreCompany = new DotNetBar.ButtonX();
            lblname = new DotNetBar.LabelX();
            BtnMoreP = new DotNetBar.ButtonX();
            TxtcodePerson = new DotNetBar.Controls.TextBoxX();
            BTNMore = new DotNetBar.ButtonX();
            TxtEndDate = new DateBoxFa();
            TXTStartDate = new DateBoxFa();
            labelX8 = new DotNetBar.LabelX();
            labelX10 = new DotNetBar.LabelX();
            CmbShift = new DotNetBar.Controls.ComboBoxEx();
            CmbCompany = new DotNetBar.Controls.ComboBoxEx();
            TXTDateRegister = new DateBoxFa();
            labelX7 = new DotNetBar.LabelX();
            TxtDesc = new DotNetBar.Controls.TextBoxX();
            TxtPeyvast = new DotNetBar.Controls.TextBoxX();
            labelX1 = new DotNetBar.LabelX();
            labelX2 = new DotNetBar.LabelX();
            labelX3 = new DotNetBar.LabelX();
            labelX5 = new DotNetBar.LabelX();
            labelX11 = new DotNetBar.LabelX();
            labelX12 = new DotNetBar.LabelX();
            BtnDelBankType = new DotNetBar.ButtonX();
            BtnMorebankType = new DotNetBar.ButtonX();
            CmbMariage = new DotNetBar.Controls.ComboBoxEx();
            CmbMarried = new DevComponents.Editors.ComboItem();
            CmbSingle = new DevComponents.Editors.ComboItem();
            CmbBankType = new DotNetBar.Controls.ComboBoxEx();
            tabControlPanel4 = new DotNetBar.TabControlPanel();
            LblMandeh = new DotNetBar.LabelX();
            labelX13 = new DotNetBar.LabelX();
            LblSumkosor = new DotNetBar.LabelX();
            BTNADDMazaya = new DotNetBar.ButtonX();
            labelX14 = new DotNetBar.LabelX();
            BTNDelete = new DotNetBar.ButtonX();
            LblSumMazaya = new DotNetBar.LabelX();
            BTNAddKosorat = new DotNetBar.ButtonX();
            labelX15 = new DotNetBar.LabelX();
            BTNEdit = new DotNetBar.ButtonX();
            tabItem4 = new DotNetBar.TabItem();
            TxtPriceLowTime = new TextBoxFa();
            TxtPriceLeave = new TextBoxFa();
            TxtPriceNobatkari1 = new TextBoxFa();
            TxtPriceOverTime = new TextBoxFa();
            TxtPriceAbsent = new TextBoxFa();
            TxtPriceHoliday = new TextBoxFa();
            TxtPriceNight = new TextBoxFa();
            TxtSalary = new TextBoxFa();
            TxtLeavHoures = new NumericUpDown();
            TxtLeavMinutes = new NumericUpDown();
            DGrid = new DataGridView();
            DGGharardadID = new DataGridViewTextBoxColumn();
            DGHesabID = new DataGridViewTextBoxColumn();
            DGName = new DataGridViewTextBoxColumn();
            DGCredit = new DataGridViewTextBoxColumn();
            DGDebit = new DataGridViewTextBoxColumn();
            labelX17 = new DotNetBar.LabelX();
            TxtLeaveSaved = new NumericUpDown();
            ChbMaskan = new CheckBoxX();
            chBxKLhoarBar = new CheckBoxX();
            chBxChild = new CheckBoxX();
            labelX16 = new DotNetBar.LabelX();
            cmbGroupSanavat = new DotNetBar.Controls.ComboBoxEx();
            labelX18 = new DotNetBar.LabelX();
            BtnAddGroupSanavat = new DotNetBar.ButtonX();
            LblSumHoghMazaya = new DotNetBar.LabelX();
            labelX29 = new DotNetBar.LabelX();
            BtnDelGroupSanavat = new DotNetBar.ButtonX();
            ChbHaghTaahol = new CheckBoxX();
            LblSumMazayaKosorat = new DotNetBar.LabelX();
            LblSumHogh = new DotNetBar.LabelX();
            labelX42 = new DotNetBar.LabelX();
            labelX37 = new DotNetBar.LabelX();
            btnCalOverLowTime = new DotNetBar.ButtonX();
            btnKosoratFormula = new DotNetBar.ButtonX();
            LblDescFormula = new DotNetBar.LabelX();
            groupPanelTaradod = new DotNetBar.Controls.GroupPanel();
            txtUnemployment = new DotNetBar.Controls.TextBoxX();
            txtInsured = new DotNetBar.Controls.TextBoxX();
            txtEmployer = new DotNetBar.Controls.TextBoxX();
            labelX45 = new DotNetBar.LabelX();
            labelX43 = new DotNetBar.LabelX();
            labelX41 = new DotNetBar.LabelX();
            rbNotInsurance = new RadioButton();
            rbPayloadCalculations = new RadioButton();
            rbLeastLawLabor = new RadioButton();
            chbxTaxOption = new CheckBoxX();
            TxtSanavat = new TextBoxFa();
            rbNotCheckoutVacation = new RadioButton();
            rbCheckoutVacation = new RadioButton();
            btnUpdateParametersSalary = new Button();
            TxtLeaveDays = new DotNetBar.Controls.TextBoxX();
            CmbGharardadStatus = new DotNetBar.Controls.ComboBoxEx();
            LblPriceTatil = new DotNetBar.LabelX();
            TxtPriceTatil = new TextBoxFa();
            LblPriceLowTime3 = new DotNetBar.LabelX();
            LblPriceOverTime3 = new DotNetBar.LabelX();
            TxtPriceLowTime3 = new TextBoxFa();
            TxtPriceOverTime3 = new TextBoxFa();
            LblPriceLowTime2 = new DotNetBar.LabelX();
            LblPriceOverTime2 = new DotNetBar.LabelX();
            TxtPriceLowTime2 = new TextBoxFa();
            TxtPriceOverTime2 = new TextBoxFa();
            LblPriceMission = new DotNetBar.LabelX();
            TxtPriceMission = new TextBoxFa();
            LblPriceJarime = new DotNetBar.LabelX();
            TxtPriceJarime = new TextBoxFa();
            labelX23 = new DotNetBar.LabelX();
            LblVacation = new DotNetBar.LabelX();
            LblPriceNobatkari3 = new DotNetBar.LabelX();
            TxtPriceNobatkari3 = new TextBoxFa();
            LblPriceNobatkari2 = new DotNetBar.LabelX();
            TxtPriceNobatkari2 = new TextBoxFa();
            TxtBankNo = new DotNetBar.Controls.TextBoxX();
            labelX27 = new DotNetBar.LabelX();
            labelX33 = new DotNetBar.LabelX();
            TxtShabaNo = new DotNetBar.Controls.TextBoxX();
            TxtJob = new DotNetBar.Controls.TextBoxX();
            labelX34 = new DotNetBar.LabelX();
            BtnMoreJob = new DotNetBar.ButtonX();
            BtnDelJob = new DotNetBar.ButtonX();
            labelX22 = new DotNetBar.LabelX();
            ((ISupportInitialize)tabControl1).BeginInit();
            ((ISupportInitialize)TxtLeavHoures).BeginInit();
            ((ISupportInitialize)TxtLeavMinutes).BeginInit();
            ((ISupportInitialize)TxtLeaveSaved).BeginInit();
            ((ISupportInitialize)NumberCountChild).BeginInit();
            ((ISupportInitialize)numberCod).BeginInit();
            ((ISupportInitialize)DGrid).BeginInit();
            SuspendLayout();
            panelEx1.SuspendLayout();
            tabControl1.SuspendLayout();

            // The panels get the window's sizes before their children, so that anchored children keep their places
            // when the panels are docked.
            panelEx1.Size = new Size(752, 577);
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Name = "panelEx1";
            panelEx1.Controls.AddRange(new Control[] { tabControl1, BtnAccept, BtnCancel, LblSumHogh, labelX29,
                LblSumMazayaKosorat, labelX42, LblSumHoghMazaya, labelX37 });
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Location = new Point(12, 12);
            tabControl1.Name = "tabControl1";
            tabControl1.Size = new Size(728, 452);
            tabControl1.Controls.AddRange(new Control[] { tabControlPanel1, tabControlPanel2, tabControlPanel3, tabControlPanel4 });
            tabControl1.Tabs.Add(tabItem1);
            tabControl1.Tabs.Add(tabItem2);
            tabControl1.Tabs.Add(tabItem3);
            tabControl1.Tabs.Add(tabItem4);
            tabControl1.SelectedTabChanged += tabControl1_SelectedTabChanged;
            foreach (var panel in new[] { tabControlPanel2, tabControlPanel3, tabControlPanel4 })
                panel.Dock = DockStyle.Fill;
            tabControlPanel3.Size = new Size(728, 426);
            tabControlPanel3.Name = "tabControlPanel3";
            tabControlPanel3.TabItem = tabItem3;

            // The recruitment tab: a row a choice, its label on the right, its list, its "..." and delete buttons.
            AddRecruitmentRow(0, labelX21, "[بانک]:", CmbBank, BtnMorebank, BtnMorebank_Click, BtnDelBank);
            AddRecruitmentRow(1, labelX32, "[نوع حساب]:", CmbBankType, BtnMorebankType, BtnMorebankType_Click, BtnDelBankType);
            AddRecruitmentRow(2, labelX35, null, CmbPart, BtnMorePart, null, BtnDelPart);
            AddRecruitmentRow(3, labelX36, "[وضعیت خدمت]:", CmbRecruitmentST, BtnMoreRecruitmentST, null, BtnDelRecruitmentST);
            AddRecruitmentRow(4, labelX38, "[نوع استخدام]:", CmbRecruitmentType, BtnMoreRecruitmentType, BtnMoreRecruitmentType_Click, BtnDelRecruitmentType);
            AddRecruitmentRow(5, labelX39, "[محل خدمت]:", CmbPlace, BtnMorePlace, BtnMorePlace_Click, BtnDelPlace);
            AddRecruitmentRow(6, labelX34, "[شغل]:", TxtJob, BtnMoreJob, BtnMoreJob_Click, BtnDelJob);
            BtnDelJob.Click += BtnDelJob_Click;
            AddRecruitmentRow(7, labelX27, "[شماره حساب]:", TxtBankNo, null, null, null);
            AddRecruitmentRow(8, labelX33, "[شماره شبا]:", TxtShabaNo, null, null, null);
            TxtJob.ReadOnly = true;

            groupPanelTaradod.Location = new Point(18, 270);
            groupPanelTaradod.Size = new Size(694, 140);
            groupPanelTaradod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupPanelTaradod.Text = "[بیمه و مالیات]";
            groupPanelTaradod.Name = "groupPanelTaradod";
            tabControlPanel3.Controls.Add(groupPanelTaradod);
            PlaceInsuranceShare(0, labelX41, "[سهم کارفرما]:", txtEmployer);
            PlaceInsuranceShare(1, labelX43, "[سهم بیمه شده]:", txtInsured);
            PlaceInsuranceShare(2, labelX45, "[سهم بیکاری]:", txtUnemployment);
            PlaceOption(0, rbNotInsurance, "[بدون بیمه]");
            PlaceOption(1, rbLeastLawLabor, "[حداقل قانون کار]");
            PlaceOption(2, rbPayloadCalculations, "[محاسبه بر اساس حقوق]");
            PlaceOption(3, chbxTaxOption, "[مالیات]");
            CmbMarried.Text = "[متاهل]";
            CmbSingle.Text = "[مجرد]";

            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
        }

        private void AddRecruitmentRow(int row, DotNetBar.LabelX label, string text, Control input, DotNetBar.ButtonX more,
            System.EventHandler moreClick, DotNetBar.ButtonX delete)
        {
            // Rows are 29 px apart from a 7 px margin, so row 8 (IBAN) sits at y 239, above the
            // insurance group at y 270.
            int y = 7 + row * 29;
            label.Location = new Point(610, y);
            label.Size = new Size(102, 21);
            label.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            if (text != null) label.Text = text;
            input.Location = new Point(74, y);
            input.Size = new Size(534, 21);
            input.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Only inputs derived from ComboBox get a fixed list bound by Name and Id, so TxtJob
            // keeps its text box behaviour.
            if (input is ComboBox combo)
            {
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.DisplayMember = "Name";
                combo.ValueMember = "Id";
            }
            tabControlPanel3.Controls.AddRange(new Control[] { label, input });
            // Account and IBAN rows pass no buttons and stop here. Whenever more is given, delete
            // must not be null.
            if (more == null) return;
            more.Location = new Point(46, y);
            more.Size = new Size(23, 21);
            more.Text = "...";
            // Rows passing a null handler get a "..." button with no click wired here.
            if (moreClick != null) more.Click += moreClick;
            delete.Location = new Point(18, y);
            delete.Size = new Size(23, 21);
            tabControlPanel3.Controls.AddRange(new Control[] { more, delete });
        }

        private void PlaceInsuranceShare(int row, DotNetBar.LabelX label, string text, DotNetBar.Controls.TextBoxX box)
        {
            // Shares are 27 px apart, so row 2 (unemployment) is at y 62.
            label.Location = new Point(560, 8 + row * 27);
            label.Size = new Size(120, 21);
            label.Text = text;
            box.Location = new Point(400, 8 + row * 27);
            box.Size = new Size(156, 21);
            groupPanelTaradod.Controls.AddRange(new Control[] { label, box });
        }

        private void PlaceOption(int row, Control option, string text)
        {
            // Options sit in a column left of the shares. The tax check box, row 3, lands at y 89.
            option.Location = new Point(150, 8 + row * 27);
            option.Size = new Size(220, 21);
            option.Text = text;
            option.RightToLeft = RightToLeft.Yes;
            groupPanelTaradod.Controls.Add(option);
        }
    }
}
