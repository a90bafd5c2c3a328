/*
 * Lists a context's wage rules in a grid, filters them by search words and, in select mode,
 * returns the rules the user ticks. The constructor starts an access check and the first load on
 * pool threads under one token. LoadDataAsync keeps the full list in _listData and starts
 * SearchAsync, which filters it and binds the sorted rows through BeginInvoke. Typing restarts
 * only the search, while insert, edit, delete and the server refresh each replace _loadDataToken
 * and reload. IsDisposed and the two token sources are the state the background work shares with
 * the UI thread.
 */
#nullable enable

using AccountingDal.Settings;
using AccountingUi.Setting.Key.Key;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Mapping.Global;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Khazane;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Wage
{
    public class frmWageMain : CacheBaseForm
    {
        #region Properties

        /// <summary>
        /// Set only by the Dispose override below, and read by the background tasks.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// This also reports true once Dispose has started, so background tasks stop before base
        /// disposal finishes.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Written by the search box handler and read by SearchAsync on a pool thread. It stays
        /// null until the box text first changes, so the search started by the first load passes
        /// null to SplitString.
        /// </summary>
        public string SearchString { get; private set; } = null!;

        /// <summary>
        /// Follows the binding source's current item, and is null when the grid has no rows.
        /// </summary>
        public WageBusiness? Current { get; private set; } = null!;

        /// <summary>
        /// Fixed by the constructor; Return and double click use it to choose between select and
        /// edit.
        /// </summary>
        public bool IsSelectMode { get; private set; } = false!;
        /// <summary>
        /// Stays null until the Select button succeeds.
        /// </summary>
        public List<WageBusiness>? SelectedItems { get; private set; }
        /// <summary>
        /// Belongs to the latest search. Each new search cancels it and takes a fresh source, so a
        /// search that finishes late finds its token cancelled and does not bind.
        /// </summary>
        private CancellationTokenSource? _searchToken = new();

        /// <summary>
        /// Full result of the last load. Every search starts again from this list, never from
        /// _filteredList, so removing a word widens the grid again.
        /// </summary>
        private IEnumerable<WageBusiness>? _listData;

        /// <summary>
        /// The unsorted filtered sequence that was last bound; btnSelect_OnClick reads the ticked
        /// rules from it.
        /// </summary>
        private IEnumerable<WageBusiness>? _filteredList;
        /// <summary>
        /// Shared by the access check and every load, and replaced each time a reload starts.
        /// </summary>
        private CancellationTokenSource? _loadDataToken = new();

        #endregion

        #region Methods

        /// <summary>
        /// The token is checked before the fetch and passed to GetAllAsync. The search started
        /// afterwards gets its own token, so cancelling a load does not stop a search that has
        /// already started. If the fetch throws, _listData keeps the previous list and no search
        /// starts.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                var filter = new WageFilter
                {
                    Status = true,
                    MasterType = null
                };
                _listData = await WageBusiness.GetAllAsync(ContextGuid, filter, token);

                // Each load cancels the running search and starts a new one with a 60-second
                // timeout, so a search over the old list can never overwrite the grid after a
                // newer load.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var seToken = _searchToken.Token;
                // Fire-and-forget; SearchAsync catches and logs its own errors.
                _ = Task.Run(async () => { await SearchAsync(seToken); });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// If reading the cashier or user fails, the error is only logged and the buttons keep
        /// their designer state, which leaves them enabled.
        /// </summary>
        private async Task AccessControlAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                // This polls in 100 ms steps until the window handle exists, so BeginInvoke has a
                // handle. Cancellation or dispose ends the wait early.
                do
                {
                    // The loop delays before its first check, so the buttons change at least 100
                    // ms after the user is read, even when the handle already exists.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                } while (!IsHandleCreated);

                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke only queues the update and returns; the buttons change later, on the
                // UI thread.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // Delete, Insert and Update follow the current user's rights. In select
                        // mode these buttons are already hidden.
                        BTNDelete.Enabled = user.UserAccess.Wage.Wage_Delete;
                        BTNInsert.Enabled = user.UserAccess.Wage.Wage_Insert;
                        BTNUpdate.Enabled = user.UserAccess.Wage.Wage_Update;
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
        /// Called after each load and after each search box change, always on a pool thread and
        /// with the token of that run.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // The filter restarts from the full list on every run. Each search word narrows
                // the previous result, so every word has to match Name, calculation method or
                // type. For example, "a b" keeps only rows matching both "a" and "b".
                var filteredList = _listData;
                if (token.IsCancellationRequested || IsDisposed) return;
                // Besides ASCII punctuation and white space, the separators include the Persian
                // question mark and comma.
                var splitSearchStrings =
                    PacketParser.Text.SplitString(SearchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                // When the search text is empty or has only separators, no word is left and the
                // full list is shown unfiltered.
                if (splitSearchStrings?.Count > 0)
                    foreach (var searchString in splitSearchStrings)
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        // Empty pieces are skipped, so two spaces in a row add no extra filter.
                        if (!string.IsNullOrEmpty(searchString))
                            filteredList = filteredList?.Where(x =>
                                PacketParser.Text.StringComparisons(x.Name, searchString, StringComparison.OrdinalIgnoreCase)
                                || PacketParser.Text.StringComparisons(x.CalcutationMethodForDisplay, searchString,
                                    StringComparison.OrdinalIgnoreCase)
                                || PacketParser.Text.StringComparisons(x.TypeForDispaly, searchString,
                                    StringComparison.OrdinalIgnoreCase)
                            );
                    }

                // This runs on a pool thread and may start before the window handle exists;
                // BeginInvoke needs a handle, so it waits in 100 ms steps while checking for
                // cancel or dispose.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed) return;
                }

                if (token.IsCancellationRequested || IsDisposed) return;

                BeginInvoke(new Action(() =>
                {
                    // Cancel and dispose are checked again on the UI thread because the form may
                    // close between queuing the call and running it.
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;

                        // The lazy filter is run here on the UI thread, sorted by Name and then
                        // MinTransaction.
                        _filteredList = filteredList;
                        // Setting DataSource changes the binding source's current item, which
                        // raises CurrentChanged and so refreshes Current.
                        WageBindingSource.DataSource = filteredList?.OrderBy(q => q.Name).ThenBy(q => q.MinTransaction)
                            .ToSortableBindingList(token);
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

        #region Override

        /// <summary>
        /// Runs its body at most once. Exceptions from cancelling, disposing or base disposal are
        /// logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can run twice, from FormClosed and from the normal close path; the flag
                // makes the second call do nothing.
                if (_isDisposed) return;
                _isDisposed = true;
                // Both tokens are cancelled before disposal so running loads and searches stop at
                // their next check.
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                // Clearing the fields lets the null-conditional calls elsewhere skip the disposed
                // sources.
                _searchToken = null;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Everything after InitializeComponent needs the designer fields to exist.
        /// </summary>
        public frmWageMain(string contextGuid, bool isSelectMode) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                FormExtentions.Initialize(DGrid, ApllicationSettings.APPSettings.Font, true);
                IsSelectMode = isSelectMode;
                // The check column and the Select button are shown only in select mode, and the
                // editing buttons only outside it.
                dgIsChecked.Visible = IsSelectMode;
                btnSelect.Visible = IsSelectMode;
                BTNInsert.Visible = BTNUpdate.Visible = !IsSelectMode;
                BTNDelete.Visible = !IsSelectMode;
                // Access check and first load share one 60-second token, so closing the form or
                // starting a reload stops both.
                _loadDataToken?.Cancel();
                // Sixty seconds after creation the source cancels itself, so an access check or
                // load still running then stops at its next check.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // The two tasks run independently, so the buttons may be set before or after the
                // grid fills.
                _ = Task.Run(async () => { await AccessControlAsync(token); });
                _ = Task.Run(() => { return LoadDataAsync(token); });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control.
        /// </summary>
        private async void frmSanadStatusReportMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Escape first clears the search box; only a second Escape with an empty box
                    // closes the form as Cancel.
                    if (!string.IsNullOrEmpty(ucSearchBox1.Text))
                    {
                        ucSearchBox1.Text = "";
                        return;
                    }

                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }

                if (e.KeyCode == Keys.Insert)
                {
                    BTNInsert.PerformClick();
                    return;
                }

                if (e.KeyCode == Keys.F7)
                {
                    BTNUpdate.PerformClick();
                    return;
                }

                if (e.KeyCode == Keys.Delete)
                {
                    // While the search box has focus, Delete edits its text instead of deleting a
                    // rule.
                    if (!ucSearchBox1.ContainsFocus) BTNDelete.PerformClick();
                    return;
                }

                if (e.KeyCode == Keys.Return)
                {
                    // Return is marked handled so the grid does not also move to the next row.
                    e.Handled = true;
                    if (IsSelectMode)
                        btnSelect.PerformClick();
                    else
                        BTNUpdate.PerformClick();

                    return;
                }

                // Keys not handled above go to the shared key manager.
                var keyManagment = new KeyManagment(ContextGuid, this, 0);
                await keyManagment.PressAsync(e);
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
                // The text is stored before the new task starts, so that task reads the new value.
                SearchString = ucSearchBox1.Text;
                // Every keystroke cancels the earlier search, so only the latest text can fill the
                // grid.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                _ = Task.Run(async () => { await SearchAsync(token); });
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
                // Down or Return in the search box moves focus to the grid, so keyboard work
                // continues there.
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return) DGrid.Focus();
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
                // A null current item, as when the list is empty, makes Current null.
                Current = (WageBusiness?)WageBindingSource.Current;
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
                // Typing a letter or digit in the grid moves it to the search box. The text is
                // replaced by that one character and the caret goes to the end.
                if (!e.KeyChar.IsStringOrNumber()) return;
                ucSearchBox1.Focus();
                ucSearchBox1.Text = e.KeyChar.ToString();
                ucSearchBox1.SelectionStart = 9999;
                ucSearchBox1.SelectionLength = 0;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The edit form gets a new, unsaved rule for this context.
                var frm = new frmWage(ContextGuid, new WageBusiness(ContextGuid));
                // The list is reloaded only when the edit form returns OK.
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => { return LoadDataAsync(token); });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmSanadStatusReportMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form disposes it here, which cancels pending loads and searches.
            Dispose(true);
        }

        private void DGrid_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a click in the check column toggles the mark. The row color shows the
                // state: light cyan when checked, white when not.
                if (!(DGrid?.CurrentCell != null && DGrid?.CurrentRow != null &&
                      DGrid?.CurrentCell.ColumnIndex == dgIsChecked.Index))
                    return;

                Current.IsChecked = !Current.IsChecked;
                DGrid.CurrentRow.DefaultCellStyle.BackColor =
                    Current.IsChecked ? Color.LightCyan : Color.White;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnSelect_OnClick(object sender, EventArgs e)
        {
            using var jaeger = new JaegerMonitor();
            try
            {
                // With no current row, select does not close; focus returns to the grid instead.
                if (Current == null)
                {
                    DGrid.Focus();
                    return;
                }

                // Only checked rows in the filtered list are returned. Rows checked but hidden by
                // the current search are left out.
                SelectedItems = _filteredList?.Where(q => q.IsChecked).ToList();
                // With a current row but nothing ticked, OK is still returned, with an empty list.
                DialogResult = DialogResult.OK;
                Close();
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
                if (IsSelectMode)
                    btnSelect.PerformClick();
                else
                    BTNUpdate.PerformClick();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BTNUpdate_OnClick(object sender, EventArgs e)
        {
            try
            {
                // With no current row there is nothing to edit. After OK the whole list is
                // reloaded, not only the edited row.
                if (Current == null) return;
                // Editing gets the grid's own object, unlike delete, which reads a fresh copy by
                // Guid.
                var frm = new frmWage(ContextGuid, Current);
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => { return LoadDataAsync(token); });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void BTNDelete_OnClick(object sender, EventArgs e)
        {
            using var jaeger = new JaegerMonitor();
            // Collects the save result or the caught exception, so the finally block can choose
            // between the error dialog and a reload.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                // Returning here still runs the finally block. Since res has no error, the list is
                // reloaded; the same happens when the user answers No.
                if (Current == null) return;
                // The rule is reloaded by Guid instead of using Current, so the save works on a
                // fresh copy, not on the object bound to the grid.
                var wage = await WageBusiness.GetAsync(ContextGuid, Current.Guid);
                // The second button, No, is the default, so pressing Enter on the dialog cancels
                // the delete.
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                // Delete does not remove the row; it flips Status and saves. The list loads only
                // Status = true rows, so a flipped rule drops out of the grid on reload.
                wage.Status = !wage.Status;
                res.AddReturnedValue(await wage.SaveAsync(system));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The exception is recorded as an error, so the finally block shows it instead of
                // reloading.
                res.AddReturnedValue(exception);
            }
            finally
            {
                // The list is reloaded only when the save had no error; on failure the grid keeps
                // the previous data and the error is shown instead.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در حذف",
                        nameof(BTNDelete_OnClick));
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    _ = Task.Run(() => { return LoadDataAsync(token); });
                }
            }
        }
        private async void btnUpdateFromServer_OnClick(object sender, EventArgs e)
        {
            try
            {
                // w is declared outside the inner try so the finally block can close whichever
                // waiter is showing.
                Waiter? w = null;
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    w = new Waiter("درحال دریافت اطلاعات از سرور Contoso ...", this);
                    var list = await WebWage.GetAllWagesAsync();
                    // A null or empty server list is recorded as an error and shown; the reload in
                    // finally still runs.
                    if (list == null || !list.Any())
                        res.AddError("متاسفانه داده ای از سرور دریافت نشد");
                    else
                    {
                        // The first waiter is disposed before the second is created, so only one
                        // waiting message is on screen at a time.
                        w?.Dispose();
                        w = new Waiter("درحال بروز رسانی کارمزهای بانکی ...", this);
                        foreach (var item in list)
                        {
                            // Local rules are matched by ServerGuid against the server item's
                            // Guid.
                            var org = await WageBusiness.GetByServerGuidAsync(ContextGuid, item.Guid);
                            // Server rows with no local match are skipped, so this refresh only
                            // updates existing rules and never inserts new ones.
                            if (org is null)
                                continue;
                            var guid = org.Guid;
                            // The mapper may overwrite Guid, so the local key is saved before
                            // mapping and restored after it; without this the save would target a
                            // different record.
                            await WageMapper.Instance.MapAsync(ContextGuid, item, org);
                            org.Guid = guid;
                            // The server Guid is set again after mapping, so the link to the
                            // server row survives.
                            org.ServerGuid = item.Guid;
                            var r = org.SaveAsync();
                            // Each save result is added to res and the loop goes on. A thrown
                            // exception ends the loop, and the remaining items are not saved.
                            res.AddReturnedValue(await r);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // The waiter is disposed before any error dialog, and the list is reloaded
                    // even when the refresh failed, so rules saved before a failure still show up.
                    w?.Dispose();
                    // The error dialog is awaited before the reload starts.
                    if (res.HasError)
                        await this.ShowReturnedSavedFuncInfoAsync(res);
                    // A fresh load token replaces the old one, as after insert, edit and delete.
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    _ = Task.Run(() => { return LoadDataAsync(token); });
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Created in InitializeComponent and disposed by the Dispose override.
        /// </summary>
        private IContainer? components = null;
        /// <summary>
        /// Bound to the grid; its CurrentChanged handler keeps Current up to date.
        /// </summary>
        private System.Windows.Forms.BindingSource WageBindingSource = null!;
        private System.Windows.Forms.DataGridView DGrid = null!;
        private UcButtons BTNUpdate = null!;
        private UcButtons BTNInsert = null!;
        private UcButtons BTNDelete = null!;
        private UcButtons btnSelect = null!;
        /// <summary>
        /// Bound to IsChecked; the constructor shows it only in select mode.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn dgIsChecked = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeForDispaly = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn CalcutationMethodForDisplay = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn priceOrPercentDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn minTransactionDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn maxTransactionDataGridViewTextBoxColumn = null!;
        /// <summary>
        /// The columns from here through ContextGuid are bound but hidden.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn calculationMethodDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn = null!;
        /// <summary>
        /// Changing its text restarts the search, and its Down and Return keys move focus to the
        /// grid.
        /// </summary>
        private UcSearchBox ucSearchBox1 = null!;
        private UcButtons btnUpdateFromServer = null!;

        /// <summary>
        /// Places btnSelect and BTNInsert at the same spot. This works because the constructor
        /// shows only one of them in each mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.dgIsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeForDispaly = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalcutationMethodForDisplay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.priceOrPercentDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.minTransactionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxTransactionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.calculationMethodDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.contextGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WageBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNUpdate = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.BTNDelete = new FormCustom.UC.UcButtons();
            this.btnSelect = new FormCustom.UC.UcButtons();
            this.ucSearchBox1 = new FormCustom.UC.UcSearchBox();
            this.btnUpdateFromServer = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WageBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgIsChecked,
            this.nameDataGridViewTextBoxColumn,
            this.TypeForDispaly,
            this.CalcutationMethodForDisplay,
            this.priceOrPercentDataGridViewTextBoxColumn,
            this.minTransactionDataGridViewTextBoxColumn,
            this.maxTransactionDataGridViewTextBoxColumn,
            this.guidDataGridViewTextBoxColumn,
            this.typeDataGridViewTextBoxColumn,
            this.calculationMethodDataGridViewTextBoxColumn,
            this.modifiedDataGridViewTextBoxColumn,
            this.statusDataGridViewCheckBoxColumn,
            this.contextGuidDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.WageBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new System.Drawing.Point(144, 52);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DGrid.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(636, 497);
            this.DGrid.TabIndex = 36;
            this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            this.DGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseClick);
            this.DGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseDoubleClick);
            // 
            // dgIsChecked
            // 
            this.dgIsChecked.DataPropertyName = "IsChecked";
            this.dgIsChecked.HeaderText = "";
            this.dgIsChecked.Name = "dgIsChecked";
            this.dgIsChecked.Width = 25;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "عنوان";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            // 
            // TypeForDispaly
            // 
            this.TypeForDispaly.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TypeForDispaly.DataPropertyName = "TypeForDispaly";
            this.TypeForDispaly.HeaderText = "نوع عملیات";
            this.TypeForDispaly.Name = "TypeForDispaly";
            this.TypeForDispaly.ReadOnly = true;
            this.TypeForDispaly.Width = 82;
            // 
            // CalcutationMethodForDisplay
            // 
            this.CalcutationMethodForDisplay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CalcutationMethodForDisplay.DataPropertyName = "CalcutationMethodForDisplay";
            this.CalcutationMethodForDisplay.HeaderText = "نحوه محاسبه";
            this.CalcutationMethodForDisplay.Name = "CalcutationMethodForDisplay";
            this.CalcutationMethodForDisplay.ReadOnly = true;
            this.CalcutationMethodForDisplay.Width = 93;
            // 
            // priceOrPercentDataGridViewTextBoxColumn
            // 
            this.priceOrPercentDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.priceOrPercentDataGridViewTextBoxColumn.DataPropertyName = "PriceOrPercentForDisplay";
            dataGridViewCellStyle5.NullValue = null;
            this.priceOrPercentDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.priceOrPercentDataGridViewTextBoxColumn.HeaderText = "مقدار";
            this.priceOrPercentDataGridViewTextBoxColumn.Name = "priceOrPercentDataGridViewTextBoxColumn";
            this.priceOrPercentDataGridViewTextBoxColumn.ReadOnly = true;
            this.priceOrPercentDataGridViewTextBoxColumn.Width = 63;
            // 
            // minTransactionDataGridViewTextBoxColumn
            // 
            this.minTransactionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.minTransactionDataGridViewTextBoxColumn.DataPropertyName = "MinTransaction";
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            this.minTransactionDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.minTransactionDataGridViewTextBoxColumn.HeaderText = "حداقل مبلغ تراکنش";
            this.minTransactionDataGridViewTextBoxColumn.Name = "minTransactionDataGridViewTextBoxColumn";
            this.minTransactionDataGridViewTextBoxColumn.Width = 124;
            // 
            // maxTransactionDataGridViewTextBoxColumn
            // 
            this.maxTransactionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.maxTransactionDataGridViewTextBoxColumn.DataPropertyName = "MaxTransaction";
            dataGridViewCellStyle7.Format = "N0";
            dataGridViewCellStyle7.NullValue = null;
            this.maxTransactionDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.maxTransactionDataGridViewTextBoxColumn.HeaderText = "حداکثر مبلغ تراکنش";
            this.maxTransactionDataGridViewTextBoxColumn.Name = "maxTransactionDataGridViewTextBoxColumn";
            this.maxTransactionDataGridViewTextBoxColumn.Width = 128;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            this.guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // typeDataGridViewTextBoxColumn
            // 
            this.typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
            this.typeDataGridViewTextBoxColumn.HeaderText = "Type";
            this.typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
            this.typeDataGridViewTextBoxColumn.Visible = false;
            // 
            // calculationMethodDataGridViewTextBoxColumn
            // 
            this.calculationMethodDataGridViewTextBoxColumn.DataPropertyName = "CalculationMethod";
            this.calculationMethodDataGridViewTextBoxColumn.HeaderText = "CalculationMethod";
            this.calculationMethodDataGridViewTextBoxColumn.Name = "calculationMethodDataGridViewTextBoxColumn";
            this.calculationMethodDataGridViewTextBoxColumn.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            this.modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            this.modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            this.modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            this.modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            this.contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            this.contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // WageBindingSource
            // 
            this.WageBindingSource.DataSource = typeof(EntityCache.Business.Global.WageBusiness);
            this.WageBindingSource.CurrentChanged += new System.EventHandler(this.SanadStatusReportBindingSource_CurrentChanged);
            // 
            // BTNUpdate
            // 
            this.BTNUpdate.BackColor = System.Drawing.Color.Transparent;
            this.BTNUpdate.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.BTNUpdate.DisplayText = "ویرایش";
            this.BTNUpdate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNUpdate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNUpdate.IsShowMoreDetails = false;
            this.BTNUpdate.Location = new System.Drawing.Point(3, 80);
            this.BTNUpdate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNUpdate.Name = "BTNUpdate";
            this.BTNUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNUpdate.Size = new System.Drawing.Size(134, 28);
            this.BTNUpdate.TabIndex = 143;
            this.BTNUpdate.TitleFont = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNUpdate.Type = default(FormCustom.UC.EnButtonType);
            this.BTNUpdate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNUpdate_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.BTNInsert.DisplayText = "افزودن";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(3, 52);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(134, 28);
            this.BTNInsert.TabIndex = 144;
            this.BTNInsert.TitleFont = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Primary;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // BTNDelete
            // 
            this.BTNDelete.BackColor = System.Drawing.Color.Transparent;
            this.BTNDelete.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.BTNDelete.DisplayText = "حذف";
            this.BTNDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNDelete.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNDelete.IsShowMoreDetails = false;
            this.BTNDelete.Location = new System.Drawing.Point(3, 108);
            this.BTNDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNDelete.Size = new System.Drawing.Size(134, 28);
            this.BTNDelete.TabIndex = 145;
            this.BTNDelete.TitleFont = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNDelete.Type = default(FormCustom.UC.EnButtonType);
            this.BTNDelete.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNDelete_OnClick);
            // 
            // btnSelect
            // 
            this.btnSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnSelect.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnSelect.DisplayText = "انتخاب";
            this.btnSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelect.IsShowMoreDetails = false;
            this.btnSelect.Location = new System.Drawing.Point(3, 52);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelect.Size = new System.Drawing.Size(134, 28);
            this.btnSelect.TabIndex = 147;
            this.btnSelect.TitleFont = new System.Drawing.Font("PeydaWeb Med", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelect.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelect.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelect_OnClick);
            // 
            // ucSearchBox1
            // 
            this.ucSearchBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSearchBox1.IsSaerchBox = true;
            this.ucSearchBox1.Location = new System.Drawing.Point(67, 5);
            this.ucSearchBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchBox1.Name = "ucSearchBox1";
            this.ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchBox1.SelectionLength = 0;
            this.ucSearchBox1.SelectionStart = 0;
            this.ucSearchBox1.Size = new System.Drawing.Size(664, 44);
            this.ucSearchBox1.TabIndex = 148;
            this.ucSearchBox1.OnTextChanged += new FormCustom.UC.UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
            this.ucSearchBox1.OnKeyDown += new FormCustom.UC.UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
            // 
            // btnUpdateFromServer
            // 
            this.btnUpdateFromServer.BackColor = System.Drawing.Color.Transparent;
            this.btnUpdateFromServer.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnUpdateFromServer.DisplayText = "بروز رسانی اطلاعات از سرور Contoso";
            this.btnUpdateFromServer.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnUpdateFromServer.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnUpdateFromServer.IsShowMoreDetails = false;
            this.btnUpdateFromServer.Location = new System.Drawing.Point(3, 136);
            this.btnUpdateFromServer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnUpdateFromServer.Name = "btnUpdateFromServer";
            this.btnUpdateFromServer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnUpdateFromServer.Size = new System.Drawing.Size(134, 61);
            this.btnUpdateFromServer.TabIndex = 147;
            this.btnUpdateFromServer.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdateFromServer.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnUpdateFromServer.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnUpdateFromServer_OnClick);
            // 
            // frmWageMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.ucSearchBox1);
            this.Controls.Add(this.btnUpdateFromServer);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.BTNUpdate);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.BTNDelete);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmWageMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مدیریت کارمزهای بانکی";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadStatusReportMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadStatusReportMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WageBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
