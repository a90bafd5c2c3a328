/*
 * Loads the order settings screen from two sources fetched in parallel: a list of product price
 * levels, which feeds BuyPriceTypeBindingSource, and the stored order setting object, kept in
 * LocalSetting. Once both finish, each flag, number and three-state rule in LocalSetting is copied
 * into its checkbox, text box or radio group, and the row color pickers are filled from
 * CashierSetting.Order. The method is async void, so callers cannot await it. Cancellation is
 * swallowed and any other exception is logged rather than thrown. If the form is disposed or Token
 * is cancelled during the fetch, no control is touched.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products;
using EntityCache.Business.Products;
using ExcelDataReader;
using FormCustom.CurrencyTextBox;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings;

#endregion

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm24_OrderSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Starts the fetches, then fills controls in one pass; a failure partway through leaves
        /// the controls already set and skips the rest.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                // Both tasks are started before any await so the two reads overlap; Task.WhenAll
                // then rethrows a fault from either one into the catch blocks below.
                var listTask = GeneralService.GetAsync<IEnumerable<ProductPriceLevelBusiness>>(Token);
                var settingTask = ReadOrderSettingflAsync();
                await Task.WhenAll(listTask, settingTask);
                // The form may have closed while the fetch was pending; returning here avoids
                // writing to disposed controls and also leaves LocalSetting unassigned.
                if (IsDisposed || Token.IsCancellationRequested) return;
                // Reading Result cannot block at this point, because WhenAll has already completed
                // both tasks.
                var list = listTask.Result;
                LocalSetting = settingTask.Result;

                // The price-level list is bound first, so the default buy price level selected at
                // the end of the method has items to match against.
                BuyPriceTypeBindingSource.DataSource = list;
                CHKFactorKasreRial.Checked = LocalSetting.Factors.KasrRialAuto;
                TXTFactorKasreRial.Value = LocalSetting.Factors.KasreRial;
                CHKFactorAddHazine.Checked = LocalSetting.Factors.AddHazineAuto;
                TXTFactorAddHazine.Value = LocalSetting.Factors.AddHazine;
                PSegestSellPrice.Enabled = SegestSellPrice.Checked;
                ShowKholaseGardeshCustomer.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomer;
                // The panel's enabled state follows the checkbox value just loaded, so its child
                // options start greyed out when the summary is turned off.
                PShowKholaseGardeshCustomer.Enabled = ShowKholaseGardeshCustomer.Checked;
                ShowKholaseGardeshCustomerExceptionMotafareghe.Checked =
                    LocalSetting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe;
                ShowKholaseGardeshCustomerSumOfSell.Checked = LocalSetting.Sells.ShowKholaseGardeshCustomerSumOfSell;
                ShowKholaseGardeshCustomerAvgSell3Month.Checked =
                    LocalSetting.Sells.ShowKholaseGardeshCustomerAvgSell3Month;
                ShowKholaseGardeshCustomerDateAndLastSell.Checked =
                    LocalSetting.Sells.ShowKholaseGardeshCustomerDateAndLastSell;
                SegestSellPrice.Checked = LocalSetting.Sells.SegestSellPrice;
                SegestSellPriceQT.Checked = LocalSetting.Sells.SegestSellPriceQT;
                // If Sells is null the chain yields null and the box shows "0". The sixteen
                // Min/Max boxes below all use this same pattern with the "N0" format argument.
                Sell1MinSegest.Text =
                    LocalSetting?.Sells?.Sell1MinSegest.NpToString("N0", 0) ?? "0";
                Sell2MinSegest.Text =
                    LocalSetting?.Sells?.Sell2MinSegest.NpToString("N0", 0) ?? "0";
                Sell3MinSegest.Text =
                    LocalSetting?.Sells?.Sell3MinSegest.NpToString("N0", 0) ?? "0";
                Sell4MinSegest.Text =
                    LocalSetting?.Sells?.Sell4MinSegest.NpToString("N0", 0) ?? "0";
                Sell5MinSegest.Text =
                    LocalSetting?.Sells?.Sell5MinSegest.NpToString("N0", 0) ?? "0";
                Sell6MinSegest.Text =
                    LocalSetting?.Sells?.Sell6MinSegest.NpToString("N0", 0) ?? "0";
                Sell7MinSegest.Text =
                    LocalSetting?.Sells?.Sell7MinSegest.NpToString("N0", 0) ?? "0";
                Sell8MinSegest.Text =
                    LocalSetting?.Sells?.Sell8MinSegest.NpToString("N0", 0) ?? "0";
                Sell1MaxSegest.Text =
                    LocalSetting?.Sells?.Sell1MaxSegest.NpToString("N0", 0) ?? "0";
                Sell2MaxSegest.Text =
                    LocalSetting?.Sells?.Sell2MaxSegest.NpToString("N0", 0) ?? "0";
                Sell3MaxSegest.Text =
                    LocalSetting?.Sells?.Sell3MaxSegest.NpToString("N0", 0) ?? "0";
                Sell4MaxSegest.Text =
                    LocalSetting?.Sells?.Sell4MaxSegest.NpToString("N0", 0) ?? "0";
                Sell5MaxSegest.Text =
                    LocalSetting?.Sells?.Sell5MaxSegest.NpToString("N0", 0) ?? "0";
                Sell6MaxSegest.Text =
                    LocalSetting?.Sells?.Sell6MaxSegest.NpToString("N0", 0) ?? "0";
                Sell7MaxSegest.Text =
                    LocalSetting?.Sells?.Sell7MaxSegest.NpToString("N0", 0) ?? "0";
                Sell8MaxSegest.Text =
                    LocalSetting?.Sells?.Sell8MaxSegest.NpToString("N0", 0) ?? "0";
                CHKFactor_ShowBazaryab.Checked = LocalSetting.Factors.Show_BazaryabForm;
                CHB_BazaryabZarib.Checked = LocalSetting.Factors.Enable_BazaryabZarib;
                CMBNewFactorAfterSave.Checked = LocalSetting.Factors.NewFactorAfterSave;
                // The switch runs on a nullable ReturnedState. Error and Warning pick their own
                // radio; null or any other value falls to the "none" radio, so one option in the
                // group is always checked. The other three-state switches in this method work the
                // same way.
                switch (LocalSetting?.Factors?.Sell_LowerThanBahayeTamamShodeh)
                {
                    case ReturnedState.Error:
                        rbSellWarning_LowerThanBahayeTamamShodeh_error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked = true;
                        break;
                    default:
                    {
                        rbSellWarning_LowerThanBahayeTamamShodeh_none.Checked = true;
                        break;
                    }
                }

                switch (LocalSetting?.Factors?.Sell_LowerThanBahayeTamamShodeh_Med)
                {
                    case ReturnedState.Error:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked = true;
                        break;
                    default:
                    {
                        rbSellWarning_LowerThanBahayeTamamShodeh_Med_None.Checked = true;
                        break;
                    }
                }

                // Only a positive stored quantity is shown; for example, 5 displays as 5 while 0
                // or -3 displays as 0.
                Sell_OrderSellDefaultQT.Value = LocalSetting.Sells.OrderSellDefaultQT > 0
                    ? LocalSetting.Sells.OrderSellDefaultQT
                    : 0;
                CBSellFactorByCode.Checked = LocalSetting.Sells.FactorByCode;
                SelectDefMotefareghe.Checked = LocalSetting.Sells.SelectDefMotefareghe;
                // The default selection option can be changed only while factor-by-code is
                // checked, matching the value just loaded at the line above.
                SelectDefMotefareghe.Enabled = CBSellFactorByCode.Checked;
                CMBADDPRD.Checked = LocalSetting.Factors.ViewPRDForm;
                CMBPRDJozee.Checked = LocalSetting.Factors.PRDJozee;
                CMBInsertPRDQT.Checked = LocalSetting.Factors.InsertPRDQT;
                CMBBankNumber.Checked = LocalSetting.Factors.ViewBankNumber;
                CMBBuyHazine.Checked = LocalSetting.Factors.ShowBuyHazine;
                switch (LocalSetting?.Factors?.PrdTekrari)
                {
                    case ReturnedState.Error:
                        rbPrdTekrari_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbPrdTekrari_Warning.Checked = true;
                        break;
                    default:
                    {
                        rbPrdTekrari_None.Checked = true;
                        break;
                    }
                }

                CBTasviye.Checked = LocalSetting.Factors.Tasviye;
                // The null-conditional chain with ?? 0 gives the numeric boxes 0 when Factors or
                // the stored value is null.
                TXTTasviyeYad.Value = LocalSetting?.Factors?.TasviyeYadavari ?? 0;
                TXTTasviyeDay.Value = LocalSetting?.Factors?.TasviyeDay ?? 0;
                // The panel of Tasviye inputs is enabled only when CBTasviye was loaded as
                // checked.
                PNLTasviye.Enabled = CBTasviye.Checked;
                // Values 0 to 3 each check one reception radio. There is no default branch, so
                // null or any other number leaves the radio group as it already was.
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
                // The checkbox is the inverse of the stored flag: it is checked when
                // AddOriginalPriceToOrder is false.
                chbOriginalPrice.Checked = !LocalSetting.Sells.AddOriginalPriceToOrder;

                // A single chained assignment gives all twelve color pickers the same dark gray
                // foreground, RGB 64,64,64, before their hex colors are set.
                ucSellColor.ForeColor = ucBackSellColor.ForeColor = ucBuyColor.ForeColor = ucBackBuyColor.ForeColor =
                    ucZayeatColor.ForeColor = ucPishFactorColor.ForeColor = ucAmaniVorodColor.ForeColor =
                        ucAmaniKhorojColor.ForeColor = ucRelatedTolidColor.ForeColor = ucTasvieNaghdiColor.ForeColor =
                            ucNegativeColor.ForeColor = ucOrderPointColor.ForeColor =
                                Color.FromArgb(64, 64, 64);
                // The colors come from CashierSetting.Order rather than LocalSetting, so this
                // block does not depend on the setting object fetched above.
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
                // The extra-product panel is enabled only when showing other order information is
                // on.
                pnlExtraProduct.Enabled = chbOrderSell_ShowOtherInfo.Checked;
                rbtnExcessServiceStaticPrice.Checked = LocalSetting.Factors.ExcessServiceStaticPrice;
                rbtnExcessServiceDynamicPrice.Checked = LocalSetting.Factors.ExcessServiceDynamicPrice;


                chbShowKholaseGardeshCustomerOnBuy.Checked = LocalSetting.Buy.ShowKholaseGardeshCustomer;
                // The stored Guid is wrapped in a non-null Guid?, so Init receives a value even
                // when the stored Guid is Guid.Empty.
                ucExcessService.Init(ContextGuid, EnEntity.Product,
                    new Guid?(LocalSetting.Factors.ExcessServiceProductGuid),
                    true);
                chb_Order_ShowShortcutKey.Checked = LocalSetting.Factors.ShowOrderShortCutKey;
                chbTaxImpactOnCost.Checked = LocalSetting.Factors.IsTaxImpactOnCost;
                // Outstanding-order handling follows the same three-way mapping, with null or
                // unknown values selecting the None radio.
                switch (LocalSetting?.Factors?.Outstanding_Order)
                {
                    case ReturnedState.Error:
                        rbtnOutstanding_Order_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnOutstanding_Order_Warning.Checked = true;
                        break;
                    default:
                    {
                        rbtnOutstanding_Order_None.Checked = true;
                        break;
                    }
                }

                // Return-sale without description uses the same Error, Warning or None mapping.
                switch (LocalSetting?.Factors?.BackSell_WithoutDesc)
                {
                    case ReturnedState.Error:
                        rbtnBackSell_WithoutDesc_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnBackSell_WithoutDesc_Warning.Checked = true;
                        break;
                    default:
                    {
                        rbtnBackSell_WithoutDesc_None.Checked = true;
                        break;
                    }
                }

                // Sale without description uses the same mapping, with None as the fallback.
                switch (LocalSetting?.Factors?.Sell_WithoutDesc)
                {
                    case ReturnedState.Error:
                        rbtnSell_WithoutDesc_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnSell_WithoutDesc_Warning.Checked = true;
                        break;
                    default:
                    {
                        rbtnSell_WithoutDesc_None.Checked = true;
                        break;
                    }
                }

                // The default buy price level is selected only when the stored Guid is neither
                // null nor Guid.Empty. Otherwise the combo keeps whatever item the binding
                // selected first.
                if ((LocalSetting.Buy.DefaultPriceLevelGuid ?? Guid.Empty) != Guid.Empty)
                    cmbBuyPriceType.SelectedValue = LocalSetting.Buy.DefaultPriceLevelGuid.Value;
            }
            catch (OperationCanceledException) { }
            catch (Exception exception)
            {
                // StartLog records the failure. Nothing is shown or rethrown here, and any
                // controls filled before the exception keep their new values.
                exception.StartLog();
            }
        }
    }
}
