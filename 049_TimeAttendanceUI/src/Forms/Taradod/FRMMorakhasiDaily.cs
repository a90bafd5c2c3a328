/*
 * Drives a WinForms dialog that enters one leave record over a range of dates for a person. A
 * constructor seeds the starting record or only the dates, and the Load handler runs LoadDataAsync
 * behind a Waiter. LoadDataAsync fills the type and person lists, then builds or resolves the
 * record and copies it into the controls. On accept, ValidateAndFillClsMorakhasi copies the
 * controls back into _clsMorakhasidaily, and SaveAsync then walks each day from DateFrom to
 * TbxDateTo, validating and saving one day at a time. The load, validation and save steps all read
 * and update _clsMorakhasidaily, so they depend on running in that order.
 */
using BehComponents;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Attendance;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Taradod
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    public class FrmMorakhasiDaily : BaseForm
    {
        /// <summary>
        /// Record shared by every step: a constructor may seed it, LoadDataAsync creates or
        /// completes it, ValidateAndFillClsMorakhasi overwrites its person, type, start date and
        /// text, and SaveAsync copies it into a per-day working record.
        /// </summary>
        Morakhasidaily _clsMorakhasidaily = null;
        List<TypeMorakhasi> TypeMorakhasis;
        int _personId;
        readonly int _morakhasiId;
        List<Person> PersonList;
        /// <summary>
        /// Stays empty; it is passed as-is to Person.GetAllAsync when the person list is loaded.
        /// </summary>
        readonly List<int> _personIDs = new List<int>();
        CancellationTokenSource _loadDataToken;
        CancellationTokenSource _SaveToken;
        DateTime _dateMorakhasi;
        string Frm_Text = "[ویرایش مرخصی روزانه]";
        /// <summary>
        /// Lets FillForm wait until the person binding callback has run before selecting a person.
        /// The callback completes it and then swaps in a fresh instance.
        /// </summary>
        private TaskCompletionSource<bool> TaskConmpleteBind = new TaskCompletionSource<bool>();
        CancellationTokenSource _searchToken;
        bool _isDisposed = false;
        /// <summary>
        /// Combines the local flag with the base flag, so the polling loops and UI callbacks stop
        /// once Dispose has started, even before the base class marks the form disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.PanelEx paneldays;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX5;
        internal DateBoxFa TbxDateFrom;
        private TextBoxX descdays;
        private ComboBoxEx CmbPersonel;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX8;
        private ComboBoxEx CmbType;
        private CheckBox ChkMorkhasiTatilat;
        private BindingSource personBindingSource;
        internal DateBoxFa TbxDateTo;
        private DevComponents.DotNetBar.LabelX labelX1;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Guards against a second Dispose call, which would otherwise cancel and dispose
                // the token sources again.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // لغو و آزادسازی توکن‌ها
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                // آزادسازی منابع کامپوننت‌ها
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Add mode for a given person and date: the record is left null, so LoadDataAsync builds a
        /// new one with TypeId 2 starting at pDate.
        /// </summary>
        public FrmMorakhasiDaily(string contextGuid, DateTime pDate, int personID) : base(contextGuid)
        {
            InitializeComponent();

            try
            {
                _personId = personID;
                _dateMorakhasi = pDate;
                TbxDateTo.Text = Calendar.MiladiToCalture(pDate);
                Frm_Text = "[افزودن مرخصی روزانه]";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens an existing record. In read-only mode the accept button is disabled, and
        /// BtnAccept_Click checks that state, so F5 cannot save either.
        /// </summary>
        public FrmMorakhasiDaily(string contextGuid, Morakhasidaily pMorakhasidaily, bool readOnly) : base(contextGuid)
        {
            InitializeComponent();
            try
            {
                _clsMorakhasidaily = pMorakhasidaily;

                if (_clsMorakhasidaily != null)
                {
                    TbxDateTo.Text = _clsMorakhasidaily.DateCalture;
                }
                if (readOnly)
                {
                    Frm_Text = "[مشاهده لاگ عملکرد کاربران ( قفط خواندنی ) اطلاعات مرخصی ها ]";
                    BtnAccept.Enabled = false;
                }
                else
                {
                    Frm_Text = "افزودن مرخصی روزانه";
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Builds a record from a leave request. PersonId is set to 0 and PersonGuid is kept, so
        /// LoadDataAsync later resolves the Id by matching the Guid in the person list. A null obj
        /// leaves the record null, so loading falls back to the add-mode path with _personId 0.
        /// </summary>
        public FrmMorakhasiDaily(string contextGuid, AttPersonLeaveBusiness obj) : base(contextGuid)
        {
            InitializeComponent();
            if (obj == null)
                return;
            _clsMorakhasidaily = new Morakhasidaily(contextGuid);
            _clsMorakhasidaily.ContextGuid = contextGuid;
            _clsMorakhasidaily.PersonId = 0;
            _clsMorakhasidaily.PersonGuid = obj.PersonGuid;
            _clsMorakhasidaily.DateFrom = obj.DateFrom;
            TbxDateTo.Text = Calendar.MiladiToCalture(obj.DateTo);
            _clsMorakhasidaily.Desc = obj.Reason;
            // Maps the request kind to TypeId 1 to 5 in enum order. Multi and any unlisted kind
            // fall back to 1.
            switch (obj.Kind)
            {
                case EnPersonLeaveKind.HourLeave:
                    _clsMorakhasidaily.TypeId = 1;
                    break;
                case EnPersonLeaveKind.DayLeave:
                    _clsMorakhasidaily.TypeId = 2;
                    break;
                case EnPersonLeaveKind.Erand:
                    _clsMorakhasidaily.TypeId = 3;
                    break;
                case EnPersonLeaveKind.Mission:
                    _clsMorakhasidaily.TypeId = 4;
                    break;
                case EnPersonLeaveKind.Hoghoghi:
                    _clsMorakhasidaily.TypeId = 5;
                    break;
                case EnPersonLeaveKind.Multi:
                default:
                    _clsMorakhasidaily.TypeId = 1;
                    break;
            }
            Frm_Text = "ثبت مرخصی روزانه_درخواست سیستمی";
        }

        /// <summary>
        /// The lists are loaded first because the Guid lookup below and FillForm both search
        /// PersonList. Cancellation is swallowed here; other errors are logged.
        /// </summary>
        async Task LoadDataAsync(CancellationToken token)
        {
            try
            {

                await LoadTypeMorakhasisAsync(token);
                await LoadPersonListAsync(token);
                if (_clsMorakhasidaily == null)
                {
                    if (_morakhasiId > 0)
                        _clsMorakhasidaily = await Morakhasidaily.GetAsync(ContextGuid, _morakhasiId, token);
                    else
                    {
                        _clsMorakhasidaily = new Morakhasidaily(ContextGuid);
                        _clsMorakhasidaily.PersonId = _personId;
                        _clsMorakhasidaily.TypeId = 2;
                        _clsMorakhasidaily.DateFrom = _dateMorakhasi;
                    }
                }

                // Only runs when the record arrived with a Guid but no Id, which is the
                // leave-request constructor case.
                if (_clsMorakhasidaily.PersonId <= 0 && _clsMorakhasidaily.PersonGuid != Guid.Empty)
                    _clsMorakhasidaily.PersonId =
                        PersonList.FirstOrDefault(p => p.Guid == _clsMorakhasidaily.PersonGuid).Id;


                await FillForm();
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void SetFrmForEdit()
        {
            try
            {
                CmbPersonel.Enabled = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Loads the GharardadNew for the person on that date and passes it into
        /// TaradodFullDet.GetAsync. SaveAsync calls this once per day of the range.
        /// </summary>
        async Task<TaradodFullDet> GetTaradodFullDetAsync(List<DeviceInfo> devices, DateTime pDateM, Person pclsPerson,
            CancellationToken token = default)
        {

            var clsGharardadNew = await GharardadNew.GetAsync(ContextGuid, pclsPerson.Id, pDateM, token);
            return await TaradodFullDet.GetAsync(ContextGuid, pclsPerson, pDateM, clsGharardadNew, devices, false, token);
        }
        private async Task LoadTypeMorakhasisAsync(CancellationToken token)
        {
            try
            {
                // The list is fetched once and reused on later loads.
                if (TypeMorakhasis == null)
                {
                    TypeMorakhasis = await TypeMorakhasi.GetAllAsync(ContextGuid, token);
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // The do-while always waits at least one interval, and it quits early when the
                // form is disposed or the token is cancelled.
                do // صبر تا زمان ایجاد هندل کنترل
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!this.IsHandleCreated);

                // Binding happens on the UI thread, and cancellation or disposal is checked again
                // because time may have passed since the post.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        CmbType.DataSource = TypeMorakhasis;
                        CmbType.ValueMember = "Id";
                        CmbType.DisplayMember = "Name";
                    }
                    catch (TaskCanceledException) { }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        private async Task LoadPersonListAsync(CancellationToken token)
        {
            try
            {
                if (PersonList == null)
                {
                    PersonList = await Person.GetAllAsync(ContextGuid, _personIDs, true, token);
                }

                if (token.IsCancellationRequested)
                    return;

                do // صبر تا زمان ایجاد هندل کنترل
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!this.IsHandleCreated);

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        // The list is wrapped for binding. CmbPersonel is bound to
                        // personBindingSource with ValueMember Id, which CheckLeaveBalanceAsync
                        // later parses.
                        personBindingSource.DataSource = PersonList.ToSortableBindingList(token);
                    }
                    catch (TaskCanceledException) { return; }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        // Runs in finally, so a waiting FillForm is released even if binding
                        // throws. Only a TaskCanceledException skips it through the earlier
                        // return.
                        TaskConmpleteBind.TrySetResult(true);
                        TaskConmpleteBind = new TaskCompletionSource<bool>();
                    }
                }));

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Copies the record into the controls. The person is selected only when PersonId is
        /// positive and that person appears in PersonList.
        /// </summary>
        async Task FillForm()
        {

            try
            {
                if (_clsMorakhasidaily != null)
                {

                    if (_clsMorakhasidaily.PersonId > 0)
                    {
                        if (PersonList?.Any() == true)
                        {
                            var person = PersonList.FirstOrDefault(p => p.Id == _clsMorakhasidaily.PersonId);
                            if (person != null)
                            {
                                // Selecting before the data source is bound would not find the
                                // item, so this waits for the binding callback.
                                await TaskConmpleteBind.Task;
                                CmbPersonel.SelectedItem = person;
                            }
                        }
                    }

                    CmbType.SelectedValue = _clsMorakhasidaily.TypeId;
                    descdays.Text = _clsMorakhasidaily.Desc;
                    TbxDateFrom.Text = _clsMorakhasidaily.DateCalture;
                    // An empty end date defaults to the start date, giving a one-day range.
                    if (string.IsNullOrEmpty(TbxDateTo.Text))
                    {
                        TbxDateTo.Text = TbxDateFrom.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        private void FRMMorakhasiDaily_Load(object sender, EventArgs e)
        {
            try
            {
                // Cancels any earlier load so only the newest load updates the form.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, LoadDataAsync(token));


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void FRMMorakhasiDaily_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        {
                            e.Handled = true;
                            // Enter moves focus forward to the next tab-stop control, including
                            // nested ones, and wraps around at the end.
                            this.SelectNextControl(this.ActiveControl, true, true, true, true);
                            break;
                        }
                    case Keys.Escape:
                        {
                            e.Handled = true;
                            DialogResult = DialogResult.Cancel;
                            this.Close();
                            break;
                        }
                    case Keys.F5:
                        {
                            e.Handled = true;
                            // F5 goes through the accept button, so it passes the same enabled,
                            // visible and validation checks.
                            BtnAccept.PerformClick();
                            break;
                        }
                    case Keys.F12:
                        e.Handled = true;
                        // The calculator window is disposed only after ShowAsync completes.
                        var frm = new FrmCalc(ContextGuid);
                        await frm.ShowAsync(this);
                        frm.Dispose();
                        break;


                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Writes the selected person and type into _clsMorakhasidaily, then for type Id 2 only
        /// shows a warning when the balance would not stay positive. It never blocks saving.
        /// Example: balance 5, from 10th to 12th gives dayLeave 2, and 5 - 2 = 3 &gt; 0 so there is
        /// no warning. A balance of 2 gives 0, so the warning shows.
        /// </summary>
        async Task CheckLeaveBalanceAsync(CancellationToken token)
        {
            try
            {
                if (CmbPersonel.SelectedValue == null)
                    return;
                _clsMorakhasidaily.PersonId = int.Parse(CmbPersonel.SelectedValue.ToString());
                if (CmbType.SelectedValue == null)
                    return;
                _clsMorakhasidaily.TypeId = PacketParser.Utilities.ParseToShort(CmbType.SelectedValue.ToString(), 0);
                if (((TypeMorakhasi)CmbType.SelectedItem).Id != 2)
                    return;

                var clsGharardadNew = await GharardadNew.GetAsync(ContextGuid, _clsMorakhasidaily.PersonId,
                    TbxDateFrom.MiladiDate, token);
                // Only the third tuple element, the total balance, is used.
                var (_, _, TotalLeaveBalance, _, _) =
                    await Morakhasidaily.CalcLeaveBalanceAsync(ContextGuid, clsGharardadNew, token);
                var dayLeave =
                    (Calendar.ShamsiToMiladi(TbxDateTo.Text).Date - _clsMorakhasidaily.DateFrom.Date).Days;
                if (TotalLeaveBalance - dayLeave > 0) return;
                var showMessage = "[مانده مرخصی] " + ((Person)CmbPersonel.SelectedItem).FullName +
                                  " [منفی شده است] ";
                TimeAttendanceDAL.Utility.Utility.MessageBoxShowByNotif(true, NotificationEnum.Warning, showMessage, "", 3);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
        }
        /// <summary>
        /// Returns OK once the loop finishes, even when no day was saved. It returns Cancel or
        /// Retry as soon as validation asks for it, and days saved before that point stay saved. On
        /// an exception it logs and returns the last validation result, which starts as Cancel.
        /// </summary>
        async Task<DialogResult> SaveAsync(CancellationToken token)
        {
            var xDialogResult = DialogResult.Cancel;
            var li = 0;
            try
            {


                var countTatil = 0;
                var countSave = 0;
                await CheckLeaveBalanceAsync(token);
                // A working copy, so advancing the date day by day leaves _clsMorakhasidaily
                // unchanged.
                var temp = new Morakhasidaily(ContextGuid)
                {
                    DateFrom = _clsMorakhasidaily.DateFrom,
                    Desc = _clsMorakhasidaily.Desc,
                    PersonId = _clsMorakhasidaily.PersonId,
                    TypeId = _clsMorakhasidaily.TypeId
                };


                var devices = await DeviceInfo.GetAllAsync(ContextGuid, token);
                // The +1 includes both ends. Example: from the 10th to the 12th gives (12 - 10) +
                // 1 = 3 passes.
                var countDay = (PacketParser.Utilities.CalendarToMiladi(TbxDateTo.Text).Date - _clsMorakhasidaily.DateFrom.Date).Days + 1;
                for (var i = 0; i < countDay; i++)
                {
                    var clsTaradodFullDet =
                        await GetTaradodFullDetAsync(devices, temp.DateFrom, (Person)CmbPersonel.SelectedItem, token);
                    var r = await clsTaradodFullDet.GetStatuseTaradodAsync(token);
                    // Days whose status passes IsTatil are skipped and counted unless the checkbox
                    // is ticked. The date still advances so the loop stays aligned with the
                    // calendar.
                    if (IsTatil(r) && !ChkMorkhasiTatilat.Checked)
                    {
                        temp.DateFrom = temp.DateFrom.Date.AddDays(1);
                        countTatil++;
                        continue;
                    }

                    xDialogResult = await TimeAttendance.ValidatorAttribute.Vacation.VacationCheckValidation.
                        CheckValidationAsync(ContextGuid, temp, r, true, token);
                    switch (xDialogResult)
                    {
                        case DialogResult.Cancel:
                            return xDialogResult;
                        case DialogResult.Retry:
                            return xDialogResult;
                        // Only Yes and Ignore save the day. Any other result not handled above
                        // skips the save but still advances the date.
                        case DialogResult.Yes:
                        case DialogResult.Ignore:
                            await temp.SaveAsync(token);
                            countSave++;
                            break;
                    }

                    //افزایش روز 
                    temp.DateFrom = temp.DateFrom.Date.AddDays(1);
                }

                var messageResult = "";
                // Builds the summary message. Example: 2 skipped and 3 saved gives the
                // skipped-count line followed by "3 of 5". If nothing was skipped and nothing was
                // saved, no notification is shown.
                if (countTatil > 0)
                {
                    messageResult = $"[تعداد] {countTatil} [روز از روزهای مرخصی بعلت تعطیلی ثبت نشدند]";
                }
                if (countSave > 0)
                {
                    if (messageResult == "")
                        messageResult = "[با موفقیت ثبت شد]";
                    else
                    {
                        messageResult +=
                            $"\r\n\r\n [لذا فقط] {countSave} [روز مرخصی از] {countSave + countTatil} [روز با موفقیت ثبت شد]";

                    }
                }
                if (messageResult != "")
                {
                    TimeAttendanceDAL.Utility.Utility.MessageBoxShowByNotif(true, NotificationEnum.Success, messageResult, "", 3);
                }
                return DialogResult.OK;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"{Text} : line no is {li}");
            }
            return xDialogResult;
        }

        /// <summary>
        /// True for the Tatil and TatilKari statuses only.
        /// </summary>
        bool IsTatil(StatuseTaradodEnumType statusTaradod)
        {
            return statusTaradod == StatuseTaradodEnumType.Tatil || statusTaradod == StatuseTaradodEnumType.TatilKari;
        }
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops the F5 path from saving while the button is disabled or hidden, for
                // example in read-only mode.
                if (!BtnAccept.Enabled || !BtnAccept.Visible)
                    return;
                if (!ValidateAndFillClsMorakhasi())
                    return;

                // Cancels a save still in progress before starting a new one.
                _SaveToken?.Cancel();
                _SaveToken = new CancellationTokenSource();
                var token = _SaveToken.Token;

                var xDialogResult = await SaveAsync(token);
                // Any result other than OK or Cancel, such as Retry, keeps the dialog open so the
                // user can correct the input.
                if (xDialogResult != DialogResult.OK && xDialogResult != DialogResult.Cancel)
                    return;
                DialogResult = xDialogResult;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
        }
        /// <summary>
        /// Collects every missing-field or date-order problem into one message before showing it.
        /// Equal start and end dates are allowed. A date text that fails to parse is caught here
        /// and returns false.
        /// </summary>
        bool ValidateAndFillClsMorakhasi()
        {
            try
            {
                var sb = new StringBuilder();

                if (CmbPersonel == null || CmbPersonel.SelectedItem == null)
                    sb.AppendLine("شخص مورد نظر را انتخاب نمائید");
                if (CmbType == null || CmbType.SelectedItem == null)
                    sb.AppendLine("نوع مرخصی را مشخص نمائید");
                if (Calendar.ShamsiToMiladi(TbxDateTo.Text).Date < Calendar.ShamsiToMiladi(TbxDateFrom.Text).Date)
                    sb.AppendLine("تاریخ های مرخصی نامعتبر است");

                if (sb.Length > 0)
                {
                    MessageBoxFarsi.Show(sb.ToString());
                    return false;
                }

                _clsMorakhasidaily.PersonId = ((Person)CmbPersonel.SelectedItem).Id;
                _clsMorakhasidaily.TypeId = ((TypeMorakhasi)CmbType.SelectedItem).Id;
                // Stored without its time part, so the day arithmetic in SaveAsync and
                // CheckLeaveBalanceAsync counts whole days.
                _clsMorakhasidaily.DateFrom = Calendar.ShamsiToMiladi(TbxDateFrom.Text).Date;
                _clsMorakhasidaily.Desc = descdays.Text;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Creates the layout. It wires Load to start loading, KeyDown for shortcuts, and the two
        /// button handlers, and it binds CmbPersonel through personBindingSource with FullName as
        /// the display text and Id as the value.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            labelX8 = new DevComponents.DotNetBar.LabelX();
            CmbType = new ComboBoxEx();
            CmbPersonel = new ComboBoxEx();
            personBindingSource = new BindingSource(components);
            labelX4 = new DevComponents.DotNetBar.LabelX();
            paneldays = new DevComponents.DotNetBar.PanelEx();
            TbxDateTo = new DateBoxFa();
            labelX1 = new DevComponents.DotNetBar.LabelX();
            ChkMorkhasiTatilat = new CheckBox();
            descdays = new TextBoxX();
            TbxDateFrom = new DateBoxFa();
            labelX2 = new DevComponents.DotNetBar.LabelX();
            labelX5 = new DevComponents.DotNetBar.LabelX();
            BtnCancel = new DevComponents.DotNetBar.ButtonX();
            BtnAccept = new DevComponents.DotNetBar.ButtonX();
            panelEx1.SuspendLayout();
            ((ISupportInitialize)personBindingSource).BeginInit();
            paneldays.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            panelEx1.Controls.Add(labelX8);
            panelEx1.Controls.Add(CmbType);
            panelEx1.Controls.Add(CmbPersonel);
            panelEx1.Controls.Add(labelX4);
            panelEx1.Controls.Add(paneldays);
            panelEx1.Controls.Add(BtnCancel);
            panelEx1.Controls.Add(BtnAccept);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Margin = new Padding(4, 3, 4, 3);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(446, 280);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // labelX8
            // 
            labelX8.BackColor = Color.Transparent;
            labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX8.Location = new Point(326, 41);
            labelX8.Margin = new Padding(4, 3, 4, 3);
            labelX8.Name = "labelX8";
            labelX8.RightToLeft = RightToLeft.Yes;
            labelX8.Size = new Size(108, 23);
            labelX8.TabIndex = 9;
            labelX8.Text = "[انواع مرخصی] :";
            labelX8.TextAlignment = StringAlignment.Far;
            // 
            // CmbType
            // 
            CmbType.DrawMode = DrawMode.OwnerDrawFixed;
            CmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbType.FormattingEnabled = true;
            CmbType.ItemHeight = 15;
            CmbType.Location = new Point(105, 43);
            CmbType.Margin = new Padding(4, 3, 4, 3);
            CmbType.Name = "CmbType";
            CmbType.Size = new Size(213, 21);
            CmbType.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            CmbType.TabIndex = 8;
            // 
            // CmbPersonel
            // 
            CmbPersonel.DataSource = personBindingSource;
            CmbPersonel.DisplayMember = "FullName";
            CmbPersonel.DrawMode = DrawMode.OwnerDrawFixed;
            CmbPersonel.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbPersonel.FormattingEnabled = true;
            CmbPersonel.ItemHeight = 15;
            CmbPersonel.Location = new Point(105, 14);
            CmbPersonel.Margin = new Padding(4, 3, 4, 3);
            CmbPersonel.Name = "CmbPersonel";
            CmbPersonel.Size = new Size(213, 21);
            CmbPersonel.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            CmbPersonel.TabIndex = 1;
            CmbPersonel.ValueMember = "Id";
            // 
            // personBindingSource
            // 
            personBindingSource.DataSource = typeof(Person);
            // 
            // labelX4
            // 
            labelX4.BackColor = Color.Transparent;
            labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX4.Location = new Point(326, 14);
            labelX4.Margin = new Padding(4, 3, 4, 3);
            labelX4.Name = "labelX4";
            labelX4.RightToLeft = RightToLeft.Yes;
            labelX4.Size = new Size(103, 23);
            labelX4.TabIndex = 0;
            labelX4.Text = "[نام شخص] :";
            labelX4.TextAlignment = StringAlignment.Far;
            // 
            // paneldays
            // 
            paneldays.CanvasColor = SystemColors.Control;
            paneldays.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            paneldays.Controls.Add(TbxDateTo);
            paneldays.Controls.Add(labelX1);
            paneldays.Controls.Add(ChkMorkhasiTatilat);
            paneldays.Controls.Add(descdays);
            paneldays.Controls.Add(TbxDateFrom);
            paneldays.Controls.Add(labelX2);
            paneldays.Controls.Add(labelX5);
            paneldays.DisabledBackColor = Color.Empty;
            paneldays.Location = new Point(10, 82);
            paneldays.Margin = new Padding(4, 3, 4, 3);
            paneldays.Name = "paneldays";
            paneldays.Size = new Size(424, 150);
            paneldays.Style.Alignment = StringAlignment.Center;
            paneldays.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            paneldays.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            paneldays.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            paneldays.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            paneldays.Style.BorderWidth = 2;
            paneldays.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            paneldays.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            paneldays.Style.GradientAngle = 90;
            paneldays.TabIndex = 5;
            // 
            // TbxDateTo
            // 
            TbxDateTo.AllowNull = false;
            TbxDateTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TbxDateTo.BackcolorTooltip = Color.Red;
            TbxDateTo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TbxDateTo.EnterToTab = true;
            TbxDateTo.EscToClose = true;
            TbxDateTo.FarsyDateStyle = (DateBoxFa.ENFarsyDateStyle)1;
            TbxDateTo.FocusBackColor = Color.Yellow;
            TbxDateTo.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            TbxDateTo.FocusForeColor = Color.Blue;
            TbxDateTo.FocusTextSelect = true;
            TbxDateTo.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            TbxDateTo.Location = new Point(26, 18);
            TbxDateTo.Margin = new Padding(4, 3, 4, 3);
            TbxDateTo.MessageEmptyShowDialog = false;
            TbxDateTo.MessegeEmpty = "";
            TbxDateTo.MessegeEmptyInFormRight = true;
            TbxDateTo.MessegeEmptyShowInForm = false;
            TbxDateTo.MiladiDate = new DateTime(2024, 9, 18, 6, 42, 18, 769);
            TbxDateTo.Name = "TbxDateTo";
            TbxDateTo.RightToLeft = RightToLeft.No;
            TbxDateTo.ShowNameOfDayOnToolTip = false;
            TbxDateTo.ShowToolTipText = false;
            TbxDateTo.Size = new Size(103, 20);
            TbxDateTo.TabIndex = 9;
            TbxDateTo.Text = "17/09/2024";
            TbxDateTo.TextAlign = HorizontalAlignment.Center;
            TbxDateTo.TootTipDelay = 500;
            // 
            // labelX1
            // 
            labelX1.BackColor = Color.Transparent;
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX1.Location = new Point(136, 17);
            labelX1.Margin = new Padding(4, 3, 4, 3);
            labelX1.Name = "labelX1";
            labelX1.RightToLeft = RightToLeft.Yes;
            labelX1.Size = new Size(55, 23);
            labelX1.TabIndex = 8;
            labelX1.Text = "تا تاریخ:";
            labelX1.TextAlignment = StringAlignment.Far;
            // 
            // ChkMorkhasiTatilat
            // 
            ChkMorkhasiTatilat.AutoSize = true;
            ChkMorkhasiTatilat.ForeColor = Color.Maroon;
            ChkMorkhasiTatilat.Location = new Point(80, 49);
            ChkMorkhasiTatilat.Margin = new Padding(4, 3, 4, 3);
            ChkMorkhasiTatilat.Name = "ChkMorkhasiTatilat";
            ChkMorkhasiTatilat.Size = new Size(250, 17);
            ChkMorkhasiTatilat.TabIndex = 7;
            ChkMorkhasiTatilat.Text = "[محاسبه روزهای تعطیل به عنوان مرخصی]";
            ChkMorkhasiTatilat.UseVisualStyleBackColor = true;
            // 
            // descdays
            // 
            descdays.Border.Class = "TextBoxBorder";
            descdays.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            descdays.Location = new Point(18, 72);
            descdays.Margin = new Padding(4, 3, 4, 3);
            descdays.Multiline = true;
            descdays.Name = "descdays";
            descdays.Size = new Size(314, 64);
            descdays.TabIndex = 6;
            // 
            // TbxDateFrom
            // 
            TbxDateFrom.AllowNull = false;
            TbxDateFrom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TbxDateFrom.BackcolorTooltip = Color.Red;
            TbxDateFrom.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TbxDateFrom.EnterToTab = true;
            TbxDateFrom.EscToClose = true;
            TbxDateFrom.FarsyDateStyle = (DateBoxFa.ENFarsyDateStyle)1;
            TbxDateFrom.FocusBackColor = Color.Yellow;
            TbxDateFrom.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            TbxDateFrom.FocusForeColor = Color.Blue;
            TbxDateFrom.FocusTextSelect = true;
            TbxDateFrom.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 178);
            TbxDateFrom.Location = new Point(226, 18);
            TbxDateFrom.Margin = new Padding(4, 3, 4, 3);
            TbxDateFrom.MessageEmptyShowDialog = false;
            TbxDateFrom.MessegeEmpty = "";
            TbxDateFrom.MessegeEmptyInFormRight = true;
            TbxDateFrom.MessegeEmptyShowInForm = false;
            TbxDateFrom.MiladiDate = new DateTime(2024, 9, 18, 3, 55, 15, 769);
            TbxDateFrom.Name = "TbxDateFrom";
            TbxDateFrom.RightToLeft = RightToLeft.No;
            TbxDateFrom.ShowNameOfDayOnToolTip = false;
            TbxDateFrom.ShowToolTipText = false;
            TbxDateFrom.Size = new Size(103, 20);
            TbxDateFrom.TabIndex = 1;
            TbxDateFrom.Text = "17/09/2024";
            TbxDateFrom.TextAlign = HorizontalAlignment.Center;
            TbxDateFrom.TootTipDelay = 500;
            // 
            // labelX2
            // 
            labelX2.BackColor = Color.Transparent;
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Location = new Point(335, 91);
            labelX2.Margin = new Padding(4, 3, 4, 3);
            labelX2.Name = "labelX2";
            labelX2.RightToLeft = RightToLeft.Yes;
            labelX2.Size = new Size(84, 23);
            labelX2.TabIndex = 5;
            labelX2.Text = "شرح مرخصی";
            labelX2.TextAlignment = StringAlignment.Far;
            // 
            // labelX5
            // 
            labelX5.BackColor = Color.Transparent;
            labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX5.Location = new Point(336, 17);
            labelX5.Margin = new Padding(4, 3, 4, 3);
            labelX5.Name = "labelX5";
            labelX5.RightToLeft = RightToLeft.Yes;
            labelX5.Size = new Size(71, 23);
            labelX5.TabIndex = 0;
            labelX5.Text = "از تاریخ:";
            labelX5.TextAlignment = StringAlignment.Far;
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.ColorTable = (DevComponents.DotNetBar.eButtonColor)6;
            BtnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnCancel.Image = Resources.stop;
            BtnCancel.ImagePosition = (DevComponents.DotNetBar.eImagePosition)1;
            BtnCancel.Location = new Point(12, 239);
            BtnCancel.Margin = new Padding(4, 3, 4, 3);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.RightToLeft = RightToLeft.Yes;
            BtnCancel.Size = new Size(127, 34);
            BtnCancel.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            BtnCancel.TabIndex = 7;
            BtnCancel.TabStop = false;
            BtnCancel.Text = "[لغو]   (Esc)";
            BtnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // BtnAccept
            // 
            BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnAccept.ColorTable = (DevComponents.DotNetBar.eButtonColor)6;
            BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnAccept.Image = Resources.accept1;
            BtnAccept.ImagePosition = (DevComponents.DotNetBar.eImagePosition)1;
            BtnAccept.Location = new Point(146, 239);
            BtnAccept.Margin = new Padding(4, 3, 4, 3);
            BtnAccept.Name = "BtnAccept";
            BtnAccept.RightToLeft = RightToLeft.Yes;
            BtnAccept.Size = new Size(288, 34);
            BtnAccept.Style = (DevComponents.DotNetBar.eDotNetBarStyle)9;
            BtnAccept.TabIndex = 6;
            BtnAccept.Text = "[ثبت]  (F5)";
            BtnAccept.Click += new EventHandler(BtnAccept_Click);
            // 
            // FrmMorakhasiDaily
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 280);
            Controls.Add(panelEx1);
            Font = new Font("Tahoma", 8F, FontStyle.Bold);
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmMorakhasiDaily";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[مرخصی روزانه]";
            Load += new EventHandler(FRMMorakhasiDaily_Load);
            KeyDown += new KeyEventHandler(FRMMorakhasiDaily_KeyDown);
            panelEx1.ResumeLayout(false);
            ((ISupportInitialize)personBindingSource).EndInit();
            paneldays.ResumeLayout(false);
            paneldays.PerformLayout();
            ResumeLayout(false);
        }

    }
}
