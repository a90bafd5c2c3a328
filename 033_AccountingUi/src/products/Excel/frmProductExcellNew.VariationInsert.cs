/*
 * Imports rows from a spreadsheet into the product catalogue, one row at a time, including
 * variation products under a chosen parent. LoadDataAsync fills the group, kind and mapping-key
 * lists and sets the control defaults, which differ between add mode and edit mode.
 * GetGroupGuidAsync turns a group name from a row, or the group picked on the form, into a group
 * Guid, creating the group when none exists. InsertDataAsync takes one entry of Excel_ProductsList
 * and first checks for a product with the same name. It then assigns a code or SKU, parses
 * attributes and up to thirteen prices, registers variation attributes, saves the product and
 * upserts its price. Form state such as IsAdd, IsVariation, SelectedParent, SelectedMappingKey and
 * the combo choices steers every branch, so the form must be loaded and configured before rows are
 * inserted.
 */
using Accounting;
using Stimulsoft.Base.Drawing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ExcelDataReader;
using AccountingUi.Classes;
using AccountingUi.Articles.DropDowns;
using System.Windows.Forms;
using AccountingDal.Contracts;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Products;
using FormCustom;
using FormCustom.Excel;
using FormCustom.ProgressForms;
using AccountingUi.Classes.ErrorRetry;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using System.Threading;
using Payamak_Hesabdari;
using SMS;

namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {
        /// <summary>
        /// Loads the lookup data and then switches to the UI thread to bind it and set defaults.
        /// Groups come without special groups, and kinds come for the current ProductType. Mapping
        /// keys depend on the flags: SKU for Real and Code for Service, so a Real|Service type
        /// offers both, in that order. Errors from either the loading or the UI stage are logged
        /// and not rethrown, so the caller always sees a completed task.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Special groups are filtered out here, so they can never be picked in the group
                // combo or bound as a default.
                var groupList = (await PrdGroupBusiness.GetAllAsync(ContextGuid).ConfigureAwait(false)).Where(p => !p.Special).ToList();
                var kindList = await ProductKindManager.ProductKindSlimsToProductKindForDisplay(ContextGuid, ProductType).ConfigureAwait(false);
                var mappingList = new List<ProductMappingKeyForDisplay>();
                // ProductType is tested with HasFlag, so a type that carries both flags adds both
                // entries, while a type with neither flag leaves the mapping list empty.
                if (ProductType.HasFlag(EnProductType.Real))
                    mappingList.Add(new ProductMappingKeyForDisplay { MappingKey = EnProductMappingKey.SKU, Title = Classes.Resources.FormGuid + GetString("UC_ProductMappingKey", "SKU") });
                if (ProductType.HasFlag(EnProductType.Service))
                    mappingList.Add(new ProductMappingKeyForDisplay { MappingKey = EnProductMappingKey.Code, Title = Classes.Resources.FormGuid + GetString("UC_ProductMappingKey", "Code") });

                // The awaits above use ConfigureAwait(false), so execution may now be off the UI
                // thread; a disposed form is not marshalled into at all.
                if (IsDisposed)
                    return;

                // Invoke runs the delegate synchronously on the UI thread, because every binding
                // source and control below belongs to that thread.
                Invoke(new Action(() =>
                {
                    // Checked again inside the delegate, because the form can be disposed or the
                    // token cancelled between the outer check and the delegate actually running.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // The cancellation token is handed to each list conversion, so a cancelled
                        // load can stop while the binding lists are built.
                        ProductsGroupBindingSource.DataSource = groupList.ToSortableBindingList(token);
                        ProductKindBindingSource.DataSource = kindList.ToSortableBindingList(token);
                        ProductMappingKeyBindingSource.DataSource = mappingList.ToSortableBindingList(token);
                        // Add-mode defaults: indices 0, 0 and 1 for the duplicate-name,
                        // duplicate-code and no-code combos; edit mode replaces them further down.
                        CMBDuplicateName.SelectedIndex = 0;
                        CMBDuplicateCode.SelectedIndex = 0;
                        CMBNoCode.SelectedIndex = 1;
                        // The mapping key can be changed only when editing or when building
                        // variations; a plain add keeps the SKU preselected on the next line.
                        cmbMappingKey.Enabled = !IsAdd || IsVariation;
                        cmbMappingKey.SelectedValue = PacketParser.Entities.EnProductMappingKey.SKU;

                        // The group combo and its selection button follow the check box as it
                        // stands at load time.
                        cmbGroup.Enabled = chbGroup.Checked;
                        btnSelectGroup.Enabled = chbGroup.Checked;

                        cmbProductKind.SelectedValue = PacketParser.Entities.EnProductKind.Goods;

                        // The parent picker and all six attribute name/value pickers are usable
                        // only when adding variations; InsertDataAsync later reads the attribute
                        // name pickers' SelectedResult to build variation attributes.
                        ucParentMappId.Enabled = IsVariation && IsAdd;
                        ucAttributeName1.Enabled = ucAttributeValue1.Enabled = IsVariation && IsAdd;
                        ucAttributeName2.Enabled = ucAttributeValue2.Enabled = IsVariation && IsAdd;
                        ucAttributeName3.Enabled = ucAttributeValue3.Enabled = IsVariation && IsAdd;
                        ucAttributeName4.Enabled = ucAttributeValue4.Enabled = IsVariation && IsAdd;
                        ucAttributeName5.Enabled = ucAttributeValue5.Enabled = IsVariation && IsAdd;
                        ucAttributeName6.Enabled = ucAttributeValue6.Enabled = IsVariation && IsAdd;

                        // Edit mode pins the duplicate combos to index 2 and the no-code combo to
                        // index 0, then disables them so the user cannot override these choices.
                        if (!IsAdd)
                        {
                            // در حالت ویرایش، همگی باید اختیاری در نظر گرفته شوند
                            CMBDuplicateCode.SelectedIndex = 2;
                            CMBDuplicateCode.Enabled = false;
                            CMBDuplicateName.SelectedIndex = 2;
                            CMBDuplicateName.Enabled = false;
                            CMBNoCode.SelectedIndex = 0;
                            CMBNoCode.Enabled = false;

                            // در حالت اصلاح گروه نباید داده بشه
                            chbGroup.Checked = false;
                            // The chained assignment disables the select button, the check box and
                            // the combo in one statement, after the check box has been cleared.
                            btnSelectGroup.Enabled = chbGroup.Enabled =
                                                        cmbGroup.Enabled = false;
                            cmbProductKind.Enabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors raised while setting controls are caught inside the delegate, so
                        // they are logged here rather than surfacing through Invoke.
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                // Covers failures while fetching groups, kinds or resource strings before the UI
                // stage.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Resolves a group Guid through three paths. With the check box cleared and a non-empty
        /// name, the first group found with that name is reused, or a new active group is created
        /// with the next code and a slug built from the name. With the check box set and a group
        /// chosen, SelectedGroupGuid is returned. Every other case, such as an empty name or the
        /// box set with nothing chosen, falls back to the group named ExcellManager.EmptyName,
        /// which is created when missing. Example: box cleared, input "Tools" with no match, so a
        /// new group "Tools" is saved and its Guid returned.
        /// </summary>
        private async Task<Guid> GetGroupGuidAsync(string input)
        {
            try
            {
                if (!chbGroup.Checked && input != "")
                {
                    var groupsSameKind = await PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, input);
                    // A null list and an empty list both end as Guid.Empty, which means no match,
                    // so a new group is built.
                    var existsGroup = groupsSameKind?.FirstOrDefault()?.Guid ?? Guid.Empty;
                    if (existsGroup != Guid.Empty)
                        return existsGroup;
                    var newGroup = new PrdGroupBusiness(ContextGuid)
                    {
                        Name = input,
                        Description = "",
                        Code = await PrdGroupBusiness.GetNextCodeAsync(ContextGuid),
                        Slug = PacketParser.Text.WordPressFixSlugOrSku(input),
                        Status = true,
                        Type = ProductType,
                    };
                    // A group created here gets a FullCode equal to its own Code.
                    newGroup.FullCode = newGroup.Code;
                    await newGroup.SaveAsync(system);

                    return newGroup.Guid;
                }

                // Reached only when the first branch did not apply; a checked box with no
                // selection falls through to the catch-all group.
                if (chbGroup.Checked && SelectedGroupGuid != Guid.Empty)
                    return SelectedGroupGuid;

                var noGroupGuid = Guid.Empty;
                var noGroup = await PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, ExcellManager.EmptyName);
                // Any existing catch-all group is reused by taking the first match, so repeated
                // imports do not create more of them.
                if (noGroup != null && noGroup.Any())
                    noGroupGuid = noGroup.FirstOrDefault().Guid;
                if (noGroupGuid != Guid.Empty)
                    return noGroupGuid;

                // The catch-all group is saved with only its name, an empty description and the
                // product type; no code, slug or status is set here.
                var group = new PrdGroupBusiness(ContextGuid) { Name = ExcellManager.EmptyName, Description = "", Type = ProductType };
                await group.SaveAsync(system);

                return group.Guid;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // Guid.Empty is returned only when an exception was logged, so callers can treat it as
            // a failed lookup.
            return Guid.Empty;
        }
        /// <summary>
        /// Inserts one spreadsheet row and returns the same row object, with its Guid, flags or
        /// status updated to show the outcome. A name clash is handled first according to
        /// cmbExisting. After that the code or SKU is assigned, variation attributes and options
        /// are split from comma lists, and prices are parsed and scaled. For variations, repeats
        /// are rejected and attributes are registered before the product is saved and its price
        /// upserted. An exception in the main stage marks the row NoSave instead of propagating.
        /// </summary>
        private async Task<Excel_Products> InsertDataAsync(int index)
        {
            // The row object is changed in place and returned, so its status and Guid are what the
            // caller inspects afterwards.
            var product = Excel_ProductsList[index];
            try
            {
                // Searches for an existing product with the same name and ProductType; a null
                // result skips the whole duplicate handling.
                var existsProduct = await ProductBusiness.LoadSimpleByNameAsync(ContextGuid, Excel_ProductsList[index].Product.Name, 10, Guid.Empty, ProductType).ConfigureAwait(false);
                if (existsProduct != null)
                {

                    // When no duplicate rule is chosen, the row is bound to the existing product's
                    // Guid and marked IsDuplicate, and nothing new is saved.
                    if (cmbExisting.SelectedValue == null)
                    {
                        product.Product.Guid = existsProduct.Guid;
                        product.IsDuplicate = true;
                        return product;
                    }

                    // The combo value's text is parsed as an EnDuplicateName. Unknown text makes
                    // Enum.Parse throw, the catch below logs it, and execution continues to a
                    // normal insert. A parsed value that matches none of the three cases also
                    // falls through to the insert.
                    var existing_type = (EnDuplicateName)Enum.Parse(typeof(EnDuplicateName), cmbExisting.SelectedValue.ToString());
                    switch (existing_type)
                    {
                        // All marks the row Duplicate and returns without saving.
                        case EnDuplicateName.All:
                            {
                                product.Duplicate = true;
                                return product;
                            }
                        // Name links the row to the existing product's Guid and returns without
                        // creating a new product.
                        case EnDuplicateName.Name:
                            {
                                product.Product.Guid = existsProduct.Guid;
                                product.IsDuplicate = true;
                                return product;
                            }
                        // Skip records the Duplicate status and the existing product's name on the
                        // row and refreshes its UI state.
                        case EnDuplicateName.Skip:
                            {
                                product.Status = ExcelProductRowStatus.Duplicate;
                                product.ExistingProductName = existsProduct.Name;
                                product.StatusChanged(FormCustom.Excel.ExcellManager.IsDuplicatedUI);
                                return product;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // Holds the code or SKU text chosen below; it is later parsed as a number for Code
            // mapping or stored as the SKU.
            string mainCode = String.Empty;

            // Six attribute-name slots; an empty string means the slot is unused, which the
            // attribute registration checks with != "".
            string Attribute1 = String.Empty;
            string Attribute2 = String.Empty;
            string Attribute3 = String.Empty;
            string Attribute4 = String.Empty;
            string Attribute5 = String.Empty;
            string Attribute6 = String.Empty;

            // Six option-value slots, filled in the same order as the attribute slots so that slot
            // N pairs with attribute N.
            string Option1 = String.Empty;
            string Option2 = String.Empty;
            string Option3 = String.Empty;
            string Option4 = String.Empty;
            string Option5 = String.Empty;
            string Option6 = String.Empty;

            // Price slots for spreadsheet columns 1 to 13; any cell that fails to parse stays 0.
            decimal Price1 = 0M;
            decimal Price2 = 0M;
            decimal Price3 = 0M;
            decimal Price4 = 0M;
            decimal Price5 = 0M;
            decimal Price6 = 0M;
            decimal Price7 = 0M;
            decimal Price8 = 0M;
            decimal Price9 = 0M;
            decimal Price10 = 0M;
            decimal Price11 = 0M;
            decimal Price12 = 0M;
            decimal Price13 = 0M;


            // Wraps the row's product; its Guid is used for code generation, attribute cleanup,
            // the save and the price upsert.
            var productBusiness = new ProductBusiness(ContextGuid, product.Product);

            try
            {
                // This Empty/null choice is overwritten later, where ParentGuid is reset to null
                // before the variation step.
                if (IsAdd)
                {
                    productBusiness.ParentGuid = Guid.Empty;
                }
                else
                {
                    productBusiness.ParentGuid = null;
                }

                productBusiness.Type = ProductType;
                productBusiness.HtmlProperty = false;
                productBusiness.BarcodeProperty = false;



                // Adding a variation under a non-special parent reuses the parent's Code as this
                // product's code text.
                if (IsAdd && IsVariation && SelectedParent != null && !SelectedParent.SpecialProduct)
                {
                    mainCode = SelectedParent.Code.ToString();
                }
                else
                {
                    if (SelectedMappingKey == EnProductMappingKey.Code)
                    {

                        // Code mapping asks for the next formatted code for this product Guid and
                        // keeps its FullCode.
                        var cded = await ProductBusiness.GetNextFormattedCodeAsync(ContextGuid, productBusiness.Guid, "").ConfigureAwait(false);
                        mainCode = cded.Item1.FullCode;



                    }
                    else
                    {
                        // SKU mapping asks for the next SKU for this product Guid and keeps the
                        // SKU text.
                        var csku = await ProductBusiness.GetNextSkuAsync(ContextGuid, productBusiness.Guid, true).ConfigureAwait(false);
                        mainCode = csku.Item1;

                    }

                }

                // With Code mapping, mainCode must be numeric: long.Parse throws otherwise, the
                // row goes to the catch and is marked NoSave. The SKU is then generated from the
                // numeric code.
                if (SelectedMappingKey == EnProductMappingKey.Code)
                {
                    productBusiness.Code = long.Parse(mainCode);
                    productBusiness.Sku = PrdGroupBusiness.GenerateNextLevelSKU(productBusiness.Code);
                    productBusiness.FullCode = productBusiness.Code.ToString();
                }
                else
                {
                    // With SKU mapping, Code changes only when the SKU is numeric. Example: "1024"
                    // sets Code to 1024 and FullCode to "1024", while "AB-7" leaves Code as it was
                    // and FullCode becomes that value's text.
                    productBusiness.Sku = mainCode;
                    if (long.TryParse(mainCode, out long sameLong))
                        productBusiness.Code = sameLong;
                    productBusiness.FullCode = productBusiness.Code.ToString();
                }


                // The row takes the new Guid before any of the early returns below, so even a
                // rejected variation row carries it.
                product.Product.Guid = productBusiness.Guid;


                #region [ComputeValues]

                // Only variation adds split attributes. Attribute1's Name is a comma list of up to
                // six attribute names, and the switch copies them into slots by count; more than
                // six entries match no case and leave every slot empty.
                if (IsVariation && IsAdd)
                {

                    // Example: Name "Color,Size" gives Attribute1 "Color" and Attribute2 "Size".
                    // Split does not trim, so "Color, Size" keeps a leading space on "Size". An
                    // empty Key yields no entries.
                    var tmpPrice = product.Attribute1.Key == "" ? new List<string>() : product.Attribute1.Name.Split(',').ToList();
                    int counter = tmpPrice.Count;

                    switch (counter)
                    {
                        case 1:
                            {
                                Attribute1 = tmpPrice[0].ToString();
                                break;
                            }
                        case 2:
                            {
                                Attribute1 = tmpPrice[0].ToString();
                                Attribute2 = tmpPrice[1].ToString();
                                break;
                            }

                        case 3:
                            {
                                Attribute1 = tmpPrice[0].ToString();
                                Attribute2 = tmpPrice[1].ToString();
                                Attribute3 = tmpPrice[2].ToString();
                                break;
                            }

                        case 4:
                            {
                                Attribute1 = tmpPrice[0].ToString();
                                Attribute2 = tmpPrice[1].ToString();
                                Attribute3 = tmpPrice[2].ToString();
                                Attribute4 = tmpPrice[3].ToString();
                                break;
                            }
                        case 5:
                            {
                                Attribute1 = tmpPrice[0].ToString();
                                Attribute2 = tmpPrice[1].ToString();
                                Attribute3 = tmpPrice[2].ToString();
                                Attribute4 = tmpPrice[3].ToString();
                                Attribute5 = tmpPrice[4].ToString();
                                break;
                            }
                        case 6:
                            {
                                Attribute1 = tmpPrice[0].ToString();
                                Attribute2 = tmpPrice[1].ToString();
                                Attribute3 = tmpPrice[2].ToString();
                                Attribute4 = tmpPrice[3].ToString();
                                Attribute5 = tmpPrice[4].ToString();
                                Attribute6 = tmpPrice[5].ToString();
                                break;
                            }

                    }
                    // Option values come from Option1's Name split on commas, taken only when
                    // Attribute1's Value is non-empty, and are counted into slots the same way.
                    // Example: "Red,XL" gives Option1 "Red" and Option2 "XL".
                    tmpPrice = product.Attribute1.Value == "" ? new List<string>() : product.Option1.Name.Split(',').ToList();
                    counter = tmpPrice.Count;

                    switch (counter)
                    {
                        case 1:
                            {
                                Option1 = tmpPrice[0].ToString();
                                break;
                            }
                        case 2:
                            {
                                Option1 = tmpPrice[0].ToString();
                                Option2 = tmpPrice[1].ToString();
                                break;
                            }

                        case 3:
                            {
                                Option1 = tmpPrice[0].ToString();
                                Option2 = tmpPrice[1].ToString();
                                Option3 = tmpPrice[2].ToString();
                                break;
                            }

                        case 4:
                            {
                                Option1 = tmpPrice[0].ToString();
                                Option2 = tmpPrice[1].ToString();
                                Option3 = tmpPrice[2].ToString();
                                Option4 = tmpPrice[3].ToString();
                                break;
                            }
                        case 5:
                            {
                                Option1 = tmpPrice[0].ToString();
                                Option2 = tmpPrice[1].ToString();
                                Option3 = tmpPrice[2].ToString();
                                Option4 = tmpPrice[3].ToString();
                                Option5 = tmpPrice[4].ToString();
                                break;
                            }
                        case 6:
                            {
                                Option1 = tmpPrice[0].ToString();
                                Option2 = tmpPrice[1].ToString();
                                Option3 = tmpPrice[2].ToString();
                                Option4 = tmpPrice[3].ToString();
                                Option5 = tmpPrice[4].ToString();
                                Option6 = tmpPrice[5].ToString();
                                break;
                            }

                    }

                }


                // Each price cell's text has its double quotes doubled before decimal.TryParse,
                // which uses the current culture. A failed parse leaves the slot at 0.
                decimal.TryParse(product.Price1.Name.Replace(@"""", @""""""), out Price1);

                decimal.TryParse(product.Price2.Name.Replace(@"""", @""""""), out Price2);

                decimal.TryParse(product.Price3.Name.Replace(@"""", @""""""), out Price3);

                decimal.TryParse(product.Price4.Name.Replace(@"""", @""""""), out Price4);

                decimal.TryParse(product.Price5.Name.Replace(@"""", @""""""), out Price5);

                decimal.TryParse(product.Price6.Name.Replace(@"""", @""""""), out Price6);

                decimal.TryParse(product.Price7.Name.Replace(@"""", @""""""), out Price7);

                decimal.TryParse(product.Price8.Name.Replace(@"""", @""""""), out Price8);

                decimal.TryParse(product.Price9.Name.Replace(@"""", @""""""), out Price9);

                decimal.TryParse(product.Price10.Name.Replace(@"""", @""""""), out Price10);

                decimal.TryParse(product.Price11.Name.Replace(@"""", @""""""), out Price11);
                decimal.TryParse(product.Price12.Name.Replace(@"""", @""""""), out Price12);

                decimal.TryParse(product.Price13.Name.Replace(@"""", @""""""), out Price13);

                // The two conditions exclude each other, so at most one scale is applied. With
                // CmbIsMorePrise_1000 and the Moreprice_1000 setting both on, 25 becomes 25000.
                // With CmbIsMorePrise_1000 on and the setting off, 25 becomes 250. With
                // CmbIsMorePrise_1000 off, prices stay as parsed.
                if (CmbIsMorePrise_1000 && Payamak_Hesabdari.Properties.Settings.AccDefault.Moreprice_1000)
                {
                    Price1 *= 1000;
                    Price2 *= 1000;
                    Price3 *= 1000;
                    Price4 *= 1000;
                    Price5 *= 1000;
                    Price6 *= 1000;
                    Price7 *= 1000;
                    Price8 *= 1000;
                    Price9 *= 1000;
                    Price10 *= 1000;
                    Price11 *= 1000;
                    Price12 *= 1000;
                    Price13 *= 1000;

                }
                if (CmbIsMorePrise_1000 && !Payamak_Hesabdari.Properties.Settings.AccDefault.Moreprice_1000)
                {
                    Price1 *= 10;
                    Price2 *= 10;
                    Price3 *= 10;
                    Price4 *= 10;
                    Price5 *= 10;
                    Price6 *= 10;
                    Price7 *= 10;
                    Price8 *= 10;
                    Price9 *= 10;
                    Price10 *= 10;
                    Price11 *= 10;
                    Price12 *= 10;
                    Price13 *= 10;
                }



                #endregion

                // Collects the price levels for this row: always sell and retail, and the
                // remaining levels only when CmbIsMoreLevel is set.
                var productPriceRelations = new List<ProductPriceRelationModel>(3);
                // The sell price sets no Ordinal, so it keeps the model's default; retail uses
                // Ordinal 1. Every level takes its discount flag from CmbIsDiscount.
                if (product.Price1 != null)
                    productPriceRelations.Add(new ProductPriceRelationModel
                    {
                        Type = EnPriceLevelType.Sell,
                        Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_sell"),
                        Price = Price1,
                        HasDiscount = CmbIsDiscount
                    });

                if (product.Price2 != null)
                    productPriceRelations.Add(new ProductPriceRelationModel
                    {
                        Type = EnPriceLevelType.Sell,
                        Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_retail"),
                        Price = Price2,
                        Ordinal = 1,
                        HasDiscount = CmbIsDiscount
                    });

                // Extra levels: Price3 to Price9 become Sell levels with ordinals 2 to 8, and
                // Price10 to Price13 become Additional levels with ordinals 10 to 13, so ordinal 9
                // is never used.
                if (CmbIsMoreLevel)
                {

                    if (product.Price3 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level2"),
                            Price = Price3,
                            Ordinal = 2,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price4 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level3"),
                            Price = Price4,
                            Ordinal = 3,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price5 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level4"),
                            Price = Price5,
                            Ordinal = 4,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price6 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level5"),
                            Price = Price6,
                            Ordinal = 5,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price7 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level6"),
                            Price = Price7,
                            Ordinal = 6,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price8 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level7"),
                            Price = Price8,
                            Ordinal = 7,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price9 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Sell,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_level8"),
                            Price = Price9,
                            Ordinal = 8,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price10 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Additional,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_others"),
                            Price = Price10,
                            Ordinal = 10,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price11 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Additional,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_others2"),
                            Price = Price11,
                            Ordinal = 11,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price12 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Additional,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_others3"),
                            Price = Price12,
                            Ordinal = 12,
                            HasDiscount = CmbIsDiscount
                        });

                    if (product.Price13 != null)
                        productPriceRelations.Add(new ProductPriceRelationModel
                        {
                            Type = EnPriceLevelType.Additional,
                            Name = Resources.FormGuid + GetString("frm_ExcellProductsPrice", "price_others4"),
                            Price = Price13,
                            Ordinal = 13,
                            HasDiscount = CmbIsDiscount
                        });

                }





                // These flags are set again before saving, and the product kind comes from the
                // kind selected on the form.
                productBusiness.HtmlProperty = false;
                productBusiness.BarcodeProperty = false;
                productBusiness.Status = true;
                productBusiness.ProductType = SelectedProductKind.ProductKind;


                // Reset to null here, so only the variation branch below can give the product a
                // parent; a non-variation row reaches the save with a null ParentGuid.
                productBusiness.ParentGuid = null;
                if (IsVariation)
                {
                    // Under a special parent the variation gets Guid.Empty, not the parent's Guid.
                    if (IsAdd && SelectedParent != null)
                    {
                        // ساخت متغیر با فرزند نہ بودن والد آن
                        productBusiness.ParentGuid = !SelectedParent.SpecialProduct ? SelectedParent.Guid : Guid.Empty;
                    }

                    // ParentGuid is still null in edit mode at this point, so in practice this
                    // block runs only when adding.
                    if (IsAdd
                       || (!IsAdd && productBusiness.ParentGuid != null)) // تغییر ندادن تنها امکان ویرایش متغیر
                    {
                        // Rejects the row if any row in the whole import list, processed or not,
                        // has the same six attribute/option pairs in its ParentAtt fields.
                        bool isDuplicated = Excel_ProductsList.Any(p => p.Product != null &&
                                                                           p.ParentAtt1Guid == Attribute1
                                                                        && p.ParentAtt1Value == Option1

                                                                        && p.ParentAtt2Guid == Attribute2
                                                                        && p.ParentAtt2Value == Option2

                                                                        && p.ParentAtt3Guid == Attribute3
                                                                        && p.ParentAtt3Value == Option3

                                                                        && p.ParentAtt4Guid == Attribute4
                                                                        && p.ParentAtt4Value == Option4

                                                                        && p.ParentAtt5Guid == Attribute5
                                                                        && p.ParentAtt5Value == Option5

                                                                        && p.ParentAtt6Guid == Attribute6
                                                                        && p.ParentAtt6Value == Option6);

                        // A repeated combination shows an error and returns the row without saving
                        // it or changing its status.
                        if (isDuplicated)
                        {
                            FormCustom.Classes.ClassMessageBox.Error(GetString("frm_ExcellProducts", "Record_is_repeated"), defaultButton: System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return product;
                        }

                        if (IsAdd)
                        {
                            // When adding under a non-special parent, any existing product with
                            // this name blocks the variation.
                            if (SelectedParent != null && !SelectedParent.SpecialProduct &&
                                await ProductBusiness.LoadSimpleByNameAsync(ContextGuid, productBusiness.Name, 10, Guid.Empty, ProductType).ConfigureAwait(false) != null)
                            {

                                FormCustom.Classes.ClassMessageBox.Error(GetString("frm_ExcellProducts", "nameVariation"), defaultButton: System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                return product;
                            }
                        }
                    }
                }

                #region [Adding Variation (3 products, MainProduct & FirstOption & SecondOption)]

                //شروع چک کردن تنوع اضافه
                bool IsCheckVariation = productBusiness.ParentGuid == Guid.Empty || productBusiness.ParentGuid == null;

                //اگر تنوع بودیم الکی برای اینکه که تکراری ذخیره نکنیم تنوع را ایجاد می کنیم
                if (!IsCheckVariation)
                {

                    #region productBusiness.ParentGuid != Guid.Empty

                    // Collects the parent Guid and one DTO for each non-empty attribute slot, then
                    // registers the variation. Each DTO carries one option value and the Guid
                    // picked in the matching attribute-name control, or Guid.Empty when nothing
                    // was picked.
                    var attributs = new AttributesBusiness(ContextGuid)

                    {

                        PrimaryGuid = productBusiness.ParentGuid ?? Guid.Empty,

                        SelectedItem = new List<AttributesDTO>()

                    };



                    // The slot is included because its attribute name is non-empty, but the DTO
                    // stores only the option value and the picker's Guid, with fixed Name and Code
                    // strings.
                    if (Attribute1 != "")

                        attributs.SelectedItem.Add(new AttributesDTO()

                        {
                            AttributeType = PacketParser.Entities.EnAttributeType.ParentAttribute_1,

                            AttributesGuid = productBusiness.ParentGuid ?? Guid.Empty,

                            GuidAttribute = ucAttributeName1.SelectedResult?.Guid ?? Guid.Empty,

                            Result = new string[] { Option1 },

                            Name = "name_jozeie_1",

                            Code = "code_jozeie_1"

                        });


                    if (Attribute2 != "")

                        attributs.SelectedItem.Add(new AttributesDTO()

                        {
                            AttributeType = PacketParser.Entities.EnAttributeType.ParentAttribute_2,

                            AttributesGuid = productBusiness.ParentGuid ?? Guid.Empty,

                            GuidAttribute = ucAttributeName2.SelectedResult?.Guid ?? Guid.Empty,

                            Result = new string[] { Option2 },

                            Name = "name_jozeie_2",

                            Code = "code_jozeie_2"

                        });


                    if (Attribute3 != "")

                        attributs.SelectedItem.Add(new AttributesDTO()

                        {

                            AttributesGuid = productBusiness.ParentGuid ?? Guid.Empty,

                            AttributeType = PacketParser.Entities.EnAttributeType.ParentAttribute_3,

                            GuidAttribute = ucAttributeName3.SelectedResult?.Guid ?? Guid.Empty,

                            Result = new string[] { Option3 },

                            Name = "name_jozeie_3",

                            Code = "code_jozeie_3"

                        });


                    if (Attribute4 != "")

                        attributs.SelectedItem.Add(new AttributesDTO()

                        {
                            AttributeType = PacketParser.Entities.EnAttributeType.ParentAttribute_4,
                            AttributesGuid = productBusiness.ParentGuid ?? Guid.Empty,

                            GuidAttribute = ucAttributeName4.SelectedResult?.Guid ?? Guid.Empty,

                            Result = new string[] { Option4 },

                            Name = "name_jozeie_4",

                            Code = "code_jozeie_4"

                        });


                    if (Attribute5 != "")

                        attributs.SelectedItem.Add(new AttributesDTO()

                        {
                            AttributeType = PacketParser.Entities.EnAttributeType.ParentAttribute_5,
                            AttributesGuid = productBusiness.ParentGuid ?? Guid.Empty,

                            GuidAttribute = ucAttributeName5.SelectedResult?.Guid ?? Guid.Empty,

                            Result = new string[] { Option5 },

                            Name = "name_jozeie_5",

                            Code = "code_jozeie_5"

                        });


                    if (Attribute6 != "")

                        attributs.SelectedItem.Add(new AttributesDTO()

                        {
                            AttributeType = PacketParser.Entities.EnAttributeType.ParentAttribute_6,
                            AttributesGuid = productBusiness.ParentGuid ?? Guid.Empty,

                            GuidAttribute = ucAttributeName6.SelectedResult?.Guid ?? Guid.Empty,

                            Result = new string[] { Option6 },

                            Name = "name_jozeie_6",

                            Code = "code_jozeie_6"

                        });

                    // در هر صورت باید فراخوانی شود تا همه چیز درست شود. تا نوع محصول والد . ایجاد و اصلاح
                    await attributs.AddVariationAsync(productBusiness.IsVariationMain).ConfigureAwait(false);


                    // اگر خطا داشت از تابع خارج شود و بقیه عملیات اجرا نشوند
                    if (attributs.Status)
                    {

                        // When Status comes back true, its message is shown and the row is
                        // returned before any save.
                        FormCustom.Classes.ClassMessageBox.Error(attributs.Message, defaultButton: System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return product;
                    }

                    #endregion
                }

                //پایان چک کردن تنوع اضافه


                if (!IsCheckVariation)
                {
                    //مدیریت تصاویر
                    if (IsAddImage && product.Images != null)
                    {
                        // Images are handled only when IsAddImage is set and the row has images.
                        string parentGuid;

                        // Images is non-null inside this block, so the upload key is the new
                        // product's Guid.
                        parentGuid = product.Images == null ? SelectedParent.Guid.ToString() : productBusiness.Guid.ToString();

                        await FormCustom.Images.UploadMethods.FileUpload(new[] { product.Images }, parentGuid)
                                                             .ConfigureAwait(false);
                    }

                    // Attribute records stored under the product's own Guid are deleted before the
                    // product is saved.
                    await AttributesDTO.DeleteAsync(ContextGuid, productBusiness.Guid)
                                                        .ConfigureAwait(false);

                }

                #endregion

                // Saved with validation bypassed; the row then takes a slim copy of the saved
                // product, and the price upsert is keyed by the same Guid.
                await productBusiness.SaveAsync(system, bypassValidation: true).ConfigureAwait(false);


                product.Product = productBusiness.ToSlim();
                await UpsertPriceAsync(productBusiness.Guid).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Any failure in the main stage is logged and the row is marked NoSave with its UI
                // updated; for Service types the row also keeps the Guid of the product it tried
                // to save.
                WebErrorLog.Instance.StartLog(ex);
                product.Status = ExcelProductRowStatus.NoSave;
                product.StatusChanged(FormCustom.Excel.ExcellManager.NoSaveUI);
                if (ProductType.HasFlag(EnProductType.Service))
                {
                    product.Status = ExcelProductRowStatus.NoSave;
                    product.StatusChanged(FormCustom.Excel.ExcellManager.NoSaveUI);
                    product.Product.Guid = productBusiness.Guid;
                }
            }

            // Every path that gets past the duplicate handling ends here or at an earlier return,
            // always handing back the same row object.
            return product;
        }
    }
}
