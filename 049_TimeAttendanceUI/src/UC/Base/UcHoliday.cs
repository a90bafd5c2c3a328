/*
 * Loads the Holiday records for ContextGuid, keeps them sorted by DateM in _listData, and filters
 * them into _listForDisplay by search words, an optional date range and two checkboxes before
 * binding the result to the grid and colouring its rows. Loading, searching and highlighting each
 * own a CancellationTokenSource, and starting a new run cancels the one before it. Background work
 * waits until the control has a window handle and then hands grid updates to the UI thread with
 * BeginInvoke. Add, edit, delete and the calendar update all end by calling LoadDataAsync again,
 * which then runs a search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Forms.Other;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint.UI;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.UC.Base;

public partial class UcHoliday : UserControl, IHasContext
{
    /// <summary>
    /// Passed to every data, settings and dialog call, so all records and settings read or written
    /// here belong to this context.
    /// </summary>
    public string ContextGuid { get; set; }

    /// <summary>
    /// Applied to the grid once, right after InitializeComponent.
    /// </summary>
    private Font _font;
    /// <summary>
    /// Full list sorted by DateM. It stays null until a load succeeds, and SearchAsync fetches it
    /// again while it is null.
    /// </summary>
    private List<Holiday> _listData;
    /// <summary>
    /// Filtered list that is bound to the grid. HighLightGridAsync and printing also read it.
    /// </summary>
    private SortableBindingList<Holiday> _listForDisplay;
    /// <summary>
    /// Each token source is cancelled and replaced whenever a new run of its kind starts, so an
    /// older run stops before it changes the grid.
    /// </summary>
    private CancellationTokenSource _loadDataToken;
    private CancellationTokenSource _searchToken;
    private CancellationTokenSource _highlightToken;
    /// <summary>
    /// Set at the very start of Dispose, so loops that poll IsDisposed stop even before base
    /// disposal has finished.
    /// </summary>
    private bool _isDisposed;

    public delegate void ExitUserControlEventHandler();

    public event ExitUserControlEventHandler ExitUserControl;

    /// <summary>
    /// Hides the base property so that async loops see the control as disposed as soon as Dispose
    /// begins.
    /// </summary>
    public new bool IsDisposed
    {
        get
        {
            return _isDisposed || base.IsDisposed;
        }
    }

    /// <summary>
    /// A second call returns at once. Cancelling all three token sources makes pending loops and
    /// BeginInvoke callbacks skip their work, and any exception here is logged rather than thrown.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;
            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;
            _highlightToken?.Cancel();
            _highlightToken?.Dispose();
            _highlightToken = null;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public UcHoliday(string contextGuid, Font font)
    {
        try
        {
            this._font = font;
            ContextGuid = contextGuid;
            InitializeComponent();
            DGrid.Font = _font;
            TxtSearch.Focus();
            // The date checkbox is set and the date texts are filled before their handlers are
            // attached at 626-628, so setup does not start extra searches. The other two
            // checkboxes are already unchecked, so setting them to false raises no event.
            ChbFromdate.Checked = true;
            ChbHoliday.Checked = false;
            ChbMonasebat.Checked = false;
            TxtDate1.Enabled = TxtDate2.Enabled = ChbFromdate.Checked;
            // Keeps the first five characters of today's converted date and appends fixed
            // month/day parts. When the string starts with a four-digit year and a separator, the
            // range runs from that year's 01/01 to 12/29.
            var dt = Calendar.MiladiToCalture(DateTime.Now);
            TxtDate1.Text = dt.Substring(0, 5) + "01/01";
            TxtDate2.Text = dt.Substring(0, 5) + "12/29";
            ChbFromdate.CheckedChanged += ChbFromdate_CheckedChanged;
            TxtDate1.TextChanged += TxtSearch_TextChanged;
            TxtDate2.TextChanged += TxtSearch_TextChanged;
            // On construction no earlier load exists, so the cancel does nothing. The Waiter shows
            // progress while LoadDataAsync runs.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            _ = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Fetches every holiday and sorts it by DateM. If the load was cancelled it returns without
    /// searching; otherwise it starts a fresh search token, which stops any running search. A
    /// cancellation exception is swallowed silently.
    /// </summary>
    public async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            _listData = (await Holiday.GetAllAsync(ContextGuid, token: token))?.OrderBy(p => p.DateM).ToList();
            if (token.IsCancellationRequested)
            {
                return;
            }

            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            var searchToken = _searchToken.Token;
            await SearchAsync(searchToken);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Reads the DateCalture cell of the current row. It returns "" when the grid is empty, there
    /// is no current row, or reading fails. Edit and delete convert this text back to a Miladi date
    /// to find the record.
    /// </summary>
    public string DateShInGrid
    {
        get
        {
            try
            {
                if (DGrid.RowCount > 0 && DGrid.CurrentRow != null)
                {
                    return DGrid[DGDateSh.Index, DGrid.CurrentRow.Index].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return "";
        }
    }

    /// <summary>
    /// Normalised, trimmed search text captured by Search. SearchAsync reads it rather than the
    /// text box.
    /// </summary>
    private string _searchString = "";

    /// <summary>
    /// Runs on every change of the search box, the two date boxes and the ChbHoliday/ChbMonasebat
    /// checkboxes. Each call cancels the previous search before queuing a new one behind a Waiter.
    /// </summary>
    protected void Search()
    {
        try
        {
            _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            var token = _searchToken.Token;
            _ = new Waiter("جستجو در لیست", this, SearchAsync(token));
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Builds a lazy chain of Where filters that only runs when ToSortableBindingList materialises
    /// it at 744. Every filter applies on top of the others.
    /// </summary>
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            // Fetches only when no list is loaded yet, for example after a failed load.
            _listData ??= (await Holiday.GetAllAsync(ContextGuid, token: token))
                    ?.OrderBy(p => p.DateM).ToList();
            _listForDisplay = null;
            var c = (IEnumerable<Holiday>)_listData;
            if (string.IsNullOrEmpty(_searchString))
            {
                _listForDisplay = _listData?.ToSortableBindingList(token);
            }
            else
            {
                // Splits on spaces, slashes, brackets, quotes and Latin and Persian punctuation,
                // so each remaining word becomes its own filter.
                foreach (var word in PacketParser.Text.SplitString(_searchString,
                             " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Every word must appear in Monasebat or in Description. For the text "a b", a
                    // record is kept only if "a" is in either field and "b" is in either field.
                    // Each foreach iteration has its own word variable, so each deferred Where
                    // keeps its own word.
                    c = c.Where(p => p.Monasebat.Contains(word) || p.Description.Contains(word));
                }
            }

            // Inclusive range on both ends. The date boxes are read while the list is enumerated,
            // not here.
            if (ChbFromdate.Checked)
            {
                c = c.Where(p => p.DateM >= PacketParser.Utilities.CalendarToMiladi(TxtDate1.Text) &&
                                 p.DateM <= PacketParser.Utilities.CalendarToMiladi(TxtDate2.Text));
            }

            if (ChbHoliday.Checked)
            {
                c = c.Where(p => p.StRasmi);
            }

            if (ChbMonasebat.Checked)
            {
                // Ordinal compare with "" is positive for any non-empty string and negative for
                // null, so only records that have a Monasebat text are kept.
                c = c.Where(p => string.Compare(p.Monasebat, "", StringComparison.Ordinal) > 0);
            }

            _listForDisplay = c.ToSortableBindingList(token);
            var countRecordTr = "تعداد ردیف";
            var count = _listForDisplay.Count;
            countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
            // BeginInvoke needs a window handle, so this polls every 100 ms until one exists. It
            // gives up if the control is disposed or the search is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }

            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            // The callback is queued, and state can change before it runs, so cancellation and
            // disposal are checked again inside it.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    holidayBindingSource.DataSource = _listForDisplay;
                    LblRowCount.Text = countRecordTr + @" : ";
                    CountRows.Text = count.ToString("N0");
                    // Counts only the displayed records whose StRasmi is true.
                    LblCountHol.Text = _listForDisplay.Count(q => q.StRasmi).ToString();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));

            // HighLightGridAsync waits one second first, which lets the queued binding above fill
            // the grid before rows are coloured.
            await HighLightGridAsync(token);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Insert, UpDate and Delete go through PerformClick, so each button handler's Enabled/Visible
    /// guard still applies.
    /// </summary>
    public void Insert()
    {
        BtnAdd.PerformClick();
    }

    public void UpDate()
    {
        BtnEdit.PerformClick();
    }

    public void Delete()
    {
        BtnDelete.PerformClick();
    }

    /// <summary>
    /// Checks the selected user's access level before opening the dialog. Records are reloaded only
    /// when the dialog returns OK.
    /// </summary>
    private async void BtnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            if (!BtnAdd.Enabled || !BtnAdd.Visible)
            {
                return;
            }

            if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.CanVacationHolidays(UserAttendance.SelectedUser
                    .AccessLevelMerg))
            {
                Utility.MessageBoxShowError(
                    "[با توجه به سطح دسترسی نرم افزار، شما اجازه ندارید تعطیلات رسمی ایجاد نمائید]", ContextGuid);
                return;
            }

            var frm = new FrmHoliday(ContextGuid);
            if (await frm.ShowAsync(this) == DialogResult.OK)
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                _ = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }

            frm.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Finds the record by turning the grid's calendar date back into a Miladi date, then opens the
    /// dialog with that record and date.
    /// </summary>
    private async void BtnEdit_Click(object sender, EventArgs e)
{
    try
    {
        if (!BtnEdit.Enabled || !BtnEdit.Visible)
            return;

        var dateM = LanguageAndCalendar.Instance.CaltureCalender.CalendarToMiladi(DateShInGrid);
        var holiday = await Holiday.GetAsync(ContextGuid, dateM);

        var frm = new FrmHoliday(ContextGuid, holiday, dateM);
        if (await frm.ShowAsync(this) == DialogResult.OK)
        {
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            _ = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
        }

        frm.Dispose();
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== حذف ==================
private async void BtnDelete_Click(object sender, EventArgs e)
{
    // Cancels any load in progress and reuses the new token for the fetch, the delete and the
    // reload. The confirmation defaults to the second button, and the reload is awaited directly
    // without a Waiter.
    try
    {
        if (!BtnDelete.Enabled || !BtnDelete.Visible)
            return;

        if (string.IsNullOrEmpty(DateShInGrid))
            return;

        _loadDataToken?.Cancel();
        _loadDataToken = new CancellationTokenSource();
        var token = _loadDataToken.Token;

        var holiday = await Holiday.GetAsync(
            ContextGuid, LanguageAndCalendar.Instance.CaltureCalender.CalendarToMiladi(DateShInGrid), token);

        if (FMessageBox.Show(
                PacketParser.Utilities.GetTranslate("[مایل به حذف تعطیلی انتخاب شده هستید ؟]"),
                PacketParser.Utilities.GetTranslate("[هشدار]"),
                FMessageBox.FMessageBoxButtons.YesNo,
                FMessageBox.FMessageBoxIcon.Question,
                FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return;

        await holiday.DeleteAsync(token);
        await LoadDataAsync(token);
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== جستجو: Enter ==================
private void TxtSearch_Enter(object sender, EventArgs e)
{
    try
    {
        TxtSearch.SelectAll();
        TxtSearch.BackColor = Color.Yellow;
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== جستجو: Leave ==================
private void TxtSearch_Leave(object sender, EventArgs e)
{
    try
    {
        TxtSearch.BackColor = Color.White;
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== جستجو: KeyDown ==================
private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
{
    try
    {
        // Return or Down moves the focus from the search box into the grid.
        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Down)
        {
            DGrid.Focus();
        }
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== گرید: DoubleClick ==================
private void DGrid_DoubleClick(object sender, EventArgs e)
{
    BtnEdit.PerformClick();
}

// ================== گرید: KeyPress ==================
private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
{
    // A letter or digit typed in the grid replaces the search text with that character. That
    // raises TextChanged and a new search, and the large SelectionStart puts the caret at the end.
    try
    {
        if (!PacketParser.Text.IsStringOrNumber(e.KeyChar))
            return;

        TxtSearch.Focus();
        TxtSearch.Text = e.KeyChar.ToString();
        TxtSearch.SelectionStart = 9999;
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== گرید: KeyDown ==================
private void DGrid_KeyDown(object sender, KeyEventArgs e)
{
    try
    {
        // Editing on Enter; marking the key handled keeps the grid from also moving to the next
        // row.
        if (e.KeyCode != Keys.Return)
            return;

        BtnEdit.PerformClick();
        e.Handled = true;
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== هایلایت گرید ==================
public async Task HighLightGridAsync(CancellationToken token)
{
    // Colours every grid row by its StRasmi cell, using the two colours from the settings. It runs
    // after each search, after a grid sort and after the colours change.
    try
    {
        await Task.Delay(1000);
        if (token.IsCancellationRequested || IsDisposed)
            return;

        if (_listForDisplay == null || _listForDisplay.Count <= 0)
            return;

        var cRasmi = Color.Red;
        var cghRasmi = Color.Black;

        var ts = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
        // The settings store colours as ARGB integers, and 0 means not set, so the colours of
        // ucTatili1 are used instead. A colour whose ARGB value is 0 therefore reads back as
        // unset.
        cRasmi = ts.Rasmi == 0 ? ucTatili1.Rasmi : Color.FromArgb(ts.Rasmi);
        cghRasmi = ts.GhRasmi == 0 ? ucTatili1.GhRasmi : Color.FromArgb(ts.GhRasmi);

        while (!IsHandleCreated)
        {
            await Task.Delay(100);
            if (IsDisposed || token.IsCancellationRequested)
                return;
        }

        if (IsDisposed || token.IsCancellationRequested)
            return;

        BeginInvoke(new Action(() =>
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                for (var i = 0; i < DGrid.RowCount; i++)
                {
                    var st = false;
                    // A cell whose value prints as empty counts as StRasmi; otherwise the checkbox
                    // cell's value is converted to bool.
                    if (DGrid[DGSTRasmi.Index, i].Value.ToString() == "")
                        st = true;
                    else if (DGrid.Rows[i].Cells[DGSTRasmi.Index] is DataGridViewCheckBoxCell cbx)
                        st = Convert.ToBoolean(cbx.Value);

                    if (st)
                        DGrid.Rows[i].DefaultCellStyle.ForeColor = cRasmi;
                    else
                        DGrid.Rows[i].DefaultCellStyle.ForeColor = cghRasmi;
                }
            }
            catch (OperationCanceledException)
            {
            }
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

// ================== چاپ ==================
public void Print()
{
    BtnPrint.PerformClick();
}

// ================== تغییر رنگ تعطیلی ==================
private async void ucTatili1_ColorTatiliChanedEvent()
{
    // Saves the colours picked in ucTatili1 before recolouring, so the highlight reads the new
    // values back from the settings. It cancels the load token and uses the new one for both
    // steps.
    try
    {
        _loadDataToken?.Cancel();
        _loadDataToken = new CancellationTokenSource();
        var token = _loadDataToken.Token;

        await SaveColorAsync(token);
        await HighLightGridAsync(token);
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

/// <summary>
/// Stores the ForeColor of the two labels in ucTatili1 as ARGB integers, which HighLightGridAsync
/// later turns back with Color.FromArgb.
/// </summary>
private async Task SaveColorAsync(CancellationToken token)
{
    try
    {
        var ts = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
        ts.Rasmi = ucTatili1.lBLRasmi.ForeColor.ToArgb();
        ts.GhRasmi = ucTatili1.LBLGhRasmi.ForeColor.ToArgb();
        await ts.SaveAsync(ContextGuid, token);
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

/// <summary>
/// Prints the filtered display list rather than the full list. Each record becomes an anonymous
/// object that adds its converted calendar date as DateCalture.
/// </summary>
private async void BtnPrint_Click(object sender, EventArgs e)
{
    try
    {
        if (!BtnPrint.Enabled || !BtnPrint.Visible)
            return;

        DGrid.Focus();
        var ll = _listForDisplay.Select(i =>
            (object)new { i.DateM, i.Day, i.Description, i.Monasebat, i.StRasmi, DateCalture = Calendar.MiladiToCalture(i.DateM) })
            .ToList();

        var frm = new FrmPrint(ContextGuid, EnumPrintShow.HolidayList, ll);
        await frm.ShowAsync(this);
        frm.Dispose();
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

private void TxtSearch_TextChanged(object sender, EventArgs e)
{
    Search();
}

// ================== رفتن به ماه (F1 تا F12) ==================
public void GotoMonth(KeyEventArgs e)
{
    // F1 to F12 are consecutive key values, so F1 maps to month 1 and F3 to month 3. The year
    // comes from today's date. Setting the checkbox and both date texts raises the search
    // handlers.
    try
    {
        if (e.KeyCode is <= Keys.F12 and >= Keys.F1)
        {
            var date = Calendar.MiladiToCalture(DateTime.Now);
            var month = (short)((int)e.KeyCode - (int)Keys.F1 + 1);
            var year = LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate(date);
            ChbFromdate.Checked = true;
            TxtDate1.Text = Calendar.MiladiToCalture(
                LanguageAndCalendar.Instance.CaltureCalender.StartDayOfMonth((short)month, year, "00:00:00"));
            TxtDate2.Text = Calendar.MiladiToCalture(
                LanguageAndCalendar.Instance.CaltureCalender.EndDayOfMonth((short)month, year, "23:59:59"));
        }
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

/// <summary>
/// Keeps both date boxes enabled only while the range filter is on. It searches directly with a new
/// token instead of going through Search and a Waiter.
/// </summary>
private async void ChbFromdate_CheckedChanged(object sender, EventArgs e)
{
    try
    {
        TxtDate1.Enabled = ChbFromdate.Checked;
        TxtDate2.Enabled = ChbFromdate.Checked;
        _searchToken?.Cancel();
        _searchToken = new CancellationTokenSource();
        var token = _searchToken.Token;
        await SearchAsync(token);
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

// ================== بروزرسانی تقویم ==================
private void BtnUpdateTaghvim_Click(object sender, EventArgs e)
{
    // After confirmation the button is disabled and UpdateTaghvimAsync runs on a thread-pool
    // thread behind a Waiter. It is re-enabled in that method's finally block.
    try
    {
        if (FMessageBox.Show(
                PacketParser.Utilities.GetTranslate(
                    "[تمامی اطلاعات تقویم در بازه انتخاب شده جایگزین خواهد شد. آیا بروزرسانی انجام شود؟] "),
                PacketParser.Utilities.GetTranslate("[بروزرسانی تقویم ]"),
                FMessageBox.FMessageBoxButtons.YesNo,
                FMessageBox.FMessageBoxIcon.Question) == DialogResult.Yes)
        {
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            BtnUpdateTaghvim.Enabled = false; // غیرفعال شدن دکمه حین انجام عملیات

            var task = Task.Run(async () => { await UpdateTaghvimAsync(token); });
            _ = new Waiter("در حال بروزرسانی تقویم", this, task);
        }
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
}

/// <summary>
/// Fetches the web calendar and saves each entry whose DateM lies inside the selected range,
/// inclusive, as a Holiday, then reloads and shows a notification. A reported error is shown, and
/// an empty or null list shows a connection-error message instead.
/// </summary>
private async Task UpdateTaghvimAsync(CancellationToken token)
{
    try
    {
        // 1) گرفتن از وب سرویس
        var retV = await WebCalendar.GetAllAsync(token);
        if (retV.HasError)
        {
            Utility.MessageBoxShow(retV.ErrorMessage, ContextGuid);
            return;
        }

        var lst = retV.value;
        if (lst != null && lst.Count > 0)
        {
            // Runs on a thread-pool thread, so the date boxes are read through Invoke on the UI
            // thread.
            var dateTo = LanguageAndCalendar.Instance.CaltureCalender.CalendarToMiladi(
                (string)Invoke(new Func<string>(() => TxtDate2.Text)));
            var dateFrom = LanguageAndCalendar.Instance.CaltureCalender.CalendarToMiladi(
                (string)Invoke(new Func<string>(() => TxtDate1.Text)));
            foreach (var p in lst)
            {
                if(p == null
                   || p.DateM > dateTo
                   || p.DateM < dateFrom)
                    continue;
                var hh = new Holiday(ContextGuid)
                {
                    DateM = p.DateM,
                    Description = p.Description,
                    Monasebat = p.Monasebat,
                    StRasmi = p.STRasmi
                };
                await hh.SaveAsync(token);
            }

            // Waits for a window handle, because LoadDataAsync ends by posting grid updates to the
            // control.
            while (!IsHandleCreated && !IsDisposed)
            {
                await Task.Delay(100);
            }

            if (IsDisposed)
            {
                return;
            }

                await LoadDataAsync(token);
                Utility.MessageBoxShowByNotif(true, NotificationEnum.Success, "[تقویم در بازه انتخاب شده بروز شد]", "",
                    3);
        }
        else
        {
            Utility.MessageBoxShowError("[بدلیل خطای ارتباطی بروزرسانی انجام نشد.]", ContextGuid);
        }
    }
    catch (Exception ex)
    {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
    }
    finally
    {
        // Runs after success, early return or exception, so the button is re-enabled unless the
        // control has been disposed.
        while (!IsHandleCreated && !IsDisposed)
        {
            await Task.Delay(100);
        }

        if (!IsDisposed)
        {
            Invoke((Action)(() =>
            {
                try
                {
                    BtnUpdateTaghvim.Enabled = true; // فعال شدن دوباره دکمه
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }));
        }
    }
}

/// <summary>
/// Sorting rebuilds the row order, so the row colours are applied again. Its own token keeps a sort
/// from cancelling a load or a search.
/// </summary>
private async void DGrid_Sorted(object sender, EventArgs e)
{
    try
    {
        _highlightToken?.Cancel();
        _highlightToken = new CancellationTokenSource();
        var token = _highlightToken.Token;
        await HighLightGridAsync(token);
    }
    catch (Exception ex)
    {
        Log.Error(ex, "");
    }
}

}
