/*
 * Fills the settings form's product, restaurant and order controls from saved settings objects.
 * Each of the four async methods reads one settings section and copies its values into text boxes,
 * check boxes, radio buttons, numeric inputs and color pickers. Settings that hold only a GUID are
 * kept in form fields shared with the rest of the partial class. The matching entity is then
 * looked up through the business layer with ContextGuid, and its name or code is shown. Every
 * method logs any exception through Serilog and rethrows it, so the caller still sees the failure.
 */
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using FormCustom.Cache;
using FormCustom.ChandVahedKoliForm;
using FormCustom.GeneralForms;
using FormCustom.GeneralForms.TextBoxes;
using FormCustom.Services;
using FormCustom.Settings;
using FormCustom.UserSelections;
using FormCustom.Validations;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DataBase;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using PacketParser.TextValidation;
using static PacketParser.Utilities;
using PacketParser.Utilities.PrintUtility.Printers.Serial;
using PacketParser.Utilities.PrintUtility.Printers.ThermalPrinter;
using PacketParser.Utilities.Validation;
using PacketParser.Utilities.Validation.AccountingValidation;
using PacketParser.Utilities.Validation.TextBoxValidation;
using Payamak.MessageInterfaces.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EntityCache;
using FormCustom.Properties;
using WeltaTix.ResourceFile;
using PacketParser.Settings;
using Telerik.WinControls.UI;

namespace AccountingUi.Setting;

public partial class FrmSettings : FormCustom.AccountingBaseForm
{
    /// <summary>
    /// Loads the sell, buy and discount captions, grid flags, default group and unit, and the
    /// code-suggestion mode from the Products section of the global settings.
    /// </summary>
    private async Task ProductsSettings(AccGlobalSettings localSetting)
    {
        try
        {
            // Each caption falls back to empty text when the settings, the Products section or the
            // name itself is null.
            TXTProductSell1.Text = localSetting?.Products?.Sell1Name ?? "";
            TXTProductSell2.Text = localSetting?.Products?.Sell2Name ?? "";
            TXTProductSell3.Text = localSetting?.Products?.Sell3Name ?? "";
            TXTProductSell4.Text = localSetting?.Products?.Sell4Name ?? "";
            TXTProductSell5.Text = localSetting?.Products?.Sell5Name ?? "";
            TXTProductSell6.Text = localSetting?.Products?.Sell6Name ?? "";
            TXTProductSell7.Text = localSetting?.Products?.Sell7Name ?? "";
            TXTProductSell8.Text = localSetting?.Products?.Sell8Name ?? "";
            TXTProductBuy1.Text = localSetting?.Products?.Buy1Name ?? "";
            TXTProductBuy2.Text = localSetting?.Products?.Buy2Name ?? "";
            TXTProductBuy3.Text = localSetting?.Products?.Buy3Name ?? "";
            // If localSetting is null the whole chain yields null and the box shows "0". Otherwise
            // it shows the discount value's own ToString text.
            TXTProductDiscount1.Text = localSetting?.Products.Sell_Discount_1.ToString() ?? "0";
            TXTProductDiscount2.Text = localSetting?.Products.Sell_Discount_2.ToString() ?? "0";
            TXTProductDiscount3.Text = localSetting?.Products.Sell_Discount_3.ToString() ?? "0";
            TXTProductDiscount4.Text = localSetting?.Products.Sell_Discount_4.ToString() ?? "0";
            TXTProductDiscount5.Text = localSetting?.Products.Sell_Discount_5.ToString() ?? "0";
            TXTProductDiscount6.Text = localSetting?.Products.Sell_Discount_6.ToString() ?? "0";
            TXTProductDiscount7.Text = localSetting?.Products.Sell_Discount_7.ToString() ?? "0";
            TXTProductDiscount8.Text = localSetting?.Products.Sell_Discount_8.ToString() ?? "0";
            CHProductSell1.Checked = localSetting.Products.Sell1PRDGrid;
            CHProductSell2.Checked = localSetting.Products.Sell2PRDGrid;
            
            // Both GUIDs are stored in fields first. The matching label is only rewritten when the
            // GUID is non-null and non-empty, so an unset default leaves the label's earlier text
            // in place.
            _productDefaultGroupGuid = localSetting.Products.DefaultGroupGuid;
            _productDefaultUnitGuid = localSetting.Products.DefaultUnitGuid;
            if ((_productDefaultGroupGuid ?? Guid.Empty) != Guid.Empty)
            {
                // A GUID that no longer matches a group clears the label to empty text instead of
                // failing.
                var prdGroup = await PrdGroupBusiness.GetAsync(ContextGuid, _productDefaultGroupGuid!.Value);
                lblProductGroupDefault.Text = prdGroup?.Name ?? "";
            }

            if ((_productDefaultUnitGuid ?? Guid.Empty) != Guid.Empty)
            {
                var prdUnit = await PrdVahedBusiness.GetAsync(ContextGuid, _productDefaultUnitGuid!.Value);
                lblProductUnitDefault.Text = prdUnit?.Name ?? "";
            }

            // FirstEmptyNumber selects the gap-code option and MaxNumber selects the max-code
            // option. Any other value leaves both radio buttons as they were.
            if (localSetting.Products.SuggestionType == EnSuggestionType.FirstEmptyNumber)
                rbPrdSuggestGapCode.Checked = true;
            else if (localSetting.Products.SuggestionType == EnSuggestionType.MaxNumber)
                rbPrdSuggestMaxCode.Checked = true;
        }
        catch (Exception e)
        {
            // Logs with an empty message template; the bare throw keeps the original stack trace
            // for the caller.
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Loads the technical-info captions and enable flags, picture and display options, the window
    /// size, and the default product from the Products section.
    /// </summary>
    private async Task ProductsSettings2(AccGlobalSettings localSetting)
    {
        try
        {
            // Captions are trimmed before display, so a stored " Color " shows as "Color".
            ProductsTech1.Text = localSetting?.Products?.TechnicalInfo1Name?.Trim() ?? "";
            ProductsTech2.Text = localSetting?.Products?.TechnicalInfo2Name?.Trim() ?? "";
            ProductsTech3.Text = localSetting?.Products?.TechnicalInfo3Name?.Trim() ?? "";
            ProductsTech4.Text = localSetting?.Products?.TechnicalInfo4Name?.Trim() ?? "";
            ProductsTech5.Text = localSetting?.Products?.TechnicalInfo5Name?.Trim() ?? "";
            ProductsTech6.Text = localSetting?.Products?.TechnicalInfo6Name?.Trim() ?? "";
            ProductsTech7.Text = localSetting?.Products?.TechnicalInfo7Name?.Trim() ?? "";
            ProductsTech8.Text = localSetting?.Products?.TechnicalInfo8Name?.Trim() ?? "";
            T1Enable.Checked = localSetting.Products.T1Enable;
            T2Enable.Checked = localSetting.Products.T2Enable;
            T3Enable.Checked = localSetting.Products.T3Enable;
            T4Enable.Checked = localSetting.Products.T4Enable;
            T5Enable.Checked = localSetting.Products.T5Enable;
            T6Enable.Checked = localSetting.Products.T6Enable;
            T7Enable.Checked = localSetting.Products.T7Enable;
            T8Enable.Checked = localSetting.Products.T8Enable;
            TSShow.Checked = localSetting.Products.TSShow;
            PicEnable.Checked = localSetting.Products.PicEnable;

            // Unlike the captions above, this has no empty-string fallback, so a missing caption
            // assigns null.
            Serial_Caption.Text = localSetting?.Products?.Serial_Caption?.Trim();
            ProductsFullScreen.Checked = localSetting.Products.FullScreen;
            // A missing width or height becomes 0.
            ProductsMainW.Value = localSetting?.Products?.ProductsMainW ?? 0;
            ProductsMainH.Value = localSetting?.Products?.ProductsMainH ?? 0;
            // The size panel is only editable when full-screen mode is off, since the size inputs
            // have no use in full screen.
            PNLProductsFullScreen.Enabled = !localSetting.Products.FullScreen;
            CHBPRD_Code.Checked = localSetting.Products.PRDCode;
            CHBAutoSell.Checked = localSetting.Products.AutoSellAfterBuy;
            CHChandVahedi.Checked = localSetting.Products.ChandVahedi;
            var defaultProductGuid = localSetting?.Products?.DefaultProductGuid ?? Guid.Empty;
            
            // With no stored default, the product with the lowest Code among all accounting
            // products is chosen. For example, codes 105, 12 and 40 pick the product coded 12. An
            // empty or null list leaves Guid.Empty.
            if (defaultProductGuid == Guid.Empty)
            {
                var products = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, null);

                if (products is not null && products.Any())
                    defaultProductGuid = products.OrderBy(q => q.Code).FirstOrDefault()!.Guid;
            }
                

            // The field holds either the stored GUID or the fallback chosen above, possibly
            // Guid.Empty.
            _defaultProductGuid = defaultProductGuid;
            // The lookup runs even for Guid.Empty; a null result clears the text box.
            var defaultProduct = await ProductCompactBusiness.GetAsync(
                ContextGuid, defaultProductGuid, EnSystem.Accounting, converterAfter: null, "", CancellationToken.None, true);
            if(defaultProduct is not null)
                txtDefaultProduct.Text = defaultProduct.Name ?? "";
            else
                txtDefaultProduct.Text = "";

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Loads restaurant and shop-invoice options mostly from the Factors section. The
    /// remaining-amount flag and the rent account GUID come from the Sells section.
    /// </summary>
    private async Task RestaurantSettings(AccGlobalSettings localSetting)
    {
        try
        {



            CMDefSell_Resturan.Checked = localSetting.Factors.DefSell_Resturan;
            CMSell_Resturan_ReceptionNaghdForm.Checked = localSetting.Factors.Sell_Resturan_ReceptionNaghdForm;
            CHB_ShowMaliat_Sell_.Checked = localSetting.Factors.Sell_Resturan_ShowMaliatCol;
            // SellType is used directly as the combo box index, so its value must fall within the
            // combo's item range.
            CMBSellType.SelectedIndex = localSetting.Factors.SellType;
            CMSell_Resturant_Tajmi.Checked = localSetting.Factors.Res_Tajmi;
            ChkAlbaghi.Checked = localSetting.Sells.Sell_Resturan_AlbaghiVajh;
            Restaurant_Enable.Checked = localSetting.Factors.Res_Enable;
            // The group box's enabled state follows the checkbox as loaded here.
            Restaurant_GroupBox.Enabled = Restaurant_Enable.Checked;
            Restaurant_Title1.Text = localSetting.Factors.Res_String1Title;
            Restaurant_Title2.Text = localSetting.Factors.Res_String2Title;
            Restaurant_Title3.Text = localSetting.Factors.Res_String3Title;
            CBFactorFotroshgahiShowKala.Checked = localSetting.Factors.FactorFotroshgahiShowKala;
            CBFactorForoshgahiSearchCust.Checked = localSetting.Factors.FactorFotroshgahiSearchCust;
            chbInvoideOrder_IntroductionMethod.Checked = localSetting.Factors.InvoiceOrderIntroductionMethod;
            // A null GUID becomes Guid.Empty. The lookup still runs and is expected to return null
            // for it.
            _KerayeTafsilGuid = localSetting.Sells.KerayeTafsilGuid ?? Guid.Empty;
            var kerayeTafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _KerayeTafsilGuid);
            // A missing account shows code "0" and an empty name.
            LBLCodeKeraye_Foroshgahi.Text = (kerayeTafsil?.Code ?? 0).ToString() ?? "";
            LBLNameKeraye_Foroshgahi.Text = kerayeTafsil?.Name ?? "";
            txtStartIndex.Value = localSetting.Factors.FishNoStartIndex;
            // Clearing first keeps repeated loads from duplicating entries.
            lstResetTimeList.Items.Clear();
            // Reset times are listed in ascending order. For example, stored 18:00 and 06:00
            // appear as "06:00:00" then "18:00:00".
            if (localSetting.Factors.FishNoResetTimeList?.Any() == true)
                foreach (var timeSpan in localSetting.Factors.FishNoResetTimeList.OrderBy(q => q))
                    lstResetTimeList.Items.Add(timeSpan.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Colors come from the per-user settings' Order section, while order behavior flags and the
    /// excess-service product come from the global settings' Factors section.
    /// </summary>
    private async Task OrderSettings(UserSettings localSetting, AccGlobalSettings settings)
    {


        try
        {
            ucSellColor.HexColor = localSetting.Order.OrderSellColor;
            ucBackSellColor.HexColor = localSetting.Order.OrderBackSellColor;
            ucBuyColor.HexColor = localSetting.Order.OrderBuyColor;
            ucBackBuyColor.HexColor = localSetting.Order.OrderBackBuyColor;
            ucZayeatColor.HexColor = localSetting.Order.OrderZayeatColor;
            ucPishFactorColor.HexColor = localSetting.Order.PishFactorColor;
            ucAmaniVorodColor.HexColor = localSetting.Order.OrderAmaniVorodColor;
            ucAmaniKhorojColor.HexColor = localSetting.Order.OrderAmaniKhorojColor;
            ucRelatedTolidColor.HexColor = localSetting.Order.RelatedTolidColor;
            ucTasvieNaghdiColor.HexColor = localSetting.Order.TasvieNaghdiColor;
            ucNegativeColor.HexColor = localSetting.Order.NegativeProductColor;
            ucOrderPointColor.HexColor = localSetting.Order.OrderPointColor;
            chbOrderSell_IntrodutionMethod.Checked = settings.Factors.OrderSellIntroductionMethod;
            chbOrderSell_ShowOtherInfo.Checked = settings.Factors.OrderSellShowOtherInformations;
            // Each pricing radio button is set from its own flag, not derived from the other.
            rbtnExcessServiceStaticPrice.Checked = settings.Factors.ExcessServiceStaticPrice;
            rbtnExcessServiceDynamicPrice.Checked = settings.Factors.ExcessServiceDynamicPrice;
            _excessServiceProductGuid = settings.Factors.ExcessServiceProductGuid;
            chb_Order_ShowShortcutKey.Checked = settings.Factors.ShowOrderShortCutKey;
            // The lookup passes the form's system value rather than EnSystem.Accounting. A null
            // result clears the text box.
            var excessService = await ProductCompactBusiness.GetAsync(
                ContextGuid, _excessServiceProductGuid, system, converterAfter: null, "", CancellationToken.None, true);
            txtExcessService.Text = excessService?.Name ?? "";

            // Error and Warning select their buttons. Any other value, including a null settings
            // or Factors section, selects None.
            if (settings?.Factors?.Outstanding_Order == ReturnedState.Error)
                rbtnOutstanding_Order_Error.Checked = true;
            else if (settings?.Factors?.Outstanding_Order == ReturnedState.Warning)
                rbtnOutstanding_Order_Warning.Checked = true;
            else
                rbtnOutstanding_Order_None.Checked = true;

            // The same three-way mapping as above, applied to returns recorded without a
            // description.
            if (settings?.Factors?.BackSell_WithoutDesc == ReturnedState.Error)
                rbtnBackSell_WithoutDesc_Error.Checked = true;
            else if (settings?.Factors?.BackSell_WithoutDesc == ReturnedState.Warning)
                rbtnBackSell_WithoutDesc_Warning.Checked = true;
            else
                rbtnBackSell_WithoutDesc_None.Checked = true;

            
        }
        catch (Exception e)
        {
            // Logs and rethrows unchanged so the caller's own error handling still runs.
            Log.Error(e, "");
            throw;
        }
    }
}
