/*
 * Shows the persons list and keeps it in step with its filters. Each change of the search text,
 * search option or place, group or inactive box calls ReloadData, which cancels any load still
 * running and runs LoadDataAsync on a worker thread. That load reads the controls through
 * ReadOnUi, fetches the persons and hands the result back to the window's thread with
 * InvokeIfRequired. There _listCusCompact and the grid's binding source are replaced together, and
 * the former current row is made current again. Bulk actions work on CheckedOrCurrent, most
 * actions reload afterwards, and the search defaults and window size are kept in the local
 * settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.factor;
using AccountingUi.Report.Filter_Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Customer;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.Customers.Customers
{
    /// <summary>
    /// The persons list (لیست اشخاص), main piece of its designer (FrmCustomerMainNew.Designer.cs): the persons of the
    /// group chosen on the right, narrowed by the search box with the chosen search option and place (saved as the
    /// defaults), the balance of each, and the operations of the context menu on the checked persons or, where none is
    /// checked, on the current one. Opened to choose (isShowJustInMasaterMode), Select (Enter, or a double click) closes it with OK
    /// and the person in SelectedGuid.
    /// </summary>
    public partial class FrmCustomerMainNew : AccountingBaseForm
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx PanelEx1;
        private AccountingUi.FrmMainPartials.UcMainNotification ucNotif;
        private FormCustom.UC.UcButtons BTNSelect;
        private FormCustom.UC.UcButtons BTNUpdate;
        private Panel panel1;
        private PictureBox picNotification;
        private FormCustom.UC.UcSearchBox ucSearchBox1;
        private FlowLayoutPanel pnlContent;
        private ComboBox cmbSearchOption;
        private BindingSource SearchOptionBindingSource;
        private FormCustom.UC.UcButtons btnFilter;
        private Label Label1;
        private ComboBox cmbSearchLocation;
        private BindingSource SearchLocationBindingSource;
        private FormCustom.UC.UcButtons BTNInsert;
        private Label LBLADD;
        private FormCustom.UC.UcButtons BTNDelete;
        private Label Label13;
        private FormCustom.UC.UcButtons BTNPrint;
        private DataGridView DGrid;
        private DataGridViewTextBoxColumn DG_Guid;
        private DataGridViewCheckBoxColumn DGChecked;
        private DataGridViewImageColumn DgServerStatusIcon;
        private DataGridViewImageColumn dgCallIcon;
        private DataGridViewTextBoxColumn Code;
        private DataGridViewTextBoxColumn DG_Name;
        private DataGridViewTextBoxColumn DG_Family;
        private DataGridViewTextBoxColumn DgGroupName;
        private DataGridViewTextBoxColumn DGAccountR;
        private DataGridViewTextBoxColumn DGAccountH;
        private DataGridViewTextBoxColumn DgAggregatedAccountR;
        private DataGridViewTextBoxColumn DgAggregatedAccountH;
        private ContextMenuStrip ContextMenuStrip1;
        private ToolStripMenuItem گزارشگردشعملکردToolStripMenuItem;
        private ToolStripMenuItem AllGardesh;
        private ToolStripMenuItem گردشآخرToolStripMenuItem;
        private ToolStripMenuItem گردشعملکردامروزToolStripMenuItem;
        private ToolStripMenuItem Tsm_Gardesh2reGhabl;
        private ToolStripSeparator ToolStripSeparator3;
        private ToolStripMenuItem CmView;
        private ToolStripMenuItem CmAdd;
        private ToolStripMenuItem CmDelete;
        private ToolStripSeparator ToolStripSeparator1;
        private ToolStripMenuItem عملیاتخزانهToolStripMenuItem;
        private ToolStripMenuItem cm_addPardakht;
        private ToolStripMenuItem cm_addReception;
        private ToolStripMenuItem صدورفاکتورToolStripMenuItem;
        private ToolStripMenuItem mnuPishFactor;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem cm_addSell;
        private ToolStripMenuItem cm_addBackSell;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem cm_addBuy;
        private ToolStripMenuItem cm_addBackBuy;
        private ToolStripMenuItem mnuPreBuy;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem mnuAmaniVarede;
        private ToolStripMenuItem mnuAmaniSadere;
        private ToolStripSeparator ToolStripSeparator6;
        private ToolStripMenuItem ToolStripMenuItem2;
        private ToolStripMenuItem mnuAccountToAghsat;
        private ToolStripMenuItem mnuSanad;
        private ToolStripSeparator ToolStripSeparator7;
        private ToolStripMenuItem CMSCreateCard;
        private ToolStripMenuItem CMSViewCards;
        private ToolStripMenuItem mnuCustomerLog;
        private ToolStripSeparator ToolStripSeparator5;
        private ToolStripMenuItem انتخابToolStripMenuItem;
        private ToolStripMenuItem ToolStripMenuItem5;
        private ToolStripMenuItem ToolStripMenuItem6;
        private ToolStripMenuItem ToolStripMenuItem7;
        private ToolStripMenuItem CMVisitTuor;
        private ToolStripMenuItem CMVisitTuorCreate;
        private ToolStripMenuItem CMAddToVisitTuor;
        private ToolStripSeparator ToolStripSeparator4;
        private ToolStripMenuItem CMSSendMessage;
        private ToolStripMenuItem ایجادلیستانتخابیجدیدToolStripMenuItem;
        private ToolStripMenuItem CMSMasir;
        private ToolStripMenuItem CMSGroup;
        private ToolStripMenuItem CMSBazaryab;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem اصلاحاتدستهایToolStripMenuItem;
        private ToolStripMenuItem mnuOrderTimeValidation;
        private ToolStripMenuItem mnuChequeBargashtiValidation;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem mnuUpdateCustomerRole;
        private ToolStripMenuItem tsmPrintingPostagelabels;
        private ToolStripMenuItem mnuPrintPerformance;
        private BindingSource cusCompactBusinessBindingSource;
        private AccountingUi.Customers.Customers.UC.UcCustomerDetail ucCustomerDetail1;
        private AccountingUi.Customers.Customers.UC.UCCustomer_Group_Grid UcCustomer_Group_Grid1;
        private Label LBLDesc;
        private MenuStrip MenuStrip1;
        private ToolStripMenuItem دریافتوارسالدادههاToolStripMenuItem;
        private ToolStripMenuItem mnuExportExcel;
        private ToolStripMenuItem mnuImportExcel;
        private ToolStripMenuItem LBLUpdateCust;
        private StatusStrip Status_customers;
        private ToolStripStatusLabel status_customer_insert;
        private ToolStripStatusLabel statuse_customer_edit;
        private ToolStripStatusLabel statuse_costomer_delete;
        private ToolStripStatusLabel statuse_customer_close;
        private ToolStripStatusLabel ToolStripStatusLabel1;
        private ToolStripStatusLabel ToolStripStatusLabel2;
        private ToolStripStatusLabel ToolStripStatusLabel3;
        private ToolStripStatusLabel ToolStripStatusLabel4;
        private ToolStripStatusLabel toolStripStatusLabel5;
        private ToolStripStatusLabel toolStripStatusLabel6;

        /// <summary>
        /// Set from isShowJustInMasaterMode; it decides whether Enter and a double click choose the
        /// row (SelectCurrent) or open it for editing.
        /// </summary>
        private readonly bool _isSelect;
        /// <summary>
        /// Holds the search option and place. LoadDataAsync, SetFilterUiAsync and the two combo
        /// handlers each create it on first use, so none of them depends on which runs first.
        /// </summary>
        private CustomerCompactFilter _filter;
        /// <summary>
        /// When set, LoadDataAsync writes the search text, group, status and search option into
        /// this caller's object on every load and queries with it instead of the plain overload.
        /// </summary>
        private readonly EntityCache.Filters.CustomerCompactFilter _balanceFilter;
        /// <summary>
        /// One source per reload; the next ReloadData, Dispose and FormClosing cancel it, and it
        /// also cancels itself 60000 ms after creation.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Cancelled alongside the load token in Dispose and FormClosing.
        /// </summary>
        private CancellationTokenSource _setUiFilterToken;
        /// <summary>
        /// The business rows of the last finished load, replaced on the window's thread together
        /// with the binding source; CheckedOrCurrent, SelectCurrent, printing and export read the
        /// checks and rows from it.
        /// </summary>
        private List<CusCompactBusiness> _listCusCompact = new List<CusCompactBusiness>();
        /// <summary>
        /// Set only by SelectCurrent; Empty makes SelectedGuid fall back to the current row.
        /// </summary>
        private Guid _selectedGuid;
        /// <summary>
        /// Empty unless the several-person constructor gave one; LoadDataAsync makes it current
        /// when no row is current yet.
        /// </summary>
        private readonly Guid _startGuid;
        /// <summary>
        /// Null unless the several-person constructor ran; being non-null both pre-checks rows on
        /// each load and lets SelectCurrent close with no current row.
        /// </summary>
        private readonly List<Guid> _selectedGuidList;
        /// <summary>
        /// Created by the first btnFilter click; until then, and while unticked, loads ask for
        /// active persons only.
        /// </summary>
        private CheckBox CHBShowInactive;

        /// <summary>
        /// Passed on to the child windows opened from here; null when the single-argument
        /// constructor was used.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>The current row's person.</summary>
        public CustomerCompactForDisplay SelectedItem => DGrid?.CurrentRow?.DataBoundItem as CustomerCompactForDisplay;

        /// <summary>The person chosen when Select closed the window, else the current row's.</summary>
        public Guid SelectedGuid => _selectedGuid != Guid.Empty ? _selectedGuid : SelectedItem?.Guid ?? Guid.Empty;

        /// <summary>The persons checked when Select closed the window.</summary>
        public List<Guid> SelectedGuidS { get; private set; }

        /// <summary>
        /// Chains with no menu access, not in choose mode and with no balance filter.
        /// </summary>
        public FrmCustomerMainNew(string contextGuid) : this(contextGuid, null)
        {
        }

        /// <summary>With a filter, the list shows the persons it selects (the dashboard's balance cards: Debit, Credit, Countless).</summary>
        public FrmCustomerMainNew(string contextGuid, IMenuAccess access, bool isShowJustInMasaterMode = false,
            EntityCache.Filters.CustomerCompactFilter filter = null) : base(contextGuid)
        {
            // Must run first, since the following lines set properties of the designer's controls.
            InitializeComponent();
            Access = access;
            _balanceFilter = filter;
            _isSelect = isShowJustInMasaterMode;
            BTNSelect.Visible = _isSelect;
            // The grid keeps only the designer's columns, which bind to the display wrapper's
            // properties.
            DGrid.AutoGenerateColumns = false;
            UcCustomer_Group_Grid1.ContextGuid = contextGuid;
            // Loading waits for the Load event, so the fields the several-person constructor sets
            // after this chained body are ready by the first load.
            Load += FrmCustomerMainNew_Load;
        }

        /// <summary>
        /// To choose several persons (the calendar's recipients): the persons of selectedGuidList start checked, the
        /// row of selectedGuid starts current, and Select closes with the checked persons in SelectedGuidS.
        /// </summary>
        public FrmCustomerMainNew(string contextGuid, IMenuAccess access, bool isShowJustInMasaterMode,
            EntityCache.Filters.CustomerCompactFilter filter, Guid? selectedGuid, List<Guid> selectedGuidList)
            : this(contextGuid, access, isShowJustInMasaterMode, filter)
        {
            // A null start row becomes Empty, which LoadDataAsync and SelectCustomerGuid treat as
            // nothing to restore.
            _startGuid = selectedGuid ?? Guid.Empty;
            // A null list becomes an empty one, so this constructor always turns on the
            // several-person way of closing in SelectCurrent.
            _selectedGuidList = selectedGuidList ?? new List<Guid>();
        }

        /// <summary>
        /// Order matters: the group grid is loaded before CtorAsync, so SelectedGroupGuid is
        /// available to whatever loads follow. Any exception is logged, because none may escape an
        /// async void handler.
        /// </summary>
        private async void FrmCustomerMainNew_Load(object sender, EventArgs e)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                await UcCustomer_Group_Grid1.LoadAsync();
                CtorAsync(Token, setting);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Cancelling the tokens makes a load still running return at its cancellation check
        /// instead of touching the disposed grid; LoadDataAsync also checks IsDisposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _loadDataToken?.Cancel();
                _setUiFilterToken?.Cancel();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Runs the action on the window's thread (at once when already on it).</summary>
        private void InvokeIfRequired(Action action)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Invoke blocks the worker until the window's thread has read the value; LoadDataAsync
        /// needs this because ReloadData runs it through Task.Run, off the window's thread.
        /// </summary>
        private T ReadOnUi<T>(Func<T> read) => InvokeRequired ? (T)Invoke(read) : read();

        #region Load

        /// <summary>
        /// Reads the persons of the chosen group that match the search box (with the search option and place of
        /// _filter; inactive ones too where asked) and shows them, sorted by sortColumn where one is given.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token, DataGridViewColumn sortColumn = null,
            ListSortDirection direction = ListSortDirection.Ascending)
        {
            try
            {
                // Guarantees a filter object even when no combo has set one yet, so SearchOption
                // and SearchLocation fall back to the filter's own initial values.
                _filter ??= new CustomerCompactFilter();
                // A null search text is sent as an empty string.
                var search = ReadOnUi(() => ucSearchBox1.Text ?? "");
                var groupGuid = ReadOnUi(() => UcCustomer_Group_Grid1.SelectedGroupGuid);
                // Ticked box gives null (all persons, active or not); unticked or not yet created
                // gives true (active only).
                var status = ReadOnUi(() => CHBShowInactive?.Checked == true) ? (bool?)null : true;
                List<CusCompactBusiness> list;
                if (_balanceFilter != null)
                {
                    _balanceFilter.SearchString = search;
                    // An Empty group guid means no group restriction, so null is sent instead.
                    _balanceFilter.GroupGuid = groupGuid == Guid.Empty ? (Guid?)null : groupGuid;
                    _balanceFilter.Status = status;
                    _balanceFilter.SearchOption = _filter.SearchOption;
                    // A null result is treated as an empty list, so the grid is cleared instead of
                    // failing.
                    list = (await CusCompactBusiness.GetAllAsync(ContextGuid, _balanceFilter, EnSystem.Accounting, token))?.ToList()
                           ?? new List<CusCompactBusiness>();
                }
                else
                {
                    var res = await CusCompactBusiness.GetAllAsync(ContextGuid, null, EnSystem.Accounting, search,
                        groupGuid == Guid.Empty ? (Guid?)null : groupGuid, token, status, _filter.SearchLocation, _filter.SearchOption);
                    // On error nothing is rebound, so the grid keeps showing the previous result.
                    if (res.HasError)
                    {
                        // A load that a newer one cancelled (the search box, a group) reports nothing.
                        if (!token.IsCancellationRequested)
                            InvokeIfRequired(() => this.ShowMessage(res.ErrorMessage));
                        return;
                    }
                    list = res.value?.ToList() ?? new List<CusCompactBusiness>();
                }
                // After the awaits, a newer load or a closed window makes this result stale;
                // returning here keeps an older load from overwriting a newer one.
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                // The |= only adds checks. For example, loaded rows A and B with B in the list
                // leave B checked and A as the load returned it.
                if (_selectedGuidList != null)
                    foreach (var item in list)
                        item.IsChecked |= _selectedGuidList.Contains(item.Guid);
                // The display wrappers are built here, still off the window's thread, with the
                // token passed on.
                var bind = CustomerCompactForDisplay.CastList(list, token);
                InvokeIfRequired(() =>
                {
                    // Read before rebinding, because replacing the data source resets the current
                    // row. On the first load there is no current row yet, so the start person is
                    // used.
                    var current = SelectedItem?.Guid ?? _startGuid;
                    _listCusCompact = list;
                    // Rebinding drops any grid sort, which is why the sort is applied again before
                    // restoring the current row.
                    cusCompactBusinessBindingSource.DataSource = bind;
                    if (sortColumn != null)
                        DGrid.Sort(sortColumn, direction);
                    if (current != Guid.Empty)
                        SelectCustomerGuid(current);
                });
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
        /// Same as LoadDataAsync with no sort.
        /// </summary>
        private Task LoadCustomerAsync(CancellationToken token) => LoadDataAsync(token);

        /// <summary>Cancels a load still running and starts a new one behind the waiting box.</summary>
        private void ReloadData()
        {
            // Cancelling first means only the newest request ever binds its result; after 60
            // seconds a load cancels itself and shows nothing.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;
            // Task.Run puts the load on a worker thread, so the UI stays responsive while it reads
            // and fetches.
            _ = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this,
                Task.Run(() => LoadDataAsync(token)));
        }

        /// <summary>Makes the row of that person the current one (nothing where it is not listed).</summary>
        private void SelectCustomerGuid(Guid guid)
        {
            if (guid == Guid.Empty)
                return;
            // Scans the bound rows in order and stops at the first match.
            foreach (DataGridViewRow row in DGrid.Rows)
            {
                if (!(row.DataBoundItem is CustomerCompactForDisplay item) || item.Guid != guid)
                    continue;
                // The first visible column is used, because DataGridView refuses to make a cell in
                // a hidden column current.
                var column = DGrid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
                if (column != null)
                    DGrid.CurrentCell = row.Cells[column.Index];
                return;
            }
        }

        /// <summary>The search option and place of the combos, and their defaults from the settings.</summary>
        private async Task SetFilterUiAsync(CancellationToken token)
        {
            try
            {
                // The saved defaults replace whatever the filter held, so the combos open on the
                // last choice the user made.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                if (token.IsCancellationRequested)
                    return;
                _filter ??= new CustomerCompactFilter();
                _filter.SearchOption = setting.Customers.CusSearchOptionDef;
                _filter.SearchLocation = setting.Customers.CusSearchLocationDef;
                InvokeIfRequired(() =>
                {
                    // Both lists are ordered by the enum's numeric value, so the combo order
                    // follows the enum and not the display text.
                    SearchOptionBindingSource.DataSource = Enum.GetValues(typeof(CustomerSearchOption)).Cast<CustomerSearchOption>()
                        .OrderBy(q => (short)q).Select(q => new PacketParser.Records.Products.CustomerSearchOptionRecord(q)).ToList();
                    SearchLocationBindingSource.DataSource = Enum.GetValues(typeof(SearchLocation)).Cast<SearchLocation>()
                        .OrderBy(q => (short)q).Select(q => new PacketParser.Records.Products.SearchLocationRecord(q)).ToList();
                    // The change handlers save only while their combo has focus, so selecting the
                    // defaults here reloads without writing the settings back.
                    cmbSearchOption.SelectedValue = _filter.SearchOption;
                    cmbSearchLocation.SelectedValue = _filter.SearchLocation;
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Keeps the chosen search option and place as the defaults of the next opening.</summary>
        private async Task SaveSearchOptionAsync(CancellationToken token = default)
        {
            // Read-modify-write of the whole settings object; exceptions go back to the calling
            // handler, which logs them.
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
            setting.Customers.CusSearchOptionDef = _filter.SearchOption;
            setting.Customers.CusSearchLocationDef = _filter.SearchLocation;
            var res = await LocalSettingBusiness.SetSettingAsync(ContextGuid, setting, token: token);
            // A failed save is only logged; the search itself still uses the new choice.
            if (res.HasError)
                Log.Warning(res.ErrorMessage);
        }

        #endregion

        #region Rows

        /// <summary>The checked persons, or the current one where none is checked.</summary>
        private List<CusCompactBusiness> CheckedOrCurrent()
        {
            // For example, three checked persons give those three; with none checked, the current
            // row gives a list of one, and with no current row the list is empty and callers stop.
            var list = _listCusCompact?.Where(p => p.IsChecked).ToList() ?? new List<CusCompactBusiness>();
            if (list.Count == 0 && SelectedItem != null)
                list.Add(SelectedItem.CusComapct);
            return list;
        }

        private void SetChecked(Func<CustomerCompactForDisplay, bool> value)
        {
            // Works on the display rows bound to the grid, whatever the business list holds;
            // without a bound list of them nothing happens.
            if (!(cusCompactBusinessBindingSource.DataSource is IEnumerable<CustomerCompactForDisplay> rows))
                return;
            foreach (var row in rows)
                row.IsChecked = value(row);
            // Redraws the grid so the new check marks show.
            DGrid.Refresh();
        }

        private void SelectCurrent()
        {
            // Choosing several persons (selectedGuidList) closes with the checked ones even with no current row.
            if (!_isSelect || (SelectedItem == null && _selectedGuidList == null))
                return;
            // Empty when no row is current, which only the several-person mode lets through to
            // here.
            _selectedGuid = SelectedItem?.Guid ?? Guid.Empty;
            // The checked persons are taken from the business list, not from the grid rows.
            SelectedGuidS = _listCusCompact?.Where(p => p.IsChecked).Select(p => p.Guid).ToList();
            // Setting DialogResult before Close lets the opener tell a choice from a plain close.
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task EditCurrentAsync()
        {
            try
            {
                if (SelectedItem == null)
                    return;
                // The full record is fetched by Guid, since the list row holds only the compact
                // data; a null result ends quietly.
                var cus = await CusBusiness.GetAsync(ContextGuid, SelectedItem.Guid);
                if (cus == null)
                    return;
                var frm = new frmCustomerNewMaster(ContextGuid, cus);
                this.CheckVisibility();
                // The list reloads only when the editor returns OK, so a cancelled edit leaves the
                // rows and current row as they were.
                if (await frm.ShowAsync(this) == DialogResult.OK)
                    ReloadData();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteCheckedAsync()
        {
            try
            {
                var list = CheckedOrCurrent();
                if (list.Count == 0)
                    return;
                // The confirmation shows how many persons CheckedOrCurrent picked, so a single
                // current row reads as one.
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate($"آیا از حذف {list.Count} شخص اطمینان دارید؟"), Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                // All the persons go in one delete call.
                var res = await CusBusiness.DeleteRangeAsync(ContextGuid, list.Select(q => q.Guid).ToList());
                if (res.HasError)
                {
                    // On error the details are shown and the list is not reloaded.
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                    return;
                }
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Gives each checked (or the current) person what change sets, saves them and reloads.</summary>
        private async Task UpdateCheckedAsync(Action<CusBusiness> change)
        {
            // Collects the result of every save, so one failing person does not stop the others;
            // an exception stops the loop, but saves already done stay saved.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in CheckedOrCurrent())
                {
                    // Each person is fetched and saved one after another, as a full record, so
                    // change edits the complete entity.
                    var cus = await CusBusiness.GetAsync(ContextGuid, item.Guid);
                    // A person that can no longer be fetched is skipped without an error.
                    if (cus == null)
                        continue;
                    change(cus);
                    ret.AddReturnedValue(await cus.SaveAsync(EnSystem.Accounting));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            if (ret.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(ret);
            else
                this.ShowMessage(PacketParser.Utilities.GetTranslate("عملیات با موفقیت انجام شد"));
            // Reloads even after errors, so the list shows whatever was saved.
            ReloadData();
        }

        /// <summary>The current person's turnover report between the two dates (or of the last dayCount days).</summary>
        private async Task ShowGardeshAsync(DateTime? date1, DateTime? date2, int? dayCount = null)
        {
            try
            {
                if (SelectedItem == null)
                    return;
                // The person's Guid is used as the tafsil key of its detail account; without one
                // there is no report to show.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid: SelectedItem.Guid);
                if (tafsil == null)
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));
                    return;
                }
                // dayCount is handed over as takhsis; for example, the last-turnover item passes
                // 30 with both dates null.
                var frm = new Report.FRMRPTGardeshPerson(ContextGuid, Access, tafsil, date1, date2, takhsis: (short?)dayCount);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>A new invoice of the document type for the current person.</summary>
        private async Task OpenFactorAsync(Document document)
        {
            try
            {
                if (SelectedItem == null)
                    return;
                // The new order is prefilled with the default settings, the cache's Source and the
                // current person.
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, document,
                    ClsCache.GetCache(ContextGuid).Source, SelectedItem.Guid);
                var frm = new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, Access);
                this.CheckVisibility();
                await frm.ShowAsync(this);
                // Reloads whatever the invoice window returned, since a saved invoice can change
                // the balance.
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Lets the user pick one of the items in a small list; null where cancelled.</summary>
        private T Pick<T>(string title, IEnumerable<T> items, Func<T, string> text) where T : class
        {
            // The temporary form is disposed by using once the choice has been read.
            using (var frm = new Form())
            {
                var list = new ListBox { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes };
                foreach (var item in items ?? Enumerable.Empty<T>())
                    list.Items.Add(new KeyValuePair<string, T>(text(item), item));
                list.DisplayMember = "Key";
                // A double click on an entry sets DialogResult, which closes the modal form as OK.
                list.DoubleClick += (s, e) => { if (list.SelectedItem != null) frm.DialogResult = DialogResult.OK; };
                var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                frm.Controls.Add(list);
                frm.Controls.Add(ok);
                frm.AcceptButton = ok;
                AccountingUi.UC.ListFormParts.SetDialogLook(frm, title, 320, 400);
                // Cancelling, or OK with nothing selected, returns null, and callers then do
                // nothing.
                if (frm.ShowDialog(this) != DialogResult.OK || list.SelectedItem == null)
                    return null;
                // The selected entry is unboxed to its pair to take the item back out.
                return ((KeyValuePair<string, T>)list.SelectedItem).Value;
            }
        }

        #endregion

        #region Buttons and search

        private void BTNSelect_OnClick(object sender, EventArgs e) => SelectCurrent();

        private async void BTNUpdate_OnClick(object sender, EventArgs e) => await EditCurrentAsync();

        private async void BTNDelete_OnClick(object sender, EventArgs e) => await DeleteCheckedAsync();

        /// <summary>Prints the listed persons (code, name, group, balance).</summary>
        private void BTNPrint_OnClick(object sender, EventArgs e) => PrintList("لیست اشخاص", false);

        private void mnuPrintPerformance_Click(object sender, EventArgs e) => PrintList("عملکرد اشخاص", false);

        private void tsmPrintingPostagelabels_Click(object sender, EventArgs e) => PrintList("برچسب پستی", true);

        /// <summary>
        /// The listed persons (checked ones only where some are checked) handed to the report as rows; the postage
        /// labels carry the name and address.
        /// </summary>
        private void PrintList(string title, bool labels)
        {
            try
            {
                // For example, of ten listed persons with two checked, only the two are printed;
                // with none checked, all ten are.
                var rows = (_listCusCompact?.Any(p => p.IsChecked) == true
                        ? _listCusCompact.Where(p => p.IsChecked)
                        : _listCusCompact ?? Enumerable.Empty<CusCompactBusiness>())
                    .Select(q => new CustomerCompactForDisplay(q)).ToList();
                var report = new Stimulsoft.Report.StiReport();
                report.ReportName = PacketParser.Utilities.GetTranslate(title);
                // Both row shapes are registered under the same data name, Customers.
                if (labels)
                    report.RegData("Customers", rows.Select(q => new { q.Code, q.FullName, Address = q.CusComapct.Address1 }).ToList());
                else
                    report.RegData("Customers", rows.Select(q => new { q.Code, q.Name, q.Family, q.GroupName, q.Account, q.AggregatedAccount }).ToList());
                report.Show();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The advanced search: a box under the search bar that adds the inactive persons to the list.</summary>
        private void btnFilter_OnClick(object sender, EventArgs e)
        {
            // The first click only creates and adds the box, without toggling the panel; every
            // later click shows or hides the panel.
            if (CHBShowInactive == null)
            {
                CHBShowInactive = new CheckBox { Text = PacketParser.Utilities.GetTranslate("نمایش اشخاص غیرفعال"), AutoSize = true };
                // Ticking or unticking the box reloads, switching between active-only and all
                // persons.
                CHBShowInactive.CheckedChanged += (s, a) => ReloadData();
                pnlContent.Controls.Add(CHBShowInactive);
                return;
            }
            pnlContent.Visible = !pnlContent.Visible;
        }

        private void picNotification_Click(object sender, EventArgs e)
        {
            // The notifications are loaded only when the panel is being shown; the load is not
            // awaited.
            ucNotif.Visible = !ucNotif.Visible;
            if (ucNotif.Visible)
            {
                ucNotif.BringToFront();
                _ = ucNotif.LoadAsync(ContextGuid);
            }
        }

        /// <summary>
        /// Every keystroke starts a reload, and ReloadData cancels the one before.
        /// </summary>
        private void ucSearchBox1_OnTextChanged(object sender, EventArgs e) => ReloadData();

        private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Down or Enter takes the user from the search box into the grid.
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                DGrid.Focus();
            }
        }

        private async void CmbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _filter ??= new CustomerCompactFilter();
                // SelectedValue may not be the enum while the list is being bound, and that case
                // is ignored.
                if (!(cmbSearchOption.SelectedValue is CustomerSearchOption option))
                    return;
                _filter.SearchOption = option;
                // Only a change the user makes in the focused combo becomes the saved default;
                // SetFilterUiAsync's own selection does not.
                if (cmbSearchOption.Focused)
                    await SaveSearchOptionAsync();
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CmbStrPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _filter ??= new CustomerCompactFilter();
                // As for the option combo, a value that is not a SearchLocation is ignored.
                if (!(cmbSearchLocation.SelectedValue is SearchLocation location))
                    return;
                _filter.SearchLocation = location;
                // Saved as the default only when the change comes from the focused combo.
                if (cmbSearchLocation.Focused)
                    await SaveSearchOptionAsync();
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter moves from the option combo to the place combo, and from there to the search box.
        /// </summary>
        private void CmbField_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                cmbSearchLocation.Focus();
        }

        private void CmbStrPosition_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ucSearchBox1.Focus();
        }

        /// <summary>
        /// Focused and unfocused colours come from the application settings.
        /// </summary>
        private void Cmb_Enter(object sender, EventArgs e)
            => ((Control)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;

        private void Cmb_Leave(object sender, EventArgs e)
            => ((Control)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;

        #endregion

        #region Grid

        /// <summary>A click on the check column ticks the row.</summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (row -1) and clicks outside the check column are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != DGChecked.Index || !(DGrid.Rows[e.RowIndex].DataBoundItem is CustomerCompactForDisplay row))
                return;
            // The check is toggled on the display row, and only that row is redrawn.
            row.IsChecked = !row.IsChecked;
            DGrid.InvalidateRow(e.RowIndex);
        }

        /// <summary>
        /// Both the cell change and the binding source's current change refresh the detail pane,
        /// and a sort does too.
        /// </summary>
        private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e) => ShowCurrentDetail();

        private void cusCompactBusinessBindingSource_CurrentChanged(object sender, EventArgs e) => ShowCurrentDetail();

        private void ShowCurrentDetail()
        {
            var item = SelectedItem;
            ucCustomerDetail1.SetCustomer(item);
            // With no current row, the address label is cleared.
            LBLADD.Text = item?.CusComapct?.Address1 ?? "";
        }

        private async void DGrid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A double click on the header row is ignored.
            if (e.RowIndex < 0)
                return;
            if (_isSelect)
                SelectCurrent();
            else
                await EditCurrentAsync();
        }

        private void DGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Binding errors are logged instead of raising the grid's error dialog.
            e.ThrowException = false;
            Log.Error(e.Exception, "");
        }

        /// <summary>
        /// Scrolling hides the description label.
        /// </summary>
        private void DGrid_Scroll(object sender, ScrollEventArgs e) => LBLDesc.Hide();

        private void DGrid_Sorted(object sender, EventArgs e) => ShowCurrentDetail();

        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.Handled = true;
                    if (_isSelect)
                        SelectCurrent();
                    else
                        await EditCurrentAsync();
                    break;
                case Keys.Delete:
                    e.Handled = true;
                    await DeleteCheckedAsync();
                    break;
                // Space is handled here, and the key-press handler lets it through, so it toggles
                // the check instead of being typed into the search box.
                case Keys.Space:
                    e.Handled = true;
                    if (SelectedItem != null)
                    {
                        SelectedItem.IsChecked = !SelectedItem.IsChecked;
                        DGrid.Refresh();
                    }
                    break;
            }
        }

        /// <summary>Typing on the grid goes on in the search box.</summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control keys and space stay with the grid; any other character is appended to the
            // search box, whose text change starts a reload.
            if (char.IsControl(e.KeyChar) || e.KeyChar == ' ')
                return;
            e.Handled = true;
            ucSearchBox1.Focus();
            ucSearchBox1.Text += e.KeyChar;
        }

        /// <summary>
        /// A right click moves the current cell under the mouse, so the context menu acts on that
        /// row; a click on a header or empty area leaves the current row unchanged.
        /// </summary>
        private void DGrid_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            var hit = DGrid.HitTest(e.X, e.Y);
            if (hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
                DGrid.CurrentCell = DGrid.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
        }

        #endregion

        #region Context menu

        /// <summary>
        /// A span of fifty years either side of now serves as all dates.
        /// </summary>
        private async void AllGardesh_Click(object sender, EventArgs e)
            => await ShowGardeshAsync(DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));

        /// <summary>
        /// No dates, with a day count of 30.
        /// </summary>
        private async void گردشآخرToolStripMenuItem_Click(object sender, EventArgs e) => await ShowGardeshAsync(null, null, 30);

        /// <summary>
        /// From midnight today to one second before midnight tomorrow.
        /// </summary>
        private async void گردشعملکردامروزToolStripMenuItem_Click(object sender, EventArgs e)
            => await ShowGardeshAsync(DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1));

        /// <summary>The turnover of the financial year before the current one.</summary>
        private async void Tsm_Gardesh2reGhabl_Click(object sender, EventArgs e)
        {
            // Without a current financial year, the first of January of this year is taken as its
            // start.
            var start = AccountingDal.SqlServerMaliYearClass.SqlMaliYears.CurrentMaliYear?.StartDateSanad ?? new DateTime(DateTime.Today.Year, 1, 1);
            // For a year starting at S, the range runs from S minus one year to one second before
            // S.
            await ShowGardeshAsync(start.AddYears(-1), start.AddSeconds(-1));
        }

        private async void CmView_Click(object sender, EventArgs e) => await EditCurrentAsync();

        /// <summary>Opens the account of the checked persons (active again).</summary>
        private async void CmAdd_Click(object sender, EventArgs e) => await UpdateCheckedAsync(q => q.Status = true);

        /// <summary>Blocks the account of the checked persons (inactive).</summary>
        private async void CmDelete_Click(object sender, EventArgs e) => await UpdateCheckedAsync(q => q.Status = false);

        private async void cm_addPardakht_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItem == null)
                    return;
                // The payment is prefilled for the current person; the list reloads afterwards,
                // since the balance may have changed.
                var pardakht = await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, SelectedItem.Guid);
                await new Khazane.frmKhazane(ContextGuid, pardakht, Access, false).ShowAsync(this);
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void cm_addReception_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItem == null)
                    return;
                // The reception is prefilled for the current person; the list reloads afterwards,
                // since the balance may have changed.
                var reception = await ReceptionBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, SelectedItem.Guid);
                await new Khazane.frmKhazane(ContextGuid, reception, Access, false).ShowAsync(this);
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void mnuPishFactor_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.PishFactor);

        private async void cm_addSell_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.Sell);

        private async void cm_addBackSell_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.BackSell);

        private async void cm_addBuy_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.Buy);

        private async void cm_addBackBuy_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.BackBuy);

        private async void mnuPreBuy_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.PreBuy);

        private async void mnuAmaniVarede_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.AmaniVorod);

        private async void mnuAmaniSadere_Click(object sender, EventArgs e) => await OpenFactorAsync(Document.AmaniKhoroj);

        /// <summary>The instalments (اقساط).</summary>
        private async void ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            try
            {
                await new Aghsat.FRMAghsateSHMain(ContextGuid, Access).ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The instalment plans, where the current person's balance is divided.</summary>
        private async void mnuAccountToAghsat_Click(object sender, EventArgs e)
        {
            try
            {
                // A person with a zero balance opens nothing.
                if (SelectedItem == null || SelectedItem.Account == 0)
                    return;
                await new Aghsat.FRMAghsatMGroup(ContextGuid, Access).ShowAsync(this);
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A new voucher that clears the balance of the checked persons (one row for each account of theirs with a
        /// balance, the balance with the other sign), opened in the voucher window to be completed and saved.
        /// </summary>
        private async void mnuSanad_Click(object sender, EventArgs e)
        {
            try
            {
                // Works on the checked persons, or the current one when none is checked.
                var guids = CheckedOrCurrent().Select(q => q.Guid).ToList();
                if (guids.Count == 0)
                    return;
                // Only accounts with a non-zero balance are kept; with none, no voucher is made.
                var accounts = (await AccountBusiness.GetAllAsync(ContextGuid, tafsilGuidList: guids, token: Token))
                    ?.Where(q => q.Account != 0).ToList();
                if (accounts == null || accounts.Count == 0)
                    return;
                var sanad = await SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid,
                    PacketParser.Utilities.GetTranslate("صفرکردن مانده حساب اشخاص"));
                foreach (var account in accounts)
                    await sanad.AddDetailAsync(account.MoeinGuid, account.TafsilGuid, -account.Account);
                // The voucher is not saved here; the voucher window completes and saves it, and
                // the list reloads after it closes.
                using (var frm = new SanadUi.frmSanadNew(ContextGuid, sanad, Access))
                    frm.ShowDialog(this);
                ReloadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMSCreateCard_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItem == null)
                    return;
                // The new card is prefilled for the current person.
                var card = await EntityCache.Business.Customers.CusCardBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, SelectedItem.Guid);
                using (var frm = new Cards.frmCustomerCardNew(ContextGuid, card, Access))
                    frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMSViewCards_Click(object sender, EventArgs e)
        {
            if (SelectedItem == null)
                return;
            using (var frm = new Cards.frmCustomerCardMainNew(ContextGuid, Access, SelectedItem.Guid))
                frm.ShowDialog(this);
        }

        /// <summary>The person's history: the invoices of the person.</summary>
        private void mnuCustomerLog_Click(object sender, EventArgs e)
        {
            if (SelectedItem == null)
                return;
            using (var frm = new FRMFilterFactor(ContextGuid, Access, true, SelectedItem.Guid))
                frm.ShowDialog(this);
        }

        /// <summary>
        /// The three items check all rows, clear all checks and invert every row's check.
        /// </summary>
        private void ToolStripMenuItem5_Click(object sender, EventArgs e) => SetChecked(q => true);

        private void ToolStripMenuItem6_Click(object sender, EventArgs e) => SetChecked(q => false);

        private void ToolStripMenuItem7_Click(object sender, EventArgs e) => SetChecked(q => !q.IsChecked);

        /// <summary>A new visit (ویزیت) planned for today.</summary>
        private void CMVisitTuorCreate_Click(object sender, EventArgs e)
        {
            using (var frm = new Bazaryab.Forms.FrmVisit(ContextGuid, Access))
                frm.ShowDialog(this);
        }

        /// <summary>Gives the checked persons the visitor (بازاریاب) picked from the visitors' list, for his tours.</summary>
        private async void CMAddToVisitTuor_Click(object sender, EventArgs e) => await SetVisitorAsync();

        private async void CMSBazaryab_Click(object sender, EventArgs e) => await SetVisitorAsync();

        private async Task SetVisitorAsync()
        {
            // The visitors' list is fetched before the picker opens; cancelling the picker changes
            // nothing.
            var visitors = await CusCompactBusiness.GetAllVisitorsAsync(ContextGuid, EnSystem.Accounting, true, Token);
            var visitor = Pick("بازاریاب", visitors, q => q.FullName);
            if (visitor != null)
                await UpdateCheckedAsync(q => q.VisitorGuid = visitor.Guid);
        }

        /// <summary>Gives the checked persons the route (مسیر) picked from the visitors' areas.</summary>
        private async void CMSMasir_Click(object sender, EventArgs e)
        {
            // The areas are fetched before the picker opens; cancelling the picker changes
            // nothing.
            var areas = await VisitorAreaBusiness.GetAllAsync(ContextGuid, true, Token);
            var area = Pick("مسیر", areas, q => q.Name);
            if (area != null)
                await UpdateCheckedAsync(q => q.AreaGuid = area.Guid);
        }

        /// <summary>Moves the checked persons into the group chosen on the right.</summary>
        private async void CMSGroup_Click(object sender, EventArgs e)
        {
            var groupGuid = UcCustomer_Group_Grid1.SelectedGroupGuid;
            // An Empty guid means no group is chosen on the right, so nothing is moved.
            if (groupGuid == Guid.Empty)
            {
                this.ShowMessage(PacketParser.Utilities.GetTranslate("گروهی انتخاب نشده است"));
                return;
            }
            await UpdateCheckedAsync(q => q.GroupGuid = groupGuid);
        }

        #endregion

        #region Excel

        /// <summary>Writes the listed persons to a CSV file (opens in Excel).</summary>
        private void mnuExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = "Customers.csv" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    var text = new StringBuilder();
                    // The header names the six columns in the order the import reads them back.
                    text.AppendLine("Code,Name,Family,Group,Account,Address");
                    foreach (var q in _listCusCompact ?? new List<CusCompactBusiness>())
                        text.AppendLine(string.Join(",", new[] { q.Code.ToString(), q.Name, q.Family, q.GroupName, q.Account.ToString(), q.Address1 }
                            .Select(v => "\"" + (v ?? "").Replace("\"", "\"\"") + "\"")));
                    // Encoding.UTF8 also writes a byte order mark before the text.
                    File.WriteAllText(dialog.FileName, text.ToString(), Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                this.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Reads persons from a CSV file in the layout the export writes (code, name, family, ...): a new person for each
        /// code not yet known, in the group chosen on the right.
        /// </summary>
        private async void mnuImportExcel_Click(object sender, EventArgs e) => await ImportAsync(false);

        /// <summary>As the import, but a known code updates that person's name, family and address.</summary>
        private async void LBLUpdateCust_Click(object sender, EventArgs e) => await ImportAsync(true);

        private async Task ImportAsync(bool update)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                string[] lines;
                using (var dialog = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    // The whole file is read before any person is saved.
                    lines = File.ReadAllLines(dialog.FileName, Encoding.UTF8);
                }
                // The first line is skipped as the header.
                foreach (var line in lines.Skip(1))
                {
                    // Cells are split at every comma, and quotes are only trimmed from each cell's
                    // ends.
                    var cells = line.Split(',').Select(c => c.Trim().Trim('"')).ToArray();
                    // A line with fewer than three cells, or whose first cell is not a whole
                    // number, is skipped silently.
                    if (cells.Length < 3 || !long.TryParse(cells[0], out var code))
                        continue;
                    var cus = await CusBusiness.GetAsync(ContextGuid, code);
                    // A known code is left alone unless updating.
                    if (cus != null && !update)
                        continue;
                    if (cus == null)
                    {
                        // A new person goes into the group chosen on the right (Empty when none is
                        // chosen) and gets the code from the file.
                        cus = new CusBusiness(ContextGuid) { GroupGuid = UcCustomer_Group_Grid1.SelectedGroupGuid };
                        await cus.SetCodeAsync(EnSystem.Accounting, code);
                    }
                    cus.Name = cells[1];
                    cus.Family = cells[2];
                    // The address is read only when there are at least six cells, as in the
                    // export's layout; the group and account columns are ignored.
                    if (cells.Length > 5)
                        cus.Address1 = cells[5];
                    // Each save result is collected, so failures are shown together at the end; an
                    // exception stops the remaining lines.
                    ret.AddReturnedValue(await cus.SaveAsync(EnSystem.Accounting));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            if (ret.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(ret);
            ReloadData();
        }

        #endregion

        #region Status bar, groups and keys

        /// <summary>
        /// Behaves the same as the insert button.
        /// </summary>
        private void status_customer_insert_Click(object sender, EventArgs e) => BTNInsert_OnClick(sender, e);

        private async void statuse_customer_edit_Click(object sender, EventArgs e) => await EditCurrentAsync();

        private async void statuse_costomer_delete_Click(object sender, EventArgs e) => await DeleteCheckedAsync();

        private void statuse_customer_close_Click(object sender, EventArgs e) => Close();

        /// <summary>
        /// Choosing another group reloads the list for that group.
        /// </summary>
        private void UcCustomer_Group_Grid1_GroupSelectEvent_1(object sender, Guid groupGuid) => ReloadData();

        private void UcCustomer_Group_Grid1_GotoNextControl(object sender, EventArgs e) => DGrid.Focus();

        private void UcCustomer_Group_Grid1_KeyDown(object sender, KeyEventArgs e)
        {
            // Left arrow moves from the group grid into the persons grid.
            if (e.KeyCode == Keys.Left)
                DGrid.Focus();
        }

        /// <summary>Keeps the window's size (or full screen) as the next opening's.</summary>
        private async void FrmCustomerMainNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The loads are stopped so that none binds into a closing window.
                _loadDataToken?.Cancel();
                _setUiFilterToken?.Cancel();
                // The close does not wait for this save, since the handler returns at the first
                // await.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                setting.Customers.IsFullScreen = WindowState == FormWindowState.Maximized;
                // The size is kept only in the normal state, so a maximized or minimized window
                // does not overwrite the saved normal size.
                if (WindowState == FormWindowState.Normal)
                {
                    setting.Customers.DisplayHeight = Height;
                    setting.Customers.DisplayWidth = Width;
                }
                await LocalSettingBusiness.SetSettingAsync(ContextGuid, setting);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FrmCustomerMainNew_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the window, Ctrl+F5 reloads, and Ctrl+F acts like the filter button.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
            }
            else if (e.Control && e.KeyCode == Keys.F5)
            {
                e.Handled = true;
                ReloadData();
            }
            else if (e.Control && e.KeyCode == Keys.F)
            {
                e.Handled = true;
                btnFilter_OnClick(sender, e);
            }
        }

        #endregion
    }
}
