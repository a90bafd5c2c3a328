/*
 * Shows a grid of person leave, overtime and mission requests that can be filtered and
 * bulk-selected, and lets the user edit, confirm, reject or remove them. Initialize stores the
 * context, sets the date range, subscribes to LeaveSaved and starts SearchAsync. SearchAsync loads
 * the full collection once into _list, reads the status checkboxes on the UI thread, and hands off
 * to BindDataAsync on the thread pool. BindDataAsync filters the collection, fills in names and
 * shift times, then binds the result on the UI thread. Every filter change, save event, accepted
 * edit or successful removal cancels the previous _searchToken before starting a new search, so
 * older runs stop at their next token check. Confirm and reject are not handled here but raised as
 * events to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Attendance;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility;
using Encoding = System.Text.Encoding;

namespace TimeAttendanceUI.AttPersonLeave;
#pragma warning disable CP040
public partial class UcAttPersonLeave : UserControl
#pragma warning restore CP040
{
    private bool _isDisposed;
    /// <summary>
    /// Cancels the previous BindDataAsync run when SearchAsync schedules a new one; each instance
    /// also cancels itself after 60 seconds.
    /// </summary>
    private CancellationTokenSource _loadDataToken;

    /// <summary>
    /// Shared by every handler that restarts SearchAsync: the old source is cancelled before a new
    /// 60-second source replaces it, so only the newest search survives its token checks.
    /// </summary>
    private CancellationTokenSource _searchToken;

    /// <summary>
    /// Same cancel-and-replace pattern as _searchToken, but for HightlightAsync after bulk
    /// selection changes.
    /// </summary>
    private CancellationTokenSource _hightlightToken;

    /// <summary>
    /// Raised with the checked rows, or with the current row when none are checked; see
    /// ConfirmMenuStrip_Click_1.
    /// </summary>
    public event Action<List<AttPersonLeaveBusiness>> OnConfirm;
    /// <summary>
    /// Raised with CurrentItem, which is null when the grid has no current row.
    /// </summary>
    public event Action<AttPersonLeaveBusiness> OnReject;
    /// <summary>
    /// Mirrors BindingSourceAttPersonLeaveBusiness.Current and is updated by its CurrentChanged
    /// handler.
    /// </summary>
    public AttPersonLeaveBusiness CurrentItem { get; private set; }
    public string ContextGuid { get; private set; }
    /// <summary>
    /// Full unfiltered collection, loaded once by SearchAsync through ??= and never reassigned in
    /// this control. Later searches refilter the same objects, which BindDataAsync edits in place.
    /// </summary>
    private IEnumerable<AttPersonLeaveBusiness> _list;
    /// <summary>
    /// Last result bound to the grid and assigned only on the UI thread. Unless a name search ran,
    /// it is a deferred query over _list, so enumerating it applies the filters again.
    /// </summary>
    private IEnumerable<AttPersonLeaveBusiness> _filteredList;

    /// <summary>
    /// Checked before every async step and inside every BeginInvoke callback, so no work touches
    /// controls after disposal.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #region Initialize

    /// <summary>
    /// Must run before searches can load data, because ContextGuid stays null until it is set here.
    /// </summary>
    public void Initialize(string contextGuid, CancellationToken token = default)
    {
        try
        {
            ContextGuid = contextGuid;
            // Default range is two days ago through today. BindDataAsync compares date parts only,
            // so on the 10th it keeps requests dated the 8th, 9th and 10th.
            DateBoxFrom.MiladiDate = DateTime.Now.AddDays(-2);
            DateBoxTo.MiladiDate = DateTime.Now;

            var busAgg = EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator;
            // Any saved leave starts a new search through PersonLeave_LeaveSaved.
            busAgg.Events.PersonLeave.LeaveSaved += PersonLeave_LeaveSaved;
            // Shows the loading wait UI over this control while the SearchAsync task, already
            // started here, runs.
            Waiter waiter = new(
                "بارگذاری داده",
                this,
                SearchAsync(token),
                false,
                EnWaiterType.OnlyLoadingWait
            );
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            // Acts as a debounce: when a newer call cancels this token within 300 ms, the check
            // below returns and no load or bind happens.
            await Task.Delay(300);

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // Loads from the business layer only on the first successful call. After that, every
            // search reuses the cached collection.
            _list ??= await AttPersonLeaveBusiness.GetAllAsync(ContextGuid, default);

            if (_list is null)
                return;

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // The checkbox states are read on the UI thread, which is why the status list is built
            // inside BeginInvoke.
            BeginInvoke((Action)(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    // Accepted also covers Edited, and Pending also covers FromMobile. When no
                    // status box is checked the list stays empty, and BindDataAsync then applies
                    // no status filter at all.
                    var list = new List<EnPersonLeaveStatus>();
                    if (chbAcceped.Checked)
                    {
                        list.Add(EnPersonLeaveStatus.Accepted);
                        list.Add(EnPersonLeaveStatus.Edited);
                    }

                    if (chbPending.Checked)
                    {
                        list.Add(EnPersonLeaveStatus.Pending);
                        list.Add(EnPersonLeaveStatus.FromMobile);
                    }

                    if (chbFailed.Checked)
                        list.Add(EnPersonLeaveStatus.Reject);
                    if (chbRemoved.Checked)
                        list.Add(EnPersonLeaveStatus.Remved);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);

                    // The bind stops if either source is cancelled: this search was superseded, or
                    // another bind was scheduled or timed out.
                    CancellationTokenSource tk =
                        CancellationTokenSource.CreateLinkedTokenSource(token,
                            _loadDataToken.Token);
                    _ = Task.Run(() => BindDataAsync(list, tk.Token));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Applies the filters in order: date, status, type, quiddity, then name. Between steps it
    /// enriches the items, and at the end it binds them.
    /// </summary>
    private async Task BindDataAsync(List<EnPersonLeaveStatus> statusList, CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;
            IEnumerable<AttPersonLeaveBusiness> filteredList = _list;

            var toDate = DateBoxTo.MiladiDate.Date;
            var fromDate = DateBoxFrom.MiladiDate.Date;

            // Inclusive on both ends and compared on RequestDate's date part, so the time of day
            // is ignored.
            filteredList = filteredList?.Where(p => p.RequestDate.Date >= fromDate && p.RequestDate.Date <= toDate);

            if (statusList?.Any() == true)
                filteredList =
                    filteredList?.Where(x => statusList.Contains(x.LeaveStatus));

            // Filters by type only when exactly one of Daily and Hourly is checked. With both or
            // neither checked, every type is kept.
            if (ChbHourly.Checked == false && ChbDaily.Checked == true)
                filteredList = filteredList?.Where(p => p.Type != EnPersonLeaveType.Hourly);

            if (ChbDaily.Checked == false && ChbHourly.Checked == true)
                filteredList = filteredList?.Where(p => p.Type != EnPersonLeaveType.Daily);

            // At most one of these three radio filters applies, because the radios share
            // groupBox5.
            if (rbtnLeave.Checked)
                filteredList = filteredList?.Where(q => q.Quiddity == EnPersonLeaveQuiddity.Leave);

            if (rbtnOverTime.Checked)
                filteredList = filteredList?.Where(q => q.Quiddity == EnPersonLeaveQuiddity.OverTime);

            if (rbtnMission.Checked)
                filteredList = filteredList?.Where(q => q.Quiddity == EnPersonLeaveQuiddity.Mission);

            // Names are filled in for every remaining item before the text search, because the
            // search matches against FullName. A person that is not found gets a fixed placeholder
            // name.
            foreach (var item in filteredList)
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                Person p = await Person.GetBypersonGuidAsync(ContextGuid, item.PersonGuid, token);
                if (p != null)
                    item.FullName = p.FullName;
                else
                    item.FullName = "نامشخص";
            }

            // Each space-separated word of the normalised search text must appear in FullName. For
            // example, two words keep only names containing both of them, and ToList fixes the
            // result at that point.
            var sss = PacketParser.Text.FixString(TbxSerach.Text).Trim();
            if (sss != "")
            {
                var words = sss.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in words)
                    filteredList = filteredList.Where(p => p.FullName.Contains(item)).ToList();
            }

            // Daily items get their displayed times from the person's shift on DateFrom. Items
            // with no person, contract or shift keep their stored times.
            foreach (var item in filteredList)
            {
                if (item.Type != EnPersonLeaveType.Daily)
                    continue;

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var p = await Person.GetBypersonGuidAsync(ContextGuid, item.PersonGuid, token);
                if (p is null)
                    continue;

                // Finds the person's contract in force on the request's start date; the shift
                // lookup needs its ID and PersonId.
                var g = await GharardadNew.GetAsync(ContextGuid, p.Id, item.DateFrom, token);
                if (g is null)
                    continue;

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var sdl = await ShiftDetView.GetShiftDetViewListAsync(ContextGuid, item.DateFrom, g.ID, g.PersonId, token: token);
                
                var shd = await Shifts.GetShiftAsync(sdl, item.DateFrom, token); 
                
                if (shd is null)
                    continue;

                #region Shift coding
                var shift = shd.ClsShiftCoding;
                // Times are rebuilt from the date part, so running this again gives the same
                // values. For example, H1=7 and M1=30 give 450 minutes, which is 07:30, and the
                // grid's HH:mm columns show that.
                item.DateFrom = item.DateFrom.Date.AddMinutes(shift.H1 * 60 + shift.M1);
                item.DateTo = item.DateTo.Date.AddMinutes(shift.H2 * 60 + shift.M2);
                #endregion

            }

            if (IsDisposed || token.IsCancellationRequested)
                return;

            // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
            // exists or the run is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                return;

            BeginInvoke((Action)(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    _filteredList = filteredList;
                    var tmp = BindingSourceAttPersonLeaveBusiness;
                    // Binds newest requests first, by RequestDate. Assigning DataSource raises
                    // CurrentChanged, which refreshes CurrentItem.
                    tmp.DataSource =
                        _filteredList?.OrderByDescending(q => q.RequestDate)?.ToSortableBindingList(token);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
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
    /// Filters and binds the cached collection again so that saved changes become visible.
    /// </summary>
    private void PersonLeave_LeaveSaved(object sender, EventArgs e)
    {
        try
        {
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Detaching lets ChkAll set all six boxes without each one firing chbAll_CheckedChanged. That
    /// handler would clear ChkAll again and start six searches.
    /// </summary>
    private void EnableEventChk(bool enable)
    {
        try
        {
            if (enable)
            {
                chbAcceped.CheckedChanged += chbAll_CheckedChanged;
                chbFailed.CheckedChanged += chbAll_CheckedChanged;
                chbPending.CheckedChanged += chbAll_CheckedChanged;
                chbRemoved.CheckedChanged += chbAll_CheckedChanged;

                ChbDaily.CheckedChanged += chbAll_CheckedChanged;
                ChbHourly.CheckedChanged += chbAll_CheckedChanged;
            }
            else
            {
                chbAcceped.CheckedChanged -= chbAll_CheckedChanged;
                chbFailed.CheckedChanged -= chbAll_CheckedChanged;
                chbPending.CheckedChanged -= chbAll_CheckedChanged;
                chbRemoved.CheckedChanged -= chbAll_CheckedChanged;

                ChbDaily.CheckedChanged -= chbAll_CheckedChanged;
                ChbHourly.CheckedChanged -= chbAll_CheckedChanged;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    #endregion

    /// <summary>
    /// Brings the checkbox cells and row colours in line with each item's IsChecked after a bulk
    /// selection: light blue when checked, white otherwise.
    /// </summary>
    private async Task HightlightAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            while (!IsHandleCreated)
            {
                await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (IsDisposed || token.IsCancellationRequested)
                return;
            BeginInvoke((Action)(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                try
                {
                    for (var i = 0; i < dgvBindingObj.RowCount; i++)
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Rows not bound to a business item are skipped.
                        if (dgvBindingObj.Rows[i].DataBoundItem is not AttPersonLeaveBusiness item)
                            continue;

                        if (dgvBindingObj[dgIsChecked.Index, i] != null)
                        {
                            dgvBindingObj[dgIsChecked.Index, i].Value = item.IsChecked;
                            dgvBindingObj.Rows[i].DefaultCellStyle.BackColor = item.IsChecked ? Color.LightBlue : Color.White;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public UcAttPersonLeave()
    {
        try
        {
            InitializeComponent();
            dgvBindingObj.Initialize(Font: Font);
            chbPending.Checked = true;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void BindingSourceAttPersonLeaveBusiness_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Cast from the binding source's current object; null when the list is empty.
            CurrentItem = (AttPersonLeaveBusiness)BindingSourceAttPersonLeaveBusiness.Current;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void dgvBindingObj_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (CurrentItem is null)
                return;

            // Enter and F7 act like the edit menu item. Marking the key handled stops the grid's
            // default Enter behaviour, which moves to the next row.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.F7)
            {
                e.Handled = true;
                EditMenuStrip.PerformClick();
            }
            else if (e.KeyCode == Keys.Space)
            {
                if (CurrentItem == null)
                    return;

                if (dgvBindingObj?.CurrentCell == null)
                    return;

                if (dgvBindingObj?.CurrentRow == null)
                    return;

                // Space toggles the selection only while the checkbox column is the current cell;
                // the row is then recoloured to match.
                if (dgvBindingObj?.CurrentCell.ColumnIndex != dgIsChecked.Index)
                    return;

                CurrentItem.IsChecked = !CurrentItem.IsChecked;
                dgvBindingObj.CurrentRow.DefaultCellStyle.BackColor = CurrentItem.IsChecked ? Color.LightBlue : Color.White;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void EditMenuStrip_Click(object sender, EventArgs e)
    {
        try
        {
            if (CurrentItem is null)
                return;

            // Leave requests open the leave dialog. Overtime and mission requests open the
            // attendance detail form, and only they are marked Accepted and saved here once that
            // form returns OK.
            if (CurrentItem.Quiddity == EnPersonLeaveQuiddity.Leave)
            {
                frmAttPersonLeave frm = new(ContextGuid, CurrentItem);
                var dr = await frm.ShowAsync(this);
                if (dr != DialogResult.OK)
                    return;
            }
            else
            {
                Person p = await Person.GetBypersonGuidAsync(ContextGuid, CurrentItem.PersonGuid, default);
                if (p is null) return;

                TimeAttendanceUI.Forms.Reports.EN_TypeAtt TypeAtt = TimeAttendanceUI.Forms.Reports.EN_TypeAtt.EzaferKar;
                // Mission maps to Mission, and every other non-leave quiddity maps to EzaferKar.
                if (CurrentItem.Quiddity == EnPersonLeaveQuiddity.Mission) TypeAtt = TimeAttendanceUI.Forms.Reports.EN_TypeAtt.Mission;
                // Description passed to the form: the hours and minutes with no zero padding, so
                // 08:05 reads as 8:5, followed by the reason on a new line.
                var dd = $"از ساعت {CurrentItem.DateFrom.Hour}:{CurrentItem.DateFrom.Minute} تا ساعت" +
                         $" {CurrentItem.DateTo.Hour}:{CurrentItem.DateTo.Minute} \r\n {CurrentItem.Reason}";
                TimeAttendanceUI.Forms.Reports.FrmATT_TaradodDet frm = new(ContextGuid, TypeAtt, p, CurrentItem.DateFrom, CurrentItem.DateTo, dd);
                var dr = await frm.ShowAsync(this);
                if (dr != DialogResult.OK)
                    return;

                CurrentItem.LeaveStatus = EnPersonLeaveStatus.Accepted;
                await CurrentItem.SaveAsync(EnSystem.Acc, true);
            }


            // Reached only after an OK dialog; a cancelled dialog returns earlier without
            // refreshing.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void ConfirmMenuStrip_Click_1(object sender, EventArgs e)
    {
        try
        {
            // Checked rows take priority over the current row. For example, with three rows
            // checked, those three are raised whichever row is current.
            List<AttPersonLeaveBusiness> list = _filteredList?.Where(q => q.IsChecked)?.ToList();
            // With nothing checked, an hourly leave current row raises nothing, in line with the
            // context menu disabling Confirm for that case.
            if ((list is null || !list.Any()) && CurrentItem != null && CurrentItem.Quiddity == EnPersonLeaveQuiddity.Leave && CurrentItem.Type == EnPersonLeaveType.Hourly) 
                return;
            // Otherwise, with nothing checked, the current row alone is raised. When there is no
            // current row either, the event receives the null or empty list unchanged.
            if ((list is null || !list.Any()) && CurrentItem != null)
            {
                list ??= [];
                list.Add(CurrentItem);
            }

            OnConfirm?.Invoke(list);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void MenuStripReject_Click(object sender, EventArgs e)
    {
        OnReject?.Invoke(CurrentItem);
    }

    private void rightClickMenuStrip_Opening(object sender, CancelEventArgs e)
    {
        try
        {
            // Re-enabled on every opening, then disabled only when the current row is an hourly
            // leave.
            ConfirmMenuStrip.Enabled = true;

            if (CurrentItem is null)
                return;

            if (CurrentItem.Type != EnPersonLeaveType.Hourly)
                return;

            if (CurrentItem.Quiddity != EnPersonLeaveQuiddity.Leave)
                return;

            ConfirmMenuStrip.Enabled = false;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void TbxSerach_TextChanged(object sender, EventArgs e)
    {
        try
        {
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void dateBoxFa1_TextChanged(object sender, EventArgs e)
    {
        try
        {
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Copies the All state to the four status boxes and both type boxes. Unchecking All leaves an
    /// empty status list and neither type checked, so by the rules in BindDataAsync every status
    /// and type is shown, just as when All is checked.
    /// </summary>
    private void ChkAll_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            EnableEventChk(false);
            chbAcceped.Checked = chbFailed.Checked = chbPending.Checked = chbRemoved.Checked = ChbDaily.Checked = ChbHourly.Checked = ChkAll.Checked;
            EnableEventChk(true);

            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void rbtnLeave_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // The type filter and the type and kind columns apply only to leave. The radio that
            // loses its check and the one that gains it both raise this event, so a single switch
            // starts two searches and the second cancels the first.
            grpType.Enabled = dgKind.Visible = dgType.Visible = rbtnLeave.Checked;

            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void dgvBindingObj_MouseClick(object sender, MouseEventArgs e)
    {
        try
        {
            // Right clicks are ignored so that opening the context menu does not toggle the row's
            // selection.
            if (CurrentItem == null || e.Button == MouseButtons.Right)
                return;

            if (dgvBindingObj?.CurrentCell == null)
                return;

            if (dgvBindingObj?.CurrentRow == null)
                return;

            if (dgvBindingObj?.CurrentCell.ColumnIndex != dgIsChecked.Index)
                return;

            CurrentItem.IsChecked = !CurrentItem.IsChecked;
            dgvBindingObj.CurrentRow.DefaultCellStyle.BackColor = CurrentItem.IsChecked ? Color.LightBlue : Color.White;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuSelectAll_Click(object sender, EventArgs e)
    {
        try
        {
            // Works on the last bound result only, so rows hidden by the current filters keep
            // their IsChecked state.
            if (_filteredList?.Any() != true)
                return;

            foreach (var item in _filteredList)
            {
                item.IsChecked = true;
            }
            // Rebinding refreshes the grid's values. HightlightAsync then recolours the rows,
            // because the colour is set per row rather than bound.
            BindingSourceAttPersonLeaveBusiness.ResetBindings(false);
            dgvBindingObj.ResetBindings();
            _hightlightToken?.Cancel();
            _hightlightToken = new CancellationTokenSource(60000);
            var token = _hightlightToken.Token;
            _ = Task.Run(() => HightlightAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuSelectNone_Click(object sender, EventArgs e)
    {
        try
        {
            // Same flow as select all, but clears IsChecked on every bound row.
            if (_filteredList?.Any() != true)
                return;

            foreach (var item in _filteredList)
            {
                item.IsChecked = false;
            }
            BindingSourceAttPersonLeaveBusiness.ResetBindings(false);
            dgvBindingObj.ResetBindings();

            _hightlightToken?.Cancel();
            _hightlightToken = new CancellationTokenSource(60000);
            var token = _hightlightToken.Token;
            _ = Task.Run(() => HightlightAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void mnuReverse_Click(object sender, EventArgs e)
    {
        try
        {
            // Same flow as select all, but flips each bound row's IsChecked.
            if (_filteredList?.Any() != true)
                return;

            foreach (var item in _filteredList)
            {
                item.IsChecked = !item.IsChecked;
            }
            BindingSourceAttPersonLeaveBusiness.ResetBindings(false);
            dgvBindingObj.ResetBindings();
            _hightlightToken?.Cancel();
            _hightlightToken = new CancellationTokenSource(60000);
            var token = _hightlightToken.Token;
            _ = Task.Run(() => HightlightAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void MenuStripRemove_Click(object sender, EventArgs e)
    {
        // Collects either the save result or the caught exception, so that the finally block
        // decides between showing an error and refreshing.
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {

            if (CurrentItem is null)
                return;

            // Removal is a status change followed by a save, not a delete from the collection; the
            // Removed filter can show the row again.
            CurrentItem.LeaveStatus = EnPersonLeaveStatus.Remved;
            res.AddReturnedValue(await CurrentItem.SaveAsync(EnSystem.Acc, true));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (res.HasError)
            {
                TimeAttendanceDAL.Utility.Utility.Show(res, ContextGuid);
            }
            else
            {
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                _ = Task.Run(() => SearchAsync(token));

            }
        }
    }

    private void chbAll_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // Changing any single box clears All. The ChkAll handler is detached during this so it
            // does not push its unchecked state back onto every box.
            ChkAll.CheckedChanged -= ChkAll_CheckedChanged;
            ChkAll.Checked = false;
            ChkAll.CheckedChanged += ChkAll_CheckedChanged;

            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
