/*
 * Copies stored order and invoice settings into this settings form's controls. SetData reads the
 * Factors and Sells sections of LocalSetting and the Order section of CashierSetting. It sets
 * checkboxes, numeric and text inputs, radio groups, colour pickers and a product picker, and
 * enables each dependent panel from the checkbox that governs it. It returns early if the form is
 * disposed or the token is cancelled. Any exception is logged with Serilog and rethrown to the
 * caller.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PayamakSettings;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm24_OrderSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Writes WinForms controls directly, so it must run on the UI thread, and both settings
        /// objects must already be loaded. The body has no await, so every assignment runs on the
        /// calling thread before the returned task completes. The token is checked only once,
        /// before the first assignment, so a later cancellation does not stop a load already in
        /// progress.
        /// </summary>
        private async Task SetData(System.Threading.CancellationToken token)
        {
            try
            {
                // The disposed check comes before any control is touched, because writing to
                // controls of a disposed form would fail.
                if (IsDisposed) return;
                if (token.IsCancellationRequested) { return; }
                CHKFactorKasreRial.Checked = LocalSetting.Factors.KasrRialAuto;
                TXTFactorKasreRial.Value = LocalSetting.Factors.KasreRial;
                CHKFactorAddHazine.Checked = LocalSetting.Factors.AddHazineAuto;
                TXTFactorAddHazine.Value = LocalSetting.Factors.AddHazine;

                PSegestSellPrice.Enabled = SegestSellPrice.Checked;

                ShowKholaseGardeshCustomer.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomer;
                // The sub-options panel follows the checkbox set on the previous line, so its four
                // detail checkboxes are greyed out whenever the customer summary is turned off.
                PShowKholaseGardeshCustomer.Enabled = ShowKholaseGardeshCustomer.Checked;
                ShowKholaseGardeshCustomerExceptionMotafareghe.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe;
                ShowKholaseGardeshCustomerSumOfSell.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomerSumOfSell;
                ShowKholaseGardeshCustomerAvgSell3Month.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomerAvgSell3Month;
                ShowKholaseGardeshCustomerDateAndLastSell.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomerDateAndLastSell;

                SegestSellPrice.Checked = LocalSetting.Sells.SegestSellPrice;
                SegestSellPriceQT.Checked = LocalSetting.Sells.SegestSellPriceQT;
                // If LocalSetting or Sells is null, the null-conditional chain yields null and "0"
                // is shown. Otherwise "N0" formats the number with group separators and no
                // decimals under the current culture, e.g. 1500000 becomes "1,500,000" in an en-US
                // culture.
                Sell1MinSegest.Text = LocalSetting?.Sells?.Sell1MinSegest.ToString("N0") ?? "0";
                Sell2MinSegest.Text = LocalSetting?.Sells?.Sell2MinSegest.ToString("N0") ?? "0";
                Sell3MinSegest.Text = LocalSetting?.Sells?.Sell3MinSegest.ToString("N0") ?? "0";
                Sell4MinSegest.Text = LocalSetting?.Sells?.Sell4MinSegest.ToString("N0") ?? "0";
                Sell5MinSegest.Text = LocalSetting?.Sells?.Sell5MinSegest.ToString("N0") ?? "0";
                Sell6MinSegest.Text = LocalSetting?.Sells?.Sell6MinSegest.ToString("N0") ?? "0";
                Sell7MinSegest.Text = LocalSetting?.Sells?.Sell7MinSegest.ToString("N0") ?? "0";
                Sell8MinSegest.Text = LocalSetting?.Sells?.Sell8MinSegest.ToString("N0") ?? "0";
                // The maximum bounds use the same null fallback and "N0" formatting as the eight
                // minimum bounds above them.
                Sell1MaxSegest.Text = LocalSetting?.Sells?.Sell1MaxSegest.ToString("N0") ?? "0";
                Sell2MaxSegest.Text = LocalSetting?.Sells?.Sell2MaxSegest.ToString("N0") ?? "0";
                Sell3MaxSegest.Text = LocalSetting?.Sells?.Sell3MaxSegest.ToString("N0") ?? "0";
                Sell4MaxSegest.Text = LocalSetting?.Sells?.Sell4MaxSegest.ToString("N0") ?? "0";
                Sell5MaxSegest.Text = LocalSetting?.Sells?.Sell5MaxSegest.ToString("N0") ?? "0";
                Sell6MaxSegest.Text = LocalSetting?.Sells?.Sell6MaxSegest.ToString("N0") ?? "0";
                Sell7MaxSegest.Text = LocalSetting?.Sells?.Sell7MaxSegest.ToString("N0") ?? "0";
                Sell8MaxSegest.Text = LocalSetting?.Sells?.Sell8MaxSegest.ToString("N0") ?? "0";
                CHKFactor_ShowBazaryab.Checked = LocalSetting.Factors.Show_BazaryabForm;
                CHB_BazaryabZarib.Checked = LocalSetting.Factors.Enable_BazaryabZarib;
                CMBNewFactorAfterSave.Checked = LocalSetting.Factors.NewFactorAfterSave;
                // Maps a ReturnedState to one of three radios: WarningMustBeConfirmed selects the
                // error radio and WarningTextMustBeConfirmed selects the warning radio. A null
                // section or any other value falls to default and selects the none radio, so
                // exactly one of the three is set true here.
                switch (LocalSetting?.Factors?.Sell_LowerThanBahayeTamamShodeh)
                {
                    case ReturnedState.WarningMustBeConfirmed:
                        rbSellWarning_LowerThanBahayeTamamShodeh_error.Checked = true;
                        break;
                    case ReturnedState.WarningTextMustBeConfirmed:
                        rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked = true;
                        break;
                    default:
                        rbSellWarning_LowerThanBahayeTamamShodeh_none.Checked = true;
                        break;
                }
                // Uses the same three-way mapping as the previous switch, applied to the separate
                // _Med setting and its own radio trio.
                switch (LocalSetting?.Factors?.Sell_LowerThanBahayeTamamShodeh_Med)
                {
                    case ReturnedState.WarningMustBeConfirmed:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Checked = true;
                        break;
                    case ReturnedState.WarningTextMustBeConfirmed:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked = true;
                        break;
                    default:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Checked = true;
                        break;
                }
                // Clamps negative quantities to zero before the decimal cast: a stored -3 shows 0
                // and a stored 5 shows 5.
                Sell_OrderSellDefaultQT.Value = (decimal)(LocalSetting.Sells.OrderSellDefaultQT > 0 ? LocalSetting.Sells.OrderSellDefaultQT : 0);
                CBSellFactorByCode.Checked = LocalSetting.Sells.FactorByCode;
                SelectDefMotefareghe.Checked = LocalSetting.Sells.SelectDefMotefareghe;
                // The default-miscellaneous option can only be changed when invoicing by code is
                // on; the checkbox keeps its loaded value either way.
                SelectDefMotefareghe.Enabled = CBSellFactorByCode.Checked;
                CMBADDPRD.Checked = LocalSetting.Factors.ViewPRDForm;
                CMBPRDJozee.Checked = LocalSetting.Factors.PRDJozee;
                CMBInsertPRDQT.Checked = LocalSetting.Factors.InsertPRDQT;
                CMBBankNumber.Checked = LocalSetting.Factors.ViewBankNumber;
                CMBBuyHazine.Checked = LocalSetting.Factors.ShowBuyHazine;

                // The duplicate-product check uses the same ReturnedState mapping, with unknown or
                // null values selecting the none radio.
                switch (LocalSetting?.Factors?.PrdTekrari)
                {
                    case ReturnedState.WarningMustBeConfirmed:
                        rbPrdTekrari_Error.Checked = true;
                        break;
                    case ReturnedState.WarningTextMustBeConfirmed:
                        rbPrdTekrari_Warning.Checked = true;
                        break;
                    default:
                        rbPrdTekrari_None.Checked = true;
                        break;
                }
                CBTasviye.Checked = LocalSetting.Factors.Tasviye;
                // A null Factors section yields 0 for both numeric inputs instead of throwing at
                // this point.
                TXTTasviyeYad.Value = LocalSetting?.Factors?.TasviyeYadavari ?? 0;
                TXTTasviyeDay.Value = LocalSetting?.Factors?.TasviyeDay ?? 0;
                // The settlement panel is enabled only when the settlement checkbox loaded just
                // above is checked.
                PNLTasviye.Enabled = CBTasviye.Checked;
                // Only the values 0 to 3 select a reception radio. This switch has no default, so
                // null or any other value leaves all four radios in whatever state they already
                // had.
                switch (LocalSetting?.Factors?.ReceptionDef)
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
                CBNewSerial.Checked = LocalSetting.Factors.NewSerial;
                CBBackSell2Sell.Checked = LocalSetting.Factors.BackSell2Sell;
                chbForceCreditLimit.Checked = LocalSetting.Factors.ForceCreditLimit;
                chbTolidAfterOrder.Checked = LocalSetting.Sells.AddTolidAfterNegativeOrder;
                // The checkbox is inverted: it is checked when AddOriginalPriceToOrder is false
                // and unchecked when it is true.
                chbOriginalPrice.Checked = !LocalSetting.Sells.AddOriginalPriceToOrder;

                // Gives all twelve colour pickers the same dark grey foreground, RGB 64,64,64,
                // before their colours are assigned below.
                ucSellColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucBackSellColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucBuyColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucBackBuyColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucZayeatColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucPishFactorColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucAmaniVorodColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucAmaniKhorojColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucRelatedTolidColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucTasvieNaghdiColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucNegativeColor.ForeColor = Color.FromArgb(64, 64, 64);
                ucOrderPointColor.ForeColor = Color.FromArgb(64, 64, 64);

                // The row colours come from CashierSetting.Order, a separate settings object from
                // LocalSetting, and are handed to each picker through its HexColor property.
                ucSellColor.HexColor = CashierSetting.Order.OrderSellColor;
                ucBackSellColor.HexColor = CashierSetting.Order.OrderBackSellColor;
                ucBuyColor.HexColor = CashierSetting.Order.OrderBuyColor;
                ucBackBuyColor.HexColor = CashierSetting.Order.OrderBackBuyColor;
                ucZayeatColor.HexColor = CashierSetting.Order.OrderZayeatColor;
                ucPishFactorColor.HexColor = CashierSetting.Order.PishFactorColor;
                ucAmaniVorodColor.HexColor = CashierSetting.Order.OrderAmaniVorodColor;
                ucAmaniKhorojColor.HexColor = CashierSetting.Order.OrderAmaniKhorojColor;
                ucRelatedTolidColor.HexColor = CashierSetting.Order.RelatedTolidColor;
                ucTasvieNaghdiColor.HexColor = CashierSetting.Order.TasvieNaghdiColor;
                ucNegativeColor.HexColor = CashierSetting.Order.NegativeProductColor;
                ucOrderPointColor.HexColor = CashierSetting.Order.OrderPointColor;

                chbOrderSell_IntrodutionMethod.Checked = LocalSetting.Factors.OrderSellIntroductionMethod;
                chbOrderSell_ShowOtherInfo.Checked = LocalSetting.Factors.OrderSellShowOtherInformations;
                // The extra-product panel is usable only while the show-other-information option
                // is checked.
                pnlExtraProduct.Enabled = chbOrderSell_ShowOtherInfo.Checked;
                // Each of the two pricing radios is set from its own stored flag, so the pair's
                // state depends on both values rather than on a single choice.
                rbtnExcessServiceStaticPrice.Checked = LocalSetting.Factors.ExcessServiceStaticPrice;
                rbtnExcessServiceDynamicPrice.Checked = LocalSetting.Factors.ExcessServiceDynamicPrice;

                // Sets up the excess-service product picker with the form's ContextGuid, the
                // Product entity type and the stored product Guid.
                ucExcessService.Init(ContextGuid, EnEntity.Product, LocalSetting.Factors.ExcessServiceProductGuid, true);
                chb_Order_ShowShortcutKey.Checked = LocalSetting.Factors.ShowOrderShortCutKey;

                // The outstanding-order rule uses the same three-way ReturnedState mapping, with
                // the none radio as the fallback.
                switch (LocalSetting?.Factors?.Outstanding_Order)
                {
                    case ReturnedState.WarningMustBeConfirmed:
                        rbtnOutstanding_Order_Error.Checked = true;
                        break;
                    case ReturnedState.WarningTextMustBeConfirmed:
                        rbtnOutstanding_Order_Warning.Checked = true;
                        break;
                    default:
                        rbtnOutstanding_Order_None.Checked = true;
                        break;
                }
                // The rule for returns without a description is mapped the same way, with null or
                // unknown values selecting none.
                switch (LocalSetting?.Factors?.BackSell_WithoutDesc)
                {
                    case ReturnedState.WarningMustBeConfirmed:
                        rbtnBackSell_WithoutDesc_Error.Checked = true;
                        break;
                    case ReturnedState.WarningTextMustBeConfirmed:
                        rbtnBackSell_WithoutDesc_Warning.Checked = true;
                        break;
                    default:
                        rbtnBackSell_WithoutDesc_None.Checked = true;
                        break;
                }
                // The rule for sales without a description uses the same mapping and fallback as
                // the two switches above.
                switch (LocalSetting?.Factors?.Sell_WithoutDesc)
                {
                    case ReturnedState.WarningMustBeConfirmed:
                        rbtnSell_WithoutDesc_Error.Checked = true;
                        break;
                    case ReturnedState.WarningTextMustBeConfirmed:
                        rbtnSell_WithoutDesc_Warning.Checked = true;
                        break;
                    default:
                        rbtnSell_WithoutDesc_None.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with an empty message, then rethrows with the bare throw,
                // which keeps the original stack trace. Controls already assigned before the
                // failure keep their new values, so the form can be left partly loaded.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
