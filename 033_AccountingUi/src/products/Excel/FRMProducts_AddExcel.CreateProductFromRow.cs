/*
 * Builds one Excel_Products item from the sheet row at index, or returns null to skip that row. In
 * add mode (IsAdd) every column is written, even when blank. In update mode a blank cell or a zero
 * price leaves the existing value alone. The steps run in order: load an existing product when the
 * third duplicate-code option is chosen, then name and its duplicate check, code, unit, group,
 * plain fields, prices, extra units with their quantities, images and barcodes. A missing name or
 * code, a duplicate name or any exception, which is logged, gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Products;
using EntityCache.Filters;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Excel;

public partial class FRMProducts_AddExcel : FormCustom.AccountingBaseForm
{
	private async Task<Excel_Products> CreateProductFromRowAsync(int index)
	{
		try
		{
			ProductBusiness product = null;
			string code = "";
			// Only the third duplicate-code option loads the existing product so this row updates
			// it. Otherwise the factory receives null.
			if (CMBDuplicateCode.SelectedIndex == 2)
			{
				code = await GetPrdCodeAsync(PacketParser.Text.FixString(GetValue(Col_Code, index)).Trim());
				// Outside add mode a blank code cannot name a product to update. The throw lands
				// in the catch below, which skips the row.
				if (string.IsNullOrEmpty(code) && !IsAdd)
				{
					throw new ArgumentNullException(PacketParser.Utilities.GetTranslate("کد کالا خالی وارد شده"));
				}
				ProductCompactBusiness compact = await ProductCompactBusiness.GetAsync(ContextGuid, code, default(EnSystem), true);
				// No product with this code means the row has nothing to update and is skipped.
				if (compact == null)
				{
					return null;
				}
				product = await compact.GetFullProductAsync();
			}

			Excel_Products item = await Excel_Products.GetFactoryAsync(ContextGuid, product);
			item.Product.Type = ProductType;

			// Passes a non-null value through FixString. Null, from either the cell or FixString,
			// becomes an empty string.
			string FixOrEmpty(string value) => (value != null ? PacketParser.Text.FixString(value) : null) ?? "";

			string name = FixOrEmpty(GetValue(Col_Name, index));
			// In update mode a blank name cell keeps the existing name, and the check below still
			// skips a row that ends up with no name.
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(name)))
			{
				item.Product.Name = name;
			}
			if (string.IsNullOrEmpty(item.Product.Name))
			{
				return null;
			}

			switch (CMBDuplicateName.SelectedIndex)
			{
				// Option 0 skips a name already in List_Names.
				case 0:
					if (List_Names.Contains(item.Product.Name))
					{
						return null;
					}
					break;
				// Option 1 also searches stored products by the name, and skips the row only if a
				// result has exactly the same name.
				case 1:
					if (List_Names.Contains(item.Product.Name))
					{
						return null;
					}
					ProductCompactFilter filter = new ProductCompactFilter { SearchText = item.Product.Name };
					IEnumerable<ProductCompactBusiness> sameNames = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, filter);
					if (sameNames != null && sameNames.Where(q => q.Name == item.Product.Name).ToList().Count > 0)
					{
						return null;
					}
					break;
			}

			// The code is settled again after the name checks, and in add mode it always replaces
			// the product's code.
			code = await GetPrdCodeAsync(PacketParser.Text.FixString(GetValue(Col_Code, index)).Trim());
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(code)))
			{
				item.Product.IdProduct = code;
				// Example: code "1025" gives Code 1025. Code is the numeric form parsed from the
				// text code, with 0L as the fallback argument.
				item.Product.Code = PacketParser.Utilities.ParseToLong(code, 0L);
			}
			// A row whose product has neither a numeric nor a text code is skipped.
			if (item.Product.Code == 0L && string.IsNullOrEmpty(item.Product.IdProduct))
			{
				return null;
			}

			// The product's current unit Guid is passed along with the unit name from the cell.
			item.Product.GuidVahed = await GetVahedGuidAsync(PacketParser.Text.FixString(GetValue(Col_Vahed, index)).Trim(), item.Product.GuidVahed);

			// Any '#' in the group cell is removed before the group is looked up.
			Guid groupGuid = await GetGroupGuidAsync(PacketParser.Text.FixString(GetValue(Col_Group, index).Replace("#", "")).Trim());
			if (IsAdd || (!IsAdd && groupGuid != Guid.Empty))
			{
				item.Product.AddToGroupRelationList(groupGuid);
			}

			decimal buy1 = GetValue_Decimal(Col_Buy1, index);
			decimal buy2 = GetValue_Decimal(Col_Buy2, index);
			decimal buy3 = GetValue_Decimal(Col_Buy3, index);
			decimal lastBuy = GetValue_Decimal(Col_LastBuy, index);
			string description = PacketParser.Text.FixString(GetValue(Col_Description, index));
			string visitorPercent = GetValue(Col_VisitorPercent, index);
			string length = GetValue(Col_Lenght, index);
			string height = GetValue(Col_Height, index);
			string weight = GetValue(Col_Weight, index);
			string width = GetValue(Col_Width, index);
			string[] technicals =
			{
				PacketParser.Text.FixString(GetValue(Col_Tec1, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec2, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec3, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec4, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec5, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec6, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec7, index)),
				PacketParser.Text.FixString(GetValue(Col_Tec8, index))
			};
			decimal sell1 = GetValue_Decimal(Col_Sell1, index);
			decimal sell2 = GetValue_Decimal(Col_Sell2, index);
			decimal sell3 = GetValue_Decimal(Col_Sell3, index);
			decimal sell4 = GetValue_Decimal(Col_Sell4, index);
			decimal sell5 = GetValue_Decimal(Col_Sell5, index);
			decimal sell6 = GetValue_Decimal(Col_Sell6, index);
			decimal sell7 = GetValue_Decimal(Col_Sell7, index);
			decimal sell8 = GetValue_Decimal(Col_Sell8, index);
			string min = GetValue(Col_Min, index);
			string sku = GetValue(Col_Sku, index);
			string slug = GetValue(Col_Slug, index);
			string taxName = GetValue(Col_TaxName, index);
			string taxCode = GetValue(Col_TaxCode, index);
			decimal taxPercent = GetValue_Decimal(Col_TaxPercent, index);
			string picPath1 = GetValue(Col_PicFilePath, index);
			string picPath2 = GetValue(Col_PicFilePath2, index);
			string picPath3 = GetValue(Col_PicFilePath3, index);
			string barcode1 = GetValue(Col_Barcode1, index);
			string barcode2 = GetValue(Col_Barcode2, index);
			string barcode3 = GetValue(Col_Barcode3, index);
			string barcode4 = GetValue(Col_Barcode4, index);
			string barcode5 = GetValue(Col_Barcode5, index);

			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(description)))
			{
				item.Product.Description = description;
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(visitorPercent)))
			{
				item.Product.BPercent1 = PacketParser.Utilities.ParseToDecimal(visitorPercent, decimal.Zero, 3);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(width)))
			{
				item.Product.Width = PacketParser.Utilities.ParseToDecimal(width, decimal.Zero, 3);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(length)))
			{
				item.Product.Length = PacketParser.Utilities.ParseToDecimal(length, decimal.Zero, 3);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(height)))
			{
				item.Product.Height = PacketParser.Utilities.ParseToDecimal(height, decimal.Zero, 3);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(weight)))
			{
				item.Product.Weight = PacketParser.Utilities.ParseToDecimal(weight, decimal.Zero, 3);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(min)))
			{
				item.PrdAnbar.Min = PacketParser.Utilities.ParseToDecimal(min, decimal.Zero, 3);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(sku)))
			{
				item.Product.Sku = FixOrEmpty(sku);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(slug)))
			{
				item.Product.Slug = FixOrEmpty(slug);
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(taxName)))
			{
				item.Product.SetTaxName(FixOrEmpty(taxName));
			}
			if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(taxCode)))
			{
				item.Product.SetTaxCode(FixOrEmpty(taxCode));
			}
			// Only a non-zero tax percent marks the product taxable. Zero leaves IsTax unchanged,
			// and the percent itself is not stored here.
			if (taxPercent != 0m)
			{
				item.Product.IsTax = true;
			}
			// Technical fields get ordinals 1 to 8, matching columns Tec1 to Tec8.
			for (int i = 0; i < technicals.Length; i++)
			{
				if (IsAdd || (!IsAdd && !string.IsNullOrEmpty(technicals[i])))
				{
					item.Product.AddToTechnicalList(technicals[i], (short)(i + 1));
				}
			}

			// The existing prices are read once and reused by every AddPrice call below to find
			// the price level for each type and ordinal.
			IEnumerable<ProductPriceRelationModel> prices = await item.Product.GetAllPricesAsync();

			// Reuses the price level already linked for this type and ordinal, and otherwise falls
			// back to the default level. If more than one stored price matches, SingleOrDefault
			// throws and the row is skipped.
			void AddPrice(decimal price, EnPriceLevelType type, int ordinal, Guid defaultPriceLevelGuid)
			{
				// In update mode a zero price is treated as an empty cell and skipped.
				if (!(IsAdd || (!IsAdd && price != 0m)))
				{
					return;
				}
				ProductPriceRelationModel priceLevel = prices?.SingleOrDefault(q => q.Type == type && q.Ordinal == ordinal);
				item.Product.AddToPriceList(new ProductPriceRelationBusiness(ContextGuid)
				{
					Guid = Guid.NewGuid(),
					Modified = DateTime.Now,
					Price = price,
					PriceLevelGuid = priceLevel?.PriceLevelGuid ?? defaultPriceLevelGuid,
					ProductGuid = item.Product.Guid,
					ServerStatus = ServerStatusForClient.None,
					Type = type
				});
			}

			// Buy levels use ordinals 10 to 13 and sell levels use 1 to 8, so the two kinds never
			// share an ordinal.
			AddPrice(buy1, EnPriceLevelType.Buy, 10, ParentDefaults.PriceLevel.Buy1);
			AddPrice(buy2, EnPriceLevelType.Buy, 11, ParentDefaults.PriceLevel.Buy2);
			AddPrice(buy3, EnPriceLevelType.Buy, 12, ParentDefaults.PriceLevel.Buy3);
			AddPrice(lastBuy, EnPriceLevelType.Buy, 13, ParentDefaults.PriceLevel.LastBuy);
			AddPrice(sell1, EnPriceLevelType.Sell, 1, ParentDefaults.PriceLevel.Sell1);
			AddPrice(sell2, EnPriceLevelType.Sell, 2, ParentDefaults.PriceLevel.Sell2);
			AddPrice(sell3, EnPriceLevelType.Sell, 3, ParentDefaults.PriceLevel.Sell3);
			AddPrice(sell4, EnPriceLevelType.Sell, 4, ParentDefaults.PriceLevel.Sell4);
			AddPrice(sell5, EnPriceLevelType.Sell, 5, ParentDefaults.PriceLevel.Sell5);
			AddPrice(sell6, EnPriceLevelType.Sell, 6, ParentDefaults.PriceLevel.Sell6);
			AddPrice(sell7, EnPriceLevelType.Sell, 7, ParentDefaults.PriceLevel.Sell7);
			AddPrice(sell8, EnPriceLevelType.Sell, 8, ParentDefaults.PriceLevel.Sell8);

			// Looks up a unit by name and, when there is none, creates and saves it at once, so
			// the new unit exists even if this row is later dropped.
			async Task<Guid> GetOrCreateVahedGuidAsync(string vahedName)
			{
				PrdVahedBusiness vahed = await PrdVahedBusiness.GetByNameAsync(ContextGuid, vahedName);
				if (vahed == null)
				{
					vahed = new PrdVahedBusiness(ContextGuid)
					{
						Status = true,
						Name = PacketParser.Text.FixString(vahedName),
						Guid = Guid.NewGuid()
					};
					await vahed.SaveAsync(system);
				}
				return vahed.Guid;
			}

			string v2Id = GetValue(Col_V2ID, index);
			string v2Name = GetValue(Col_V2Name, index);
			// A blank id cell clears the unit. A malformed id makes Guid.Parse throw, which skips
			// the whole row.
			item.Product.V2Guid = string.IsNullOrEmpty(v2Id) ? null : new Guid?(Guid.Parse(v2Id));
			item.Product.V2Qt = PacketParser.Utilities.ParseToDecimal(GetValue(Col_V2QT, index), decimal.Zero, 3);
			// The unit name is used only when no id was given, and may create the unit. The same
			// applies to units 3 and 4 below.
			if ((item.Product?.V2Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(v2Name))
			{
				item.Product.V2Guid = await GetOrCreateVahedGuidAsync(v2Name);
			}

			string v3Id = GetValue(Col_V3ID, index);
			string v3Name = GetValue(Col_V3Name, index);
			item.Product.V3Guid = string.IsNullOrEmpty(v3Id) ? null : new Guid?(Guid.Parse(v3Id));
			item.Product.V3Qt = PacketParser.Utilities.ParseToDecimal(GetValue(Col_V3QT, index), decimal.Zero, 3);
			if ((item.Product?.V3Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(v3Name))
			{
				item.Product.V3Guid = await GetOrCreateVahedGuidAsync(v3Name);
			}

			string v4Id = GetValue(Col_V4ID, index);
			string v4Name = GetValue(Col_V4Name, index);
			item.Product.V4Guid = string.IsNullOrEmpty(v4Id) ? null : new Guid?(Guid.Parse(v4Id));
			item.Product.V4Qt = PacketParser.Utilities.ParseToDecimal(GetValue(Col_V4QT, index), decimal.Zero, 3);
			if ((item.Product?.V4Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(v4Name))
			{
				item.Product.V4Guid = await GetOrCreateVahedGuidAsync(v4Name);
			}

			// The same IsAdd-or-non-empty rule applies. A null file result adds nothing.
			async Task AddImageAsync(string path, FileManagement_Parts part)
			{
				if (!(IsAdd || (!IsAdd && !string.IsNullOrEmpty(path))))
				{
					return;
				}
				FileInfoBusiness fileInfo = await GetImageAsync(item.Product.Guid, path, part);
				if (fileInfo != null)
				{
					item.ListFileInfo.Add(fileInfo);
				}
			}

			// The first picture is the product's main picture, and the other two are stored as
			// extra pictures.
			await AddImageAsync(picPath1, FileManagement_Parts.PicPrd);
			await AddImageAsync(picPath2, FileManagement_Parts.OtherPrdPics);
			await AddImageAsync(picPath3, FileManagement_Parts.OtherPrdPics);

			void AddBarcode(string barcode)
			{
				// A barcode is skipped when it is blank, equals the product code, or is already in
				// the item's list. Duplicates among the five columns are therefore added only
				// once.
				if (string.IsNullOrEmpty(barcode) || barcode == item.Product.IdProduct || (item.BarcodeList?.Any(q => q.BarCode == barcode) ?? false))
				{
					return;
				}
				List<BarcodeBusiness> barcodeList = item.BarcodeList;
				BarcodeBusiness barcodeBusiness = new BarcodeBusiness(ContextGuid)
				{
					BarCode = barcode,
					CreateDate = DateTime.Now
				};
				// Example: with two barcodes already listed, the new one gets ordinal 3. The first
				// one gets 1.
				barcodeBusiness.Ordinal = (short)((item.BarcodeList?.Any() ?? false) ? (item.BarcodeList.Count + 1) : 1);
				barcodeBusiness.PrdGuid = item.Product.Guid;
				// Each barcode stands for a quantity of one.
				barcodeBusiness.Quantity = decimal.One;
				barcodeList.Add(barcodeBusiness);
			}

			AddBarcode(barcode1);
			AddBarcode(barcode2);
			AddBarcode(barcode3);
			AddBarcode(barcode4);
			AddBarcode(barcode5);

			return item;
		}
		catch (Exception ex)
		{
			// Any failure in the steps above is logged, and the row is skipped with null.
			Log.Error(ex, "");
			return null;
		}
	}
}
