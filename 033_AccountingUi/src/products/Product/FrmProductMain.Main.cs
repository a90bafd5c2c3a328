/*
 * Lists products in a grid, narrowed by search text, group, ticked selection lists, product type
 * and a status filter, and shows the current row's details, tax and depot stock beside the grid. A
 * load starts in StartLoadData, which cancels the previous load token, creates a new 60-second one
 * and runs LoadDataAsync or LoadDataByTechnicalAsync on a pool thread. Those loaders read controls
 * through InvokeIfNeeded and pass their results to ShowProductsAsync, which waits for a window
 * handle and binds the list with BeginInvoke. After each await the loaders check IsDisposed and
 * their token, so a closed window or a newer search drops the late result. SelectedGuid follows
 * the grid's current row and drives picking, the cardex, tax, depots and log actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.Products.Product.SubForms;
using AccountingUi.Products.Report;
using AccountingUi.Report.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using FormCustom;
using FormCustom.Waiting;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product
{
    /// <summary>
    /// The products window (لیست کالاها و خدمات), the main piece of the designer FrmProductMain.Controls.Designer.cs: its
    /// constructor, state and the handlers the designer hooks. The products of the chosen type are listed by the
    /// search text (cmbstring: where in the text, cmbfield: which field, or the technical details), the chosen group
    /// (with its sub-groups) and the filter; the row's summary, tax, depots and picture show beside the grid. Opened
    /// to pick one (isSelector), Enter or a double click closes with OK and SelectedGuid holds the product; opened
    /// for an order (editMode), the order's quantity and price columns show.
    /// </summary>
    public partial class FrmProductMain
    {
        /// <summary>The row of the group grid that goes back to the parent group.</summary>
        private readonly Guid ReturnGuid = new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");

        /// <summary>
        /// Product or Service limits the listing to that type in ShowProductsAsync; any other
        /// value, such as None, keeps every type.
        /// </summary>
        private readonly EnProductType _prdType;
        /// <summary>
        /// The order given to the window, if any; it goes into both load filters, and
        /// BTNSelect_Click adds picked products to it.
        /// </summary>
        private readonly OrderBusiness _orderBusiness;
        /// <summary>
        /// The product to make current after a load; ShowProductsAsync uses it only while
        /// SelectedGuid is still empty.
        /// </summary>
        private readonly Guid _selectedGuid;
        /// <summary>
        /// A non-empty value starts the window in technical-detail search (SetUiAsync,
        /// LoadComoSearch) and is the search text unless the search box holds text.
        /// </summary>
        private readonly string _techString;
        private readonly string _initializeSearchString;
        /// <summary>
        /// True only when edit mode was asked for and an order was given, as set in the
        /// constructor.
        /// </summary>
        private readonly bool _editMode;
        private readonly bool _selectMode;
        /// <summary>
        /// Guids of the ticked selection lists; null or empty means no list narrowing. It is
        /// rebuilt from the menu's ticks whenever one changes.
        /// </summary>
        private List<Guid> _selectedListGuid;
        /// <summary>
        /// The products last shown, in grid order, so an index found here is also used as a grid
        /// row index.
        /// </summary>
        private List<ProductCompactBusiness> _lstProducts;
        private SortableBindingList<ProductCompactForDisplay> listForBind;
        /// <summary>
        /// Chooses both the question and the new status in BTNDelete_Click: true blocks the
        /// selected products, false makes them active again.
        /// </summary>
        private bool _status = true;
        /// <summary>
        /// The row index taken before a reload; ShowProductsAsync falls back to it when the kept
        /// product is no longer listed, and typing resets it to 0.
        /// </summary>
        private int _rowindex;
        private int _lastRowIndex = -1;
        private bool _searchOnTechnicalInfo;
        /// <summary>
        /// Debounce source for the search box; each keystroke cancels the previous one.
        /// </summary>
        private CancellationTokenSource _searchToken;

        /// <summary>
        /// Set from the grid's current row by the binding source and RedrawUcAsync, and by
        /// BTNSelect_Click; ShowFormAsync reads it after the dialog closes.
        /// </summary>
        public Guid SelectedGuid { get; set; }
        /// <summary>
        /// Guid.Empty or ReturnGuid means no group filter in LoadDataAsync.
        /// </summary>
        public Guid SelectedGroupGuid { get; set; }

        /// <summary>The products picked in select mode (every selected row, or the current one).</summary>
        public List<Guid> LstProductSelectedGuid { get; private set; }
        public IMenuAccess Access { get; set; }
        /// <summary>
        /// When true, Enter and double click pick the row through BTNSelect_Click instead of
        /// opening it for editing.
        /// </summary>
        private bool EditableCurrentForm { get; set; }
        /// <summary>
        /// Where in a field the text must match; read from the cashier's settings at load and saved
        /// back by SaveSearchOptionAsync.
        /// </summary>
        private SearchLocation SearchLocation { get; set; }
        private ProductSearchOption ProductSearchOption { get; set; }

        /// <summary>The product of the grid's current row (null without one).</summary>
        public ProductCompactBusiness SelectedItem => (DGrid.CurrentRow?.DataBoundItem as ProductCompactForDisplay)?.Product;

        /// <summary>
        /// Opens the list to pick one product (the stock receipt line's pick), its search box holding the text given:
        /// the product picked, null when the list is closed without one.
        /// </summary>
        public static async Task<ProductMicroBusiness> ShowFormAsync(string contextGuid, IWin32Window owner, bool isSelector, bool editMode,
            string searchString, bool isService, EnItemType itemType)
        {
            // The type is Service or None, so a non-service pick lists every type; techString is
            // empty, so searchString is placed in the search box. using var disposes the form when
            // the method ends, after the await below.
            using var frm = new FrmProductMain(contextGuid, isService ? EnProductType.Service : EnProductType.None, null, null, null, "",
                searchString, editMode, isSelector);
            // ShowDialog blocks until the window closes; any result other than OK, such as Escape
            // on an empty search, gives null.
            if (frm.ShowDialog(owner) != DialogResult.OK)
                return null;
            // SelectedGuid is preferred; when it is empty the current row's product is used.
            var guid = frm.SelectedGuid != Guid.Empty ? frm.SelectedGuid : frm.SelectedItem?.Guid ?? Guid.Empty;
            // The product is read again by its Guid; an empty Guid means nothing was picked.
            return guid == Guid.Empty ? null : await ProductMicroBusiness.GetAsync(contextGuid, guid);
        }

        /// <summary>
        /// Stores the options and hooks events; nothing is read from storage here, since loading
        /// starts in the Load handler.
        /// </summary>
        public FrmProductMain(string contextGuid, EnProductType prdType, IMenuAccess access, OrderBusiness order = null,
            Guid? selectedGuid = null, string techString = "", string initializeSearchString = "", bool editMode = false,
            bool isSelector = false, List<Guid> selectedListGuid = null) : base(contextGuid)
        {
            try
            {
                // Must run first, because the following lines set txtsearch.Text and hook DGrid
                // events.
                InitializeComponent();
                _prdType = prdType;
                Access = access;
                _orderBusiness = order;
                // A null selectedGuid becomes Guid.Empty, which ShowProductsAsync reads as nothing
                // to restore.
                _selectedGuid = selectedGuid ?? Guid.Empty;
                _techString = techString ?? "";
                _initializeSearchString = initializeSearchString ?? "";
                // Edit mode without an order is dropped, so when _editMode is true _orderBusiness
                // is set.
                _editMode = editMode && order != null;
                _selectMode = isSelector;
                _selectedListGuid = selectedListGuid;
                // _cts lasts for the window and serves binding and redraw work; _tokenLoadData is
                // replaced by every new load.
                _cts = new CancellationTokenSource();
                _tokenLoadData = new CancellationTokenSource();
                Text = Utilities.GetTranslate(prdType == EnProductType.Service ? "لیست خدمات" : "لیست کالاها");
                // The initial text goes in only without a techString, because the technical search
                // prefers the box's text and would otherwise ignore techString.
                if (!string.IsNullOrEmpty(_initializeSearchString) && string.IsNullOrEmpty(_techString))
                    txtsearch.Text = _initializeSearchString;
                DGrid.DataError += DGrid_DataError;
                DGrid.RowEnter += DGrid_RowEnter;
                FormClosing += FrmProductMain_FormClosing;
                Shown += FrmProductMain_Shown;
                // InitAsync catches and logs its own errors, so nothing escapes this async lambda.
                Load += async (s, e) => await InitAsync(_cts.Token);
            }
            catch (Exception ex)
            {
                // A failure is only logged; the window still opens with the fields set before the
                // throw.
                Log.Error(ex, "");
            }
        }

        #region Loading

        /// <summary>
        /// The settings, the cashier and its user are read once; the window takes them (ApplyLoadedSettings), which
        /// starts the groups and products loading (SetUiAsync); the depot grid shows where there is more than one
        /// depot and the user may see the cardex; the chosen lists fill their menu.
        /// </summary>
        private async Task InitAsync(CancellationToken token)
        {
            try
            {
                // Settings, cashier, user and depot count are all read before any control is
                // touched; a missing cashier leaves user null instead of throwing.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token);
                var dptCount = await DepotBusiness.DbCountAsync(ContextGuid, true, token);
                // Checked once after all four reads, since the window may have closed during them.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Without cashier settings the search matches anywhere in the text and on both
                // name and code.
                SearchLocation = cashier?.Settings?.Products?.ProductSearchLocation ?? SearchLocation.All;
                ProductSearchOption = cashier?.Settings?.Products?.ProductSearchOption ?? ProductSearchOption.BothNameAndCode;
                ApplyLoadedSettings(setting, user, cashier, token);
                new DepotVisibilityState { form = this, dptCount = dptCount, user = user }.UpdateDepotVisibility();
                await LoadSelectedListAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The groups, then the products (by the technical details where that search is on).</summary>
        private async Task SetUiAsync()
        {
            // Cancelling first makes any load still running drop its result through its token
            // checks.
            _tokenLoadData?.Cancel();
            // The new source cancels itself after 60,000 ms, so a stuck load ends after one
            // minute.
            _tokenLoadData = new CancellationTokenSource(60000);
            var token = _tokenLoadData.Token;
            // Groups load first at the top level (Guid.Empty), and products load only after that
            // finishes.
            await LoadGroupsAsync(Guid.Empty, token);
            if (_searchOnTechnicalInfo || !string.IsNullOrEmpty(_techString))
                await LoadDataByTechnicalAsync(token);
            else
                await LoadDataAsync(token);
        }

        /// <summary>
        /// The products of the chosen type matching the search text, the chosen group (with its sub-groups), the
        /// chosen lists and the filter, bound to the grid.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // The cashier is read only for its sort setting; null gives ProductSort.Default.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var groups = new List<Guid>();
                // ReturnGuid marks the back row, not a real group, so it means no group filter
                // just like Guid.Empty.
                if (SelectedGroupGuid != Guid.Empty && SelectedGroupGuid != ReturnGuid)
                {
                    var group = await PrdGroupBusiness.GetAsync(ContextGuid, SelectedGroupGuid, token);
                    // A group that can no longer be read is still filtered by its own Guid;
                    // otherwise the group and all its children are added, e.g. group A with
                    // children B and C gives A, B and C.
                    groups.AddRange(group == null ? new[] { SelectedGroupGuid } : (await group.GetGroupAndChildsAsync(system, token)).Select(q => q.Guid));
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var search = "";
                // This runs on a pool thread under StartLoadData, so the text box is read on the
                // UI thread; Invoke waits, so search is set before the next line.
                InvokeIfNeeded(() => search = txtsearch.Text.Trim());
                // The filter is created once with Status true and then reused, so a status chosen
                // through LBLST or the filter dialog survives later searches.
                filter ??= new ProductCompactFilter { Status = true };
                filter.SearchText = search;
                filter.Order = _orderBusiness;
                // An empty group list becomes null, the value the filter receives when there is no
                // group restriction.
                filter.GroupGuids = groups.Any() ? groups : null;
                filter.SearchLocation = SearchLocation;
                filter.ProductSearchOption = ProductSearchOption;
                filter.Sort = cashier?.Settings?.Products?.ProductSort ?? ProductSort.Default;
                var list = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, filter, token);
                await ShowProductsAsync(list, token);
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
        /// The products whose technical details (types 1 to 8) hold the search text, with the filter's state.
        /// </summary>
        private async Task LoadDataByTechnicalAsync(CancellationToken token)
        {
            try
            {
                // _techString is the default text; a non-empty search box replaces it, trimmed.
                var search = _techString;
                InvokeIfNeeded(() => { if (!string.IsNullOrEmpty(txtsearch.Text)) search = txtsearch.Text.Trim(); });
                // A set, so a product matching in several technical types is listed once.
                var guids = new HashSet<Guid>();
                // Each of the eight technical types is read separately, and any detail whose Name
                // contains the text adds its product; Contains is case-sensitive and ordinal. An
                // empty search matches every detail, so every product with at least one detail is
                // listed.
                for (short type = 1; type <= 8; type++)
                {
                    var details = await PrdTechnicalBusiness.GetAllAsync(ContextGuid, type, true, token);
                    foreach (var detail in details ?? Enumerable.Empty<PrdTechnicalBusiness>())
                        if (string.IsNullOrEmpty(search) || (detail.Name ?? "").Contains(search))
                            guids.Add(detail.ProductGuid);
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Only status and order go into this filter, so the chosen group, the search
                // location and the filter dialog's other criteria do not narrow this search.
                var all = await ProductCompactBusiness.GetAllAsync(ContextGuid, system,
                    new ProductCompactFilter { Status = filter?.Status ?? true, Order = _orderBusiness }, token);
                // Products with no matching detail are dropped; the grid keeps GetAllAsync's
                // order.
                await ShowProductsAsync(all?.Where(q => guids.Contains(q.Guid)), token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The products of the chosen type and lists go to the grid; the row kept before goes current again.</summary>
        private async Task ShowProductsAsync(IEnumerable<ProductCompactBusiness> list, CancellationToken token)
        {
            // A null list counts as empty, so the grid is cleared rather than left holding the
            // previous results.
            var products = list ?? Enumerable.Empty<ProductCompactBusiness>();
            // With lists ticked, a product stays when it is in at least one of them: the lists are
            // joined, not intersected.
            if (_selectedListGuid?.Any() == true)
            {
                var inLists = new HashSet<Guid>();
                foreach (var listGuid in _selectedListGuid)
                {
                    var selected = await PrdSelectedBusiness.GetAsync(ContextGuid, listGuid, token);
                    foreach (var det in selected?.DetList ?? Enumerable.Empty<PrdSelectedDetListBusiness>())
                        inLists.Add(det.GetPrdGuid());
                }
                products = products.Where(p => inLists.Contains(p.Guid));
            }
            if (_prdType == EnProductType.Product || _prdType == EnProductType.Service)
                products = products.Where(p => p.Type == _prdType);
            // Materialised once here, so the deferred Where filters do not run again each time the
            // list is read.
            _lstProducts = products.ToList();
            if (IsDisposed || token.IsCancellationRequested)
                return;
            var bind = ProductCompactForDisplay.CastList(_lstProducts);
            // BeginInvoke needs a window handle; WaitForHandleAsync also returns on dispose or
            // cancel, hence the check after it.
            await WaitForHandleAsync(token);
            if (IsDisposed || token.IsCancellationRequested)
                return;
            BeginInvoke(new Action(() =>
            {
                // Checked again on the UI thread, because a newer load may cancel this token
                // between posting and running.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                listForBind = bind;
                productCompactBusinessBindingSource.DataSource = listForBind;
                // The constructor's product wins only until SelectedGuid is set; after that, the
                // product the user was on is kept.
                var keep = _selectedGuid != Guid.Empty && SelectedGuid == Guid.Empty ? _selectedGuid : SelectedGuid;
                var index = _lstProducts.FindIndex(q => q.Guid == keep);
                // When the kept product is gone, the old row index is tried, e.g. _rowindex 4 with
                // 10 rows makes row 4 current; with 3 rows no row is set.
                if (index < 0 && _rowindex < DGrid.RowCount)
                    index = _rowindex;
                // Setting CurrentCell on a hidden column throws, so the name column must be
                // visible.
                if (index >= 0 && index < DGrid.RowCount && DGName.Visible)
                    DGrid.CurrentCell = DGrid[DGName.Index, index];
                new SummaryState { form = this, token = token }.UpdateSummary();
            }));
        }

        /// <summary>The group grid: the top groups of the chosen type, or the parent's groups after a back row.</summary>
        private Task LoadGroupsAsync(Guid parent, CancellationToken token) => loadgroup(token, parent);

        /// <summary>
        /// Uses the window token rather than the load token, so a newer product load does not stop
        /// the group binding.
        /// </summary>
        private void SetDataSource() => new GroupListState { form = this, token = _cts?.Token ?? default }.BindGroups();

        /// <summary>The chosen lists of products (PrdSelectedBusiness) as items of their menu; a ticked list narrows the grid to its products.</summary>
        private async Task LoadSelectedListAsync(CancellationToken token)
        {
            try
            {
                // Sorted by title for the menu; a null result gives an empty menu.
                var lists = (await PrdSelectedBusiness.GetAllAsync(ContextGuid, token: token))?.OrderBy(q => q.Title).ToList();
                await WaitForHandleAsync(token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    // Cleared first, so calling this again does not add duplicate items.
                    mnuSelectedList.DropDownItems.Clear();
                    foreach (var list in lists ?? new List<PrdSelectedBusiness>())
                    {
                        // Checked is set in the initializer, before CheckedChanged is hooked, so
                        // building the menu starts no reload; Tag carries the list's Guid for the
                        // handler.
                        var item = new ToolStripMenuItem(list.Title) { Tag = list.Guid, CheckOnClick = true, Checked = _selectedListGuid?.Contains(list.Guid) == true };
                        item.CheckedChanged += (s, e) =>
                        {
                            // The whole set is rebuilt from every item's tick, not patched from
                            // the changed one, so it matches the menu.
                            _selectedListGuid = mnuSelectedList.DropDownItems.OfType<ToolStripMenuItem>().Where(q => q.Checked).Select(q => (Guid)q.Tag).ToList();
                            StartLoadData();
                        };
                        mnuSelectedList.DropDownItems.Add(item);
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void StartLoadData()
        {
            // The current row is remembered before the list is replaced, as the fallback used by
            // ShowProductsAsync.
            _rowindex = DGrid.CurrentRow?.Index ?? 0;
            // Cancelling the previous source makes an older load drop its result; each new load
            // gets its own 60-second timeout.
            _tokenLoadData?.Cancel();
            _tokenLoadData = new CancellationTokenSource(60000);
            var token = _tokenLoadData.Token;
            // Task.Run moves the load to a pool thread and hands it to Waiter; the loaders reach
            // controls only through InvokeIfNeeded or BeginInvoke.
            new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this,
                Task.Run(() => _searchOnTechnicalInfo ? LoadDataByTechnicalAsync(token) : LoadDataAsync(token)));
        }

        /// <summary>The search places (cmbstring) and the searched fields (cmbfield: the technical details, then the options).</summary>
        private void LoadComoSearch()
        {
            cmbstring.Items.Clear();
            // The item order must match the SearchLocation values, because SelectedIndex is set
            // from (int)SearchLocation.
            foreach (SearchLocation location in new[] { SearchLocation.All, SearchLocation.Left, SearchLocation.Right, SearchLocation.Equal })
                cmbstring.Items.Add(Utilities.GetDisplay(location));
            cmbfield.Items.Clear();
            // Index 0 is the technical-detail search and the three options follow, so the code
            // takes an option's index as its numeric value plus one.
            cmbfield.Items.Add(Utilities.GetTranslate("مشخصات فنی"));
            foreach (ProductSearchOption option in new[] { ProductSearchOption.BothNameAndCode, ProductSearchOption.OnlyName, ProductSearchOption.OnlyCode })
                cmbfield.Items.Add(Utilities.GetDisplay(option));
            // The handlers are detached while the initial indexes are set, so this neither saves
            // settings nor starts a load; they are reattached afterwards.
            cmbstring.SelectedIndexChanged -= cmbstring_SelectedIndexChanged;
            cmbfield.SelectedIndexChanged -= cmbfield_SelectedIndexChanged;
            // An out-of-range location falls back to index 0.
            cmbstring.SelectedIndex = (int)SearchLocation < cmbstring.Items.Count ? (int)SearchLocation : 0;
            cmbfield.SelectedIndex = _searchOnTechnicalInfo || !string.IsNullOrEmpty(_techString) ? 0 : (int)ProductSearchOption + 1;
            cmbstring.SelectedIndexChanged += cmbstring_SelectedIndexChanged;
            cmbfield.SelectedIndexChanged += cmbfield_SelectedIndexChanged;
        }

        /// <summary>The search choices are kept in the cashier's settings for the next time.</summary>
        private async Task SaveSearchOptionAsync()
        {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            // Without a cashier or its product settings nothing is saved and nothing is shown.
            if (cashier?.Settings?.Products == null)
                return;
            cashier.Settings.Products.ProductSearchLocation = SearchLocation;
            cashier.Settings.Products.ProductSearchOption = ProductSearchOption;
            // A failed save is only logged as a warning; the choices still apply to this window.
            var res = await cashier.SaveAsync(false);
            if (res.HasError)
                Log.Warning(res.ErrorMessage);
        }

        /// <summary>
        /// This overload uses the window token, or none when _cts is null.
        /// </summary>
        private Task SetFilterUiAsync() => SetFilterUiAsync(_cts?.Token ?? default);

        /// <summary>The chips of the filter above the grid.</summary>
        private async Task SetFilterUiAsync(CancellationToken token)
        {
            await WaitForHandleAsync(token);
            if (IsDisposed || token.IsCancellationRequested)
                return;
            BeginInvoke(new Action(new FilterDisplayState { form = this, token = token }.ShowFilterDetails));
        }

        /// <summary>The summary of the current row (ShowProductInfoAsync), its tax and its depots.</summary>
        private async Task RefreshFormAsync(CancellationToken token)
        {
            // The three steps run in sequence, each awaited before the next starts.
            await ShowProductInfoAsync(token);
            await ShowTaxAsync(token);
            await ShowDepotsAsync(token);
        }

        /// <summary>After the current row changed: the row's product is the chosen one and its details are shown.</summary>
        private async Task RedrawUcAsync(int rowIndex, CancellationToken token)
        {
            var guid = Guid.Empty;
            // The grid is read on the UI thread; an index outside the grid or a row without a
            // product leaves Guid.Empty, which clears the tax and depot displays.
            InvokeIfNeeded(() =>
            {
                if (rowIndex >= 0 && rowIndex < DGrid.RowCount && DGrid.Rows[rowIndex].DataBoundItem is ProductCompactForDisplay row)
                    guid = row.Guid;
            });
            SelectedGuid = guid;
            await RefreshFormAsync(token);
            // The technical label is drawn last, after the summary, tax and depots.
            await ShowTechnicalAsync(guid, token);
        }

        /// <summary>The summary labels through SummaryState (the order's totals, the product's prices, group, unit and picture).</summary>
        private void ShowProductInfo(ProductCompactBusiness prdtemp, Image prdImage, decimal avg, decimal lastPrice, string gName, string v2)
            => new SummaryState { form = this, token = _redrawUcToken?.Token ?? default, prdtemp = prdtemp, prdImage = prdImage, avg = avg, lastPrice = lastPrice, gName = gName, v2 = v2 }.UpdateSummary();

        /// <summary>The amount of the product in its second unit, as Uvm works it out.</summary>
        private Task<string> GetVahed2Async(Guid guid) => Uvm(guid, _redrawUcToken?.Token ?? default);

        private async Task ShowTaxAsync(CancellationToken token)
        {
            var reset = new TaxResetState { form = this, token = token };
            // The labels are reset first, so a row without a product or an interrupted read shows
            // no tax left over from the previous row.
            InvokeIfNeeded(reset.ResetTaxLabels);
            if (SelectedGuid == Guid.Empty)
                return;
            var product = await ProductBusiness.GetAsync(ContextGuid, SelectedGuid, token);
            if (product == null || IsDisposed || token.IsCancellationRequested)
                return;
            var compact = await ProductCompactBusiness.GetAsync(ContextGuid, SelectedGuid, token, "");
            // Without a compact record the percent is 0.
            var taxPercent = compact == null ? 0m : await compact.GetTaxPercentAsync(token);
            var taxCode = await product.GetTaxCodeAsync(token);
            // "0.##" drops trailing zeros and keeps at most two decimals: 9m shows as "9" and 9.5m
            // as "9.5".
            var show = new TaxDisplayState { taxState = reset, taxPercent = taxPercent.ToString("0.##"), taxCode = taxCode, taxName = product.Name };
            InvokeIfNeeded(show.ShowTax);
        }

        private async Task ShowDepotsAsync(CancellationToken token)
        {
            // With no current product the result is null and is bound as an empty list, so the
            // depot grid clears instead of keeping the previous product's rows.
            var list = SelectedGuid == Guid.Empty ? null : await PrdAnbarRelationBusiness.GetAllAsync(ContextGuid, system, SelectedGuid, null, token);
            if (IsDisposed || token.IsCancellationRequested)
                return;
            InvokeIfNeeded(() => prdAnbarRelationBusinessBindingSource.DataSource = list?.ToList() ?? new List<PrdAnbarRelationBusiness>());
        }

        /// <summary>The technical details ticked under «نمایش مشخصات فنی» on a label over the current row.</summary>
        private async Task ShowTechnicalAsync(Guid guid, CancellationToken token)
        {
            // Menu items map to technical types by position: CM_T1 is type 1 and CM_T3 is type 3.
            // Only ticked items are kept.
            var checkedTypes = new[] { CM_T1, CM_T2, CM_T3, CM_T4, CM_T5, CM_T6, CM_T7, CM_T8 }
                .Select((item, index) => new { item, type = (short)(index + 1) }).Where(q => q.item.Checked).ToList();
            var text = new StringBuilder();
            if (guid != Guid.Empty && checkedTypes.Any())
            {
                var details = await PrdTechnicalBusiness.GetAllAsync(ContextGuid, guid, true, token);
                foreach (var type in checkedTypes)
                {
                    // If a product has two details of one type, the first is shown; empty values
                    // get no line.
                    var value = details?.FirstOrDefault(q => q.TechnicalType == type.type)?.Name;
                    if (!string.IsNullOrEmpty(value))
                        text.AppendLine(type.item.Text + ": " + value);
                }
            }
            if (IsDisposed || token.IsCancellationRequested)
                return;
            InvokeIfNeeded(() =>
            {
                // Trim removes the final line break that AppendLine adds.
                LBLTECK.Text = text.ToString().Trim();
                // With cutOverflow true the rectangle is empty when the current row is not
                // displayed, so the label stays hidden for a row scrolled out of view.
                var rect = DGrid.CurrentRow == null ? Rectangle.Empty : DGrid.GetRowDisplayRectangle(DGrid.CurrentRow.Index, true);
                LBLTECK.Visible = LBLTECK.Text.Length > 0 && rect != Rectangle.Empty;
                if (LBLTECK.Visible)
                {
                    // The label sits just below the current row, 20 pixels in from its left edge,
                    // and is brought to the front so the grid does not cover it.
                    LBLTECK.Location = new Point(rect.Left + 20, rect.Bottom);
                    LBLTECK.BringToFront();
                }
            });
        }

        private async Task WaitForHandleAsync(CancellationToken token)
        {
            // Polls every 100 ms and also stops on dispose or cancel, so callers must check both
            // before using the handle.
            while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                await Task.Delay(100);
        }

        private void InvokeIfNeeded(Action action)
        {
            // When the window is disposed the action is skipped, so variables it would set keep
            // their defaults, e.g. the search text stays empty.
            if (IsDisposed)
                return;
            // Invoke is synchronous: the caller waits until the UI thread has run the action, so
            // captured results can be read right after.
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        /// <summary>The Guids of the selected rows, or of the current row where none is selected.</summary>
        private List<Guid> GetSelectedGuidList()
        {
            var list = new List<Guid>();
            InvokeIfNeeded(() =>
            {
                // Selected rows come first; rows not bound to a product are skipped.
                list.AddRange(DGrid.SelectedRows.OfType<DataGridViewRow>().Select(q => q.DataBoundItem).OfType<ProductCompactForDisplay>().Select(q => q.Guid));
                // With no selected rows the current row is used, so single-product actions work
                // without a selection.
                if (!list.Any() && DGrid.CurrentRow?.DataBoundItem is ProductCompactForDisplay current)
                    list.Add(current.Guid);
            });
            // Distinct keeps each product once.
            return list.Distinct().ToList();
        }

        #endregion

        #region The window, the search box and the combo boxes

        private void FRMProducts_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Escape first clears a non-empty search; only Escape on an empty box
                        // closes the window with Cancel.
                        if (!string.IsNullOrEmpty(txtsearch.Text))
                            txtsearch.Text = "";
                        else
                        {
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        e.Handled = true;
                        break;
                    case Keys.F2:
                    case Keys.F3:
                    case Keys.F4:
                        // F2, F3 and F4 pick field indexes 1, 2 and 3 (e.g. F3 − F1 = 2); the
                        // technical index 0 is reached with F9 through CMTeck.
                        cmbfield.SelectedIndex = e.KeyCode - Keys.F1;
                        txtsearch.Focus();
                        e.Handled = true;
                        break;
                    case Keys.F5:
                        BTNBUY.PerformClick();
                        break;
                    case Keys.F6:
                        BTNSell.PerformClick();
                        break;
                    case Keys.F7:
                        BTNUpdate.PerformClick();
                        break;
                    case Keys.F9:
                        CMTeck.PerformClick();
                        break;
                    case Keys.Insert:
                        BTNInsert.PerformClick();
                        break;
                    // Delete acts on products only when the search box lacks focus, so it still
                    // deletes text there.
                    case Keys.Delete when !txtsearch.Focused:
                        BTNDelete.PerformClick();
                        break;
                    case Keys.P when e.Control:
                        BTNPrint.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FrmProductMain_GotFocus(object sender, EventArgs e) => txtsearch.Focus();

        private void FrmProductMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cancels the pending search, load and redraw work, so their token checks stop them
            // from touching the closed window.
            _searchToken?.Cancel();
            _tokenLoadData?.Cancel();
            _redrawUcToken?.Cancel();
        }

        private void GroupBox1_Enter(object sender, EventArgs e) => txtsearch.Focus();

        /// <summary>Typing narrows the list half a second after the last key.</summary>
        private async void txtsearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Each keystroke cancels the previous wait, and only the wait still uncancelled
                // after 500 ms loads; five quick letters give one load.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                // Task.Delay gets no token, so every wait runs its full time and the check
                // afterwards decides.
                await Task.Delay(500);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // A new search starts again at the first row.
                _rowindex = 0;
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtsearch_GotFocus(object sender, EventArgs e) => txtsearch.BackColor = Color.LightYellow;

        private void txtsearch_LostFocus(object sender, EventArgs e) => txtsearch.BackColor = Color.White;

        private void txtsearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Down and Enter are handled here; other keys type normally.
            if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Enter)
                return;
            // SuppressKeyPress also stops the KeyPress event for the handled key.
            e.Handled = e.SuppressKeyPress = true;
            // In select mode, Enter with exactly one listed product picks it at once; in every
            // other case focus moves to the grid.
            if (e.KeyCode == Keys.Enter && DGrid.RowCount == 1 && _selectMode)
                BTNSelect.PerformClick();
            else
                DGrid.Focus();
        }

        private void txtsearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows the Enter character so it is not handled as typed text.
            if (e.KeyChar == (char)Keys.Enter)
                e.Handled = true;
        }

        /// <summary>
        /// The list drops open on focus and closes on leave, so the choices are visible while
        /// moving by keyboard.
        /// </summary>
        private void cmbstring_GotFocus(object sender, EventArgs e) => cmbstring.DroppedDown = true;

        private void cmbstring_LostFocus(object sender, EventArgs e) => cmbstring.DroppedDown = false;

        private void cmbstring_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves from cmbstring to cmbfield, and from cmbfield to the search box.
            if (e.KeyCode == Keys.Enter)
                cmbfield.Focus();
        }

        private void cmbfield_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                txtsearch.Focus();
        }

        /// <summary>Index 0 searches the technical details; the others are the search options.</summary>
        private async void cmbfield_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 1 maps to option value 0 and index 3 to value 2; choosing technical search
                // leaves ProductSearchOption unchanged, and technical mode itself is not saved.
                _searchOnTechnicalInfo = cmbfield.SelectedIndex == 0;
                if (cmbfield.SelectedIndex > 0)
                    ProductSearchOption = (ProductSearchOption)(cmbfield.SelectedIndex - 1);
                // Only a change made while cmbfield has focus is saved to the cashier; changes
                // made by F2 to F4 from elsewhere apply to this window alone.
                if (cmbfield.Focused)
                    await SaveSearchOptionAsync();
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog gets the current filter, or a fresh one with Status true when none
                // exists yet.
                using (var frm = new frmProductFilter(ContextGuid, filter ?? new ProductCompactFilter { Status = true }, _prdType))
                {
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                // On OK the filter chips are redrawn without waiting, and the list reloads with
                // the filter.
                _ = SetFilterUiAsync();
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The state label swaps the listing between the active and the blocked products.</summary>
        private void LBLST_Click(object sender, EventArgs e)
        {
            filter ??= new ProductCompactFilter();
            // Flips the status: false becomes true and anything else becomes false, so true
            // switches the grid to blocked products.
            filter.Status = filter.Status == false;
            LBLST.Text = Utilities.GetTranslate(filter.Status == false ? "[مسدود]" : "[فعال]");
            _ = SetFilterUiAsync();
            StartLoadData();
        }

        private void ToolStripStatusLabel1_Click(object sender, EventArgs e)
        {
            // Index 1 is the search on both name and code.
            cmbfield.SelectedIndex = 1;
            txtsearch.Focus();
        }

        private void status_product_insert_Click(object sender, EventArgs e) => BTNInsert.PerformClick();

        private void statuse_product_edit_Click(object sender, EventArgs e) => BTNUpdate.PerformClick();

        private void statuse_product_delete_Click(object sender, EventArgs e) => BTNDelete.PerformClick();

        private void statuse_product_close_Click(object sender, EventArgs e) => Close();

        #endregion

        #region The products grid

        private void productCompactBusinessBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // SelectedGuid follows the binding's current item; an item that is not a product gives
            // Guid.Empty.
            SelectedGuid = (productCompactBusinessBindingSource.Current as ProductCompactForDisplay)?.Guid ?? Guid.Empty;
        }

        private void DGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click on an unselected row makes it the only selected and current row, so
            // the context menu acts on it; a right click inside an existing selection keeps that
            // selection.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && !DGrid.Rows[e.RowIndex].Selected)
            {
                DGrid.ClearSelection();
                // A click on the row header (column -1) moves to the name column.
                DGrid.CurrentCell = DGrid[e.ColumnIndex >= 0 ? e.ColumnIndex : DGName.Index, e.RowIndex];
            }
        }

        /// <summary>
        /// The technical label is placed over a row, so leaving the row, scrolling or turning the
        /// wheel hides it before it points at the wrong row.
        /// </summary>
        private void DGrid_RowLeave(object sender, DataGridViewCellEventArgs e) => LBLTECK.Hide();

        private void DGrid_Scroll(object sender, ScrollEventArgs e) => LBLTECK.Hide();

        private void DGrid_MouseWheel(object sender, MouseEventArgs e) => LBLTECK.Hide();

        /// <summary>
        /// After sorting, other products sit at the old indexes, so _lastRowIndex goes back to -1.
        /// </summary>
        private void DGrid_Sorted(object sender, EventArgs e) => _lastRowIndex = -1;

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            // In select mode or while an order is editable, a double click picks; otherwise it
            // opens the product for editing.
            if (_selectMode || EditableCurrentForm)
                BTNSelect.PerformClick();
            else
                BTNUpdate.PerformClick();
        }

        /// <summary>
        /// Blue selection while the grid has focus and grey without it, for both the product and
        /// group grids.
        /// </summary>
        private void DGrid_GotFocus(object sender, EventArgs e)
            => DGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 51, 153, 255);

        private void DGrid_LostFocus(object sender, EventArgs e)
            => DGrid.DefaultCellStyle.SelectionBackColor = Color.LightGray;

        private void DataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.Handled = true;
                    // Enter follows the same rule as a double click.
                    if (_selectMode || EditableCurrentForm)
                        BTNSelect.PerformClick();
                    else
                        BTNUpdate.PerformClick();
                    break;
                // Left moves to the group grid, and Right there comes back.
                case Keys.Left:
                    e.Handled = true;
                    DGGroup.Focus();
                    break;
                // Up on the first row returns to the search box.
                case Keys.Up when DGrid.CurrentRow?.Index == 0:
                    e.Handled = true;
                    txtsearch.Focus();
                    break;
            }
        }

        /// <summary>A letter or digit typed on the grid goes on in the search box.</summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace and Enter stay with the grid.
            if (char.IsControl(e.KeyChar))
                return;
            txtsearch.Focus();
            // The character is appended and the caret moved to the end, which starts the debounced
            // search; e.g. "a" typed with "pen" in the box gives "pena".
            txtsearch.Text += e.KeyChar;
            txtsearch.SelectionStart = txtsearch.Text.Length;
            e.Handled = true;
        }

        /// <summary>
        /// Picks the current product: in select mode the window closes with it; for an order, the product is added to
        /// the order with quantity one (or one more where it is in the order already).
        /// </summary>
        private async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a current product row nothing happens.
                if (DGrid.CurrentRow?.DataBoundItem is not ProductCompactForDisplay row)
                    return;
                SelectedGuid = row.Guid;
                // Products are added to the order only when the form is editable, an order exists
                // and select mode is off; the window then stays open for more products.
                if (EditableCurrentForm && _orderBusiness != null && !_selectMode)
                {
                    // Matched by product Guid, so a product already in the order gets one more
                    // unit, e.g. quantity 2 becomes 3.
                    var det = _orderBusiness.ListKala?.FirstOrDefault(q => q.ProductGuid == row.Guid);
                    if (det == null)
                    {
                        // A new line is made for the order; the product is set first, with the
                        // setting choosing whether the original price is added, then quantity 1,
                        // and then the line is added.
                        var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, _orderBusiness);
                        await det.SetProductGuidAsync(system, row.Guid, setting.Sells.AddOriginalPriceToOrder);
                        await det.SetQuantityAsync(system, 1m);
                        await _orderBusiness.AddDetAsync(det, system);
                    }
                    else
                        await det.SetQuantityAsync(system, det.Quantity + 1);
                    // Redraws the current row so its order columns show the change.
                    productCompactBusinessBindingSource.ResetCurrentItem();
                    new SummaryState { form = this, token = _cts.Token }.UpdateSummary();
                    return;
                }
                // Every selected row is returned, not only the current one, so a multi-row pick
                // yields several products.
                LstProductSelectedGuid = GetSelectedGuidList();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>A new product: the kind is chosen (frmProductDialog), then the product window opens.</summary>
        private async void BTNInsert_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BTNInsert.Enabled)
                    return;
                // Any result other than OK from the kind dialog stops here.
                using (var kind = new frmProductDialog(ContextGuid))
                {
                    this.CheckVisibility();
                    if (kind.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                // Passing no product asks the factory for a new-product window; a null window ends
                // without a message.
                var frm = await FRMproduct.GetFactoryAsync(ContextGuid, null, Access);
                if (frm == null)
                    return;
                this.CheckVisibility();
                // The list reloads only after OK.
                if (frm.ShowDialog(this) == DialogResult.OK)
                    StartLoadData();
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BTNUpdate.Enabled || SelectedItem == null)
                    return;
                // The full product is read again by Guid, so the edit window works on the stored
                // product rather than the grid's compact row.
                var product = await ProductBusiness.GetAsync(ContextGuid, SelectedItem.Guid);
                if (product == null)
                    return;
                var frm = await FRMproduct.GetFactoryAsync(ContextGuid, product, Access);
                if (frm == null)
                    return;
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                    StartLoadData();
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The selected products are blocked (listing the active ones) or made active again (listing the blocked
        /// ones); a product is never removed, so its documents keep it.
        /// </summary>
        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Selected rows, or the current row when none is selected.
                var guids = GetSelectedGuidList();
                if (!BTNDelete.Enabled || !guids.Any())
                    return;
                // The count goes into the question, e.g. three selected rows ask about 3 products.
                var question = _status ? "مایل به حذف " + guids.Count + " کالای انتخاب شده هستید؟" : "مایل به فعال کردن " + guids.Count + " کالای انتخاب شده هستید؟";
                // Button2 (No) is the default, so pressing Enter declines.
                if (MessageBox.Show(this, Utilities.GetTranslate(question), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                // The new status is the opposite of _status: while active products are listed, the
                // chosen ones become blocked.
                var res = await ProductBusiness.UpdateStatusAsync(ContextGuid, guids, !_status);
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                // The list reloads even after an error, so the grid shows what was actually saved.
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNPrint_Click(object sender, EventArgs e)
        {
            if (BTNPrint.Enabled)
                BtnCatalog_Click(sender, e);
        }

        private void ایجادکاتالوگمحصولاتToolStripMenuItem_Click(object sender, EventArgs e) => BtnCatalog_Click(sender, e);

        /// <summary>The cardex of the current product.</summary>
        private void LLCardex_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e) => ShowCardex(SelectedGuid, null);

        /// <summary>The cardex of the current product in the depot of the double-clicked row.</summary>
        private void DGDepot_DoubleClick(object sender, EventArgs e)
        {
            if (DGDepot.CurrentRow?.DataBoundItem is PrdAnbarRelationBusiness depot)
                ShowCardex(depot.PrdGuid, depot.AnbarGuid);
        }

        private void ShowCardex(Guid prdGuid, Guid? depotGuid)
        {
            try
            {
                // An empty Guid, such as when there is no current row, opens nothing.
                if (prdGuid == Guid.Empty)
                    return;
                // The filter spans UCDate's full date range and unit prices from
                // -99,999,999,999,999 to 99,999,999,999,999, so only product and depot narrow it;
                // the link passes no depot and the depot grid passes its row's depot.
                var kardex = new PacketParser.Filters.KardexFilter
                {
                    PrdGuid = prdGuid,
                    DepotGuid = depotGuid,
                    Date1 = UCDate.MinDate,
                    Date2 = UCDate.MaxDate,
                    UnitPrice1 = -99999999999999,
                    UnitPrice2 = 99999999999999
                };
                using (var frm = new FRMKalaMoshtarit(ContextGuid, kardex, Access))
                {
                    this.CheckVisibility();
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The product's picture at full size.</summary>
        private void PIC_Click(object sender, EventArgs e)
        {
            // Without a picture the click does nothing.
            if (PIC.Image == null)
                return;
            // A 640×640 window centred on this one, titled with the current product's name.
            using (var frm = new Form { Text = SelectedItem?.Name ?? "", StartPosition = FormStartPosition.CenterParent, Size = new Size(640, 640) })
            {
                // Shows the same Image object, zoomed to fit while keeping its proportions.
                frm.Controls.Add(new PictureBox { Dock = DockStyle.Fill, Image = PIC.Image, SizeMode = PictureBoxSizeMode.Zoom });
                frm.ShowDialog(this);
            }
        }

        #endregion

        #region The groups grid

        /// <summary>
        /// A group row the user moves to narrows the products to it (binding the groups chooses none); the back row
        /// goes up with Enter (DGGroup_KeyDown).
        /// </summary>
        private void ProductGroupBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Changes made while the group grid lacks focus, such as during rebinding, are
            // ignored, so loading groups does not reload the products.
            if (!DGGroup.Focused || ProductGroupBindingSource.Current is not PrdGroupBusiness group)
                return;
            SelectedGroupGuid = group.Guid;
            // Landing on the back row stores ReturnGuid, which LoadDataAsync treats as no group,
            // but starts no load.
            if (group.Guid != ReturnGuid)
                StartLoadData();
        }

        private void DGGroup_GotFocus(object sender, EventArgs e)
            => DGGroup.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 51, 153, 255);

        private void DGGroup_LostFocus(object sender, EventArgs e)
            => DGGroup.DefaultCellStyle.SelectionBackColor = Color.LightGray;

        /// <summary>Enter opens the sub-groups (or goes back on the back row); Right returns to the products.</summary>
        private async void DGGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Handled only when the current row is a group.
                    case Keys.Enter when ProductGroupBindingSource.Current is PrdGroupBusiness group:
                        e.Handled = true;
                        // A fresh 60-second token, separate from the product loads.
                        var token = new CancellationTokenSource(60000).Token;
                        if (group.Guid == ReturnGuid)
                        {
                            // Going back, the first real group in the list shows the current
                            // level: its parent is read, and that parent's parent's children are
                            // loaded. E.g. at B's children with B under A, a child's ParentGuid is
                            // B and B.ParentGuid is A, so A's children load; when B is top-level
                            // or only the back row is listed, Guid.Empty loads the top level.
                            var current = LstGroup?.FirstOrDefault(q => q.Guid != ReturnGuid);
                            var parent = current?.ParentGuid == null ? null : await PrdGroupBusiness.GetAsync(ContextGuid, current.ParentGuid.Value, token);
                            await LoadGroupsAsync(parent?.ParentGuid ?? Guid.Empty, token);
                        }
                        else
                            await LoadGroupsAsync(group.Guid, token);
                        break;
                    case Keys.Right:
                        e.Handled = true;
                        DGrid.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Typing in the group grid goes to the search box, as it does in the product grid.
        /// </summary>
        private void DGGroup_KeyPress(object sender, KeyPressEventArgs e) => DGrid_KeyPress(sender, e);

        #endregion

        #region The context menu of the products

        private void CMA_Opened(object sender, EventArgs e)
        {
            // The send and group actions need at least one selected or current product; log and
            // price history need SelectedGuid.
            var any = GetSelectedGuidList().Any();
            CMASend2Sell_1.Enabled = CMASend2SellQT.Enabled = CMASend2Buy.Enabled = CMGroup_Change.Enabled = CMAutoSell.Enabled = any;
            mnuProductLog.Enabled = mnuProductPriceUpdate.Enabled = SelectedGuid != Guid.Empty;
        }

        /// <summary>The selected products to a new sale invoice, one of each.</summary>
        private async void CMASend2Sell_1_Click(object sender, EventArgs e)
        {
            var res = await Send2FactorAsync(GetSelectedGuidList(), 1d);
            // Only errors are shown; success shows no message.
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res);
        }

        /// <summary>The selected products with stock to a new sale invoice, their whole stock each.</summary>
        private async void CMASend2Sell_Click(object sender, EventArgs e)
        {
            var res = await Send2SellAsync(GetSelectedGuidList(), 0d);
            // On success a confirmation message is shown.
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res);
            else
                this.ShowMessage(Utilities.GetTranslate("فاکتور فروش کالاهای انتخابی ثبت شد"));
        }

        /// <summary>The selected products below zero to a new buy invoice, which opens for the rest of its entry.</summary>
        private async void CMASend2Buy_Click(object sender, EventArgs e)
        {
            try
            {
                var res = await Send2BuyAsync(GetSelectedGuidList());
                // A missing invoice is handled like an error: the result is shown and no invoice
                // window opens.
                if (res.HasError || res.value == null)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                    return;
                }
                // The invoice window gets the current cashier, read again here, and the new
                // invoice.
                var frm = new factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, res.value, Access, false);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The ticked technical detail is shown (or hidden) over the current row.</summary>
        private async void ShowTechnicalItem(object sender)
        {
            try
            {
                // The tick is flipped here, then the label is redrawn for the current product with
                // the window token.
                if (sender is ToolStripMenuItem item)
                    item.Checked = !item.Checked;
                await ShowTechnicalAsync(SelectedGuid, _cts.Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CM_T1_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T2_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T3_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T4_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T5_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T6_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T7_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);
        private void CM_T8_Click(object sender, EventArgs e) => ShowTechnicalItem(sender);

        /// <summary>The history of the current product (its log).</summary>
        private void mnuProductLog_Click(object sender, EventArgs e)
        {
            if (SelectedGuid == Guid.Empty)
                return;
            using (var frm = new CashierLog.FRMLogMain(ContextGuid, SelectedGuid, EnLog.ProductLog, Access))
            {
                this.CheckVisibility();
                frm.ShowDialog(this);
            }
        }

        /// <summary>The recorded prices of the current product over time.</summary>
        private async void mnuProductPriceUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedGuid == Guid.Empty)
                    return;
                var list = await ProductPriceUpdateBusiness.GetAllAsync(ContextGuid, SelectedGuid);
                var grid = AccountingUi.UC.ListFormParts.NewGrid();
                using (var frm = new Form())
                {
                    AccountingUi.UC.ListFormParts.SetLook(frm, "نوسانات قیمت کالا" + " - " + (SelectedItem?.Name ?? ""), 520, 420);
                    frm.Controls.Add(grid);
                    // Rows are sorted newest first by DateM, the anonymous type's property names
                    // become the column headers, and prices use N0, e.g. 1250000 shows as
                    // 1,250,000 with the current culture's separator.
                    grid.DataSource = (list ?? Enumerable.Empty<PacketParser.BusinessLayer.Models.ProductPriceUpdateModel>())
                        .OrderByDescending(q => q.DateM)
                        .Select(q => new { تاریخ = q.DateSh, قیمت = q.RegularPrice.ToString("N0") }).ToList();
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region The data menu

        /// <summary>The listed products to a comma-separated file, which Excel opens.</summary>
        private void CMExelKhoroj_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMExelKhoroj.Enabled)
                    return;
                // The file name defaults to the window title plus .csv.
                using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = Text + ".csv" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Only visible columns other than picture columns, in the order the user sees
                    // them.
                    var columns = DGrid.Columns.OfType<DataGridViewColumn>().Where(q => q.Visible && !(q is DataGridViewImageColumn)).OrderBy(q => q.DisplayIndex).ToList();
                    var text = new StringBuilder();
                    text.AppendLine(string.Join(",", columns.Select(q => Csv(q.HeaderText))));
                    foreach (DataGridViewRow row in DGrid.Rows)
                        text.AppendLine(string.Join(",", columns.Select(q => Csv(row.Cells[q.Index].FormattedValue?.ToString()))));
                    // UTF8Encoding(true) writes a byte-order mark, which lets Excel read the
                    // Persian text as UTF-8.
                    File.WriteAllText(dialog.FileName, text.ToString(), new UTF8Encoding(true));
                }
                this.ShowMessage(Utilities.GetTranslate("خروجی با موفقیت ایجاد شد"));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Every field is quoted and inner quotes are doubled, e.g. 5" pipe becomes "5"" pipe";
        /// null becomes "".
        /// </summary>
        private static string Csv(string value) => "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";

        private void CMExcel_Add_Click(object sender, EventArgs e) => mnuEditExcel_Click(sender, e);

        /// <summary>The products without a code get the next free codes.</summary>
        private async void CMCode_Recod_NoCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMCode_Recod_NoCode.Enabled)
                    return;
                var res = await ProductBusiness.ReNewEmptyCodesAsync(ContextGuid);
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage(Utilities.GetTranslate("کالاهای فاقد کد کد گذاری شدند"));
                // The list reloads even after an error.
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The tax and duty percents of the selected products.</summary>
        private async void mnuChangeTaxPercent_Click(object sender, EventArgs e)
        {
            try
            {
                var guids = GetSelectedGuidList();
                // With nothing selected no dialog opens; values[0] is the tax percent and
                // values[1] the duty percent, in label order.
                var values = guids.Any() ? AskNumbers("ثبت درصد عوارض و مالیات", "درصد مالیات", "درصد عوارض") : null;
                if (values == null)
                    return;
                var res = await ProductBusiness.ChangeTaxPercentAsync(ContextGuid, guids, values[0], values[1]);
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The row discount percent of the selected products.</summary>
        private async void CMRowDiscount_Click(object sender, EventArgs e)
        {
            try
            {
                var guids = GetSelectedGuidList();
                // The dialog opens only when the menu item is enabled and something is selected.
                var values = CMRowDiscount.Enabled && guids.Any() ? AskNumbers("ثبت تخفیفات سطری کالاها", "درصد تخفیف") : null;
                if (values == null)
                    return;
                // Every selected product gets the same percent, e.g. 10 for three products gives
                // three (Guid, 10) pairs.
                var res = await ProductBusiness.UpdateDiscountPercentAsync(ContextGuid, guids.Select(q => Tuple.Create(q, values[0])).ToList());
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                StartLoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The sale prices worked out from the buy prices with a profit percent (FRMSellPrices on the buy prices).</summary>
        private void CMPrice_Auto_Click(object sender, EventArgs e) => ShowSellPrices(EnPriceLevelType.Buy);

        /// <summary>The current sale prices raised or lowered by a percent (FRMSellPrices on the sale prices).</summary>
        private void CMPrice_Increase_Click(object sender, EventArgs e) => ShowSellPrices(EnPriceLevelType.Sell);

        /// <summary>The eight sale prices of the selected products (or of every listed one), seen and edited together.</summary>
        private void CMPrice_Auto__New_Click(object sender, EventArgs e)
        {
            var guids = GetSelectedGuidList();
            // With zero or one selected row, every listed product goes to the window instead, e.g.
            // one selected out of 40 listed opens all 40; when nothing has been listed yet, the
            // selection is kept.
            if (guids.Count <= 1)
                guids = _lstProducts?.Select(q => q.Guid).ToList() ?? guids;
            using (var frm = new SellPrice.FRMProductSellPrices(ContextGuid, guids))
            {
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                    StartLoadData();
            }
        }

        /// <summary>
        /// Buy works sale prices out from buy prices, and Sell adjusts the current sale prices; the
        /// list reloads after OK.
        /// </summary>
        private void ShowSellPrices(EnPriceLevelType type)
        {
            using (var frm = new SellPrice.FRMSellPrices(ContextGuid, type))
            {
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                    StartLoadData();
            }
        }

        /// <summary>The sale prices of the products priced in a currency, by the currency's rate (the currency picked in frmListDecimal).</summary>
        private void تغییردستهایقیمتفروشبراساسنرخارزToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var frm = new UC.frmListDecimal(ContextGuid))
            {
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                    StartLoadData();
            }
        }

        /// <summary>A small dialog asking one number (0 to 100) per title; null when cancelled.</summary>
        private decimal[] AskNumbers(string title, params string[] labels)
        {
            using (var frm = new Form())
            {
                // The height grows by 32 pixels per label, so two labels give 124.
                AccountingUi.UC.ListFormParts.SetDialogLook(frm, title, 320, 60 + labels.Length * 32, clientArea: true);
                // Two columns, so each label and its box share a row and the OK button starts the
                // next row.
                var panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
                var boxes = labels.Select(l =>
                {
                    // Values run from NumericUpDown's default minimum of 0 up to 100, with two
                    // decimals.
                    var box = new NumericUpDown { Maximum = 100, DecimalPlaces = 2, Dock = DockStyle.Fill };
                    panel.Controls.Add(new Label { AutoSize = true, Text = Utilities.GetTranslate(l) });
                    panel.Controls.Add(box);
                    return box;
                }).ToList();
                var ok = AccountingUi.UC.ListFormParts.NewButton("تایید");
                ok.DialogResult = DialogResult.OK;
                panel.Controls.Add(ok);
                // AcceptButton lets Enter confirm; closing the window instead gives Cancel and so
                // null.
                frm.AcceptButton = ok;
                frm.Controls.Add(panel);
                return frm.ShowDialog(this) == DialogResult.OK ? boxes.Select(q => q.Value).ToArray() : null;
            }
        }

        /// <summary>F9: the search runs on the technical details.</summary>
        private void CMTeck_Click(object sender, EventArgs e)
        {
            // Index 0 switches to technical-detail search through cmbfield_SelectedIndexChanged.
            cmbfield.SelectedIndex = 0;
            txtsearch.Focus();
        }

        #endregion
    }
}
