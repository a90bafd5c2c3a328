/*
 * Edits a product's general details: its code, name, unit, groups, description, creation date and
 * picture, plus either the variation attributes or the price block, depending on the product's
 * kind. LoadDataAsync fills the controls from Product, and FetchDataAsync writes them back into
 * it. Units, groups, variations and prices load on background tasks, each of which waits for the
 * window handle and then hands its UI work to the UI thread with BeginInvoke. The form shares two
 * dictionaries with its caller, keyed by product Guid: the warehouse relations for order points
 * and the attached files. Each background load has its own cancellation source, and Dispose
 * cancels all of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Assistance;
using AccountingUi.FileInfoo;
using AccountingUi.Products.Product.ProductOrderPoint;
using AccountingUi.Products.Product.ProductsVahed;
using AccountingUi.Products.Variation.UserControls;
using AccountingUi.Properties;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Products;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frm01_ProductPublicInfo : frmProductBaseForm
    {
        #region Fields

        /// <summary>
        /// Set when Dispose first runs. The IsDisposed override reads it, so background loops stop
        /// even before the base form reports disposal.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// True once the user has typed a non-empty code in TXTCode. It stops
        /// UcProductMultiGroup1_CheckedChange from replacing that code when the groups change.
        /// </summary>
        private bool _forceSetCode;
        /// <summary>
        /// Cancelled and replaced each time a similar-name search starts, so only the latest source
        /// is kept and disposed.
        /// </summary>
        private CancellationTokenSource _displayRelatedProductNameToken;
        /// <summary>
        /// Starts as an empty list, so the Any() check in CMBVahed_SelectedValueChanged works
        /// before UpdateProductsVahedAsync has loaded the real units.
        /// </summary>
        private IEnumerable<PrdVahedBusiness> _lstPrdVahed = new List<PrdVahedBusiness>();

        /// <summary>
        /// One source per kind of background load. Starting a new load cancels the previous one,
        /// and each source also expires after 60 seconds.
        /// </summary>
        private CancellationTokenSource _loadGroupToken;
        private CancellationTokenSource _loadUnitToken;

        #endregion

        #region Properties

        /// <summary>
        /// Shared with the caller. picOrderPoint_Click replaces the entry for this product when the
        /// order-point dialog returns OK.
        /// </summary>
        public Dictionary<Guid, List<PrdAnbarRelationBusiness>> AnbarRelationDictionary { get; private set; }
        /// <summary>
        /// Shared with the caller. FetchDataAsync replaces this product's entry with FileInfoList,
        /// so the caller sees the picture files added or cleared on this page.
        /// </summary>
        public Dictionary<Guid, List<FileInfoBusiness>> FileInfoDictionary { get; private set; }
        /// <summary>This product's files as the page holds them; FetchDataAsync hands them on in FileInfoDictionary.</summary>
        private List<FileInfoBusiness> FileInfoList { get; } = new List<FileInfoBusiness>();

        /// <summary>
        /// False while the similar-names list is hidden or does not exist.
        /// </summary>
        public bool DuplicateNameVisible => ucprdName1?.Visible ?? false;

        /// <summary>
        /// Hides the base property so that the checks in the async loops and the BeginInvoke
        /// callbacks also see a dispose that has started but is not finished.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region Constructor

        /// <summary>
        /// The caller passes both dictionaries in by reference. This form adds to and replaces
        /// entries in them, so the caller sees those changes.
        /// </summary>
        public frm01_ProductPublicInfo(
            string contextGuid,
            ProductBusiness prd,
            Dictionary<Guid, List<PrdAnbarRelationBusiness>> anbarRelationDictionary,
            Dictionary<Guid, List<FileInfoBusiness>> fileInfoDictionary
        )
            : base(contextGuid)
        {
            // Any failure here is only logged, so the form can still be built with some parts not
            // wired.
            try
            {
                // Must run first, because the lines below use designer-created controls such as
                // ucprdName1 and ucProductMultiGroup1.
                InitializeComponent();
                Product = prd;
                AnbarRelationDictionary = anbarRelationDictionary;
                FileInfoDictionary = fileInfoDictionary;
                ucprdName1.ContextGuid = contextGuid;

                // Dispose removes this handler again, so a disposed form gets no further
                // group-change callbacks.
                ucProductMultiGroup1.CheckedChange += UcProductMultiGroup1_CheckedChange;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the form as soon as it closes, which cancels every pending background load
        /// through Dispose.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion


        #region Async

        /// <summary>
        /// Overrides the base load step. Data is fetched off the UI thread first, and every control
        /// change happens afterwards inside a single BeginInvoke.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            // Exceptions are logged and not rethrown, so a failed load leaves the page partly
            // filled instead of failing the caller's await.
            try
            {
                // load the vahed
                _loadUnitToken?.Cancel();
                // Cancels any earlier unit load. The new source times out after 60000 ms, and
                // linking it with the caller's token lets either one stop
                // UpdateProductsVahedAsync.
                _loadUnitToken = new CancellationTokenSource(60000);
                var unitToken = CancellationTokenSource.CreateLinkedTokenSource(_loadUnitToken.Token, token).Token;
                // Not awaited, so the unit combo can fill while the rest of this method runs.
                Task.Run(() => UpdateProductsVahedAsync(unitToken));

                // A product with no code yet but with a first group gets that group's next code.
                // IdProduct is the same number as text, e.g. Code 1005 gives IdProduct "1005".
                if (Product.Code <= 0 && (Product.FirstGroupGuid ?? Guid.Empty) != Guid.Empty)
                {
                    Product.Code = await ProductBusiness.GetNextCodeAsync(ContextGuid, Product.FirstGroupGuid.Value);
                    Product.IdProduct = Product.Code.ToString();
                }

                List<Guid> listAttribute = null;

                // Only a product with an empty MasterGuid loads its attribute list. For any other
                // product listAttribute stays null when it is passed to the variation control.
                if (Product?.MasterGuid == Guid.Empty && Product != null)
                {
                    listAttribute = await Product.GetAttributeGuidListAsync(token);
                }

                // Reads the stored product picture. The one file with Status true is shown and
                // kept in FileInfoList; without one, the product's default picture is loaded.
                var dtStg = await FileInfoBusiness.GetAsync(ContextGuid, Product.Guid, FileManagement_Parts.Product, token);
                var fileInfo = dtStg?.SingleOrDefault(p => p.Status);
                Image image = null;
                if (fileInfo is { Status: true })
                {
                    FileInfoList.Add(fileInfo);
                    image = await FileInfoCreator.GetImageFromFileInfo(fileInfo);
                }
                else
                {
                    image = await FileInfoCreator.LoadProductDefaultPictureAsync(Product, ContextGuid, token);
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists. It gives up once the form is disposed or the token is cancelled.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (IsHandleCreated)
                    {
                        // Checked again right before BeginInvoke, because disposal can happen
                        // between the loop test and this point.
                        if (IsDisposed || token.IsCancellationRequested)
                            break;

                        BeginInvoke(new Action(() =>
                        {
                            // The callback runs later on the UI thread, so the form may have been
                            // disposed or the load cancelled by the time it executes.
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            try
                            {
                                // Load the group
                                _loadGroupToken?.Cancel();
                                // The group control loads on its own task. Its source is cancelled
                                // by the next load or by Dispose, and it is linked with the
                                // caller's token.
                                _loadGroupToken = new CancellationTokenSource(60000);
                                var groupToken = CancellationTokenSource.CreateLinkedTokenSource(_loadGroupToken.Token, token).Token;
                                Task.Run(() => ucProductMultiGroup1.InitAsync(ContextGuid, Product, groupToken));

                                // Puts the cursor in the code box with all its text selected, so
                                // typing replaces the suggested code.
                                TXTCode.Focus();
                                TXTCode.SelectAll();

                                ToolTip toolInfo = new ToolTip();
                                toolInfo.SetToolTip(picAppendFile, Utilities.GetTranslate("پیوست فایل"));
                                toolInfo.SetToolTip(picCode, Utilities.GetTranslate("کد گذاری مجدد"));
                                toolInfo.SetToolTip(picAddPic, Utilities.GetTranslate("افزودن تصویر"));
                                toolInfo.SetToolTip(picDeletePic, Utilities.GetTranslate("حذف تصویر"));
                                toolInfo.SetToolTip(picOrderPoint, Utilities.GetTranslate("مدیریت نقاط سفارش"));


                                // Copies Product into the controls. Setting TXTCode.Text raises
                                // TXTCode_TextChanged, which checks the code against other
                                // products and barcodes.
                                TXTCode.Text = Product.IdProduct;
                                TXTName.Text = Product.Name;
                                CMBVahed.SelectedValue = Product.GuidVahed;
                                TXTDescription.Text = Product.Description;
                                TXTDateCreate.MiladiDate = Product.CreateDate;

                                if (image != null)
                                    PIC.Image = image;

                                // Variation
                                Task.Run(() => ucAllVariations.InitAsync(ContextGuid, listAttribute));
                                // Hides the variation and price areas first and then shows only
                                // the one that matches Product.Kind. The panel width follows the
                                // group box: the designed 504 gives 489.
                                ucAllVariations.Visible = grpVariations.Visible = ucProductPrice1.Visible = false;
                                pnlInfo.Width = grpPublicInfo.Width - 15;
                                // For a variation product, the info panel moves up under the unit
                                // row and the public-info box ends 3 pixels below it, leaving room
                                // for the attribute selector.
                                if (Product.Kind == EnProductKind.Variation)
                                {
                                    ucAllVariations.Visible = grpVariations.Visible = true;

                                    Task.Run(() => ucAllVariations.InitAsync(ContextGuid, listAttribute));
                                    pnlInfo.Top = CMBVahed.Bottom + 7;
                                    grpPublicInfo.Height = pnlInfo.Bottom + 3;
                                }
                                else
                                {
                                    // For any other kind, the price block goes under the unit row
                                    // and the info panel sits at the bottom of the group box. With
                                    // the designed 125-pixel panel, the price block is 125*2-25 =
                                    // 225 high.
                                    ucProductPrice1.Visible = true;
                                    Task.Run(() => ucProductPrice1.InitAsync(ContextGuid, Product, 6, token));
                                    grpPublicInfo.Height = Height - 17;
                                    pnlInfo.Top = grpPublicInfo.Bottom - pnlInfo.Height - 10;
                                    ucProductPrice1.Top = CMBVahed.Bottom + 7;
                                    ucProductPrice1.Height = pnlInfo.Height * 2 - 25;
                                }

                                // A product with a master cannot change its groups or its unit
                                // here.
                                if (Product?.MasterGuid != null && Product.MasterGuid != Guid.Empty)
                                {
                                    ucProductMultiGroup1.Enabled = false;
                                    CMBVahed.Enabled = BTNVahed.Enabled = false;
                                }

                                // Service products get the same fields, only relabelled from goods
                                // to service wording.
                                if (Product.Type == EnProductType.Service)
                                {
                                    Label2.Text = Utilities.GetTranslate("کد خدمت");
                                    Label1.Text = Utilities.GetTranslate("نام  خدمت");
                                    Label3.Text = Utilities.GetTranslate("گروه خدمت");
                                    Label4.Text = Utilities.GetTranslate("واحد خدمت");
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));
                        break;
                    }
                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reverses LoadDataAsync: it reads the controls back into Product, and the caller is
        /// expected to save after awaiting this.
        /// </summary>
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // Both fields come from the same cleaned text. Code is its parse to long, with 0
                // given as the default argument, and IdProduct keeps the text itself.
                Product.Code = Utilities.ParseToLong(PacketParser.Text.FixString(TXTCode.Text), 0);
                Product.IdProduct = PacketParser.Text.FixString(TXTCode.Text);
                Product.Name = PacketParser.Text.FixString(TXTName.Text);
                Product.Description = PacketParser.Text.FixString(TXTDescription.Text);
                Product.CreateDate = TXTDateCreate.MiladiDate;
                // Variation
                if (Product.Kind == EnProductKind.Variation)
                {
                    Product.SetAttributeGuidList(ucAllVariations.SelectedGuidList);
                }
                else
                {
                    Product.SetAttributeGuidList(null);
                }

                // Removing any old entry before Add avoids the duplicate-key exception that
                // Dictionary.Add throws. The net effect is to set this product's entry to
                // FileInfoList.
                if (FileInfoDictionary.TryGetValue(Product.Guid, out var fileInfoList))
                {
                    FileInfoDictionary.Remove(Product.Guid);
                }

                FileInfoDictionary.Add(Product.Guid, FileInfoList);
                // The price block runs its own fetch after the fields above are set.
                await ucProductPrice1.FetchDataAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Suggests a new code when the checked groups change. This only happens for a new product
        /// whose code the user has not typed.
        /// </summary>
        private async Task UcProductMultiGroup1_CheckedChange(List<Guid> groupGuidList, bool status)
        {
            try
            {
                if (Product.ChangeStatus != EntityChangeSt.New || _forceSetCode)
                {
                    return;
                }

                if (Product.ChangeStatus == EntityChangeSt.New)
                {
                    // With no first group left, a non-empty code is cleared, because there is no
                    // group to number from.
                    if ((Product.FirstGroupGuid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(TXTCode.Text))
                    {
                        TXTCode.Text = "";
                        return;
                    }

                    // Asks for the next code in the product's first group and shows it. That in
                    // turn triggers the duplicate check in TXTCode_TextChanged.
                    var code = await ProductBusiness.GetNextCodeAsync(ContextGuid,Product.FirstGroupGuid.Value);
                    TXTCode.Text = code.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion 

        /// <summary>
        /// Disables the add-picture icon while the dialog and file creation run, so a second click
        /// cannot start another load. finally turns it back on even after an error.
        /// </summary>
        private async void btnAddPic_OnClick(object sender, EventArgs e)
        {
            try
            {
                picAddPic.Enabled = false;
                await LoadFromFileAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                picAddPic.Enabled = true;
            }
        }

        /// <summary>
        /// Replaces the product picture with a file the user picks. Errors are gathered in ret, and
        /// the finally block reports them.
        /// </summary>
        private async Task LoadFromFileAsync()
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                OpenFileDialog openFile = new()
                {
                    Multiselect = true,
                    Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG;|WebP|*.WebP;"
                };
                // Cancelling the dialog returns with ret still error-free, so the current picture
                // stays as it is.
                if (openFile.ShowDialog(this) != DialogResult.OK) return;
                string filePath = openFile.FileName;
                //Delete and clear any previous image
                var fileInfo = FileInfoList?.SingleOrDefault(p => p.Part == FileManagement_Parts.Product && p.Status);
                fileInfo?.ClearFile();
                //Try to create new image
                FileInfoBusiness newFile = new FileInfoBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid()
                };
                // Creates the file record for the chosen path, uncompressed and attached to this
                // product. ret takes on any error it reports, and an error stops the method here.
                var res = await FileInfoCreator.CreateFileInfo(ContextGuid, newFile, filePath,
                    ENCompressedMode.None, Product.Guid, FileManagement_Parts.Product);
                ret.AddReturnedValue(res, ReturnedState.Err);
                if (ret.HasError) return;
                if (newFile is not null)
                {
                    // Adds the new record to FileInfoList, which FetchDataAsync later hands to the
                    // caller through FileInfoDictionary.
                    FileInfoList.Add(newFile);
                    var image = await FileInfoCreator.GetImageFromFileInfo(newFile);
                    PIC.Image = image;
                }
                else
                {
                    ret.AddError(Utilities.GetTranslate("خطا در ایجاد فایل تصویر"),"");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            finally
            {
                // Runs on every exit path. If an error was recorded, the message is shown and the
                // preview is cleared, so no picture is displayed that was not stored.
                if (ret.HasError)
                {
                    MessageBox.Show(ret.GetErrorMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    {
                        PIC.Image = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the active picture's file in FileInfoList and blanks the preview. The cleared
        /// record stays in the list, so FetchDataAsync still passes it on.
        /// </summary>
        private void btnDeleteImage_OnClick(object sender, EventArgs e)
        {
            try
            {
                picDeletePic.Enabled = false;
                var fileInfo = FileInfoList?.SingleOrDefault(p => p.Part == FileManagement_Parts.Product && p.Status);
                fileInfo?.ClearFile();
                PIC.Image = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                picDeletePic.Enabled = true;
            }
        }

        /// <summary>
        /// Enter moves to the next control. Insert and F7 open the unit list as a picker and then
        /// reload the combo.
        /// </summary>
        private async void CMBVahed_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{tab}");
                }


                if (e.KeyCode == Keys.Insert)
                {
                    // Insert opens the unit list. On OK, the chosen unit becomes the product's
                    // unit and a fresh unit load shows it selected; any other result leaves things
                    // unchanged.
                    var frmPrdVahed = new FRMProductsVahedMain(ContextGuid, true);
                    this.CheckVisibility();
                    if (frmPrdVahed.ShowDialog(this) != DialogResult.OK) return;

                    Product.GuidVahed = frmPrdVahed.SelectedGuid;
                    _loadUnitToken?.Cancel();
                    _loadUnitToken = new CancellationTokenSource(60000);
                    var token = _loadUnitToken.Token;
                    Task.Run(() => UpdateProductsVahedAsync(token));
                }


                // F7 first looks up the selected unit and stops if none is found, then opens the
                // same list as Insert does.
                if (e.KeyCode == Keys.F7)
                {
                    var prdVahed = await PrdVahedBusiness.GetAsync(ContextGuid, (Guid)CMBVahed.SelectedValue);
                    if (prdVahed == null) return;
                    var frmPrdVahed = new FRMProductsVahedMain(ContextGuid, true);
                    this.CheckVisibility();
                    if (frmPrdVahed.ShowDialog(this) != DialogResult.OK) return;

                    Product.GuidVahed = frmPrdVahed.SelectedGuid;
                    _loadUnitToken?.Cancel();
                    _loadUnitToken = new CancellationTokenSource(60000);
                    var token = _loadUnitToken.Token;
                    Task.Run(() => UpdateProductsVahedAsync(token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads every unit, picks a default unit when the product has none, and then binds the
        /// combo on the UI thread.
        /// </summary>
        private async Task UpdateProductsVahedAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                _ = (await Product.GetVahedAsync(token))?.Name;

                // The loaded units are turned into a sortable binding list, which later becomes
                // the data source for the combo.
                _lstPrdVahed = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, token);
                _lstPrdVahed = _lstPrdVahed?.ToSortableBindingList(token);

                if (IsDisposed || token.IsCancellationRequested) return;
                // With no unit set, the unit from the local settings is used. Failing that, it is
                // the first unit by name, or Guid.Empty when no units are loaded.
                if (Product.GuidVahed == Guid.Empty)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    if (setting?.Products?.DefaultUnitGuid != null && setting.Products.DefaultUnitGuid != Guid.Empty)
                    {
                        Product.GuidVahed = setting!.Products!.DefaultUnitGuid!.Value;
                    }
                    else
                    {
                        var defVahed = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, token);
                        if (defVahed != null)
                            Product.GuidVahed = defVahed.OrderBy(q => q.Name).FirstOrDefault()?.Guid ?? Guid.Empty;
                    }
                }

                // Same wait for the window handle as in LoadDataAsync: poll every 100 ms, and stop
                // on dispose or cancellation.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (IsHandleCreated)
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            break;

                        BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (IsDisposed || token.IsCancellationRequested)
                                    return;

                                // Rebinding first and then selecting makes sure the product's unit
                                // is in the list before SelectedValue is set.
                                ProductsvahedBindingSource.DataSource = _lstPrdVahed;
                                CMBVahed.SelectedValue = Product.GuidVahed;
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));
                        break;
                    }
                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        ///     پاک شدن تنظیمات از حافظه
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Guarded by _isDisposed, so running again after FormClosed or a second Dispose call
            // does nothing.
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                // Each token source is cancelled, disposed and set to null. Loads still running
                // see the cancellation, and a later ?.Cancel() does nothing.
                _displayRelatedProductNameToken?.Cancel();
                _displayRelatedProductNameToken?.Dispose();
                _displayRelatedProductNameToken = null;

                _loadGroupToken?.Cancel();
                _loadGroupToken?.Dispose();
                _loadGroupToken = null;

                _loadUnitToken?.Cancel();
                _loadUnitToken?.Dispose();
                _loadUnitToken = null;

                if (ucProductMultiGroup1 != null)
                    ucProductMultiGroup1.CheckedChange -= UcProductMultiGroup1_CheckedChange;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Shared focus handler for the code, name and description boxes. It highlights the box,
        /// and for the name box it shows or hides the list of similar products.
        /// </summary>
        private void TXTName_Enter(object sender, EventArgs e)
        {
            // set back color of the focused control
            try
            {
                if (sender is TextBox txt) txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;

                if(TXTDescription.Focused)
                {
                    // A start past the end of the text puts the caret at the end, so the caret
                    // lands after the last character instead of selecting the text.
                    TXTDescription.SelectionStart = 999;
                }

                // if go to name => find same product
                if (TXTName.Focused)
                {
                    // An empty or blank name hides the similar-products list. Any other name
                    // starts a search for similar names.
                    if (TXTName.Text.Trim() == "")
                    {
                        if (ucprdName1.Visible)
                        {
                            ucprdName1.Visible = false;
                        }
                    }
                    else
                    {
                        _displayRelatedProductNameToken?.Cancel();
                        _displayRelatedProductNameToken = new CancellationTokenSource(60000);
                        var tkn = _displayRelatedProductNameToken.Token;
                        var searchString = PacketParser.Text.FixString(TXTName.Text);
                        Task.Run(() => ucprdName1.ShowSimilarAsync(searchString));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Restores the normal colour of the box being left. The similar-products list closes
        /// unless focus is still in the name box.
        /// </summary>
        private void TXTName_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                    txt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                if (!TXTName.Focused)
                {
                    if (ucprdName1.Visible)
                    {
                        ucprdName1.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter moves on. Down moves focus into the similar-products list, and Escape hides it.
        /// </summary>
        private void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return) SendKeys.Send("{Tab}");

                if (e.KeyCode == Keys.Down && ucprdName1.Visible)
                {
                    ucprdName1.Focus();
                    return;
                }

                if (e.KeyCode == Keys.Escape && ucprdName1.Visible)
                {
                    ucprdName1.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each edit cancels the previous search source and creates a new one. The search only runs
        /// while the name box has focus and holds non-blank text.
        /// </summary>
        private void TXTName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _displayRelatedProductNameToken?.Cancel();
                _displayRelatedProductNameToken = new CancellationTokenSource(60000);
                var tkn = _displayRelatedProductNameToken.Token;
                var searchString = PacketParser.Text.FixString(TXTName.Text);

                if (TXTName.Focused && TXTName.Text.Trim() != "")
                {
                    Task.Run(() => ucprdName1.ShowSimilarAsync(searchString));
                    // Brings the list in front of the other controls on the panel, which it
                    // overlaps below the name box.
                    ucprdName1.BringToFront();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the unit list. If the dialog is not confirmed, the unit selected in the combo is
        /// kept (Guid.Empty if none), and the unit load restarts either way.
        /// </summary>
        private void BTNVahed_OnClick(object sender, EventArgs e)
        {
            try
            {
                CMBVahed.Focus();
                var vahedForm = new FRMProductsVahedMain(ContextGuid, true);
                var guid = Guid.Empty;
                if (CMBVahed.SelectedValue != null) guid = (Guid)CMBVahed.SelectedValue;
                this.CheckVisibility();
                // The dialog is disposed right after use, because a form shown with ShowDialog is
                // not disposed when it closes.
                if (vahedForm.ShowDialog(this) == DialogResult.OK) guid = vahedForm.SelectedGuid;
                vahedForm.Dispose();

                Product.GuidVahed = guid;

                _loadUnitToken?.Cancel();
                _loadUnitToken = new CancellationTokenSource(60000);
                var token = _loadUnitToken.Token;
                Task.Run(() => UpdateProductsVahedAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Warns when the typed code is already used. A clash with another product's code is
        /// checked first and wins over a barcode clash; otherwise the warning is hidden.
        /// </summary>
        private async void TXTCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (TXTCode.Focused)
                {
                    // Only edits made while the box has focus change _forceSetCode. Codes set by
                    // the code itself, such as suggestions or LoadDataAsync, leave it as it is.
                    _forceSetCode = !string.IsNullOrEmpty(TXTCode.Text);
                }

                // Check From PrdCompact
                ProductCompactBusiness? ent = new(ContextGuid);
                if (TXTCode.Text != "")
                {
                    // Try to Find From cach
                    ent = await ProductCompactBusiness.GetAsync(ContextGuid, TXTCode.Text, system: system);
                }

                // Check From BarCode
                var ent1 = await BarcodeBusiness.GetAsync(ContextGuid, TXTCode.Text.Trim());
                // A product found by this code only counts if its Guid is non-empty and differs
                // from the current product. That way, re-showing the product's own code gives no
                // warning.
                if (TXTCode.Text != "" && ent != null && (ent?.Guid != Guid.Empty && ent?.Guid != Product?.Guid))
                {
                    LBLCode.Visible = true;
                    LBLCode.BringToFront();
                    LBLCode.Text = Utilities.GetTranslate("این کد متعلق به کالای ") + ent?.Name + Utilities.GetTranslate(" می باشد ");
                    return;
                }

                // A barcode match is reported even when it belongs to this product, and the
                // warning names the product found for that barcode.
                if (ent1 != null)
                {
                    LBLCode.Visible = true;
                    LBLCode.BringToFront();

                    var prdName = await ProductCompactBusiness.GetAsync(ContextGuid, ent1?.PrdGuid ?? Guid.Empty
                        , system);
                    
                    LBLCode.Text = Utilities.GetTranslate("این بارکد متعلق به کالای ") + prdName?.Name +
                                   Utilities.GetTranslate(" می باشد ");

                    return;
                }
                //Code is Free
                LBLCode.Visible = false;
                LBLCode.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The icon stays disabled while the attachment dialog is open, and finally re-enables it.
        /// </summary>
        private async void picAppendFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (picAppendFile.Enabled)
                {
                    picAppendFile.Enabled = false;
                    var product = await frmFileInfo.GetProductFactoryAsync(ContextGuid, Product);
                    product.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                picAppendFile.Enabled = true;
            }
        }

        /// <summary>
        /// Suggests a code for the product's first group. It does nothing when the product has no
        /// first group.
        /// </summary>
        private async void picCode_Click(object sender, EventArgs e)
        {
            try
            {
                if ((Product.FirstGroupGuid ?? Guid.Empty) == Guid.Empty) return;
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // With no suggestion type set, the user picks the method from the menu. Every
                // other type takes the default next code.
                if (setting.Products.SuggestionType == EnSuggestionType.No)
                {
                    contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
                }
                else
                {
                    var code = await ProductBusiness.GetNextCodeAsync(ContextGuid,
                        Product.FirstGroupGuid!.Value);
                    TXTCode.Text = code.ToString();
                    // IdProduct is updated right away. Code itself is only set from the text in
                    // FetchDataAsync.
                    Product.IdProduct = PacketParser.Text.FixString(TXTCode.Text);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens order-point management for this product across all warehouses. On OK, the
        /// product's warehouse relations are replaced by the dialog's list.
        /// </summary>
        private async void picOrderPoint_Click(object sender, EventArgs e)
        {
            try
            {
                var anbarList = await DepotBusiness.GetAllAsync(ContextGuid, system, true);

                var frm = FRMProductOrderPoint.GetFactoryAsync(ContextGuid, anbarList.ToList(), Product.Guid, Product.Name);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    var prdAnbarRelationList = frm.PrdAnbarRelationList;
                    // The indexer assignment adds the entry or overwrites it, so a product's
                    // relations can be edited repeatedly without a duplicate-key error.
                    AnbarRelationDictionary[Product.Guid] = prdAnbarRelationList;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void mnuFillGaps_Click(object sender, EventArgs e)
        {
            //این تابع همانند picCode_Click  همانند  عمل می کند و پیشنهاد کد را از اولین کد خالی در گروه می دهد
            try
            {
                if ((Product.FirstGroupGuid ?? Guid.Empty) == Guid.Empty) return;
                // Asks for the code using the FillGaps suggestion type.
                var code = await ProductBusiness.GetNextCodeAsync(ContextGuid,
                    Product.FirstGroupGuid!.Value, EnSuggestionType.FillGaps);
                TXTCode.Text = code.ToString();
                Product.IdProduct = PacketParser.Text.FixString(TXTCode.Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void mnuMaxCode_Click(object sender, EventArgs e)
        {
            //این تابع همانند picCode_Click  همانند  عمل می کند و پیشنهاد کد را از بزرگترین کد موجود در گروه می دهد
            try
            {
                if ((Product.FirstGroupGuid ?? Guid.Empty) == Guid.Empty) return;
                // Asks for the code using the NextBiggest suggestion type.
                var code = await ProductBusiness.GetNextCodeAsync(ContextGuid,
                    Product.FirstGroupGuid!.Value, EnSuggestionType.NextBiggest);
                TXTCode.Text = code.ToString();
                Product.IdProduct = PacketParser.Text.FixString(TXTCode.Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter in the group control moves focus on, matching the other fields.
        /// </summary>
        private void ucProductMultiGroup1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return) return;
                SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Escape on the form only closes the similar-products list when it is showing. Marking the
        /// key handled keeps the key from being acted on further when it is used this way.
        /// </summary>
        private void frm01_ProductPublicInfo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Escape) return; 
                if (!ucprdName1.Visible) return;
                e.Handled = true;
                ucprdName1.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the current preview image in a separate viewer. The result is discarded.
        /// </summary>
        private async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                _ = await new frmShowImage(ContextGuid, PIC.Image) { }.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only changes the user makes (combo focused, units loaded, non-null value) reach Product.
        /// Programmatic selections and Guid.Empty never overwrite the product's unit.
        /// </summary>
        private void CMBVahed_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CMBVahed.Focused || !_lstPrdVahed.Any() || CMBVahed.SelectedValue == null)
                    return;
                if ((Guid)CMBVahed.SelectedValue != Guid.Empty)
                    Product.GuidVahed = (Guid)CMBVahed.SelectedValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter moves on. Any other key is passed through Negasht, and the mapped text is sent in
        /// place of the key whenever it differs from the key itself.
        /// </summary>
        private void TXTCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    SendKeys.Send("{Tab}");
                    return;
                }

                var sn = PacketParser.Text.FixString(PacketParser.Text.Negasht(e.KeyChar));
                // An empty mapping leaves the key as typed.
                if (string.IsNullOrEmpty(sn)) return;
                //اگر نتیجه تبديل حرف‌های فارسی به انگلیسی ، همان حرف ابتدایی باشد
                if (sn.Trim() == "" || sn.ToUpper() == e.KeyChar.ToString().ToUpper() ||
                    sn.Trim() == PacketParser.Text.FixString(e.KeyChar.ToString()).Trim()) return;
                // Blocks the original character, so only the text sent by SendKeys ends up in the
                // box.
                e.Handled = true;

                SendKeys.Send(sn);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
