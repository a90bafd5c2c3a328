/*
 * Shows a grid of SMS outbox records fetched from the Payamak client hub for a date range, with
 * search, single-row delete and optional periodic refresh. The constructor sets the range to today
 * and starts LoadDataAsync, which fetches the records, caches them in _lstSmsOutBox and binds them
 * on the UI thread. Search text changes, date changes, a successful delete and timer ticks each
 * cancel _searchToken, create a new one and run SearchAsync. SearchAsync reloads when the cache is
 * empty, then filters it into _dGridListsForDisplay. Around each load the refresh timer is paused,
 * and it is resumed only when auto refresh has been switched on.
 */
using BehComponents;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Sms
{
    public partial class FrmSmsNotSentList : FormCustom.BaseForm
    {
        /// <summary>
        /// Font passed in by the caller; it is applied to the grid after each load.
        /// </summary>
        private Font _font;
        private bool _isDisposed;
        /// <summary>
        /// Each operation keeps its own token source; starting a new one cancels the previous one,
        /// so a superseded load or search returns without binding stale results.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _deleteToken;
        /// <summary>
        /// Full result for the current date range. Callers clear it so that the next SearchAsync
        /// fetches it again.
        /// </summary>
        private List<BaseSmsOutBox> _lstSmsOutBox = new List<BaseSmsOutBox>();
        /// <summary>
        /// Filtered rows being shown. When the search text is empty this is the same list instance
        /// as _lstSmsOutBox.
        /// </summary>
        private List<BaseSmsOutBox> _dGridListsForDisplay = new List<BaseSmsOutBox>();

        /// <summary>
        /// Also true once Dispose has started, so pending async continuations stop before base
        /// disposal completes.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Kept in sync with the binding source's current row; BTNDelete acts on it.
        /// </summary>
        public BaseSmsOutBox SelectedItem { get; private set; }

        /// <summary>
        /// Set only by BtnAutoRefresh_Click. SetTimerAutoUpdateTemprary(true) restarts the timer
        /// only while this is true.
        /// </summary>
        public bool IsTimerAutoUpdateEnabled { get; private set; }

        public FrmSmsNotSentList(string contextGuid, Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();

                // Range covers today from 00:00:00 to 23:59:59, because 86399 seconds is one day
                // minus one second.
                TbxDateFrom.MiladiDate = DateTime.Now.Date;
                TbxDateTo.MiladiDate = DateTime.Now.Date.AddSeconds(86399);

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // LoadDataAsync starts running at this call, and the Waiter receives the running
                // task together with the message.
                new Waiter("در حال دریافت لیست...", this, LoadDataAsync(token));
                TxtSearch.Focus();
                // The handlers are attached after the dates are set above, so those assignments do
                // not start a search through them.
                TxtSearch.TextChanged += TxtSearch_TextChanged;
                TbxDateFrom.TextChanged += TbxDates_TextChanged;
                TbxDateTo.TextChanged += TbxDates_TextChanged;
                NumAutoUpdate.ValueChanged += NumAutoUpdate_ValueChanged;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
            }
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            if (token.IsCancellationRequested || IsDisposed)
                return;
            // Pausing the timer keeps a tick from starting an overlapping reload. The finally
            // block resumes it only if auto refresh is on.
            SetTimerAutoUpdateTemprary(false);
            try
            {
                // The upper bound is midnight after the To date, so the whole To day is included;
                // with From = To = today the query spans today 00:00 to tomorrow 00:00.
                var result = await ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid).SmsOutBox.GetAllAsync(token, TbxDateFrom.MiladiDate.Date, TbxDateTo.MiladiDate.Date.AddDays(1), true);

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                if (result != null)
                {
                    // On error the method waits 10 s, notifies and logs, then retries itself with
                    // the same token. It repeats until it succeeds or the token is cancelled; a
                    // cancelled delay throws TaskCanceledException, which the outer catch absorbs.
                    if (result.HasError)
                    {
                        await Task.Delay(10000, token);
                        Utility.MessageBoxShowByNotif(true, PacketParser.Entities.NotificationEnum.Error, "ارتباط با سرویس پیامک لحظه ای قطع شد. در صورت تکرار این پیام، اجرا بودن سرویس پیامک را بررسی نمائید.", "هشدار", 5);
                        Log.Error("سرویس پیامک در این لحظه پاسخگو نبود");
                        Log.Error(result.ErrorMessage);
                        await LoadDataAsync(token);
                        return;
                    }
                    _lstSmsOutBox = result.value;
                    // Polls every 100 ms until the window handle exists, since BeginInvoke needs
                    // one, and gives up if the form is disposed or the token is cancelled.
                    do
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    } while (!IsHandleCreated);
                    // Binding runs on the UI thread. The token is checked again because it may be
                    // cancelled between queueing and running.
                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (token.IsCancellationRequested || IsDisposed)
                                return;
                            // Rows are ordered newest DateM first; the sortable binding list lets
                            // the grid sort its columns.
                            SmsNotSentListBindingSource.DataSource = _lstSmsOutBox?.OrderByDescending(p=>p.DateM).ToList()?.ToSortableBindingList(default(CancellationToken));
                            // Shows -1 when the list is null.
                            LblCount.Text = (_lstSmsOutBox?.Count ?? -1).ToString();
                        }
                        catch (TaskCanceledException) { }
                        catch (Exception e) { Log.Error(e, ""); }
                    }));

                }
                DGrid.Focus();
                DGrid.Font = _font;
            }
            catch (TaskCanceledException) { return; }
            catch (Exception e) { WebErrorLog.ErrorLogInstance.StartLog(e, ""); }
            finally
            {
                SetTimerAutoUpdateTemprary(true);
            }
        }

        /// <summary>
        /// Enabling recomputes the interval from NumAutoUpdate in seconds, for example 30 gives
        /// 30000 ms, but only if auto refresh is on. Disabling always stops the timer.
        /// </summary>
        private void SetTimerAutoUpdateTemprary(bool enable)
        {
            try
            {
                if (enable)
                {
                    if (IsTimerAutoUpdateEnabled)
                    {
                        timer1.Enabled = true;
                        timer1.Interval = ((int)NumAutoUpdate.Value) * 1000;
                        timer1.Start();
                    }
                }
                else
                {
                    timer1.Stop();
                    timer1.Enabled = false;
                }
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        /// <summary>
        /// Each keystroke cancels the running search and starts a new one. SearchAsync re-enables
        /// the timer at its synchronous start; this finally then stops it, and SearchAsync's own
        /// finally restarts it when the search ends.
        /// </summary>
        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            SetTimerAutoUpdateTemprary(false);
            try
            {
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                new Waiter("در حال دریافت لیست...", this, SearchAsync(token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                SetTimerAutoUpdateTemprary(false);
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            if (token.IsCancellationRequested || IsDisposed)
                return;

            SetTimerAutoUpdateTemprary(true);
            try
            {
                // An empty or cleared cache is reloaded with the same token. This is how date
                // changes, deletes and ticks force fresh data.
                if (_lstSmsOutBox == null || _lstSmsOutBox.Count <= 0)
                {
                    await LoadDataAsync(token);
                }

                var searchText = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                if (searchText == "")
                {
                    // Empty search shows every cached row.
                    _dGridListsForDisplay = _lstSmsOutBox;
                }
                else
                {
                    // Every key must match: each pass narrows the previous result, so "a b" keeps
                    // rows that contain "a" and also contain "b" in the converted date text, the
                    // message or the number.
                    var keys = searchText.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Filtering works on a copy, so the cached list is not changed.
                    _dGridListsForDisplay = _lstSmsOutBox.Select(e1 => e1).ToList();
                    foreach (var itemKey in keys)
                    {
                        // DateM is converted with Calendar.MiladiToCalture before matching, so
                        // users can search by the displayed date text.
                        _dGridListsForDisplay = _dGridListsForDisplay?
                            .Where(e1 => Calendar.MiladiToCalture(e1.DateM).Contains(itemKey) || e1.Message.Contains(itemKey) || e1.Number.Contains(itemKey))
                            .ToList();
                    }
                }
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        SmsNotSentListBindingSource.DataSource = _dGridListsForDisplay?.OrderByDescending(p=>p.DateM).ToList()?.ToSortableBindingList(default(CancellationToken));
                        LblCount.Text = (_dGridListsForDisplay?.Count ?? -1).ToString();
                    }
                    catch (TaskCanceledException) { }
                    catch (Exception e) { Log.Error(e, ""); }
                }));

            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
            finally
            {
                SetTimerAutoUpdateTemprary(true);
            }
        }

        /// <summary>
        /// Escape closes the form with Cancel. Down moves focus from the search box into the grid.
        /// </summary>
        private void FRMHesabList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.Down:
                        if (TxtSearch.Focused)
                            DGrid.Focus();
                        break;
                    case Keys.Enter:
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// The _isDisposed guard makes repeated calls do nothing. All three token sources are
        /// cancelled before base disposal, so pending loads see cancellation and IsDisposed and
        /// skip binding.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _deleteToken?.Cancel();
                _deleteToken?.Dispose();
                _deleteToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }
        /// <summary>
        /// Acts as a 500 ms debounce. A later date edit cancels this token, so only the last edit
        /// in a burst triggers a search, which reloads because the cache was just cleared.
        /// </summary>
        private async void TbxDates_TextChanged(object sender, EventArgs e)
        {
            SetTimerAutoUpdateTemprary(false);
            try
            {
                _lstSmsOutBox?.Clear();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                await Task.Delay(500);
                if (token.IsCancellationRequested)
                    return;
                new Waiter("در حال دریافت لیست...", this, SearchAsync(token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                SetTimerAutoUpdateTemprary(true);
            }
        }

        /// <summary>
        /// Runs only with a selected row and a Yes answer, and deletes just that row's ID. On a
        /// reported error the method returns before reloading; the finally still resumes the timer.
        /// </summary>
        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            try
            {
                SetTimerAutoUpdateTemprary(false);
                if (SelectedItem != null && MessageBoxFarsi.Show("آیا برای حذف مطمئن هستید؟", "هشدار", MessageBoxFarsiButtons.YesNo, MessageBoxFarsiIcon.Warning) == DialogResult.Yes)
                {
                    var clientHub = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid);

                    _deleteToken?.Cancel();
                    _deleteToken = new CancellationTokenSource();
                    var token = _deleteToken.Token;
                    var result = await clientHub.SmsOutBox.DeleteListAsync(new List<int> { SelectedItem.ID }, token);
                    if (result != null && result.HasError)
                    {
                        MessageBoxFarsi.Show(result.ErrorMessage, "خطای حذف", MessageBoxFarsiButtons.OK, MessageBoxFarsiIcon.Error);
                        return;
                    }
                    // Clearing the cache makes SearchAsync fetch again, so the deleted row
                    // disappears while the current search text stays applied.
                    _lstSmsOutBox?.Clear();
                    _searchToken?.Cancel();
                    _searchToken = new CancellationTokenSource();
                    var token2 = _searchToken.Token;
                    new Waiter("در حال دریافت لیست...", this, SearchAsync(token2));
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally
            {
                SetTimerAutoUpdateTemprary(true);
            }
        }

        private void SmsSentListBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Null when the grid has no rows.
            SelectedItem = (BaseSmsOutBox)SmsNotSentListBindingSource.Current;
        }

        /// <summary>
        /// Each tick refetches through SearchAsync rather than LoadDataAsync, so the current search
        /// filter is reapplied to the fresh data.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                _lstSmsOutBox?.Clear();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                new Waiter("در حال دریافت لیست...", this, SearchAsync(token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        /// <summary>
        /// Panel visibility and the flag are toggled together; a visible panel means auto refresh
        /// is on.
        /// </summary>
        private void BtnAutoRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (PanelAutoUpdate.Visible)
                {
                    PanelAutoUpdate.Visible = false;
                    IsTimerAutoUpdateEnabled = false;
                    SetTimerAutoUpdateTemprary(false);
                }
                else
                {
                    PanelAutoUpdate.Visible = true;
                    IsTimerAutoUpdateEnabled = true;
                    SetTimerAutoUpdateTemprary(true);
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void NumAutoUpdate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (NumAutoUpdate.Value < 5)
                    NumAutoUpdate.Value = 10;
                // The interval takes effect immediately even while the timer is paused, for
                // example 60 gives 60000 ms.
                timer1.Interval = ((int)NumAutoUpdate.Value) * 1000;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
