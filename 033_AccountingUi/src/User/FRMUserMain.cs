/*
 * Shows a searchable list of user groups and acts on the selected one. LoadDataAsync fetches all
 * groups whose status matches the Status flag into _listData. SearchAsync filters that list by the
 * search box text, builds a sortable binding list off the UI thread and binds it through
 * BeginInvoke. Each reload or search cancels the previous CancellationTokenSource and creates a
 * new one that times out after 60 seconds. Every step rechecks the token and IsDisposed, so stale
 * or late results are dropped. SelectedGuid follows the binding source's current row and drives
 * edit, toggle-status, access, impersonation and select mode.
 */
#region Using Guide

using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.BazsaziData;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.AccessUser;
using AccountingUi.FrmMainPartials;
using EntityCache;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using static FormCustom.Utilities;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

#endregion Using Guide

namespace AccountingUi.User;

public class FRMUserMain : LkUiFactory
{
    #region constructor

    /// <summary>
    /// Stores the arguments, builds the controls, then starts two background tasks without awaiting
    /// them: access checks, and the first load under a Waiter. BtnSelect is shown only in select
    /// mode. The load runs on the thread pool through Task.Run, so nothing in it touches controls
    /// until SearchAsync marshals back to the UI thread.
    /// </summary>
    public FRMUserMain(string contextGuid, bool selectMode, string version, SqlMaliYears maliYear,
        IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            Access = menu;
            _version = version;
            _selectMode = selectMode;
            _current = maliYear;
            InitializeComponent();
            _ = AccessControlAsync();
            BtnSelect.Visible = _selectMode;
            DGrid.Font = Font;
            _loadDataToke?.Cancel();
            _loadDataToke = new CancellationTokenSource(60000);
            var token = _loadDataToke.Token;
            _ = new Waiter("بارگذاری داده...", this, Task.Run(() => LoadDataAsync(token)));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion constructor

    #region Delared

    /// <summary>
    /// Guid.Empty when the grid has no current row. It is kept up to date by
    /// UserBindingSource_CurrentItemChanged, and a caller can read it after a select-mode dialog
    /// returns OK.
    /// </summary>
    public Guid SelectedGuid { get; private set; }
    private string _version;
    private string _searchString;

    /// <summary>
    /// Combines the form's own flag with the base flag. Dispose sets _isDisposed first, so
    /// background steps stop as soon as disposal begins, before the base cleanup runs.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;
    private bool _isDisposed;
    private bool _selectMode;
    private bool _status = true;
    /// <summary>
    /// True lists active groups and false lists inactive ones. The setter cancels any pending load
    /// and reloads with the new filter. It also swaps the label and the delete button's text and
    /// image, so in the inactive view the same button restores a group instead of disabling it.
    /// </summary>
    private bool Status
    {
        get => _status;
        set
        {
            try
            {
                _status = value;
                _loadDataToke.Cancel();
                _loadDataToke = new CancellationTokenSource(60000);
                var token = _loadDataToke.Token;
                if (Status)
                {
                    LBLST.Text = "فعال(Ctrl+S)";
                    _ = new Waiter("در حال بارگذاری اطلاعات...", this, Task.Run(() => LoadDataAsync(token)));
                    btn_delete.Text = "حذف";
                    btn_delete.Image = Properties.Resources.Disable;
                }
                else
                {
                    LBLST.Text = "غیر فعال(Ctrl+S)";
                    _ = new Waiter("در حال بارگذاری اطلاعات...", this, Task.Run(() => LoadDataAsync(token)));
                    btn_delete.Text = "بازگشت";
                    btn_delete.Image = Properties.Resources.Enable;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }

    /// <summary>
    /// One source per kind of background work. Each new run cancels the old one, so only the latest
    /// load, search or impersonation can finish.
    /// </summary>
    private CancellationTokenSource _loadDataToke;
    private CancellationTokenSource _searchToken;
    private CancellationTokenSource _enterCacheWithUserAccessToken;
    /// <summary>
    /// _listData holds the unfiltered result of the last load, and _listDataFroDisplay holds the
    /// filtered list last bound to the grid.
    /// </summary>
    private IEnumerable<UserAccBusiness> _listDataFroDisplay;
    private IEnumerable<UserAccBusiness> _listData;
    private SqlMaliYears _current;
    public IMenuAccess Access { get; private set; }

    #endregion Delared

    /// <summary>
    /// Checks cancellation before and after the database call, so a reload started meanwhile wins.
    /// It then replaces the search token, cancelling any search still filtering the old data, and
    /// runs SearchAsync directly on the fresh list.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            _listData = await UserAccBusiness.GetAllAsync(ContextGuid, Status);
            if (IsDisposed || token.IsCancellationRequested) return;
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var searchToken = _searchToken.Token;
            await SearchAsync(searchToken);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Enables add, delete and update from the current cashier's user access flags. If the
    /// activation check returns Level_Accounting.ForoshgahiSade, add and delete are disabled
    /// regardless of those flags. With no current cashier it returns early and the buttons keep
    /// their designer state.
    /// </summary>
    private async Task AccessControlAsync(CancellationToken token = default)
    {
        try
        {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            if (IsDisposed) return;
            if (cashier == null) return;
            btn_add.Enabled = cashier.GetUser().UserAccess.User.User_Insert;
            btn_delete.Enabled = cashier.GetUser().UserAccess.User.User_Delete;
            btn_update.Enabled = cashier.GetUser().UserAccess.User.User_Update;
            var res = await JALLEDEX.CheckActivation.CheckActivation_Accounting(
                EntityCache.ClsCache.GetCache(ContextGuid).Source,
                ContextGuid, this);
            if (res.value != Level_Accounting.ForoshgahiSade) return;
            btn_add.Enabled = false;
            btn_delete.Enabled = false;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Splits the search string on the listed separators and removes duplicate terms. Each
    /// non-empty term narrows the list further, so a row must match every term in Name or
    /// Description, ignoring case. For example, "ali admin" keeps only rows matching both "ali" and
    /// "admin". A null search string leaves the list unfiltered.
    /// </summary>
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            var listForDisplay = _listData;
            var allSearchString =
                _searchString?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct()
                ?? new List<string>();
            // The foreach variable is a fresh variable on each pass, so each chained lazy Where
            // captures its own term.
            foreach (var searchString in allSearchString)
                if (!string.IsNullOrEmpty(searchString))
                    listForDisplay = listForDisplay?.Where(p =>
                        p.Name.StringComparisons(searchString, StringComparison.OrdinalIgnoreCase) ||
                        p.Description.StringComparisons(searchString, StringComparison.OrdinalIgnoreCase));
            if (IsDisposed || token.IsCancellationRequested) return;
            // Materializes the lazy filter chain here, on the background thread, so the UI thread
            // only receives a finished list.
            listForDisplay = listForDisplay?.ToSortableBindingList(token);
            if (IsDisposed || token.IsCancellationRequested) return;
            // BeginInvoke needs a window handle, and the constructor starts the first load before
            // the form is shown. The loop therefore polls every 100 ms until the handle exists or
            // the work is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            BeginInvoke(
                (MethodInvoker)(() =>
                {
                    try
                    {
                        // Rechecked because the delegate runs later on the UI thread, and a newer
                        // search or Dispose may have happened in between.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        _listDataFroDisplay = listForDisplay;
                        UserBindingSource.DataSource = listForDisplay;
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
    /// KeyPreview is true, so these shortcuts reach the form before the focused control. Delete is
    /// ignored while the search box has focus so it still edits the text. Escape first clears a
    /// non-empty search, and a second press closes the form. Ctrl+S toggles between active and
    /// inactive groups.
    /// </summary>
    private void FRMUser_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    btn_add.PerformClick();
                    break;
                case Keys.Delete:
                    if (TxtSerach.Focused) break;
                    btn_delete.PerformClick();
                    break;
                case Keys.F7:
                    btn_update.PerformClick();
                    break;
                case Keys.Escape:
                    if (TxtSerach.Focused && !string.IsNullOrEmpty(TxtSerach.Text))
                        TxtSerach.Text = "";
                    else Close();
                    break;
                case Keys.S:
                    if (e.Control) Status = !Status;
                    break;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void btn_add_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            // Blocks the action when access control has disabled the button or it is hidden,
            // including when it is reached through the Insert key's PerformClick.
            if (!btn_add.Enabled || !btn_add.Visible) return;
            DGrid.Focus();
            // Opens the editor modally on a new UserAccBusiness with a fresh Guid. The list is
            // reloaded only if the editor returns OK.
            var frmUser = new frmUserNew(ContextGuid, new UserAccBusiness(ContextGuid, Guid.NewGuid()), true, _version,
                    _current, Access)
                { Text = @"افزودن گروه کاربری" };
            if (frmUser.ShowDialog(this) == DialogResult.OK)
            {
                _loadDataToke?.Cancel();
                _loadDataToke = new CancellationTokenSource(60000);
                var token = _loadDataToke.Token;
                _ = new Waiter("بارگذاری داده...", this, Task.Run(() => LoadDataAsync(token)));
            }

            // Forms shown with ShowDialog are not disposed on close, so the editor is disposed
            // here explicitly.
            frmUser.Dispose();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Re-reads the selected group from the database rather than using the grid row. It then opens
    /// the editor non-modally, so the list stays usable while the editor is open, and relies on
    /// A_FormClosed to reload afterwards.
    /// </summary>
    private async void btn_update_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            if (!btn_update.Enabled || !btn_update.Visible) return;
            DGrid.Focus();
            if (DGrid.CurrentRow == null) return;
            var user = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, SelectedGuid);
            var frmUser = new frmUserNew(ContextGuid, user, false, _version, _current, Access);
            frmUser.FormClosed += A_FormClosed;
            frmUser.Show(this);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Unsubscribes first so the closed editor no longer holds a reference to this form, then
    /// reloads the list whatever the editor's result was.
    /// </summary>
    private void A_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            var f = (Form)sender;
            f.FormClosed -= A_FormClosed;
            _loadDataToke?.Cancel();
            _loadDataToke = new CancellationTokenSource(60000);
            var token = _loadDataToke.Token;
            _ = new Waiter("بارگذاری داده...", this, Task.Run(() => LoadDataAsync(token)));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Toggles the selected group's status rather than deleting its record. The confirmation
    /// defaults to the second button. Every return inside try still runs finally, so an empty grid,
    /// a missing record or a declined confirmation also ends in a reload, because res holds no
    /// error. Only errors are shown instead of reloading.
    /// </summary>
    private async void btn_delete_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            DGrid.Focus();
            if (!btn_delete.Enabled || !btn_delete.Visible) return;
            if (DGrid.RowCount == 0 || DGrid.CurrentRow == null) return;
            var user = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, SelectedGuid);
            if (user == null) return;
            if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button2,
                    MessageBoxOptions.RightAlign) == DialogResult.Yes)
            {
                // Validation runs before any save. If it reports errors, the return skips the save
                // and finally shows the messages.
                res.AddReturnedValue(await user.CheckValidationForRemoveAsync(EnSystem.ClientUi));
                if (res.HasError) return;
                res.AddReturnedValue(await DelUserAsync(user));
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }
        finally
        {
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            else
            {
                _loadDataToke?.Cancel();
                _loadDataToke = new CancellationTokenSource(60000);
                var token = _loadDataToke.Token;
                await LoadDataAsync(token);
            }
        }
    }

    /// <summary>
    /// Sets the group's status to the opposite of the current view. In the active view (Status
    /// true) the group becomes inactive, and in the inactive view it is restored. It is also marked
    /// EditDataInServerDb before saving. Failures are collected into the returned info rather than
    /// thrown.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> DelUserAsync(UserAccBusiness item)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            item.Status = !Status;
            item.ServerStatus = ServerStatusForClient.EditDataInServerDb;
            ret.AddReturnedValue(await item.SaveAsync(true, EnSystem.ClientUi, Priority.Normal));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }

    /// <summary>
    /// Marks Enter as handled so the grid does not also move to the next row. In select mode Enter
    /// closes the form with OK, and otherwise it opens the editor.
    /// </summary>
    private void DGrid_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (IsDisposed) return;
            if (e.KeyCode != Keys.Return) return;
            e.Handled = true;
            if (_selectMode)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                btn_update.PerformClick();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Compares the selected group's Guid with the Guid of the current cashier's user and refuses
    /// when they are equal. Only then does it load the group and open the access editor modally.
    /// </summary>
    private async void BTNAccess_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            if (DGrid.CurrentRow == null) return;
            var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            var currentUser = await currentCashier.GetUserAsync();
            if (SelectedGuid == currentUser.GetGuid())
            {
                MessageBox.Show(
                    @"یک کاربر نمی تواند برای خودش دسترسی تعیین کند. لطفا از کاربر دیگری برای این کار استفاده نمایید",
                    @"پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.RightAlign);
                return;
            }

            var user = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, SelectedGuid);
            var frmAccessUser = new FRM_AccessUser(ContextGuid, user);
            this.CheckVisibility();
            frmAccessUser.ShowDialog(this);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Behaves like Enter but does nothing when no row is current, for example when the list is
    /// empty.
    /// </summary>
    private void DGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (IsDisposed) return;
            if (SelectedGuid == Guid.Empty) return;
            if (_selectMode)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                btn_update.PerformClick();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Lets Down or Enter move from the search box into the results grid.
    /// </summary>
    private void TxtSerach_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return) DGrid.Focus();
    }

    /// <summary>
    /// Selecting all text means the next typed character replaces the old search instead of
    /// appending to it.
    /// </summary>
    private void TxtSerach_Enter(object sender, EventArgs e)
    {
        TxtSerach.SelectAll();
        TxtSerach.BackColor = System.Drawing.Color.Yellow;
    }

    private void TxtSerach_Leave(object sender, EventArgs e)
    {
        TxtSerach.BackColor = System.Drawing.Color.White;
    }

    /// <summary>
    /// Guarded so a second call does nothing. The flag is set before the token sources are
    /// cancelled and disposed, so tasks resuming afterwards see IsDisposed and stop without
    /// touching the controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;
            _loadDataToke?.Cancel();
            _loadDataToke?.Dispose();
            _loadDataToke = null;
            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;
            _enterCacheWithUserAccessToken?.Cancel();
            _enterCacheWithUserAccessToken?.Dispose();
            _enterCacheWithUserAccessToken = null;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void UserBindingSource_CurrentItemChanged(object sender, EventArgs e)
    {
        try
        {
            // Current is null when the list is empty, which maps to Guid.Empty.
            SelectedGuid = ((UserAccBusiness)UserBindingSource.Current)?.GetGuid() ?? Guid.Empty;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void LBLST_Click(object sender, EventArgs e)
    {
        // Clicking the status label has the same effect as Ctrl+S.
        Status = !Status;
    }

    /// <summary>
    /// Uses the first cashier returned for the selected group. If there is none, it records a
    /// message and returns, and finally shows that message. Otherwise it shows a Waiter while a new
    /// cache context and main window are prepared for that cashier.
    /// </summary>
    private async void btnEnterWithUserAccess_Click(object sender, EventArgs e)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            DGrid.Focus();
            var result = await CashierBusiness.GetAllAsync(ContextGuid, SelectedGuid, true);
            var cashierGuid = result?.FirstOrDefault()?.Guid ?? Guid.Empty;
            if (cashierGuid == Guid.Empty)
            {
                res.AddError(EnSystem.ClientUi, @"لطفا حداقل کاربر برای این گروه کاربری ایجاد نمایید.");
                return;
            }

            _enterCacheWithUserAccessToken?.Cancel();
            _enterCacheWithUserAccessToken = new CancellationTokenSource(60000);
            var token = _enterCacheWithUserAccessToken.Token;
            var waiter = new Waiter("در حال باز کردن دوره مالی...", this, null, true);
            await CreateNewCacheInstanceAsync(cashierGuid, token);
            waiter.Dispose();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }
        finally
        {
            if (!IsDisposed && res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در ورود با دسترسی کاربر");
        }
    }

    /// <summary>
    /// Creates a separate context under a new Guid. It picks the bazsazi factory from the current
    /// cache's Source and initializes the new cache with the current context's connection string.
    /// Only then does it set the chosen cashier as that context's current cashier, so the new
    /// FRMMain opens already working as that cashier. The window is created on the UI thread and
    /// owned by this form.
    /// </summary>
    private async Task CreateNewCacheInstanceAsync(Guid cashierGuid, CancellationToken token)
    {
        try
        {
            var newContextGuid = Guid.NewGuid().ToString();
            var bazsaz = EntityCache.ClsCache.GetCache(ContextGuid).Source == ENSource.Baje ? AccountingDal.Settings.BazsaziData.Bazsazi.BajeBazsaziInstanceFactory : AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory;
            var provider = bazsaz.Get(newContextGuid, token);
            await provider.InitCacheAsync(newContextGuid, PacketParser.Extensions.GetSqlConnectionString(ContextGuid), false, this, null);
            await CashierBusiness.SetCurrentCashierAsync(newContextGuid, cashierGuid);
            if (IsDisposed || token.IsCancellationRequested) return;
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            BeginInvoke((MethodInvoker)(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    var newMain = new FRMMain(newContextGuid, _version, _current, false) { ForceClose = true };
                    newMain.FormClosed += NewMain_FormClosed;
                    newMain.Show(this);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Reads ContextGuid before disposing the form, then disposes the cache of that context, so
    /// each impersonation session releases what CreateNewCacheInstanceAsync created.
    /// </summary>
    private void NewMain_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            var f = (FRMMain)sender;
            f.FormClosed -= NewMain_FormClosed;
            var guid = f.ContextGuid;
            f?.Dispose();
            var cache = EntityCache.ClsCache.GetCache(guid);
            cache?.Dispose();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void FRMUserMain_Load(object sender, EventArgs e)
    {
        // BtnSelect is only visible in select mode, so focusing it lets Enter pick the current row
        // immediately.
        BtnSelect.Focus();
    }

    /// <summary>
    /// Type-to-search: when focus is elsewhere, a character that survives
    /// RemoveCharactersForLinkSearch moves focus to the search box and replaces its text. Setting
    /// the text raises TextChanged and starts a search. SelectionStart 99 is beyond one character,
    /// so the caret is placed at the end.
    /// </summary>
    private void FRMUserMain_KeyPress(object sender, KeyPressEventArgs e)
    {
        try
        {
            if (!TxtSerach.Focused)
            {
                var outLine = e.KeyChar.ToString().RemoveCharactersForLinkSearch(
                    "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,");
                if (outLine != "")
                {
                    TxtSerach.Focus();
                    TxtSerach.Text = e.KeyChar.ToString();
                    TxtSerach.SelectionStart = 99;
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void BtnSelect_Click(object sender, EventArgs e)
    {
        try
        {
            if (IsDisposed) return;
            if (SelectedGuid == Guid.Empty) return;
            if (_selectMode)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                btn_update.PerformClick();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void TxtSerach_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Trims and normalizes the text with the same character list used for type-to-search.
            // The result is stored for SearchAsync to split.
            _searchString = TxtSerach.Text?.Trim().FixString()
                ?.RemoveCharactersForLinkSearch(
                    "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,");
            // Each keystroke cancels the previous search, so with fast typing only the last search
            // binds. Only the cached _listData is filtered, with no reload from the database.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(60000);
            var token = _searchToken.Token;
            _ = new Waiter("جستجو در لیست...", this, Task.Run(() => SearchAsync(token)));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #region Designer

    private IContainer components;
    internal DataGridView DGrid;
    private DataGridViewTextBoxColumn NameDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn DescriptionDataGridViewTextBoxColumn;
    internal BindingSource UserBindingSource;
    internal Button btn_delete;
    internal Button btn_add;
    internal Button btn_update;
    internal StatusStrip Status_user;
    internal ToolStripStatusLabel status_user_insert;
    internal ToolStripStatusLabel statuse_user_edit;
    internal ToolStripStatusLabel statuse_user_delete;
    internal ToolStripStatusLabel statuse_user_close;
    internal Button BTNAccess;
    private Label label1;
    private TextBox TxtSerach;
    internal Button btnEnterWithUserAccess;
    internal DevComponents.DotNetBar.PanelEx panelEx3;
    internal Button BtnSelect;
    internal Label LBLST;
    internal DevComponents.DotNetBar.PanelEx panelEx1;
    internal DevComponents.DotNetBar.PanelEx panelEx2;

    /// <summary>
    /// Builds the layout: a read-only, single-selection, full-row grid with two columns bound to
    /// Name and Description of UserBindingSource, a button panel on the left, the search panel on
    /// top and the shortcut strip at the bottom. KeyPreview is set here so the form's key handlers
    /// run first.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        var resources = new ComponentResourceManager(typeof(FRMUserMain));
        DGrid = new DataGridView();
        NameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        DescriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        UserBindingSource = new BindingSource(components);
        btn_delete = new Button();
        btn_add = new Button();
        btn_update = new Button();
        Status_user = new StatusStrip();
        status_user_insert = new ToolStripStatusLabel();
        statuse_user_edit = new ToolStripStatusLabel();
        statuse_user_delete = new ToolStripStatusLabel();
        statuse_user_close = new ToolStripStatusLabel();
        BTNAccess = new Button();
        label1 = new Label();
        TxtSerach = new TextBox();
        btnEnterWithUserAccess = new Button();
        panelEx3 = new DevComponents.DotNetBar.PanelEx();
        BtnSelect = new Button();
        LBLST = new Label();
        panelEx1 = new DevComponents.DotNetBar.PanelEx();
        panelEx2 = new DevComponents.DotNetBar.PanelEx();
        ((ISupportInitialize)DGrid).BeginInit();
        ((ISupportInitialize)UserBindingSource).BeginInit();
        Status_user.SuspendLayout();
        panelEx3.SuspendLayout();
        panelEx1.SuspendLayout();
        panelEx2.SuspendLayout();
        SuspendLayout();
        // 
        // DGrid
        // 
        DGrid.AllowUserToAddRows = false;
        DGrid.AllowUserToDeleteRows = false;
        DGrid.AllowUserToResizeRows = false;
        DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        DGrid.AutoGenerateColumns = false;
        DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DGrid.Columns.AddRange(new DataGridViewColumn[]
        {
            NameDataGridViewTextBoxColumn, DescriptionDataGridViewTextBoxColumn
        });
        DGrid.DataSource = UserBindingSource;
        DGrid.Location = new Point(9, 12);
        DGrid.MultiSelect = false;
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RightToLeft = RightToLeft.Yes;
        DGrid.RowHeadersVisible = false;
        DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new Size(559, 244);
        DGrid.TabIndex = 1;
        DGrid.CellDoubleClick += DGrid_CellDoubleClick;
        DGrid.KeyDown += DGrid_KeyDown;
        // 
        // NameDataGridViewTextBoxColumn
        // 
        NameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        NameDataGridViewTextBoxColumn.DataPropertyName = "Name";
        NameDataGridViewTextBoxColumn.HeaderText = "نام";
        NameDataGridViewTextBoxColumn.Name = "NameDataGridViewTextBoxColumn";
        NameDataGridViewTextBoxColumn.ReadOnly = true;
        NameDataGridViewTextBoxColumn.Width = 47;
        // 
        // DescriptionDataGridViewTextBoxColumn
        // 
        DescriptionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        DescriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
        DescriptionDataGridViewTextBoxColumn.HeaderText = "شرح";
        DescriptionDataGridViewTextBoxColumn.Name = "DescriptionDataGridViewTextBoxColumn";
        DescriptionDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // UserBindingSource
        // 
        UserBindingSource.DataSource = typeof(UserAccBusiness);
        UserBindingSource.CurrentItemChanged += UserBindingSource_CurrentItemChanged;
        // 
        // btn_delete
        // 
        btn_delete.Image = (Image)resources.GetObject("btn_delete.Image");
        btn_delete.ImageAlign = ContentAlignment.MiddleRight;
        btn_delete.Location = new Point(12, 98);
        btn_delete.Name = "btn_delete";
        btn_delete.Size = new Size(98, 38);
        btn_delete.TabIndex = 5;
        btn_delete.Text = "حذف      ";
        btn_delete.UseVisualStyleBackColor = true;
        btn_delete.Click += btn_delete_Click;
        // 
        // btn_add
        // 
        btn_add.Image = (Image)resources.GetObject("btn_add.Image");
        btn_add.ImageAlign = ContentAlignment.MiddleRight;
        btn_add.Location = new Point(12, 10);
        btn_add.Name = "btn_add";
        btn_add.Size = new Size(98, 38);
        btn_add.TabIndex = 3;
        btn_add.Text = "اضافه       ";
        btn_add.UseVisualStyleBackColor = true;
        btn_add.Click += btn_add_Click;
        // 
        // btn_update
        // 
        btn_update.Image = (Image)resources.GetObject("btn_update.Image");
        btn_update.ImageAlign = ContentAlignment.MiddleRight;
        btn_update.Location = new Point(12, 54);
        btn_update.Name = "btn_update";
        btn_update.Size = new Size(98, 38);
        btn_update.TabIndex = 4;
        btn_update.Text = "ویرایش       ";
        btn_update.UseVisualStyleBackColor = true;
        btn_update.Click += btn_update_Click;
        // 
        // Status_user
        // 
        Status_user.Items.AddRange(new ToolStripItem[]
        {
            status_user_insert, statuse_user_edit, statuse_user_delete, statuse_user_close
        });
        Status_user.Location = new Point(0, 311);
        Status_user.Name = "Status_user";
        Status_user.RightToLeft = RightToLeft.Yes;
        Status_user.Size = new Size(697, 22);
        Status_user.TabIndex = 8;
        Status_user.Text = "StatusStrip1";
        // 
        // status_user_insert
        // 
        status_user_insert.Name = "status_user_insert";
        status_user_insert.RightToLeftAutoMirrorImage = true;
        status_user_insert.Size = new Size(96, 17);
        status_user_insert.Text = "اضافه: Insert        ";
        // 
        // statuse_user_edit
        // 
        statuse_user_edit.Name = "statuse_user_edit";
        statuse_user_edit.Size = new Size(88, 17);
        statuse_user_edit.Text = "ویرایش :F7         ";
        // 
        // statuse_user_delete
        // 
        statuse_user_delete.Name = "statuse_user_delete";
        statuse_user_delete.Size = new Size(98, 17);
        statuse_user_delete.Text = "حذف :Delete         ";
        // 
        // statuse_user_close
        // 
        statuse_user_close.Name = "statuse_user_close";
        statuse_user_close.Size = new Size(55, 17);
        statuse_user_close.Text = " خروج:Esc";
        // 
        // BTNAccess
        // 
        BTNAccess.ImageAlign = ContentAlignment.MiddleRight;
        BTNAccess.Location = new Point(12, 142);
        BTNAccess.Name = "BTNAccess";
        BTNAccess.Size = new Size(98, 38);
        BTNAccess.TabIndex = 6;
        BTNAccess.Text = "تعیین سطح دسترسی";
        BTNAccess.UseVisualStyleBackColor = true;
        BTNAccess.Click += BTNAccess_Click;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label1.Location = new Point(505, 12);
        label1.Name = "label1";
        label1.Size = new Size(60, 21);
        label1.TabIndex = 1;
        label1.Text = "جستجو :";
        label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TxtSerach
        // 
        TxtSerach.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        TxtSerach.Location = new Point(9, 12);
        TxtSerach.Name = "TxtSerach";
        TxtSerach.Size = new Size(489, 21);
        TxtSerach.TabIndex = 2;
        TxtSerach.TextChanged += TxtSerach_TextChanged;
        TxtSerach.Enter += TxtSerach_Enter;
        TxtSerach.KeyDown += TxtSerach_KeyDown;
        TxtSerach.Leave += TxtSerach_Leave;
        // 
        // btnEnterWithUserAccess
        // 
        btnEnterWithUserAccess.ImageAlign = ContentAlignment.MiddleRight;
        btnEnterWithUserAccess.Location = new Point(12, 186);
        btnEnterWithUserAccess.Name = "btnEnterWithUserAccess";
        btnEnterWithUserAccess.Size = new Size(98, 38);
        btnEnterWithUserAccess.TabIndex = 7;
        btnEnterWithUserAccess.Text = "ورود با دسترسی کاربر";
        btnEnterWithUserAccess.UseVisualStyleBackColor = true;
        btnEnterWithUserAccess.Click += btnEnterWithUserAccess_Click;
        // 
        // panelEx3
        // 
        panelEx3.CanvasColor = SystemColors.Control;
        panelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        panelEx3.Controls.Add(BtnSelect);
        panelEx3.Controls.Add(btn_add);
        panelEx3.Controls.Add(btn_update);
        panelEx3.Controls.Add(btn_delete);
        panelEx3.Controls.Add(BTNAccess);
        panelEx3.Controls.Add(btnEnterWithUserAccess);
        panelEx3.Controls.Add(LBLST);
        panelEx3.DisabledBackColor = Color.Empty;
        panelEx3.Dock = DockStyle.Left;
        panelEx3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
        panelEx3.Location = new Point(0, 0);
        panelEx3.Name = "panelEx3";
        panelEx3.Size = new Size(120, 311);
        panelEx3.Style.Alignment = StringAlignment.Center;
        panelEx3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        panelEx3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        panelEx3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        panelEx3.Style.BorderWidth = 5;
        panelEx3.Style.CornerDiameter = 10;
        panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        panelEx3.Style.GradientAngle = 90;
        panelEx3.TabIndex = 35;
        // 
        // BtnSelect
        // 
        BtnSelect.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        BtnSelect.Image = (Image)resources.GetObject("BtnSelect.Image");
        BtnSelect.ImageAlign = ContentAlignment.MiddleRight;
        BtnSelect.Location = new Point(12, 12);
        BtnSelect.Name = "BtnSelect";
        BtnSelect.Size = new Size(102, 237);
        BtnSelect.TabIndex = 0;
        BtnSelect.Text = "انتخاب";
        BtnSelect.UseVisualStyleBackColor = true;
        BtnSelect.Visible = false;
        BtnSelect.Click += BtnSelect_Click;
        // 
        // LBLST
        // 
        LBLST.Font = new Font("Tahoma", 9.75F);
        LBLST.ForeColor = Color.Red;
        LBLST.Location = new Point(12, 227);
        LBLST.Name = "LBLST";
        LBLST.Size = new Size(98, 22);
        LBLST.TabIndex = 20;
        LBLST.Text = "فعال(Ctrl+S)";
        LBLST.TextAlign = ContentAlignment.MiddleCenter;
        LBLST.Click += LBLST_Click;
        // 
        // panelEx1
        // 
        panelEx1.CanvasColor = SystemColors.Control;
        panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        panelEx1.Controls.Add(TxtSerach);
        panelEx1.Controls.Add(label1);
        panelEx1.DisabledBackColor = Color.Empty;
        panelEx1.Dock = DockStyle.Top;
        panelEx1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
        panelEx1.Location = new Point(120, 0);
        panelEx1.Name = "panelEx1";
        panelEx1.Size = new Size(577, 43);
        panelEx1.Style.Alignment = StringAlignment.Center;
        panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        panelEx1.Style.BorderWidth = 5;
        panelEx1.Style.CornerDiameter = 10;
        panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        panelEx1.Style.GradientAngle = 90;
        panelEx1.TabIndex = 39;
        // 
        // panelEx2
        // 
        panelEx2.CanvasColor = SystemColors.Control;
        panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        panelEx2.Controls.Add(DGrid);
        panelEx2.DisabledBackColor = Color.Empty;
        panelEx2.Dock = DockStyle.Fill;
        panelEx2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
        panelEx2.Location = new Point(120, 43);
        panelEx2.Name = "panelEx2";
        panelEx2.Size = new Size(577, 268);
        panelEx2.Style.Alignment = StringAlignment.Center;
        panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        panelEx2.Style.BorderWidth = 5;
        panelEx2.Style.CornerDiameter = 10;
        panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        panelEx2.Style.GradientAngle = 90;
        panelEx2.TabIndex = 43;
        // 
        // FRMUserMain
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(697, 333);
        Controls.Add(panelEx2);
        Controls.Add(panelEx1);
        Controls.Add(panelEx3);
        Controls.Add(Status_user);
        Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
        KeyPreview = true;
        MinimizeBox = false;
        MinimumSize = new Size(705, 360);
        Name = "FRMUserMain";
        RightToLeft = RightToLeft.Yes;
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "لیست گروه های کاربری";
        Load += FRMUserMain_Load;
        KeyDown += FRMUser_KeyDown;
        KeyPress += FRMUserMain_KeyPress;
        ((ISupportInitialize)DGrid).EndInit();
        ((ISupportInitialize)UserBindingSource).EndInit();
        Status_user.ResumeLayout(false);
        Status_user.PerformLayout();
        panelEx3.ResumeLayout(false);
        panelEx1.ResumeLayout(false);
        panelEx1.PerformLayout();
        panelEx2.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion Designer
}
