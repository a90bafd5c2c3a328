using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Models;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
        /// <summary>
        /// Loads invoice rounding, extra-cost and customer-summary options plus the eight min/max
        /// suggested-price bounds into the controls. Errors are logged and rethrown, so the caller
        /// sees the failure.
        /// </summary>
        private void GetSellFactor_OneSetting(AccGlobalSettings localSetting)
        {

            try
            {
                CHKFactorKasreRial.Checked = localSetting.Factors.KasrRialAuto;
                TXTFactorKasreRial.Value = localSetting.Factors.KasreRial;
                CHKFactorAddHazine.Checked = localSetting.Factors.AddHazineAuto;
                TXTFactorAddHazine.Value = localSetting.Factors.AddHazine;

                PSegestSellPrice.Enabled = SegestSellPrice.Checked;

                PShowKholaseGardeshCustomer.Enabled = ShowKholaseGardeshCustomer.Checked;

                ShowKholaseGardeshCustomer.Checked = localSetting.Sells.ShowKholaseGardeshCustomer;
                ShowKholaseGardeshCustomerExceptionMotafareghe.Checked = localSetting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe;
                ShowKholaseGardeshCustomerSumOfSell.Checked = localSetting.Sells.ShowKholaseGardeshCustomerSumOfSell;
                ShowKholaseGardeshCustomerAvgSell3Month.Checked = localSetting.Sells.ShowKholaseGardeshCustomerAvgSell3Month;
                ShowKholaseGardeshCustomerDateAndLastSell.Checked = localSetting.Sells.ShowKholaseGardeshCustomerDateAndLastSell;

                SegestSellPrice.Checked = localSetting.Sells.SegestSellPrice;

                SegestSellPriceQT.Checked = localSetting.Sells.SegestSellPriceQT;

                // "N0" rounds to a whole number and adds the current culture's group separators.
                // For example, 1234567 shows as "1,234,567" under en-US. "0" is used only when
                // localSetting or Sells is null.
                Sell1MinSegest.Text = localSetting?.Sells?.Sell1MinSegest.ToString("N0") ?? "0";
                Sell2MinSegest.Text = localSetting?.Sells?.Sell2MinSegest.ToString("N0") ?? "0";
                Sell3MinSegest.Text = localSetting?.Sells?.Sell3MinSegest.ToString("N0") ?? "0";
                Sell4MinSegest.Text = localSetting?.Sells?.Sell4MinSegest.ToString("N0") ?? "0";
                Sell5MinSegest.Text = localSetting?.Sells?.Sell5MinSegest.ToString("N0") ?? "0";
                Sell6MinSegest.Text = localSetting?.Sells?.Sell6MinSegest.ToString("N0") ?? "0";
                Sell7MinSegest.Text = localSetting?.Sells?.Sell7MinSegest.ToString("N0") ?? "0";
                Sell8MinSegest.Text = localSetting?.Sells?.Sell8MinSegest.ToString("N0") ?? "0";
                Sell1MaxSegest.Text = localSetting?.Sells?.Sell1MaxSegest.ToString("N0") ?? "0";
                Sell2MaxSegest.Text = localSetting?.Sells?.Sell2MaxSegest.ToString("N0") ?? "0";
                Sell3MaxSegest.Text = localSetting?.Sells?.Sell3MaxSegest.ToString("N0") ?? "0";
                Sell4MaxSegest.Text = localSetting?.Sells?.Sell4MaxSegest.ToString("N0") ?? "0";
                Sell5MaxSegest.Text = localSetting?.Sells?.Sell5MaxSegest.ToString("N0") ?? "0";
                Sell6MaxSegest.Text = localSetting?.Sells?.Sell6MaxSegest.ToString("N0") ?? "0";
                Sell7MaxSegest.Text = localSetting?.Sells?.Sell7MaxSegest.ToString("N0") ?? "0";
                Sell8MaxSegest.Text = localSetting?.Sells?.Sell8MaxSegest.ToString("N0") ?? "0";
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes the controls from GetSellFactor_OneSetting back into localSetting. Errors are
        /// logged and swallowed, so an exception partway leaves localSetting partly updated and the
        /// caller is not told.
        /// </summary>
        private void SetSellFactor_OneSetting(AccGlobalSettings localSetting)
        {

            try
            {
                localSetting.Factors.KasrRialAuto = CHKFactorKasreRial.Checked;
                // Empty text is stored as -1 instead of the control's Value, so -1 means "no value
                // entered". The load side shows whatever number is stored, including -1.
                if (TXTFactorKasreRial.Text == "")
                    localSetting.Factors.KasreRial = -1;
                else
                    localSetting.Factors.KasreRial = TXTFactorKasreRial.Value;

                localSetting.Factors.AddHazineAuto = CHKFactorAddHazine.Checked;
                if (TXTFactorAddHazine.Text == "")
                    localSetting.Factors.AddHazine = -1;
                else
                    localSetting.Factors.AddHazine = TXTFactorAddHazine.Value;

                localSetting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe = ShowKholaseGardeshCustomerExceptionMotafareghe.Checked;
                localSetting.Sells.ShowKholaseGardeshCustomer = ShowKholaseGardeshCustomer.Checked;
                localSetting.Sells.ShowKholaseGardeshCustomerSumOfSell = ShowKholaseGardeshCustomerSumOfSell.Checked;
                localSetting.Sells.ShowKholaseGardeshCustomerAvgSell3Month = ShowKholaseGardeshCustomerAvgSell3Month.Checked;
                localSetting.Sells.ShowKholaseGardeshCustomerDateAndLastSell = ShowKholaseGardeshCustomerDateAndLastSell.Checked;

                localSetting.Sells.SegestSellPrice = SegestSellPrice.Checked;

                localSetting.Sells.SegestSellPriceQT = SegestSellPriceQT.Checked;

                // Load writes these controls' Text and save reads their Value. The sixteen min/max
                // pairs must stay matched name for name on both sides.
                localSetting.Sells.Sell1MinSegest = Sell1MinSegest.Value;
                localSetting.Sells.Sell2MinSegest = Sell2MinSegest.Value;
                localSetting.Sells.Sell3MinSegest = Sell3MinSegest.Value;
                localSetting.Sells.Sell4MinSegest = Sell4MinSegest.Value;
                localSetting.Sells.Sell5MinSegest = Sell5MinSegest.Value;
                localSetting.Sells.Sell6MinSegest = Sell6MinSegest.Value;
                localSetting.Sells.Sell7MinSegest = Sell7MinSegest.Value;
                localSetting.Sells.Sell8MinSegest = Sell8MinSegest.Value;
                localSetting.Sells.Sell1MaxSegest = Sell1MaxSegest.Value;
                localSetting.Sells.Sell2MaxSegest = Sell2MaxSegest.Value;
                localSetting.Sells.Sell3MaxSegest = Sell3MaxSegest.Value;
                localSetting.Sells.Sell4MaxSegest = Sell4MaxSegest.Value;
                localSetting.Sells.Sell5MaxSegest = Sell5MaxSegest.Value;
                localSetting.Sells.Sell6MaxSegest = Sell6MaxSegest.Value;
                localSetting.Sells.Sell7MaxSegest = Sell7MaxSegest.Value;
                localSetting.Sells.Sell8MaxSegest = Sell8MaxSegest.Value;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads the second group of invoice options: warning levels, default quantity,
        /// product-form flags, settlement reminder and default reception type. Errors are logged
        /// and rethrown.
        /// </summary>
        private void GetSellFactor_TowSetting(AccGlobalSettings localSetting)
        {

            try
            {
                CHKFactor_ShowBazaryab.Checked = localSetting.Factors.Show_BazaryabForm;
                CHB_BazaryabZarib.Checked = localSetting.Factors.Enable_BazaryabZarib;
                CMBNewFactorAfterSave.Checked = localSetting.Factors.NewFactorAfterSave;

                // A null chain, No, or any unlisted state all select the "none" button. On save,
                // "none" is written as No, so a null or unknown state comes back as No.
                switch (localSetting?.Factors?.Sell_LowerThanBahayeTamamShodeh)
                {
                    case PacketParser.Entities.ReturnedState.Yes:
                        rbSellWarning_LowerThanBahayeTamamShodeh_error.Checked = true;
                        break;
                    case PacketParser.Entities.ReturnedState.Warning:
                        rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked = true;
                        break;
                    default:
                        rbSellWarning_LowerThanBahayeTamamShodeh_none.Checked = true;
                        break;
                }
                switch (localSetting?.Factors?.Sell_LowerThanBahayeTamamShodeh_Med)
                {
                    case PacketParser.Entities.ReturnedState.Yes:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Checked = true;
                        break;
                    case PacketParser.Entities.ReturnedState.Warning:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked = true;
                        break;
                    default:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Checked = true;
                        break;
                }

                // Zero or negative stored quantities are shown as 0. For example, -3 loads as 0,
                // and saving writes 0 back.
                Sell_OrderSellDefaultQT.Value = localSetting.Sells.OrderSellDefaultQT > 0 ? (decimal)localSetting.Sells.OrderSellDefaultQT : decimal.Zero ;

                CBSellFactorByCode.Checked = localSetting.Sells.FactorByCode;

                // This runs after CBSellFactorByCode is loaded, so the enabled state follows the
                // stored FactorByCode value. Moving it above that line would make it use the old
                // state instead.
                SelectDefMotefareghe.Enabled = CBSellFactorByCode.Checked;
                SelectDefMotefareghe.Checked = localSetting.Sells.SelectDefMotefareghe;

                CMBADDPRD.Checked = localSetting.Factors.ViewPRDForm;
                CMBPRDJozee.Checked = localSetting.Factors.PRDJozee;
                CMBInsertPRDQT.Checked = localSetting.Factors.InsertPRDQT;
                CMBBankNumber.Checked = localSetting.Factors.ViewBankNumber;

                CMBBuyHazine.Checked = localSetting.Factors.ShowBuyHazine;

                switch (localSetting?.Factors?.PrdTekrari)
                {
                    case PacketParser.Entities.ReturnedState.Yes:
                        rbPrdTekrari_Error.Checked = true;
                        break;
                    case PacketParser.Entities.ReturnedState.Warning:
                        rbPrdTekrari_Warning.Checked = true;
                        break;
                    default:
                        rbPrdTekrari_None.Checked = true;
                        break;
                }

                CBTasviye.Checked = localSetting.Factors.Tasviye;
                // 0 is shown whenever the null-conditional chain yields null. TasviyeDay below is
                // handled the same way.
                TXTTasviyeYad.Value = localSetting?.Factors?.TasviyeYadavari ?? 0;
                TXTTasviyeDay.Value = localSetting?.Factors?.TasviyeDay ?? 0;
                // The panel's enabled state is taken after CBTasviye is loaded from settings, so
                // this line must stay below it.
                PNLTasviye.Enabled = CBTasviye.Checked;

                // Only 0 to 3 select a button. Any other value, or null, leaves the group in its
                // previous state.
                switch (localSetting?.Factors?.ReceptionDef)
                {
                    case 0:
                        RB_Reception_Naghd.Checked = true;
                        break;
                    case 1:
                        RB_Reception_Check.Checked = true;
                        break;
                    case 2:
                        RB_Reception_Havale.Checked = true;
                        break;
                    case 3:
                        RB_Reception_Enteghal.Checked = true;
                        break;
                }

                CBNewSerial.Checked = localSetting.Factors.NewSerial;

                CBBackSell2Sell.Checked = localSetting.Factors.BackSell2Sell;

                chbForceCreditLimit.Checked = localSetting.Factors.ForceCreditLimit;

                chbTolidAfterOrder.Checked = localSetting.Sells.AddTolidAfterNegativeOrder;

                // The checkbox is the inverse of AddOriginalPriceToOrder, so checked means false.
                // The save side negates it again, and both sides must change together.
                chbOriginalPrice.Checked = !localSetting.Sells.AddOriginalPriceToOrder;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes the second group back. Each radio group is checked in order Error, Warning, then
        /// falls through to No. Errors are only logged, so localSetting may be left partly updated.
        /// </summary>
        private void SetSellFactor_TowSetting(AccGlobalSettings localSetting)
        {
            try
            {
                localSetting.Factors.Show_BazaryabForm = CHKFactor_ShowBazaryab.Checked;

                localSetting.Factors.Enable_BazaryabZarib = CHB_BazaryabZarib.Checked;

                if (rbSellWarning_LowerThanBahayeTamamShodeh_error.Checked)
                    localSetting.Factors.Sell_LowerThanBahayeTamamShodeh = PacketParser.Entities.ReturnedState.Yes;
                else if (rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked)
                    localSetting.Factors.Sell_LowerThanBahayeTamamShodeh = PacketParser.Entities.ReturnedState.Warning;
                else
                    localSetting.Factors.Sell_LowerThanBahayeTamamShodeh = PacketParser.Entities.ReturnedState.No;

                if (rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Checked)
                    localSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = PacketParser.Entities.ReturnedState.Yes;
                else if (rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked)
                    localSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = PacketParser.Entities.ReturnedState.Warning;
                else
                    localSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = PacketParser.Entities.ReturnedState.No;

                localSetting.Sells.OrderSellDefaultQT = (double)Sell_OrderSellDefaultQT.Value;

                localSetting.Factors.NewFactorAfterSave = CMBNewFactorAfterSave.Checked;

                localSetting.Factors.ViewPRDForm = CMBADDPRD.Checked;
                localSetting.Factors.PRDJozee = CMBPRDJozee.Checked;
                localSetting.Factors.InsertPRDQT = CMBInsertPRDQT.Checked;
                localSetting.Factors.ViewBankNumber = CMBBankNumber.Checked;
                localSetting.Factors.ShowBuyHazine = CMBBuyHazine.Checked;
                if (rbPrdTekrari_Error.Checked)
                    localSetting.Factors.PrdTekrari = PacketParser.Entities.ReturnedState.Yes;
                else if (rbPrdTekrari_Warning.Checked)
                    localSetting.Factors.PrdTekrari = PacketParser.Entities.ReturnedState.Warning;
                else
                    localSetting.Factors.PrdTekrari = PacketParser.Entities.ReturnedState.No;

                localSetting.Factors.Tasviye = CBTasviye.Checked;
                // The cast truncates toward zero, so 7.9 becomes 7. TasviyeYadavari is handled the
                // same way.
                localSetting.Factors.TasviyeDay = (int)TXTTasviyeDay.Value;
                localSetting.Factors.TasviyeYadavari = (int)TXTTasviyeYad.Value;

                // Load maps 0 to 3 onto these four buttons. Save maps them back the same way, and
                // falls back to 1 when none is checked. A stored value outside 0 to 3 checks
                // nothing on load, so saving without touching the group turns it into 1.
                if (RB_Reception_Naghd.Checked)
                    localSetting.Factors.ReceptionDef = 0;
                else if (RB_Reception_Check.Checked)
                    localSetting.Factors.ReceptionDef = 1;
                else if (RB_Reception_Havale.Checked)
                    localSetting.Factors.ReceptionDef = 2;
                else if (RB_Reception_Enteghal.Checked)
                    localSetting.Factors.ReceptionDef = 3;
                else
                    localSetting.Factors.ReceptionDef = 1;

                localSetting.Sells.FactorByCode = CBSellFactorByCode.Checked;
                localSetting.Sells.SelectDefMotefareghe = SelectDefMotefareghe.Checked;

                localSetting.Factors.NewSerial = CBNewSerial.Checked;

                localSetting.Factors.BackSell2Sell = CBBackSell2Sell.Checked;

                localSetting.Factors.ForceCreditLimit = chbForceCreditLimit.Checked;

                localSetting.Sells.AddTolidAfterNegativeOrder = chbTolidAfterOrder.Checked;

                // This inverts the value read at load, so a checked box stores false.
                localSetting.Sells.AddOriginalPriceToOrder = !chbOriginalPrice.Checked;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Colours come from the user-level settings, while the order options and warning levels
        /// come from the global settings. The two objects are written back separately by
        /// SetSellFactor_ThreeSetting.
        /// </summary>
        private async Task GetSellFactor_ThreeSettingAsync(AccGlobalSettings settings, UserSettings localSetting)
        {

            try
            {
                // HexColor strings are copied as they are in both directions. Each control must
                // stay paired with the same Order property on the save side.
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
                rbtnExcessServiceStaticPrice.Checked = settings.Factors.ExcessServiceStaticPrice;
                rbtnExcessServiceDynamicPrice.Checked = settings.Factors.ExcessServiceDynamicPrice;
                // The product GUID is held in this field between load and save, and
                // SetSellFactor_ThreeSetting writes it back unchanged unless something in the form
                // replaces it.
                _excessServiceProductGuid = settings.Factors.ExcessServiceProductGuid;
                chb_Order_ShowShortcutKey.Checked = settings.Factors.ShowOrderShortCutKey;

                switch (settings?.Factors?.Outstanding_Order)
                {
                    case PacketParser.Entities.ReturnedState.Yes:
                        rbtnOutstanding_Order_Error.Checked = true;
                        break;
                    case PacketParser.Entities.ReturnedState.Warning:
                        rbtnOutstanding_Order_Warning.Checked = true;
                        break;
                    default:
                        rbtnOutstanding_Order_None.Checked = true;
                        break;
                }

                switch (settings?.Factors?.BackSell_WithoutDesc)
                {
                    case PacketParser.Entities.ReturnedState.Yes:
                        rbtnBackSell_WithoutDesc_Error.Checked = true;
                        break;
                    case PacketParser.Entities.ReturnedState.Warning:
                        rbtnBackSell_WithoutDesc_Warning.Checked = true ;
                        break;
                    default:
                        rbtnBackSell_WithoutDesc_None.Checked = true;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies colours into localSetting and order options into settings. Errors are logged and
        /// swallowed, so either object may end up partly updated.
        /// </summary>
        private void SetSellFactor_ThreeSetting(AccGlobalSettings settings, UserSettings localSetting)
        {

            try
            {
                localSetting.Order.OrderSellColor = ucSellColor.HexColor;
                localSetting.Order.OrderBackSellColor = ucBackSellColor.HexColor;
                localSetting.Order.OrderBuyColor = ucBuyColor.HexColor;
                localSetting.Order.OrderBackBuyColor = ucBackBuyColor.HexColor;
                localSetting.Order.OrderZayeatColor = ucZayeatColor.HexColor;
                localSetting.Order.PishFactorColor = ucPishFactorColor.HexColor;
                localSetting.Order.OrderAmaniVorodColor = ucAmaniVorodColor.HexColor;
                localSetting.Order.OrderAmaniKhorojColor = ucAmaniKhorojColor.HexColor;
                localSetting.Order.RelatedTolidColor = ucRelatedTolidColor.HexColor;
                localSetting.Order.TasvieNaghdiColor = ucTasvieNaghdiColor.HexColor;
                localSetting.Order.NegativeProductColor = ucNegativeColor.HexColor;
                localSetting.Order.OrderPointColor = ucOrderPointColor.HexColor;
                settings.Factors.OrderSellIntroductionMethod = chbOrderSell_IntrodutionMethod.Checked;
                settings.Factors.OrderSellShowOtherInformations = chbOrderSell_ShowOtherInfo.Checked;
                settings.Factors.ExcessServiceStaticPrice = rbtnExcessServiceStaticPrice.Checked;
                settings.Factors.ExcessServiceDynamicPrice = rbtnExcessServiceDynamicPrice.Checked;
                settings.Factors.ExcessServiceProductGuid = _excessServiceProductGuid;
                settings.Factors.ShowOrderShortCutKey = chb_Order_ShowShortcutKey.Checked;

                // "None" is written as the enum's default value. The load switch treats any value
                // other than Yes or Warning as "none", so this round-trips.
                if (rbtnOutstanding_Order_Error.Checked)
                    settings.Factors.Outstanding_Order = PacketParser.Entities.ReturnedState.Yes;
                else if (rbtnOutstanding_Order_Warning.Checked)
                    settings.Factors.Outstanding_Order = PacketParser.Entities.ReturnedState.Warning;
                else
                    settings.Factors.Outstanding_Order = default(PacketParser.Entities.ReturnedState);

                if (rbtnBackSell_WithoutDesc_Error.Checked)
                    settings.Factors.BackSell_WithoutDesc = PacketParser.Entities.ReturnedState.Yes;
                else if (rbtnBackSell_WithoutDesc_Warning.Checked)
                    settings.Factors.BackSell_WithoutDesc = PacketParser.Entities.ReturnedState.Warning;
                else
                    settings.Factors.BackSell_WithoutDesc = default(PacketParser.Entities.ReturnedState);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads restaurant and shop options, the start index and the reset times. Errors are logged
        /// and rethrown, like the other loaders.
        /// </summary>
        private async Task GetSellFactorResSettingAsync(AccGlobalSettings localSetting)
        {

            try
            {
                CMDefSell_Resturan.Checked = localSetting.Factors.DefSell_Resturan;
                CMSell_Resturan_ReceptionNaghdForm.Checked = localSetting.Factors.Sell_Resturan_ReceptionNaghdForm;
                CHB_ShowMaliat_Sell_.Checked = localSetting.Factors.Sell_Resturan_ShowMaliatCol;
                // SelectedIndex must be between -1 and the item count minus one. Outside that
                // range the setter throws, the catch below logs and rethrows it, and none of the
                // remaining controls in this method are loaded.
                CMBSellType.SelectedIndex = localSetting.Factors.SellType;
                // The trailing comment only repeats the property name.
                CMSell_Resturant_Tajmi.Checked = localSetting.Factors.Res_Tajmi;//Res_Tajmi
                ChkAlbaghi.Checked = localSetting.Sells.Sell_Resturan_AlbaghiVajh;
                Restaurant_Enable.Checked = localSetting.Factors.Res_Enable;
                Restaurant_Title1.Text = localSetting.Factors.Res_String1Title;
                Restaurant_Title2.Text = localSetting.Factors.Res_String2Title;
                Restaurant_Title3.Text = localSetting.Factors.Res_String3Title;
                CBFactorFotroshgahiShowKala.Checked = localSetting.Factors.FactorFotroshgahiShowKala;
                CBFactorForoshgahiSearchCust.Checked = localSetting.Factors.FactorFotroshgahiSearchCust;
                chbInvoideOrder_IntroductionMethod.Checked = localSetting.Factors.InvoiceOrderIntroductionMethod;
                // If KerayeTafsilGuid has no value, the default GUID is used.
                _KerayeTafsilGuid = localSetting.Sells.KerayeTafsilGuid.GetValueOrDefault();
                txtStartIndex.Value = localSetting.Factors.FishNoStartIndex;
                // The list is cleared first so that loading more than once does not duplicate the
                // reset times.
                lstResetTimeList.Items.Clear();
                if (localSetting.Factors.FishNoResetTimeList != null && localSetting.Factors.FishNoResetTimeList.Any())
                {

                    foreach (var time in localSetting.Factors.FishNoResetTimeList)
                    {
                        // Each stored value goes through its string form and ParseToDate, and only
                        // the time-of-day part is shown. The save side parses the list items the
                        // same way.
                        lstResetTimeList.Items.Add(PacketParser.Utilities.ParseToDate(time.ToString()).TimeOfDay);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes restaurant and shop options back. Errors are only logged, and the reset-time list
        /// may be left empty if parsing fails partway.
        /// </summary>
        private void SetSellFactorResSetting(AccGlobalSettings localSetting)
        {

            try
            {
                localSetting.Factors.DefSell_Resturan = CMDefSell_Resturan.Checked;
                localSetting.Factors.Sell_Resturan_ReceptionNaghdForm = CMSell_Resturan_ReceptionNaghdForm.Checked;
                localSetting.Factors.Sell_Resturan_ShowMaliatCol = CHB_ShowMaliat_Sell_.Checked;
                localSetting.Factors.SellType = CMBSellType.SelectedIndex;
                localSetting.Factors.Res_Tajmi = CMSell_Resturant_Tajmi.Checked;
                localSetting.Sells.Sell_Resturan_AlbaghiVajh = ChkAlbaghi.Checked;
                localSetting.Factors.Res_Enable = Restaurant_Enable.Checked;
                localSetting.Factors.Res_String1Title = Restaurant_Title1.Text;
                localSetting.Factors.Res_String2Title = Restaurant_Title2.Text;
                localSetting.Factors.Res_String3Title = Restaurant_Title3.Text;

                localSetting.Factors.FactorFotroshgahiShowKala = CBFactorFotroshgahiShowKala.Checked;
                localSetting.Factors.FactorFotroshgahiSearchCust = CBFactorForoshgahiSearchCust.Checked;

                localSetting.Factors.InvoiceOrderIntroductionMethod = chbInvoideOrder_IntroductionMethod.Checked;

                localSetting.Sells.KerayeTafsilGuid = _KerayeTafsilGuid;
                localSetting.Factors.FishNoStartIndex=(int)txtStartIndex.Value;
                // The list is rebuilt from scratch on every save, so entries removed from the list
                // box are dropped. An empty list box stores an empty list, never null.
                localSetting.Factors.FishNoResetTimeList = new List<TimeSpan>();
                if (lstResetTimeList.Items.Count > 0)
                {
                    foreach (object time in lstResetTimeList.Items)
                    {
                        // Only the time of day is kept from the parsed item, matching what load
                        // puts into the list.
                        TimeSpan dateTime = PacketParser.Utilities.ParseToDate(time.ToString()).TimeOfDay;
                        localSetting.Factors.FishNoResetTimeList.Add(dateTime);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
            }
        }

#if false // empty; the body of this loader is FrmSettings.AutoSanadSetting.cs GetAutoSanadSettingAsync(AccGlobalSettings)
        private async Task GetAutoSanadSettingAsync(AccGlobalSettings localSetting)
        {
            try
            {

            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
#endif
    }
}
