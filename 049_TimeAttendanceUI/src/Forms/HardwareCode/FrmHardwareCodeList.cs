/*
 * Shows a searchable, filterable grid of hardware-code rows, leaving out any row whose DeviceId is
 * in the list passed in, lets the user pick one, and lists recent log entries for the current row
 * in a side grid. The constructor starts LoadDataAsync, which fetches the rows and then fires
 * LoadDevicesNameAsync, to fill the flow panel with one check box per device name, and
 * SearchAsync, to filter the rows into the grid. Text edits and check box changes share
 * _searchToken: each cancels the previous request, waits 200 ms and reruns SearchAsync, so only
 * the latest request reaches the grid. Moving the grid's current row sets SelectedCodCus, which
 * cancels the previous log lookup and starts BindTaradodsAsync. Selecting a row fills
 * SelectedDeviceName, SelectedDeviceId and SelectedHardwareCode and closes the form with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.User;
using Serilog;

namespace TimeAttendanceUI.Forms.HardwareCode
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    /// <summary>
    /// فرم بارگذاری، نمایش و جستجو در لیست کدهای سخت افزاری (کارت ها)
    /// </summary>
    public partial class FrmHardwareCodeList : FormCustom.BaseForm
    {
        #region "متغیرهای کلاس"
        /// <summary>
        /// آیا فرم Dispose شده است
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Token source for the load started in the constructor; a new source is created for each
        /// load.
        /// </summary>
        private CancellationTokenSource? _loadDataToken;
        /// <summary>
        /// توکن برای جستجو و فیلتر
        /// </summary>
        private CancellationTokenSource? _searchToken = new CancellationTokenSource();
        /// <summary>
        /// لیست کامل داده های کدهای سخت افزاری
        /// </summary>
        private List<HardwareCodeCUSView> _dGridLists = new List<HardwareCodeCUSView>();
        /// <summary>
        /// لیست داده های کدهای سخت افزاری برای نمایش
        /// </summary>
        private IEnumerable<HardwareCodeCUSView> _dGridListsForDisplay = [];
        /// <summary>
        /// متن جستجو
        /// </summary>
        private string? _searchString = String.Empty;
        /// <summary>
        /// شماره شناسه دستگاه منتخب
        /// </summary>
        public short SelectedDeviceId = 0;
        /// <summary>
        /// کدهای سخت افزاری منتخب
        /// </summary>
        public string? SelectedHardwareCode;
        /// <summary>
        /// نام دستگاه منتخب
        /// </summary>
        public string? SelectedDeviceName = null;
        /// <summary>
        /// شماره شناسه دستگاه همان شماره شناسه پرسنل در دستگاه
        /// </summary>
        private List<short>? _lstIdDevice;
        #endregion
        /// <summary>
        /// آیا فرم Dispose شده است
        /// </summary>
        private new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Translation cache keyed by bracketed Persian text; SetTrDictionary fills it, and
        /// LoadDataAsync uses the literal Persian text when a key is absent.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        #region "constractor"
        /// <summary>
        /// سازنده فرم
        /// </summary>
        public FrmHardwareCodeList(string contextGuid, Person? person, List<short> lstIdDevice)
            : base(contextGuid)
        {
            try
            {
                _lstIdDevice = lstIdDevice;
                // Must run before LoadDataAsync starts, because that method reads these
                // translations synchronously, before its first await.
                SetTrDictionary();
                // Controls must exist before the focus and visibility calls below and before the
                // load's UI callbacks touch them.
                InitializeComponent();
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // LoadDataAsync runs on this thread up to its first await, and the running task is
                // handed to the Waiter; the discard drops the Waiter reference.
                _ = new Waiter("بارگذاری داده", this, LoadDataAsync(person, lstIdDevice, token));
                TxtSearch.Focus();
                // The designer hides BtnSelect; Enter and double-click select a row only while it
                // is visible.
                BtnSelect.Visible = true;


            }
            catch (Exception exception)
            {
                // Failures are logged and not rethrown, so the caller still receives a form
                // object.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion
        /// <summary>
        /// بارگذاری فرم
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs? e)
        {
            try
            {
                // The property pattern fails when SelectedUser, AccessLevelMerg or Gharardad is
                // null or when GharardadMain is not true; in each case the form closes before
                // base.OnLoad runs.
                if (UserAttendance.SelectedUser is not { AccessLevelMerg.Gharardad.GharardadMain: true })
                {
                    Close();
                    return;
                }

                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// آزاد سازی منابع سیستمی استفاده شده
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated Dispose calls return here; _isDisposed also feeds IsDisposed, which
                // every background loop polls.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Cancelling makes any pending debounce or running SearchAsync return at its next
                // check.
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                _lstIdDevice = null;
                // The lists are released; the code paths that read them check IsDisposed first.
                _dGridLists = null!;
                _dGridListsForDisplay = null!;
                // Disposes the binding sources and the context menu that were created with this
                // container.
                components?.Dispose();
                base.Dispose(disposing);

            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        #region "Events"

        /// <summary>
        /// رویداد متن ورودی توسط کاربر تغییر داده شد
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The text passes through FixString, and null becomes empty; SearchAsync reads the
                // result from this field, not from an argument.
                _searchString = PacketParser.Text.FixString(TxtSearch.Text) ?? "";
                // ReSharper disable once MethodSupportsCancellation
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                // Debounce: typing "abc" quickly cancels the runs started for "a" and "ab" before
                // their 200 ms delay ends, so only "abc" is searched.
                await Task.Delay(200);
                if (token.IsCancellationRequested)
                    return;
                // ReSharper disable once MethodSupportsCancellation
                await Task.Run(() => SearchAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// تابع جستجو
        /// </summary>
        /// <param name="token"></param>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Starts from a copy of the full list; each filter below narrows only this local
                // sequence.
                IEnumerable<HardwareCodeCUSView> display = _dGridLists?.ToList()!;
                List<string?> checkedDeviceType = [];
                // Collects the text of every checked box in the flow panel; an empty list means no
                // device filter is applied.
                checkedDeviceType.AddRange(from CheckBox? control in flowLayoutPanel1.Controls
                                           where control is { Checked: true }
                                           select control.Text);

                // Words combine with AND: for "ali 12", a row must contain "ali" and also "12",
                // each in DeviceName, FullName or HardwareCode, using case-sensitive
                // string.Contains.
                if (!string.IsNullOrEmpty(_searchString))
                    foreach (var word in _searchString.SplitString())
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        if (string.IsNullOrEmpty(word))
                            continue;
                        // Each Where is deferred and captures its own loop word, so the filters
                        // all run only when the result is enumerated.
                        display = display
                            ?.Where(p => p.DeviceName?.Contains(word) == true ||
                                        p.FullName?.Contains(word) == true ||
                                        p.HardwareCode?.Contains(word) == true)!;

                    }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Keeps rows whose DeviceName exactly equals the text of a checked box; building
                // lstDevice also enumerates the word filters.
                if (checkedDeviceType.Count > 0)
                {
                    List<HardwareCodeCUSView> lstDevice = [];
                    lstDevice.AddRange(from HardwareCodeCUSView codeCUSView in display
                                       where codeCUSView.DeviceName != null && checkedDeviceType.Contains(codeCUSView.DeviceName)
                                       select codeCUSView);
                    display = lstDevice;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // This is string order, so in descending order "9" comes before "10".
                display = display?.OrderByDescending(x => x.HardwareCode)!;
                // Invoke needs a window handle, so this waits in 100 ms steps; disposal or
                // cancellation ends the wait.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // Invoke blocks this task until the grid and the label are updated on the UI
                // thread.
                Invoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // The sequence is still deferred, so ToSortableBindingList and Count each
                        // enumerate it and rerun the filters.
                        _dGridListsForDisplay = display;
                        HardwareCodesBindingSource.DataSource = _dGridListsForDisplay?.ToSortableBindingList();
                        // N0 adds group separators and no decimals, e.g. 1234 shows as 1,234 in a
                        // culture that uses commas.
                        LblCount.Text = _dGridListsForDisplay?.Count().ToString("N0") ?? "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion

        #region "Events Form"


        /// <summary>
        /// رویداد کلید بالا، پایین و... در بالای کل فرم
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void FrmHardwareCode_KeyDown(object? sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    e.Handled = true;
                    // Escape returns Cancel, so the caller gets no selection.
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case Keys.F12:
                    e.Handled = true;
                    var frm = new FrmCalc(ContextGuid);
                    // The calculator form is disposed only after ShowAsync completes.
                    await frm.ShowAsync(this);
                    frm.Dispose();
                    break;
                case Keys.Return:
                    e.Handled = true;
                    // Enter selects only when the grid already has focus and BtnSelect is visible;
                    // otherwise the first Enter just moves focus to the grid.
                    if (DGrid.Focused)
                    {
                        if (BtnSelect.Visible)
                            BtnSelect.PerformClick();
                    }
                    else
                        DGrid.Focus();
                    break;
                case Keys.Down:
                    // Down is handled only from the search box and passes through in the grid,
                    // where it moves between rows.
                    if (TxtSearch.Focused)
                    {
                        e.Handled = true;
                        DGrid.Focus();
                    }
                    break;
            }
        }
        /// <summary>
        /// رویداد دابل کلیک دکمه موس روی جدول گرید
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            // Uses the same visibility gate as Enter, so both paths stay consistent.
            if (BtnSelect.Visible)
                BtnSelect.PerformClick();
        }

        /// <summary>
        /// رویداد کلیک دکمه انتخاب
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            try
            {
#pragma warning disable CS8602
                // With no current row, for example when filtering leaves the grid empty, the
                // selection fields stay unchanged and the form stays open.
                if (DGrid.CurrentRow == null)
                    return;
                // Values are read from cells by column index, so they follow the bound DeviceName,
                // DeviceId and HardwareCode. Convert.ToInt16 throws for a DeviceId outside the
                // short range; the exception is logged and the form stays open.
                SelectedDeviceName = DGrid.CurrentRow.Cells[DeviceName.Index].Value.ToString();
                SelectedDeviceId = Convert.ToInt16(DGrid.CurrentRow.Cells[DgDeviceId.Index].Value.ToString());
                SelectedHardwareCode = DGrid.CurrentRow.Cells[DGhardwareCode.Index].Value.ToString();
#pragma warning restore 
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        #endregion

        #region "  Event and Methods   "
        /// <summary>
        /// بارگذاری اطلاعات موجود در فرم بچه و مشخصاتی که در فرم پدر نباید تغییر کند
        /// </summary>
        /// <param name="person"></param>
        /// <param name="lstIdDevice"></param>
        /// <param name="token"></param>
        private async Task LoadDataAsync(Person? person, List<short>? lstIdDevice, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;
                // A null person is replaced with a new Person built from the context, so the title
                // text still has a FullName source.
                person ??= new Person(ContextGuid);
                // TitleId 1 picks the first honorific and any other value picks the second;
                // translated values replace them only when both keys are present.
                var jensiat = person.TitleId == 1 ? "آقای " : "خانم ";

                if (trDictionary.TryGetValue("[آقای]", out var tr) && trDictionary.TryGetValue("[خانم]", out var tr2))
                {
                    jensiat = person.TitleId == 1 ? tr : tr2;
                }
                // The do-while always waits at least 100 ms, then repeats until the handle exists;
                // disposal or cancellation stops the load.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                // BeginInvoke posts the title update without waiting, so the data fetch below
                // starts at once.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        Text = "انتخاب کد سخت افزاری " + jensiat + " " + person.FullName;
                        if (trDictionary.TryGetValue("[انتخاب کد سخت افزاری]", out var tr))
                        {
                            // The translated prefix overrides the literal title set just above
                            // when its key exists.
                            Text = tr + " " + jensiat + " " + person.FullName;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

                // The ! operator requires lstIdDevice to be non-null; rows whose DeviceId is in
                // that list are left out.
                _dGridLists = (await HardwareCodeCUSView.GetAllAsync(ContextGuid, token)).Where(p => !lstIdDevice!.Contains(p.DeviceId)).ToList();
                // Both tasks start without being awaited and share the load token; SearchAsync
                // fills the grid from the list assigned just above.
                _ = LoadDevicesNameAsync(token);
                _ = SearchAsync(token);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion

        /// <summary>
        /// Adds each of the three keys only if it is missing, so a repeated call keeps the values
        /// already stored.
        /// </summary>
        private void SetTrDictionary()
        {
            try
            {
                trDictionary ??= new Dictionary<string, string>();
                if (!trDictionary.TryGetValue("[آقای]", out string? val))
                {
                    trDictionary.Add("[آقای]", PacketParser.Utilities.GetTranslate("[آقای]"));
                }
                if (!trDictionary.TryGetValue("[خانم]", out val))
                {
                    trDictionary.Add("[خانم]", PacketParser.Utilities.GetTranslate("[خانم]"));
                }
                if (!trDictionary.TryGetValue("[انتخاب کد سخت افزاری]", out val))
                {
                    trDictionary.Add("[انتخاب کد سخت افزاری]", PacketParser.Utilities.GetTranslate("[انتخاب کد سخت افزاری]"));
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

        }


        #region" گزارشات گرید"
        /// <summary>
        /// نام دستگاه ها به صورت چک باکس
        /// </summary>
        private async Task LoadDevicesNameAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;
                // Builds one box per returned device, labelled with its DeviceName; two devices
                // with the same name give two boxes that filter identically.
                var lstDeviceName = (await DeviceInfo.GetAllAsync(ContextGuid))!.Select(p => p.DeviceName);
                List<Control> checkBoxList = [];
                foreach (var deviceName in lstDeviceName)
                {
                    CheckBox checkBox = new CheckBox
                    {
                        Text = deviceName,
                        AutoSize = true,
                        Checked = false,
                    };
                    // Each box reruns the search through the debounce it shares with the text box.
                    checkBox.CheckedChanged += ChkDeviceType_CheckedChanged;
                    // Checked inside the loop so that a disposed form stops before the remaining
                    // boxes are built.
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    checkBoxList.Add(checkBox);
                }

                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);
                Invoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        // Clearing before AddRange makes a repeated load replace the boxes instead
                        // of appending to them.
                        flowLayoutPanel1.Controls.Clear();
                        flowLayoutPanel1.Controls.AddRange(checkBoxList.ToArray());
                    }
                    catch (Exception ex)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// فیلتر کدهای سخت افزاری بر اساس نوع کنترلر
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ChkDeviceType_CheckedChanged(object? sender, EventArgs e)
        {
            try
            {
                // ReSharper disable once MethodSupportsCancellation
                _searchToken?.Cancel();
                // Shares _searchToken with the text handler, so a check change cancels a pending
                // text search and the reverse. Here SearchAsync starts on the UI thread instead of
                // through Task.Run.
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                await Task.Delay(200);
                if (token.IsCancellationRequested)
                    return;
                // ReSharper disable once MethodSupportsCancellation
                await SearchAsync(token);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion

        /// <summary>
        /// Replaced each time the current row changes, so only the newest lookup can bind its
        /// results.
        /// </summary>
        private CancellationTokenSource _tokenBindTaradod = new CancellationTokenSource();
        /// <summary>
        /// بایند تردد های اخیر شخص بر اساس کارت منتخب
        /// </summary>
        /// <param name="token"></param>
        private async Task BindTaradodsAsync(CancellationToken token)
        {
            try
            {
                // Waits at least 500 ms before querying, which gives a quick later row change time
                // to cancel this lookup before it reaches the database.
                do
                {
                    await Task.Delay(500);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);
                List<TimeAttendanceDAL.Dal.Taradod.LogOnPersonel>? findTaradod = null;
                // With no selected row, findTaradod stays null and the detail source is set to
                // null.
                if (SelectedCodCus != null)
                {
                    // A null HardwareCode is sent as 0; the lookup also receives the row's
                    // DeviceId and the token.
                    var tradods = await TimeAttendanceDAL.Dal.Taradod.LogOnPersonel.GetLastTaradodsAsync(ContextGuid, SelectedCodCus.HardwareCode?.ParseToInt() ?? 0, SelectedCodCus.DeviceId, 17, token: token);
                    findTaradod = tradods;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // A newer selection may have cancelled this lookup after the query
                        // returned, so the check is repeated on the UI thread.
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        bindingSourceTaradods.DataSource = findTaradod?.ToSortableBindingList();
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        private HardwareCodeCUSView? selectedCodCus;

        public HardwareCodeCUSView? SelectedCodCus
        {
            get => selectedCodCus;
            private set
            {
                // The same reference counts as no change, so rebinding the same row does not
                // restart the lookup.
                if (ReferenceEquals(selectedCodCus, value))
                    return;
                selectedCodCus = value;
                // ReSharper disable once MethodSupportsCancellation
                _tokenBindTaradod?.Cancel();
                _tokenBindTaradod = new CancellationTokenSource();
                var token = _tokenBindTaradod.Token;
                _ = BindTaradodsAsync(token);

            }
        }
        private void HardwareCodesBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Current is null when the list is empty; the cast then gives null, and the detail
            // grid is cleared after the delay.
            SelectedCodCus = (HardwareCodeCUSView)HardwareCodesBindingSource.Current;
        }
    }
}
