/*
 * Loads lookup lists for a GharardadNew record into this form's controls, on a background task
 * that hands off to the UI thread. The form's Load event cancels any earlier load, creates a fresh
 * CancellationTokenSource and starts LoadDataAsync under a Waiter. LoadDataAsync queries companies
 * and then marshals the rest onto the UI thread with BeginInvoke. On that thread it registers
 * controls in objsCanEmpty, binds each combo box in a fixed order and applies the selected user's
 * permission flags. It ends by setting tooltips and calling FillFormAsync. Visible texts go
 * through trDictionary, whose bracketed keys fall back to the literal Persian text when no
 * translation entry exists.
 */
using JallaLio;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.User;
using DotNetBar = DevComponents.DotNetBar;
using CheckBoxX = DevComponents.DotNetBar.Controls.CheckBoxX;

namespace TimeAttendanceUI.Forms.Gharardads
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    public partial class FrmGharardad : FormCustom.FormExtention
    {
        #region Fields

        private Font _font;
        /// <summary>
        /// The record being shown. The first constructor reads its ID to choose the window title.
        /// </summary>
        private GharardadNew _clsGharardad;
        private Person _clsPerson;
        private decimal _sumkosor;
        private decimal _sumMazaya;
        private List<Company> _listData;
        private SortableBindingList<Company> _listForDisplay;
        /// <summary>
        /// Owns cancellation for the current load. The Load handler cancels it and replaces it, so
        /// only the newest load keeps a live token.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _changeToken;
        /// <summary>
        /// Combined with the base flag in IsDisposed, which async continuations check before
        /// touching controls.
        /// </summary>
        private bool _isDisposed;

        private IContainer components;
        private DotNetBar.PanelEx panelEx1;
        private DotNetBar.ButtonX BtnCancel;
        private DotNetBar.ButtonX BtnAccept;
        private DotNetBar.TabControl tabControl1;
        private DotNetBar.TabControlPanel tabControlPanel1;
        private DotNetBar.TabItem tabItem1;
        private DotNetBar.TabControlPanel tabControlPanel2;
        private DotNetBar.LabelX LblPriceAbsent;
        private DotNetBar.LabelX LblPriceNobatkari1;
        private DotNetBar.LabelX LblPriceNight;
        private DotNetBar.LabelX LblPriceHoliday;
        private DotNetBar.LabelX LblPriceLeave;
        private DotNetBar.LabelX LblPriceOverTime;
        private DotNetBar.LabelX LblPriceLowTime;
        private DotNetBar.TabItem tabItem2;
        private DotNetBar.TabControlPanel tabControlPanel3;
        internal DotNetBar.ButtonX BtnDelPlace;
        internal DotNetBar.ButtonX BtnDelRecruitmentType;
        internal DotNetBar.ButtonX BtnDelRecruitmentST;
        internal DotNetBar.ButtonX BtnDelPart;
        internal DotNetBar.ButtonX BtnDelBank;
        internal DotNetBar.ButtonX BtnMorePlace;
        private DotNetBar.Controls.ComboBoxEx CmbPlace;
        private DotNetBar.LabelX labelX39;
        internal DotNetBar.ButtonX BtnMoreRecruitmentType;
        private DotNetBar.Controls.ComboBoxEx CmbRecruitmentType;
        private DotNetBar.LabelX labelX38;
        private DotNetBar.LabelX labelX36;
        internal DotNetBar.ButtonX BtnMoreRecruitmentST;
        private DotNetBar.Controls.ComboBoxEx CmbRecruitmentST;
        internal DotNetBar.ButtonX BtnMorePart;
        private DotNetBar.Controls.ComboBoxEx CmbPart;
        private DotNetBar.LabelX labelX35;
        private DotNetBar.LabelX labelX32;
        internal DotNetBar.ButtonX BtnMorebank;
        private DotNetBar.Controls.ComboBoxEx CmbBank;
        private DotNetBar.LabelX labelX21;
        private DotNetBar.TabItem tabItem3;
        private DotNetBar.LabelX labelX31;
        private DotNetBar.LabelX labelX40;
        private NumericUpDown NumberCountChild;
        private DotNetBar.LabelX labelX6;
        private DotNetBar.LabelX labelX20;
        private DotNetBar.Controls.ComboBoxEx CmbSalaryType;
        private DotNetBar.LabelX labelX4;
        private DotNetBar.LabelX labelX19;
        internal NumericUpDown numberCod;
        private DotNetBar.ButtonX BtnmoreCompany;
        private DotNetBar.LabelX lblname;
        private DotNetBar.ButtonX BtnMoreP;
        private DotNetBar.Controls.TextBoxX TxtcodePerson;
        internal DotNetBar.ButtonX BTNMore;
        internal DateBoxFa TxtEndDate;
        internal DateBoxFa TXTStartDate;
        internal DotNetBar.LabelX labelX8;
        internal DotNetBar.LabelX labelX10;
        private DotNetBar.Controls.ComboBoxEx CmbShift;
        private DotNetBar.Controls.ComboBoxEx CmbCompany;
        internal DateBoxFa TXTDateRegister;
        private DotNetBar.LabelX labelX7;
        private DotNetBar.Controls.TextBoxX TxtDesc;
        private DotNetBar.Controls.TextBoxX TxtPeyvast;
        private DotNetBar.LabelX labelX1;
        private DotNetBar.LabelX labelX2;
        private DotNetBar.LabelX labelX3;
        private DotNetBar.LabelX labelX5;
        private DotNetBar.LabelX labelX11;
        private DotNetBar.LabelX labelX12;
        internal DotNetBar.ButtonX BtnDelBankType;
        internal DotNetBar.ButtonX BtnMorebankType;
        private DotNetBar.Controls.ComboBoxEx CmbMariage;
        private DevComponents.Editors.ComboItem CmbMarried;
        private DevComponents.Editors.ComboItem CmbSingle;
        private DotNetBar.Controls.ComboBoxEx CmbBankType;
        private DotNetBar.TabControlPanel tabControlPanel4;
        private DotNetBar.LabelX LblMandeh;
        private DotNetBar.LabelX labelX13;
        private DotNetBar.LabelX LblSumkosor;
        private DotNetBar.ButtonX BTNADDMazaya;
        private DotNetBar.LabelX labelX14;
        private DotNetBar.ButtonX BTNDelete;
        private DotNetBar.LabelX LblSumMazaya;
        private DotNetBar.ButtonX BTNAddKosorat;
        private DotNetBar.LabelX labelX15;
        private DotNetBar.ButtonX BTNEdit;
        private DotNetBar.TabItem tabItem4;
        private TextBoxFa TxtPriceLowTime;
        private TextBoxFa TxtPriceLeave;
        private TextBoxFa TxtPriceNobatkari1;
        private TextBoxFa TxtPriceOverTime;
        private TextBoxFa TxtPriceAbsent;
        private TextBoxFa TxtPriceHoliday;
        private TextBoxFa TxtPriceNight;
        private TextBoxFa TxtSalary;
        private NumericUpDown TxtLeavHoures;
        private NumericUpDown TxtLeavMinutes;
        private DataGridView DGrid;
        private DataGridViewTextBoxColumn DGGharardadID;
        private DataGridViewTextBoxColumn DGHesabID;
        private DataGridViewTextBoxColumn DGName;
        private DataGridViewTextBoxColumn DGCredit;
        private DataGridViewTextBoxColumn DGDebit;
        private DotNetBar.LabelX labelX17;
        private NumericUpDown TxtLeaveSaved;
        private CheckBoxX ChbMaskan;
        private CheckBoxX chBxKLhoarBar;
        private CheckBoxX chBxChild;
        private DotNetBar.LabelX labelX16;
        private DotNetBar.Controls.ComboBoxEx cmbGroupSanavat;
        private DotNetBar.LabelX labelX18;
        internal DotNetBar.ButtonX BtnAddGroupSanavat;
        private DotNetBar.LabelX LblSumHoghMazaya;
        private DotNetBar.LabelX labelX29;
        internal DotNetBar.ButtonX BtnDelGroupSanavat;
        private CheckBoxX ChbHaghTaahol;
        private DotNetBar.LabelX LblSumMazayaKosorat;
        private DotNetBar.LabelX LblSumHogh;
        private DotNetBar.LabelX labelX42;
        private DotNetBar.LabelX labelX37;
        internal DotNetBar.ButtonX btnCalOverLowTime;
        private DotNetBar.ButtonX btnKosoratFormula;
        private DotNetBar.LabelX LblDescFormula;
        private DotNetBar.Controls.GroupPanel groupPanelTaradod;
        private DotNetBar.Controls.TextBoxX txtUnemployment;
        private DotNetBar.Controls.TextBoxX txtInsured;
        private DotNetBar.Controls.TextBoxX txtEmployer;
        private DotNetBar.LabelX labelX45;
        private DotNetBar.LabelX labelX43;
        private DotNetBar.LabelX labelX41;
        private RadioButton rbNotInsurance;
        private RadioButton rbPayloadCalculations;
        private RadioButton rbLeastLawLabor;
        private CheckBoxX chbxTaxOption;
        private TextBoxFa TxtSanavat;
        private RadioButton rbNotCheckoutVacation;
        private RadioButton rbCheckoutVacation;
        private Button btnUpdateParametersSalary;
        private DotNetBar.Controls.TextBoxX TxtLeaveDays;
        private DotNetBar.Controls.ComboBoxEx CmbGharardadStatus;
        private DotNetBar.LabelX LblPriceTatil;
        private TextBoxFa TxtPriceTatil;
        private DotNetBar.LabelX LblPriceLowTime3;
        private DotNetBar.LabelX LblPriceOverTime3;
        private TextBoxFa TxtPriceLowTime3;
        private TextBoxFa TxtPriceOverTime3;
        private DotNetBar.LabelX LblPriceLowTime2;
        private DotNetBar.LabelX LblPriceOverTime2;
        private TextBoxFa TxtPriceLowTime2;
        private TextBoxFa TxtPriceOverTime2;
        private DotNetBar.LabelX LblPriceMission;
        private TextBoxFa TxtPriceMission;
        private DotNetBar.LabelX LblPriceJarime;
        private TextBoxFa TxtPriceJarime;
        private DotNetBar.LabelX labelX23;
        private DotNetBar.LabelX LblVacation;
        private DotNetBar.TabControl TabControlExt;
        private DotNetBar.LabelX LblPriceNobatkari3;
        private TextBoxFa TxtPriceNobatkari3;
        private DotNetBar.LabelX LblPriceNobatkari2;
        private TextBoxFa TxtPriceNobatkari2;
        private DotNetBar.Controls.TextBoxX TxtBankNo;
        private DotNetBar.LabelX labelX27;
        private DotNetBar.LabelX labelX33;
        private DotNetBar.Controls.TextBoxX TxtShabaNo;
        private DotNetBar.Controls.TextBoxX TxtJob;
        private DotNetBar.LabelX labelX34;
        internal DotNetBar.ButtonX BtnMoreJob;
        internal DotNetBar.ButtonX BtnDelJob;
        private DotNetBar.LabelX labelX22;

        #endregion

        #region Constructors

        /// <summary>
        /// Maps a bracketed source text such as "[مجرد]" to its translation. Lookups elsewhere use
        /// TryGetValue and keep the literal text when a key is absent, so an empty dictionary still
        /// leaves every caption set.
        /// </summary>
        Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        /// <summary>
        /// With three arguments, C# overload resolution prefers this overload over the one whose
        /// fourth parameter is optional, so the read-only overload is reached only when readOnly is
        /// passed explicitly. This overload also assigns the Font property, which the other one
        /// does not.
        /// </summary>
        public FrmGharardad(string contextGuid, Font font, GharardadNew gharardad) : base(contextGuid, true, true)
        {
            try
            {
                _font = font;
                Font = _font;
                _clsGharardad = gharardad;
                // Creates the designer controls. Nothing that touches a control may run before
                // this call.
                InitializeComponent();

                // A positive ID marks an existing record and gets the edit title. Zero or a
                // negative ID is treated as a new record.
                if (_clsGharardad.ID > 0)
                {
                    Text = "ویرایش قرارداد ";
                    // If the key is missing, the literal title set on the previous line stays in
                    // place.
                    if (trDictionary.TryGetValue("[ویرایش قرارداد]", out var s1s))
                    { Text = s1s; }
                }
                else
                {
                    Text = "افزودن قرارداد جدید";
                    if (trDictionary.TryGetValue("[افزودن قرارداد جدید]", out var s2s))
                    { Text = s2s; }
                }
            }
            catch (Exception exception)
            {
                // Any failure in construction is logged and swallowed, so the caller still gets a
                // form object, possibly without its controls initialized.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Unlike the other constructor, the title here depends only on readOnly and not on the
        /// record's ID.
        /// </summary>
        public FrmGharardad(string contextGuid, Font font, GharardadNew pGharardad, bool readOnly = true) : base(contextGuid, true, true)
        {
            // Replaces the field-initialized dictionary with a new empty one.
            trDictionary = new Dictionary<string, string>();
            try
            {
                _font = font;
                InitializeComponent();
                _clsGharardad = pGharardad;

                CaptureContentsChanged = false;
                // readOnly defaults to true, so a caller must pass false explicitly for the accept
                // button to be usable.
                BtnAccept.Enabled = (!readOnly);
                var s1 = "مشاهده قرارداد(غیر قابل ویرایش)";
                var s2 = "ایجاد قرارداد جدید";
                if (trDictionary.TryGetValue("[مشاهده قرارداد- غیر قابل ویرایش]", out var s1s))
                { s1 = s1s; }
                if (trDictionary.TryGetValue("[ایجاد قرارداد جدید]", out var s2s))
                { s2 = s2s; }
                // For example, readOnly true gives the view-only title s1 and readOnly false gives
                // the create title s2, each replaced by its translation if one was found.
                Text = readOnly ? s1 : s2;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Reports disposed if either the local flag or the base control's own state says so. The
        /// load code re-checks this after each await because the user may close the form mid-load.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        public Font FontFrm { get; private set; }
        #endregion
        /// <summary>
        /// Fills trDictionary with translations from PacketParser.Utilities.GetTranslate for every
        /// caption and message key the form uses. Each entry is added only when its key is not yet
        /// present, so calling this more than once does not throw. If one translation call throws,
        /// the remaining entries are skipped and the error is logged.
        /// </summary>
        private void SetTrDictionary()
        {
            try
            {
                // Recreates the dictionary if it is null, so the Add calls below always have a
                // target.
                if (trDictionary == null)
                {
                    trDictionary = new Dictionary<string, string>();
                }

                // The TryGetValue guard matters because Dictionary.Add throws ArgumentException on
                // a duplicate key. The out value is not used.
                if (!trDictionary.TryGetValue("[افزودن قرارداد جدید]", out var s1))
                {
                    trDictionary.Add("[افزودن قرارداد جدید]", PacketParser.Utilities.GetTranslate("[افزودن قرارداد جدید]"));
                }

                if (!trDictionary.TryGetValue("[ویرایش قرارداد]", out var s2))
                {
                    trDictionary.Add("[ویرایش قرارداد]", PacketParser.Utilities.GetTranslate("[ویرایش قرارداد]"));
                }
                if (!trDictionary.TryGetValue("[نامشخص]", out var s3))
                {
                    trDictionary.Add("[نامشخص]", PacketParser.Utilities.GetTranslate("[نامشخص]"));
                }
                // Long messages are keyed by their whole bracketed sentence, so the key must match
                // the lookup text exactly, spaces included.
                if (!trDictionary.TryGetValue("[بدلیل وجود فرمول در مزایا و کسورات مبالغ آنها در هنگام صدور فیش حقوقی تعیین میشود بنابراین در اینجا مبلغ آن 1- در نظر گرفته شده و در جمع مزایا و کسورات محاسبه نشده است]", out var s4))
                {
                    trDictionary.Add("[بدلیل وجود فرمول در مزایا و کسورات مبالغ آنها در هنگام صدور فیش حقوقی تعیین میشود بنابراین در اینجا مبلغ آن 1- در نظر گرفته شده و در جمع مزایا و کسورات محاسبه نشده است]", PacketParser.Utilities.GetTranslate("[بدلیل وجود فرمول در مزایا و کسورات مبالغ آنها در هنگام صدور فیش حقوقی تعیین میشود بنابراین در اینجا مبلغ آن 1- در نظر گرفته شده و در جمع مزایا و کسورات محاسبه نشده است]"));
                }
                // This key keeps a trailing space before the closing bracket. Lookups must use the
                // same spacing or they fall back to the literal text.
                if (!trDictionary.TryGetValue("[شما با استفاده از دکمه مزایا و کسورات فرمولی میتوانید هر نوع مزایا و یا کسورات را بصورت فرمولی تعریف کنید ]", out var s5))
                {
                    trDictionary.Add("[شما با استفاده از دکمه مزایا و کسورات فرمولی میتوانید هر نوع مزایا و یا کسورات را بصورت فرمولی تعریف کنید ]", PacketParser.Utilities.GetTranslate("[شما با استفاده از دکمه مزایا و کسورات فرمولی میتوانید هر نوع مزایا و یا کسورات را بصورت فرمولی تعریف کنید ]"));
                }
                if (!trDictionary.TryGetValue("[بدون شیفت]", out var s6))
                {
                    trDictionary.Add("[بدون شیفت]", PacketParser.Utilities.GetTranslate("[بدون شیفت]"));
                }
                if (!trDictionary.TryGetValue("[آیا اطلاعات قبلی شیفت برنامه ریزی شده این قرارداد حذف شود؟]", out var s7))
                {
                    trDictionary.Add("[آیا اطلاعات قبلی شیفت برنامه ریزی شده این قرارداد حذف شود؟]", PacketParser.Utilities.GetTranslate("[آیا اطلاعات قبلی شیفت برنامه ریزی شده این قرارداد حذف شود؟]"));
                }
                if (!trDictionary.TryGetValue("[توجه]", out var s8))
                {
                    trDictionary.Add("[توجه]", PacketParser.Utilities.GetTranslate("[توجه]"));
                }
                if (!trDictionary.TryGetValue("[حق مرخصی در]", out var s9))
                {
                    trDictionary.Add("[حق مرخصی در]", PacketParser.Utilities.GetTranslate("[حق مرخصی در]"));
                }
                if (!trDictionary.TryGetValue("[ ماه (روز)]", out var s10))
                {
                    trDictionary.Add("[ ماه (روز)]", PacketParser.Utilities.GetTranslate("[ ماه (روز)]"));
                }
                if (!trDictionary.TryGetValue("[حق مرخصی در هر ماه(روز)]", out var s11))
                {
                    trDictionary.Add("[حق مرخصی در هر ماه(روز)]", PacketParser.Utilities.GetTranslate("[حق مرخصی در هر ماه(روز)]"));
                }
                if (!trDictionary.TryGetValue("[آیا مبالغ حقوق روزانه، اضافه کار، جمعه کاری، تعطیل کاری و غیره طبق قانون کار تامین اجتماعی جایگزین شود؟]", out var s12))
                {
                    trDictionary.Add("[آیا مبالغ حقوق روزانه، اضافه کار، جمعه کاری، تعطیل کاری و غیره طبق قانون کار تامین اجتماعی جایگزین شود؟]", PacketParser.Utilities.GetTranslate("[آیا مبالغ حقوق روزانه، اضافه کار، جمعه کاری، تعطیل کاری و غیره طبق قانون کار تامین اجتماعی جایگزین شود؟]"));
                }
                if (!trDictionary.TryGetValue("[متاهل]", out var s13))
                {
                    trDictionary.Add("[متاهل]", PacketParser.Utilities.GetTranslate("[متاهل]"));
                }
                if (!trDictionary.TryGetValue("[مجرد]", out var s14))
                {
                    trDictionary.Add("[مجرد]", PacketParser.Utilities.GetTranslate("[مجرد]"));
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #region Methods
        /// <summary>
        /// Runs in two phases. It awaits the company query off the UI thread, then posts the rest
        /// of the work to the UI thread. Because BeginInvoke is not awaited, this method's task
        /// completes once the post is queued, before the UI-thread work finishes. That UI-thread
        /// work has its own try/catch for that reason.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Fallback label passed to the company query for its placeholder entry. It is
                // replaced by the translation when one exists.
                var noDisplay = "نامشخص";
                if (trDictionary.TryGetValue("[نامشخص]", out var s3)) { noDisplay = s3; }
                var company = await Company.SelectAllAsync(ContextGuid, noDisplay, token);
                // Checked right after the await because the form may have closed, or a newer load
                // may have cancelled this token, while the query ran.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // The async lambda runs on the UI thread. Its exceptions do not reach the outer
                // catch blocks, because the Task it returns is never observed here.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        // Checked again because the posted delegate can run after the form has
                        // closed or the token has been cancelled.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // These registrations happen on every run of this delegate, before any
                        // combo is bound or FillFormAsync runs.
                        objsCanEmpty.Add(DGrid);
                        objsCanEmpty.Add(TxtPriceOverTime);
                        objsCanEmpty.Add(TxtPriceOverTime2);
                        objsCanEmpty.Add(TxtPriceOverTime3);
                        objsCanEmpty.Add(TxtPriceNight);
                        objsCanEmpty.Add(TxtPriceNobatkari1);
                        objsCanEmpty.Add(TxtPriceNobatkari2);
                        objsCanEmpty.Add(TxtPriceNobatkari3);
                        objsCanEmpty.Add(TxtPriceHoliday);
                        objsCanEmpty.Add(TxtPriceTatil);
                        objsCanEmpty.Add(TxtPriceJarime);
                        objsCanEmpty.Add(TxtPriceLeave);
                        objsCanEmpty.Add(TxtPriceAbsent);
                        objsCanEmpty.Add(TxtPriceMission);
                        objsCanEmpty.Add(TxtPriceLowTime);
                        objsCanEmpty.Add(TxtPriceLowTime2);
                        objsCanEmpty.Add(TxtPriceLowTime3);
                        objsCanEmpty.Add(TxtPeyvast);
                        objsCanEmpty.Add(TxtDesc);
                        // The company list fetched in the first phase is bound here, on the UI
                        // thread, because WinForms controls must only be touched from their owning
                        // thread.
                        CmbCompany.DataSource = company;

                        // Each loader is awaited in turn with the same token, so every lookup list
                        // is bound before FillFormAsync runs at the end.
                        await LoadDataGharardadStatusAsync(token);
                        await LoadDataShiftAsync(token);
                        await LoadDataBankAsync(token);
                        await LoadDataRecruitmentStAsync(token);
                        await LoadDataRecruitmentTypeAsync(token);
                        await LoadDataPlaceAsync(token);
                        await LoadDataPartAsync(token);
                        await LoadDataBankTypeAsync(token);

                        // Salary types are loaded with an empty label for the no-selection entry.
                        // When nothing is selected, the second item becomes the default. That
                        // needs at least two items; with fewer, no default is set.
                        CmbSalaryType.DataSource = await Per_SalaryType.SelectAllAsync(ContextGuid, "", token);
                        if (CmbSalaryType.SelectedValue == null && CmbSalaryType.Items.Count > 1)
                        { CmbSalaryType.SelectedIndex = 1; }
                        await LoadDataGroupSanavatAsync(token);
                        // The cast assumes SelectedUser is a UserPermission. A disabled
                        // TabControlPanel also disables every control inside it.
                        tabControlPanel3.Enabled = ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Gharardad.GharardadEstekhdami;
                        tabControlPanel4.Enabled = ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Gharardad.GharardadCURDMazayaKosorat;

                        // A chained assignment: every control in the chain receives the same
                        // GharardadHaghs value, evaluated once from the right.
                        ChbMaskan.Enabled =
                        chBxChild.Enabled =
                        chBxKLhoarBar.Enabled =
                        cmbGroupSanavat.Enabled =
                        BtnDelGroupSanavat.Enabled =
                        ChbHaghTaahol.Enabled =
                        BtnAddGroupSanavat.Enabled =
                        TxtSanavat.Enabled = ((UserPermission)UserAttendance.SelectedUser).AccessLevelMerg.Gharardad.GharardadHaghs;
                        // Combo item captions are set from translations with literal fallbacks, in
                        // the same way as the window titles.
                        string s1 = "متاهل";
                        if (trDictionary.TryGetValue("[متاهل]", out var s1s))
                        { s1 = s1s; }
                        string s2 = "مجرد";
                        if (trDictionary.TryGetValue("[مجرد]", out var s2s))
                        { s2 = s2s; }

                        CmbMarried.Text = s1;
                        CmbSingle.Text = s2;
                        // SetTooltipAsync runs on the thread pool through Task.Run. Awaiting it
                        // means FillFormAsync starts only after the tooltips are set.
                        await Task.Run(new Func<Task>(SetTooltipAsync));
                        await FillFormAsync(token);
                    }
                    catch (Exception exception)
                    {
                        // Logs with an empty message template, so only the exception itself
                        // identifies the failure.
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Starts the load when the form is first shown.
        /// </summary>
        private void FrmGharardad_Load(object sender, EventArgs e)
        {
            try
            {
                // On the first load the field is null and the null-conditional skips the cancel.
                // Later loads stop the previous token's work before a new token is made.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // LoadDataAsync is invoked here, so it runs synchronously up to its first await,
                // and the returned task is handed to a Waiter with a loading caption.
                new Waiter("بارگذاری داده", this, LoadDataAsync(token), false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
