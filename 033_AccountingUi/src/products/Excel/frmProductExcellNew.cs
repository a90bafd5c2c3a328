using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Assistance;
using AccountingUi.Products.products_group;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using ExcelDataReader;
using FormCustom;
using FormCustom.Excel;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;

namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {
        private bool _isDisposed;
        private IContainer components;
        private UcGroupBox ucGroupBox1;
        private UcButtons BTNSelectFile;
        internal TextBox txtFileAddress;
        internal Label Lbl_Won;
        internal DataGridView DGrid;
        private FlowLayoutPanel fPanelContent;
        private FlowLayoutPanel flowLayoutPanel1;
        private ComboBox CMBNoCode;
        private ComboBox CMBDuplicateName;
        private ComboBox cmbGroup;
        internal BindingSource ProductsGroupBindingSource;
        private ComboBox CMBDuplicateCode;
        private UcButtons btnSelectGroup;
        private UcButtons btnOk;
        internal Label LabelX3622;
        internal CheckBox chbGroup;
        internal Label LabelX3522;
        internal Label LabelX3422;
        private UcGroupBox PNLGroup;
        internal Label label1;
        private ComboBox cmbProductKind;
        internal Label label2;
        private ComboBox cmbMappingKey;
        internal BindingSource ProductKindBindingSource;
        internal BindingSource ProductMappingKeyBindingSource;
        private UcExcellValue ucImage;
        private UcExcellValue ucKardexPrice;
        private UcExcellValue ucAmount;
        private UcExcellValue ucLenght;
        private UcExcellValue ucWidth;
        private UcExcellValue ucHeight;
        private UcExcellValue ucWheight;
        private UcExcellValue ucUnit2Name;
        private UcExcellValue ucUnit2Quantity;
        private UcExcellValue ucUnit2Guid;
        private UcExcellValue ucUnit3Name;
        private UcExcellValue ucUnit3Quantity;
        private UcExcellValue ucUnit3Guid;
        private UcExcellValue ucUnit4Name;
        private UcExcellValue ucUnit4Quantity;
        private UcExcellValue ucUnit4Guid;
        private UcExcellValue ucTechnical1;
        private UcExcellValue ucTechnical2;
        private UcExcellValue ucTechnical3;
        private UcExcellValue ucTechnical4;
        private UcExcellValue ucTechnical5;
        private UcExcellValue ucTechnical6;
        private UcExcellValue ucTechnical7;
        private UcExcellValue ucTechnical8;
        private UcExcellValue ucBuy1;
        private UcExcellValue ucBuy2;
        private UcExcellValue ucBuy3;
        private UcExcellValue ucSell1;
        private UcExcellValue ucCode;
        private UcExcellValue ucName;
        private UcExcellValue ucGroup;
        private UcExcellValue ucUnit;
        private UcExcellValue ucDescription;
        private UcExcellValue ucSell2;
        private UcExcellValue ucSell3;
        private UcExcellValue ucSell4;
        private UcExcellValue ucSell5;
        private UcExcellValue ucSell6;
        private UcExcellValue ucSell7;
        private UcExcellValue ucSell8;
        private UcExcellValue ucScale1;
        private UcExcellValue ucScale2;
        private UcExcellValue ucScal3;
        private UcExcellValue ucScale4;
        private UcExcellValue ucOrderPoint;
        private UcExcellValue ucVisitorPercent;
        private UcExcellValue ucSku;
        private UcExcellValue ucSlug;
        private UcExcellValue ucPic2;
        private UcExcellValue ucPic3;
        private UcExcellValue ucTaxName;
        private UcExcellValue ucTaxCode;
        private UcExcellValue ucTaxPercent;
        private UcExcellValue ucAvarezPercent;
        private UcExcellValue ucLastBuy;
        private UcExcellValue ucBarcode1;
        private UcExcellValue ucBarcode2;
        private UcExcellValue ucBarcode3;
        private UcExcellValue ucBarcode4;
        private UcExcellValue ucBarcode5;
        private UcExcellValue ucMappedId;
        private UcExcellValue ucGuid;
        private UcGroupBox ucGroupBox2_Panel1;
        private UcExcellValue ucParentMappId;
        private UcExcellValue ucAttributeName1;
        private UcExcellValue ucAttributeValue1;
        private UcExcellValue ucAttributeName2;
        private UcExcellValue ucAttributeValue2;
        private UcExcellValue ucAttributeName3;
        private UcExcellValue ucAttributeValue3;
        private UcExcellValue ucAttributeName4;
        private UcExcellValue ucAttributeValue4;
        private UcExcellValue ucAttributeName5;
        private UcExcellValue ucAttributeValue5;
        private UcExcellValue ucAttributeName6;
        private UcExcellValue ucAttributeValue6;

        public bool IsAdd { get; private set; }
        
        public bool IsVariation { get; private set; }
        public List<string> ListNames { get; private set; } = new List<string>();

        public EnProductType ProductType { get; private set; }
        private CancellationTokenSource _loadDataToken;

        public Guid SelectedGroupGuid
        {
            get
            {
                try
                {
                    // Unboxing a null or non-Guid selection throws, which is logged here and
                    // reported as Guid.Empty.
                    return (Guid)cmbGroup.SelectedValue;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }

                return Guid.Empty;
            }
        }

        public ProductKindForDisplay CurrentKind { get; private set; }
        public ProductMappingKeyForDisplay CurrentMappingType { get; private set; }

        /// <summary>
        /// This hides the base IsDisposed, so it also reports true once this form's own Dispose has
        /// run.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (ProductsGroupBindingSource.DataSource is List<PrdGroupBusiness> collection)
                {
                    collection.Clear();
                }

                // An error reading the groups is thrown by the call and reaches the catch below.
                var groups = (await PrdGroupBusiness.GetAllAsync(ContextGuid, new PacketParser.Filters.ProductGroupFilter { System = system }, token))?.List;
                if (groups?.Any() == true)
                {
                    // Only groups of goods are offered. The list is left unchanged when the call
                    // returns no groups.
                    ProductsGroupBindingSource.DataSource = groups.Where(t => t.Type == EnProductType.Product).ToList();
                }

                var keys = Enum.GetValues(typeof(EnProductMappingKey)).Cast<EnProductMappingKey>()
                    .Select(k => new ProductMappingKeyForDisplay(k)).ToList();
                ProductMappingKeyBindingSource.DataSource = keys;
                CurrentMappingType = keys.FirstOrDefault();

                var kinds = Enum.GetValues(typeof(EnProductKind)).Cast<EnProductKind>()
                    .Select(k => new ProductKindForDisplay(k)).ToList();
                // Master kinds are left out of the combo.
                ProductKindBindingSource.DataSource = kinds.Where(t => t.Kind != EnProductKind.Variation).ToList();
                CurrentKind = kinds.FirstOrDefault();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e.ToString());
            }
        }

        private void LoadDataGridView(string fileName)
        {
            try
            {
                using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
                {
                    var ds = ExcelReaderFactory.CreateReader(stream);
                    var conf = new ExcelDataSetConfiguration()
                    {
                        ConfigureDataTable = _ => new ExcelDataTableConfiguration()
                        {
                            UseHeaderRow = true
                        }
                    };
                    // Only the first sheet is read, and its first row is taken as headers.
                    var dt = ds.AsDataSet(conf).Tables[0];
                    DGrid.DataSource = dt;
                    if (DGrid.Columns.Count > 0)
                    {
                        // Headers are replaced with 1-based column numbers, so the user maps
                        // columns by position, not by the sheet's own titles.
                        for (var k = 0; k <= DGrid.Columns.Count - 1; k++)
                        {
                            DGrid.Columns[k].HeaderText = $@"{k + 1}";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public Task<string> GetPrdCodeAsync(string code) => FinalNewProductCode(code);
#if OTHER_VERSION // the code choice of another version (sheet code / highest code plus one / barcode-style code, over ProductBusiness.GetMaximumCodeAsync and GetNewBarcodeType12, which no part holds); this window's CMBNoCode and CMBDuplicateCode offer the choices FinalNewProductCode (.UnitsCodesPrefetch.cs) follows
        public async Task<string> GetPrdCodeAsync(string code)
        {
            try
            {
                string retCode;
                // The option index picks the code source. 0 uses the sheet code and fails if it is
                // blank, 1 takes the highest stored code plus one, and 2 generates a new
                // barcode-style code.
                switch (CMBNoCode.SelectedIndex)
                {
                    case 0 when string.IsNullOrWhiteSpace(code):
                    {
                        throw new Exception("Code Did Not Assign On Products And No Type Selected Is NotNull");
                    }
                    case 0:
                        return code;
                    case 1:
                    {
                        var lastcode = await ProductBusiness.GetMaximumCodeAsync(ContextGuid);

                        var codeInt = Convert.ToInt64(lastcode);
                        // The next code is "1" followed by the incremented number padded to 7
                        // digits. A maximum of 42 gives "10000043". Numbers longer than 7 digits
                        // are not padded or cut.
                        retCode = "1" + (codeInt + 1).ToString().PadLeft(8 - 1, '0');
                        break;
                    }
                    case 2:
                        retCode = ProductBusiness.GetNewBarcodeType12(ContextGuid);

                        break;
                    default:
                    {
                        throw new Exception("No Type Selected Is NotNull");
                    }
                }

                return retCode;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e.ToString());
            }

            return null;
        }
#endif

        public Task<Guid> GetVahedGuidAsync(string input, Guid oldUnitGuid) => GetPrdVahedBusinessInfo(input, oldUnitGuid);
#if OTHER_VERSION // the unit lookup of another version, over VahedBusiness, ProductUnitBusiness and QuickFormInputValueAsync, which no part holds; GetPrdVahedBusinessInfo (.UnitsCodesPrefetch.cs) does it over the built PrdVahedBusiness
        public async Task<Guid> GetVahedGuidAsync(string input, Guid oldUnitGuid)
        {
            // An empty name means no unit and gives Guid.Empty, without any lookup.
            if (!string.IsNullOrEmpty(input))
            {
                ProductUnitForDisplay currenUnit;
                
                if (oldUnitGuid == Guid.Empty)
                {
                    currenUnit = VahedBusiness.GetCollection(ContextGuid).FirstOrDefault(x => x.Name == input);
                }
                else
                {
                    currenUnit = VahedBusiness.GetCollection(ContextGuid).FirstOrDefault(x =>
                        x.Name == input && x.Guid != oldUnitGuid);
                }

                // A unit not found by name is created with ChangeValue 1, using the name returned
                // by QuickFormInputValueAsync. An error there, or in the save, gives Guid.Empty.
                if (currenUnit == null)
                {
                    var tuple = await QuickFormInputValueAsync(input);
                    if (tuple.Item2.HasError)
                    {
                        return Guid.Empty;
                    }

                    var unit = new ProductUnitBusiness(ContextGuid) { Name = tuple.Item1, ChangeValue = 1 };
                    var res1 = await unit.SaveAsync();
                    if (res1.HasError)
                    {
                        return Guid.Empty;
                    }

                    return unit.Guid;
                }

                return currenUnit.Guid;
            }

            return Guid.Empty;
        }
#endif
        
        public Task<Guid> GetGroupGuidAsync(string input) => FindOrCreateProductGroupAsync(input);
#if OTHER_VERSION // the group lookup of another version, over ProductGroupBusiness.GetCollection, QuickFormInputValueAsync and EnCodeGeneratorType, which no part holds; FindOrCreateProductGroupAsync (.LoadAndGroups.cs) does it over the built PrdGroupBusiness
        public async Task<Guid> GetGroupGuidAsync(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                var currentGroup = ProductGroupBusiness.GetCollection(ContextGuid).FirstOrDefault(x => x.Name == input);
                // A missing group is created with NotCoding, using the name from
                // QuickFormInputValueAsync. Any error gives Guid.Empty, so the row is saved
                // without a group.
                if (currentGroup == null)
                {
                    var tuple = await QuickFormInputValueAsync(input);
                    if (tuple.Item2.HasError)
                    {
                        return Guid.Empty;
                    }

                    var unit = new ProductGroupBusiness(ContextGuid)
                        {Name = tuple.Item1, CodeGeneratorType = EnCodeGeneratorType.NotCoding};
                    var res1 = await unit.SaveAsync();
                    if (res1.HasError)
                    {
                        return Guid.Empty;
                    }

                    return unit.Guid;
                }

                return currentGroup.Guid;
            }

            return Guid.Empty;
        }
#endif

        private async Task<EntityCache.Business.FileInfoBusiness> GetImageAsync(Guid guid, string filePath,
            FileManagement_Parts part)
        {
            try
            {
                // No path, no folder or no file all give null, so a missing picture never fails
                // the row.
                if (string.IsNullOrEmpty(filePath))
                {
                    return null;
                }

                // A path that does not exist as given is tried relative to the Pictures folder
                // under the startup path. For example, "a.jpg" becomes StartupPath\Pictures\a.jpg.
                if (!File.Exists(filePath))
                {
                    var folder = Path.Combine(Application.StartupPath, "Pictures");
                    if (!Directory.Exists(folder))
                    {
                        return null;
                    }

                    filePath = Path.Combine(folder, filePath);
                    if (!File.Exists(filePath))
                    {
                        return null;
                    }
                }


                var secondryFile = new EntityCache.Business.FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };
                // The file info is created with no compression and tied to the product Guid and
                // the given part.
                var ss = await FileInfoCreator.CreateFileInfo(ContextGuid, secondryFile, filePath, ENCompressedMode.None, guid, part);
                if (ss.HasError)
                {
                    return null;
                }

                if (secondryFile == null)
                {
                    return null;
                }

                return secondryFile;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                return null;
            }
        }

#if OTHER_VERSION // the row of another version, a flat Excel_Products of its own (Name, Code, Sell1..8, StoreRooms, FileInfos, Kardex_FIFO_NEW...) that no part holds; GetProductAsync (.GetProduct.cs) builds the row over the built Excel_Products, and SaveItem saves that
        private async Task<Excel_Products> GetItemAsync(int index)
        {
            try
            {
                var exProduct = new Excel_Products();


                // The row keeps its Guid from the mapped column, or gets a new one. A cell that is
                // not a valid Guid makes Parse throw, so the whole row is logged and skipped.
                var guid = Guid.Parse(ucGuid.Value > -1 ? DGrid.Rows[index].Cells[ucGuid.Value].Value.ToString() : Guid.NewGuid().ToString());
                ListNames.Add(exProduct.Name);

                // An existing product is looked up by Sku first, by Slug when Sku is empty, and by
                // Guid only when that lookup returns null. Every field below then overwrites the
                // loaded product.
                exProduct = await Excel_Products.GetBySkuOrSlugAsync(ContextGuid,
                    !string.IsNullOrEmpty(ucSku.GetValue(DGrid, index))
                        ? ucSku.GetValue(DGrid, index)
                        : ucSlug.GetValue(DGrid, index)) ?? await Excel_Products.GetAsync(ContextGuid, guid);
                

                // Variation rows keep the stored code, name and reference code. Only non-variation
                // rows need a name.
                if (!IsVariation)
                {
                    exProduct.Code = ucCode.GetValue(DGrid, index);

                    var fetchedValue = ucName.GetValue(DGrid, index);

                    // A missing name returns null. SaveItem treats that as "nothing to save", not
                    // as an error, so the import goes on.
                    if (string.IsNullOrEmpty(fetchedValue)) return null;

                    exProduct.Name = fetchedValue;

                    exProduct.ReferenceCode = ucMappedId.GetValue(DGrid, index);
                }

                // A group named in the sheet takes priority over the form's default group.
                // SelectedGroupGuid yields Guid.Empty when nothing is selected.
                exProduct.ProductGroupGuid = !string.IsNullOrEmpty(ucGroup.GetValue(DGrid, index))
                    ? await GetGroupGuidAsync(ucGroup.GetValue(DGrid, index))
                    : SelectedGroupGuid;

                // An empty Guid excludes nothing, so any unit with this exact name is reused.
                exProduct.ProductUnitGuid = !string.IsNullOrEmpty(ucUnit.GetValue(DGrid, index))
                    ? await GetVahedGuidAsync(ucUnit.GetValue(DGrid, index), new Guid())
                    : Guid.Empty;
                

                // With no last-buy column, LastBuyAmount takes the loaded product's LastBuyPrice.
                exProduct.LastBuyAmount = ucLastBuy.Value > -1 ? 
                    ucLastBuy.GetValue(DGrid, index).GetDouble() : 
                    exProduct.LastBuyPrice;

                // The pack size is truncated, not rounded: 2.9 becomes 2.
                exProduct.NumberItemEachPack = ucScale1.Value > -1
                    ? (int)ucScale1.GetValue(DGrid, index).GetDouble()
                    : 0;

                exProduct.Barcode = ucBarcode1.Value > -1 ? ucBarcode1.GetValue(DGrid, index) : "";

                exProduct.IsNew = true;
                exProduct.Sell1 = ucSell1.Value > -1 ? ucSell1.GetValue(DGrid, index).GetDouble() : 0;
                // Kind and ProductType come from the kind currently selected in the combo, not
                // from the sheet, so every row gets the same pair.
                exProduct.Kind = (EnProductKind)ProductKindBindingSource.GetItemProperty("Kind");
                exProduct.ProductType = (EnProductType)ProductKindBindingSource.GetItemProperty("ProductType");
                exProduct.Kardex_FIFO_NEW(0);
                    exProduct.IsForSell = exProduct.ProductType == EnProductType.Commodity;
                
                exProduct.Sell2 = ucSell2.Value > -1 ? ucSell2.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell3 = ucSell3.Value > -1 ? ucSell3.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell4 = ucSell4.Value > -1 ? ucSell4.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell5 = ucSell5.Value > -1 ? ucSell5.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell6 = ucSell6.Value > -1 ? ucSell6.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell7 = ucSell7.Value > -1 ? ucSell7.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell8 = ucSell8.Value > -1 ? ucSell8.GetValue(DGrid, index).GetDouble() : 0;


                exProduct.VisitorPercent = ucVisitorPercent.Value > -1
                    ? ucVisitorPercent.GetValue(DGrid, index).GetDouble()
                    : 0;

                // TaxGuid must be set before Tax and Avarez, because both fall back to percentages
                // read from it. A tax code cell that does not parse as a Guid uses the fallback
                // from 4.GetTaxProductPercent().
                exProduct.TaxGuid = Guid.TryParse(ucTaxCode.GetValue(DGrid, index), out var temp) ? temp : 4.GetTaxProductPercent();

                exProduct.Tax = ucTaxPercent.Value > -1
                    ? ucTaxPercent.GetValue(DGrid, index).GetDouble()
                    : exProduct.TaxGuid.GetTaxPercent();
                exProduct.Avarez = ucAvarezPercent.Value > -1
                    ? ucAvarezPercent.GetValue(DGrid, index).GetDouble()
                    : (double)exProduct.TaxGuid.GetAvarezPercent();
                
                exProduct.Barcode1 = ucBarcode1.Value > -1 ? ucBarcode1.GetValue(DGrid, index) : "";
                exProduct.Barcode2 = ucBarcode2.Value > -1 ? ucBarcode2.GetValue(DGrid, index) : "";
                exProduct.Barcode3 = ucBarcode3.Value > -1 ? ucBarcode3.GetValue(DGrid, index) : "";
                exProduct.Barcode4 = ucBarcode4.Value > -1 ? ucBarcode4.GetValue(DGrid, index) : "";
                exProduct.Barcode5 = ucBarcode5.Value > -1 ? ucBarcode5.GetValue(DGrid, index) : "";

                // The product's current Unit2Guid is passed so that a unit with that Guid is never
                // matched by name here. Units 3 and 4 follow the same rule.
                exProduct.Unit2Guid = !string.IsNullOrEmpty(ucUnit2Guid.GetValue(DGrid, index))
                    ? await GetVahedGuidAsync(ucUnit2Guid.GetValue(DGrid, index), exProduct.Unit2Guid)
                    : Guid.Empty;

                exProduct.Unit2Name = !string.IsNullOrEmpty(ucUnit2Name.GetValue(DGrid, index))
                    ? ucUnit2Name.GetValue(DGrid, index)
                    : "";
                exProduct.Unit2Quantity =
                    ucUnit2Quantity.Value > -1 ? ucUnit2Quantity.GetValue(DGrid, index).GetDouble() : 0;

                exProduct.Unit3Guid = !string.IsNullOrEmpty(ucUnit3Guid.GetValue(DGrid, index))
                    ? await GetVahedGuidAsync(ucUnit3Guid.GetValue(DGrid, index), exProduct.Unit3Guid)
                    : Guid.Empty;
                exProduct.Unit3Name = !string.IsNullOrEmpty(ucUnit3Name.GetValue(DGrid, index))
                    ? ucUnit3Name.GetValue(DGrid, index)
                    : "";
                exProduct.Unit3Quantity =
                    ucUnit3Quantity.Value > -1 ? ucUnit3Quantity.GetValue(DGrid, index).GetDouble() : 0;

                exProduct.Unit4Guid = !string.IsNullOrEmpty(ucUnit4Guid.GetValue(DGrid, index))
                    ? await GetVahedGuidAsync(ucUnit4Guid.GetValue(DGrid, index), exProduct.Unit4Guid)
                    : Guid.Empty;

                exProduct.Unit4Name = !string.IsNullOrEmpty(ucUnit4Name.GetValue(DGrid, index))
                    ? ucUnit4Name.GetValue(DGrid, index)
                    : "";
                exProduct.Unit4Quantity =
                    ucUnit4Quantity.Value > -1 ? ucUnit4Quantity.GetValue(DGrid, index).GetDouble() : 0;


                exProduct.Description = !string.IsNullOrEmpty(ucDescription.GetValue(DGrid, index))
                    ? ucDescription.GetValue(DGrid, index)
                    : "";
                exProduct.LastSeen = DateTime.Now;
                exProduct.NameFa = !string.IsNullOrEmpty(ucName.GetValue(DGrid, index))
                    ? ucName.GetValue(DGrid, index)
                    : "";

               
                exProduct.Weight = ucWheight.Value > -1 ? ucWheight.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Width = ucWidth.Value > -1 ? ucWidth.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Length = ucLenght.Value > -1 ? ucLenght.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Height = ucHeight.Value > -1 ? ucHeight.GetValue(DGrid, index).GetDouble() : 0;
              


                exProduct.Gravity = 0.0;
                // Sell2 is zeroed here but assigned again from the sheet below, so the sheet
                // value, or 0, is what is kept.
                exProduct.Sell2 = 0.0;
               

                exProduct.ReadAt = DateTime.Now;

                exProduct.OrderPoint = ucOrderPoint.Value > -1 ? ucOrderPoint.GetValue(DGrid, index).GetDouble() : 0;

                exProduct.VisitorPercent =
                    ucVisitorPercent.Value > -1 ? ucVisitorPercent.GetValue(DGrid, index).GetDouble() : 0;

                exProduct.Sku = ucSku.Value > -1 ? ucSku.GetValue(DGrid, index) : "";
                exProduct.Slug = ucSlug.Value > -1 ? ucSlug.GetValue(DGrid, index) : "";

                exProduct.Sell1 = ucSell1.Value > -1 ? ucSell1.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell2 = ucSell2.Value > -1 ? ucSell2.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell3 = ucSell3.Value > -1 ? ucSell3.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell4 = ucSell4.Value > -1 ? ucSell4.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell5 = ucSell5.Value > -1 ? ucSell5.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell6 = ucSell6.Value > -1 ? ucSell6.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell7 = ucSell7.Value > -1 ? ucSell7.GetValue(DGrid, index).GetDouble() : 0;
                exProduct.Sell8 = ucSell8.Value > -1 ? ucSell8.GetValue(DGrid, index).GetDouble() : 0;

                // A second picture replaces FileInfos with a new one-item list, so pictures
                // already on a loaded product are dropped. The third picture is then appended to
                // that list.
                if (ucPic2.Value > -1)
                {
                    var secondryFile = await GetImageAsync(exProduct.Guid, DGrid.Rows[index].Cells[ucPic2.Value].Value.ToString(),
                        FileManagement_Parts.ProductPicture);

                    if (secondryFile != null)
                    {
                        var list = new List<FileInfoBusiness> { secondryFile }.ToList();
                        exProduct.FileInfos = list;
                    }
                }

                if (ucPic3.Value > -1)
                {
                    var secondryFile = await GetImageAsync(exProduct.Guid, DGrid.Rows[index].Cells[ucPic3.Value].Value.ToString(), FileManagement_Parts.ProductPicture);
                    if (secondryFile != null)
                    {
                        exProduct.FileInfos.Add(secondryFile);
                    }
                }

                if (ucImage.Value > -1)
                {
                    var primaryFile = await GetImageAsync(exProduct.Guid, DGrid.Rows[index].Cells[ucImage.Value].Value.ToString(),
                        FileManagement_Parts.Primary);
                    // When the primary picture cannot be found, the form's PrimaryFile is used, or
                    // a new empty file info if that reports an error.
                    exProduct.PrimaryFile = primaryFile ?? (PrimaryFile.HasError ? new FileInfoBusiness(ContextGuid) : PrimaryFile);
                }

                // The row product is passed as both master and variant, so any attribute links it
                // to itself and turns it into a Variable product.
                await FillAttributesAsync(exProduct, exProduct, index);
                
                var newFifo = Convert.ToDouble(ucKardexPrice.GetValue(DGrid, index).ToString().Replace(",", "")
                    .Replace(";", ""));

                // Opening stock is written only for a positive kardex price. If no amount column
                // is mapped, Amount keeps the parsed kardex price itself, because newFifo is
                // reused for both.
                if (Convert.ToDouble(newFifo) > 0)
                {
                    exProduct.Kardex_FIFO_NEW(exProduct.OrderPoint);

                    if (ucAmount.Value > -1)
                        newFifo = ucAmount.GetValue(DGrid, index).GetDouble();

                    // This relies on StoreRooms[0].Items[0] and its Kardexes[0] existing after
                    // Kardex_FIFO_NEW. If any list is empty, the index throws and the row is
                    // dropped through the catch.
                    exProduct.StoreRooms[0].Items[0].Amount = newFifo;
                    exProduct.StoreRooms[0].Items[0].TotalPrice = exProduct.Price;

                    exProduct.StoreRooms[0].Items[0].Barcode =
                        ucBarcode1.Value > -1 ? ucBarcode1.GetValue(DGrid, index) : "";
                    exProduct.StoreRooms[0].Items[0].Barcode2 =
                        ucBarcode2.Value > -1 ? ucBarcode2.GetValue(DGrid, index) : "";
                    exProduct.StoreRooms[0].Items[0].Barcode3 =
                        ucBarcode3.Value > -1 ? ucBarcode3.GetValue(DGrid, index) : "";
                    exProduct.StoreRooms[0].Items[0].Barcode4 =
                        ucBarcode4.Value > -1 ? ucBarcode4.GetValue(DGrid, index) : "";
                    exProduct.StoreRooms[0].Items[0].Barcode5 =
                        ucBarcode5.Value > -1 ? ucBarcode5.GetValue(DGrid, index) : "";

                    // A fresh Guid with a "-1" suffix gives each opening kardex its own code, even
                    // when several rows are imported in one run.
                    exProduct.StoreRooms[0].Items[0].Kardexes[0].Code = Guid.NewGuid() + "-1";
                    exProduct.StoreRooms[0].Items[0].Kardexes[0].Formula_OperationType = -1;
                    exProduct.StoreRooms[0].Items[0].Kardexes[0].OperationMode = 0;
                    exProduct.StoreRooms[0].Items[0].Kardexes[0].PriceSerial = 0;
                }

                // Barcode is set again from the first barcode column after the stock block, so it
                // matches Barcode1 and the opening stock item.
                exProduct.Barcode = ucBarcode1.Value > -1 ? ucBarcode1.GetValue(DGrid, index) : "";
                return exProduct;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e.ToString());
            }

            return null;
        }
#endif

        private async Task FillAttributesAsync(EntityCache.Business.ProductBusiness masterProduct, EntityCache.Business.ProductBusiness product, int index)
        {
            try
            {
                if (masterProduct == null || product == null)
                {
                    return;
                }

                var attributeName1 = ExcellManager.GetValue(DGrid, ucAttributeName1.Value, index);
                var attributeName2 = ExcellManager.GetValue(DGrid, ucAttributeName2.Value, index);
                var attributeName3 = ExcellManager.GetValue(DGrid, ucAttributeName3.Value, index);
                var attributeName4 = ExcellManager.GetValue(DGrid, ucAttributeName4.Value, index);
                var attributeName5 = ExcellManager.GetValue(DGrid, ucAttributeName5.Value, index);
                var attributeName6 = ExcellManager.GetValue(DGrid, ucAttributeName6.Value, index);

                var attributeValue1 = ExcellManager.GetValue(DGrid, ucAttributeValue1.Value, index);
                var attributeValue2 = ExcellManager.GetValue(DGrid, ucAttributeValue2.Value, index);
                var attributeValue3 = ExcellManager.GetValue(DGrid, ucAttributeValue3.Value, index);
                var attributeValue4 = ExcellManager.GetValue(DGrid, ucAttributeValue4.Value, index);
                var attributeValue5 = ExcellManager.GetValue(DGrid, ucAttributeValue5.Value, index);
                var attributeValue6 = ExcellManager.GetValue(DGrid, ucAttributeValue6.Value, index);

                // A pair is applied only when both its name and its value cells are non-empty. A
                // name without a value, or a value without a name, is ignored.
                if (!string.IsNullOrEmpty(attributeName1) && !string.IsNullOrEmpty(attributeValue1))
                {
                    await FillAttributeValueAsync(masterProduct, product, attributeName1, attributeValue1);
                }

                if (!string.IsNullOrEmpty(attributeName2) && !string.IsNullOrEmpty(attributeValue2))
                {
                    await FillAttributeValueAsync(masterProduct, product, attributeName2, attributeValue2);
                }

                if (!string.IsNullOrEmpty(attributeName3) && !string.IsNullOrEmpty(attributeValue3))
                {
                    await FillAttributeValueAsync(masterProduct, product, attributeName3, attributeValue3);
                }

                if (!string.IsNullOrEmpty(attributeName4) && !string.IsNullOrEmpty(attributeValue4))
                {
                    await FillAttributeValueAsync(masterProduct, product, attributeName4, attributeValue4);
                }

                if (!string.IsNullOrEmpty(attributeName5) && !string.IsNullOrEmpty(attributeValue5))
                {
                    await FillAttributeValueAsync(masterProduct, product, attributeName5, attributeValue5);
                }

                if (!string.IsNullOrEmpty(attributeName6) && !string.IsNullOrEmpty(attributeValue6))
                {
                    await FillAttributeValueAsync(masterProduct, product, attributeName6, attributeValue6);
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private async Task FillAttributeValueAsync(EntityCache.Business.ProductBusiness masterProduct, EntityCache.Business.ProductBusiness product, string attributeName,
            string attributeValue)
        {
            try
            {

                // Both names and both products are required. Empty input returns without creating
                // anything.
                if (masterProduct == null || product == null || string.IsNullOrEmpty(attributeValue) || string.IsNullOrEmpty(attributeName))
                {
                    return;
                }

                // The attribute is matched by exact name and created with the next ordinal when
                // missing.
                var attribute = await ProductAttributeBusiness.GetAsync(ContextGuid, attributeName);
                if (attribute == null)
                {
                    var nextOrdinal = await ProductAttributeBusiness.GetNextOrdinalAsync(ContextGuid);
                    attribute = ProductAttributeBusiness.GenerateNew(ContextGuid, attributeName, nextOrdinal);
                }

              
                if (!string.IsNullOrEmpty(attributeValue))
                {
                    var res = new ReturnedSaveFuncInfo();
                    // Values are matched by exact, case-sensitive name. Only a new value saves the
                    // attribute; for an existing value res stays empty and the linking below still
                    // runs.
                    var duplicateValue = attribute.DetailList?.FirstOrDefault(q => q.Name == attributeValue);
                    if (duplicateValue == null)
                    {
                        duplicateValue = ProductAttributeValueBusiness.GenerateNew(ContextGuid, attributeValue, attribute.Guid);
                        await attribute.AddDetailAsync(duplicateValue);
                        
                        res.AddReturnedValue(await attribute.SaveAsync(system, default, sendToServer: true));
                    }

                    if (!res.HasError)
                    {
                        
                        // The variant points at its master, and the master is forced to Variation
                        // kind before the attribute and relation are added.
                        product.MasterGuid = masterProduct.Guid;
                        if (masterProduct.Kind != EnProductKind.Variation)
                        {
                            masterProduct.Kind = EnProductKind.Variation;
                        }

                        masterProduct.AddAttributeGuid(attribute.Guid );
                        
                        await masterProduct.AddAttributeAsync(product);

                        await masterProduct.AddAttributeRelationAsync(
                            new ProductAttributeRelationBusiness(ContextGuid)
                            {
                                AttributeValueGuid = duplicateValue.Guid,
                                ContextGuid = ContextGuid,
                                ProductGuid = product.Guid,
                                AttributeGuid = attribute.Guid
                            });
                        
                    }

                   
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Errors from building or saving one row are gathered into a single result. A null item,
        /// meaning a skipped row, adds nothing and counts as success.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveItem(int i , CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var item = await GetProductAsync(i);

                if (item != null)
                {
                   ret.AddReturnedValue(await item.SaveAsync(token));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        private async Task FixProductSkuAndSlugAsync(EntityCache.Business.ProductBusiness item)
        {
            try
            {
                if (item == null)
                {
                    return;
                }

                var index = 0;

                if (string.IsNullOrEmpty(item.Sku))
                {
                    var sku = PacketParser.Text.WordPressFixSlugOrSku(item.Name).TrimEnd();

                    var duplicate = await EntityCache.Business.ProductBusiness.GetBySkuAsync(ContextGuid, sku);
                    while (duplicate != null)
                    {
                        index++;
                        if (sku.Length >= 39 && index <= 9)
                        {
                            sku = sku.Substring(0, sku.Length - 2);
                        }
                        else if (sku.Length >= 39 && index >= 10)
                        {
                            sku = sku.Substring(0, sku.Length - 3);
                        }

                        if (sku.EndsWith("_"))
                        {
                            sku = sku.Substring(0, sku.Length - 1);
                        }

                        sku = PacketParser.Text.WordPressFixSlugOrSku($"{sku}_{index}");
                        duplicate = await EntityCache.Business.ProductBusiness.GetBySkuAsync(ContextGuid, sku);
                    }

                    item.Sku = PacketParser.Text.WordPressFixSlugOrSku(sku).TrimEnd();
                }

                if (string.IsNullOrEmpty(item.Slug))
                {
                    var sku = PacketParser.Text.WordPressFixSlugOrSku(item.Name).TrimEnd();

                    var duplicate = await EntityCache.Business.ProductBusiness.GetBySlugAsync(ContextGuid, sku);
                    while (duplicate != null)
                    {
                        if (sku.Length >= 39 && index <= 9)
                        {
                            sku = sku.Substring(0, sku.Length - 2);
                        }
                        else if (sku.Length >= 39 && index >= 10)
                        {
                            sku = sku.Substring(0, sku.Length - 3);
                        }

                        if (sku.EndsWith("_"))
                        {
                            sku = sku.Substring(0, sku.Length - 1);
                        }

                        sku = PacketParser.Text.WordPressFixSlugOrSku($"{sku}_{index}");
                        duplicate = await EntityCache.Business.ProductBusiness.GetBySlugAsync(ContextGuid, sku);
                        index++;
                    }

                    item.Slug = PacketParser.Text.WordPressFixSlugOrSku(sku).TrimEnd();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public frmProductExcellNew()
        {
            InitializeComponent();

            IsAdd = false;
            // The lists load when the window opens; Dispose cancels a load still running.
            _loadDataToken = new CancellationTokenSource();
            Load += async (s, e) => await LoadDataAsync(_loadDataToken.Token);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can run twice, once from FormClosed and again from the framework, so
                // repeated calls return early.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                // Pending loads are cancelled before the token source is disposed, so no load
                // keeps using a disposed source.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        
        private void frmProductExcellNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #region Event Handler

        private void frmProductExcellNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Escape closes with Cancel, and F5 runs the same path as the OK button.
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void btnSelectGroup_OnClick(object sender, EventArgs e)
        {
            try
            {
                using var f = new frmProductGroupMainNew(ContextGuid);
                this.CheckVisibility(nameof(btnSelectGroup_OnClick));
                // The picked group is applied only when the dialog returns OK with a non-empty
                // group Guid.
                if (f.ShowDialog(this) != DialogResult.OK || f?.CurrentGroup?.Guid == Guid.Empty)
                {
                    return;
                }

                cmbGroup.SelectedValue = f.CurrentGroup.Guid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.ToString());
            }
        }

        private void chbGroup_CheckedChanged(object sender, EventArgs e)
        {
            // The default-group combo and its picker button are usable only while the checkbox is
            // ticked.
            btnSelectGroup.Enabled = cmbGroup.Enabled = chbGroup.Checked;
        }

        private void BTNSelectFile_OnClick(object sender, EventArgs e)
        {
            try
            {
                var openFileDialog1 = new OpenFileDialog()
                {
                    Multiselect = false
                };
                this.CheckVisibility(nameof(BTNSelectFile_OnClick));
                // The grid is reloaded only when a file is chosen. Cancelling keeps the previous
                // file and grid.
                if (openFileDialog1.ShowDialog(this) != DialogResult.OK) return;
                txtFileAddress.Text = openFileDialog1.FileName;
                LoadDataGridView(openFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            // The Enabled flag guards against a second run, for example F5 pressed while rows
            // are still saving. It is set back to true only in finally.
            if (!btnOk.Enabled) return;
            var res = new ReturnedSaveFuncInfo();
            frmProgress frm = null;
            try
            {
                 frm = new frmProgress(ContextGuid, DGrid.RowCount - 1);
                DGrid.Focus();
                ListNames.Clear();

                if (btnOk.Enabled)
                {

                    btnOk.Enabled = false;
                    // Returning here still runs finally, so the error is shown and the form stays
                    // open.
                    if (DGrid.RowCount == 0)
                    {
                        res.AddError(PacketParser.Utilities.GetTranslate("هیچ داده ای جهت ثبت وجود ندارد"));
                        return;
                    }

                    // A code column at index 0 or below counts as unmapped here. Adding without
                    // codes is refused while the "use sheet code" option, index 0, is selected.
                    if (ucCode.Value <= 0 && CMBNoCode.SelectedIndex == 0 && IsAdd)
                    {
                        
                        res.AddError(PacketParser.Utilities.GetTranslate("در این حالت کد کالا نمی تواند خالی باشد . لطفا یا کد کالا را پر نمایید و یا گزینه کد گذاری مجدد کالاهای فاقد کد را انتخاب کنید"));
                        ucCode.Focus();
                        return;
                    }

                    frm.Show(this);
                    
                    // Rows are saved in order, and the loop stops at the first failing row.
                    // Earlier rows stay saved.
                    for (var i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        frm.Level = i;
                        // The default token is passed, so the save of a row cannot be cancelled
                        // midway.
                        res.AddReturnedValue(await SaveItem(i , default));
                        
                        if (res.HasError)
                        {
                            return;
                        }
                       
                       
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                frm.Close();
                frm.Dispose();
                btnOk.Enabled = true;
                // The form closes with OK only when no row reported an error. Otherwise the
                // gathered messages are shown and the form stays open.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }

                
            }
        }
        
        #endregion
    }
}
