/*
 * Lists bank accounts in a grid and lets the user search, add, edit, switch between active and
 * inactive banks, toggle a bank's active flag, print, open turnover reports, or pick one bank in
 * select mode. Data flows one way: LoadDataAsync fetches the banks for the current active state
 * into _listData, then SearchAsync narrows that list by the POS flag and the search text, totals
 * the balances and binds the result on the UI thread. Each background stage (load, search, status)
 * owns a CancellationTokenSource that a newer request cancels and replaces, so only the latest run
 * reaches the screen. Background tasks wait for IsHandleCreated before BeginInvoke and recheck
 * IsDisposed and their token at every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using static FormCustom.Utilities;
using PacketParser;
using EntityCache;
using AccountingDal.Access.Interfaces;
using DataGridView = System.Windows.Forms.DataGridView;
using AccountingUi.Report;
using FormCustom.Cache;
using AccountingUi.Hesab;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.LkService;
using EntityCache.Business.LkService.Interfaces;
using EntityCache.Business.Global;
using FormCustom.AccHelper;
using FormCustom.LockService.Class;
using AccountingDal.Settings;
using AccountingUi.Assistance.ShareInformation;
using AccountingUi.Tafsil.TafsilCategory;
using AccountingUi.Tafsil.TafsilCategory.Person;
using AccountingUi.Setting.Key.Key;
using PrintV6.UI;
using AccountingDal.Enum;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using Serilog;
using System.Threading.Tasks;
using System.Threading;

namespace AccountingUi.Bank.BankDefenition;

public partial class frmBankMain : FormCustom.AccountingBaseForm
{
    /// <summary>
    /// Set at the very start of Dispose, before any token is cancelled, so running tasks see the
    /// form as gone immediately.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// Background code tests this rather than the base flag alone, because the base flag is only
    /// set inside base.Dispose, which runs last in the override below.
    /// </summary>
    public bool IsDisposed
    {
        get => base.IsDisposed || this._isDisposed;
    }

    /// <summary>
    /// Chooses which banks are fetched: the value is passed as isActive to GetAllAsync, so flipping
    /// it switches the grid between the two sets.
    /// </summary>
    private bool _status = true;

    /// <summary>
    /// Search run currently in flight; cancelled and replaced on every text change and at the end
    /// of every load.
    /// </summary>
    private CancellationTokenSource _searchToken;
    
    /// <summary>
    /// Load run currently in flight; every reload path cancels it first so an older fetch cannot
    /// overwrite a newer one.
    /// </summary>
    private CancellationTokenSource _loadDataToken;

    /// <summary>
    /// Relabel-and-reload run started by the Status setter.
    /// </summary>
    private CancellationTokenSource _setStatusToken;

    /// <summary>
    /// Full list from the last fetch, before any search or POS filtering.
    /// </summary>
    private IEnumerable<BankBusiness> _listData;
    /// <summary>
    /// Last list bound to the grid; it can be a deferred LINQ query over _listData. Print uses it
    /// only to decide whether there is anything to print.
    /// </summary>
    private IEnumerable<BankBusiness> _filteredList;

    /// <summary>
    /// Written only by the search box's text-change handler and read by SearchAsync on a worker
    /// thread.
    /// </summary>
    public string SearchString { get; private set; }

    /// <summary>
    /// Follows the binding source's current row; null when the grid is empty. In select mode the
    /// caller reads it after the form closes with OK.
    /// </summary>
    public BankBusiness Current { get; private set; }

    public bool IsSelectMode { get; private set; }

    public bool IsJustPoss { get; private set; }

    public IMenuAccess Access { get; private set; }

    /// <summary>
    /// Assigning here is the only way the active/inactive switch takes effect; the field alone
    /// changes nothing on screen.
    /// </summary>
    private bool Status
    {
        get => this._status;
        set
        {
            try
            {
                // Stored before the task starts, so SetStatusAsync and the reload it triggers read
                // the new value.
                this._status = value;
                // Any assignment, even of the same value, restarts the relabel and reload;
                // cancelling the previous run keeps two toggles in quick succession from racing.
                this._setStatusToken?.Cancel();
                this._setStatusToken = new CancellationTokenSource(60000);
                var token = this._setStatusToken.Token;
                Task.Run(() => this.SetStatusAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    /// <summary>
    /// A fresh one-item list is built on every read; it restricts the fetch, the balance total and
    /// the turnover menus to that one Moein.
    /// </summary>
    public List<Guid> MoeinGuidList => [PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein4];

    /// <summary>
    /// selectMode turns the form into a picker (select button only); justPos keeps only banks whose
    /// IsPos is true.
    /// </summary>
    public frmBankMain(string contextGuid, IMenuAccess menu, bool selectMode = false, bool justPos = false)
        : base(contextGuid)
    {
        try
        {
            this.InitializeComponent();
            // Applies the application font and grid setup before any data is bound.
            this.DGrid.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font, true);
            this.Access = menu;
            this.IsSelectMode = selectMode;
            this.IsJustPoss = justPos;
            // Select mode shows only the select button; normal mode shows insert, edit, delete and
            // print instead.
            this.btnSelect.Visible = this.IsSelectMode;
            this.BTNInsert.Visible = this.BTNUpdate.Visible = !this.IsSelectMode;
            this.BTNDelete.Visible = this.BTNPrint.Visible = !this.IsSelectMode;
            // Runs with the default token, so nothing cancels it except the IsDisposed checks
            // inside it.
            Task.Run(() => this.AccessControlAsync());
            // The first load gets a 60-second timeout; its search is linked to the same token.
            this._loadDataToken = new CancellationTokenSource(60000);
            var loadToken = this._loadDataToken.Token;
            Task.Run(() => this.LoadDataAsync(loadToken));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// وظیفه بارگذاری اولیه داده
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            #region CheckDisposed

            // A load that was replaced or timed out before it started does nothing.
            if (this.IsDisposed || token.IsCancellationRequested) return;

            #endregion

            // Fetches only banks whose active state equals Status and whose accounts sit under
            // MoeinGuidList; the result replaces the whole cached list.
            this._listData = await BankBusiness.GetAllAsync(base.ContextGuid, base.system, cancellationToken: token, isActive: this.Status, moeinGuidList: this.MoeinGuidList);

            #region CheckVersion

            // Started without await, so the license check runs alongside the search and cannot
            // delay the grid.
            Task.Run(() => this.CheckVersionAsync(token));

            #endregion

            // Any search still working on the previous list is stopped, because it would bind
            // stale data.
            this._searchToken?.Cancel();
            this._searchToken = new ();
            this._searchToken.CancelAfter(60000);
            // Linking means a reload cancelled by a newer one also stops its search, and the
            // search still has its own 60-second limit.
            var tokenSearch = CancellationTokenSource.CreateLinkedTokenSource(this._searchToken.Token, token).Token;
            Task.Run(() => this.SearchAsync(tokenSearch));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task CheckVersionAsync(CancellationToken token)
    {
        try
        {
            // Asks the license layer for the activation level; a null result means no limit is
            // applied.
            var accResult = await AccountingLkActivatorBusiness.CheckActivationAsync(base.ContextGuid, ClsCache.GetCache(base.ContextGuid).Source,
                new LkClientManager(base.ContextGuid, this), this);

            #region CheckNull

            if (this.IsDisposed || token.IsCancellationRequested || accResult == null) return;

            #endregion

            // Waits in 200 ms steps for the window handle, because BeginInvoke needs one; disposal
            // or cancellation ends the wait.
            while (true)
            {
                #region CheckDisposed

                if (this.IsDisposed || token.IsCancellationRequested) return;

                #endregion

                if (this.IsHandleCreated) break;

                await Task.Delay(200);
            }

            #region CheckDisposed

            if (this.IsDisposed || token.IsCancellationRequested) return;

            #endregion

            this.BeginInvoke(() =>
            {
                #region CheckDisposed

                if (this.IsDisposed || token.IsCancellationRequested) return;

                #endregion

                try
                {
                    // At the Nashenas level the number of loaded banks is capped: with 3 or more
                    // banks in _listData, insert and delete are disabled; with 2 the buttons are
                    // left as they are.
                    if (accResult.value.Level == AccLevel.Nashenas)
                    {
                        // Counts the active-state list just fetched, not the filtered one, so a
                        // search cannot lift the cap.
                        var count = this._listData?.Count() ?? 0;
                        if (count >= 3)
                            this.BTNInsert.Enabled = this.BTNDelete.Enabled = false;
                    }

                    this.DGrid.Focus();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            });
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            // Starts from the full cached list each time, so every search filters from scratch
            // rather than narrowing the previous result.
            var filtered = this._listData;
            if (token.IsCancellationRequested || this.IsDisposed) return;

            // In POS-only mode, banks with IsPos false never appear, whatever the search text.
            if (this.IsJustPoss)
                filtered = filtered?.Where(p => p.IsPos);

            // An empty or null search string yields no parts, and the list passes through
            // unfiltered.
            var parts = PacketParser.Text.SplitString(this.SearchString);
            if (parts?.Count > 0)
            {
                foreach (var item in parts)
                {
                    if (token.IsCancellationRequested || this.IsDisposed) return;
                    // Empty fragments are skipped so they do not filter anything out.
                    if (string.IsNullOrEmpty(item)) continue;

                    // Each part adds another Where, so all parts must match (AND), while each part
                    // may match Name, HesabNo or Code (OR). For the search text "12 melli", a bank
                    // is kept only if some field contains "12" and some field contains "melli".
                    // The queries are deferred and only run when the list is enumerated below.
                    filtered = filtered?.Where(x =>
                        PacketParser.Text.StringComparisons(x.Name, item, StringComparison.OrdinalIgnoreCase) ||
                        PacketParser.Text.StringComparisons(x.HesabNo, item, StringComparison.OrdinalIgnoreCase) ||
                        PacketParser.Text.StringComparisons(x.Code, item, StringComparison.OrdinalIgnoreCase));
                }
            }
            if(token.IsCancellationRequested || this.IsDisposed) return;

            // Stays 0 when nothing matches, so an empty result shows a total of 0 without a
            // balance query.
            decimal totalSum = default;
            // Sums balances only for the banks that survived the filter, restricted to
            // MoeinGuidList.
            if (filtered?.Any() == true)
                totalSum = await AccountBusiness.GetAccountSumAsync(base.ContextGuid, this.MoeinGuidList,
                    filtered.Select(q => q.Guid).ToList(), true);
            
            if(token.IsCancellationRequested || this.IsDisposed) return;

            // Polls every 100 ms until the handle exists; this also covers a search started from
            // the constructor before the form is shown.
            while (true)
            {
                if (this.IsHandleCreated) break;

                await Task.Delay(100);

                if (token.IsCancellationRequested || this.IsDisposed) return;
            }

            if(token.IsCancellationRequested || this.IsDisposed) return;
            this.BeginInvoke(() =>
            {
                #region CheckDisposed

                if (token.IsCancellationRequested || this.IsDisposed) return;

                #endregion

                try
                {
                    #region CheckDisposed

                    if (token.IsCancellationRequested || this.IsDisposed) return;

                    #endregion

                    // Stored and bound together on the UI thread so print and the grid see the
                    // same list.
                    this._filteredList = filtered;
                    // Binding a new sortable list resets the grid rows and fires CurrentChanged,
                    // which updates Current.
                    this.BankBindingSource.DataSource = this._filteredList?.ToSortableBindingList(token);
                    // The sum is shown with its sign reversed: a sum of -1500000 displays as
                    // 1,500,000.
                    this.lblTotalSum.Text = (-totalSum).ToString("N0");
                    // Counts grid rows after binding, so the label matches what is shown rather
                    // than the cached list.
                    this.lblCount.Text = this.DGrid.RowCount.ToString("N0");
                    // Colors must be applied after binding, because the rows they target are
                    // recreated by each bind.
                    this.SetGridColor();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            });
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    public async Task SetStatusAsync(CancellationToken token)
    {
        try
        {
            #region CheckHandel

            // The handle is needed for BeginInvoke; the loop also ends if the form is disposed or
            // the 60-second token fires.
            while (true)
            {
                if (this.IsDisposed || token.IsCancellationRequested) return;

                if (this.IsHandleCreated) break;

                await Task.Delay(100);
            }

            #endregion

            // Two texts are picked from Status: the state label and the delete button caption,
            // which in the inactive view reads as an activate action, matching the toggle the
            // delete button performs.
            var statusText = "";
            var statusDeleted = "";
            if (this.Status)
            {
                statusText = Utilities.GetTranslate("فعال(Ctrl+S)");
                statusDeleted = Utilities.GetTranslate("حذف");
            }
            else
            {
                statusText = Utilities.GetTranslate("غیر فعال(Ctrl+S)");
                statusDeleted = Utilities.GetTranslate("فعال");
            }

            // Label updates and the reload are posted to the UI thread together so the caption
            // never describes one set while the grid shows the other.
            this.BeginInvoke(() =>
            {
                #region CheckDisposed

                if (this.IsDisposed || token.IsCancellationRequested) return;

                #endregion

                try
                {
                    this.LBLST.Text = statusText;
                    this.BTNDelete.DisplayText = statusDeleted;

                    // Every status change ends in a reload, because Status is a parameter of the
                    // fetch.
                    this._loadDataToken?.Cancel();
                    this._loadDataToken = new CancellationTokenSource(60000);
                    var tkn = this._loadDataToken.Token;
                    Task.Run(() => this.LoadDataAsync(tkn));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            });
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Dispose is reached both from FormClosed and from normal teardown; this guard makes
            // the second call a no-op.
            if (this._isDisposed) return;
            this._isDisposed = true;

            // Each token is cancelled before being disposed so running tasks stop at their next
            // check instead of touching a disposed form.
            this._searchToken?.Cancel();
            this._searchToken?.Dispose();
            this._searchToken = null;

            this._loadDataToken?.Cancel();
            this._loadDataToken?.Dispose();
            this._loadDataToken = null;

            this._setStatusToken?.Cancel();
            this._setStatusToken?.Dispose();
            this._setStatusToken = null;

            // Disposes the designer components first, then the base form.
            this.components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task AccessControlAsync(CancellationToken token = default)
    {
        try
        {
            #region CheckDisposed

            if (this.IsDisposed || token.IsCancellationRequested) return;

            #endregion

            // A missing cashier or user throws into the catch below, which only logs, so the
            // controls keep their designer states.
            var cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid, token);
            if (cashier == null) throw new NullReferenceException(nameof(cashier));
            var user = await cashier.GetUserAsync(token);
            if (user == null) throw new NullReferenceException(nameof(user));

            #region CheckDisposed

            if (this.IsDisposed || token.IsCancellationRequested) return;

            #endregion

            // The permission lookup can finish before the form is shown; this waits for the handle
            // before posting.
            while (true)
            {
                if (this.IsHandleCreated) break;

                await Task.Delay(100);

                #region CheckDisposed

                if (this.IsDisposed || token.IsCancellationRequested) return;

                #endregion
            }

            #region CheckDisposed

            if (this.IsDisposed || token.IsCancellationRequested) return;

            #endregion

            this.BeginInvoke(() =>
            {
                #region CheckDisposed

                if (this.IsDisposed || token.IsCancellationRequested) return;

                #endregion

                try
                {
                    // Each button and matching menu item follows the same permission flag, so
                    // keyboard, menu and button paths agree.
                    this.BTNDelete.Enabled = user.UserAccess.Bank.Bank_Delete;
                    this.BTNInsert.Enabled = user.UserAccess.Bank.Bank_Insert;
                    this.BTNUpdate.Enabled = user.UserAccess.Bank.Bank_Update;
                    this.BTNPrint.Enabled = user.UserAccess.Bank.Report;
                    this.mnuAdd.Enabled = user.UserAccess.Bank.Bank_Insert;
                    this.mnuDelete.Enabled = user.UserAccess.Bank.Bank_Delete;
                    this.mnuEdit.Enabled = user.UserAccess.Bank.Bank_Update;
                    this.mnuGardeshLast30.Enabled = user.UserAccess.Bank.Bank_SeeGardesh;
                    this.mnuGardeshToday.Enabled = user.UserAccess.Bank.Bank_SeeGardesh;
                    this.mnuGardeshAll.Enabled = user.UserAccess.Bank.Bank_SeeGardesh;

                    // Without the balance permission, both balance columns and the total sum are
                    // hidden, but the total is still computed by SearchAsync.
                    this.DGrid.Columns[this.DG_Account.Index].Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                    this.DGrid.Columns[this.DG_AccountDg.Index].Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                    this.lblSumTitle.Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                    this.lblTotalSum.Visible = user.UserAccess.Bank.Bank_SeeMojodi;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            });
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void SetGridColor()
    {
        try
        {
            var totalAccount = 0m;
            // Walks the binding source by index and colors the grid row at the same index, which
            // relies on the grid showing the list in that order.
            for (var i = 0; i <= this.BankBindingSource.Count - 1; i++)
            {
                // Items that are not BankBusiness are skipped and keep their colors.
                if (this.BankBindingSource[i] is BankBusiness item)
                {
                    // Holds only the current row's balance; it is not accumulated across rows.
                    totalAccount = item.Account;
                    // Negative balances turn red, positive green; a zero balance keeps the default
                    // color.
                    if (totalAccount < 0)
                    {
                        this.DGrid[this.DG_Account.Index, i].Style.ForeColor = Color.Red;
                        this.DGrid[this.DG_AccountDg.Index, i].Style.ForeColor = Color.Red;
                    }
                    else if (totalAccount > 0)
                    {
                        this.DGrid[this.DG_Account.Index, i].Style.ForeColor = Color.Green;
                        this.DGrid[this.DG_AccountDg.Index, i].Style.ForeColor = Color.Green;
                    }
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #region Events

    /// <summary>
    /// Form-level shortcuts; every action is delegated to the same button or handler the mouse
    /// would use, so permission and selection checks live in one place.
    /// </summary>
    private async void frmSanadStatusReportMain_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    this.BTNInsert.PerformClick();
                    break;
                case Keys.Delete:
                    // Delete is left to the search box while it has focus, so typing there can
                    // still remove characters.
                    if (this.ucSearchBox1.ContainsFocus) break;
                    this.BTNDelete.PerformClick();
                    break;
                case Keys.F7:
                    this.BTNUpdate.PerformClick();
                    break;
                case Keys.Escape:
                    // Escape works in two steps: first it clears a non-empty search, then a second
                    // press closes the form with Cancel.
                    if (!string.IsNullOrEmpty(this.ucSearchBox1.Text))
                        this.ucSearchBox1.Text = "";
                    else
                    {
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                    }

                    break;
                case Keys.S:
                    // Ctrl+S toggles the active/inactive view; a plain S falls through without
                    // action.
                    if (e.Control)
                        this.Status = !this.Status;

                    break;
                case Keys.Enter:
                {
                    // Marked handled so Enter does not also reach the grid and move the selection.
                    e.Handled = true;
                    if (this.IsSelectMode)
                        this.btnSelect.PerformClick();
                    else
                        this.contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);

                    break;
                }
                case Keys.F5:
                    // Ctrl+F5 forces a fresh fetch, cancelling any load in progress first.
                    if (e.Control)
                    {
                        this.DGrid.Focus();
                        this._loadDataToken.Cancel();
                        this._loadDataToken = new CancellationTokenSource(60000);
                        var tkn = this._loadDataToken.Token;
                        Task.Run(() => this.LoadDataAsync(tkn));
                    }

                    break;
                // Navigation keys do nothing here, so the grid keeps handling them instead of
                // focus jumping to the search box.
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.Up:
                case Keys.Down:
                    break;
                default:
                    // Any other key goes to the shared key manager, and focus then moves to the
                    // search box.
                    await new KeyManagment(base.ContextGuid, this, 0).PressAsync(e);
                    this.ucSearchBox1.Focus();
                    break;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
    {
        try
        {
            // Stored before the task starts because SearchAsync reads the property, not the
            // control.
            this.SearchString = this.ucSearchBox1.Text;
            // Each keystroke cancels the previous search so only the latest text binds; this token
            // is not linked to a load token.
            this._searchToken?.Cancel();
            this._searchToken = new CancellationTokenSource(60000);
            var token = this._searchToken.Token;
            Task.Run(()=>this.SearchAsync(token));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Down or Enter in the search box moves focus into the grid so the user can pick from
            // the results.
            if (e.KeyCode is Keys.Down or Keys.Enter)
                this.DGrid.Focus();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void SanadStatusReportBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Null when the list is empty; every action that needs a bank checks Current for null
            // first.
            this.Current = (BankBusiness)this.BankBindingSource.Current;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        try
        {
            // Only letters and digits redirect to the search box; other keys stay with the grid.
            if (!PacketParser.Text.IsStringOrNumber(e.KeyChar))
                return;

            this.ucSearchBox1.Focus();
            // Replaces the whole search text with the typed character, starting a new search.
            this.ucSearchBox1.Text = e.KeyChar.ToString();
            // 9999 is past any realistic text length, placing the caret at the end so further
            // typing appends.
            this.ucSearchBox1.SelectionStart = 9999;
            this.ucSearchBox1.SelectionLength = 0;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
   
    /// <summary>
    /// Opens the editor on a new bank prefilled with defaults and reloads the list only when the
    /// editor returns OK.
    /// </summary>
    private async void BTNInsert_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Shortcuts and menus reach this through PerformClick, so the handler checks Enabled
            // itself to honour permissions and the license cap.
            if (!this.BTNInsert.Enabled)
                return;

            var tafsilBusiness =
                await BankBusiness.GenerateNewWithDefaultsAsync(base.ContextGuid, default, default);

            var frm = new frmBankNew(base.ContextGuid, tafsilBusiness);
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            this.DGrid.Focus();

            // Cancels any load still running so the list reflects the newly saved bank.
            this._loadDataToken?.Cancel();
            this._loadDataToken = new CancellationTokenSource(60000);
            var token = this._loadDataToken.Token;
            Task.Run(() => this.LoadDataAsync(token));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void frmSanadStatusReportMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Closing disposes at once, which cancels all background tokens.
        this.Dispose(true);
    }

    private void LBLST_Click(object sender, EventArgs e)
    {
        this.Status = !this.Status;
    }

    private void status_bank_insert_Click(object sender, EventArgs e)
    {
        this.BTNInsert.PerformClick();
    }

    private void statuse_bank_edit_Click(object sender, EventArgs e)
    {
        this.BTNUpdate.PerformClick();
    }

    private void statuse_bank_delete_Click(object sender, EventArgs e)
    {
        this.BTNDelete.PerformClick();
    }

    private async void mnuShareSms_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.Current == null)
                return;

            // Builds the label, value and order triples the share form sends; null fields are
            // passed as they stand.
            var parameters = new List<clsShareInformation>()
            {
                new ("نام بانک", this.Current.Name, 0),
                new ("شماره شبا", this.Current.ShabaNumber, 1),
                new ("شماره کارت", this.Current.CardNumber, 2),
                new ("شماره حساب", this.Current.HesabNo, 3),
                new ("شعبه", this.Current.Shobe, 4),
                new ("کد شعبه", this.Current.ShobeCode, 5),
                new ("نوع حساب", this.Current.HesabType,6),
                new ("نام دارنده حساب", this.Current.DarandeName, 4),
            };

            var frm = new frmShareInformation(base.ContextGuid, parameters);
            await frm.ShowAsync(this);
            this.DGrid.Focus();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Shows today's turnover for the selected bank, picking between the multi-account Moein/Tafsil
    /// report and the single-person turnover report.
    /// </summary>
    private async void mnuGardeshToday_Click(object sender, EventArgs e)
    {
        try
        {
            // The bank's Guid is used as its Tafsil Guid for both the Tafsil lookup and the
            // account lookup.
            if (this.Current == null) return;
            var tafsil =
                await TafsilBusiness.GetAsync(base.ContextGuid, base.system, this.Current.Guid);

            if (tafsil == null)
            {
                this.ShowError(Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));
                return;
            }

            var accounts = await AccountBusiness.GetAllAsync(ContextGuid,
                this.Current.Guid);

            // Covers the whole current day from DateManagment: for the 10th of a month, from
            // 00:00:00 to 23:59:59 on the 10th.
            var startDate = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 0, 0, 0); ;
            var endDate = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 23, 59, 59); ;

            // Goes to the Moein/Tafsil report when the bank has more than one account, or its
            // single account lies outside MoeinGuidList; a single account inside the list uses the
            // person report below.
            if (accounts != null && accounts.Any() && (accounts?.Count() > 1 ||
                                                       !this.MoeinGuidList.Contains(accounts.First().MoeinGuid)))
            {
                List<Guid>? addedMointGuidList = null;
                // The Moein list is passed only in the single-account-outside-the-list case; with
                // two or more accounts it stays null.
                if (!this.MoeinGuidList.Contains(accounts.First().MoeinGuid) && accounts?.Count() == 1) addedMointGuidList = this.MoeinGuidList;
                var frm = new frmMoeinTafsil(base.ContextGuid, this.Current.Guid, false, this.Access,
                    startDate, endDate, moeinGuidList: addedMointGuidList);
                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
                this.DGrid.Focus();
                return;
            }

            // After this report closes, the list is reloaded so changed balances show; the
            // Moein/Tafsil path returns earlier without reloading.
            var rpt = new FRMRPTGardeshPerson(base.ContextGuid, this.Access, tafsil,
                startDate, endDate);
            FormCustom.Utilities.CheckVisibility(this);
            await rpt.ShowAsync(this);
            this.DGrid.Focus();

            this._loadDataToken?.Cancel();
            this._loadDataToken = new CancellationTokenSource(60000);
            var token = this._loadDataToken.Token;
            Task.Run(() => this.LoadDataAsync(token));

            this.DGrid.Focus();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Same routing as the today report, but both reports receive no dates and a count of 30, so
    /// the range comes from the last 30 entries.
    /// </summary>
    private async void mnuGardeshLast30_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.Current == null) return;

            var tafsil =
                await TafsilBusiness.GetAsync(base.ContextGuid, base.system, this.Current.Guid);

            if (tafsil == null)
            {
                this.ShowError(Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));
                return;
            }

            var accounts = await AccountBusiness.GetAllAsync(ContextGuid,
                this.Current.Guid);

            if (accounts != null && accounts.Any() && (accounts?.Count() > 1 ||
                                                       !this.MoeinGuidList.Contains(accounts.First().MoeinGuid)))
            {
                List<Guid>? addedMointGuidList = null;
                if (!this.MoeinGuidList.Contains(accounts.First().MoeinGuid) && accounts?.Count() == 1) addedMointGuidList = this.MoeinGuidList;
                var frm = new frmMoeinTafsil(base.ContextGuid, this.Current.Guid, false, this.Access,
                    null, null, (short)30, addedMointGuidList);
                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
                this.DGrid.Focus();
                return;
            }
            
            var rpt = new FRMRPTGardeshPerson(base.ContextGuid, this.Access, tafsil, null, null, true, (short)30);
            FormCustom.Utilities.CheckVisibility(this);
            await rpt.ShowAsync(this);
            this.DGrid.Focus();

            this._loadDataToken?.Cancel();
            this._loadDataToken = new CancellationTokenSource(60000);
            var token = this._loadDataToken.Token;
            Task.Run(() => this.LoadDataAsync(token));

            this.DGrid.Focus();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Same routing as the today report, with a range of 50 years either side of now to cover every
    /// entry.
    /// </summary>
    private async void mnuGardeshAll_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.Current == null) return;

            var tafsil =
                await TafsilBusiness.GetAsync(base.ContextGuid, base.system, this.Current.Guid);

            if (tafsil == null)
            {
                this.ShowError(Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));
                return;
            }

            var accounts = await AccountBusiness.GetAllAsync(ContextGuid,
                this.Current.Guid);

            if (accounts != null && accounts.Any() && (accounts?.Count() > 1 ||
                                                       !this.MoeinGuidList.Contains(accounts.First().MoeinGuid)))
            {
                List<Guid>? addedMointGuidList = null;
                if (!this.MoeinGuidList.Contains(accounts.First().MoeinGuid) && accounts?.Count() == 1) addedMointGuidList = this.MoeinGuidList;
                var frm = new frmMoeinTafsil(base.ContextGuid, this.Current.Guid, false, this.Access,
                    DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50), moeinGuidList: addedMointGuidList);
                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
                this.DGrid.Focus();
                return;
            }

            var rpt = new FRMRPTGardeshPerson(base.ContextGuid, this.Access, tafsil,
                DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
            FormCustom.Utilities.CheckVisibility(this);
            await rpt.ShowAsync(this);
            this.DGrid.Focus();
            this._loadDataToken?.Cancel();
            this._loadDataToken = new CancellationTokenSource(60000);
            var token = this._loadDataToken.Token;
            Task.Run(() => this.LoadDataAsync(token));

            this.DGrid.Focus();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void BTNPrint_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Nothing is printed when the last bound list is null or empty.
            if (this._filteredList?.Any() != true) return;

            // Takes the banks in the binding source's current order, so the print follows the
            // grid's sort and filter.
            var selectedGuids = this.BankBindingSource.List.OfType<BankBusiness>()
                .Select(q => q.Guid);

            // The selected Guids are saved first; the print form receives only the value the save
            // returns.
            var result =
                await StimulQueryBusiness.SaveAsync(ContextGuid, selectedGuids);

            // On a failed save the errors are shown and no print form opens.
            if (result.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(result, "پیغام سیستم");
                return;
            }

            await new FRMGenericPrint(ContextGuid, StiType.BankProfile, null, result.value).ShowAsync(this);
            this.DGrid.Focus();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btnSelect_OnClick(object sender, EventArgs e)
    {
        // The whole select action runs inside a monitor scope that is disposed when the handler
        // ends.
        using (var monitor = new JaegerMonitor())
            try
            {
                // With no row selected, focus returns to the grid and the form stays open.
                if (this.Current == null)
                {
                    this.DGrid.Focus();
                    return;
                }

                // Closing with OK signals the caller to read Current.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
    }

    private void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        try
        {
            // A double-click picks the bank in select mode and edits it otherwise.
            if (this.IsSelectMode)
                this.btnSelect.PerformClick();
            else
                this.BTNUpdate.PerformClick();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #endregion

    #region BTNS

    private void BTNUpdate_OnClick(object sender, EventArgs e)
    {
        try
        {
            #region CheckSelectedBank

            // Needs a selected bank and the edit permission; either missing means no editor opens.
            if (this.Current == null || !this.BTNUpdate.Enabled)
                return;

            #endregion

            var frm = new frmBankNew(base.ContextGuid, this.Current);
            // Edits Current itself; the list is reloaded only after OK, so a cancelled edit
            // triggers no fetch.
            if (frm.ShowDialog(this) != DialogResult.OK)
                return;

            this.DGrid.Focus();

            this._loadDataToken?.Cancel();
            this._loadDataToken = new CancellationTokenSource(60000);
            var token = this._loadDataToken.Token;
            Task.Run(() => this.LoadDataAsync(token));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Delete toggles the bank's Status flag instead of removing the record: an active bank is
    /// deactivated and an inactive one reactivated.
    /// </summary>
    private async void BTNDelete_OnClick(object sender, EventArgs e)
    {
        // Checked before the try, so a disabled button or empty selection skips the finally block
        // and its reload.
        if (!this.BTNDelete.Enabled || this.Current == null) return;
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // Disabled for the duration so repeated clicks cannot start overlapping toggles; the
            // finally block re-enables it.
            this.BTNDelete.Enabled = false;
            this.DGrid.Focus();

            // A bank with a non-zero balance cannot be toggled; returning here still runs finally,
            // which shows the error.
            if (await AccountBusiness.GetAccountSumAsync(base.ContextGuid, null, this.Current.Guid) != 0)
            {
                ret.AddError(system,
                    Utilities.GetTranslate("به دلیل داشتن موجودی ، حذف بانک امکان پذیر نیست"));
                return;
            }

            // Reloads the bank from the business layer so the toggle starts from its stored state,
            // not the grid copy.
            var tafsil = await BankBusiness.GetAsync(base.ContextGuid, this.Current.Guid);
            var status = tafsil.Status;
            var message = "";
            if (status)
                message = Utilities.GetTranslate("آیا برای حذف کردن مطمئن هستید؟");
            else
                message = Utilities.GetTranslate("آیا برای فعال کردن مطمئن هستید؟");
            // The second button (No) is the default, so Enter does not confirm. Answering No exits
            // with no error, and the finally block still reloads the list.
            if (MessageBox.Show(message,
                    Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
                return;
            // The flag is flipped in memory, then saved with a forced update and a refresh of the
            // Bank cache table.
            tafsil.Status = !status;
            ret.AddReturnedValue(await tafsil.SaveAsync(base.system, forceUpdate: true, refreshCashe: true,
                cache: (short)CacheTables.Bank));
            if (ret.HasError)
            {
                // On a failed save the in-memory flag is restored so the object matches what was
                // stored.
                tafsil.Status = status;
                return;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }
        finally
        {
            // Every path that got past the first check ends here: errors are shown, otherwise the
            // list is reloaded to drop or restore the toggled bank.
            this.BTNDelete.Enabled = true;
            if (ret.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(ret, Utilities.GetTranslate("خطا در حذف حساب بانک"));
            else
            {
                this._loadDataToken?.Cancel();
                this._loadDataToken = new CancellationTokenSource(60000);
                var token = this._loadDataToken.Token;
                Task.Run(() => this.LoadDataAsync(token));
            }
        }
    }

    #endregion
}
