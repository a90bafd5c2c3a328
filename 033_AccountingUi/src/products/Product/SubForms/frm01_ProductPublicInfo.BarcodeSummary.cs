/*
 * Edits a product's general data in a borderless sub-form: name, display name, description,
 * creation date, unit, groups, picture, code and barcode, and either prices or variation
 * attributes. LoadDataAsync starts the unit and group loads on the thread pool without awaiting
 * them, waits for a window handle, and then fills the controls on the UI thread through
 * BeginInvoke. FetchDataAsync copies the control values back into Product. Each background load
 * has its own CancellationTokenSource field, which is cancelled and replaced whenever that load
 * restarts, so only the newest run updates the controls. Group choices reach Product through
 * SetCodeAsync and the group dialogs, and file records are cached per product Guid in
 * FileInfoDictionary.
 */
using AccountingDal;
using AccountingDal.Settings;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Payamak_Hesabdari;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Assistance;
using AccountingUi.Products.Product.ProductsVahed;
using AccountingUi.Products.Product.UC;
using AccountingUi.Products.products_group;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Products;
using EntityCache.Models.Accounting.Prd;
using PacketParser.Filters;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frm01_ProductPublicInfo : frmProductBaseForm
    {
        /// <summary>
        /// Shared with the caller and keyed by product Guid. picOrderPoint_Click replaces the entry
        /// for Product.Guid with the list the order-point dialog returns.
        /// </summary>
        public Dictionary<Guid, List<PrdAnbarRelationBusiness>> AnbarRelationDictionary { get; private set; }
        /// <summary>
        /// Per-product cache filled by GetFileInfoAsync. LoadFromFileAsync adds to the cached list
        /// itself, so a newly chosen picture is seen by later reads without another query.
        /// </summary>
        public Dictionary<Guid, List<FileInfoBusiness>> FileInfoDictionary { get; private set; }
        /// <summary>
        /// Active units, replaced by each UpdateProductsVahedAsync run.
        /// CMBVahed_SelectedValueChanged ignores changes while this is null or empty, which covers
        /// the time before the first load finishes.
        /// </summary>
        private IEnumerable<PrdVahedBusiness>? _lstPrdVahed = new List<PrdVahedBusiness>();
        /// <summary>
        /// True only while the similar-name list is shown; false if the control is null.
        /// </summary>
        public bool DuplicateNameVisible => ucprdName1?.Visible ?? false;
        /// <summary>
        /// Set only by CmbGroup_OnShowListRequest. When it is non-empty, UpdateProductGroupsAsync
        /// selects it in preference to Product.FirstGroupGuid.
        /// </summary>
        public Guid? SelectedGroupGuid { get; private set; }
        /// <summary>
        /// Also reports true once Dispose has set _isDisposed, before base disposal has finished.
        /// The polling loops and the BeginInvoke callbacks stop at that point instead of touching
        /// controls that are being torn down.
        /// </summary>
        public bool IsDisposed =>
            _isDisposed || base.IsDisposed;
        /// <summary>
        /// Set on the first Dispose call so that a second call, such as the one after FormClosed,
        /// returns at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Cancels the previous similar-name search each time TXTName gets focus or the text
        /// changes, so only the latest search string is live.
        /// </summary>
        private CancellationTokenSource? _displayRelatedProductNameToken;
        private CancellationTokenSource? _loadGroupToken;
        private CancellationTokenSource? _loadUnitToken;
        /// <summary>
        /// Token for ucProductBarcodeSummery1.InitAsync, recreated each time LoadDataAsync reaches
        /// the UI step.
        /// </summary>
        private CancellationTokenSource? _loadBarcodesToken;
        /// <summary>
        /// Supplied by the caller. When it is null, barcode requests from the summary control are
        /// dropped.
        /// </summary>
        private Func<string, Task>? _onBarcodeRequest;

        /// <summary>
        /// Stores the caller's product, dictionaries and barcode callback, then hooks the
        /// summary-control and group-combo events that Dispose unhooks. Exceptions are logged and
        /// not rethrown, so construction can finish with part of this wiring missing.
        /// </summary>
        public frm01_ProductPublicInfo(string contextGuid, ProductBusiness prd, Dictionary<Guid, List<PrdAnbarRelationBusiness>> anbarRelationDictionary,
            Dictionary<Guid, List<FileInfoBusiness>> fileInfoDictionary, Func<string, Task>? onbarcodeRequest) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Product = prd;
                AnbarRelationDictionary = anbarRelationDictionary;
                FileInfoDictionary = fileInfoDictionary;
                _onBarcodeRequest = onbarcodeRequest;
                // The designer sets no font on cmbGroup, so the form's font is copied to it here.
                cmbGroup.Font = this.Font;
                ucProductBarcodeSummery1.OnCodeChange += UcProductBarcodeSummery1_OnCodeChange;
                ucProductBarcodeSummery1.OnBarcodeRequest += UcProductBarcodeSummery1_OnBarcodeRequest;
                cmbGroup.OnEditRequest += CmbGroup_OnEditRequest;
                cmbGroup.OnInsertRequest += CmbGroup_OnInsertRequest;
                cmbGroup.OnShowListRequest += CmbGroup_OnShowListRequest;
                cmbGroup.OnClosed += CmbGroup_OnClosed;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns the cached list for Product.Guid if there is one. Otherwise it queries the
        /// active ProductPic records and the active AssistedFiles records and merges them into one
        /// list, with the picture first. The list is cached only when both queries succeed.
        /// </summary>
        private async Task<List<FileInfoBusiness>> GetFileInfoAsync(CancellationToken token = default)
        {
            try
            {
                // Created here because the caller may pass null for the dictionary.
                if (FileInfoDictionary == null)
                    FileInfoDictionary = new Dictionary<Guid, List<FileInfoBusiness>>();

                if (FileInfoDictionary.TryGetValue(Product.Guid, out var res))
                {
                    // A cached null entry is raised as an error rather than queried again.
                    if (res == null)
                        throw new NullReferenceException("List on dictionaryOf FileInfo is null!!");

                    return res;
                }

                // The list is cached only after all queries complete. If a query fails or is
                // cancelled, nothing is cached and later calls query again.
                List<FileInfoBusiness> ret = new List<FileInfoBusiness>();

                // Only records with Status true count. SingleOrDefault throws when more than one
                // active picture exists, and that exception is logged and rethrown by the catch
                // below.
                var list1 = (await FileInfoBusiness.GetAsync(ContextGuid, Product.Guid, FileManagement_Parts.ProductPic, token))?.Where(p => p.Status);
                if (list1?.SingleOrDefault() != null)
                    ret.Add(list1.SingleOrDefault());

                var list2 = (await FileInfoBusiness.GetAsync(ContextGuid, Product.Guid, FileManagement_Parts.AssistedFiles, token))
                    ?.Where(p => p.Status);
                if (list2 != null && list2.Any())
                {

                    foreach (var item in list2)
                    {
                        // A Guid from AssistedFiles that is already in the list throws
                        // ArgumentException, so the picture record and the attachment records must
                        // all have distinct Guids.
                        if (ret.Any(x => x.Guid == item.Guid))
                            throw new ArgumentException("چطور شده که داره داده تکراری میگیره؟");

                        ret.Add(item);
                    }
                }

                FileInfoDictionary[Product.Guid] = ret;
                return ret;
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through without being logged. Other errors are logged and
                // then rethrown, so callers still see them.
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
        }
        /// <summary>
        /// Starts the unit and group loads, assigns a code to a new product, reads the attribute
        /// list and the picture, waits for the handle, and then queues the UI fill. The method
        /// returns once the fill is queued, not when it has run.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Cancelling the older unit load makes it return at its next token check, so it
                // cannot overwrite the combo after the new load has started.
                _loadUnitToken?.Cancel();
                _loadUnitToken = new CancellationTokenSource(60000);
                // The linked token is cancelled when either the 60-second timeout of the field's
                // source or the caller's token fires.
                var unitToken = CancellationTokenSource.CreateLinkedTokenSource(_loadUnitToken.Token, token).Token;
                // Not awaited. UpdateProductsVahedAsync catches and logs its own exceptions.
                Task.Run(() => UpdateProductsVahedAsync(unitToken));

                _loadGroupToken?.Cancel();
                _loadGroupToken = new CancellationTokenSource(60000);
                var groupToken = CancellationTokenSource.CreateLinkedTokenSource(_loadGroupToken.Token, token).Token;
                Task.Run(() => UpdateProductGroupsAsync(groupToken));

                // A product with no code yet but with a first group gets the next code for that
                // group, and IdProduct mirrors it as text. For example, Code 0 with FirstGroupGuid
                // set and a returned value of 1005 gives Code 1005 and IdProduct "1005".
                if (Product.Code <= 0 && (Product.FirstGroupGuid ?? Guid.Empty) != Guid.Empty)
                {
                    Product.Code = await ProductBusiness.GetNextCodeAsync(ContextGuid, Product.FirstGroupGuid.Value, null, new CancellationToken(), "");
                    Product.IdProduct = Product.Code.ToString();
                }

                List<Guid> listAttribute = null;
                // Attribute Guids are read only for products with no MasterGuid. For other
                // products listAttribute stays null when it is passed to
                // ucAllVariations.InitAsync.
                if ((Product?.MasterGuid ?? Guid.Empty) == Guid.Empty && Product != null)
                    listAttribute = await Product.GetAttributeGuidListAsync(token);

                // Uses the first active ProductPic record. When no image comes back from it, the
                // product's default picture is loaded instead.
                FileInfoBusiness? imageFile = (await GetFileInfoAsync())?.FirstOrDefault(p => p.Status && p.Part == FileManagement_Parts.ProductPic);
                Image image = await FileInfoCreator.GetImageFromFileInfo(imageFile);
                if (image == null)
                    image = await FileInfoCreator.LoadProductDefaultPictureAsync(Product, ContextGuid, token);

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // It stops early on disposal or cancellation.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                    await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The state is checked again inside the callback because the form can be disposed
                // or the token cancelled between queuing and running.
                BeginInvoke((Action)(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        ucprdName1.Init(ContextGuid);
                        _loadBarcodesToken?.Cancel();
                        _loadBarcodesToken = new CancellationTokenSource(60000);
                        var barcodeToken = CancellationTokenSource.CreateLinkedTokenSource(_loadBarcodesToken.Token, token).Token;
                        // The barcode summary loads on the thread pool with its own 60-second
                        // token, linked to the caller's token.
                        Task.Run(() => ucProductBarcodeSummery1.InitAsync(ContextGuid, Product, barcodeToken));

                        ToolTip tool = new ToolTip();
                        tool.SetToolTip(picAppendFile, Utilities.GetTranslate("پیوست فایل"));
                        tool.SetToolTip(picAddPic, Utilities.GetTranslate("افزودن تصویر"));
                        tool.SetToolTip(picDeletePic, Utilities.GetTranslate("حذف تصویر"));
                        tool.SetToolTip(picOrderPoint, Utilities.GetTranslate("مدیریت نقاط سفارش"));
                        tool.SetToolTip(picGroup, Utilities.GetTranslate(
                            "با فشردن کلید F8  می توانید به صفحه گروه ها دسترسی داشته باشید"));

                        TXTName.Text = Product.Name;
                        txtNameForDisplay.Text = Product.NameForDisplay;
                        // If the units have not been bound yet this selection may not take hold.
                        // UpdateProductsVahedAsync selects Product.GuidVahed again after it binds
                        // the list.
                        CMBVahed.SelectedValue = Product.GuidVahed;
                        TXTDescription.Text = Product.Description;
                        TXTDateCreate.MiladiDate = Product.CreateDate;



                        if (image != null)
                            PIC.Image = image;
                        // All three panels are hidden first, then exactly one branch shows its
                        // part. Variation products get the attribute selector; every other kind
                        // gets the price control.
                        grpVariations.Visible = ucProductPrice1.Visible = ucAllVariations.Visible = false;
                        // For example, the designer width of 504 for grpPublicInfo gives pnlInfo a
                        // width of 489.
                        pnlInfo.Width = grpPublicInfo.Width - 15;
                        if (Product.Kind == EnProductKind.Variation)
                        {
                            ucAllVariations.Visible = grpVariations.Visible = true;
                            Task.Run(async () => await ucAllVariations.InitAsync(ContextGuid, Product.Guid, listAttribute, Product.DefaultVariable, false, token));
                        }
                        else
                        {
                            ucProductPrice1.Visible = true;
                            Task.Run(async () => await ucProductPrice1.InitAsync(ContextGuid, Product, 6, token));
                            // For example, a form height of 499 makes grpPublicInfo 482 high, so
                            // it also covers the area that grpVariations would use.
                            grpPublicInfo.Height = Height - 17;
                        }


                        {
                            // A product with a MasterGuid cannot change its group or unit here.
                            if ((Product?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                cmbGroup.Enabled = BTNVahed.Enabled = CMBVahed.Enabled = false;
                            }

                            // Service products get service wording on the name, group and unit
                            // labels.
                            if (Product.Type == EnProductType.Service)
                            {
                                Label1.Text = Utilities.GetTranslate("نام خدمت");
                                Label3.Text = Utilities.GetTranslate("گروه خدمت");
                                Label4.Text = Utilities.GetTranslate("واحد خدمت");
                            }
                        }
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
        /// Writes the control values back into Product. Code is the numeric parse of the summary
        /// control's code, while IdProduct keeps the raw text. Exceptions are logged and not
        /// rethrown, so the caller is not told that a fetch failed.
        /// </summary>
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                Product.Code = Utilities.ParseToLong(ucProductBarcodeSummery1.Code, 0);
                Product.IdProduct = ucProductBarcodeSummery1.Code;
                // FixString is applied to every free-text field before it is stored.
                Product.Name = PacketParser.Text.FixString(TXTName.Text);
                Product.NameForDisplay = PacketParser.Text.FixString(txtNameForDisplay.Text);
                Product.Description = PacketParser.Text.FixString(TXTDescription.Text);
                Product.CreateDate = TXTDateCreate.MiladiDate;

                // Non-variation products store an empty AttributeList. Variation products store
                // the selected attribute Guids as JSON, together with the default variable.
                if (Product.Kind != EnProductKind.Variation)
                {
                    Product.AddMetaData(ProductMetaKey.AttributeList, "", EnDataType.String);
                }
                else
                {
                    Product.AddMetaData(ProductMetaKey.AttributeList, Json.ToStringJson(ucAllVariations.SelectedGuidList, false), EnDataType.String);
                    Product.DefaultVariable = ucAllVariations.DefaultVariable;
                }

                // The price control is ended and fetched for every product kind, including
                // Variation products, where it is hidden.
                ucProductPrice1.EndEdit();
                await ucProductPrice1.FetchDataAsync(token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Lets the user pick an image file, clears the current active picture record, creates a
        /// new ProductPic record from the file, adds it to the cached list and shows it in PIC.
        /// Errors collected in ret are shown in the finally block and also clear PIC.
        /// </summary>
        private async Task LoadFromFileAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                List<FileInfoBusiness> list = await GetFileInfoAsync();
                OpenFileDialog openDialog = new OpenFileDialog()
                {
                    Multiselect = false,
                    Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG;"
                };

                // Cancelling the dialog leaves everything unchanged, and the finally block finds
                // no error.
                if (openDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                FileInfoBusiness? oldImageFile = list?.SingleOrDefault(p => p.Part == FileManagement_Parts.ProductPic && p.Status);

                // The old record is cleared before the new one is created. If creation then
                // reports an error, the old picture stays cleared and PIC is emptied.
                oldImageFile?.ClearFile();
                FileInfoBusiness? fileInfo = new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };
                
                string filePath = openDialog.FileName;
                // The result of CreateFileInfo is merged into ret under ReturnedState.Success, and
                // ret.HasError then decides whether to go on.
                ret.AddReturnedValue(await FileInfoCreator.CreateFileInfo(ContextGuid, fileInfo, filePath, 0,
                    Product.Guid, FileManagement_Parts.ProductPic, true),ReturnedState.Success);

                if (ret.HasError)
                    return;
                if (fileInfo == null)
                {
                    ret.AddError(Utilities.GetTranslate("خطا در ایجاد فایل تصویر"));
                    return;
                }
                // list is the instance held in FileInfoDictionary, so adding here updates the
                // cache for later calls.
                list.Add(fileInfo);
                PictureBox imagePic = PIC;
                var ImageDetectByExten = await FileInfoCreator.GetImageFromFileInfo(fileInfo);
                imagePic.Image = ImageDetectByExten;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                // Only errors recorded in ret produce the message box. Exceptions caught above are
                // only logged.
                if (ret.HasError)
                {
                    System.Windows.Forms.MessageBox.Show(ret.GetErrorMessage(), "Error",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    PIC.Image = null;
                }
            }
        }

        /// <summary>
        /// Loads the active units, picks a default unit when the product has none, and binds the
        /// list to CMBVahed on the UI thread.
        /// </summary>
        private async Task UpdateProductsVahedAsync(CancellationToken token)
        { 
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = (await Product.GetVahedAsync(token))?.Name;

                _lstPrdVahed = await PrdVahedBusiness.GetAllAsync(ContextGuid, status: true, token, "");
                // Converted to a sortable binding list before it is bound.
                _lstPrdVahed = (_lstPrdVahed?.ToSortableBindingList(token)) ?? null;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // With no unit set, the global default unit is used if it is non-empty. Otherwise
                // the first active unit by name is used; for example, "Box", "Kg" and "Piece" give
                // "Box". With no units at all, GuidVahed stays Guid.Empty.
                if (Product.GuidVahed == Guid.Empty)
                {
                    AccGlobalSettings? globalSetting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    if (globalSetting?.Products?.DefaultUnitGuid is {} defaultUnitGuid && defaultUnitGuid != Guid.Empty)
                    { 
                        Product.GuidVahed = defaultUnitGuid;
                    }
                    else
                    {
                        var p = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, token);
                        if (p != null)
                            Product.GuidVahed = p.OrderBy(q => q.Name).FirstOrDefault()?.Guid ?? Guid.Empty;
                    }
                }

                // Waits for a handle before BeginInvoke, in the same way as LoadDataAsync.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                    await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // The list is bound before the selection is set, so SelectedValue can
                        // match a bound item.
                        ProductsvahedBindingSource.DataSource = _lstPrdVahed;
                        CMBVahed.SelectedValue = Product.GuidVahed;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Loads the active groups for the product's type and system, sorted by
        /// FullGroupParentName, plus the product's group name. It then binds them to cmbGroup and
        /// restores the product's selection on the UI thread.
        /// </summary>
        private async Task UpdateProductGroupsAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var prdGroups = (await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter()
                {
                    FillFullGroupName = true,
                    LoadJustParents = false,
                    LoadParentWithGuidEmpty = false,
                    Status = true,
                    System = this.system,
                    Type = Product.Type
                }, token))?.List?.OrderBy(q => q.FullGroupParentName).ToSortableBindingList(token);

                var groupName = await Product.GetGroupNameAsync(token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                    await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke((Action)(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        ProductGroupBindingSource.DataSource = prdGroups;
                        // A product with no group relations leaves the combo's selection as the
                        // binding sets it.
                        if (Product?.GroupList?.Any() == true)
                        {
                            // A choice made in the group list dialog takes priority over
                            // Product.FirstGroupGuid.
                            if ((SelectedGroupGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                cmbGroup.SelectedValue = SelectedGroupGuid.Value;
                            }
                            else
                            {
                                cmbGroup.SelectedValue = Product.FirstGroupGuid;
                            }

                            // Every related group is checked, and the combo text is then set to
                            // the name from GetGroupNameAsync.
                            cmbGroup.SetCheckedItems(Product.GroupList.Select(q => q.GroupGuid));
                            cmbGroup.Text = groupName;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Shows LBLCode when the entered code belongs to another product, or when it matches a
        /// barcode of another product, and hides it otherwise. The loop repeats only while it waits
        /// for a handle.
        /// </summary>
        private async Task UcProductBarcodeSummery1_OnCodeChange(object sender, EventArgs e)
        {
            try
            {
                while (!IsDisposed)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }

                    ProductCompactBusiness? prdtrueStatus =
                        new ProductCompactBusiness(ContextGuid);
                    // An empty code skips the product lookup. The first warning branch also
                    // requires a non-empty code, so it cannot match in that case.
                    if (ucProductBarcodeSummery1.Code != "")
                        prdtrueStatus = await ProductCompactBusiness.GetAsync(ContextGuid, ucProductBarcodeSummery1.Code, system);

                    if (IsDisposed)
                        break;

                    // The barcode lookup uses the trimmed code, while the product lookup above
                    // uses it untrimmed.
                    BarcodeBusiness? q2 = await BarcodeBusiness.GetAsync(ContextGuid, ucProductBarcodeSummery1.Code.Trim());
                    ProductCompactBusiness? q3 = null;
                    if (IsDisposed)
                        break;
                    // The barcode's owner is fetched only when the code warning does not apply and
                    // a barcode was found. Its name is needed only for the second message.
                    if (!(ucProductBarcodeSummery1.Code != "" && prdtrueStatus != null && prdtrueStatus?.Guid != Guid.Empty && prdtrueStatus?.Guid != Product?.Guid) && q2 != null)
                        q3 = await ProductCompactBusiness.GetAsync(ContextGuid, q2?.PrdGuid ?? Guid.Empty, system);
                    if (IsDisposed)
                        break;
                    BeginInvoke((Action)(() =>
                    {
                        if (IsDisposed)
                            return;
                        try
                        {
                            // The code warning takes priority. For example, if code "1005" belongs
                            // to product X, X is named even when a barcode of another product also
                            // matches.
                            if (ucProductBarcodeSummery1.Code != "" && prdtrueStatus != null && prdtrueStatus?.Guid != Guid.Empty && prdtrueStatus?.Guid != Product?.Guid)
                            {
                                LBLCode.Visible = true;
                                LBLCode.BringToFront();
                                LBLCode.Text =
                                    $"{Utilities.GetTranslate("این کد متعلق به کالای ")}{prdtrueStatus?.Name}{Utilities.GetTranslate(" می باشد ")}";
                            }
                            else if (q2 != null && q2.PrdGuid != Product.Guid)
                            {
                                // The barcode is owned by a different product. If q3 was not
                                // found, the owner's name in the message is empty.
                                LBLCode.Visible = true;
                                LBLCode.BringToFront();
                                LBLCode.Text =
                                $"{Utilities.GetTranslate("این بارکد متعلق به کالای ")}{q3?.Name}{Utilities.GetTranslate(" می باشد ")}";
                            }
                            else
                            {
                                // The code is free or belongs to this product, so the warning is
                                // hidden and its text cleared.
                                LBLCode.Visible = false;
                                LBLCode.Text = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.StartLog(ex);
                        }
                    }));
                    // Leaves after a single pass once the handle exists.
                    break;
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Forwards a barcode to the caller's callback only when the barcode is non-empty and the
        /// summary control is visible.
        /// </summary>
        private async Task UcProductBarcodeSummery1_OnBarcodeRequest(string barcode)
        {
            try
            {
                if (string.IsNullOrEmpty(barcode) || !ucProductBarcodeSummery1.Visible)
                    return;
                if (_onBarcodeRequest != null) 
                    await _onBarcodeRequest(barcode);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Opens the group editor for a new group. After OK, groups reload with a token that has
        /// only a 60-second timeout and is not linked to any load token.
        /// </summary>
        private async Task CmbGroup_OnInsertRequest()
        {
            try
            {
                FRMProductsGroup frm = new FRMProductsGroup(new PrdGroupBusiness(ContextGuid));
                this.CheckVisibility();
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                _loadGroupToken?.Cancel();
                _loadGroupToken = new CancellationTokenSource(60000);
                var groupToken = _loadGroupToken.Token;
                Task.Run(() => UpdateProductGroupsAsync(groupToken));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Opens the group list with the current groups preselected. After OK, the product's group
        /// relations are synced to the selection and the groups reload.
        /// </summary>
        private async Task CmbGroup_OnShowListRequest()
        {
            try
            {
                frmProductGroupMainNew frm = new frmProductGroupMainNew(ContextGuid, Product.Type, true,
                    Product?.GroupList?.Select(q => q.GroupGuid)?.ToList());
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;
                try
                {
                    if (Product != null)
                    {
                        // With focus on CMBVahed, the SetCodeAsync calls caused by the reload that
                        // follows see cmbGroup unfocused, so they do not rebuild the groups from
                        // the combo's checked items.
                        CMBVahed.Focus();
                        if (frm.SelectedGroupGuidList == null || !frm.SelectedGroupGuidList.Any())
                        {
                            // An empty selection removes every group relation.
                            Product.ClearGroupRelationList();
                        }
                        else
                        {
                            if (Product.GroupList != null && Product.GroupList.Any())
                            {
                                // For example, current groups {A, B} and a selection of {B, C}
                                // remove A. The loop below then calls AddToGroupRelationList for
                                // both B and C.
                                var deletedGroupGuidList = Product.GroupList.Select(q => q.GroupGuid)
                                    .Where(q => !frm.SelectedGroupGuidList.Contains(q)).ToList();
                                if (deletedGroupGuidList != null && deletedGroupGuidList.Any())
                                {
                                    foreach (Guid guid in deletedGroupGuidList)
                                    {
                                        Product.RemoveFromGroupRelationList(guid);
                                    }
                                }
                            }

                            foreach (Guid guid in frm.SelectedGroupGuidList)
                            {
                                Product.AddToGroupRelationList(guid);
                            }

                            // Stored so that the reload selects the new first group rather than an
                            // older value.
                            SelectedGroupGuid = Product.FirstGroupGuid;
                        }
                    }

                    // Groups reload after OK whether or not Product is null.
                    _loadGroupToken?.Cancel();
                    _loadGroupToken = new CancellationTokenSource(60000);
                    var groupToken = _loadGroupToken.Token;
                    Task.Run(() => UpdateProductGroupsAsync(groupToken));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Recomputes the groups and the code when the group dropdown closes.
        /// </summary>
        private async Task CmbGroup_OnClosed()
        {
            await SetCodeAsync();
        }
        /// <summary>
        /// Edits an existing group. If the group cannot be loaded, the method returns silently;
        /// after OK, groups reload with a new 60-second token.
        /// </summary>
        private async Task CmbGroup_OnEditRequest(Guid guid)
        {
            try
            {
                PrdGroupBusiness? obj = await PrdGroupBusiness.GetAsync(ContextGuid, guid);
                if (obj == null)
                    return;
                FRMProductsGroup frm = new FRMProductsGroup(obj);
                this.CheckVisibility();
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;
                _loadGroupToken?.Cancel();
                _loadGroupToken = new CancellationTokenSource(60000);
                var groupToken = _loadGroupToken.Token;
                Task.Run(() => UpdateProductGroupsAsync(groupToken));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Runs for New products, and for Edited products only while cmbGroup has focus. With
        /// focus, the group relations are synced to the checked items; a New product with no groups
        /// gets the combo's selected group. Then the summary control's SetCodeAsync runs.
        /// </summary>
        public async Task SetCodeAsync()
        {
            try
            {
                if (Product == null)
                    return;
                if (Product.ChangeStatus == EntityChangeSt.New ||
                    (Product.ChangeStatus == EntityChangeSt.Edited && cmbGroup.Focused))
                {
                    if (cmbGroup.Focused)
                    {
                        // For example, GroupList {A, B} with {B, C} checked removes A, then calls
                        // AddToGroupRelationList for B and C.
                        var _tempGroupGuidList = cmbGroup.CheckedItems;
                        var deletedItems = Product?.GroupList?.Select(q => q.GroupGuid)
                            .Where(q => _tempGroupGuidList?.Contains(q) == false).ToList();
                        if (deletedItems != null && deletedItems.Any())
                        {
                            foreach (Guid guid in deletedItems)
                            {
                                this.Product.RemoveFromGroupRelationList(guid);
                            }
                        }

                        if (_tempGroupGuidList != null && _tempGroupGuidList.Any())
                        {
                            foreach (Guid guid in _tempGroupGuidList)
                            {
                                this.Product.AddToGroupRelationList(guid);
                            }
                        }
                    }

                    if (Product.ChangeStatus == EntityChangeSt.New)
                    {
                        // SelectedValue is cast to Guid, which matches cmbGroup's ValueMember
                        // "Guid".
                        if (Product.GroupList == null || !Product.GroupList.Any())
                            if (cmbGroup.SelectedValue != null)
                                Product.AddToGroupRelationList((Guid)cmbGroup.SelectedValue);
                    }

                    await ucProductBarcodeSummery1.SetCodeAsync();
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Runs once. It cancels and disposes the display-name, group and unit token sources,
        /// unhooks the summary-control and group-combo events, disposes components, and then calls
        /// base.Dispose. Exceptions are logged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                // Set first so IsDisposed turns true for the background loops before anything is
                // torn down.
                _isDisposed = true;

                _displayRelatedProductNameToken?.Cancel();
                _displayRelatedProductNameToken?.Dispose();
                _displayRelatedProductNameToken = null;

                _loadGroupToken?.Cancel();
                _loadGroupToken?.Dispose();
                _loadGroupToken = null;

                _loadUnitToken?.Cancel(); 
                _loadUnitToken?.Dispose();
                _loadUnitToken = null;

                if (ucProductBarcodeSummery1 != null)
                {
                    ucProductBarcodeSummery1.OnCodeChange -= UcProductBarcodeSummery1_OnCodeChange;
                    ucProductBarcodeSummery1.OnBarcodeRequest -= UcProductBarcodeSummery1_OnBarcodeRequest;
                }

                if (cmbGroup != null)
                {
                    cmbGroup.OnEditRequest -= CmbGroup_OnEditRequest;
                    cmbGroup.OnInsertRequest -= CmbGroup_OnInsertRequest;
                    cmbGroup.OnShowListRequest -= CmbGroup_OnShowListRequest;
                    cmbGroup.OnClosed -= CmbGroup_OnClosed;
                }

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The base class can call Dispose again later. The _isDisposed guard turns that call
            // into a no-op.
            Dispose(true);

        }
        /// <summary>
        /// The add-picture button is disabled while the file is loading, and re-enabled in finally
        /// even when loading fails.
        /// </summary>
        private async void btnAddPic_OnClick(object sender, EventArgs e)
        {
            try
            {
                picAddPic.Enabled = false;
                await LoadFromFileAsync();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
            finally
            {
                picAddPic.Enabled = true;
            }
        }
        /// <summary>
        /// Clears the active picture record and empties PIC. The record stays in the cached list in
        /// its cleared state.
        /// </summary>
        private async void btnDeleteImage_OnClick(object sender, EventArgs e)
        {
            try
            {
                List<FileInfoBusiness>? fileInforLst = await GetFileInfoAsync();
                // The delete button is disabled only after the file list has been read.
                picDeletePic.Enabled = false;
                FileInfoBusiness? fileInfo =
                    fileInforLst?.SingleOrDefault(p => p.Part == FileManagement_Parts.ProductPic && p.Status);
                fileInfo?.ClearFile();
                PIC.Image = null;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
            finally
            {
                picDeletePic.Enabled = true;
            }
        }
        /// <summary>
        /// Enter moves to the next control. Insert creates a unit and F7 edits the selected one.
        /// After OK, either way sets Product.GuidVahed to the dialog's Guid and reloads the units
        /// so the combo shows it.
        /// </summary>
        private async void CMBVahed_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{tab}");
                }
                else if (e.KeyCode == Keys.Insert)
                {
                    FRMProductsVahed frm = new FRMProductsVahed(ContextGuid, new PrdVahedBusiness(ContextGuid));
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                    Product.GuidVahed = frm.Guid;
                    _loadUnitToken?.Cancel();
                    _loadUnitToken = new CancellationTokenSource(60000);
                    var token = _loadUnitToken.Token;
                    Task.Run(() => UpdateProductsVahedAsync(token));
                }
                else if (e.KeyCode == Keys.F7)
                {
                    PrdVahedBusiness? _vahed = await PrdVahedBusiness.GetAsync(ContextGuid, (Guid)CMBVahed.SelectedValue);
                    if (_vahed == null)
                        return;
                    FRMProductsVahed frm = new FRMProductsVahed(ContextGuid, _vahed);
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                    Product.GuidVahed = frm.Guid;
                    _loadUnitToken?.Cancel();
                    _loadUnitToken = new CancellationTokenSource(60000);
                    var token = _loadUnitToken.Token;
                    Task.Run(() => UpdateProductsVahedAsync(token));
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        /// <summary>
        /// Shared by TXTName, txtNameForDisplay and TXTDescription. It sets the focus colour on
        /// whichever box sent the event; the name search runs only for TXTName.
        /// </summary>
        private void TXTName_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                // Position 999 puts the caret at the end for any shorter description.
                if (TXTDescription.Focused)
                    TXTDescription.SelectionStart = 999;
                if (TXTName.Focused)
                {
                    // Blank text hides the similar-name list. Otherwise a search starts for the
                    // current name, excluding this product's Guid.
                    if (TXTName.Text.Trim() == "")
                    {
                        if (ucprdName1.Visible)
                            ucprdName1.Visible = false;
                    }
                    else
                    {
                        _displayRelatedProductNameToken?.Cancel();
                        _displayRelatedProductNameToken = new CancellationTokenSource(60000);
                        var tkn = _displayRelatedProductNameToken.Token;
                        // The text is read on the UI thread before Task.Run, so the background
                        // search does not touch the TextBox.
                        var searchString = PacketParser.Text.FixString(TXTName.Text);
                        Task.Run(() => ucprdName1.RefreshNameAsync(searchString, Product.Guid, tkn));

                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Restores the normal colour. It hides the name list only when TXTName is not the focused
        /// box, so leaving another text box while TXTName keeps focus does not hide it.
        /// </summary>
        private void TXTName_Leave(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                if (!TXTName.Focused)
                    if (ucprdName1.Visible)
                        ucprdName1.Visible = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Enter moves to the next control, Down moves into the name list if it is showing, and
        /// Escape hides it.
        /// </summary>
        private void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (ucprdName1.Visible)
                        ucprdName1.Focus();
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    if (ucprdName1.Visible)
                        ucprdName1.Visible = false;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Shared by TXTName and txtNameForDisplay. Every change cancels the running search, but a
        /// new one starts only while TXTName is focused and not blank, so typing in
        /// txtNameForDisplay just stops any search in progress.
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
                    Task.Run(() => ucprdName1.RefreshNameAsync(searchString, Product.Guid, tkn));
                    ucprdName1.BringToFront();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens the unit list with the combo focused. After OK the chosen unit is used; on cancel
        /// the current selection is kept. If nothing was selected and the dialog is cancelled,
        /// GuidVahed becomes Guid.Empty and the reload then picks a default unit.
        /// </summary>
        private void BTNVahed_OnClick(object sender, EventArgs e)
        {
            try
            {
                CMBVahed.Focus();
                FRMProductsVahedMain frm = new FRMProductsVahedMain(ContextGuid, true);

                Guid vahedGuid = Guid.Empty;

                if (CMBVahed.SelectedValue != null)
                    vahedGuid = (Guid)CMBVahed.SelectedValue;
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                    vahedGuid = frm.SelectedGuid;
                frm.Dispose();

                Product.GuidVahed = vahedGuid;
                _loadUnitToken?.Cancel();
                _loadUnitToken = new CancellationTokenSource(60000);
                var token = _loadUnitToken.Token;
                Task.Run(() => UpdateProductsVahedAsync(token));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// The Enabled check and the disabled state stop a second dialog from opening while the
        /// factory call is being awaited.
        /// </summary>
        private async void picAppendFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (!picAppendFile.Enabled)
                    return;

                picAppendFile.Enabled = false;
                FileInfoo.frmFileInfo frm = await FileInfoo.frmFileInfo.GetProductFactoryAsync(ContextGuid, Product);
                frm.ShowDialog(this);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
            finally
            {
                picAppendFile.Enabled = true;
            }
        }

        /// <summary>
        /// After OK, the dialog's relation list replaces this product's entry in the shared
        /// dictionary. A null list is stored as it is.
        /// </summary>
        private async void picOrderPoint_Click(object sender, EventArgs e)
        {
            try
            {
                AccountingUi.Products.Product.ProductOrderPoint.FRMProductOrderPoint frm =
                    new AccountingUi.Products.Product.ProductOrderPoint.FRMProductOrderPoint(ContextGuid, Product.Guid,
                        null);
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                List<PrdAnbarRelationBusiness>? prdAnbarRelations = frm.PrdAnbarRelationList;
                AnbarRelationDictionary[Product.Guid] = prdAnbarRelations;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Enter in the group combo moves focus to the next control.
        /// </summary>
        private void ucProductMultiGroup1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Runs on every selection change, including those that UpdateProductGroupsAsync makes in
        /// code. SetCodeAsync then limits what it does through its status and focus checks.
        /// </summary>
        private async void cmbGroup_SelectedValueChanged(object sender, EventArgs e)
        {
            await SetCodeAsync();
        }
        /// <summary>
        /// Escape at the form level hides the similar-name list and marks the key handled only
        /// while the list is visible. Otherwise the key is left for other handlers.
        /// </summary>
        private void frm01_ProductPublicInfo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Escape)
                    return;
                if (!ucprdName1.Visible)
                    return;
                e.Handled = true;
                ucprdName1.Visible = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the current picture, which may be null, in a viewer form.
                AccountingUi.Assistance.frmShowImage frm = new AccountingUi.Assistance.frmShowImage(ContextGuid, PIC.Image);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Only changes made while CMBVahed has focus and the units are loaded update
        /// Product.GuidVahed. Selections made in code during binding, and Guid.Empty, are ignored.
        /// </summary>
        private void CMBVahed_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!CMBVahed.Focused || _lstPrdVahed == null || !_lstPrdVahed.Any() || CMBVahed.SelectedValue == null)
                    return;
                if ((Guid)CMBVahed.SelectedValue != Guid.Empty)
                    Product.GuidVahed = (Guid)CMBVahed.SelectedValue;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
