/*
 * Lets the user review and edit the variation products attached to one master product, then save
 * them together with the master. The constructor and Load start background work. A snapshot of the
 * master is taken, and its active attributes are copied into _listData. That list is filtered by
 * the search text and bound to the grid, and the picture of the selected row is fetched. Each
 * background stage restarts through its own CancellationTokenSource, and results reach the UI
 * thread only once the window handle exists. Edits from child forms collect in per-product
 * dictionaries that btnOk passes to a single master save; closing without OK maps the snapshot
 * back onto the master.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Assistance;
using AccountingUi.Products.Variation;
using AccountingUi.Products.Variation.UserControls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Products.Product
{
    public class frmProductAttributeManage : AccountingBaseForm
    {
        /// <summary>
        /// Combines the control's own flag with _isDisposed, which Dispose sets first. Background
        /// tasks that poll this therefore stop as soon as disposal begins, not only after the base
        /// teardown finishes.
        /// </summary>
        public bool IsDisposed =>
            base.IsDisposed || _isDisposed;

        /// <summary>
        /// The product whose variations are managed. It is set once from the constructor argument
        /// and changed in memory by the add, select, edit and remove actions until btnOk saves it.
        /// </summary>
        public ProductBusiness MasterProduct
        {
            get;
            private set;
        } = null;

        /// <summary>
        /// The product under the binding source's current row, set by
        /// ProductBindingSource_CurrentChanged. It is null when nothing is selected, which makes
        /// the edit, delete, picture and price handlers return without acting.
        /// </summary>
        public ProductBusiness CurrentVariation
        {
            get;
            private set;
        } = null;

        private bool _isDisposed = false;

        private bool _modified = false;
        /// <summary>
        /// Latest text from the search box. SearchAsync reads it when it runs, not when it was
        /// scheduled, so even a search started earlier filters by the newest text.
        /// </summary>
        public string SearchString { get; private set; } = "";
        /// <summary>
        /// Setting this marks the caption: every "*" is stripped and one is appended when true, so
        /// repeated sets never stack asterisks. Invoke is synchronous, so a caller on a worker
        /// thread waits until the UI thread has updated the title. After disposal only the flag
        /// changes.
        /// </summary>
        private bool Modified
        {
            get => _modified;
            set
            {
                _modified = value;
                if (IsDisposed)
                {
                    return;
                }

                Invoke(new Action(() =>
                {
                    Text = Text.Replace("*", "");
                    if (value)
                    {
                        Text += "*";
                    }
                }));
            }
        }

        /// <summary>
        /// One source per background stage. Starting a stage cancels the previous source and
        /// creates a new one that also times out after 60000 ms, so only the newest run of each
        /// stage is meant to publish results.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _loadImageToken;

        /// <summary>
        /// Active attributes of the master, rebuilt on every product load; the filter in
        /// SearchAsync starts from this list.
        /// </summary>
        private List<ProductBusiness> _listData;
        /// <summary>
        /// The filtered sequence last bound to the grid, assigned on the UI thread together with
        /// the binding.
        /// </summary>
        private IEnumerable<ProductBusiness> _filteredList;
        /// <summary>
        /// Copy of the master taken in Load; Dispose maps it back onto MasterProduct when the
        /// dialog did not end with OK.
        /// </summary>
        private ProductBusiness _originalDataForMapping;

        /// <summary>
        /// Child data collected from product edit dialogs, keyed by product Guid. A later edit of
        /// the same product replaces its entry, and btnOk hands all five dictionaries to the master
        /// save. They stay null until UpdateAsync accepts an edit; btnOk creates the depot one
        /// itself when needed.
        /// </summary>
        private Dictionary<Guid, List<PrdTechnicalBusiness>> _technicalList;
        private Dictionary<Guid, List<PrdAnbarRelationBusiness>> _anbarRelationList;
        private Dictionary<Guid, List<EntityCache.Business.FileInfoBusiness>> _fileInfoList;
        private Dictionary<Guid, List<BarcodeBusiness>> _barcodeList;
        private Dictionary<Guid, List<Tuple<string, string, EnDataType>>> _metaDataList;

        private IContainer components;
        private UcButtons btnAttribute;
        private UcButtons ucAddToList;
        private UcVariationValue ucVariationValue1;
        private Panel panel1;
        private Panel panel2;
        private UcSearchBox ucSearchBox1;
        private DataGridView DGrid;
        private BindingSource ProductBindingSource;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        private UcGroupBox ucGroupBox2;
        internal PictureBox PIC;
        private UcButtons btnSelect;
        private UcVariationMaster ucVariationMaster1;
        private DataGridViewTextBoxColumn idProductDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn Amount;
        private DataGridViewTextBoxColumn dgSell;
        private DataGridViewImageColumn dgEditImage;
        private DataGridViewImageColumn dgDeleteImage;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;

        /// <summary>
        /// Menu access passed through to the product edit form and the product picker.
        /// </summary>
        public IMenuAccess Access
        {
            get;
            private set;
        } = null;

        /// <summary>
        /// Refreshes which attribute values the value picker offers, taken from the master when
        /// there is one, then restarts the product load. The constructor runs it on the thread
        /// pool, and ConfigureAwait(false) keeps the continuation off the UI thread as well. The
        /// load is started without awaiting, so this returns before the grid changes.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                List<Guid> possibleGuidList = null;
                if (MasterProduct != null)
                {
                    possibleGuidList = await MasterProduct.GetAttributeGuidListAsync().ConfigureAwait(false);
                }

                ucVariationValue1.SetContextGuid(ContextGuid, possibleGuidList);

                // The previous load is cancelled before its source is replaced, so an older load
                // still running stops publishing; the new source cancels itself after 60 seconds.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => LoadProductsAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Synchronous despite the Task signature: it rebuilds _listData, schedules the search and
        /// returns a completed task on every path.
        /// </summary>
        private Task LoadProductsAsync(CancellationToken token)
        {
            try
            {
                _listData = new List<ProductBusiness>();

                // Only attributes whose Status is true are listed; a null ProductAttributes leaves
                // the list empty.
                if (MasterProduct.ProductAttributes?.Any(q => q.Status) == true)
                {
                    _listData.AddRange(MasterProduct.ProductAttributes.Where(q => q.Status));
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return Task.CompletedTask;
                }

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                // The search is linked to both the load token and a fresh search token, so either
                // a newer load or a newer keystroke cancels it. For example, if the user types
                // while this search is pending, ucSearchBox1_OnTextChanged cancels the
                // _searchToken created here. This search then stops while the keystroke's own
                // search goes ahead.
                var sourceToken =
                    CancellationTokenSource.CreateLinkedTokenSource(token, _searchToken.Token);
                _ = Task.Run(() => SearchAsync(sourceToken.Token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Filters _listData by every term SplitString yields from SearchString. Terms combine with
        /// AND: each adds another Where, and a row passes a term when its Name, IdProduct or Amount
        /// text matches it through StringComparisons, ignoring case. With terms "red" and "12",
        /// only rows matching both are kept. The Where chain is lazy, so the matching actually runs
        /// on the UI thread when the ordered list is built.
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                IEnumerable<ProductBusiness> filteredList = _listData;
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // A null or empty term list skips filtering and binds the whole list.
                List<string> searchArray = SearchString.SplitString();
                if (searchArray?.Count > 0)
                {
                    foreach (var item in searchArray)
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }

                        if (!string.IsNullOrEmpty(item))
                        {
                            filteredList = filteredList?.Where(x =>
                                x.Name.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                                x.IdProduct.StringComparisons(item, StringComparison.OrdinalIgnoreCase) ||
                                x.Amount.ToString().StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                            );
                        }
                    }
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                // BeginInvoke needs a window handle, and the constructor starts this chain before
                // the form is shown. It therefore polls every 100 ms until the handle exists or
                // the work is cancelled.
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
                    // Checked again on the UI thread, because the token may be cancelled or the
                    // form disposed between queueing and running.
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

                        _filteredList = filteredList;
                        ProductBindingSource.DataSource = filteredList?.OrderBy(q => q.Code).ToSortableBindingList(token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the product edit form for prd, or for CurrentVariation when prd is null, and
        /// merges what it returns. The grid's Enabled flag doubles as a guard: a call made while
        /// another is running returns at once, and finally re-enables and focuses the grid. After
        /// an accepted edit the list is reloaded. If the edited master is no longer a variation
        /// product, this dialog closes with OK instead.
        /// </summary>
        private async Task UpdateAsync(ProductBusiness prd = null)
        {
            try
            {
                if (!DGrid.Enabled)
                {
                    return;
                }

                DGrid.Enabled = false;
                FRMproduct frm = null;
                if (prd == null)
                {
                    frm = await FRMproduct.GetFactoryAsync(ContextGuid, CurrentVariation, Access, "", MasterProduct);
                }
                else
                {
                    frm = await FRMproduct.GetFactoryAsync(ContextGuid, prd, Access, "", MasterProduct);
                }

                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    if (_technicalList == null)
                    {
                        _technicalList = new Dictionary<Guid, List<PrdTechnicalBusiness>>();
                    }

                    if (_anbarRelationList == null)
                    {
                        _anbarRelationList = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>();
                    }

                    if (_fileInfoList == null)
                    {
                        _fileInfoList = new Dictionary<Guid, List<EntityCache.Business.FileInfoBusiness>>();
                    }

                    if (_barcodeList == null)
                    {
                        _barcodeList = new Dictionary<Guid, List<BarcodeBusiness>>();
                    }

                    if (_metaDataList == null)
                    {
                        _metaDataList = new Dictionary<Guid, List<Tuple<string, string, EnDataType>>>();
                    }

                    // Each child dictionary entry replaces any earlier entry for the same product
                    // Guid, so only the latest edit of a product reaches the save in btnOk.
                    if (frm.TechnicalDictionary?.Any() == true)
                    {
                        foreach (var item in frm.TechnicalDictionary)
                        {
                            _technicalList.Remove(item.Key);

                            _technicalList.Add(item.Key, item.Value);
                        }
                    }

                    if (frm.AnbarRelationDictionary?.Any() == true)
                    {
                        foreach (var item in frm.AnbarRelationDictionary)
                        {
                            _anbarRelationList.Remove(item.Key);

                            _anbarRelationList.Add(item.Key, item.Value);
                        }
                    }

                    if (frm.FileInfoDictionary?.Any() == true)
                    {
                        foreach (var item in frm.FileInfoDictionary)
                        {
                            _fileInfoList.Remove(item.Key);

                            _fileInfoList.Add(item.Key, item.Value);
                        }
                    }

                    if (frm.BarcodeDictionary?.Any() == true)
                    {
                        foreach (var item in frm.BarcodeDictionary)
                        {
                            _barcodeList.Remove(item.Key);

                            _barcodeList.Add(item.Key, item.Value);
                        }
                    }

                    if (frm.ChildMetaDataDictionary?.Any() == true)
                    {
                        foreach (var item in frm.ChildMetaDataDictionary)
                        {
                            _metaDataList.TryGetValue(item.Key, out var cls);
                            if (cls != null)
                            {
                                _metaDataList.Remove(item.Key);
                            }

                            _metaDataList.Add(item.Key, item.Value);
                        }
                    }

                    // A product without a MasterGuid is the master itself, and it is re-read from
                    // storage after the edit. If its kind is no longer Variation, the dialog ends
                    // with OK, and Modified is cleared first so FormClosing does not prompt.
                    if (CurrentVariation != null && (CurrentVariation?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        if ((await ProductBusiness.GetAsync(ContextGuid, CurrentVariation.Guid)).Kind != EnProductKind.Variation)
                        {
                            Modified = false;
                            frm.Close();
                            DialogResult = DialogResult.OK;
                            Close();
                            return;
                        }
                    }

                    // The same check for an explicitly passed master. When it is still a variation
                    // product, the value picker and the master control are reloaded from its
                    // current attribute list.
                    if (prd != null && (prd?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        if ((await ProductBusiness.GetAsync(ContextGuid, prd.Guid)).Kind != EnProductKind.Variation)
                        {
                            Modified = false;
                            frm.Close();
                            DialogResult = DialogResult.OK;
                            Close();
                            return;
                        }

                        var possibleGuidList = await prd.GetAttributeGuidListAsync();
                        ucVariationValue1.SetContextGuid(ContextGuid, possibleGuidList);
                        _ = Task.Run(() => ucVariationMaster1.InitAsync(ContextGuid, prd));
                    }

                    Modified = true;
                }

                frm.Close();

                // Runs whether or not the edit was accepted, so the rows are rebuilt from the
                // master after every edit attempt.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => LoadProductsAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                DGrid.Enabled = true;
                DGrid.Focus();
            }
        }

        /// <summary>
        /// Raised by the master control; it edits the master product itself through the same path
        /// as a row edit.
        /// </summary>
        private async void UcVariationMaster1_OnUpdateRequested(object sender, EventArgs e)
        {
            await UpdateAsync(MasterProduct).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the default picture of CurrentVariation into PIC. The 100 ms delay debounces
        /// selection: each row change cancels the previous token, so when the user arrows quickly
        /// through rows, only a row held for at least 100 ms reaches the file load.
        /// OperationCanceledException is expected on that path and is swallowed without logging.
        /// </summary>
        private async Task LoadImageAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(100).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested || CurrentVariation == null)
                {
                    return;
                }

                // The compact product record is fetched by Guid and handed to the picture loader
                // together with the token.
                var img = await FileInfoCreator.LoadProductDefaultPictureAsync(
                    await ProductCompactBusiness.GetAsync(ContextGuid, CurrentVariation.Guid, system)
                        .ConfigureAwait(false), token).ConfigureAwait(false);
                while (!token.IsCancellationRequested && !IsDisposed && !IsHandleCreated)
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
                        // When the picture box is hidden by settings or nothing is selected, the
                        // image is only cleared.
                        if (PIC.Visible && CurrentVariation != null)
                        {
                            // Stops any load PIC itself started before the new image is assigned.
                            // An assignment that throws shows PIC.ErrorImage instead.
                            PIC.CancelAsync();
                            if (IsDisposed || token.IsCancellationRequested)
                            {
                                return;
                            }

                            PIC.Image = null;
                            try
                            {
                                if (IsDisposed || token.IsCancellationRequested)
                                {
                                    return;
                                }

                                PIC.Image = img;
                            }
                            catch
                            {
                                PIC.Image = PIC.ErrorImage;
                            }
                        }
                        else
                        {
                            PIC.Image = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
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
        /// Enables the attribute-management button according to the current user's
        /// product-variation permission. A missing cashier or user throws, and the outer catch logs
        /// it, leaving the button in its designer state. The constructor passes a default token,
        /// which never cancels, so only IsDisposed stops this early.
        /// </summary>
        private async Task SetAccessAsync(CancellationToken token)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                if (cashier == null)
                {
                    throw new ArgumentNullException(nameof(cashier));
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                var user = await cashier.GetUserAsync(token).ConfigureAwait(false);
                if (user == null)
                {
                    throw new ArgumentNullException(nameof(user));
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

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
                        btnAttribute.Enabled = user.UserAccess.ProductVariation.ProductVariation_ShowForm;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs once: _isDisposed is set first, so the call from FormClosed and any later call
        /// return immediately. Without an OK result, the snapshot from Load is mapped back onto
        /// MasterProduct in the same source-then-target order as that call, and the mapping is not
        /// awaited. The three tokens are then cancelled and disposed so pending stages stop, and
        /// the master control's event is unhooked before components are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                if (DialogResult != DialogResult.OK)
                {
                    try
                    {
                        _ = ProductMapper.Instance.MapAsync(ContextGuid, _originalDataForMapping, MasterProduct);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _loadImageToken?.Cancel();
                _loadImageToken?.Dispose();
                _loadImageToken = null;

                if (ucVariationMaster1 != null)
                {
                    ucVariationMaster1.OnUpdateRequested -= UcVariationMaster1_OnUpdateRequested;
                }

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Stores the master and menu access, then starts three fire-and-forget tasks: the master
        /// control's initialisation, the data load and the permission check. The update handler is
        /// attached right after InitAsync is queued. Exceptions inside the body are logged rather
        /// than thrown.
        /// </summary>
        public frmProductAttributeManage(string contextGuid, ProductBusiness cls, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                DGrid.Initialize(ApllicationSettings.APPSettings.Font);
                MasterProduct = cls;
                Access = _menu;
                DGrid.Focus();
                _ = Task.Run(() => ucVariationMaster1.InitAsync(contextGuid, MasterProduct));
                ucVariationMaster1.OnUpdateRequested += UcVariationMaster1_OnUpdateRequested;
                _ = Task.Run(LoadDataAsync);
                _ = Task.Run(() => SetAccessAsync(default));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes; the _isDisposed guard turns any later Dispose from
        /// the owner into a no-op.
        /// </summary>
        private void frmProductAttributeSelect_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// After the attribute manager closes, the values offered by the value picker are
        /// recomputed from the master, so the picker reflects whatever attributes now apply.
        /// </summary>
        private async void btnAttribute_OnClick(object sender, EventArgs e)
        {
            try
            {
                frmProductAttributeMain frm = new frmProductAttributeMain(ContextGuid);
                await frm.ShowAsync(this);
                List<Guid> possibleGuidList = null;
                if (MasterProduct != null)
                {
                    possibleGuidList = await MasterProduct.GetAttributeGuidListAsync();
                }

                ucVariationValue1.SetContextGuid(ContextGuid, possibleGuidList);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds variation products from the values selected in the picker; an empty selection
        /// shows an error and stops. Each generated product that fails variation validation opens
        /// the set-value dialog, one at a time, each awaited before the next. Modified is set as
        /// soon as generation returns, even when no products come back, and LoadDataAsync then
        /// refreshes both the picker and the grid.
        /// </summary>
        private async void ucAddToList_OnClick(object sender, EventArgs e)
        {
            try
            {
                var vals = ucVariationValue1.SelectedGuids;
                if (vals == null || !vals.Any())
                {
                    await this.ShowErrorAsync("هیچ تنوع کالایی برای افزودن انتخاب نشده است".Translate());
                    return;
                }

                var prds = await MasterProduct.GenerateAttributesAsync(vals);
                Modified = true;

                if (prds != null && prds.Any())
                {
                    foreach (var prd in prds)
                    {
                        if ((await prd.CheckVariationValidationAsync(system, MasterProduct))
                            .HasError)
                        {
                            await new frmProductAttributeSetValue(ContextGuid, prd, MasterProduct).ShowAsync(this);
                        }
                    }
                }

                _ = Task.Run(LoadDataAsync);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each keystroke cancels the running search and starts a new one, which reads SearchString
        /// when it runs. This search is not linked to a load token.
        /// </summary>
        private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                SearchString = ucSearchBox1.Text;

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
        /// Down or Return moves focus from the search box into the grid.
        /// </summary>
        private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
                {
                    DGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Typing a letter or digit in the grid starts a search with that character. Focus moves to
        /// the search box, its text is replaced by the character, and a large SelectionStart puts
        /// the caret after it.
        /// </summary>
        private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!e.KeyChar.IsStringOrNumber())
                {
                    return;
                }

                ucSearchBox1.Focus();
                ucSearchBox1.Text = e.KeyChar.ToString();
                ucSearchBox1.SelectionStart = 9999;
                ucSearchBox1.SelectionLength = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles clicks on the delete and edit image columns of the current row. Right clicks are
        /// ignored, as are clicks with no current row or while the grid is disabled. The delete
        /// branch disables the grid at once, and finally re-enables it on every exit, including the
        /// early returns after the error message or a declined prompt.
        /// </summary>
        private async void DGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    return;
                }

                if (ProductBindingSource == null || ProductBindingSource.Current == null || DGrid?.CurrentRow == null)
                {
                    return;
                }

                if (CurrentVariation == null || !DGrid.Enabled)
                {
                    return;
                }

                if (DGrid?.CurrentCell.ColumnIndex == dgDeleteImage.Index)
                {
                    DGrid.Enabled = false;
                    // Only a row with a MasterGuid is a child variation; the master itself cannot
                    // be removed from this dialog.
                    if ((CurrentVariation.MasterGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        await this.ShowErrorAsync(
                            "برای حذف کالای والد، لطفا از صفحه لیست کالاها اقدام نمایید".Translate());
                        return;
                    }

                    if (MessageBox.Show(
                            "آیا برای خارج کردن از تنوع کالایی اطمینان دارید؟".Translate(),
                            "هشدار".Translate(), MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    {
                        return;
                    }

                    // A product not found in the database is removed from the master with
                    // RemoveAttributeAsync. A stored product is taken out with
                    // RemoveFromAttributeAsync and then saved on its own; a failed save stops
                    // before the list is reloaded.
                    var prd = await ProductBusiness.GetFromDatabaseAsync(ContextGuid, CurrentVariation.Guid);
                    PacketParser.BusinessLayer.ReturnedSaveFuncInfo returnedValue;
                    if (prd == null)
                    {
                        //حالت حذف زیر مجموعه ها
                        await MasterProduct.RemoveAttributeAsync(CurrentVariation.Guid);
                    }
                    else
                    {
                        //حذف ز زیر مجموعه کالا
                        await MasterProduct.RemoveFromAttributeAsync(CurrentVariation.Guid);

                        returnedValue = await CurrentVariation.SaveAsync(true, 0, default, system, true, false);
                        if (returnedValue.HasError)
                        {
                            await this.ShowInvokedReturnedSavedFuncInfoAsync(returnedValue);
                            return;
                        }

                        // When no variations remain, the user may turn the master into a simple
                        // product. A successful save ends the dialog with OK; an error leaves it
                        // open and falls through to the reload.
                        if (MasterProduct?.ProductAttributes?.Any() != true &&
                            MessageBox.Show(
                                "با توجه به حذف کلیه تنوع ها، آیا مایلید کالای تنوع دار را به کالای ساده تبدیل نمایید؟".Translate(),
                                "هشدار".Translate(), MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        {
                            MasterProduct.Kind = EnProductKind.SimpleProduct;
                            returnedValue.AddReturnedValue(await MasterProduct.SaveAsync(true, 0, default, system, true, false));
                            if (returnedValue.HasError)
                            {
                                await this.ShowInvokedReturnedSavedFuncInfoAsync(returnedValue);
                            }
                            else
                            {
                                DialogResult = DialogResult.OK;
                                Close();
                                return;
                            }
                        }
                    }

                    Modified = true;

                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    _ = Task.Run(() => LoadProductsAsync(token));
                }

                // The edit column opens the edit form for the current row. The two columns are
                // distinct, so at most one branch runs per click.
                if (DGrid?.CurrentCell.ColumnIndex == dgEditImage.Index)
                {
                    await UpdateAsync(null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                DGrid.Enabled = true;
            }
        }

        /// <summary>
        /// Snapshots the master by mapping it onto a fresh ProductBusiness; Dispose restores from
        /// this copy when the dialog is not accepted. Picture display follows the local product
        /// setting.
        /// </summary>
        private async void frmProductAttributeSelect_Load(object sender, EventArgs e)
        {
            try
            {
                var mapper = await ProductMapper.Instance.MapAsync(ContextGuid, MasterProduct, new ProductBusiness(ContextGuid));
                _originalDataForMapping = mapper;
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                PIC.Visible = settings.Products.PicEnable;
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Closing with Cancel makes FormClosing prompt when changes are pending, and Dispose then
        /// restores the snapshot.
        /// </summary>
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Validates the master and saves it with every variation and the collected child data in
        /// one call. The Enabled/Visible check blocks re-entry, including from F5 and from
        /// FormClosing's PerformClick. Validation errors stop early, while warnings or information
        /// are shown and only an Ignore answer continues. Finally always hides the waiter and
        /// re-enables the button, then either shows errors or, when saved is still true, closes
        /// with OK.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            var returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            var saved = true;
            Waiter w = null;
            if (!btnOk.Enabled || !btnOk.Visible)
            {
                return;
            }

            try
            {
                try
                {
                    w = new Waiter("درحال ذخیره کالا و تنوع های کالایی...".Translate(), this,
                        callerMethodName: nameof(btnOk_OnClick));

                    btnOk.Enabled = false;
                    DGrid.Focus();
                    returnedValue.AddReturnedValue(await MasterProduct.CheckValidationAsync(system));

                    if (returnedValue.HasError)
                    {
                        return;
                    }

                    // saved is cleared here, so finally neither closes the dialog nor reports
                    // anything when the user declines the warnings.
                    if (returnedValue.HasWarning || returnedValue.HasInformation)
                    {
                        var frm = new FrmShowErrorMessage(ContextGuid, returnedValue,
                            "هشدار".Translate(), MessageBoxButtons.OKCancel);
                        this.CheckVisibility();
                        if (frm.ShowDialog(this) != DialogResult.Ignore)
                        {
                            saved = false;
                            return;
                        }
                    }

                    MasterProduct.ServerStatus = ServerStatusForClient.Received;
                    // Products never opened in the edit form have no depot relations collected
                    // yet. For each of them, one relation per depot is built, reusing the stored
                    // relation for that depot or creating one with zero amount and minimum. When
                    // there are no depots, no entry is added for that product.
                    if (_anbarRelationList == null)
                    {
                        _anbarRelationList = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>();
                    }

                    var depots = await DepotBusiness.GetAllAsync(ContextGuid, system);
                    foreach (var prd in MasterProduct.ProductAttributes)
                    {
                        if (!_anbarRelationList.TryGetValue(prd.Guid, out var rels))
                        {
                            var existsRels = await PrdAnbarRelationBusiness.GetAllAsync(ContextGuid,
                                system, prd.Guid, null);
                            if (depots?.Any() == true)
                            {
                                var relList = new List<PrdAnbarRelationBusiness>();
                                foreach (var depot in depots)
                                {
                                    if (depot == null)
                                    {
                                        continue;
                                    }

                                    var currentRel = existsRels?.SingleOrDefault(q =>
                                        q.AnbarGuid == depot.Guid);
                                    currentRel ??= new PrdAnbarRelationBusiness(ContextGuid)
                                    {
                                        ContextGuid = ContextGuid,
                                        Amount = 0,
                                        AnbarGuid = depot.Guid,
                                        Min = 0,
                                        Modified = DateTime.Now,
                                        PrdGuid = prd.Guid
                                    };
                                    relList.Add(currentRel);
                                }

                                _anbarRelationList.Add(prd.Guid, relList);
                            }
                        }
                    }

                    // The save receives all five dictionaries; those other than the depot one stay
                    // null when no edit was accepted. On error the method returns and finally
                    // reports it; otherwise the master's amount is recomputed afterwards.
                    returnedValue.AddReturnedValue(await MasterProduct.SaveAsync(true, 0, default, system, true, false,
                        technicalList: _technicalList, anbarRelations: _anbarRelationList,
                        fileInfoList: _fileInfoList, barcodeList: _barcodeList,
                        metaDataDictionary: _metaDataList));
                    if (returnedValue.HasError)
                    {
                        return;
                    }

                    returnedValue.AddReturnedValue(await ProductBusiness
                        .UpdateMasterProductAmountAsync(ContextGuid, MasterProduct.Guid));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Any exception is folded into returnedValue so finally reports it, and
                    // Modified is set so a later close still prompts.
                    returnedValue.AddReturnedValue(ex);
                    Modified = true;
                }
            }
            finally
            {
                w?.Dispose();
                btnOk.Enabled = true;

                if (returnedValue.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedValue, "خطا در ثبت کالا".Translate());
                }
                else if (saved)
                {
                    Modified = false;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Lets the user pick existing products from the product list and attaches each one as a
        /// variation of the master, setting its MasterGuid first. Products of Variation kind are
        /// skipped with a warning, and ones that cannot be loaded are skipped silently. Cancelling
        /// the picker or choosing nothing returns before anything changes. Finally shows the
        /// collected errors and warnings together.
        /// </summary>
        private async void btnSelect_OnClick(object sender, EventArgs e)
        {
            var returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    var frm = new FrmProductMain(ContextGuid, EnProductType.Product, Access, null, null, "", "", false, true);
                    if (await frm.ShowAsync(this) != DialogResult.OK ||
                        frm?.LstProductSelectedGuid?.Any() != true)
                    {
                        return;
                    }

                    foreach (var item in frm.LstProductSelectedGuid)
                    {
                        var prd = await ProductBusiness.GetAsync(ContextGuid, item);
                        if (prd == null)
                        {
                            continue;
                        }

                        if (prd.Kind == EnProductKind.Variation)
                        {
                            returnedValue.AddWarning(
                                ("کالای " + prd.Name + " به عنوان کالای متنوع تعریف شده و امکان اضافه شدن به زیر مجموعه کالای جاری را ندارد").Translate());
                            continue;
                        }

                        prd.MasterGuid = MasterProduct.Guid;
                        await MasterProduct.AddAttributeAsync(prd);
                    }

                    Modified = true;
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    _ = Task.Run(() => LoadProductsAsync(token));
                    DGrid.Focus();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    returnedValue.AddReturnedValue(ex);
                }
            }
            finally
            {
                if (returnedValue.HasError || returnedValue.HasWarning)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedValue);
                }
            }
        }

        /// <summary>
        /// Tracks the selected row and restarts the picture load for it.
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Without unsaved changes, a non-empty search box is cleared. The prompt appears only
        /// when there are unsaved changes, btnOk is enabled and the grid has rows.
        /// </summary>
        private void frmProductAttributeSelect_FormClosing(object sender, FormClosingEventArgs e)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (!string.IsNullOrEmpty(ucSearchBox1.Text) && !Modified)
                {
                    ucSearchBox1.Text = "";
                    return;
                }

                if (!Modified)
                {
                    return;
                }

                if (!btnOk.Enabled || DGrid.RowCount <= 0)
                {
                    return;
                }

                // Yes cancels this close and runs btnOk, which calls Close itself once the save
                // succeeds; the second FormClosing then sees Modified false and lets it through.
                // Cancel keeps the form open. No lets the close proceed, after which Dispose maps
                // the Load snapshot back.
                switch (MessageBox.Show(
                            "مایل به اعمال تغییرات هستید ؟".Translate(), "هشدار".Translate(),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3,
                            MessageBoxOptions.RightAlign))
                {
                    case DialogResult.Yes:
                        e.Cancel = true;
                        btnOk.PerformClick();
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.No:
                        return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Return opens the edit form for the current row; the key is marked handled before the
        /// await.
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the current picture in a separate viewer.
        /// </summary>
        private async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                await new frmShowImage(ContextGuid, PIC.Image).ShowAsync(this).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes a price edit for the current row to CurrentVariation. Only dgSell is editable,
        /// since the other visible columns are read-only, so the null-or-zero check reads the
        /// edited cell. An empty or zero price is stored as 0 and returns without setting Modified.
        /// Other values are parsed with ParseToDecimal and rounded with Math.Round to three places,
        /// so 12.34567 becomes 12.346; that value goes back to the cell and to the product.
        /// </summary>
        private async void DGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (CurrentVariation == null)
                {
                    return;
                }

                // Ignores the event when the current cell has moved to another cell, so a value is
                // not written to the wrong product.
                if (DGrid.CurrentCell.ColumnIndex != e.ColumnIndex || DGrid.CurrentCell.RowIndex != e.RowIndex)
                {
                    return;
                }

                if (DGrid[dgSell.Index, e.RowIndex].Value == null || (decimal)DGrid[dgSell.Index, e.RowIndex].Value == 0)
                {
                    DGrid[dgSell.Index, e.RowIndex].Value = decimal.Zero;
                    await CurrentVariation.UpdateFirstSellAsync(decimal.Zero).ConfigureAwait(false);
                    return;
                }

                if (e.ColumnIndex == dgSell.Index)
                {
                    var val = DGrid[dgSell.Index, e.RowIndex].Value.ToString().ParseToDecimal(0, 3);
                    DGrid[dgSell.Index, e.RowIndex].Value = Math.Round(val, 3);
                    await CurrentVariation.UpdateFirstSellAsync(Math.Round(val, 3)).ConfigureAwait(false);
                }

                Modified = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Escape and F5 go through the buttons' click paths, so btnOk's re-entry guard still
        /// applies; F7 opens the edit form for the current row.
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
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the layout. A right-docked panel holds the value picker, the attribute, select
        /// and add buttons and the picture, and a filling panel holds the master control, search
        /// box, grid and OK/Cancel buttons. AutoGenerateColumns is off, so the grid shows only the
        /// listed columns, bound to ProductBusiness properties by DataPropertyName. Handlers find
        /// the price, edit and delete columns by their Index, so reordering the columns keeps those
        /// handlers working.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmProductAttributeManage));
            btnAttribute = new UcButtons();
            ucAddToList = new UcButtons();
            panel1 = new Panel();
            PIC = new PictureBox();
            btnSelect = new UcButtons();
            ucVariationValue1 = new UcVariationValue();
            ucGroupBox2 = new UcGroupBox();
            panel2 = new Panel();
            ucVariationMaster1 = new UcVariationMaster();
            btnCancel = new UcButtons();
            btnOk = new UcButtons();
            ucSearchBox1 = new UcSearchBox();
            DGrid = new DataGridView();
            ProductBindingSource = new BindingSource(components);
            idProductDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            Amount = new DataGridViewTextBoxColumn();
            dgSell = new DataGridViewTextBoxColumn();
            dgEditImage = new DataGridViewImageColumn();
            dgDeleteImage = new DataGridViewImageColumn();
            guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            panel1.SuspendLayout();
            ((ISupportInitialize)PIC).BeginInit();
            panel2.SuspendLayout();
            ((ISupportInitialize)DGrid).BeginInit();
            ((ISupportInitialize)ProductBindingSource).BeginInit();
            SuspendLayout();
            // 
            // btnAttribute
            // 
            btnAttribute.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnAttribute.BackColor = Color.Transparent;
            btnAttribute.CornerType = EnButtonCornerType.None;
            btnAttribute.Cursor = Cursors.Hand;
            btnAttribute.DisplayText = "[مدیریت تنوع ها و ویژگی های کالا]";
            btnAttribute.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnAttribute.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnAttribute.IsShowMoreDetails = false;
            btnAttribute.Location = new Point(4, 318);
            btnAttribute.Margin = new Padding(4, 5, 4, 5);
            btnAttribute.Name = "btnAttribute";
            btnAttribute.RightToLeft = RightToLeft.Yes;
            btnAttribute.Size = new Size(192, 32);
            btnAttribute.TabIndex = 230;
            btnAttribute.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnAttribute.Type = EnButtonType.Ok;
            btnAttribute.OnClick += btnAttribute_OnClick;
            // 
            // ucAddToList
            // 
            ucAddToList.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ucAddToList.BackColor = Color.Transparent;
            ucAddToList.CornerType = EnButtonCornerType.None;
            ucAddToList.Cursor = Cursors.Hand;
            ucAddToList.DisplayText = "[افزودن به لیست]";
            ucAddToList.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAddToList.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            ucAddToList.IsShowMoreDetails = false;
            ucAddToList.Location = new Point(4, 385);
            ucAddToList.Margin = new Padding(4, 5, 4, 5);
            ucAddToList.Name = "ucAddToList";
            ucAddToList.RightToLeft = RightToLeft.Yes;
            ucAddToList.Size = new Size(192, 32);
            ucAddToList.TabIndex = 230;
            ucAddToList.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucAddToList.Type = EnButtonType.Ok;
            ucAddToList.OnClick += ucAddToList_OnClick;
            // 
            // panel1
            // 
            panel1.Controls.Add(PIC);
            panel1.Controls.Add(btnSelect);
            panel1.Controls.Add(ucAddToList);
            panel1.Controls.Add(btnAttribute);
            panel1.Controls.Add(ucVariationValue1);
            panel1.Controls.Add(ucGroupBox2);
            panel1.Dock = DockStyle.Right;
            panel1.Location = new Point(584, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(200, 561);
            panel1.TabIndex = 231;
            // 
            // PIC
            // 
            PIC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PIC.BackColor = Color.FromArgb(249, 250, 255);
            PIC.BorderStyle = BorderStyle.FixedSingle;
            PIC.Cursor = Cursors.Hand;
            PIC.Location = new Point(27, 426);
            PIC.Margin = new Padding(4);
            PIC.Name = "PIC";
            PIC.Size = new Size(147, 117);
            PIC.SizeMode = PictureBoxSizeMode.Zoom;
            PIC.TabIndex = 232;
            PIC.TabStop = false;
            PIC.Click += PIC_Click;
            // 
            // btnSelect
            // 
            btnSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnSelect.BackColor = Color.Transparent;
            btnSelect.CornerType = EnButtonCornerType.None;
            btnSelect.Cursor = Cursors.Hand;
            btnSelect.DisplayText = "[انتخاب از لیست کالاها]";
            btnSelect.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSelect.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnSelect.IsShowMoreDetails = false;
            btnSelect.Location = new Point(4, 351);
            btnSelect.Margin = new Padding(4, 5, 4, 5);
            btnSelect.Name = "btnSelect";
            btnSelect.RightToLeft = RightToLeft.Yes;
            btnSelect.Size = new Size(192, 32);
            btnSelect.TabIndex = 230;
            btnSelect.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnSelect.Type = EnButtonType.Ok;
            btnSelect.OnClick += btnSelect_OnClick;
            // 
            // ucVariationValue1
            // 
            ucVariationValue1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ucVariationValue1.BackColor = Color.Transparent;
            ucVariationValue1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucVariationValue1.Location = new Point(4, 44);
            ucVariationValue1.Margin = new Padding(4, 5, 4, 5);
            ucVariationValue1.Name = "ucVariationValue1";
            ucVariationValue1.RightToLeft = RightToLeft.Yes;
            ucVariationValue1.Size = new Size(192, 265);
            ucVariationValue1.TabIndex = 0;
            // 
            // ucGroupBox2
            // 
            ucGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ucGroupBox2.BackColor = Color.Transparent;
            ucGroupBox2.DisplayFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucGroupBox2.Font = new Font("PeydaWeb ExtBd", 9.749999F, FontStyle.Bold);
            ucGroupBox2.HeadHeight = 30;
            ucGroupBox2.IsShowHeader = true;
            ucGroupBox2.Location = new Point(0, 10);
            ucGroupBox2.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox2.Name = "ucGroupBox2";
            ucGroupBox2.RightToLeft = RightToLeft.Yes;
            ucGroupBox2.Size = new Size(200, 551);
            ucGroupBox2.TabIndex = 231;
            ucGroupBox2.Title = "[تنوع ها و ویژگی ها]";
            // 
            // panel2
            // 
            panel2.Controls.Add(ucVariationMaster1);
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(btnOk);
            panel2.Controls.Add(ucSearchBox1);
            panel2.Controls.Add(DGrid);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(584, 561);
            panel2.TabIndex = 232;
            // 
            // ucVariationMaster1
            // 
            ucVariationMaster1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucVariationMaster1.BackColor = Color.Transparent;
            ucVariationMaster1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucVariationMaster1.Location = new Point(13, 57);
            ucVariationMaster1.Margin = new Padding(4, 5, 4, 5);
            ucVariationMaster1.Name = "ucVariationMaster1";
            ucVariationMaster1.RightToLeft = RightToLeft.Yes;
            ucVariationMaster1.Size = new Size(564, 56);
            ucVariationMaster1.TabIndex = 231;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.BackColor = Color.Transparent;
            btnCancel.CornerType = EnButtonCornerType.None;
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.DisplayText = "[انصراف]";
            btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new Point(13, 513);
            btnCancel.Margin = new Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = RightToLeft.Yes;
            btnCancel.Size = new Size(192, 39);
            btnCancel.TabIndex = 230;
            btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnCancel.Type = EnButtonType.Cancel;
            btnCancel.OnClick += btnCancel_OnClick;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnOk.BackColor = Color.Transparent;
            btnOk.CornerType = EnButtonCornerType.None;
            btnOk.Cursor = Cursors.Hand;
            btnOk.DisplayText = "[تایید (F5)]";
            btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new Point(213, 513);
            btnOk.Margin = new Padding(4, 5, 4, 5);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = RightToLeft.Yes;
            btnOk.Size = new Size(192, 39);
            btnOk.TabIndex = 230;
            btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnOk.Type = EnButtonType.Ok;
            btnOk.OnClick += btnOk_OnClick;
            // 
            // ucSearchBox1
            // 
            ucSearchBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucSearchBox1.BackColor = Color.Transparent;
            ucSearchBox1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucSearchBox1.IsSaerchBox = true;
            ucSearchBox1.Location = new Point(13, 10);
            ucSearchBox1.Margin = new Padding(4, 5, 4, 5);
            ucSearchBox1.Name = "ucSearchBox1";
            ucSearchBox1.RightToLeft = RightToLeft.Yes;
            ucSearchBox1.SelectionLength = 0;
            ucSearchBox1.SelectionStart = 0;
            ucSearchBox1.Size = new Size(564, 52);
            ucSearchBox1.TabIndex = 157;
            ucSearchBox1.OnTextChanged += ucSearchBox1_OnTextChanged;
            ucSearchBox1.OnKeyDown += ucSearchBox1_OnKeyDown;
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = Color.DodgerBlue;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                idProductDataGridViewTextBoxColumn,
                nameDataGridViewTextBoxColumn,
                Amount,
                dgSell,
                dgEditImage,
                dgDeleteImage,
                guidDataGridViewTextBoxColumn
            });
            DGrid.DataSource = ProductBindingSource;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = Color.DodgerBlue;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(12, 121);
            DGrid.Name = "DGrid";
            DGrid.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = Color.DodgerBlue;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            DGrid.RowHeadersVisible = false;
            DGrid.RowHeadersWidth = 62;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle4.SelectionBackColor = Color.DodgerBlue;
            DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(564, 384);
            DGrid.TabIndex = 156;
            DGrid.CellEndEdit += DGrid_CellEndEdit;
            DGrid.CellMouseClick += DGrid_CellMouseClick;
            DGrid.KeyDown += DGrid_KeyDown;
            DGrid.KeyPress += DGrid_KeyPress;
            // 
            // ProductBindingSource
            // 
            ProductBindingSource.DataSource = typeof(ProductBusiness);
            ProductBindingSource.CurrentChanged += ProductBindingSource_CurrentChanged;
            // 
            // idProductDataGridViewTextBoxColumn
            // 
            idProductDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            idProductDataGridViewTextBoxColumn.DataPropertyName = "IdProduct";
            idProductDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            idProductDataGridViewTextBoxColumn.Name = "idProductDataGridViewTextBoxColumn";
            idProductDataGridViewTextBoxColumn.ReadOnly = true;
            idProductDataGridViewTextBoxColumn.Width = 74;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // Amount
            // 
            Amount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            Amount.DataPropertyName = "AmountForDisplay";
            dataGridViewCellStyle5.Format = "N0";
            dataGridViewCellStyle5.NullValue = null;
            Amount.DefaultCellStyle = dataGridViewCellStyle5;
            Amount.HeaderText = "[موجودی]";
            Amount.Name = "Amount";
            Amount.ReadOnly = true;
            Amount.Width = 82;
            // 
            // dgSell
            // 
            dgSell.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgSell.DataPropertyName = "VariationPrice";
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            dgSell.DefaultCellStyle = dataGridViewCellStyle6;
            dgSell.HeaderText = "[فی فروش]";
            dgSell.Name = "dgSell";
            dgSell.Width = 93;
            // 
            // dgEditImage
            // 
            dgEditImage.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgEditImage.DataPropertyName = "EditImage";
            dgEditImage.HeaderText = "";
            dgEditImage.ImageLayout = DataGridViewImageCellLayout.Zoom;
            dgEditImage.MinimumWidth = 100;
            dgEditImage.Name = "dgEditImage";
            dgEditImage.ReadOnly = true;
            // 
            // dgDeleteImage
            // 
            dgDeleteImage.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgDeleteImage.DataPropertyName = "DeleteImage";
            dgDeleteImage.HeaderText = "";
            dgDeleteImage.ImageLayout = DataGridViewImageCellLayout.Zoom;
            dgDeleteImage.MinimumWidth = 100;
            dgDeleteImage.Name = "dgDeleteImage";
            dgDeleteImage.ReadOnly = true;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmProductAttributeManage
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 561);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(4, 5, 4, 5);
            MinimumSize = new Size(800, 600);
            Name = "frmProductAttributeManage";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[تنوع های کالا]";
            WindowState = FormWindowState.Maximized;
            FormClosing += frmProductAttributeSelect_FormClosing;
            FormClosed += frmProductAttributeSelect_FormClosed;
            Load += frmProductAttributeSelect_Load;
            KeyDown += frmProductAttributeSelect_KeyDown;
            panel1.ResumeLayout(false);
            ((ISupportInitialize)PIC).EndInit();
            panel2.ResumeLayout(false);
            ((ISupportInitialize)DGrid).EndInit();
            ((ISupportInitialize)ProductBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
