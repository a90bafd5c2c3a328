/*
 * Resets the sell-invoice control to a fresh order, and saves then prints the current order.
 * ResetFormAsync builds a new order with defaults, reattaches the sum-changed handler, rebinds the
 * grid, loads group price levels, clears the input fields and applies the cashier's customer when
 * the new order has no tafsil. SaveAndPrintAsync runs only when the order has items, the save
 * button is enabled and the grid has rows. It removes any existing sanad print, saves a
 * motefareghe record when that case applies, saves and prints, and then either disposes the
 * control or resets the form. Both methods share _order, _changed and _reset, and they log
 * exceptions rather than rethrow them.
 */
using AccountingUi.Sell_.UC.ImportInvoice;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.CommonReposetories;
using EntityCache.Business.Core;
using EntityCache.Business.Organeller;
using EntityCache.Business.Products;
using FormCustom;
using FormCustom.LockService.Class;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Messages.FactorApi;
using PacketParser.Entities.Messages.FactorApi.Sell;
using PacketParser.Entities.Products;
using PacketParser.Filters;
using PacketParser.Models;
using PacketParser.Models.Messages.Ws;
using PacketParser.Properties;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Factor;
using PacketParser.Utilities;
using PrintV6;
using ScaleUi_CSharp.Entities.Reports;
using Serilog;
using Stimulsoft.Report;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities.EnumStatus;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        private async Task ResetFormAsync()
        {
            try
            {
                // The cashier may be null, and then the user is null too, so the access checks
                // below come out false and disable the price-type combo and the sanad label.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = cashier != null ? await cashier.GetUserAsync() : null;

                _listScaleFactors = [];

                // Replaces _order. Every later step, including the grid binding and the id label,
                // reads this new order.
                _order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.PosAcc, FactorType
                        , EntityCache.ClsCache.GetCache(ContextGuid).Source);

                chbIsTemp.Visible = EntityCache.ClsCache.GetCache(ContextGuid).Source == ENSource.NP_Web;

                // Removing the handler before adding it keeps one subscription on the static
                // event, even though this method runs again after every save. Without the removal,
                // each reset would add another handler.
                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= Str_OnSumChanged;
                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += Str_OnSumChanged;

                // Forces Document.Factor whatever FactorType was passed to the generator. At the
                // end of the method that value is copied back into the control's FactorType.
                _order.FactorType = Document.Factor;

                // The host form is cast to ILkUiFactory. If it does not implement that interface,
                // the cast throws and the catch below logs it, leaving the reset unfinished.
                DGrid.ConfigGrid(new LkClientManager(ContextGuid, (ILkUiFactory)FindForm()), _order, Access, (ILkUiFactory)FindForm(), true);

                HandleOpenInvoice();
                tabControl1.SelectedIndex = 0;
                BTNNaghd.Enabled = true;
                BTNSave.Enabled = true;
                TXTReceptionSum.Value = 0m;
                BTNNaghd.Text = Utilities.GetTranslate("نقدی");
                LBLVisitor.Text = "";
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                var f1 = new PacketParser.Filters.ProductPriceLevelFilter()
                {
                    Type = EnPriceLevelType.Group,
                    Status = true,
                    IsLoadDefault = true,
                };

                var priceTypes = await ProductPriceLevelBusiness.GetAllAsync(ContextGuid, f1);

                PriceTypeBindingSource.DataSource = priceTypes;
                CMBPriceType.Enabled = user?.UserAccess.Sell.Sell_EditPrice == true;

                // A missing Factors section or an empty SellTypeGuid leaves the combo on whatever
                // the binding selected by default.
                if ((setting.Factors?.SellTypeGuid ?? Guid.Empty) != Guid.Empty)
                    CMBPriceType.SelectedValue = setting.Factors.SellTypeGuid;




                // BTNSave was enabled just above, so in practice this depends only on the
                // manualSanad_AggSanad access flag.
                lblSanadNo.Enabled = BTNSave.Enabled &&
                    user?.UserAccess.ManualSanad.manualSanad_AggSanad == true;
                lblSanadNo.Text = "---";
                _print = null;

                Description = "";
                TXTDiscount.Text = "";
                TXTDiscountPercent.Text = "";
                TXTHazinePercent.Text = "";
                TXTHazine.Text = "";
                TXTSum.Text = "";
                TXTTotalSum.Text = "";
                TXTReceptionSum.Text = "";
                TXTMande.Text = "";
                lblTax.Text = "0";
                TxtCustomer.Text = "";
                TxtTel.Text = "";
                TxtMob1.Text = "";
                TxtAddress.Text = "";
                TXTDescription.Text = "";
                // This runs only when the new order has no tafsil. The cashier's customer guid, or
                // Guid.Empty when there is no cashier, is shown in the customer control and
                // applied to the order.
                if ((_order?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    var cusGuid = cashier != null ? await cashier.GetCusGuidAsync(EnSystem.PosAcc) : null;
                    var customers = ucCustomers1;
                    CusCompactBusiness? customer = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.PosAcc, cusGuid ?? Guid.Empty);

                    customers.SelectedCustomer = customer;

                    await SetCustomerAsync(cusGuid ?? Guid.Empty);
                }
                lblId2.Text = (await _order.GetId2Async(EnSystem.PosAcc)).ToString();
                lblDate.Text = Calendar.MiladiToShamsi(DateManagment.DateM);
                LBLUnitPrice_Discounted.Text = "";
                LBLFactorCount.Text = "";

                await TXTVisitor.SetOrderAsync(factor, Access);

                SaveCustomerDisplay();

                // Clearing both dirty flags stops the host form treating the blank invoice as
                // unsaved. Setting _reset to true lets a later save reset the form automatically.
                _changed = false;
                ((BaseForm)FindForm()).IsFormContentsChanged = false;
                _reset = true;

                FactorType = _order.FactorType;
                chbIsTemp.Checked = _order.IsTemp;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAndPrintAsync(bool isLetUserControlFactorJustElection = false)
        {
            // The monitor's timeout is given in milliseconds, so 60000 means one minute.
            using var monitor = new JaegerMonitor(timeout: 60000);
            var returnedInfo = new ReturnedSaveFuncInfo();
            // This records that this call disabled the button, so the finally block re-enables
            // only a button it disabled itself. A second click during a save finds BTNSave
            // disabled and does nothing.
            bool OldSaveEnabled = false;
            try
            {
                // With a null order or no items, nothing is saved and an empty result is returned.
                if (_order?.ListKala?.Any() ?? false)
                {
                    if (BTNSave.Enabled && DGrid.RowCount > 0)
                    {
                        BTNSave.Enabled = false;
                        OldSaveEnabled = true;
                        var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                        var accGlobalSettings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        //حذف سند مشتق الحاقی در صورت وجود

                        returnedInfo.AddReturnedValue(await SanadPrintBusiness.RemoveAsync(ContextGuid, _order.Guid, _order.FactorType));

                        // Both conditions must hold. For example, with the cashier's customer G in
                        // the motefareghe list, an order whose tafsil is G qualifies, but an order
                        // whose tafsil is another listed customer does not.
                        var isMotefareghe = accGlobalSettings.Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid())
                            && ((await cashier.GetCusGuidAsync(EnSystem.PosAcc)) == _order.GetTafsilGuid());
                        if (isMotefareghe)
                        {
                            returnedInfo.AddReturnedValue(await SaveMotefaregheAsync(_order.Guid));
                        }


                        returnedInfo.AddReturnedValue(await SaveAsync());

                        // On any error from the removal or either save, the method returns before
                        // printing. The finally block still re-enables the button.
                        if (returnedInfo.HasError) return returnedInfo;
                        await PrintAsync(isMotefareghe);
                        if (_order.Tolid != null)
                        {
                            this.ShowMessage(Utilities.GetTranslate($"همزمان با ثبت فاکتور، برگه تولید متصل به شماره {await _order.Tolid.GetId2Async()} ایجاد و ذخیره گردید"), "پیغام سیستم");
                        }

                        _changed = false;
                        ((BaseForm)FindForm()).IsFormContentsChanged = false;


                        // When CloseAfterSave is set, the control is handed to OnDispose and no
                        // reset happens.
                        if (CloseAfterSave)
                        {
                            OnDispose?.Invoke();
                            return returnedInfo;

                        }

                        if (_reset)
                        {
                            await ResetFormAsync();
                            return returnedInfo;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in the result, so the caller sees HasError instead of
                // an exception.
                returnedInfo.AddReturnedValue(ex);
            }
            finally
            {
                if (OldSaveEnabled)
                    BTNSave.Enabled = true;
            }
            return returnedInfo;
        }
    }
}
