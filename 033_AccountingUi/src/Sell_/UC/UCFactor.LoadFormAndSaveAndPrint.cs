/*
 * Resets the sell-invoice form to a fresh order and saves and prints the current order.
 * Str_LoadForm builds a new order with defaults, attaches the sum-changed handler, fills the
 * price-level combo, clears every total and customer field, and sets the flags that
 * SaveAndPrintAsync reads. SaveAndPrintAsync saves the order and, for Motefareghe customers, calls
 * SaveMotefaregheAsync. It then prints, reports any linked Tolid sheet, and reloads the form when
 * _reset is set. BTNSave.Enabled works as both a precondition and a re-entry guard between the two
 * methods.
 */
using AccountingUi.Forms;
using AccountingUi.Properties;
using CrystalReport;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.PayamakAggregator;
using EntityCache.Entities.Sanad;
using EntityCache.Model;
using FormCustom.Entities.Sanad;
using DevComponents.UpDown;
using FormCustom.Stimulsoft;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Core.Gardan;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Kala;
using PacketParser.Entities.Sanad;
using PacketParser.Entities.Sanad.AggregateSanadHelper;
using PacketParser.Json;
using PacketParser.Settings.Accounting;
using PayamakDAL.Entity;
using ScaleUi_CSharp.Entities.Reports;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CheckBox = System.Windows.Forms.CheckBox;
using Timer = System.Windows.Forms.Timer;
using System.ComponentModel;
using BTB_ElectronicInvoice;
using BTB_ElectronicInvoice.PayamakCommands;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;
using AccountingUi.Entities.Sanad;
using PacketParser.Entities.Sell;
using BTB_ElectronicInvoice_lib;
using PacketParser.BaseCommands;
using BTB_ElectronicInvoice.PayamakCommands.BaseCommands;
using System.Data.Common;
using DevComponents.DotNetBar;
using AccountingUi.UC;
using EntityCache.Entities.JsonDocumentQuery;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Entities.Core;
using PresentationControls;
using Accounting6.Forms;
using DateAddress.Components;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        private async Task Str_LoadForm()
        {
            try
            {
                // The cashier can be null, so userAccBusiness is null too. The "== true" access
                // checks below then come out false and keep price editing and lblSanadNo disabled.
                var cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, ct: CancellationToken.None);

                var userAccBusiness = cashierBusiness != null ? await cashierBusiness.GetUserAsync() : null;

                this._listScaleFactors = new System.Collections.Generic.List<ReportSales>();

                // Each load replaces _order with a newly generated order, so any unsaved rows in
                // the grid are dropped.
                _order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Sell, FactorType,
                    ClsCache.GetCache(ContextGuid).Source, ct: CancellationToken.None);
                chbIsTemp.Visible = ClsCache.GetCache(ContextGuid).Source == ENSource.Network;

                // The handler is removed before it is added so that repeated loads leave exactly
                // one subscription on the static event. Removing a delegate that is not attached
                // does nothing.
                ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -=
                    new Func<object, EventArgs, Task>(this.Str_OnSumChanged);
                ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static +=
                    new Func<object, EventArgs, Task>(this.Str_OnSumChanged);

                // The factor type is forced to Sell after generation and later copied back into
                // this.FactorType, so the form always ends up in Sell mode.
                _order.FactorType = Document.Sell;

                DGrid.ConfigGrid(_order, Access, true);


                BTNNaghd.Enabled = true;
                BTNSave.Enabled = true;
                TXTReceptionSum.Value = 0;
                BTNNaghd.Text = @"نقدی";
                LBLVisitor.Text = "";

                var accGlobalSettings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, ct: CancellationToken.None);
                List<PriceLevelForDisplay> priceLevel = PriceTypes.GetSellPrices()
                    .Select(z => new PriceLevelForDisplay
                    {
                        SelectedPriceLevel = z,
                        DisplayWord = accGlobalSettings.GetPriceLevelName(z)
                    })
                    .ToList();

                PriceTypeBindingSource.DataSource = priceLevel;

                CMBPriceType.Enabled = userAccBusiness?.UserAccess.Sell.Sell_EditPrice == true;
                // The stored setting goes through short before the enum cast, so SelectedValue
                // matches the EnPriceType items bound above.
                CMBPriceType.SelectedValue = (EnPriceType)(short)accGlobalSettings.Factors.SellType;
                // This depends on BTNSave having just been enabled, so it reduces to the user's
                // aggregate-sanad access.
                lblSanadNo.Enabled = BTNSave.Enabled && userAccBusiness?.UserAccess.ManualSanad.manualSanad_AggSanad == true;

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

                TxtCustomer.Text = "";
                TxtTel.Text = "";
                TxtMob1.Text = "";
                TxtAddress.Text = "";
                TXTDescription.Text = "";

                // A default customer is applied only when the new order has no tafsil yet. When
                // the cashier is missing or has no customer, Guid.Empty is used for both the
                // lookup and SetCustomerAsync.
                if ((this._order?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    Guid? cusGuid = cashierBusiness != null ? await cashierBusiness.GetCusGuidAsync(EnSystem.Sell) : null;

                    var ctrl = ucCustomers1;
                    CusCompactBusiness cCompactBusiness = await CusCompactBusiness.GetAsync(ContextGuid,
                        EnSystem.Sell, cusGuid ?? Guid.Empty, null, "", default(CancellationToken));
                    ctrl.SelectedCustomer = cCompactBusiness;
                    ctrl = null;
                    await SetCustomerAsync(cusGuid ?? Guid.Empty, true);
                }

                lblId2.Text = (await _order.GetId2Async(EnSystem.Sell)).ToString();
                lblDate.Text = Calendar.MiladiToShamsi(DateManagment.DateM);

                LBLUnitPrice_Discounted.Text = "";
                LBLFactorCount.Text = "";

                await TXTVisitor.SetOrderAsync(factor, Access);

                SaveCustomerDisplay();

                // These flags mark the form as a clean new factor. _reset = true makes
                // SaveAndPrintAsync reload the form after a successful save.
                _guid = Guid.Empty;
                _changed = false;
                _reset = true;
                this.FactorType = _order.FactorType;
                this.chbIsTemp.Checked = _order.IsTemp;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the form can be left partly reset with no
                // message to the user.
                Log.Error(ex, "");
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAndPrintAsync()
        {
            // The result starts empty and is returned unchanged when there is nothing to save or
            // the save button is already disabled.
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            using (var _ = new JaegerMonitor())
            {
                // This flag is true only when this call disabled BTNSave, so the finally block
                // never re-enables a button that was disabled elsewhere.
                bool mustEnableBtnSave = false;//برای برگرداندن 
                try
                {

                    //ذخیره
                    if (this._order?.ListKala?.Any() == true
                        && this.BTNSave.Enabled && this.DGrid.RowCount > 0)
                    {
                        // Disabling BTNSave before the await blocks a second click while saving,
                        // because the outer condition requires the button to be enabled.
                        this.BTNSave.Enabled = false;
                        mustEnableBtnSave = true;
                        ReturnedSaveFuncInfo returnedSaveAsync = await this.SaveAsync();
                        // When the save reports an error, the method returns before the
                        // Motefareghe step, printing and the reset. The finally block still
                        // re-enables the button.
                        result.AddReturnedValue(returnedSaveAsync, ReturnedState.Unset);
                        returnedSaveAsync = null;

                        if (result.HasError)
                        {
                            return result;
                        }



                        #region کسر نقدی از متفرقه
                        CashierBusiness cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                        AccGlobalSettings setting1 = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        // The customer counts as Motefareghe when its tafsil guid is in the
                        // settings list or equals the cashier's default sell customer. This same
                        // flag is passed to PrintAsync.
                        bool isMotefaregheMotefareghe = setting1.Customers.CustomerMotefaregheList.Contains(this._order.GetTafsilGuid()) || this._order.GetTafsilGuid() == await cashierBusiness.GetCusGuidAsync(EnSystem.Sell);
                        if (isMotefaregheMotefareghe)
                        {
                            await this.SaveMotefaregheAsync(this._order.Guid);
                        }

                        #endregion
                        //چاپ

                        await PrintAsync(isMotefaregheMotefareghe);
                        //صدور برگه تولید

                        if (this._order.Tolid != null)
                        {
                            // Tolid is set only when saving created a linked production sheet. Its
                            // Id2 is shown so the user learns that sheet's number.
                            var id2Async = await this._order.Tolid.GetId2Async();
                            this.ShowMessage(string.Format("همزمان با ثبت فاکتور، برگه تولید متصل به شماره {0} ایجاد و ذخیره گردید", id2Async), "پیغام سیستم");
                        }
                        //ریست

                        if (this._reset) { await ResetFormAsync(); }


                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are not rethrown. They are logged and added to the result, so
                    // callers must check HasError.
                    Log.Error(ex, "");
                    result.AddReturnedValue(ex, "");
                }
                finally
                {
                    // This runs on every exit path after the button was disabled, including the
                    // early return and exceptions.
                    if (mustEnableBtnSave) this.BTNSave.Enabled = true;
                }

                return result;
            }

        }
    }
}
