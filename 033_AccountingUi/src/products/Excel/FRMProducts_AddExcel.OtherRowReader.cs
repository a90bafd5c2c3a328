/*
 * Turns one spreadsheet row, chosen by its index, into an Excel_Products item, or returns null
 * when the row should be skipped. When the duplicate-code option asks for it, the row's code first
 * loads an existing product to build on. The name is then checked against the duplicate-name
 * policy, and the code, unit and group are resolved. Plain columns are copied, alternate units are
 * looked up or created, and tax fields and up to three image files are attached. Any exception is
 * logged and turns into a null result, so one bad row never stops the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Filters;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Excel;

public partial class FRMProducts_AddExcel : AccountingBaseForm
{
    /// <summary>
    /// Null means the row is skipped: a blank name, a rejected duplicate name, no usable code, or
    /// any exception, such as a malformed Guid in a unit id column.
    /// </summary>
    private async Task<Excel_Products> GetExcelProductAsync(int index)
    {
        try
        {
            ProductBusiness existing = null;
            // Only the third duplicate-code option builds on a stored product. It resolves the
            // row's code and loads the full product found under it. With any other option, or when
            // nothing is found, existing stays null.
            if (CMBDuplicateCode.SelectedIndex == 2)
            {
                var prdCode = await GetPrdCodeAsync(PacketParser.Text.FixString(GetValue(Col_Code, index)).Trim());
                if (!string.IsNullOrEmpty(prdCode))
                {
                    var compact = await ProductCompactBusiness.GetAsync(ContextGuid, prdCode, EnSystem.Warehouse);
                    if (compact != null)
                        existing = await compact.GetFullProductAsync(default, "");
                }
            }

            var item = new Excel_Products(ContextGuid, existing);
            var name = GetValue(Col_Name, index);
            // FixString runs only on a non-null cell, and a missing name becomes "". That empty
            // name makes the next check reject the row, so a blank name cell always yields null.
            item.Product.Name = (name == null ? null : PacketParser.Text.FixString(name)) ?? "";
            if (string.IsNullOrEmpty(item.Product.Name))
                return null;

            // Option 0 rejects only names already in List_Names. Option 1 also rejects a name that
            // any stored product has exactly, since the search results are filtered again by exact
            // equality. Any other option allows duplicate names.
            switch (CMBDuplicateName.SelectedIndex)
            {
                case 0:
                    if (List_Names.Contains(item.Product.Name))
                        return null;
                    break;
                case 1:
                    if (List_Names.Contains(item.Product.Name))
                        return null;
                    var filter = new ProductCompactFilter { SearchText = item.Product.Name };
                    var list = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Global, filter);
                    if (list != null && list.Where(p => p.Name == item.Product.Name).ToList().Count > 0)
                        return null;
                    break;
            }

            // The same code cell is resolved twice: once as the text id and once parsed to a long,
            // with 0 when it is not numeric. A row is dropped only when both fail. For example, a
            // code that resolves to "A12" gives Code 0 but a non-empty IdProduct, so the row is
            // kept.
            item.Product.IdProduct = await GetPrdCodeAsync(PacketParser.Text.FixString(GetValue(Col_Code, index)).Trim());
            item.Product.Code = Utilities.ParseToLong(await GetPrdCodeAsync(PacketParser.Text.FixString(GetValue(Col_Code, index)).Trim()), 0L);
            if (item.Product.Code == 0L && string.IsNullOrEmpty(item.Product.IdProduct))
                return null;

            item.Product.GuidVahed = await GetVahedGuidAsync(PacketParser.Text.FixString(GetValue(Col_Vahed, index)).Trim());
            item.Product.GuidGroup = await GetGroupGuidAsync(PacketParser.Text.FixString(GetValue(Col_Group, index)).Trim());
            item.Product.Buy1 = GetValue_Decimal(Col_Buy1, index);
            item.Product.Buy2 = GetValue_Decimal(Col_Buy2, index);
            item.Product.Buy3 = GetValue_Decimal(Col_Buy3, index);
            item.Product.Description = PacketParser.Text.FixString(GetValue(Col_Description, index));
            // Empty or unparsable numeric cells fall back to zero rather than rejecting the row.
            item.Product.BPercent1 = Utilities.ParseToDecimal(GetValue(Col_VisitorPercent, index), decimal.Zero, 3);
            item.Product.Width = Utilities.ParseToDecimal(GetValue(Col_Lenght, index), decimal.Zero, 3);
            item.Product.Height = Utilities.ParseToDecimal(GetValue(Col_Height, index), decimal.Zero, 3);
            item.Product.Weight = Utilities.ParseToDecimal(GetValue(Col_Weight, index), decimal.Zero, 3);
            // Each of the eight technical cells is added under its own slot number, 1 to 8.
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec1, index)), (short)1, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec2, index)), (short)2, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec3, index)), (short)3, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec4, index)), (short)4, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec5, index)), (short)5, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec6, index)), (short)6, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec7, index)), (short)7, "");
            item.Product.AddToTechnicalList(PacketParser.Text.FixString(GetValue(Col_Tec8, index)), (short)8, "");
            item.Product.Sell1 = GetValue_Decimal(Col_Sell1, index);
            item.Product.Sell2 = GetValue_Decimal(Col_Sell2, index);
            item.Product.Sell3 = GetValue_Decimal(Col_Sell3, index);
            item.Product.Sell4 = GetValue_Decimal(Col_Sell4, index);
            item.Product.Sell5 = GetValue_Decimal(Col_Sell5, index);
            item.Product.Sell6 = GetValue_Decimal(Col_Sell6, index);
            item.Product.Sell7 = GetValue_Decimal(Col_Sell7, index);
            item.Product.Sell8 = GetValue_Decimal(Col_Sell8, index);

            var v2Id = GetValue(Col_V2ID, index);
            var v2Name = GetValue(Col_V2Name, index);
            // A non-empty id cell must be a valid Guid. Guid.Parse throws otherwise, and the catch
            // block then drops the whole row.
            item.Product.V2Guid = string.IsNullOrEmpty(v2Id) ? new Guid?() : new Guid?(Guid.Parse(v2Id));
            item.Product.V2Qt = Utilities.ParseToDecimal(GetValue(Col_V2QT, index), decimal.Zero, 3);
            // With no id but a name, the unit is looked up by name. If the lookup finds nothing, a
            // new active unit is created and saved right away under a fresh Guid, so later rows
            // with the same name find it. The save is not undone if a later step throws and the
            // row is discarded.
            if ((item.Product?.V2Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(v2Name))
            {
                var vahed = await PrdVahedBusiness.GetByNameAsync(ContextGuid, v2Name);
                if (vahed == null)
                {
                    vahed = new PrdVahedBusiness(ContextGuid);
                    vahed.Status = true;
                    vahed.Name = CurrencyText.FixString(v2Name);
                    vahed.Guid = Guid.NewGuid();
                    await vahed.SaveAsync(system, (short)0);
                }
                item.Product.V2Guid = new Guid?(vahed.Guid);
            }

            var v3Id = GetValue(Col_V3ID, index);
            var v3Name = GetValue(Col_V3Name, index);
            // Same id-or-name resolution as the second unit, applied to the third unit's columns.
            item.Product.V3Guid = string.IsNullOrEmpty(v3Id) ? new Guid?() : new Guid?(Guid.Parse(v3Id));
            item.Product.V3Qt = Utilities.ParseToDecimal(GetValue(Col_V3QT, index), decimal.Zero, 3);
            if ((item.Product?.V3Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(v3Name))
            {
                var vahed = await PrdVahedBusiness.GetByNameAsync(ContextGuid, v3Name);
                if (vahed == null)
                {
                    vahed = new PrdVahedBusiness(ContextGuid);
                    vahed.Status = true;
                    vahed.Name = CurrencyText.FixString(v3Name);
                    vahed.Guid = Guid.NewGuid();
                    await vahed.SaveAsync(system, (short)0);
                }
                item.Product.V3Guid = new Guid?(vahed.Guid);
            }

            var v4Id = GetValue(Col_V4ID, index);
            var v4Name = GetValue(Col_V4Name, index);
            // Same id-or-name resolution again, for the fourth unit's columns.
            item.Product.V4Guid = string.IsNullOrEmpty(v4Id) ? new Guid?() : new Guid?(Guid.Parse(v4Id));
            item.Product.V4Qt = Utilities.ParseToDecimal(GetValue(Col_V4QT, index), decimal.Zero, 3);
            if ((item.Product?.V4Guid ?? Guid.Empty) == Guid.Empty && !string.IsNullOrEmpty(v4Name))
            {
                var vahed = await PrdVahedBusiness.GetByNameAsync(ContextGuid, v4Name);
                if (vahed == null)
                {
                    vahed = new PrdVahedBusiness(ContextGuid);
                    vahed.Status = true;
                    vahed.Name = CurrencyText.FixString(v4Name);
                    vahed.Guid = Guid.NewGuid();
                    await vahed.SaveAsync(system, (short)0);
                }
                item.Product.V4Guid = new Guid?(vahed.Guid);
            }

            // The minimum goes onto the item's PrdAnbar, not onto Product.
            item.PrdAnbar.Min = Utilities.ParseToDecimal(GetValue(Col_Min, index), decimal.Zero, 3);

            var sku = GetValue(Col_Sku, index);
            // Missing SKU, slug, tax name and tax code cells become "", never null.
            item.Product.Sku = (sku == null ? null : PacketParser.Text.FixString(sku)) ?? "";
            var slug = GetValue(Col_Slug, index);
            item.Product.Slug = (slug == null ? null : PacketParser.Text.FixString(slug)) ?? "";
            var taxName = GetValue(Col_TaxName, index);
            item.Product.SetTaxName((taxName == null ? null : PacketParser.Text.FixString(taxName)) ?? "");
            var taxCode = GetValue(Col_TaxCode, index);
            item.Product.SetTaxCode((taxCode == null ? null : PacketParser.Text.FixString(taxCode)) ?? "");

            var taxPercent = GetValue_Decimal(Col_TaxPercent, index);
            item.Product.SetTaxPercent(taxPercent);
            item.Product.SetAvarezPercent(GetValue_Decimal(Col_AvarerzPercent, index));
            // Only a non-zero tax percent turns IsTax on. A zero percent leaves IsTax unchanged
            // here and does not clear it.
            if (taxPercent != decimal.Zero)
                item.Product.IsTax = true;

            var pic1 = GetValue(Col_PicFilePath, index);
            var pic2 = GetValue(Col_PicFilePath2, index);
            var pic3 = GetValue(Col_PicFilePath3, index);
            // The first image path is stored as the picture file, and the second and third as
            // attachments. Each is tied to the product's Guid, and any file that GetImageAsync
            // returns as null is left out.
            if (!string.IsNullOrEmpty(pic1))
            {
                var file = await GetImageAsync(item.Product.Guid, pic1, FileManagement_Parts.PicFile);
                if (file != null)
                    item.ListFileInfo.Add(file);
            }
            if (!string.IsNullOrEmpty(pic2))
            {
                var file = await GetImageAsync(item.Product.Guid, pic2, FileManagement_Parts.AttachFile);
                if (file != null)
                    item.ListFileInfo.Add(file);
            }
            if (!string.IsNullOrEmpty(pic3))
            {
                var file = await GetImageAsync(item.Product.Guid, pic3, FileManagement_Parts.AttachFile);
                if (file != null)
                    item.ListFileInfo.Add(file);
            }

            return item;
        }
        catch (Exception ex)
        {
            // The exception is logged with an empty message, and the row is reported as skipped
            // through the null result.
            Log.Error(ex, "");
            return null;
        }
    }
}
