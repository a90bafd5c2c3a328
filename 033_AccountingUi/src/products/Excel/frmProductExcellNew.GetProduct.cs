/*
 * Builds one Excel_Products import item from a single grid row of a product spreadsheet and
 * returns null when the row should be skipped. When the duplicate-code option asks for mapping,
 * the row is first matched to an existing product by the current mapping key (mapped id, SKU, code
 * or Guid), and that match seeds the factory item. The form's IsAdd flag decides how each cell is
 * applied: in add mode every column is written, and in edit mode only non-empty cells overwrite
 * the matched product. Calls share ListNames, so each accepted name is checked against the names
 * of the rows handled before it. Any exception is logged and turns the row into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Filters;
using FormCustom;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;
using CurrencyText = PacketParser.Text;

namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {
        /// <summary>
        /// Returns the import item for grid row index, or null when the row is dropped. A row is
        /// dropped for an empty name, a duplicate name under the chosen policy, no code, an
        /// unmatched code mapping, a missing variation parent, or any exception. Every grid read
        /// passes index and takes its column from the matching uc control's Value.
        /// </summary>
        private async Task<Excel_Products?> GetProductAsync(int index)
        {
            // Every throw below lands in the catch at the end, including the ArgumentNullException
            // and NotImplementedException raised for bad mapping keys. Callers therefore never see
            // an exception, only null.
            try
            {
                /* Start Generating Product
                 * فرآیند بر اساس نوع نگاشت، متغیر محصول مورد نظر را مقدار دهی می کند
                 */
                ProductBusiness? product = null;
                // Matching against an existing product happens only when the duplicate-code combo
                // is on its third entry (index 2) and a mapping type is set. For any other
                // selection, product stays null and the row reaches the factory unmatched.
                if ((CMBDuplicateCode.SelectedIndex == 2) && CurrentMappingType != null)
                {
                    switch (CurrentMappingType.Key)
                    {
                        case EnProductMappingKey.MappedId:
                            {
                                var mappedId = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucMappedId.Value, index);
                                // An empty key is an error only in edit mode. In add mode the
                                // lookup still runs with the empty value, and product stays null
                                // if nothing is found.
                                if (string.IsNullOrEmpty(mappedId) && !IsAdd)
                                {
                                    throw new ArgumentNullException(Utilities.GetTranslate("کلید نگاشت کالا خالی وارد شده"));
                                }

                                // A mapped-id lookup that finds nothing leaves product null, and
                                // the row continues as unmatched rather than being dropped.
                                product =
                                    await ProductBusiness.GetByMappedIdAsync(ContextGuid, mappedId, CancellationToken.None).ConfigureAwait(false);
                            }
                            break;
                        case EnProductMappingKey.Sku:
                            {
                                var mappedSku = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucSku.Value, index);
                                if (string.IsNullOrEmpty(mappedSku) && !IsAdd)
                                {
                                    throw new ArgumentNullException(Utilities.GetTranslate("Sku کالا خالی وارد شده"));
                                }

                                // The SKU key follows the mapped-id rules: an empty cell matters
                                // only in edit mode, and no match keeps product null.
                                product = await ProductBusiness.GetBySkuAsync(ContextGuid, mappedSku).ConfigureAwait(false);
                            }
                            break;
                        case EnProductMappingKey.Code:
                            {
                                // The code cell is normalised with FixString, trimmed and then
                                // passed through GetPrdCodeAsync. This is the same chain later
                                // used for code1, so the lookup key and the stored code are
                                // derived alike.
                                var code = await GetPrdCodeAsync(PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucCode.Value, index)).Trim())
                                                .ConfigureAwait(false);
                                if (string.IsNullOrEmpty(code) && !IsAdd)
                                {
                                    throw new ArgumentNullException(Utilities.GetTranslate("کد کالا خالی وارد شده"));
                                }

                                ProductCompactBusiness? microManageProductBusiness = await ProductCompactBusiness.GetAsync(ContextGuid, code, EnSystem.Accounting).ConfigureAwait(false);
                                // Unlike the other keys, a code with no compact product match
                                // drops the whole row here instead of continuing with product
                                // null.
                                if (microManageProductBusiness == null)
                                {
                                    return null;
                                }

                                // The compact record found by code is expanded with
                                // GetFullProductAsync, and the full product seeds the item.
                                product = await microManageProductBusiness.GetFullProductAsync().ConfigureAwait(false);
                            }
                            break;
                        case EnProductMappingKey.Guid:
                            // بازیافت شناسه کالا
                            {
                                var guid = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucGuid.Value, index);
                                // The Guid key is stricter than the others. An empty or unparsable
                                // Guid throws in both add and edit mode, so a Guid-mapped sheet
                                // needs a valid Guid in every row.
                                if (!string.IsNullOrEmpty(guid) && Guid.TryParse(guid, out Guid mappedPrdGuid))
                                {
                                    product = await ProductBusiness.GetAsync(ContextGuid, mappedPrdGuid).ConfigureAwait(false);
                                }
                                else
                                {
                                    throw new ArgumentNullException(Utilities.GetTranslate("شناسه کالا خالی وارد شده"));
                                }
                            }
                            break;
                        default:
                            // An unknown mapping key also ends in the catch below, so the row is
                            // logged and returns null.
                            throw new NotImplementedException("کلید نگاشت نامعتبر");
                    }
                }

                // The item is built from the matched product, or from null when no match was
                // attempted or found. The factory gets the same ContextGuid as every lookup in
                // this method.
                var item = await Excel_Products.GetFactoryAsync(ContextGuid, product).ConfigureAwait(false);
                // ProductType from the form is applied in both modes, so it also overwrites the
                // type of a matched product.
                item.Product.Type = ProductType;
                // A null cell becomes an empty string, so the tests below treat a missing cell and
                // a blank cell the same.
                var name = (FormCustom.Excel.ExcellManager.GetValue(DGrid, ucName.Value, index))?.FixString() ?? "";
                // The pattern IsAdd || (!IsAdd && x), used throughout, reduces to IsAdd || x.
                // Adding writes every column, even when empty, while editing writes only non-empty
                // cells and otherwise keeps the matched product's value. For example, an edit with
                // a blank name cell keeps the existing name.
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(name)))
                {
                    item.Product.Name = name;
                }

                // بازیافت کالاهایی که نام تکراری با سایر کالاها داشته باشد
                if (string.IsNullOrEmpty(item.Product.Name) is true)
                {
                    // A product still nameless after this step is skipped, such as a new row whose
                    // name cell is blank.
                    return null;
                }
                else if (CMBDuplicateName.SelectedIndex == 0 &&
                    ListNames.Contains(item.Product.Name))
                {
                    // On the first duplicate-name option, a name already in ListNames from an
                    // earlier row drops this row.
                    return null;
                }
                else if (CMBDuplicateName.SelectedIndex == 1)
                {
                    // The second option checks the names of earlier rows first and then the stored
                    // products.
                    if (ListNames.Contains(item.Product.Name))
                    {
                        return null;
                    }

                    // نام تکراری در اکسل موجود نیست
                    ProductCompactFilter productFilter = new()
                    {
                        SearchText = item.Product.Name
                    };
                    // Compact products of the current system are searched with the name as the
                    // filter text.
                    var noDuplicateName = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, productFilter).ConfigureAwait(false);
                    // The search result is narrowed to exact name equality before counting. A null
                    // result counts as no duplicate, because the lifted comparison of a null count
                    // with 0 is false.
                    if (noDuplicateName?.Where(x => x.Name == item.Product.Name).ToList().Count > 0)
                    {
                        return null;
                    }
                }

                // The name joins the list the next rows are checked against.
                ListNames.Add(item.Product.Name);

                // اضافه کردن سایر اطلاعات کالا
                var code1 = await GetPrdCodeAsync(PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucCode.Value, index)).Trim()).ConfigureAwait(false);
                // ListNames already holds this row's name here, so a row dropped by the code check
                // below still counts as a taken name for later rows. In edit mode an empty code
                // cell keeps the matched product's IdProduct and Code.
                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(code1))))
                {
                    item.Product.IdProduct = code1;
                    // The numeric Code is parsed from the same text that is stored as IdProduct.
                    item.Product.Code = Utilities.ParseToLong(code1);
                }

                if (item.Product.Code == 0 && string.IsNullOrEmpty(item.Product.IdProduct))
                {
                    // A row is dropped only when Code is 0 and IdProduct is empty together. In
                    // edit mode, a row with a blank code cell passes if the matched product
                    // already has a code.
                    return null;
                }

                // GetVahedGuidAsync receives both the unit cell text and the product's current
                // GuidVahed. An empty Guid result counts as no unit, which edit mode ignores.
                Guid vahedGuid = await GetVahedGuidAsync(PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit.Value, index)).Trim(), item.Product.GuidVahed).ConfigureAwait(false);
                if (IsAdd || (!IsAdd && vahedGuid != Guid.Empty))
                {
                    item.Product.GuidVahed = vahedGuid;
                }

                // '#' characters are removed from the group cell before the lookup. In add mode
                // the resulting Guid is added to the group relations even when it is empty; in
                // edit mode only a non-empty Guid is added.
                Guid groupGuid = await GetGroupGuidAsync(PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucGroup.Value, index).Replace("#", "")).Trim()).ConfigureAwait(false);
                if (IsAdd || (!IsAdd && groupGuid != Guid.Empty))
                {
                    item.Product.AddToGroupRelationList(groupGuid);
                }

                // Buy prices are read as decimals straight from the grid. Buy1 to buy3 and last
                // buy later become the four buy price entries.
                var buy1 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucBuy1.Value, index);
                var buy2 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucBuy2.Value, index);
                var buy3 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucBuy3.Value, index);
                var lastBuy = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucLastBuy.Value, index);
                // Description and the eight technical values are normalised with FixString as they
                // are read. The size, weight and visitor cells stay raw strings so their emptiness
                // can be tested before ParseToDecimal.
                var desc = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucDescription.Value, index));
                var visitor = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucVisitorPercent.Value, index);
                var l = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucLenght.Value, index);
                var h = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucHeight.Value, index);
                var wg = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucWheight.Value, index);
                var wt = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucWidth.Value, index);

                var tech1 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical1.Value, index));
                var tech2 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical2.Value, index));
                var tech3 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical3.Value, index));
                var tech4 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical4.Value, index));
                var tech5 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical5.Value, index));
                var tech6 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical6.Value, index));
                var tech7 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical7.Value, index));
                var tech8 = PacketParser.Text.FixString(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTechnical8.Value, index));

                // Sell prices one to eight are read as decimals, like the buy prices.
                var sell1 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell1.Value, index);
                var sell2 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell2.Value, index);
                var sell3 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell3.Value, index);
                var sell4 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell4.Value, index);
                var sell5 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell5.Value, index);
                var sell6 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell6.Value, index);
                var sell7 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell7.Value, index);
                var sell8 = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucSell8.Value, index);

                var orderPoint = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucOrderPoint.Value, index);
                // The SKU cell is read again, apart from the mapping lookup, so it also feeds the
                // Sku property when SKU is not the mapping key.
                var sku = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucSku.Value, index);
                var slug = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucSlug.Value, index);


                var taxName = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTaxName.Value, index);
                var taxCode = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucTaxCode.Value, index);
                // The tax percent is read as a decimal and is used below only to decide IsTax.
                var taxPercent = FormCustom.Excel.ExcellManager.GetDecimalValue(DGrid, ucTaxPercent.Value, index);

                // Image and barcode cells are kept as raw strings; GetImageAsync and the barcode
                // checks below decide what becomes of them.
                var pic1 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucImage.Value, index);
                var pic2 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucPic2.Value, index);
                var pic3 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucPic3.Value, index);
                var barcode1 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucBarcode1.Value, index);
                var barcode2 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucBarcode2.Value, index);
                var barcode3 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucBarcode3.Value, index);
                var barcode4 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucBarcode4.Value, index);
                var barcode5 = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucBarcode5.Value, index);

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(desc))))
                {
                    item.Product.Description = desc;
                }

                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(visitor)))
                {
                    // The visitor percent cell goes into BPercent1.
                    item.Product.BPercent1 = Utilities.ParseToDecimal(visitor);
                }

                // Width, length, height and weight parse their cells only after the emptiness
                // test, so an edit with a blank size cell keeps the stored value.
                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(wt))))
                {
                    item.Product.Width = Utilities.ParseToDecimal(wt);
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(l))))
                {
                    item.Product.Length = Utilities.ParseToDecimal(l);
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(h))))
                {
                    item.Product.Height = Utilities.ParseToDecimal(h);
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(wg))))
                {
                    item.Product.Weight = Utilities.ParseToDecimal(wg);
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(orderPoint))))
                {
                    // The order point goes into the Min of the item's PrdAnbar record, not onto
                    // the product.
                    item.PrdAnbar.Min = Utilities.ParseToDecimal(orderPoint);
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(sku))))
                {
                    // In edit mode sku is already known to be non-empty here, so the null guard
                    // matters only in add mode. There a missing cell becomes an empty string,
                    // which the SKU and slug fill-in near the end then handles.
                    item.Product.Sku = sku?.FixString() ?? "";
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(slug))))
                {
                    item.Product.Slug = slug?.FixString() ?? "";
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(taxName))))
                {
                    // Tax name and code are set through setter methods, each given a
                    // FixString-normalised value or an empty string.
                    item.Product.SetTaxName(taxName?.FixString() ?? "");
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(taxCode))))
                {
                    item.Product.SetTaxCode(taxCode?.FixString() ?? "");
                }

                // Only a non-zero tax percent changes anything, and it sets IsTax to true. A zero
                // percent leaves IsTax as the item already had it, in both modes.
                if (taxPercent != 0)
                {
                    item.Product.IsTax = true;
                }

                /*tech1*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech1)))
                {
                    // Each of the eight technical columns becomes one PrdTechnicalBusiness whose
                    // TechnicalType is the column number, 1 to 8. Each carries the row's code1, a
                    // fresh Guid and the current product Guid. In add mode all eight are added,
                    // even those with empty names.
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech1,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 1
                        });
                }
                /*tech2*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech2)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech2,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 2
                        });
                }
                /*tech3*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech3)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech3,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 3
                        });
                }
                /*tech4*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech4)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech4,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 4
                        });
                }
                /*tech5*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech5)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech5,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 5
                        });
                }
                /*tech6*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech6)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech6,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 6
                        });
                }
                /*tech7*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech7)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech7,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 7
                        });
                }
                /*tech8*/
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(tech8)))
                {
                    item.TechnicalList.Add(
                        new PrdTechnicalBusiness(ContextGuid)
                        {
                            Code = code1,
                            Name = tech8,
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            ProductGuid = item.Product.Guid,
                            Status = true,
                            TechnicalType = 8
                        });
                }

                // Existing price levels are read so each price reuses the level Guid of the
                // matching type and ordinal. Buy columns map to Buy ordinals 10 to 13
                // (buy1, buy2, buy3, last buy) and sell columns to Sell ordinals 1 to 8.
                // Without a match the ParentDefaults level is used. More than one match makes
                // SingleOrDefault throw, which skips the row.
                var prices = await item.Product.GetAllPricesAsync().ConfigureAwait(false);
                // priceList only collects candidate prices. Nothing reaches the product's price
                // list until AddRangeToPriceListAsync below.
                List<ProductPriceRelationBusiness> priceList = new List<ProductPriceRelationBusiness>();
                // Buy
                if (IsAdd || (!IsAdd && buy1 != 0))
                {
                    // Each entry gets a fresh Guid, ServerStatus 0 and the same Type as the level
                    // it is matched against. The Price is the decimal read from the cell.
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = buy1,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Buy && q.Ordinal == 10)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Buy1,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Buy
                    });
                }

                if (IsAdd || (!IsAdd && buy2 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = buy2,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Buy && q.Ordinal == 11)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Buy2,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Buy
                    });
                }

                if (IsAdd || (!IsAdd && buy3 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = buy3,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Buy && q.Ordinal == 12)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Buy3,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Buy
                    });
                }

                // Last buy is the fourth buy level, ordinal 13, after the three numbered buy
                // prices at 10 to 12.
                if (IsAdd || (!IsAdd && lastBuy != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = lastBuy,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Buy && q.Ordinal == 13)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.LastBuy,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Buy
                    });
                }

                // Sell
                if (IsAdd || (!IsAdd && sell1 != 0))
                {
                    // Sell entries follow the same rules: ordinals 1 to 8 match sell1 to sell8,
                    // with the ParentDefaults sell levels as fallbacks.
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell1,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 1)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell1,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell2 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell2,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 2)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell2,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell3 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell3,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 3)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell3,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell4 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell4,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 4)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell4,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell5 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell5,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 5)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell5,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell6 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell6,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 6)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell6,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell7 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell7,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 7)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell7,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                if (IsAdd || (!IsAdd && sell8 != 0))
                {
                    priceList.Add(new ProductPriceRelationBusiness(ContextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = sell8,
                        PriceLevelGuid = prices?.SingleOrDefault(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == 8)?.PriceLevelGuid ?? ParentDefaults.PriceLevel.Sell8,
                        ProductGuid = item.Product.Guid,
                        ServerStatus = 0,
                        Type = EnPriceLevelType.Sell
                    });
                }

                // Entries with a price of 0 or less are removed here. This drops the zero entries
                // that add mode creates unconditionally; for example, sell3 of 0 in add mode
                // yields no sell-3 relation.
                priceList = priceList?.Where(x => x.Price > 0)?.ToList();
                if (priceList is not null && priceList.Any())
                {
                    // Only a non-empty list is passed on, so a row with no positive price adds
                    // nothing to the product's prices.
                    await item.Product.AddRangeToPriceListAsync(priceList).ConfigureAwait(false);
                }

                // واحد دوم
                var v2Guid = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit2Guid.Value, index);
                // For the second unit, a Guid cell wins when present; otherwise the unit is found
                // by name or created.
                var v2Name = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit2Name.Value, index);
                // This runs in both modes, so in edit mode an empty Guid cell clears V2Guid before
                // the name lookup. A non-empty cell that is not a valid Guid makes Guid.Parse
                // throw, and the row returns null from the catch.
                item.Product.V2Guid = (string.IsNullOrEmpty(v2Guid))
                                      ? null : Guid.Parse(v2Guid);
                // The quantity is also written in both modes, whether or not its cell is blank.
                item.Product.V2Qt = Utilities.ParseToDecimal(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit2Quantity.Value, index));
                if (item.Product?.V2Guid == null || item.Product?.V2Guid == Guid.Empty)
                {
                    if (string.IsNullOrEmpty(v2Name) == false)
                    {
                        // With no Guid, the unit is looked up by the name cell, and a missing unit
                        // is created.
                        PrdVahedBusiness? v2 = await PrdVahedBusiness.GetByNameAsync(ContextGuid, v2Name).ConfigureAwait(false);
                        if (v2 == null)
                        {
                            v2 = new PrdVahedBusiness(ContextGuid)
                            {
                                Status = true,
                                Name = CurrencyText.FixString(v2Name),
                                Guid = Guid.NewGuid()
                            };
                            // The new unit is saved at once, before the row is complete, so it
                            // remains even if a later step returns null for this row.
                            await v2.SaveAsync(system).ConfigureAwait(false);
                        }
                        // Whether found or newly created, the unit's Guid ends up in V2Guid.
                        item.Product.V2Guid = v2.Guid;
                    }
                }

                // واحد سوم
                var v3Guid = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit3Guid.Value, index);
                var v3Name = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit3Name.Value, index);
                // The third and fourth units follow the same rules as the second, each with its
                // own Guid, name and quantity columns.
                item.Product.V3Guid = (string.IsNullOrEmpty(v3Guid))
                                      ? null : Guid.Parse(v3Guid);
                item.Product.V3Qt = Utilities.ParseToDecimal(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit3Quantity.Value, index));
                if (item.Product?.V3Guid == null || item.Product?.V3Guid == Guid.Empty)
                {
                    if (string.IsNullOrEmpty(v3Name) == false)
                    {
                        PrdVahedBusiness? v3 = await PrdVahedBusiness.GetByNameAsync(ContextGuid, v3Name).ConfigureAwait(false);
                        if (v3 == null)
                        {
                            v3 = new PrdVahedBusiness(ContextGuid)
                            {
                                Status = true,
                                Name = CurrencyText.FixString(v3Name),
                                Guid = Guid.NewGuid()
                            };
                            await v3.SaveAsync(system).ConfigureAwait(false);
                        }
                        item.Product.V3Guid = v3.Guid;
                    }
                }

                // واحد چهارم
                var v4Guid = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit4Guid.Value, index);
                var v4Name = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit4Name.Value, index);
                item.Product.V4Guid = (string.IsNullOrEmpty(v4Guid))
                                      ? null : Guid.Parse(v4Guid);
                item.Product.V4Qt = Utilities.ParseToDecimal(FormCustom.Excel.ExcellManager.GetValue(DGrid, ucUnit4Quantity.Value, index));
                if (item.Product?.V4Guid == null || item.Product?.V4Guid == Guid.Empty)
                {
                    if (string.IsNullOrEmpty(v4Name) == false)
                    {
                        PrdVahedBusiness? v4 = await PrdVahedBusiness.GetByNameAsync(ContextGuid, v4Name).ConfigureAwait(false);
                        if (v4 == null)
                        {
                            v4 = new PrdVahedBusiness(ContextGuid)
                            {
                                Status = true,
                                Name = CurrencyText.FixString(v4Name),
                                Guid = Guid.NewGuid()
                            };
                            await v4.SaveAsync(system).ConfigureAwait(false);
                        }
                        item.Product.V4Guid = v4.Guid;
                    }
                }

                /*Image Parts*/

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(pic1))))
                {
                    // The first image is stored as PicPrd (the main picture), the second and third under
                    // OtherPrdPics. An image for which GetImageAsync returns null is left out.
                    var pic = await GetImageAsync(item.Product.Guid, pic1, FileManagement_Parts.PicPrd).ConfigureAwait(false);
                    // In add mode GetImageAsync is called even for an empty cell; only a non-null
                    // result is kept.
                    if (pic is not null)
                    {
                        item.ListFileInfo.Add(pic);
                    }
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(pic2))))
                {
                    // pic2 and pic3 are both filed under OtherPrdPics, so they differ only by
                    // their order in ListFileInfo.
                    var pic = await GetImageAsync(item.Product.Guid, pic2, FileManagement_Parts.OtherPrdPics).ConfigureAwait(false);
                    if (pic is not null)
                    {
                        item.ListFileInfo.Add(pic);
                    }
                }

                if ((IsAdd || (!IsAdd && !string.IsNullOrEmpty(pic3))))
                {
                    var pic = await GetImageAsync(item.Product.Guid, pic3, FileManagement_Parts.OtherPrdPics).ConfigureAwait(false);
                    if (pic is not null)
                    {
                        item.ListFileInfo.Add(pic);
                    }
                }

                /*Barcode Parts*/
                //در صورت نداشتم بارکد مشابه شناسه را اضافه نکند
                if (!string.IsNullOrEmpty(barcode1) && barcode1 != item.Product.IdProduct && item.BarcodeList?.Any(q => q.BarCode == barcode1) != true)
                {
                    // Ordinal continues after any barcodes already in the list; with two present,
                    // this one gets 3. Barcodes are added in both modes, but only for non-empty
                    // cells not already in the list.
                    item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
                    {
                        BarCode = barcode1,
                        Ordinal = (short)(item.BarcodeList?.Any() == true ? item.BarcodeList.Count + 1 : 1),
                        CreateDate = DateTime.Now,
                        PrdGuid = item.Product.Guid,
                        Quantity = 1,
                    });
                }

                // Each barcode check sees the barcodes added by earlier columns, so a code
                // repeated across columns is added once. For example, if barcode1 and barcode2 are
                // equal, the second test finds it in the list and skips it.
                if (!string.IsNullOrEmpty(barcode2) && barcode2 != item.Product.IdProduct && item.BarcodeList?.Any(q => q.BarCode == barcode2) != true)
                {
                    item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
                    {
                        BarCode = barcode2,
                        Ordinal = (short)(item.BarcodeList?.Any() == true ? item.BarcodeList.Count + 1 : 1),
                        CreateDate = DateTime.Now,
                        PrdGuid = item.Product.Guid,
                        Quantity = 1,
                    });
                }

                if (!string.IsNullOrEmpty(barcode3) && barcode3 != item.Product.IdProduct && item.BarcodeList?.Any(q => q.BarCode == barcode3) != true)
                {
                    item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
                    {
                        BarCode = barcode3,
                        Ordinal = (short)(item.BarcodeList?.Any() == true ? item.BarcodeList.Count + 1 : 1),
                        CreateDate = DateTime.Now,
                        PrdGuid = item.Product.Guid,
                        Quantity = 1,
                    });
                }

                if (!string.IsNullOrEmpty(barcode4) && barcode4 != item.Product.IdProduct && item.BarcodeList?.Any(q => q.BarCode == barcode4) != true)
                {
                    item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
                    {
                        BarCode = barcode4,
                        Ordinal = (short)(item.BarcodeList?.Any() == true ? item.BarcodeList.Count + 1 : 1),
                        CreateDate = DateTime.Now,
                        PrdGuid = item.Product.Guid,
                        Quantity = 1,
                    });
                }

                if (!string.IsNullOrEmpty(barcode5) && barcode5 != item.Product.IdProduct && item.BarcodeList?.Any(q => q.BarCode == barcode5) != true)
                {
                    item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
                    {
                        BarCode = barcode5,
                        Ordinal = (short)(item.BarcodeList?.Any() == true ? item.BarcodeList.Count + 1 : 1),
                        CreateDate = DateTime.Now,
                        PrdGuid = item.Product.Guid,
                        Quantity = 1,
                    });
                }

                // In add mode Kind is always set, to 0 when no kind is chosen. In edit mode it
                // changes only when a kind is selected.
                if (IsAdd || (!IsAdd && CurrentKind != null))
                {
                    item.Product.Kind = CurrentKind?.Kind ?? 0;
                }

                var mappId = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucMappedId.Value, index);
                if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(mappId)))
                {
                    // MappId is taken from the mapped-id column even when the mapping key is
                    // something else.
                    item.Product.MappId = mappId;
                }

                var prdGuid = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucGuid.Value, index);
                // Only in add mode does the Guid column set the product's Guid; in edit mode it
                // serves only as a lookup key. An unparsable Guid is ignored here instead of
                // throwing.
                if (IsAdd && !string.IsNullOrEmpty(prdGuid) && Guid.TryParse(prdGuid, out Guid prdGuid2))
                {
                    item.Product.Guid = prdGuid2;
                }

                if (IsAdd && (string.IsNullOrEmpty(item.Product.Sku) || string.IsNullOrEmpty(item.Product.Slug)))
                {
                    // A missing SKU or slug is filled in for new products only; edited products
                    // keep what they have.
                    await FixProductSkuAndSlugAsync(item.Product).ConfigureAwait(false);
                }

                if (IsVariation)
                {
                    string? parentMappId = FormCustom.Excel.ExcellManager.GetValue(DGrid, ucParentMappId.Value, index);
                    if (string.IsNullOrEmpty(parentMappId))
                    {
                        // In variation imports every row needs a parent, so a blank parent cell
                        // drops the row.
                        return null;
                    }

                    // The parent is resolved with the same mapping key as the row itself, so under
                    // Sku the parent column holds a SKU and under Guid a Guid.
                    switch (CurrentMappingType.Key)
                    {
                        case EnProductMappingKey.MappedId:
                            // Under MappedId, the parent cell is read as a mapped id.
                            item.MasterProduct = await ProductBusiness.GetByMappedIdAsync(ContextGuid, parentMappId, CancellationToken.None).ConfigureAwait(false);
                            break;
                        case EnProductMappingKey.Sku:
                            item.MasterProduct = await ProductBusiness.GetBySkuAsync(ContextGuid, parentMappId, CancellationToken.None).ConfigureAwait(false);
                            break;
                        case EnProductMappingKey.Code:
                            var parent = await ProductCompactBusiness.GetAsync(ContextGuid, parentMappId, EnSystem.Accounting).ConfigureAwait(false);
                            if (parent == null)
                            {
                                // Under Code, a parent with no compact match drops the row. A
                                // match is expanded to the full product, as the row's own code
                                // lookup is.
                                return null;
                            }

                            item.MasterProduct = await parent.GetFullProductAsync();
                            break;
                        case EnProductMappingKey.Guid:
                            if (Guid.TryParse(parentMappId, out Guid parGuid) == false)
                            {
                                // An unparsable parent Guid throws, and the catch turns that into
                                // null.
                                throw new ArgumentNullException(Utilities.GetTranslate("شناسه والد خالی وارد شده"));
                            }

                            item.MasterProduct = await ProductBusiness.GetAsync(ContextGuid, parGuid).ConfigureAwait(false);
                            break;
                        default:
                            throw new NotImplementedException("کلید نگاشت نامعتبر");
                    }

                    if (item.MasterProduct is null)
                    {
                        // A parent lookup that finds nothing drops the row.
                        return null;
                    }
                    else
                    {
                        // FillAttributesAsync receives the parent, the row's product and the row
                        // index. It runs only once a parent has been found.
                        await FillAttributesAsync(item.MasterProduct, item.Product, index).ConfigureAwait(false);
                    }
                }

                return item;
            }
            catch (Exception ex)
            {
                // Errors are logged through Serilog with an empty message template, so the
                // exception carries the detail. Returning null makes a failed row look to the
                // caller the same as a filtered one.
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
