/*
 * Turns one row of the imported spreadsheet grid into an Excel_Products item ready for saving, or
 * returns null when the row must be skipped. GetItemAsync can first find an existing product by
 * the chosen mapping key and builds the item around it. It then copies the cells column by column:
 * name, code, unit, group, dimensions, tax metadata, technical entries, prices, extra units,
 * images, barcodes and mapping id. IsAdd sets the rule throughout: in add mode the mapped cells
 * are written even when blank, while in update mode a blank or zero cell keeps the existing value.
 * For variation imports the row is also linked to its parent product and its attributes are
 * filled, and any exception is logged and turned into null.
 */
#nullable disable
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Filters;
using FormCustom;
using FormCustom.Excel;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Excel
{
  public partial class frmProductExcellNew : AccountingBaseForm
  {
    /// <summary>
    /// index is the grid row. The method reads form state (the two combo boxes, IsAdd, IsVariation,
    /// CurrentMappingType, CurrentKind, ProductType and ListNames), so these must be set before it
    /// runs. A null result means the row is skipped: a blank name, a duplicate name, no code, an
    /// unknown code in update mode, a missing variation parent, or any error.
    /// </summary>
    public async Task<Excel_Products> GetItemAsync(
      int index)
    {
      // Every failure below is caught at the end and logged, including the ArgumentNullException
      // and NotImplementedException thrown for bad keys. The caller therefore gets null for failed
      // rows as well as for skipped ones, never an exception.
      try
      {
        // Stays null unless a mapping lookup runs and finds a product. It is then passed to the
        // item factory below.
        ProductBusiness pr = null;
        // An existing product is looked up only when the duplicate-code combo is on its third
        // entry and a mapping type is chosen. For any other selection pr stays null.
        if (CMBDuplicateCode.SelectedIndex == 2 && CurrentMappingType != null)
        {
          switch (CurrentMappingType.Key)
          {
            case EnProductMappingKey.MappedId:
              // In add mode an empty key is not rejected, and the lookup still runs with it. Only
              // update mode requires a key.
              string nvlMappedKey = ExcellManager.GetValue(DGrid, ucMappedId.Value, index);
              if (string.IsNullOrEmpty(nvlMappedKey) && !IsAdd)
                throw new ArgumentNullException(Utilities.GetTranslate("کلید نگاشت کالا خالی وارد شده"));
              // A missing product leaves pr null in both modes. Unlike the code branch, update
              // mode does not stop the row here.
              pr = await ProductBusiness.GetByMappedIdAsync(ContextGuid, nvlMappedKey);
              break;
            case EnProductMappingKey.Sku:
              string nvlSkuKey = ExcellManager.GetValue(DGrid, ucSku.Value, index);
              if (string.IsNullOrEmpty(nvlSkuKey) && !IsAdd)
                throw new ArgumentNullException("Sku" + Utilities.GetTranslate(" کالا خالی وارد شده"));
              // Same rule as the mapped id: an empty Sku is rejected only in update mode.
              pr = await ProductBusiness.GetBySkuAsync(ContextGuid, nvlSkuKey);
              break;
            case EnProductMappingKey.Code:
              // The code cell is normalized with FixString and trimmed before GetPrdCodeAsync
              // turns it into the key for the compact lookup.
              string nvlCodeKey = await GetPrdCodeAsync(PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucCode.Value, index)).Trim());
              if (string.IsNullOrEmpty(nvlCodeKey) && !IsAdd)
                throw new ArgumentNullException(Utilities.GetTranslate("کد کالا خالی وارد شده"));
              ProductCompactBusiness productCompactBusiness = await ProductCompactBusiness.GetAsync(ContextGuid, nvlCodeKey, EnSystem.Accounting, true);
              // In update mode a code with no stored product ends the row, since there is nothing
              // to update. In add mode the switch is left with pr still null, so a new product is
              // built.
              if (productCompactBusiness == null)
              {
                if (!IsAdd)
                  return null;
                break;
              }
              // The compact result is used through its ProductMicroBusiness form to load the full
              // product.
              ProductMicroBusiness microBusiness = productCompactBusiness;
              pr = await microBusiness.GetFullProductAsync(new CancellationToken(), string.Empty);
              break;
            case EnProductMappingKey.Guid:
              string nvlMappedProductId = ExcellManager.GetValue(DGrid, ucGuid.Value, index);
              Guid productGuid;
              // Unlike the other keys, the Guid key is required in add mode too. An empty or
              // unparsable cell throws, and the catch turns that into a skipped row.
              if (string.IsNullOrEmpty(nvlMappedProductId) || !Guid.TryParse(nvlMappedProductId, out productGuid))
                throw new ArgumentNullException(Utilities.GetTranslate("شناسه کالا خالی وارد شده"));
              pr = await ProductBusiness.GetAsync(ContextGuid, productGuid);
              break;
            default:
              throw new NotImplementedException(Utilities.GetTranslate("کلید نگاشت نامعتبر"));
          }
        }
        // Built from pr, which is either the product found above or null.
        Excel_Products item = await Excel_Products.GetFactoryAsync(ContextGuid, pr);
        // ProductType from the form overrides the type on every row, in both modes.
        item.Product.Type = ProductType;
        string nvlGuid = ExcellManager.GetValue(DGrid, ucGuid.Value, index);
        Guid parsedGuid;
        // A Guid from the sheet replaces the product's Guid only in add mode. This comes before the
        // prices, technical entries, images and barcodes below are built, so their ProductGuid or
        // PrdGuid match the new value.
        if (IsAdd && !string.IsNullOrEmpty(nvlGuid) && Guid.TryParse(nvlGuid, out parsedGuid))
          item.Product.Guid = parsedGuid;
        string rawName = ExcellManager.GetValue(DGrid, ucName.Value, index);
        // A null cell becomes an empty string, so the check below treats missing and blank names
        // alike.
        string nvlProductName = (rawName == null ? null : PacketParser.Text.FixString(rawName)) ?? "";
        // This IsAdd || !IsAdd && ... pattern recurs below: in add mode the cell is always
        // written, and in update mode only when it holds a value. Example: updating a product
        // named A with an empty name cell keeps A, and the row goes on.
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlProductName))
          item.Product.Name = nvlProductName;
        // A product without a name is never returned. In add mode a blank name cell always ends
        // the row here.
        if (string.IsNullOrEmpty(item.Product.Name))
          return null;
        // Duplicate-name policy: index 0 rejects names already in ListNames, and index 1 also
        // rejects names found among stored products. Any other index skips the name checks.
        switch (CMBDuplicateName.SelectedIndex)
        {
          case 0:
            if (ListNames.Contains(item.Product.Name))
              return null;
            break;
          case 1:
            if (ListNames.Contains(item.Product.Name))
              return null;
            ProductCompactFilter proCompactFilter = new ProductCompactFilter();
            proCompactFilter.SearchText = item.Product.Name;
            // SearchText may return partial matches. The result is therefore narrowed to exact,
            // case-sensitive name equality before the row is treated as a duplicate.
            IEnumerable<ProductCompactBusiness> productCompactBusinesses = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, proCompactFilter, new CancellationToken(), "");
            if (productCompactBusinesses != null && productCompactBusinesses.Where<ProductCompactBusiness>(q => q.Name == item.Product.Name).ToList<ProductCompactBusiness>().Count > 0)
              return null;
            break;
        }
        // Read again, separately from the mapping key, so the Code column applies even when
        // another key was used for the lookup.
        string nvlPrdCode = await GetPrdCodeAsync(PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucCode.Value, index)).Trim());
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlPrdCode))
        {
          item.Product.IdProduct = nvlPrdCode;
          // IdProduct keeps the text form of the code and Code holds its numeric form.
          item.Product.Code = Utilities.ParseToLong(nvlPrdCode, 0L);
        }
        // The row is kept if either form of the code is present. It is dropped only when Code is 0
        // and IdProduct is empty.
        if (item.Product.Code == 0L && string.IsNullOrEmpty(item.Product.IdProduct))
          return null;
        // The product's current GuidVahed is passed in along with the unit cell text. In update
        // mode an empty result leaves the product's unit unchanged.
        Guid nvlGuidVahed = await GetVahedGuidAsync(PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucUnit.Value, index)).Trim(), item.Product.GuidVahed);
        if (IsAdd || !IsAdd && nvlGuidVahed != Guid.Empty)
          item.Product.GuidVahed = nvlGuidVahed;
        // Every # is stripped from the group cell before the lookup, so #12 and 12 resolve to the
        // same group. The group is added to the relation list rather than replacing it, and in add
        // mode this happens even when the lookup gives Guid.Empty.
        Guid nvlGroupGuid = await GetGroupGuidAsync(PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucGroup.Value, index).Replace("#", "")).Trim());
        if (IsAdd || !IsAdd && nvlGroupGuid != Guid.Empty)
          item.Product.AddToGroupRelationList(nvlGroupGuid);
        // All the remaining cells are read up front. Decimal columns come back through
        // GetDecimalValue, and the zero tests below treat 0 as blank in update mode.
        decimal nvlBuy1 = ExcellManager.GetDecimalValue(DGrid, ucBuy1.Value, index);
        decimal nvlBuy2 = ExcellManager.GetDecimalValue(DGrid, ucBuy2.Value, index);
        decimal nvlBuy3 = ExcellManager.GetDecimalValue(DGrid, ucBuy3.Value, index);
        decimal nvlLastBuy = ExcellManager.GetDecimalValue(DGrid, ucLastBuy.Value, index);
        string nvlDescription = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucDescription.Value, index));
        string nvlVisitorPercent = ExcellManager.GetValue(DGrid, ucVisitorPercent.Value, index);
        string nvlLength = ExcellManager.GetValue(DGrid, ucLenght.Value, index);
        string nvlHeight = ExcellManager.GetValue(DGrid, ucHeight.Value, index);
        string nvlWeight = ExcellManager.GetValue(DGrid, ucWheight.Value, index);
        string nvlWidth = ExcellManager.GetValue(DGrid, ucWidth.Value, index);
        string nvlTechnical1 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical1.Value, index));
        string nvlTechnical2 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical2.Value, index));
        string nvlTechnical3 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical3.Value, index));
        string nvlTechnical4 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical4.Value, index));
        string nvlTechnical5 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical5.Value, index));
        string nvlTechnical6 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical6.Value, index));
        string nvlTechnical7 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical7.Value, index));
        string nvlTechnical8 = PacketParser.Text.FixString(ExcellManager.GetValue(DGrid, ucTechnical8.Value, index));
        decimal nvlSell1 = ExcellManager.GetDecimalValue(DGrid, ucSell1.Value, index);
        decimal nvlSell2 = ExcellManager.GetDecimalValue(DGrid, ucSell2.Value, index);
        decimal nvlSell3 = ExcellManager.GetDecimalValue(DGrid, ucSell3.Value, index);
        decimal nvlSell4 = ExcellManager.GetDecimalValue(DGrid, ucSell4.Value, index);
        decimal nvlSell5 = ExcellManager.GetDecimalValue(DGrid, ucSell5.Value, index);
        decimal nvlSell6 = ExcellManager.GetDecimalValue(DGrid, ucSell6.Value, index);
        decimal nvlSell7 = ExcellManager.GetDecimalValue(DGrid, ucSell7.Value, index);
        decimal nvlSell8 = ExcellManager.GetDecimalValue(DGrid, ucSell8.Value, index);
        string nvlOrderPoint = ExcellManager.GetValue(DGrid, ucOrderPoint.Value, index);
        // The Sku cell is read again here for the product field, apart from its use as a lookup
        // key above.
        string nvlSku = ExcellManager.GetValue(DGrid, ucSku.Value, index);
        string nvlSlug = ExcellManager.GetValue(DGrid, ucSlug.Value, index);
        string nvlTaxName = ExcellManager.GetValue(DGrid, ucTaxName.Value, index);
        string nvlTaxCode = ExcellManager.GetValue(DGrid, ucTaxCode.Value, index);
        decimal nvlTaxPercent = ExcellManager.GetDecimalValue(DGrid, ucTaxPercent.Value, index);
        string nvlImage = ExcellManager.GetValue(DGrid, ucImage.Value, index);
        string nvlPic2 = ExcellManager.GetValue(DGrid, ucPic2.Value, index);
        string nvlPic3 = ExcellManager.GetValue(DGrid, ucPic3.Value, index);
        string nvlBarcode1 = ExcellManager.GetValue(DGrid, ucBarcode1.Value, index);
        string nvlBarcode2 = ExcellManager.GetValue(DGrid, ucBarcode2.Value, index);
        string nvlBarcode3 = ExcellManager.GetValue(DGrid, ucBarcode3.Value, index);
        string nvlBarcode4 = ExcellManager.GetValue(DGrid, ucBarcode4.Value, index);
        string nvlBarcode5 = ExcellManager.GetValue(DGrid, ucBarcode5.Value, index);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlDescription))
          item.Product.Description = nvlDescription;
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlVisitorPercent))
          item.Product.BPercent1 = Utilities.ParseToDecimal(nvlVisitorPercent, 0M, 3);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlWidth))
          item.Product.Width = Utilities.ParseToDecimal(nvlWidth, 0M, 3);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlLength))
          item.Product.Length = Utilities.ParseToDecimal(nvlLength, 0M, 3);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlHeight))
          item.Product.Height = Utilities.ParseToDecimal(nvlHeight, 0M, 3);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlWeight))
          item.Product.Weight = Utilities.ParseToDecimal(nvlWeight, 0M, 3);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlOrderPoint))
          item.PrdAnbar.Min = new decimal?(Utilities.ParseToDecimal(nvlOrderPoint, 0M, 3));
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlSku))
          item.Product.Sku = (nvlSku == null ? null : PacketParser.Text.FixString(nvlSku)) ?? "";
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlSlug))
          item.Product.Slug = (nvlSlug == null ? null : PacketParser.Text.FixString(nvlSlug)) ?? "";
        // The tax name and code are stored as string metadata entries under TaxCheck and TaxCode.
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTaxName))
          item.Product.AddMetaData(ProductMetaKey.TaxCheck, (nvlTaxName == null ? null : PacketParser.Text.FixString(nvlTaxName)) ?? "", EnDataType.String);
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTaxCode))
          item.Product.AddMetaData(ProductMetaKey.TaxCode, (nvlTaxCode == null ? null : PacketParser.Text.FixString(nvlTaxCode)) ?? "", EnDataType.String);
        // Any nonzero tax percent marks the product as taxable. A zero or blank percent never
        // clears IsTax here, in either mode.
        if (nvlTaxPercent != 0M)
          item.Product.IsTax = true;
        // Each of the eight technical columns becomes one PrdTechnicalBusiness whose TechnicalType
        // equals the column number. In add mode all eight are created, even with empty names, and
        // in update mode only filled cells are. Each entry gets a fresh Guid, the current code and
        // item.Product.Guid, so it follows the Guid override above.
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical1))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical1,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 1
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical2))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical2,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 2
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical3))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical3,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 3
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical4))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical4,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 4
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical5))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical5,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 5
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical6))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical6,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 6
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical7))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical7,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 7
          });
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlTechnical8))
          item.TechnicalList.Add(new PrdTechnicalBusiness(ContextGuid)
          {
            Code = nvlPrdCode,
            Name = nvlTechnical8,
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            ProductGuid = item.Product.Guid,
            Status = true,
            TechnicalType = (short) 8
          });
        // The product's existing price levels are fetched once and reused to resolve each price
        // column below.
        IEnumerable<ProductPriceRelationModel> priceRelationModels = await item.Product.GetAllPricesAsync(EnSystem.Accounting, new EnPriceLevelType?());
        ProductPriceRelationModel productPriceRelationModel;
        List<ProductPriceRelationBusiness> priceRelationBusinessList = new List<ProductPriceRelationBusiness>();
        // Each price column maps to a level by type and ordinal: purchase ordinals 10, 11 and 12
        // for Buy1 to Buy3 and 13 for LastBuy. SingleOrDefault throws when two levels share a type
        // and ordinal, which ends the row through the catch. If no level matches, the
        // ParentDefaults level of the same name is used.
        if (IsAdd || !IsAdd && nvlBuy1 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Purchase && q.Ordinal == (short) 10) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlBuy1,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Buy1,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Purchase
          });
        }
        if (IsAdd || !IsAdd && nvlBuy2 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Purchase && q.Ordinal == (short) 11) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlBuy2,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Buy2,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Purchase
          });
        }
        if (IsAdd || !IsAdd && nvlBuy3 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Purchase && q.Ordinal == (short) 12) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlBuy3,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Buy3,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Purchase
          });
        }
        if (IsAdd || !IsAdd && nvlLastBuy != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Purchase && q.Ordinal == (short) 13) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlLastBuy,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.LastBuy,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Purchase
          });
        }
        // Sell columns use ordinals 1 to 8 with the Sell type, under the same matching and
        // fallback rule as the purchase columns.
        if (IsAdd || !IsAdd && nvlSell1 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 1) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell1,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell1,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell2 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 2) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell2,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell2,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell3 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 3) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell3,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell3,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell4 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 4) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell4,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell4,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell5 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 5) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell5,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell5,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell6 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 6) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell6,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell6,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell7 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 7) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell7,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell7,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        if (IsAdd || !IsAdd && nvlSell8 != 0.0M)
        {
          productPriceRelationModel = priceRelationModels != null ? priceRelationModels.SingleOrDefault<ProductPriceRelationModel>(q => q.Type == EnPriceLevelType.Sell && q.Ordinal == (short) 8) : null;
          priceRelationBusinessList.Add(new ProductPriceRelationBusiness(ContextGuid)
          {
            Guid = Guid.NewGuid(),
            Modified = DateTime.Now,
            Price = nvlSell8,
            PriceLevelGuid = (productPriceRelationModel != null ? productPriceRelationModel.PriceLevelGuid : new Guid?()) ?? ParentDefaults.PriceLevel.Sell8,
            ProductGuid = item.Product.Guid,
            ServerStatus = ServerStatusForClient.New,
            Type = EnPriceLevelType.Sell
          });
        }
        // Only positive prices are kept. In add mode all twelve entries are built, so a blank Buy2
        // cell yields a 0 price that is removed here. Negative prices are removed as well.
        priceRelationBusinessList = priceRelationBusinessList?.Where<ProductPriceRelationBusiness>(q => q.Price > 0M)?.ToList<ProductPriceRelationBusiness>();
        // When every price has been filtered out, the product's price list is not touched.
        if (priceRelationBusinessList != null && priceRelationBusinessList.Any<ProductPriceRelationBusiness>())
          await item.Product.AddRangeToPriceListAsync(priceRelationBusinessList, new CancellationToken());

        // The second, third and fourth units follow one scheme. The Guid cell is assigned in both
        // modes, so an empty Guid cell sets the unit to null even when updating. A non-empty value
        // that is not a valid Guid makes Guid.Parse throw, and the row is skipped.
        string nvlUnit2Guid = ExcellManager.GetValue(DGrid, ucUnit2Guid.Value, index);
        string nvlUnit2Name = ExcellManager.GetValue(DGrid, ucUnit2Name.Value, index);
        item.Product.V2Guid = !string.IsNullOrEmpty(nvlUnit2Guid) ? new Guid?(Guid.Parse(nvlUnit2Guid)) : new Guid?();
        // The quantity is overwritten in both modes, with 0 as the fallback argument.
        item.Product.V2Qt = Utilities.ParseToDecimal(ExcellManager.GetValue(DGrid, ucUnit2Quantity.Value, index), 0M, 3);
        // Without a Guid, a name cell resolves the unit by name. An unknown name creates and saves
        // a new active unit at once, so that unit stays stored even if this row is dropped later.
        if ((item.Product?.V2Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(nvlUnit2Name))
        {
          PrdVahedBusiness prdVahed2 = await PrdVahedBusiness.GetByNameAsync(ContextGuid, nvlUnit2Name);
          if (prdVahed2 == null)
          {
            prdVahed2 = new PrdVahedBusiness(ContextGuid);
            prdVahed2.Status = true;
            // The lookup above uses the raw cell text, while the saved unit gets the
            // CurrencyText.FixString form of the name.
            prdVahed2.Name = CurrencyText.FixString(nvlUnit2Name);
            prdVahed2.Guid = Guid.NewGuid();
            await prdVahed2.SaveAsync(system, 0, true);
          }
          item.Product.V2Guid = prdVahed2.Guid;
        }

        string nvlUnit3Guid = ExcellManager.GetValue(DGrid, ucUnit3Guid.Value, index);
        string nvlUnit3Name = ExcellManager.GetValue(DGrid, ucUnit3Name.Value, index);
        item.Product.V3Guid = !string.IsNullOrEmpty(nvlUnit3Guid) ? new Guid?(Guid.Parse(nvlUnit3Guid)) : new Guid?();
        item.Product.V3Qt = Utilities.ParseToDecimal(ExcellManager.GetValue(DGrid, ucUnit3Quantity.Value, index), 0M, 3);
        // Same scheme as the second unit, applied to the third unit's columns.
        if ((item.Product?.V3Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(nvlUnit3Name))
        {
          PrdVahedBusiness prdVahed3 = await PrdVahedBusiness.GetByNameAsync(ContextGuid, nvlUnit3Name);
          if (prdVahed3 == null)
          {
            prdVahed3 = new PrdVahedBusiness(ContextGuid);
            prdVahed3.Status = true;
            prdVahed3.Name = CurrencyText.FixString(nvlUnit3Name);
            prdVahed3.Guid = Guid.NewGuid();
            await prdVahed3.SaveAsync(system, 0, true);
          }
          item.Product.V3Guid = prdVahed3.Guid;
        }

        string nvlUnit4Guid = ExcellManager.GetValue(DGrid, ucUnit4Guid.Value, index);
        string nvlUnit4Name = ExcellManager.GetValue(DGrid, ucUnit4Name.Value, index);
        item.Product.V4Guid = !string.IsNullOrEmpty(nvlUnit4Guid) ? new Guid?(Guid.Parse(nvlUnit4Guid)) : new Guid?();
        item.Product.V4Qt = Utilities.ParseToDecimal(ExcellManager.GetValue(DGrid, ucUnit4Quantity.Value, index), 0M, 3);
        // Same scheme as the second unit, applied to the fourth unit's columns.
        if ((item.Product?.V4Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(nvlUnit4Name))
        {
          PrdVahedBusiness prdVahed4 = await PrdVahedBusiness.GetByNameAsync(ContextGuid, nvlUnit4Name);
          if (prdVahed4 == null)
          {
            prdVahed4 = new PrdVahedBusiness(ContextGuid);
            prdVahed4.Status = true;
            prdVahed4.Name = CurrencyText.FixString(nvlUnit4Name);
            prdVahed4.Guid = Guid.NewGuid();
            await prdVahed4.SaveAsync(system, 0, true);
          }
          item.Product.V4Guid = prdVahed4.Guid;
        }

        // The main image is stored under Images_Product, and the second and third pictures under
        // Images_Product_Slider. Each is tied to item.Product.Guid and is added only when
        // GetImageAsync returns a file.
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlImage))
        {
          FileInfoBusiness img = await GetImageAsync(item.Product.Guid, nvlImage, FileManagement_Parts.Images_Product);
          if (img != null)
            item.ListFileInfo.Add(img);
        }
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlPic2))
        {
          FileInfoBusiness pic2 = await GetImageAsync(item.Product.Guid, nvlPic2, FileManagement_Parts.Images_Product_Slider);
          if (pic2 != null)
            item.ListFileInfo.Add(pic2);
        }
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlPic3))
        {
          FileInfoBusiness pic3 = await GetImageAsync(item.Product.Guid, nvlPic3, FileManagement_Parts.Images_Product_Slider);
          if (pic3 != null)
            item.ListFileInfo.Add(pic3);
        }
        // Barcode cells are added regardless of IsAdd. A barcode equal to the product code or
        // already in the list is skipped. Ordinals run from 1 in insertion order, counting
        // entries already in the list, so with two existing barcodes the next one gets 3.
        if (!string.IsNullOrEmpty(nvlBarcode1) && nvlBarcode1 != item.Product.IdProduct && !(item.BarcodeList?.Any(q => q.BarCode == nvlBarcode1)).GetValueOrDefault())
          item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
          {
            BarCode = nvlBarcode1,
            CreateDate = DateTime.Now,
            Ordinal = (short) ((item.BarcodeList?.Any<BarcodeBusiness>()).GetValueOrDefault() ? item.BarcodeList.Count + 1 : 1),
            PrdGuid = item.Product.Guid,
            Quantity = 1M
          });
        // The duplicate check runs against the list after the first barcode may have been added,
        // so a cell repeating barcode 1 is skipped.
        if (!string.IsNullOrEmpty(nvlBarcode2) && nvlBarcode2 != item.Product.IdProduct && !(item.BarcodeList?.Any(q => q.BarCode == nvlBarcode2)).GetValueOrDefault())
          item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
          {
            BarCode = nvlBarcode2,
            CreateDate = DateTime.Now,
            Ordinal = (short) ((item.BarcodeList?.Any<BarcodeBusiness>()).GetValueOrDefault() ? item.BarcodeList.Count + 1 : 1),
            PrdGuid = item.Product.Guid,
            Quantity = 1M
          });
        if (!string.IsNullOrEmpty(nvlBarcode3) && nvlBarcode3 != item.Product.IdProduct && !(item.BarcodeList?.Any(q => q.BarCode == nvlBarcode3)).GetValueOrDefault())
          item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
          {
            BarCode = nvlBarcode3,
            CreateDate = DateTime.Now,
            Ordinal = (short) ((item.BarcodeList?.Any<BarcodeBusiness>()).GetValueOrDefault() ? item.BarcodeList.Count + 1 : 1),
            PrdGuid = item.Product.Guid,
            Quantity = 1M
          });
        if (!string.IsNullOrEmpty(nvlBarcode4) && nvlBarcode4 != item.Product.IdProduct && !(item.BarcodeList?.Any(q => q.BarCode == nvlBarcode4)).GetValueOrDefault())
          item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
          {
            BarCode = nvlBarcode4,
            CreateDate = DateTime.Now,
            Ordinal = (short) ((item.BarcodeList?.Any<BarcodeBusiness>()).GetValueOrDefault() ? item.BarcodeList.Count + 1 : 1),
            PrdGuid = item.Product.Guid,
            Quantity = 1M
          });
        if (!string.IsNullOrEmpty(nvlBarcode5) && nvlBarcode5 != item.Product.IdProduct && !(item.BarcodeList?.Any(q => q.BarCode == nvlBarcode5)).GetValueOrDefault())
          item.BarcodeList.Add(new BarcodeBusiness(ContextGuid)
          {
            BarCode = nvlBarcode5,
            CreateDate = DateTime.Now,
            Ordinal = (short) ((item.BarcodeList?.Any<BarcodeBusiness>()).GetValueOrDefault() ? item.BarcodeList.Count + 1 : 1),
            PrdGuid = item.Product.Guid,
            Quantity = 1M
          });
        // In update mode the kind changes only when a kind is selected on the form. In add mode an
        // unselected kind defaults to EnProductKind.Product.
        if (IsAdd || !IsAdd && CurrentKind != null)
          item.Product.Kind = CurrentKind?.Kind ?? EnProductKind.Product;
        string nvlMappedId = ExcellManager.GetValue(DGrid, ucMappedId.Value, index);
        // In update mode a blank mapped-id cell keeps the stored MappId.
        if (IsAdd || !IsAdd && !string.IsNullOrEmpty(nvlMappedId))
          item.Product.MappId = nvlMappedId;
        // Sku and Slug are generated only for new products, and only when one of them is still
        // empty after the cells above. This runs after the name, code and Guid are set.
        if (IsAdd && (string.IsNullOrEmpty(item.Product.Sku) || string.IsNullOrEmpty(item.Product.Slug)))
          await FixProductSkuAndSlugAsync(item.Product);
        // A variation row needs a parent. The parent cell is resolved with the same mapping key as
        // the lookup at the top, and a blank cell drops the row.
        if (IsVariation)
        {
          string nvlParentMappId = ExcellManager.GetValue(DGrid, ucParentMappId.Value, index);
          if (string.IsNullOrEmpty(nvlParentMappId))
            return null;
          switch (CurrentMappingType.Key)
          {
            case EnProductMappingKey.MappedId:
              item.MasterProduct = await ProductBusiness.GetByMappedIdAsync(ContextGuid, nvlParentMappId);
              break;
            case EnProductMappingKey.Sku:
              item.MasterProduct = await ProductBusiness.GetBySkuAsync(ContextGuid, nvlParentMappId);
              break;
            // Unlike the lookup at the top, the parent cell is passed to the compact lookup as it
            // is, without FixString, trimming or GetPrdCodeAsync.
            case EnProductMappingKey.Code:
              ProductCompactBusiness parentCompact = await ProductCompactBusiness.GetAsync(ContextGuid, nvlParentMappId, EnSystem.Accounting, true);
              if (parentCompact == null)
                return null;
              ProductMicroBusiness parentMicro = parentCompact;
              item.MasterProduct = await parentMicro.GetFullProductAsync(new CancellationToken(), string.Empty);
              break;
            case EnProductMappingKey.Guid:
              Guid parentGuid;
              // An unparsable parent Guid throws and is caught, so the row is skipped like any
              // other missing parent.
              if (!Guid.TryParse(nvlParentMappId, out parentGuid))
                throw new ArgumentNullException(Utilities.GetTranslate("شناسه والد خالی وارد شده"));
              item.MasterProduct = await ProductBusiness.GetAsync(ContextGuid, parentGuid);
              break;
            default:
              throw new NotImplementedException("کلید نگاشت نامعتبر");
          }
          // Lookups by mapped id, Sku or Guid can return null, and that drops the row as well.
          if (item.MasterProduct == null)
            return null;
          // Runs last, after the product's own fields are filled, with the parent, the variation
          // and the same grid row.
          await FillAttributesAsync(item.MasterProduct, item.Product, index);
        }
        return item;
      }
      catch (Exception ex)
      {
        // The error is logged under this method's name with a fixed source location. Null is then
        // returned, so the import treats the row as skipped.
        WebErrorLog.Instance.StartLog(ex, memberName: nameof (GetItemAsync), filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\Excel\\frmProductExcellNew.cs", lineNumber: 896);
        return null;
      }
    }
  }
}
