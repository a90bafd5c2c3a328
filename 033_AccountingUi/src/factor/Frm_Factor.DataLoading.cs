/*
 * Fills the factor form from the current _order when it loads, copying order fields into
 * checkboxes, text boxes and labels, then deciding whether editing is locked. For new orders it
 * may run dialogs to pick a visitor, a customer and a price level, and it closes the form with
 * Cancel when a required choice stays empty. A local line counter records the step reached so that
 * the catch block logs it with the exception. The finally block runs on every exit, including
 * early returns and failures: it re-attaches the order and OrderBusiness change handlers and
 * completes loadInvokeFinished.
 */
using FormCustom.Cache;
using FormCustom.DataGridViewCustom.DataGridViewCustomCore;
using FormCustom;
using PacketParser.Entities;
using PayamakUi;
using PacketParser;
using Stimulsoft.Report;
using Stimulsoft.Report.StiOptions.Export;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Utilities;
using TelerikGrid = DevComponents.DotNetBar.Controls.DataGridViewX;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Overlay;
using FormCustom.Advanced;
using static System.Net.Mime.MediaTypeNames;
using static PayamakDAL.PayamakEntity;
using PayamakUi.MessageSender.SendType;
using PayamakUi.MessageSender;
using Accounting_PdaUi;
using FormCustom.DataGridViewProperty;
using Stimulsoft.Report.Dictionary;
using AccountingUi.Factor.Sell;
using PayamakUi.OptionalReport;
using Microsoft.Extensions.DependencyInjection;
using AccountingUi.Utility.Extensions;
using AccountingUi.ProductSection.SubForm;
using AccountingUi.Utility;
using AccountingUi.ProductSection;
using AccountingUi.Assistance;
using Microsoft.Extensions.Logging;
using EntityCache;
using PacketParser.Entities.Common;
using ParentDefaults = PacketParser.DefaultsCoding.ParentDefaults;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using EntityCache.Business.Customers;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Helpers;
using AccountingUi.SponsorsSection.SubForm;
using AccountingUi.Factor.Forms;
using Payamak_Hesabdari.Factor.Model;
using CheckPrint.Entity;
using AccountingUi.Bazaryab.Forms;
using Utilities = PacketParser.Utilities;
namespace AccountingUi.factor
{
    public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Runs the load steps in a fixed order. It reads form state such as pardakhtSum,
        /// receptionSum, SanadST, cache.Source, setting, token, id2 and changePishFactorToOrder, so
        /// these are read here as they stand when the call starts.
        /// </summary>
        private async Task loadDataAsync()
        {
            // Only the catch log uses this value, so it names the block that threw. For example,
            // an exception from SetB1TafsilGuidAsync is logged as #Line_70, because line becomes
            // 75 only after that call.
            int line = 20;
            try
            {
                DGrid.Focus();
                line = 30;
                // Returning here still runs the finally block, so handlers are attached and
                // loadInvokeFinished still completes.
                if (IsDisposed || token.IsCancellationRequested) return;
                chbKardexAffective.Checked = _order.KardexAffective;
                chbSanadAffective.Checked = _order.SanadAffective;

                LBLDate.Text = _order.GetDate().MiladiToCalture();
                TXTDescription.Text = _order.Description;
                TXTDiscount.Text = _order.Discount.ToString();

                line = 35;

                TXTDiscountPercent.Text = _order.DiscountPercentString;
                // The tax box shows TotalTax and Avarez added together, and new orders get the
                // same sum written again further down.
                TXTTaxPrice.Text = Utilities.NpToString(_order.TotalTax + _order.Avarez);
                chbIsTemp.Checked = _order.IsTemp;

                TXTSum.Text = Utilities.NpToString(_order.SumKalaKhadamat);
                TXTTotalSum.Text = Utilities.NpToString(_order.TotalSum);

                line = 40;

                // Example: with TotalSum 1,000 and pardakhtSum 300 this gives 700, and with
                // pardakhtSum 0 it gives the full 1,000. If receptionSum is 400, the next line
                // makes it 600 whatever pardakhtSum holds.
                TXTMandeSum.Value = (pardakhtSum > 0) ? _order.TotalSum - pardakhtSum : _order.TotalSum;
                // A positive receptionSum overrides the payment-based remainder set above.
                if (receptionSum > 0) TXTMandeSum.Value = _order.TotalSum - receptionSum;

                LBLUserFactor.Text = cashierName;

                TXTHamlAndHazine.Text = _order.KerayeString;
                TXTHamlAndHazine_Percent.Text = _order.KerayePercentString;

                line = 45;

                //ezafe shode baraye dekmeye edoman sanad
                if (SanadST == SanadSt.NotFinal_NotReviewd)
                {
                    await this.ShowWarningAsync(Utilities.GetTranslate("این سند دائم شده و در این حالت فقط قادر به مشاهده و چاپ اطلاعات می باشید"), "هشدار");
                }


                // Editing is locked when SanadST is NotFinal_NotReviewd, when the order
                // IsFromGardesh, or when the cache source isn't ServerSide and the order is
                // neither temporary nor in ServerStatus Create. For example, a client-side
                // non-temp order past Create becomes read-only, while a temp order stays editable.
                // In the locked state the save, row and cancel buttons are disabled and
                // BTN_AddKhazane is left enabled; nothing here re-enables them otherwise.
                if ((SanadST == SanadSt.NotFinal_NotReviewd) || (_order.IsFromGardesh || ((cache.Source != ENSource.ServerSide) && (!(_order.IsTemp || _order.ServerStatus == ServerStatusForClient.Create)))))
                {
                    line = 50;

                    ucTafsilSelecteor.Enabled = false;
                    BTNSave.Enabled = false;
                    btnSaveCash.Enabled = false;
                    BTNAddNewRow.Enabled = false;
                    BTNDeleteRow.Enabled = false;
                    BTNEditCurrentRow.Enabled = false;
                    BTNAddNewServiceRow.Enabled = false;
                    BTN_AddKhazane.Enabled = true;
                    BtnAbtal.Enabled = false;
                }

                line = 60;
                // This runs only for new Buy, BackSell or FactorSefareshForoosh orders when
                // Show_BazaryabForm is on. The chosen guid becomes B1TafsilGuid, and the
                // customer's supervisor, when set, becomes B2TafsilGuid.
                if (_order.ChangeStatus== EntityChangeSt.NewRow && setting.Factors.Show_BazaryabForm && (_order.FactorType == Document.Buy || _order.FactorType == Document.BackSell || _order.FactorType == Document.FactorSefareshForoosh))
                {
                    using var Frm_Bazaryab = new FrmBazaryabList(ContextGuid);
                    line = 65;
                    this.CheckVisibility("LoadDataAsync");
                    // Any result other than OK leaves the visitor text and the B1 and B2 fields as
                    // they were.
                    if (await Frm_Bazaryab.ShowAsync(this) == DialogResult.OK)
                    {
                        line = 70;
                        var customer = await CusBusiness.GetAsync(ContextGuid, system, Frm_Bazaryab.SelectedGuid);
                        TXTVisitor.Text = (await customer.GetCodeAsync(system, "", token)).ToString();
                        await _order.SetB1TafsilGuidAsync(Frm_Bazaryab.SelectedGuid, system);
                        // B1MoeinGuid comes from the tafsil's group. A null tafsil shows "-" and
                        // looks the group up with Guid.Empty, and when no group is found
                        // B1MoeinGuid is set to Guid.Empty.
                        if ((_order.B1TafsilGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            line = 75;
                            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _order.B1TafsilGuid ?? Guid.Empty);
                            LBLVisitor.Text = tafsil?.Name ?? "-";
                            var group = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsil?.TafsilGroupGuid ?? Guid.Empty, system);
                            if (group != null)
                                _order.B1MoeinGuid = await group.GetMoeinGuidAsync();
                            else
                                _order.B1MoeinGuid = Guid.Empty;
                        }

                        // supervisor
                        line = 80;
                        var customerCount = await CusBusiness.GetAsync(ContextGuid, system, Frm_Bazaryab.SelectedGuid);
                        // B2 fields change only when the customer has a non-empty SupervisorGuid;
                        // otherwise they keep their previous values.
                        if ((customerCount?.SupervisorGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            await _order.SetB2TafsilGuidAsync(customerCount?.SupervisorGuid, system);

                            var supervisor = await TafsilBusiness.GetAsync(ContextGuid, system, _order.B2TafsilGuid ?? Guid.Empty);
                            var groupSupervisor = await TafsilGroupBusiness.GetAsync(ContextGuid, supervisor?.TafsilGroupGuid ?? Guid.Empty, system);
                            _order.B2MoeinGuid = groupSupervisor != null ? await groupSupervisor.GetMoeinGuidAsync() : Guid.Empty;
                        }
                    }
                }

                line = 90;
                // With FactorByCode on and no customer yet, a customer may be preselected. The
                // count is checked on setting.Customers.CustomerMotefaregheList, while the value
                // taken is the first entry of currentCashier.Settings.CusMotafaregheList.
                if (_order.GetTafsilGuid() == Guid.Empty && setting.Sells.FactorByCode)
                {
                    line = 91;
                    if (setting.Sells.SelectDefMotefareghe && setting.Customers.CustomerMotefaregheList.Count > 0)
                    {
                        await _order.SetTafsilGuid(currentCashier.Settings.CusMotafaregheList.FirstOrDefault(), system, false);
                    }
                }

                // When there is still no customer, OmedePardakhtKhodro gets fixed default tafsil
                // and moein values, and every other type opens the customer selector.
                if (_order.GetTafsilGuid() == Guid.Empty)
                {
                    line = 100;
                    DGrid.Focus();
                    if (_order.FactorType == Document.OmedePardakhtKhodro)
                    {
                        _order.SetTafsilGuid(ParentDefaults.TafsilCoding.CLSTafsilZayeat, system, false);
                        _order.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein48;
                        // The warning is started on a background task and not awaited, so loading
                        // continues at once.
                        Task.Run(() => UserFunctions.ShowWarningAsync(UserFunctions.GetTranslate("\"حساب های پرداختنی-فروشنده\" در مشخصات شرکت تعریف نشده است، لذا باید ابتدا اصلاح شود")));
                    }
                    else
                    {
                        await SelectCustomerAsync(token);
                    }

                    // OmedePardakhtKhodro is exempt because its default was just assigned. For any
                    // other type an empty choice closes the form with Cancel, and the finally
                    // block still runs.
                    if (_order.GetTafsilGuid() == Guid.Empty && _order.FactorType != Document.OmedePardakhtKhodro)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }
                }
                else
                {
                    DGrid.Focus();
                }

                line = 120;
                // sabteAvalieie
                if (_order.ChangeStatus == EntityChangeSt.NewRow && (_order.FactorType == Document.Buy || _order.FactorType == Document.FactorSefareshForoosh || _order.FactorType == Document.BackSell))
                {
                    line = 125;
                    // The price-level dialog appears only when the new order has no PriceTypeGuid.
                    // showFullGardeshForCustomer is true when ShowKholaseGardeshCustomer is on, or
                    // when the customer is in the current cashier's CusMotafaregheList and
                    // ShowKholaseGardeshCustomerExceptionMotafareghe is on.
                    if ((_order.PriceTypeGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        var customerGuid = _order.GetTafsilGuid();
                        bool isMotafaregheCustomer = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).Settings.CusMotafaregheList.Contains(_order.TafsilGuid);
                        bool showFullGardeshForCustomer = setting.Sells.ShowKholaseGardeshCustomer
                                                          || (isMotafaregheCustomer
                                                              && setting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe);
                        using (var frm = new frmSellPriceNew(ContextGuid, customerGuid, showFullGardeshForCustomer))
                        {
                            // When changePishFactorToOrder is set, the dialog is not displayed and
                            // SelectedPriceLevelGuid is read from the form as constructed.
                            if (!changePishFactorToOrder)
                            {
                                this.CheckVisibility("LoadDataAsync");
                                if (frm.ShowDialog(this) == DialogResult.OK)
                                {
                                    await SetListPriceTypeAsync(frm.SelectedPriceLevelGuid);
                                }
                            }
                            var customerPriceTypeGuid = frm.SelectedPriceLevelGuid;
                            // Fallback order: the dialog's choice first; if it is empty,
                            // LastSellToTafsil for BackSell; otherwise the customer role's
                            // PriceTypeGuid, or Guid.Empty when there is no customer or role. The
                            // Income check below overrides all of these with AverageBuy.
                            if (customerPriceTypeGuid == Guid.Empty && _order.FactorType != Document.Income)
                            {
                                if (_order.FactorType == Document.BackSell) customerPriceTypeGuid = ParentDefaults.PriceLevel.LastSellToTafsil;
                                else
                                {
                                    var customerClass = await CusBusiness.GetAsync(ContextGuid, system, _order.GetTafsilGuid());
                                    if (customerClass != null)
                                        customerPriceTypeGuid = (await customerClass.GetRoleAsync())?.PriceTypeGuid ?? Guid.Empty;
                                }
                            }
                            if (_order.FactorType == Document.Income)
                                customerPriceTypeGuid = ParentDefaults.PriceLevel.AverageBuy;
                            _order.PriceTypeGuid = customerPriceTypeGuid;
                        }
                    }
                }

                line = 1400;
                // This runs after the visitor and customer steps above, so it receives the order
                // with any values they set.
                await TXTVisitor.SetOrderAsync(_order, Access);
                line = 1401;
                // The sanad number box is filled only when SanadNo is positive; otherwise it keeps
                // its current text.
                if (_order.SanadNo > 0)
                {
                    line = 1402;
                    TXTSanadNO.Text = (await _order.GetSanadNumberAsync()).ToString();
                }


                line = 1403;
                //ezafe shode baraye nemayeshe shomareye factor
                LBLFactorNumber.Text = id2.ToString();
                if (_order.FactorType == Document.FactorForoush)
                {
                    LBLFactorNumber.ForeColor = Color.White;
                }

                line = 1404;

                // Any non-zero receptionSum, including a negative one, hides the cash-save button.
                // Otherwise the button is shown for Buy and left as it was for other types.
                if (receptionSum != 0)
                {
                    btnSaveCash.Visible = false;
                }
                else if (_order.FactorType == Document.Buy)
                {
                    btnSaveCash.Visible = true;
                }

                // For new orders, BtnAbtal copies TSBDelete, so delete and cancel are disabled
                // together. A false result from ShowOrderBuyPriceTypeAsync closes the form with
                // Cancel.
                if (_order.ChangeStatus == EntityChangeSt.NewRow)
                {
                    line = 160;

                    TSBDelete.Enabled = false;
                    BtnAbtal.Enabled = TSBDelete.Enabled;
                    TXTTaxPrice.Text = Utilities.NpToString(_order.TotalTax + _order.Avarez);


                    if (await ShowOrderBuyPriceTypeAsync(token) == false)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }
                }
                else
                {
                    TXTPard_RecSum.Text = Utilities.NpToString(receptionSum);
                }

                // A TasvieDay of zero or less shows an empty box; for example, 30 shows "30".
                TXTTasviye.Text = _order.TasvieDay <= 0 ? "" : _order.TasvieDay.ToString();

                line = 180;
                // The product picture is loaded only when the picture box is visible and a grid
                // row is current. Null product info leaves the previous image in place.
                if (PIC.Visible && DGrid.Current != null)
                {
                    var productInfo = await DGrid.Current.GetPrdInfoAsync(new EnSystem());
                    if (productInfo != null)
                        PIC.Image = await FileInfoCreator.LoadProductDefaultPictureAsync(productInfo, token);
                }

                line = 190;
                // receptionSum takes precedence over pardakhtSum for the shown amount. When both
                // are zero, the box keeps whatever was set earlier.
                if (receptionSum > 0)
                {
                    TXTPard_RecSum.Text = Utilities.NpToString(receptionSum);
                }
                else if (pardakhtSum > 0)
                {
                    TXTPard_RecSum.Text = Utilities.NpToString(pardakhtSum);
                }

                // This call is not awaited, so loading continues while the sanad control fills.
                UcSanad1.SetSanadAsync(_order.ConnectedSanad, Access);

                line = 200;
                // The discount percent is written again after the visitor, customer and
                // price-level steps, any of which may have changed the order.
                TXTDiscountPercent.Text = _order.DiscountPercentString;

                line = 205;
                if (_order.FactorType == Document.FactorSefareshForoosh)
                {
                    GroupBox_Khazane.Visible = false;
                }

                line = 210;
                if (_order.Tolid != null)
                {
                    SetUiForTolid();
                }

                Txt_SellerFactorNO.Text = _order.SellerFactorNo;

                // Types not listed keep DescSection.None. Sell orders, OmedePardakhtKhodro and
                // both Kharj types share SellOrder.
                DescSection desc = DescSection.None;
                switch (_order.FactorType)
                {
                    case Document.Buy:
                        desc = DescSection.BuyFactor;
                        break;
                    case Document.FactorForoush:
                        desc = DescSection.SellFactor;
                        break;
                    case Document.BackBuy:
                        desc = DescSection.BackBuyDesc;
                        break;
                    case Document.BackSell:
                        desc = DescSection.BackSellDesc;
                        break;
                    case Document.FactorSefareshForoosh:
                    case Document.OmedePardakhtKhodro:
                    case Document.Kharj_Slaf_Khadamat:
                    case Document.Kharj_Slaf_Kala:
                        desc = DescSection.SellOrder;
                        break;
                }
                TXTDescription.Section = desc;

                // For a new BackSell with BackSell2Sell on, the grid is refreshed only when
                // LinkOrderAsync reports no error. Focus returns to the grid either way.
                if (_order.ChangeStatus == EntityChangeSt.NewRow && setting.Factors.BackSell2Sell && _order.FactorType == Document.BackSell)
                {
                    var result = await clsOrder.LinkOrderAsync(ContextGuid, _order, Access, this);
                    if (!result.HasError)
                        await DGrid.RefreshDataAsync();
                    DGrid.Focus();
                }

                if (_order.FactorType == Document.FactorSefareshForoosh)
                {
                    if (!_order.ValidityDate.HasValue)
                    {
                        // The default validity is the order date plus ValidityDays, with seconds
                        // forced to 59 and milliseconds dropped. For example, 10:15:20 with
                        // ValidityDays 3 becomes three days later at 10:15:59. The date, hour and
                        // minute controls are then set from the stored value.
                        DateTime tm = _order.GetDate().AddDays(setting.Factors.ValidityDays);
                        _order.ValidityDate = new DateTime(tm.Year, tm.Month, tm.Day, tm.Hour, tm.Minute, 59);
                    }

                    txtValidityDate.MiladiDate = _order.ValidityDate.Value;
                    txtValidityHour.Value = _order.ValidityDate.Value.Hour;
                    txtValidityMinute.Value = _order.ValidityDate.Value.Minute;
                }
            }
            catch (Exception e)
            {
                // The exception is logged with the last line marker and not rethrown, so the form
                // stays open with whatever was filled so far.
                WebErrorLog.Instance.StartLog(e, $"FrmFactor.LoadDataAsync/ #Line_{line}");
            }
            finally
            {
                try
                {
                    // Removing each handler before adding it keeps a single subscription when
                    // loading runs more than once. The OrderBusiness handlers are attached to the
                    // cache obtained for ContextGuid.
                    _order.OnChanged -= _order_OnChanged;
                    _order.OnChanged += _order_OnChanged;
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= _order_OnSumChanged;
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += _order_OnSumChanged;
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnTolidChanged_static -= _order_OnTolidChanged;
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnTolidChanged_static += _order_OnTolidChanged;
                    // TrySetResult does not throw if the source is already completed. The inner
                    // try keeps a failure here from leaving the finally block.
                    loadInvokeFinished.TrySetResult(true);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "loadData_finally");
                }
            }
        }
    }
}
