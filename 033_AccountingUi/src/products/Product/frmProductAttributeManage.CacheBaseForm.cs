/*
 * Manages the variations of one master product in a grid. The constructor starts three background
 * tasks without awaiting them: one loads the master's active attribute products, one sets up the
 * variation selector, and one applies the user's access. Loading fills _listData, and SearchAsync
 * then filters it by the search-box terms and binds the sorted result to ProductBindingSource on
 * the UI thread. Changing the current row starts LoadImageAsync for that row's picture. Each new
 * search, load or image run replaces its CancellationTokenSource field and cancels the previous
 * one. Edits from the product editor are collected per product Guid and passed to the master's
 * save on OK, while closing without OK maps a load-time clone back onto MasterProduct.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Assistance;
using AccountingUi.Products.Variation.UserControls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Mapping.BusinessMappers;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Main;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product
{
    public partial class frmProductAttributeManage : CacheBaseForm
    {

        #region FIELD

        /// <summary>
        /// Active attribute products of MasterProduct (Status true). Each LoadProductsAsync run
        /// rebuilds it, and SearchAsync uses it as the unfiltered source.
        /// </summary>
        List<ProductBusiness> _listData;

        /// <summary>
        /// Last filtered sequence bound to the grid. It is a lazy LINQ chain over a _listData
        /// snapshot and is assigned only inside the UI-thread callback.
        /// </summary>
        IEnumerable<ProductBusiness> _filteredList;

        /// <summary>
        /// Clone of MasterProduct taken in the Load handler. Dispose maps it back onto
        /// MasterProduct when the dialog did not end with OK, which discards in-memory edits.
        /// </summary>
        ProductBusiness _originalDataForMapping;

        /// <summary>
        /// Per-product-Guid lists returned by the product editor in UpdateAsync, where a later edit
        /// for the same Guid replaces the earlier list. The technical, anbar-relation and file
        /// dictionaries are handed to the master's SaveAsync in btnOk_OnClick.
        /// </summary>
        Dictionary<Guid, List<PrdTechnicalBusiness>> _technicalList;
        /// <summary>
        /// btnOk_OnClick also adds default entries here, one per depot, for each attribute product
        /// that has no entry yet.
        /// </summary>
        Dictionary<Guid, List<PrdAnbarRelationBusiness>> _anbarRelationList;
        Dictionary<Guid, List<FileInfoBusiness>> _fileInfoList;
        Dictionary<Guid, List<BarcodeBusiness>> _barcodeList;

        /// <summary>
        /// Set on the first Dispose call. Repeated calls then return early, and background tasks
        /// see IsDisposed before the base form finishes disposing.
        /// </summary>
        private bool _isDisposed;

        private bool _modified;

        /// <summary>
        /// Cancels the running SearchAsync. Each search-box change and each LoadProductsAsync run
        /// replaces it with a new source that has a 60000 ms timeout.
        /// </summary>
        private CancellationTokenSource _searchToken;

        /// <summary>
        /// Cancels the running LoadProductsAsync. It is replaced by every reload, whether from
        /// LoadDataAsync, UpdateAsync, the delete click or btnSelect_OnClick.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        /// <summary>
        /// Cancels the pending picture load and is replaced on every change of the current row.
        /// </summary>
        private CancellationTokenSource _loadImageToken;

        #endregion

        #region INDEXERS

        /// <summary>
        /// Hides Form.IsDisposed so background tasks stop as soon as Dispose has started, not only
        /// after base disposal has run.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Product whose variations are edited. Its ProductAttributes collection is the source of
        /// every row in the grid.
        /// </summary>
        public ProductBusiness MasterProduct { get; private set; }

        /// <summary>
        /// Item current in ProductBindingSource, set by ProductBindingSource_CurrentChanged. It is
        /// null when the bound list is empty.
        /// </summary>
        public ProductBusiness CurrentVariation { get; private set; }

        /// <summary>
        /// Raw search-box text. It is set before each search starts and is split into terms when
        /// SearchAsync runs.
        /// </summary>
        public string SearchString { get; private set; }

        /// <summary>
        /// Flags unsaved changes and mirrors them in the window title as a trailing asterisk.
        /// Setters run on background continuations too, so the title update goes through Invoke.
        /// </summary>
        private bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
                if (IsDisposed) return;
                // Invoke blocks the caller until the UI thread has run the update. Stripping the
                // asterisk first keeps at most one: for example, "X*" set to true becomes "X" and
                // then "X*" again.
                Invoke(new Action(() =>
                {
                    Text = Text.Replace("*", "");
                    if (value) Text += "*";
                }));
            }
        }

        #endregion

        /// <summary>
        /// Menu access passed on to the product editor and product list forms opened from this
        /// form.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        #region SYSTEM_METHOD

        /// <summary>
        /// Starts the selector, load and access tasks without awaiting them, so they may finish in
        /// any order and before the window handle exists. SearchAsync, LoadImageAsync and
        /// SetAccessAsync poll IsHandleCreated before touching controls.
        /// </summary>
        public frmProductAttributeManage(string contextGuid, ProductBusiness cls, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                DGrid.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font);

                this.MasterProduct = cls;
                Access = _menu;
                DGrid.Focus();
                Task.Run(() => ucVariationMaster1.InitAsync(contextGuid, MasterProduct));
                // An update request from the master control opens the editor for MasterProduct
                // itself through UpdateAsync.
                ucVariationMaster1.OnUpdateRequested += UcVariationMaster1_OnUpdateRequested;
                Task.Run(LoadDataAsync);
                Task.Run(() => SetAccessAsync());

            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// UpdateAsync logs its own exceptions, so this async void handler only awaits it.
        /// </summary>
        private async void UcVariationMaster1_OnUpdateRequested(object sender, EventArgs e)
        {
            await UpdateAsync(MasterProduct);
        }

        /// <summary>
        /// Runs once. It reverts MasterProduct from the load-time clone unless DialogResult is OK,
        /// cancels and releases the three token sources, detaches the master-control handler and
        /// then calls base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                if (DialogResult != DialogResult.OK)
                {
                    try
                    {
                        // Started without awaiting, so Dispose does not wait for the revert to
                        // finish.
                        _ = ProductMapper.Instance.MapAsync(ContextGuid, _originalDataForMapping, MasterProduct);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }
                // Cancel comes before Dispose so tasks holding this token see cancellation at
                // their next check. Nulling the field turns later ?. calls into no-ops.
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _loadImageToken?.Cancel();
                _loadImageToken?.Dispose();
                _loadImageToken = null;

                if (ucVariationMaster1 != null) ucVariationMaster1.OnUpdateRequested -= UcVariationMaster1_OnUpdateRequested;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region LOAD_METHOD_ASYNC

        /// <summary>
        /// Refreshes the variation-value selector with the master's attribute Guids, which stay
        /// null when there is no master. It then restarts the product load with a fresh 60-second
        /// token, cancelling any load already running.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                List<Guid> attributes = null;
                if (MasterProduct != null)
                    attributes = await MasterProduct.GetAttributeGuidListAsync();

                ucVariationValue1.SetContextGuid(ContextGuid, attributes);
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // Not awaited, so LoadDataAsync returns as soon as the load is queued.
                Task.Run(() => LoadProductsAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        
        /// <summary>
        /// Runs synchronously and returns Task.CompletedTask on every path, including after a
        /// logged exception. It rebuilds _listData and then starts a search whose token is linked
        /// to both the load token and a new search token.
        /// </summary>
        private Task LoadProductsAsync(CancellationToken token)
        {
            try
            {
                // A new list is assigned rather than clearing the old one, so a search still
                // enumerating the previous list keeps its own snapshot.
                _listData = new List<ProductBusiness>();

                // Example: three attributes with Status true, false and true give two rows, and a
                // null ProductAttributes gives an empty list.
                if (MasterProduct.ProductAttributes?.Any(q => q.Status) == true)
                {
                    _listData.AddRange(MasterProduct.ProductAttributes.Where(q => q.Status));
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return Task.CompletedTask;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                // The linked token cancels when either source does, so a newer load or a newer
                // keystroke stops this search.
                var newToken = CancellationTokenSource.CreateLinkedTokenSource(token, _searchToken.Token);
                _ = Task.Run(() => SearchAsync(newToken.Token));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return Task.CompletedTask;
        }
        #endregion

        #region CHECK_ASYNC
        /// <summary>
        /// Filters by each term of SearchString. Every term narrows the previous result, so terms
        /// combine with AND, and a row matches a term when Name, IdProduct, Amount or Sell1 matches
        /// it through StringComparisons, ignoring case. Example: with terms "red" and "10", a row
        /// needs "red" in some field and "10" in some field.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Captures the current list reference. A later LoadProductsAsync replaces the
                // field but not this local.
                IEnumerable<ProductBusiness> filteredList = _listData;

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                var conditions = SearchString.SplitString();
                // When SplitString yields null or no terms, the whole list is bound unfiltered.
                if (conditions?.Count > 0)
                {
                    foreach (var item in conditions)
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        // Empty terms are skipped, so they neither narrow nor widen the result.
                        if (string.IsNullOrEmpty(item)) continue;
                        filteredList = filteredList?.Where(x =>
                            x.Name.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                            x.IdProduct.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                            x.Amount.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                            x.Sell1.StringComparisons(item, StringComparison.OrdinalIgnoreCase));
                    }
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // BeginInvoke needs a window handle, and the constructor can start this before the
                // form is shown, so this loop polls every 100 ms.
                while (!IsHandleCreated)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    await Task.Delay(100);
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // BeginInvoke queues the binding and returns at once. The token is checked again
                // inside because a newer search may have started while the callback waited.
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        _filteredList = filteredList;
                        // The lazy filter and the OrderBy on Code are enumerated here on the UI
                        // thread, and the token is also passed to ToSortableBindingList.
                        ProductBindingSource.DataSource = filteredList?.OrderBy(q => q.Code).ToSortableBindingList(token);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Opens the product editor for prd, or for CurrentVariation when prd is null, with the
        /// grid disabled as a re-entry guard. On OK it merges the editor's per-product dictionaries
        /// and checks whether an edited master has stopped being of Variation kind. It then reloads
        /// the list whatever the editor returned, unless the form has closed itself.
        /// </summary>
        private async Task UpdateAsync(ProductBusiness prd = null)
        {
            try
            {
                // A second call while the editor from the first call is open, for example Enter
                // pressed twice, returns here.
                if (!DGrid.Enabled) return;
                DGrid.Enabled = false;
                FRMproduct frm = null;
                if (prd == null)
                {
                    frm = await FRMproduct.GetFactoryAsync(ContextGuid, CurrentVariation, Access);
                }
                else
                {
                    frm = await FRMproduct.GetFactoryAsync(ContextGuid, prd, Access);
                }
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // Created lazily on the first accepted edit, so these dictionaries stay null
                    // if no edit is ever accepted.
                    if (_technicalList == null) _technicalList = new Dictionary<Guid, List<PrdTechnicalBusiness>>();
                    if (_anbarRelationList == null) _anbarRelationList = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>();
                    if (_fileInfoList == null) _fileInfoList = new Dictionary<Guid, List<FileInfoBusiness>>();
                    if (_barcodeList == null) _barcodeList = new Dictionary<Guid, List<BarcodeBusiness>>();
                    if (frm.TechnicalDictionary?.Any() == true)
                        foreach (var item in frm.TechnicalDictionary)
                        {
                            // Remove and then Add replaces an earlier entry for the same Guid,
                            // where Add alone would throw on a duplicate key. Editing a variation
                            // twice keeps only the second edit's list.
                            _technicalList.Remove(item.Key);
                            _technicalList.Add(item.Key, item.Value);
                        }

                    if (frm.AnbarRelationDictionary?.Any() == true)
                        foreach (var item in frm.AnbarRelationDictionary)
                        {
                            _anbarRelationList.Remove(item.Key);
                            _anbarRelationList.Add(item.Key, item.Value);
                        }

                    if (frm.FileInfoDictionary?.Any() == true)
                        foreach (var item in frm.FileInfoDictionary)
                        {
                            _fileInfoList.Remove(item.Key);
                            _fileInfoList.Add(item.Key, item.Value);
                        }

                    if (frm.BarcodeDictionary?.Any() == true)
                        foreach (var item in frm.BarcodeDictionary)
                        {
                            _barcodeList.Remove(item.Key);
                            _barcodeList.Add(item.Key, item.Value);
                        }

                    // A current row whose MasterGuid is null or empty is reread from the store. If
                    // its Kind is no longer Variation, the form closes with OK and no reload
                    // follows.
                    if (CurrentVariation != null && (CurrentVariation?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        var variation = await ProductBusiness.GetAsync(ContextGuid, CurrentVariation.Guid);
                        if (variation.Kind != EnProductKind.Variation)
                        {
                            // Modified is cleared before Close so the FormClosing handler skips
                            // its save prompt.
                            Modified = false;
                            frm.Close();
                            DialogResult = DialogResult.OK;
                            Close();
                            return;
                        }
                    }
                    // Same check for a product passed in explicitly, as the master-control path
                    // does. While it is still of Variation kind, the selector and the master
                    // control are refreshed from its attribute Guids.
                    if (prd != null)
                    {
                        if ((prd?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            var variation = await ProductBusiness.GetAsync(ContextGuid, prd.Guid);
                            if (variation.Kind != EnProductKind.Variation)
                            {
                                Modified = false;
                                frm.Close();
                                DialogResult = DialogResult.OK;
                                Close();
                                return;
                            }
                            var ls = await prd.GetAttributeGuidListAsync();
                            ucVariationValue1.SetContextGuid(ContextGuid, ls);
                            // Not awaited, so the master control refreshes in the background.
                            _ = Task.Run(() => ucVariationMaster1.InitAsync(ContextGuid, prd));
                        }
                    }

                    // Reached for each accepted edit that did not close the form.
                    Modified = true;
                }
                // The editor is closed whether or not it returned OK.
                frm.Close();

                // The reload runs after every editor result, so the grid is rebuilt from
                // MasterProduct.ProductAttributes after each edit attempt.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadProductsAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            finally
            {
                // Re-enables the grid on every path, including the early returns that close the
                // form.
                DGrid.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the default picture of CurrentVariation and shows it in PIC on the UI thread. The
        /// initial 100 ms delay lets quick row changes cancel earlier requests before any loading
        /// starts.
        /// </summary>
        private async Task LoadImageAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested || CurrentVariation == null) return;
                // CurrentVariation is read after the delay, so the picture belongs to the row
                // current at that moment.
                Image image = await Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(await ProductCompactBusiness.GetAsync(ContextGuid, CurrentVariation.Guid, system), token);
                if (token.IsCancellationRequested || IsDisposed) return;
                while (!IsHandleCreated)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    await Task.Delay(100);
                }
                if (token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        // When pictures are disabled in settings (PIC hidden) or no row is
                        // current, the box is cleared instead.
                        if (PIC.Visible && CurrentVariation != null)
                        {
                            // Stops any load the picture box itself may be running before its
                            // image is replaced.
                            PIC.CancelAsync();
                            if (IsDisposed || token.IsCancellationRequested) return;
                            PIC.Image = null;
                            try
                            {
                                if (IsDisposed || token.IsCancellationRequested) return;
                                PIC.Image = image;
                            }
                            catch
                            {
                                // Falls back to the box's error image if assigning the loaded
                                // image throws.
                                PIC.Image = PIC.ErrorImage;
                            }
                        }
                        else
                        {
                            PIC.Image = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // Any other failure is logged, while cancellation is swallowed by the preceding
                // catch without logging.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Enables btnAttribute only when the current cashier's user has the
        /// ProductVariation_ShowForm permission. A missing cashier or user throws
        /// ArgumentNullException, which the outer catch logs, leaving the button unchanged. The
        /// constructor passes the default token, so only IsDisposed stops this method early.
        /// </summary>
        private async Task SetAccessAsync(CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                if (cashier is null)
                    throw new ArgumentNullException(nameof(cashier));
                if (token.IsCancellationRequested || IsDisposed) return;
                var user = await cashier.GetUserAsync(token);
                if (user is null)
                    throw new ArgumentNullException(nameof(user));
                // Waits for the window handle before BeginInvoke, polling every 100 ms as
                // SearchAsync does.
                while (!IsHandleCreated)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    await Task.Delay(100);
                }
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                BeginInvoke((Action)(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    try
                    {
                        btnAttribute.Enabled = user.UserAccess.ProductVariation.ProductVariation_ShowForm;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region EVENTS
        /// <summary>
        /// Disposes right after closing. The _isDisposed guard makes any further Dispose call
        /// return at once.
        /// </summary>
        private void frmProductAttributeSelect_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Opens the attribute management form and, after it closes, reloads the selector with the
        /// master's attribute Guids. The product list itself is not reloaded here.
        /// </summary>
        private async void btnAttribute_OnClick(object sender, EventArgs e)
        {
            try
            {
                await new Products.Variation.frmProductAttributeMain(ContextGuid).ShowAsync(this);
                List<Guid> attributes = null;
                if (MasterProduct != null)
                    attributes = await MasterProduct.GetAttributeGuidListAsync();

                ucVariationValue1.SetContextGuid(ContextGuid, attributes);
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Generates attribute products on the master for the values checked in the selector, then
        /// marks the form modified and reruns LoadDataAsync so the new rows appear. An empty or
        /// null selection shows an error and changes nothing.
        /// </summary>
        private async void ucAddToList_OnClick(object sender, EventArgs e)
        {
            try
            {
                var items = ucVariationValue1.SelectedGuids;
                if (items == null || !items.Any())
                {
                    await this.ShowErrorAsync("هیچ تنوع کالایی برای افزودن انتخاب نشده است", "خطا");
                    return;
                }

                await MasterProduct.GenerateAttributesAsync(items);
                Modified = true;
                // Not awaited, because LoadDataAsync itself starts the product load.
                _ = Task.Run(LoadDataAsync);
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Each keystroke cancels the previous search and starts a new one with its own 60-second
        /// token, so earlier runs stop at their next token check.
        /// </summary>
        private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Set before the task starts, because SearchAsync reads SearchString when it runs.
                SearchString = ucSearchBox1.Text;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                _ = Task.Run(() => SearchAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Down or Keys.Return:
                        DGrid.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Typing a letter or digit in the grid moves focus to the search box and replaces its text
        /// with that character, which also fires a new search.
        /// </summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!e.KeyChar.IsStringOrNumber()) return;
                ucSearchBox1.Focus();
                ucSearchBox1.Text = e.KeyChar.ToString();
                // A large start index puts the caret after the typed character, so further typing
                // appends to it.
                ucSearchBox1.SelectionStart = 9999;
                ucSearchBox1.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Tracks the selected row in CurrentVariation and restarts the picture load for it. When
        /// the list is empty, Current is null and so is CurrentVariation.
        /// </summary>
        private void ProductBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentVariation = (ProductBusiness)ProductBindingSource.Current;
                _loadImageToken?.Cancel();
                _loadImageToken = new CancellationTokenSource(60000);
                var token = _loadImageToken.Token;
                _ = Task.Run(() => LoadImageAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// With unsaved changes, the prompt appears only when btnOk is enabled and the grid has
        /// rows. Yes cancels this close and triggers btnOk, which closes the form itself after a
        /// successful save. Cancel keeps the form open, and No lets it close, after which Dispose
        /// reverts MasterProduct because DialogResult is not OK.
        /// </summary>
        private void frmProductAttributeSelect_FormClosing(object sender, FormClosingEventArgs e)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // Without unsaved changes, search text is cleared and the save prompt is skipped.
                    if (!string.IsNullOrEmpty(ucSearchBox1.Text) && !Modified)
                    {
                        ucSearchBox1.Text = "";
                        return;
                    }

                    if (!Modified) return;
                    // A modified form with btnOk disabled or an empty grid closes without asking.
                    if (!btnOk.Enabled || DGrid.RowCount <= 0) return;

                    switch (MessageBox.Show("مایل به اعمال تغییرات هستید ؟", "هشدار", MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Yes:
                            e.Cancel = true;
                            btnOk.PerformClick();
                            break;
                        case DialogResult.Cancel:
                            e.Cancel = true;
                            break;
                        case DialogResult.No:
                            break;
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception);
                }
            }
        }

        /// <summary>
        /// A Cancel result makes Dispose revert MasterProduct from the load-time clone. A pending
        /// Modified flag still raises the save prompt in FormClosing.
        /// </summary>
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Validates the master, asks for confirmation on warnings or information, fills in missing
        /// anbar relations and then saves the master with the collected dictionaries. The finally
        /// block shows any error instead of closing. Otherwise it closes with OK, unless the user
        /// backed out of the warning dialog.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            bool close = true;
            Waiter waiter = null;
            // Re-entry from F5 or the save prompt during a save returns here, since btnOk is
            // disabled while saving.
            if (!btnOk.Enabled || !btnOk.Visible) return;
            try
            {
                waiter = new Waiter("درحال ذخیره کالا و تنوع های کالایی...", this);
                btnOk.Enabled = false;
                DGrid.Focus();
                result.AddReturnedValue(await MasterProduct.CheckValidationAsync(system));

                // A validation error returns with close still true, but HasError makes the finally
                // block show the errors rather than close.
                if (result.HasError) return;
                if (result.HasWarning || result.HasInformation)
                {
                    var frm = new FormCustom.FrmShowErrorMessage(ContextGuid, result, "هشدار", MessageBoxButtons.OKCancel, false, PacketParser.Assistance.MultiLingual.LanguageTypes.فارسی);
                    FormCustom.Utilities.CheckVisibility(this);
                    // Only Ignore continues the save. Any other answer clears close, so the form
                    // stays open with nothing saved.
                    if (frm.ShowDialog(this) != DialogResult.Ignore)
                    {
                        close = false;
                        return;
                    }
                }

                MasterProduct.ServerStatus = ServerStatusForClient.NewChange;
                if (_anbarRelationList == null) _anbarRelationList = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>();

                var allDepots = await DepotBusiness.GetAllAsync(ContextGuid, system);
                // Each attribute product without an entry gets one relation per depot, with Amount
                // and Min at zero. Example: with two depots and three attributes, one of which
                // already has an entry, the other two get two relations each. Nothing is added
                // when the depot list is null or empty.
                foreach (var prd in MasterProduct.ProductAttributes)
                {
                    if (!_anbarRelationList.TryGetValue(prd.Guid, out var value) && allDepots != null)
                    {
                        if (allDepots.Any())
                        {
                            var lst = new List<PrdAnbarRelationBusiness>();
                            foreach (var depot in allDepots)
                            {
                                lst.Add(new PrdAnbarRelationBusiness(ContextGuid)
                                {
                                    ContextGuid = ContextGuid,
                                    Amount = 0,
                                    AnbarGuid = depot.Guid,
                                    Min = 0,
                                    Modified = DateTime.Now,
                                    PrdGuid = prd.Guid
                                });
                            }
                            _anbarRelationList.Add(prd.Guid, lst);
                        }
                    }
                }

                // The technical and file dictionaries are still null here when no editor edit was
                // accepted.
                result.AddReturnedValue(await MasterProduct.SaveAsync(true, 0, CancellationToken.None, system, true, false, "", "", 60000, _technicalList, _anbarRelationList, 10, "", _fileInfoList));
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                result.AddReturnedValue(exception, "");
                // After a failed save the form stays marked modified, so closing it still prompts.
                Modified = true;
            }
            finally
            {
                waiter?.Dispose();
                btnOk.Enabled = true;

                if (result.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(result, "خطا در ثبت کالا");
                }
                else if (close)
                {
                    Modified = false;
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Left clicks on the delete-image column detach the current variation from the master, and
        /// clicks on the edit-image column open it through UpdateAsync. Right clicks, clicks with
        /// no current row and clicks while the grid is disabled are ignored.
        /// </summary>
        private async void DGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right) return;
                if (ProductBindingSource == null || ProductBindingSource.Current == null || DGrid?.CurrentRow == null) return;
                if (CurrentVariation == null || !DGrid.Enabled) return;
                if (DGrid?.CurrentCell.ColumnIndex == dgDeleteImage.Index)
                {
                    // Disabled for the whole delete flow, and the finally block re-enables it on
                    // every path.
                    DGrid.Enabled = false;
                    // A row with no MasterGuid is the master itself, which this form refuses to
                    // remove.
                    if ((CurrentVariation.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        await this.ShowErrorAsync("برای حذف کالای والد، لطفا از صفحه لیست کالاها اقدام نمایید", "خطا");
                        return;
                    }
                    // سین برای حذف تنوع 
                    if (MessageBox.Show("آیا برای خارج کردن از تنوع کالایی اطمینان دارید؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        // A variation missing from the database is removed from the master
                        // outright. A stored one is detached with RemoveFromAttributeAsync and
                        // then saved on its own.
                        var product = await ProductBusiness.GetFromDatabaseAsync(ContextGuid, CurrentVariation.Guid);
                        if (product == null)
                        {
                            await MasterProduct.RemoveAttributeAsync(CurrentVariation.Guid);
                        }
                        else
                        {
                            await MasterProduct.RemoveFromAttributeAsync(CurrentVariation.Guid);
                            ReturnedSaveFuncInfo info = await CurrentVariation.SaveAsync(true, 0, CancellationToken.None, system);
                            if (info.HasError)
                            {
                                await this.ShowInvokedReturnedSavedFuncInfoAsync(info, "پیغام سیستم");
                                return;
                            }

                            // When no variations remain, the user may turn the master into an
                            // Inventory product, and a successful save closes the form with OK.
                            if (MasterProduct?.ProductAttributes?.Any() != true &&
                                MessageBox.Show("با توجه به حذف کلیه تنوع ها، آیا مایلید کالای تنوع دار را به کالای ساده تبدیل نمایید؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                            {
                                MasterProduct.Kind = EnProductKind.Inventory;
                                info.AddReturnedValue(await MasterProduct.SaveAsync(true, 0, CancellationToken.None, system));
                                if (!info.HasError)
                                {
                                    DialogResult = DialogResult.OK;
                                    Close();
                                    return;
                                }
                                await this.ShowInvokedReturnedSavedFuncInfoAsync(info, "پیغام سیستم");
                            }
                        }
                        // Reached after a removal unless the form has closed or the variation's
                        // save has failed.
                        Modified = true;
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource(60000);
                        var token = _loadDataToken.Token;
                        Task.Run(() => LoadProductsAsync(token));
                    }
                }
                // After a delete click the current column is still the delete column, so this
                // branch does not run as well.
                if (DGrid?.CurrentCell.ColumnIndex == dgEditImage.Index)
                {
                    await UpdateAsync();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
            finally
            {
                DGrid.Enabled = true;
            }
        }

        /// <summary>
        /// Takes the clone of MasterProduct that Dispose later uses to revert unsaved changes. It
        /// also shows PIC only when the local product settings enable pictures.
        /// </summary>
        private async void frmProductAttributeSelect_Load(object sender, EventArgs e)
        {
            try
            {
                var clone = await ProductMapper.Instance.MapAsync(ContextGuid, MasterProduct, new ProductBusiness(ContextGuid));
                _originalDataForMapping = clone;

                var info = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                PIC.Visible = info.Products.PicEnable;
                DGrid.Focus();
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Opens the product list as a selector and adds each chosen product to the master by
        /// setting its MasterGuid. Products that cannot be found are skipped silently, and the
        /// finally block shows warnings and errors together once the loop ends.
        /// </summary>
        private async void btnSelect_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                var frm = new AccountingUi.Products.Product.FrmProductMain(ContextGuid, EnProductType.AllType, Access, isSelector: true);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    if (frm.LstProductSelectedGuid?.Any() == true)
                    {
                        var lst = frm.LstProductSelectedGuid;
                        foreach (var guid in lst)
                        {
                            var prd = await ProductBusiness.GetAsync(ContextGuid, guid);
                            if (prd == null) continue;
                            // Products whose Kind is Variation are not added, and the warning
                            // names each one.
                            if (prd.Kind == EnProductKind.Variation)
                            {
                                result.AddWarning("کالای " + prd.Name + " به عنوان کالای متنوع تعریف شده و امکان اضافه شدن به زیر مجموعه کالای جاری را ندارد", "");
                                continue;
                            }
                            prd.MasterGuid = MasterProduct.Guid;
                            await MasterProduct.AddAttributeAsync(prd);
                        }

                        Modified = true;
                        _loadDataToken?.Cancel();
                        _loadDataToken = new CancellationTokenSource(60000);
                        var token = _loadDataToken.Token;
                        Task.Run(() => LoadProductsAsync(token));
                        DGrid.Focus();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                result.AddReturnedValue(exception, "");
            }
            finally
            {
                if (result.HasError || result.HasWarning)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(result, "پیغام سیستم");
                }
            }
        }

        /// <summary>
        /// Enter opens the current row in the editor, the same as a click on the edit-image column.
        /// </summary>
        private async void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    await UpdateAsync();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// Shows the picture box's current image in a separate viewer form.
        /// </summary>
        private async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                await new Assistance.frmShowImage(ContextGuid, PIC.Image).ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// A Sell cell that is null or zero after any edit is set to zero in both the grid and
        /// CurrentVariation.Sell1, without setting Modified. Otherwise a Sell edit is parsed and
        /// rounded to three decimals; for example, 12.34567 becomes 12.346.
        /// </summary>
        private void DGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // End-of-edit events for a cell other than the current one are ignored.
                if (CurrentVariation == null || DGrid.CurrentCell.ColumnIndex != e.ColumnIndex ||
                    DGrid.CurrentCell.RowIndex != e.RowIndex)
                    return;

                if (DGrid[dgSell.Index, e.RowIndex].Value == null ||
                    (decimal)DGrid[dgSell.Index, e.RowIndex].Value == decimal.Zero)
                {
                    DGrid[dgSell.Index, e.RowIndex].Value = decimal.Zero;
                    CurrentVariation.Sell1 = decimal.Zero;
                    return;
                }
                else
                {
                    if (e.ColumnIndex == dgSell.Index)
                    {
                        var value = DGrid[dgSell.Index, e.RowIndex].Value.ToString().ParseToDecimal(decimal.Zero, 3);
                        DGrid[dgSell.Index, e.RowIndex].Value = Math.Round(value, 3);
                        CurrentVariation.Sell1 = Math.Round(value, 3);
                    }
                }
                Modified = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so these shortcuts reach the form before the focused
        /// control: Escape cancels, F5 saves and F7 edits the current row.
        /// </summary>
        private async void frmProductAttributeSelect_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                    case Keys.F7:
                        await UpdateAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion


    }
}
