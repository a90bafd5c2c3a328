/*
 * Shows bank accounts in a grid with filtering and balance totals, and offers actions to add,
 * edit, deactivate or reactivate, print, and open flow reports for the selected account.
 * Background work runs as a chain. The constructor and every change start LoadDataAsync, which
 * fetches the list for the current Status and then starts CheckVersionAsync and SearchAsync.
 * SearchAsync filters the cached _listData by the search text and pushes the result to the grid on
 * the UI thread. Each stage owns a CancellationTokenSource field that is cancelled and replaced
 * whenever the stage restarts, so only the newest request updates the screen; every token also
 * expires after 60 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Assistance.ShareInformation;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.LkService;
using PrintV6.UI;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Global;
using EntityCache.Business.LkService;
using FormCustom;
using FormCustom.Cache;
using FormCustom.LockService.Class;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.Customers;
using AccountingUi.Report.TarazeHesab;
using AccountingUi.Setting.Key.Key;
using AccountingDal.Settings;
using System.Threading;
using System.Threading.Tasks;
using Point = System.Drawing.Point;

namespace AccountingUi.Bank.BankDefenition
{
    public partial class frmBankMain : AccountingBaseForm
    {
        /// <summary>
        /// Set once by Dispose. It stops repeated disposal and tells background tasks to stop at
        /// their next check.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Starts true. It is passed to BankBusiness.GetAllAsync to choose which list is loaded,
        /// and Ctrl+S or a click on LBLST toggles it.
        /// </summary>
        private bool _status = true;
        /// <summary>
        /// Each background stage has one token source. Restarting a stage cancels its previous
        /// source so stale results are dropped, and Dispose cancels all four.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _setStatusToken;
        private CancellationTokenSource _setAccessToken;
        /// <summary>
        /// Holds the last full list from LoadDataAsync. SearchAsync filters this list without going
        /// back to the data source.
        /// </summary>
        private IEnumerable<BankBusiness> _listData;
        /// <summary>
        /// The most recent search result as bound to the grid. BTNPrint_OnClick uses it only to
        /// check that something is shown.
        /// </summary>
        private IEnumerable<BankBusiness> _filteredList;

        /// <summary>
        /// Hides the base property so background code also sees the flag Dispose sets. That flag
        /// becomes true before base.Dispose runs.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Set by the search box before each search. SearchAsync reads it when it runs, so the
        /// newest text wins.
        /// </summary>
        public string SearchString { get; private set; }
        /// <summary>
        /// Follows BankBindingSource.Current and is null when nothing is selected. The action
        /// handlers check for that before doing anything.
        /// </summary>
        public BankBusiness Current { get; private set; }
        public bool IsSelectMode { get; private set; }
        /// <summary>
        /// When true, SearchAsync keeps only rows whose IsPos is set.
        /// </summary>
        public bool IsJustPoss { get; private set; }
        /// <summary>
        /// Menu access passed in by the caller and handed unchanged to the report managers and the
        /// filter form.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        #region MyRegion

        /// <summary>
        /// Builds a new one-element list on every read. Loading, balance sums and the flow reports
        /// are all limited to that single entry.
        /// </summary>
        public List<Guid> MoeinGuidList => new()
        {
            ParentDefaults.MoeinCoding.CLSMoein4
        };

        /// <summary>
        /// Assigning this restarts the status pipeline: the value is stored, any pending
        /// SetStatusAsync is cancelled, and a new one starts, which in turn reloads the data.
        /// Assigning the value it already holds still causes a reload.
        /// </summary>
        private bool Status
        {
            get { return _status; }
            set
            {
                try
                {
                    _status = value;
                    _setStatusToken?.Cancel();
                    // The Token is captured in a local before Task.Run, so the task keeps its own
                    // token even if a later assignment replaces the field. The same pattern is
                    // used at every restart below.
                    _setStatusToken = new CancellationTokenSource(60000);
                    var token = _setStatusToken.Token;
                    Task.Run(() => SetStatusAsync(token));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// First stage of the refresh chain. It runs off the UI thread and touches no controls; the
        /// UI work is done by the tasks it starts.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // Status decides which accounts come back, so toggling it changes the grid's
                // content, not just a filter over the same list.
                _listData = await BankBusiness.GetAllAsync(ContextGuid, system, "", token, Status, "", MoeinGuidList);

                // Started without awaiting, so the level check runs in parallel with the search
                // below.
                Task.Run(() => CheckVersionAsync(token));

                // Any search still running over the old list is cancelled. The linked token
                // cancels the new search if either the search source or this load's token is
                // cancelled, so both a new keystroke and a new reload stop it.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var tokenSearch = CancellationTokenSource.CreateLinkedTokenSource(_searchToken.Token, token).Token;
                Task.Run(() => SearchAsync(tokenSearch));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Reads the activation level. For the ForoshgahiSade level it blocks adding and removing
        /// accounts once three or more are loaded.
        /// </summary>
        private async Task CheckVersionAsync(CancellationToken token)
        {
            try
            {
                var source = ClsCache.GetCache(ContextGuid).Source;
                var clientService = new LkClientManager(ContextGuid, this);
                // ConfigureAwait(false) keeps the continuation off the UI thread. Controls are
                // touched only inside BeginInvoke below.
                var accResult = await AccountingLkActivatorBusiness
                    .CheckActivationAsync(ContextGuid, source, clientService, this)
                    .ConfigureAwait(false);

                if (IsDisposed || token.IsCancellationRequested || accResult == null)
                {
                    return;
                }

                // BeginInvoke needs a window handle, which may not exist yet when the constructor
                // starts the load. Polling every 200 ms waits for it and gives up on cancel or
                // disposal.
                while (!IsHandleCreated)
                {
                    await Task.Delay(200).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // BeginInvoke queues the work to the UI thread and returns at once. The form may
                // be closed or the token cancelled before the work runs, hence the check inside.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        if (accResult.value.Level == Level_Accounting.ForoshgahiSade)
                        {
                            // With three or more accounts loaded, both buttons are disabled; with
                            // two or fewer nothing changes here. A null list gives a null count,
                            // so the comparison is false.
                            if (_listData?.Count() >= 3)
                            {
                                BTNInsert.Enabled = BTNDelete.Enabled = false;
                            }
                        }

                        DGrid.Focus();
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Applies the POS restriction and the search words to _listData, sums balances for the
        /// result, and rebinds the grid. The query stays deferred, so the Where clauses run again
        /// each time filtered is enumerated below.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Read once into a local so a reload that replaces _listData during this search
                // does not mix two lists.
                var filtered = _listData;
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                if (IsJustPoss)
                {
                    filtered = filtered?.Where(p => p.IsPos);
                }

                // Splits the search text on space, slashes, line breaks, tab, brackets and
                // punctuation, including the Persian comma and question mark. A null or empty
                // result leaves the list unfiltered.
                var arr = PacketParser.Text.SplitString(SearchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (arr?.Count > 0)
                {
                    // Each word adds another Where, so every word must match. For "bank 12", a row
                    // passes only if "bank" matches one of Name, HesabNo or Code and "12" also
                    // matches one of them. Empty pieces from consecutive separators are skipped.
                    foreach (var item in arr)
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }

                        if (!string.IsNullOrEmpty(item))
                        {
                            filtered = filtered?.Where(x =>
                                PacketParser.Text.StringComparisons(x.Name, item, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(x.HesabNo, item, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(x.Code, item, StringComparison.OrdinalIgnoreCase));
                        }
                    }
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // Stays zero when nothing matches, which avoids a balance query with an empty Guid
                // list.
                var totalSum = 0M;
                if (filtered?.Any() == true)
                {
                    totalSum = await AccountBusiness.GetAccountSumAsync(ContextGuid, MoeinGuidList,
                        filtered.Select(q => q.Guid).ToList(), true).ConfigureAwait(false);
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // Same handle wait as in CheckVersionAsync, polling every 100 ms.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }

                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }

                        // Stored before binding so BTNPrint_OnClick sees the same set the grid
                        // shows.
                        _filteredList = filtered;
                        // ToSortableBindingList materializes the deferred query with the search
                        // token, and the grid rows are rebuilt from that list.
                        BankBindingSource.DataSource = _filteredList?.ToSortableBindingList(token);
                        // The sum is shown negated, formatted by NpToString: a sum of -2500
                        // appears as 2500, and +300 appears as -300.
                        lblTotalSum.Text = (-totalSum).NpToString();
                        // Counts grid rows after binding. This equals the number of filtered
                        // accounts because the grid allows no user-added rows.
                        lblCount.Text = DGrid.RowCount.ToString("N0");
                        // Colors must be applied after binding because the rows are recreated each
                        // time.
                        SetGridColor();
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Updates the status label and the delete button caption to match Status, then restarts
        /// the data load so the grid shows the matching list.
        /// </summary>
        public async Task SetStatusAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                var statusText = "";
                var statusDeleted = "";

                // While active accounts are listed, the button caption reads as delete; while
                // inactive ones are listed, it reads as activate. This matches the toggle
                // BTNDelete_OnClick performs.
                if (Status)
                {
                    // The Ctrl+S hint is appended after GetTranslate, so the shortcut text itself
                    // is never translated.
                    statusText = "فعال".GetTranslate() + "(Ctrl+S)";
                    statusDeleted = "حذف".GetTranslate();
                }
                else
                {
                    statusText = "غیر فعال".GetTranslate() + "(Ctrl+S)";
                    statusDeleted = "فعال".GetTranslate();
                }

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        LBLST.Text = statusText;
                        BTNDelete.DisplayText = statusDeleted;
                        // The reload starts from the UI thread after the captions change,
                        // replacing any load in progress.
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource(60000);
                        var tkn = _loadDataToken.Token;
                        Task.Run(() => LoadDataAsync(tkn));
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Cancels and disposes every token source so pending tasks stop at their next check, then
        /// disposes components and the base form. The _isDisposed guard makes a second call a
        /// no-op, which matters because FormClosed already calls this.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // Set first so any background task checking IsDisposed stops even before the base
                // form is disposed.
                _isDisposed = true;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _setStatusToken?.Cancel();
                _setStatusToken?.Dispose();
                _setStatusToken = null;

                _setAccessToken?.Cancel();
                _setAccessToken?.Dispose();
                _setAccessToken = null;

                components?.Dispose();

                // Called inside the guard, so base.Dispose runs only on the first call.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Enables or disables buttons, menu items and balance columns according to the current
        /// cashier's user rights.
        /// </summary>
        private async Task AccessControlAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                if (cashier is null)
                {
                    // These throws are caught by the outer catch and only logged. When no cashier
                    // or user is found, the controls keep their designer state.
                    throw new NullReferenceException("cashier");
                }

                var user = await cashier.GetUserAsync(token).ConfigureAwait(false);
                if (user is null)
                {
                    throw new NullReferenceException("user");
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        // Each right drives both the button and the matching menu item. The four
                        // flow-report menu items all share Bank_SeeGardesh.
                        BTNDelete.Enabled = user.UserAccess.Bank.Bank_Delete;
                        BTNInsert.Enabled = user.UserAccess.Bank.Bank_Insert;
                        BTNUpdate.Enabled = user.UserAccess.Bank.Bank_Update;
                        BTNPrint.Enabled = user.UserAccess.Bank.Report;

                        mnuAdd.Enabled = user.UserAccess.Bank.Bank_Insert; //تعریف بانک
                        mnuDelete.Enabled = user.UserAccess.Bank.Bank_Delete; //حذف بانک
                        mnuEdit.Enabled = user.UserAccess.Bank.Bank_Update; // ویرایش بانک
                        mnuGardeshLast30.Enabled = user.UserAccess.Bank.Bank_SeeGardesh;
                        mnuGardeshToday.Enabled = user.UserAccess.Bank.Bank_SeeGardesh; // گزارش گردش عملکرد امروز
                        mnuGardeshAll.Enabled = user.UserAccess.Bank.Bank_SeeGardesh;
                        mnuGardeshDate.Enabled = user.UserAccess.Bank.Bank_SeeGardesh;

                        // Bank_SeeMojodi hides both balance columns and the total label together,
                        // so no balance is visible without that right.
                        DGrid.Columns[DG_Account.Index].Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                        DGrid.Columns[DG_AccountDg.Index].Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                        lblSumTitle.Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                        lblTotalSum.Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region construction

        /// <summary>
        /// Colors the two balance cells of each row: red for a negative Account and green for a
        /// positive one. A zero balance keeps the default style.
        /// </summary>
        private void SetGridColor()
        {
            try
            {
                decimal account;
                // Walks BankBindingSource by index and writes to the grid row at the same index.
                // This relies on the grid being bound to this source in the same order.
                for (var i = 0; i <= BankBindingSource.Count - 1; i++)
                {
                    var objItem = (BankBusiness)BankBindingSource[i];
                    if (objItem is not null)
                    {
                        account = objItem.Account;
                        if (account < 0)
                        {
                            DGrid[DG_Account.Index, i].Style.ForeColor = System.Drawing.Color.Red;
                            DGrid[DG_AccountDg.Index, i].Style.ForeColor = System.Drawing.Color.Red;
                        }
                        else if (account > 0)
                        {
                            DGrid[DG_Account.Index, i].Style.ForeColor = System.Drawing.Color.Green;
                            DGrid[DG_AccountDg.Index, i].Style.ForeColor = System.Drawing.Color.Green;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// selectMode turns the form into a picker, and justPos limits the list to POS accounts.
        /// The access check and the first data load start in parallel right after the controls are
        /// created.
        /// </summary>
        public frmBankMain(string contextGuid, IMenuAccess menu, bool selectMode = false, bool justPos = false)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Applies the application font and grid settings after InitializeComponent, since
                // it works on the already created grid.
                FormExtentions.Initialize(DGrid, ApllicationSettings.APPSettings.Font, true);
                Access = menu;

                IsSelectMode = selectMode;
                IsJustPoss = justPos;
                btnSelect.Visible = IsSelectMode;
                // In select mode only btnSelect is shown. In normal mode btnSelect is hidden and
                // the insert, update, delete and print buttons are shown.
                BTNInsert.Visible = BTNUpdate.Visible = !IsSelectMode;
                BTNDelete.Visible = BTNPrint.Visible = !IsSelectMode;

                _setAccessToken = new CancellationTokenSource(60000);
                var token = _setAccessToken.Token;
                Task.Run(() => AccessControlAsync(token));

                _loadDataToken = new CancellationTokenSource(60000);
                var loadToken = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(loadToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Keyboard shortcuts for the form. Each handled key returns at once; keys neither handled
        /// nor ignored go to KeyManagment, and focus then moves to the search box.
        /// </summary>
        private async void frmSanadStatusReportMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Insert)
                {
                    BTNInsert.PerformClick();
                    return;
                }

                if (e.KeyCode == Keys.Delete)
                {
                    // When the search box has focus, Delete is left to it for text editing. Rows
                    // are only toggled when focus is elsewhere.
                    if (!ucSearchBox1.ContainsFocus) BTNDelete.PerformClick();
                    return;
                }

                if (e.KeyCode == Keys.F7)
                {
                    BTNUpdate.PerformClick();
                    return;
                }

                if (e.KeyCode == Keys.Escape)
                {
                    // The first Escape clears the search text. With an empty box, Escape closes
                    // the form with Cancel.
                    if (string.IsNullOrEmpty(ucSearchBox1.Text))
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                    else
                    {
                        ucSearchBox1.Text = "";
                    }

                    return;
                }

                // Checked before the switch below, where a plain S is ignored. Ctrl+S switches
                // between the active and inactive account lists.
                if ((e.Control && e.KeyCode == Keys.S))
                {
                    Status = !Status;
                    return;
                }

                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    // Enter picks the row in select mode. Otherwise it opens the context menu at
                    // the mouse pointer.
                    if (IsSelectMode)
                    {
                        btnSelect.PerformClick();
                        return;
                    }

                    contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                    return;
                }

                // Ctrl+F5 reloads from the data source without changing Status or the search text.
                // The search reruns after the load finishes.
                if (e.Control && e.KeyCode == Keys.F5)
                {
                    DGrid.Focus();
                    _loadDataToken.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var tkn = _loadDataToken.Token;
                    Task.Run(() => LoadDataAsync(tkn));
                    return;
                }

                // Navigation keys, S and F5 do nothing here, leaving grid navigation alone. Any
                // other key goes to KeyManagment.
                switch (e.KeyCode)
                {
                    case Keys.S:
                    case Keys.F5:
                    case Keys.PageDown:
                    case Keys.PageUp:
                    case Keys.Home:
                    case Keys.Up:
                    case Keys.Down:
                        break;
                    default:
                        await new KeyManagment(ContextGuid, this).PressAsync(e);
                        ucSearchBox1.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Each text change cancels the running search and starts a new one over the already loaded
        /// list, so typing does not reload data.
        /// </summary>
        private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                SearchString = ucSearchBox1.Text;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                Task.Run(() => SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down or Return moves focus into the grid so a row can be picked by keyboard.
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
                {
                    DGrid.Focus();
                    return;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void SanadStatusReportBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // BindingSource.Current is null when the list is empty, so a search that leaves no
                // rows clears Current.
                Current = (BankBusiness)BankBindingSource.Current;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only letters and digits are redirected to the search box. Other keys stay with
                // the grid.
                if (!PacketParser.Text.IsStringOrNumber(e.KeyChar))
                {
                    return;
                }

                ucSearchBox1.Focus();
                // Replaces the search text with this single character. That fires OnTextChanged
                // and starts a new search.
                ucSearchBox1.Text = e.KeyChar.ToString();
                ucSearchBox1.SelectionStart = 9999;
                ucSearchBox1.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Asks the business layer for a new account with default values and opens the edit dialog.
        /// The list reloads only if the dialog returns OK.
        /// </summary>
        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Keyboard, status-strip and menu routes reach here through PerformClick. The
                // Enabled check stops them from adding when access control or the level check
                // disabled the button.
                if (!BTNInsert.Enabled)
                {
                    return;
                }

                var newItem = await BankBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system);
                var frm = new FRMBankHesab(ContextGuid, newItem);
                if (frm.ShowDialog(this) is not DialogResult.OK)
                {
                    return;
                }

                DGrid.Focus();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmSanadStatusReportMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing on close also cancels the background tasks. The guard in Dispose absorbs
            // any later dispose call.
            Dispose(true);
        }

        private void LBLST_Click(object sender, EventArgs e)
        {
            // Flips between the active and inactive list. The Status setter starts the reload.
            Status = !Status;
        }

        /// <summary>
        /// The status strip and context menu reuse the buttons' handlers through PerformClick, so
        /// the checks in those handlers apply to every route.
        /// </summary>
        private void status_bank_insert_Click(object sender, EventArgs e)
        {
            BTNInsert.PerformClick();
        }

        private void statuse_bank_edit_Click(object sender, EventArgs e)
        {
            BTNUpdate.PerformClick();
        }

        private void statuse_bank_delete_Click(object sender, EventArgs e)
        {
            BTNDelete.PerformClick();
        }

        /// <summary>
        /// Builds labelled values from Current's Name, ShabaNumber, CardNumber, HesabNo, branch,
        /// account type and DarandeName, then opens the share form. Does nothing without a
        /// selection.
        /// </summary>
        private async void mnuShareSms_Click(object sender, EventArgs e)
        {
            try
            {
                if (Current == null)
                {
                    return;
                }

                var list = new List<clsShareInformation>
                {
                    new("نام بانک", Current.Name, 0),
                    new("شماره شبا", Current.ShabaNumber, 1),
                    new("شماره کارت", Current.CardNumber, 2),
                    new("شماره حساب", Current.HesabNo, 3),
                    new("شعبه", Current.Shobe, 4),
                    new("کد شعبه", Current.ShobeCode, 5),
                    new("نوع حساب", Current.HesabType, 6),
                    new("نام دارنده حساب", Current.DarandeName, 4)
                };
                var frm = new frmShareInformation(ContextGuid, list);
                await frm.ShowAsync(this);

                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shows the selected account's flow for the day given by DateManagment. Afterwards it
        /// reloads the list unless an error was collected.
        /// </summary>
        private async void mnuGardeshToday_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Returning here still runs finally, which finds no error and reloads the list.
                if (Current == null)
                {
                    return;
                }

                // The range runs from 00:00:00 to 23:59:59 of the same day, covering the whole day
                // to the second.
                var dateF = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 0, 0, 0);
                var dateT = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 23, 59, 59);
                var gardesh = new clsGardeshManager(ContextGuid, Current.Guid, Access, dateF, dateT, MoeinGuidList);
                // Errors from the report, and exceptions caught below, are gathered in res.
                // Finally then shows them in one dialog instead of reloading.
                res.AddReturnedValue(await gardesh.ShowGardeshAsync(this));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                DGrid.Focus();
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res,
                        "پیغام سیستم");
                }
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    Task.Run(() => LoadDataAsync(token));
                }
            }
        }

        private async void mnuGardeshLast30_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (Current == null)
                {
                    return;
                }

                // Instead of a date range, asks for the last 30 entries of the account.
                var gardesh = new clsGardeshManager(ContextGuid, Current.Guid, Access, count: 30,
                    moeinGuidList: MoeinGuidList);
                res.AddReturnedValue(await gardesh.ShowGardeshAsync(this));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                DGrid.Focus();
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res,
                        "پیغام سیستم");
                }
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    Task.Run(() => LoadDataAsync(token));
                }
            }
        }

        private async void mnuGardeshAll_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (Current == null)
                {
                    return;
                }

                // Covers 50 years before and after now, so every entry inside that span is
                // included.
                var dateF = DateTime.Now.AddYears(-50);
                var dateT = DateTime.Now.AddYears(50);
                var gardesh = new clsGardeshManager(ContextGuid, Current.Guid, Access, dateF, dateT, MoeinGuidList);
                res.AddReturnedValue(await gardesh.ShowGardeshAsync(this));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                DGrid.Focus();
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res,
                        "پیغام سیستم");
                }
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    Task.Run(() => LoadDataAsync(token));
                }
            }
        }

        /// <summary>
        /// Saves the Guids of the rows now in the binding source and passes the returned value to
        /// the generic print form as its sp_value.
        /// </summary>
        private async void BTNPrint_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Nothing is printed when the last search found no rows or no load has finished
                // yet.
                if (_filteredList?.Any() != true)
                {
                    return;
                }

                // Takes rows from the binding source, so printing follows the filtered set in the
                // order the binding source holds it.
                var selectIds = BankBindingSource.List.OfType<BankBusiness>().Select(q => q.Guid);
                // On error the message is shown and the print form is not opened.
                var res = await StimulQueryBusiness.SaveAsync(ContextGuid, selectIds);
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res,
                        "پیغام سیستم");
                    return;
                }

                var frm = new FRMGenericPrint(ContextGuid, new List<StiType> {StiType.Bank}, sp_value: res.value);
                await frm.ShowAsync(this);

                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens the date-range filter form for the selected account, or Guid.Empty when none is
        /// selected. The list reloads after the form closes.
        /// </summary>
        private async void mnuGardeshDate_Click(object sender, EventArgs e)
        {
            try
            {
                var frmFilter = new frmBankSandouqFilter(ContextGuid, tafsilGuid: Current?.Guid ?? Guid.Empty,
                    moeinGuid: ParentDefaults.MoeinCoding.CLSMoein4, access: Access);
                await frmFilter.ShowAsync(this);

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Formats only the DG_Account column: zero shows a translated label, and any other value
        /// shows its absolute amount. The sign is carried by DG_AccountDg, which binds the same
        /// Account property with a three-section format.
        /// </summary>
        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Replacing "/" with "." lets a value written with "/" as the decimal separator
                // parse. Values that still fail to parse keep the grid's default formatting.
                if (e.Value != null && e.ColumnIndex == DG_Account.Index && decimal.TryParse(
                        e.Value.ToString().Replace("/", "."), out var val))
                {
                    if (val == 0)
                    {
                        e.Value = "بی حساب".GetTranslate();
                        e.FormattingApplied = true;
                    }
                    else if (val < 0)
                    {
                        // With DigitAfterPoint 0, -1234 becomes 1,234 under a culture that groups
                        // with commas. With a positive DigitAfterPoint,
                        // PacketParser.Utilities.ToString formats with that many decimals.
                        e.Value = Cache.MultiLanguageConfig.DigitAfterPoint <= 0
                            ? Math.Abs(val).ToString("N0")
                            : PacketParser.Utilities.ToString(Math.Abs(val), (int)Cache.MultiLanguageConfig.DigitAfterPoint);

                        e.FormattingApplied = true;
                    }
                    else
                    {
                        e.Value = Cache.MultiLanguageConfig.DigitAfterPoint <= 0
                            ? val.ToString("N0")
                            : PacketParser.Utilities.ToString(val, (int)Cache.MultiLanguageConfig.DigitAfterPoint);

                        e.FormattingApplied = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Runs inside a JaegerMonitor using block. Without a selection, focus returns to the grid;
        /// otherwise the form closes with OK and the caller reads Current.
        /// </summary>
        private void btnSelect_OnClick(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (Current == null)
                    {
                        DGrid.Focus();
                        return;
                    }

                    DialogResult = DialogResult.OK;
                    Close();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Double-click picks the row in select mode, otherwise opens it for editing.
        /// </summary>
        private void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (IsSelectMode)
                {
                    btnSelect.PerformClick();
                }
                else
                {
                    BTNUpdate.PerformClick();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Edits Current in FRMBankHesab, and only an OK result triggers a reload.
        /// </summary>
        private void BTNUpdate_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (Current == null || !BTNUpdate.Enabled)
                {
                    return;
                }

                var frm = new FRMBankHesab(ContextGuid, Current);
                if (frm.ShowDialog(this) is not DialogResult.OK)
                {
                    return;
                }

                DGrid.Focus();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Toggles the account's Status instead of removing the record: after confirmation, active
        /// becomes inactive and inactive becomes active.
        /// </summary>
        private async void BTNDelete_OnClick(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Checked outside try, so this return skips finally and leaves the button as it is.
            if (!BTNDelete.Enabled || Current == null)
            {
                return;
            }

            try
            {
                // Disabled while the async work runs so a second click cannot start another
                // toggle. Finally enables it again.
                BTNDelete.Enabled = false;
                DGrid.Focus();
                // In the active list, an account with a non-zero balance cannot be deactivated;
                // this return still runs finally, which shows the error. In the inactive list the
                // balance is not checked.
                if (await AccountBusiness.GetAccountSumAsync(ContextGuid, null, Current.Guid, true) != 0 && Status)
                {
                    ret.AddError(system, "به دلیل داشتن موجودی ، حذف بانک امکان پذیر نیست".GetTranslate());
                    return;
                }

                // Reads the account again instead of using Current, so the toggle works on the
                // freshly read Status.
                var tafsil = await BankBusiness.GetAsync(ContextGuid, Current.Guid, system);
                var st = tafsil.Status;

                var text = "";
                if (st)
                {
                    text = "آیا برای حذف کردن مطمئن هستید؟".GetTranslate();
                }
                else
                {
                    text = "آیا برای فعال کردن مطمئن هستید؟".GetTranslate();
                }

                // The default button is No. Answering No returns, and finally then reloads the
                // list because no error was recorded.
                if (MessageBox.Show(text, "هشدار".GetTranslate(), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.No)
                {
                    return;
                }

                // If the save fails, the in-memory flag is set back to its old value.
                tafsil.Status = !st;
                ret.AddReturnedValue(await tafsil.SaveAsync(system));
                if (ret.HasError)
                {
                    tafsil.Status = st;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                BTNDelete.Enabled = true;
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret,
                        "خطا در حذف حساب بانک".GetTranslate());
                }
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var tkn = _loadDataToken.Token;
                    Task.Run(() => LoadDataAsync(tkn));
                }
            }
        }

        #endregion
    }
}
