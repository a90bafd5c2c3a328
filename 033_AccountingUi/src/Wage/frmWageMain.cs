/*
 * Shows wage records in a grid, either for managing them or, in select mode, for picking several
 * with check boxes. The constructor starts two background tasks. LoadDataAsync fetches the records
 * into _listData and then starts SearchAsync. SearchAsync narrows that list by the search text and
 * hands the result to the UI thread, which binds it to the grid. AccessControlAsync enables the
 * edit buttons from the current user's rights. After each dialog, delete or server sync, a fresh
 * LoadDataAsync is started. Each start cancels the CancellationTokenSource of the previous run and
 * replaces it, so older runs stop applying their results.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Mapping.Global;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Khazane;
using Serilog;
using WageBusiness = EntityCache.Business.Global.WageBusiness;

namespace AccountingUi.Wage;

public class frmWageMain : AccountingBaseForm
{
    #region Constructor

    /// <summary>
    /// The token sources are created before the try block, so Dispose has something to cancel even
    /// if InitializeComponent throws.
    /// </summary>
    public frmWageMain(string contextGuid, bool isSelectMode) : base(contextGuid)
    {

        #region DisposableFields

        _searchToken = new CancellationTokenSource();
        _loadDataToken = new CancellationTokenSource();

        #endregion


        try
        {
            InitializeComponent();
            DGrid.Initialize(ApllicationSettings.APPSettings.Font);

            #region IsSelectMode

            // Select mode shows the check box column and the Select button, and hides Insert,
            // Update and Delete. The Select button sits at the same position as Insert, and only
            // one of the two is ever visible.
            IsSelectMode = isSelectMode;
            dgIsChecked.Visible = IsSelectMode;
            btnSelect.Visible = IsSelectMode;
            BTNInsert.Visible = BTNUpdate.Visible = !IsSelectMode;
            BTNDelete.Visible = !IsSelectMode;

            #endregion

            #region LoadDataAsync

            // The source cancels itself after 60,000 ms, one minute. Task.Run does not await the
            // task, so any failure is only logged inside LoadDataAsync.
            _loadDataToken = new CancellationTokenSource(1_000 * 60);
            var token = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token));

            #endregion

            #region AccessControlAsync

            _accessToken = new CancellationTokenSource(1_000 * 60);
            var aToken = _accessToken.Token;
            Task.Run(() => AccessControlAsync(aToken));

            #endregion
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

    }

    #region LoadDataAsync

    /// <summary>
    /// Requests the records with Status true and no MasterType, and stores them as the full list.
    /// It then cancels any search in progress and starts a new one. The new search's token is
    /// linked to both the fresh search source and this load's token, so it stops if the user types
    /// again or another reload starts.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            var filter = new WageFilter()
            {
                Status = true,
                MasterType = null
            };

            _listData = await WageBusiness.GetAllAsync(ContextGuid, filter, token);

            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(1_000 * 60);

            var seToken = CancellationTokenSource.CreateLinkedTokenSource(_searchToken.Token, token).Token;
            Task.Run(() => SearchAsync(seToken));
        }

        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #endregion

    #region SearchAsync

    /// <summary>
    /// The result is applied on the UI thread only if neither the token nor disposal stopped it at
    /// any of the repeated checks.
    /// </summary>
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {

            // Works from a local copy of the reference, so a reload that replaces _listData
            // mid-run does not change this pass.
            var filteredList = _listData;

            if (token.IsCancellationRequested || IsDisposed)
                return;



            // If the splitter returns null or an empty list, `keys?.Count > 0` is false and the
            // whole list is shown.
            var keys = PacketParser.Text.SplitString(SearchString);

            if (keys?.Count > 0)
            {
                foreach (var item in keys)
                {

                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    // Each key narrows the list further, so keys combine with AND while the three
                    // display fields combine with OR. For example, "card 5" keeps only rows where
                    // "card" matches one of the fields and "5" also matches one of them. The Where
                    // chain is lazy and runs only when it is sorted on the UI thread.
                    if (string.IsNullOrEmpty(item) == false)
                        filteredList =
                        filteredList?.Where(x => PacketParser.Text.StringComparisons(x.Name, item, StringComparison.OrdinalIgnoreCase) == true ||
                                                  PacketParser.Text.StringComparisons(x.CalcutationMethodForDisplay, item, StringComparison.OrdinalIgnoreCase) == true ||
                                                  PacketParser.Text.StringComparisons(x.TypeForDispaly, item, StringComparison.OrdinalIgnoreCase) == true);

                }
            }

            if (token.IsCancellationRequested || IsDisposed)
                return;

            // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
            // exists or the work is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed)
                    return;
            }

            if (token.IsCancellationRequested || IsDisposed)
                return;

            // The checks are repeated inside the posted action because the form can be closed
            // between posting and running.
            BeginInvoke(new Action(() =>
            {

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                try
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    // _filteredList is kept so Select collects checked rows only from what the
                    // current search shows. Rows are ordered by Name, then MinTransaction.
                    _filteredList = filteredList;
                    WageBindingSource.DataSource = filteredList?.OrderBy(q => q.Name).ThenBy(q => q.MinTransaction).ToSortableBindingList(token);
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

    #endregion

    #endregion

    #region Dispose

    /// <summary>
    /// The flag makes a second call return at once; FormClosed already calls Dispose(true) before
    /// the framework disposes again. Setting the flag first makes IsDisposed true for background
    /// tasks straight away. Nulling the sources turns later `?.Cancel()` calls into no-ops.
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

            _accessToken?.Cancel();
            _accessToken?.Dispose();
            _accessToken = null;

            components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #endregion

    #region Properties

    #region Fields

    /// <summary>
    /// Replaced on every search start, both by text changes and by LoadDataAsync.
    /// </summary>
    private CancellationTokenSource? _searchToken;

    private CancellationTokenSource? _loadDataToken;

    private CancellationTokenSource? _accessToken;

    /// <summary>
    /// Full list from the last load; SearchAsync reads it on a worker thread.
    /// </summary>
    private IEnumerable<WageBusiness>? _listData;

    private IEnumerable<WageBusiness>? _filteredList;

    #endregion

    /// <summary>
    /// Hides the base property so the early flag set in Dispose also counts, before base.Dispose
    /// has run.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    /// <summary>
    /// Copied from the search box on each text change and read by SearchAsync.
    /// </summary>
    public string? SearchString { get; private set; }
    public WageBusiness? Current { get; private set; }

    public bool IsSelectMode { get; private set; }

    /// <summary>
    /// Null until Select is pressed; then the checked rows of the filtered list, which can be an
    /// empty list.
    /// </summary>
    public List<WageBusiness>? SelectedItems { get; private set; }

    private bool _isDisposed;
    #endregion

    #region AccessControl

    /// <summary>
    /// Fetches the current cashier and its user, then enables Delete, Insert and Update from that
    /// user's wage rights. The do-while waits at least 100 ms even when the handle already exists.
    /// </summary>
    private async Task AccessControlAsync(CancellationToken token = default)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
            var user = await cashier.GetUserAsync(token);

            do
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            } while (!IsHandleCreated);

            if (IsDisposed || token.IsCancellationRequested)
                return;

            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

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
    #endregion


    #region Handle Event RepanInterface

    #region Form

    #region Designer

    /// <summary>
    /// Escape first clears a non-empty search, and only a second Escape closes the form with
    /// Cancel. Enter does the same as a double click: Select in select mode, Update otherwise. Keys
    /// not handled here go to KeyManagment.
    /// </summary>
    private async void frmSanadStatusReportMain_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    if (!string.IsNullOrEmpty(ucSearchBox1.Text))
                    {
                        ucSearchBox1.Text = "";
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }

                    break;
                case Keys.Insert:
                    BTNInsert.PerformClick();
                    break;
                case Keys.F7:
                    BTNUpdate.PerformClick();
                    break;
                case Keys.Delete:
                    // While the search box has focus, Delete is left to edit its text instead of
                    // deleting a record.
                    if (ucSearchBox1.ContainsFocus) break;
                    BTNDelete.PerformClick();
                    break;
                case Keys.Enter:
                    e.Handled = true;

                    if (IsSelectMode)
                        btnSelect.PerformClick();
                    else
                        BTNUpdate.PerformClick();

                    break;

                default:
                    await new KeyManagment(ContextGuid, this).PressAsync(e);
                    break;
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Cancels the running search and starts a new one with its own one-minute source. That source
    /// is not linked to the load token.
    /// </summary>
    private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
    {
        try
        {
            SearchString = ucSearchBox1.Text;
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(1_000 * 60);

            var token = _searchToken.Token;
            Task.Run(() => SearchAsync(token));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Down or Return moves the user from the search box into the grid.
    /// </summary>
    private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
                DGrid.Focus();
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
            Current = (WageBusiness?)WageBindingSource.Current;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// A letter or digit typed in the grid starts a new search. The search text is replaced by that
    /// one character, and the large SelectionStart puts the caret after it.
    /// </summary>
    private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        try
        {
            if (!PacketParser.Text.IsStringOrNumber(e.KeyChar))
                return;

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

    /// <summary>
    /// The list is reloaded only when the editor dialog returns OK.
    /// </summary>
    private void BTNInsert_OnClick(object? sender, EventArgs e)
    {
        try
        {
            var frm = new frmWage(ContextGuid, new WageBusiness(ContextGuid));
            if (frm.ShowDialog(this) != DialogResult.OK) return;

            #region LoadDataAsync

            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(1_000 * 60);
            var token = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token));

            #endregion
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Disposes as soon as the form closes, which cancels every background task through Dispose.
    /// </summary>
    private void frmSanadStatusReportMain_FormClosed(object? sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// Reacts only to clicks in the check box column. It toggles IsChecked on the current record
    /// and colours the row LightCyan when checked, White when not.
    /// </summary>
    private void DGrid_MouseClick(object sender, MouseEventArgs e)
    {
        try
        {
            if (DGrid?.CurrentCell == null || DGrid.CurrentRow == null || DGrid.CurrentCell.ColumnIndex != dgIsChecked.Index) return;
            Current.IsChecked = !Current.IsChecked;
            DGrid.CurrentRow.DefaultCellStyle.BackColor = Current.IsChecked ? Color.LightCyan : Color.White;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// With no current row, focus returns to the grid and the form stays open.
    /// </summary>
    private void btnSelect_OnClick(object? sender, EventArgs e)
    {
        using var jm = new JaegerMonitor();
        try
        {
            if (Current == null)
            {
                DGrid.Focus();
                return;
            }

            SelectedItems = _filteredList?.Where(q => q.IsChecked).ToList();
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

    /// <summary>
    /// Edits the current record in place; a reload follows only on OK.
    /// </summary>
    private void BTNUpdate_OnClick(object? sender, EventArgs e)
    {
        try
        {
            if (Current == null) return;
            var frm = new frmWage(ContextGuid, Current);
            if (frm.ShowDialog(this) != DialogResult.OK) return;

            #region LoadDataAsync

            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(1_000 * 60);
            var token = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token));

            #endregion
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Reads the record fresh by Guid, asks for confirmation with No as the default, then flips
    /// Status and saves it. The record is not removed. Because the finally block runs on every
    /// path, the list also reloads when Current is null or the user answers No. Errors are shown
    /// instead of reloading.
    /// </summary>
    private async void BTNDelete_OnClick(object? sender, EventArgs e)
    {
        using var jm = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            DGrid.Focus();

            //بازیابی اطلاعات مورد نظر
            if (Current == null) return;
            var wage = await WageBusiness.GetAsync(ContextGuid, Current.Guid);

            if (MessageBox.Show(PacketParser.Utilities.GetTranslate("آیا برای حذف کردن مطمئن هستید؟"), PacketParser.Utilities.GetTranslate("هشدار"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                return;

            //تغییر وضعیت و ذخیره سازی
            wage.Status = !wage.Status;
            res.AddReturnedValue(await wage.SaveAsync(system));

        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }
        finally
        {
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, PacketParser.Utilities.GetTranslate("خطا در حذف"));
            else
            {
                #region LoadDataAsync

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(1_000 * 60);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(token));

                #endregion
            }
        }
    }

    /// <summary>
    /// The default CancellationToken can never be cancelled, so the sync runs to the end. Save
    /// results for every record are collected in res. The finally block closes the waiter, shows
    /// any errors and always reloads the list, including after the early return when the server
    /// sends nothing.
    /// </summary>
    private async void btnUpdateFromServer_OnClick(object? sender, EventArgs e)
    {
        var token = new CancellationToken();
        Waiter? wt = null;
        var res = new ReturnedSaveFuncInfo();
        try
        {
            wt = new Waiter(PacketParser.Utilities.GetTranslate("درحال دریافت اطلاعات از سرور نمونه‌سامانه ..."), this);

            var wages = await WebWage.GetAllWagesAsync(token);

            if (wages == null || !wages.Any())
            {
                res.AddError(PacketParser.Utilities.GetTranslate("متاسفانه داده ای از سرور دریافت نشد"));
                return;
            }

            // The first waiter is closed before the second one is shown, so only one is open at a
            // time.
            wt?.Dispose();
            wt = new Waiter(PacketParser.Utilities.GetTranslate("درحال بروز رسانی کارمزهای بانکی ..."), this);

            foreach (var webWage in wages)
            {
                // A server record with no local match becomes a new record whose Guid starts as
                // the server Guid.
                var entityCached = await WageBusiness.GetByServerGuidAsync(ContextGuid, webWage.Guid, token);

                if (entityCached == null)
                {
                    entityCached = new WageBusiness(ContextGuid);
                    entityCached.Guid = webWage.Guid;
                }

                // The local Guid is saved before mapping and restored afterwards, so mapping
                // cannot change the local key. The server's Guid is kept separately in ServerGuid,
                // which the next sync uses to find the record.
                var oldGuid = entityCached.Guid;

                await WageMapper.Instance.MapAsync(ContextGuid, webWage, entityCached, token: token);

                entityCached.Guid = oldGuid;
                entityCached.ServerGuid = webWage.Guid;

                res.AddReturnedValue(await entityCached.SaveAsync(token: token));
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }
        finally
        {
            wt?.Dispose();
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");

            #region LoadDataAsync

            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(1_000 * 60);
            var token1 = _loadDataToken.Token;
            Task.Run(() => LoadDataAsync(token1));

            #endregion
        }
    }

    #endregion

    #endregion

    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer? components = null;
    /// <summary>
    /// Starts typed to WageBusiness for design-time columns; SearchAsync later replaces its
    /// DataSource with the sorted list.
    /// </summary>
    private BindingSource WageBindingSource;
    private DataGridView DGrid;
    private FormCustom.UC.UcButtons BTNUpdate;
    private FormCustom.UC.UcButtons BTNInsert;
    private FormCustom.UC.UcButtons BTNDelete;
    private FormCustom.UC.UcButtons btnSelect;
    private FormCustom.UC.UcSearchBox ucSearchBox1;
    private FormCustom.UC.UcButtons btnUpdateFromServer;
    private DataGridViewCheckBoxColumn dgIsChecked;
    private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn TypeForDispaly;
    private DataGridViewTextBoxColumn CalcutationMethodForDisplay;
    private DataGridViewTextBoxColumn priceOrPercentDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn minTransactionDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn maxTransactionDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn calculationMethodDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
    private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
    private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;

    /// <summary>
    /// AutoGenerateColumns is false, so the grid shows exactly the 13 listed columns, 6 of them
    /// hidden. The event wiring here connects the grid, binding source, buttons, search box and
    /// form to the handlers above.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
        var dataGridViewCellStyle2 = new DataGridViewCellStyle();
        var dataGridViewCellStyle3 = new DataGridViewCellStyle();
        var dataGridViewCellStyle4 = new DataGridViewCellStyle();
        var dataGridViewCellStyle5 = new DataGridViewCellStyle();
        var dataGridViewCellStyle6 = new DataGridViewCellStyle();
        var dataGridViewCellStyle7 = new DataGridViewCellStyle();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWageMain));
        this.DGrid = new DataGridView();
        this.dgIsChecked = new DataGridViewCheckBoxColumn();
        this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.TypeForDispaly = new DataGridViewTextBoxColumn();
        this.CalcutationMethodForDisplay = new DataGridViewTextBoxColumn();
        this.priceOrPercentDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.minTransactionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.maxTransactionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.typeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.calculationMethodDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.modifiedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
        this.contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.WageBindingSource = new BindingSource(this.components);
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
        this.DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.DGrid.AutoGenerateColumns = false;
        this.DGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle1.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = Color.DodgerBlue;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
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
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle2.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = Color.DodgerBlue;
        dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
        this.DGrid.GridColor = Color.FromArgb(208, 215, 229);
        this.DGrid.Location = new Point(144, 52);
        this.DGrid.Name = "DGrid";
        this.DGrid.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle3.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = Color.DodgerBlue;
        dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
        this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        this.DGrid.RowHeadersVisible = false;
        dataGridViewCellStyle4.BackColor = Color.FromArgb(192, 255, 255);
        dataGridViewCellStyle4.SelectionBackColor = Color.DodgerBlue;
        this.DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
        this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new Size(636, 497);
        this.DGrid.TabIndex = 36;
        this.DGrid.KeyPress += new KeyPressEventHandler(this.DGrid_KeyPress);
        this.DGrid.MouseClick += new MouseEventHandler(this.DGrid_MouseClick);
        this.DGrid.MouseDoubleClick += new MouseEventHandler(this.DGrid_MouseDoubleClick);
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
        this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
        this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
        this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
        // 
        // TypeForDispaly
        // 
        this.TypeForDispaly.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.TypeForDispaly.DataPropertyName = "TypeForDispaly";
        this.TypeForDispaly.HeaderText = "[نوع عملیات]";
        this.TypeForDispaly.Name = "TypeForDispaly";
        this.TypeForDispaly.ReadOnly = true;
        this.TypeForDispaly.Width = 91;
        // 
        // CalcutationMethodForDisplay
        // 
        this.CalcutationMethodForDisplay.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.CalcutationMethodForDisplay.DataPropertyName = "CalcutationMethodForDisplay";
        this.CalcutationMethodForDisplay.HeaderText = "[نحوه محاسبه]";
        this.CalcutationMethodForDisplay.Name = "CalcutationMethodForDisplay";
        this.CalcutationMethodForDisplay.ReadOnly = true;
        this.CalcutationMethodForDisplay.Width = 102;
        // 
        // priceOrPercentDataGridViewTextBoxColumn
        // 
        this.priceOrPercentDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.priceOrPercentDataGridViewTextBoxColumn.DataPropertyName = "PriceOrPercentForDisplay";
        dataGridViewCellStyle5.NullValue = null;
        this.priceOrPercentDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
        this.priceOrPercentDataGridViewTextBoxColumn.HeaderText = "[مقدار]";
        this.priceOrPercentDataGridViewTextBoxColumn.Name = "priceOrPercentDataGridViewTextBoxColumn";
        this.priceOrPercentDataGridViewTextBoxColumn.ReadOnly = true;
        this.priceOrPercentDataGridViewTextBoxColumn.Width = 73;
        // 
        // minTransactionDataGridViewTextBoxColumn
        // 
        this.minTransactionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.minTransactionDataGridViewTextBoxColumn.DataPropertyName = "MinTransaction";
        dataGridViewCellStyle6.Format = "N0";
        dataGridViewCellStyle6.NullValue = null;
        this.minTransactionDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
        this.minTransactionDataGridViewTextBoxColumn.HeaderText = "[حداقل مبلغ تراکنش]";
        this.minTransactionDataGridViewTextBoxColumn.Name = "minTransactionDataGridViewTextBoxColumn";
        this.minTransactionDataGridViewTextBoxColumn.Width = 133;
        // 
        // maxTransactionDataGridViewTextBoxColumn
        // 
        this.maxTransactionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.maxTransactionDataGridViewTextBoxColumn.DataPropertyName = "MaxTransaction";
        dataGridViewCellStyle7.Format = "N0";
        dataGridViewCellStyle7.NullValue = null;
        this.maxTransactionDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
        this.maxTransactionDataGridViewTextBoxColumn.HeaderText = "[حداکثر مبلغ تراکنش]";
        this.maxTransactionDataGridViewTextBoxColumn.Name = "maxTransactionDataGridViewTextBoxColumn";
        this.maxTransactionDataGridViewTextBoxColumn.Width = 137;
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
        this.WageBindingSource.DataSource = typeof(WageBusiness);
        this.WageBindingSource.CurrentChanged += new EventHandler(this.SanadStatusReportBindingSource_CurrentChanged);
        // 
        // BTNUpdate
        // 
        this.BTNUpdate.BackColor = Color.Transparent;
        this.BTNUpdate.CornerType = default;
        this.BTNUpdate.DisplayText = "[ویرایش]";
        this.BTNUpdate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.BTNUpdate.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.BTNUpdate.IsShowMoreDetails = false;
        this.BTNUpdate.Location = new Point(3, 80);
        this.BTNUpdate.Margin = new Padding(4, 5, 4, 5);
        this.BTNUpdate.Name = "BTNUpdate";
        this.BTNUpdate.RightToLeft = RightToLeft.Yes;
        this.BTNUpdate.Size = new Size(134, 28);
        this.BTNUpdate.TabIndex = 143;
        this.BTNUpdate.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.BTNUpdate.Type = default;
        this.BTNUpdate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNUpdate_OnClick);
        // 
        // BTNInsert
        // 
        this.BTNInsert.BackColor = Color.Transparent;
        this.BTNInsert.CornerType = default;
        this.BTNInsert.DisplayText = "افزودن";
        this.BTNInsert.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.BTNInsert.IsShowMoreDetails = false;
        this.BTNInsert.Location = new Point(3, 52);
        this.BTNInsert.Margin = new Padding(4, 5, 4, 5);
        this.BTNInsert.Name = "BTNInsert";
        this.BTNInsert.RightToLeft = RightToLeft.Yes;
        this.BTNInsert.Size = new Size(134, 28);
        this.BTNInsert.TabIndex = 144;
        this.BTNInsert.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.BTNInsert.Type = FormCustom.UC.EnButtonType.Primary;
        this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
        // 
        // BTNDelete
        // 
        this.BTNDelete.BackColor = Color.Transparent;
        this.BTNDelete.CornerType = default;
        this.BTNDelete.DisplayText = "[حذف]";
        this.BTNDelete.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.BTNDelete.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.BTNDelete.IsShowMoreDetails = false;
        this.BTNDelete.Location = new Point(3, 108);
        this.BTNDelete.Margin = new Padding(4, 5, 4, 5);
        this.BTNDelete.Name = "BTNDelete";
        this.BTNDelete.RightToLeft = RightToLeft.Yes;
        this.BTNDelete.Size = new Size(134, 28);
        this.BTNDelete.TabIndex = 145;
        this.BTNDelete.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.BTNDelete.Type = default;
        this.BTNDelete.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNDelete_OnClick);
        // 
        // btnSelect
        // 
        this.btnSelect.BackColor = Color.Transparent;
        this.btnSelect.CornerType = default;
        this.btnSelect.DisplayText = "[انتخاب]";
        this.btnSelect.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnSelect.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnSelect.IsShowMoreDetails = false;
        this.btnSelect.Location = new Point(3, 52);
        this.btnSelect.Margin = new Padding(4, 5, 4, 5);
        this.btnSelect.Name = "btnSelect";
        this.btnSelect.RightToLeft = RightToLeft.Yes;
        this.btnSelect.Size = new Size(134, 28);
        this.btnSelect.TabIndex = 147;
        this.btnSelect.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnSelect.Type = FormCustom.UC.EnButtonType.Primary;
        this.btnSelect.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelect_OnClick);
        // 
        // ucSearchBox1
        // 
        this.ucSearchBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.ucSearchBox1.BackColor = Color.Transparent;
        this.ucSearchBox1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.ucSearchBox1.IsSaerchBox = true;
        this.ucSearchBox1.Location = new Point(67, 5);
        this.ucSearchBox1.Margin = new Padding(4, 5, 4, 5);
        this.ucSearchBox1.Name = "ucSearchBox1";
        this.ucSearchBox1.RightToLeft = RightToLeft.Yes;
        this.ucSearchBox1.SelectionLength = 0;
        this.ucSearchBox1.SelectionStart = 0;
        this.ucSearchBox1.Size = new Size(664, 44);
        this.ucSearchBox1.TabIndex = 148;
        this.ucSearchBox1.OnTextChanged += new FormCustom.UC.UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
        this.ucSearchBox1.OnKeyDown += new FormCustom.UC.UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
        // 
        // btnUpdateFromServer
        // 
        this.btnUpdateFromServer.BackColor = Color.Transparent;
        this.btnUpdateFromServer.CornerType = default;
        this.btnUpdateFromServer.DisplayText = "[بروز رسانی اطلاعات از سرور نمونه‌سامانه]";
        this.btnUpdateFromServer.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnUpdateFromServer.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        this.btnUpdateFromServer.IsShowMoreDetails = false;
        this.btnUpdateFromServer.Location = new Point(3, 136);
        this.btnUpdateFromServer.Margin = new Padding(4, 5, 4, 5);
        this.btnUpdateFromServer.Name = "btnUpdateFromServer";
        this.btnUpdateFromServer.RightToLeft = RightToLeft.Yes;
        this.btnUpdateFromServer.Size = new Size(134, 61);
        this.btnUpdateFromServer.TabIndex = 147;
        this.btnUpdateFromServer.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnUpdateFromServer.Type = FormCustom.UC.EnButtonType.Primary;
        this.btnUpdateFromServer.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnUpdateFromServer_OnClick);
        // 
        // frmWageMain
        // 
        this.AutoScaleDimensions = new SizeF(7F, 18F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(784, 561);
        this.Controls.Add(this.ucSearchBox1);
        this.Controls.Add(this.btnUpdateFromServer);
        this.Controls.Add(this.btnSelect);
        this.Controls.Add(this.BTNUpdate);
        this.Controls.Add(this.BTNInsert);
        this.Controls.Add(this.BTNDelete);
        this.Controls.Add(this.DGrid);
        this.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.Margin = new Padding(4);
        this.MinimumSize = new Size(800, 600);
        this.Name = "frmWageMain";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "[مدیریت کارمزهای بانکی]";
        this.WindowState = FormWindowState.Maximized;
        this.FormClosed += new FormClosedEventHandler(this.frmSanadStatusReportMain_FormClosed);
        this.KeyDown += new KeyEventHandler(this.frmSanadStatusReportMain_KeyDown);
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.WageBindingSource)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion
}
