using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Filters;
using FormCustom;
using FormCustom.Cache;
using static FormCustom.Utilities;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        #region Kiosk
        private async Task SetKioskSettings(KioskSettings setting)
        {
            try
            {
                // Every EnCurreny value is listed for display, so the saved currency can be
                // selected by value below.
                var items =
                    Enum.GetValues(typeof(EnCurreny))
                        .Cast<EnCurreny>() 
                        .Select(currency => new CurrencyForDisplay(currency))
                        .ToList();
                currencyBindingSource.DataSource = items.ToSortableBindingList();

                // Theme
                if (setting.Theme == EnTheme.Light)
                    rbtnKiosk_LightTheme.Checked = true;
                else
                    rbtnKiosk_DarkTheme.Checked = true;

                // Menu Title
                txtKiosk_MenuTitle.Text = setting.MenuTitle;

                // Options
                chbKiosk_ShowPopularProduct.Checked = setting.ShowPopularProducts;
                chbKiosk_ShowServeType.Checked = setting.ShowServeType;
                // The group guid is kept in a field so it can be reused after loading, and the
                // name lookup below depends on it.
                _kioskSelectedGroupGuid = setting.ProductGroupSelectedGuid;
                // Selection by value needs the data source bound first. A value not in the list
                // leaves no currency selected.
                cmbKiosk_Currency.SelectedValue = setting.CurrenyType;

                // Authorize
                chbKiosk_AuthorizeByCard.Checked = setting.AuthorizeByCard;
                chbKiosk_AuthorizeByCode.Checked = setting.AuthorizeByCode;
                chbKiosk_AuthorizeByMobile.Checked = setting.AuthorizeByMobile;
                chbKiosk_AuthorizeByUserName.Checked = setting.AuthorizeByUserName;


                // Selected group
                if (_kioskSelectedGroupGuid != Guid.Empty)
                {
                    // Guid.Empty means no kiosk group was saved, so the lookup is skipped and the
                    // label keeps whatever text it already had.
                    var group = await PrdGroupSelectedListBusiness.GetAsync(ContextGuid, _kioskSelectedGroupGuid);
                    // A group that no longer exists gives null, which shows as an empty label
                    // rather than throwing.
                    lblKiosk_ProductGroupName.Text = group?.Title ?? "";
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown so the caller still sees it. Each loader
                // below follows the same pattern.
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion Kiosk

        #region AccGlobalSettings
        private async Task SetAccGlobalSettings(AccGlobalSettings localSetting)
        {
            try
            {
                CBCheckM_Payamak.Checked = localSetting.Payamak.SendCheckM;
                TXTCheckM_Payamak.Text = localSetting.Payamak.CheckM_Message;

                CBCheckSH_Payamak.Checked = localSetting.Payamak.SendCheckSH;
                TXTCheckSH_Payamak.Text = localSetting.Payamak.CheckSH_Message;

                CBGhestM_Payamak.Checked = localSetting.Payamak.SendGhestM;
                TXTGhestM_Payamak.Text = localSetting.Payamak.GhestM_Message;

                CBSendGhestM_Moavagh.Checked = localSetting.Payamak.SendGhestM_Moavagh;
                TXTGhestM_PayamakMoavagh.Text = localSetting.Payamak.GhestM_PayamakMoavagh;

                CBGhestSH_Payamak.Checked = localSetting.Payamak.SendGhestSH;
                TXTGhestSH_Payamak.Text = localSetting.Payamak.GhestSH_Message;

                CHBGN.Checked = localSetting.Payamak.SendGN;
                TXTGN_Payamak.Text = localSetting.Payamak.GN_Message;

                CBPayamakCheck_Auto.Checked = localSetting.Payamak.CheckAghsat_Auto;
                // NumericUpDown.Value throws if the saved day count is outside the control's
                // range.
                TXTPayamak_Check_Count.Value = localSetting.Payamak.CheckAghsat_DaysAutoCount;

                // Each message box is enabled only while its send checkbox is ticked. This must
                // run after the checkboxes are set, since it reads their state rather than the
                // settings.
                TXTCheckM_Payamak.Enabled = CBCheckM_Payamak.Checked;
                TXTCheckSH_Payamak.Enabled = CBCheckSH_Payamak.Checked;
                TXTGhestM_Payamak.Enabled = CBGhestM_Payamak.Checked;
                TXTGhestM_PayamakMoavagh.Enabled = CBSendGhestM_Moavagh.Checked;
                TXTGhestSH_Payamak.Enabled = CBGhestSH_Payamak.Checked;
                TXTPayamak_Check_Count.Enabled = CBPayamakCheck_Auto.Checked;
                TXTGN_Payamak.Enabled = CHBGN.Checked;

                // Guid.Empty means no customer selection was saved, so no lookup runs and the text
                // box is left unchanged.
                if (localSetting.Payamak.Payamak_SelectionCust_ID != Guid.Empty)
                {
                    var txt = TXTPayamak_SelectionCust;
                    var tmp = await TafsilSelectedBusiness.GetAsync(ContextGuid, localSetting.Payamak.Payamak_SelectionCust_ID);
                    txt.Text = tmp?.Title ?? "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion AccGlobalSettings

        #region ProductSettings
        private async Task SetProductsSettings(AccGlobalSettings localSetting)
        {
            try
            {
                ProductsTech1.Text = localSetting?.Products?.TechnicalInfo1Name?.Trim() ?? "";
                ProductsTech2.Text = localSetting?.Products?.TechnicalInfo2Name?.Trim() ?? "";
                ProductsTech3.Text = localSetting?.Products?.TechnicalInfo3Name?.Trim() ?? "";
                ProductsTech4.Text = localSetting?.Products?.TechnicalInfo4Name?.Trim() ?? "";
                ProductsTech5.Text = localSetting?.Products?.TechnicalInfo5Name?.Trim() ?? "";
                ProductsTech6.Text = localSetting?.Products?.TechnicalInfo6Name?.Trim() ?? "";
                ProductsTech7.Text = localSetting?.Products?.TechnicalInfo7Name?.Trim() ?? "";
                ProductsTech8.Text = localSetting?.Products?.TechnicalInfo8Name?.Trim() ?? "";

                // These lines dereference Products and DepotSetting directly, so a null settings
                // object or a null Products fails here even though the lines above guard with ?.
                // and the failure is logged and rethrown.
                T1Enable.Checked = localSetting.Products.T1Enable;
                T2Enable.Checked = localSetting.Products.T2Enable;
                T3Enable.Checked = localSetting.Products.T3Enable;
                T4Enable.Checked = localSetting.Products.T4Enable;
                T5Enable.Checked = localSetting.Products.T5Enable;
                T6Enable.Checked = localSetting.Products.T6Enable;
                T7Enable.Checked = localSetting.Products.T7Enable;
                T8Enable.Checked = localSetting.Products.T8Enable;
                TSShow.Checked = localSetting.Products.TSShow;
                TSAutoTakmil.Checked = localSetting.Products.TSAutoTakmil;
                PicEnable.Checked = localSetting.Products.PicEnable;
                Serial_Caption.Text = localSetting?.Products?.Serial_Caption?.Trim();

                ProductsFullScreen.Checked = localSetting.Products.FullScreen;
                // A null Products gives 0 here. NumericUpDown.Value throws if 0 or the saved size
                // lies outside the control's Minimum and Maximum.
                ProductsMainW.Value = localSetting?.Products?.ProductsMainW ?? 0;
                ProductsMainH.Value = localSetting?.Products?.ProductsMainH ?? 0;
                // The fixed width and height panel is usable only when full screen is off, so
                // these two settings cannot both be edited at once.
                PNLProductsFullScreen.Enabled = !localSetting.Products.FullScreen;
                CHBPRD_Code.Checked = localSetting.Products.PRDCode;
                CHBAutoSell.Checked = localSetting.Products.AutoSellAfterBuy;
                CHChandVahedi.Checked = localSetting.Products.ChandVahedi;

                CHDepotFactorVisible.Checked = localSetting.DepotSetting.FactorVisible;

                // The default product falls back to the lowest-coded sale product when none is
                // saved. The result can still be Guid.Empty if the sale product list is null or
                // empty.
                var defProductGuid = localSetting?.Products?.DefaultProductGuid ?? Guid.Empty;
                if (defProductGuid == Guid.Empty)
                {
                    var products = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Acc);
                    if (products != null && products.Any())
                        defProductGuid = products.OrderBy(q=>q.Code).FirstOrDefault().Guid;
                }

                // The guid chosen here, which may be the fallback rather than the saved value, is
                // kept in the field, so that choice is what the form holds afterwards.
                _defaultProductGuid = defProductGuid;

                var product = await ProductCompactBusiness.GetAsync
                (
                    ContextGuid,
                    defProductGuid,
                    EnSystem.Acc
                );

                if (product != null)
                    txtDefaultProduct.Text = product.Name ?? "";
                else
                    txtDefaultProduct.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region FactorSettings
        private async Task SetFactorSettings(AccGlobalSettings localSetting)
        {
            try
            {
                CMDefSell_Resturan.Checked = localSetting.Factors.DefSell_Resturan;
                CMSell_Resturan_ReceptionNaghdForm.Checked = localSetting.Factors.Sell_Resturan_ReceptionNaghdForm;
                CHB_ShowMaliat_Sell_.Checked = localSetting.Factors.Sell_Resturan_ShowMaliatCol;
                // The saved sell type is used directly as a combo index. -1 clears the selection,
                // and any value at or beyond the item count throws.
                CMBSellType.SelectedIndex = localSetting.Factors.SellType;
                CMSell_Resturant_Tajmi.Checked = localSetting.Factors.Res_Tajmi;
                ChkAlbaghi.Checked = localSetting.Sells.Sell_Resturan_AlbaghiVajh;

                Restaurant_Enable.Checked = localSetting.Factors.Res_Enable;
                // The restaurant options group follows the enable checkbox, so it is set after
                // that box has been checked.
                Restaurant_GroupBox.Enabled = Restaurant_Enable.Checked;
                Restaurant_Title1.Text = localSetting.Factors.Res_String1Title;
                Restaurant_Title2.Text = localSetting.Factors.Res_String2Title;
                Restaurant_Title3.Text = localSetting.Factors.Res_String3Title;

                CBFactorFotroshgahiShowKala.Checked = localSetting.Factors.FactorFotroshgahiShowKala;
                CBFactorForoshgahiSearchCust.Checked = localSetting.Factors.FactorFotroshgahiSearchCust;

                chbInvoideOrder_IntroductionMethod.Checked = localSetting.Factors.InvoiceOrderIntroductionMethod;

                // A missing shipping-cost account becomes Guid.Empty. The lookup still runs with
                // that value, and a null result shows code 0 and an empty name.
                this._KerayeTafsilGuid = localSetting.Sells.KerayeTafsilGuid ?? Guid.Empty;
                
                var tafsilFinded = await TafsilBusiness.GetAsync
                (
                    ContextGuid,
                    system,
                    this._KerayeTafsilGuid
                );

                // A null account shows as "0", not blank, because the code defaults to 0 before
                // ToString.
                LBLCodeKeraye_Foroshgahi.Text = (tafsilFinded?.Code ?? 0).ToString() ?? "";
                LBLNameKeraye_Foroshgahi.Text = tafsilFinded?.Name ?? "";
                
                txtStartIndex.Value = localSetting.Factors.FishNoStartIndex;
                // The list is cleared before it is refilled, so loading twice never duplicates the
                // reset times.
                lstResetTimeList.Items.Clear();

                // Reset times are shown in ascending order whatever order they were saved in. A
                // null or empty list leaves the box empty.
                if (localSetting?.Factors?.FishNoResetTimeList?.Any() ?? false)
                    foreach (var item in localSetting.Factors.FishNoResetTimeList.OrderBy(q => q))
                        lstResetTimeList.Items.Add(item.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region OrderSettings
        private async Task SetOrderSettings(AccGlobalSettings settings,PacketParser.Settings.Accounting.UserSettings.UserSettings localSetting)
        {
            try
            {
                // Colors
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

                // سایر تنظیمات
                chbOrderSell_IntrodutionMethod.Checked = settings.Factors.OrderSellIntroductionMethod;
                chbOrderSell_ShowOtherInfo.Checked = settings.Factors.OrderSellShowOtherInformations;

                // سرویس اضافه
                rbtnExcessServiceStaticPrice.Checked = settings.Factors.ExcessServiceStaticPrice;
                rbtnExcessServiceDynamicPrice.Checked = settings.Factors.ExcessServiceDynamicPrice;

                _excessServiceProductGuid = settings.Factors.ExcessServiceProductGuid;

                chb_Order_ShowShortcutKey.Checked = settings.Factors.ShowOrderShortCutKey;


                // The excess service product is looked up even when its guid is empty. A null
                // result leaves the text box blank.
                var product = await ProductCompactBusiness.GetAsync
                (
                    ContextGuid,
                    _excessServiceProductGuid,
                    system,null,"",default,true
                );

                txtExcessService.Text = product?.Name ?? "";

                #region علی الحساب خروجی ها
                // A null Factors or any value other than Error or Warning selects None, so exactly
                // one radio button is always checked.
                switch (settings?.Factors?.Outstanding_Order)
                {
                    case ReturnedState.Error:
                        rbtnOutstanding_Order_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnOutstanding_Order_Warning.Checked = true;
                        break;
                    default:
                        rbtnOutstanding_Order_None.Checked = true;
                        break;
                }
                #endregion علی الحساب خروجی ها


                
                #region مرجوع فروش بدون تخفیف
                // Same mapping as above: anything other than Error or Warning, including null,
                // falls back to None.
                switch (settings?.Factors?.BackSell_WithoutDesc)
                {
                    case ReturnedState.Error:
                        rbtnBackSell_WithoutDesc_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnBackSell_WithoutDesc_Warning.Checked = true;
                        break;
                    default:
                        rbtnBackSell_WithoutDesc_None.Checked = true;
                        break;
                }
                #endregion مرجوع فروش بدون تخفیف
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region DepotSettings
#if false // another version: CHChabdeliFactorNumber, InvoiceNoInputValidationType(Editable) and these DepotSettings members exist nowhere
        private void SetDepotSettings(AccGlobalSettings localSetting)
        {
            try
            {
                // The text field is tried first as an InvoiceNoInputValidationTypeEditable name,
                // matched case-sensitively because ignoreCase is false. If the parse fails, the
                // older InvoiceNoInputValidationType field decides. In both cases the box is
                // checked only for ChangeableByDepot.
                CHChabdeliFactorNumber.Checked = Enum.TryParse(localSetting.DepotSetting.FactorNoInputValidationTypeChangeable, false, out InvoiceNoInputValidationTypeEditable _type)
                    ? _type == InvoiceNoInputValidationTypeEditable.ChangeableByDepot
                    : localSetting.DepotSetting.FactorNoInputValidationType == InvoiceNoInputValidationType.ChangeableByDepot;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
#endif


        #endregion DepotSettings

    }
}
