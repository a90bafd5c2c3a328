/*
 * Sets up and loads a sell invoice control. SetCustomerByCodeAsync turns a numeric code into a
 * customer by trying three lookups in turn. InitialSetting stores the menu access, applies the
 * context and makes the current cashier's customer the starting customer. FactorLoad reads the
 * order and its related records off the UI thread, waits for the window handle, then fills the
 * controls through BeginInvoke. The methods share _order, ContextGuid and Access, and check
 * disposal and cancellation after each await because the control can close while a lookup is
 * pending.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using EntityCache.Business.Payamak;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Enums;
using PacketParser.Settings.Accounting;
using PrintV6;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        /// <summary>
        /// The code is tried first as a customer code, then through TafsilNumberBusiness, then as a
        /// customer card number, and the first non-null result wins. When nothing matches,
        /// SetCustomerAsync receives Guid.Empty.
        /// </summary>
        async Task SetCustomerByCodeAsync(CancellationToken token, long code)
        {
            try
            {
                if (this.IsDisposed || token.IsCancellationRequested) { return; }
                CusCompactBusiness? cus = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Accounting, code: code);
                if (this.IsDisposed || token.IsCancellationRequested) { return; }
                if (cus == null)
                {
                    if (this.IsDisposed || token.IsCancellationRequested) { return; }
                    var tafsiles = await TafsilNumberBusiness.GetInfoAsync(ContextGuid,code,true);
                    if (this.IsDisposed || token.IsCancellationRequested) { return; }
                    // When several entries match the code, only the first one's TafsilGuid is
                    // used.
                    if (tafsiles != null && tafsiles.Any()) 
                    {
                        cus = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsiles.FirstOrDefault().TafsilGuid);
                    }
                }
                if (this.IsDisposed || token.IsCancellationRequested) { return; }


                if (cus == null)
                {
                    // The card lookup takes the code's text form, so code 1234 is searched as
                    // "1234".
                    var customerCard = await CusCardBusiness.GetAsync(ContextGuid, code.ToString());

                    if (this.IsDisposed || token.IsCancellationRequested) { return; }
                    if (customerCard != null)
                    {
                        cus = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Accounting, customerCard.CusGuid);
                    }
                }
                if (this.IsDisposed || token.IsCancellationRequested) { return; }
                await SetCustomerAsync(cus?.Guid ?? Guid.Empty, false);
            }
            catch (Exception EX)
            {
                // Exceptions are logged and swallowed, so callers always see a completed task.
                Serilog.Log.Error(EX, "");
            }
        }



        /// <summary>
        /// The steps run in a fixed order: store Access, read the cashier, apply the context, set
        /// the customer, then prepare TXTVisitor with factor and Access.
        /// </summary>
        public async Task InitialSetting(AccountingDal.Access.Interfaces.IMenuAccess _menu, string contextGuid, IMessageSender _sender)
        {
            try
            {
                Access = _menu;
                // This call uses the contextGuid parameter rather than ContextGuid because
                // SetContextGuidAsync runs only after it.
                var data = await CashierBusiness.GetCurrentCashierAsync(contextGuid, default);

                await SetContextGuidAsync(contextGuid, Access, _sender);



                // When there is no current cashier, cusGuid stays null and the customer is set to
                // Guid.Empty.
                var cusGuid = data == null ? null : await data.GetCusGuidAsync(EnSystem.Accounting);
                await SetCustomerAsync(cusGuid ?? Guid.Empty, true);




                await TXTVisitor.SetOrderAsync(factor, Access);
            }
            catch (Exception EX)
            {
                Serilog.Log.Error(EX, "");
            }

        }


        public async Task FactorLoad(Guid guid, CancellationToken baseToken)
        {
            try
            {
                // The load gives up after 60000 ms (60 s). The linked token is cancelled by either
                // the caller's token or this timeout.
                var timeoutCts = new CancellationTokenSource(60000); 
                var linked = CancellationTokenSource.CreateLinkedTokenSource(baseToken, timeoutCts.Token);
                var token = linked.Token;
                if (this.IsDisposed || token.IsCancellationRequested) { return; }
                _order = await OrderBusiness.GetAsync(ContextGuid, guid, Document.Sell, true, default, "");
                // A missing order is only logged. Loading goes on, and the number fields keep
                // their defaults of 0.
                if (_order == null) { Serilog.Log.Error("Order is null!!"); };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default);

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                CusCompactBusiness? cusInfo = null;
                int id2 = 0, sanadNo=0;
                ReceptionBusiness? reception = null;
                if (_order != null)
                {
                    cusInfo = await _order.GetCusInfoAsync(EnSystem.Accounting, default);
                    // The sanad number is narrowed to int before it is shown in txtSanadNo.
                    sanadNo = (int)(await _order.GetSanadNumberAsync());
                    id2 = await _order.GetId2Async(EnSystem.Accounting);
                    reception = await _order.GetReceptionAsync(EnSystem.Accounting);
                }
                SanadPrintBusiness? sanadPrint = null;
                // A SanadPrint record is fetched only for customers in CustomerMotefaregheList.
                // When one is found, its Description and Mande replace the order's values below.
                if (cusInfo != null && guid != Guid.Empty && setting != null && setting.Customers.CustomerMotefaregheList.Contains(cusInfo?.Guid ?? Guid.Empty))
                {
                     sanadPrint = await SanadPrintBusiness.GetAsync(ContextGuid, guid, Document.Sell);
                }
                // The loop polls every 100 ms until the handle exists, because BeginInvoke needs a
                // created handle. It also ends on disposal or cancellation, including the 60 s
                // timeout.
                while (!this.IsDisposed && !token.IsCancellationRequested)
                {
                    if (this.IsHandleCreated) break;
                    await Task.Delay(100);
                }

                if (this.IsDisposed || token.IsCancellationRequested) { return; }

                // BeginInvoke queues the work on the UI thread and returns at once, so FactorLoad
                // can finish before the controls are filled.
                this.BeginInvoke(new Action(() =>
                {

                    try
                    {
                        // This is checked again because the control may have been disposed, or the
                        // token cancelled, while the work waited in the queue.
                        if (token.IsCancellationRequested || this.IsDisposed) return;
                        ChangeMode(false);

                        // The recived, reminder and pay controls are hidden only when a cashier is
                        // open (EndDate 0), the control is not in EditMode, and Achive is Edit,
                        // Register or Remove. Otherwise, if an order exists, they are shown.
                        if (cashier != null && !EditMode
                            && cashier?.EndDate == 0 && (Achive == AccessAchiveTypes.Edit || Achive == AccessAchiveTypes.Register || Achive == AccessAchiveTypes.Remove))
                        {
                            recived.Visible = reminder.Visible = pay.Visible = false;
                        }
                        else if (_order != null)
                        {
                            recived.Visible = reminder.Visible = pay.Visible = true;

                            // isOldOrder is true only when the order state is Payed.
                            TXTVisitor.isOldOrder = _order.State == OrderState.Payed ? true : false;

                            txtInfoCustomer.ContextGuid = SharedInfo.contextGuid;
                            ucOrderCarCharacteristics1.ContextGuid = SharedInfo.contextGuid;
                        }

                        if (_order == null)
                        {
                            Serilog.Log.Information("Order Is null ");
                        }
                        TXTVisitor.txtDescription.Text = sanadPrint == null ? _order?.Description : sanadPrint.Description;
                        // Without a SanadPrint record, the value is RetailCost minus Cost minus
                        // DeviceDiscount, with missing values counted as 0. For example, 1000 -
                        // 700 - 50 gives 250.
                        TXTVisitor.txtAfter.Value = (decimal)(sanadPrint == null ? ((_order?.RetailCost ?? 0)
                                       - (_order?.Cost ?? 0) - (_order?.DeviceDiscount ?? 0)) : sanadPrint.Mande);
                        txtPrintFactor.Id = guid;
                        // VATHelper.EnableVat is set at type level, not on this control, and
                        // chbVAT mirrors the same flag.
                        VATHelper.EnableVat = _order?.EnableVat ?? false;
                        chbVAT.Checked = _order?.EnableVat ?? false;
                        txtSanadNo.Number = sanadNo;
                        txtCounter.Number = id2;
                        TXTVisitor.OrderRef = guid;

                        if (cusInfo != null)
                        {
                            txtTitleLbl.LabelText = cusInfo.FullName;
                            txtCustomerCode.TextLabel = cusInfo.TafsilCode.ToString();
                            // A cashier with no BuyCusRef triggers an information box, but only in
                            // EditMode and only when the customer info was found.
                            if (cashier != null && cashier.BuyCusRef == null && EditMode == true)
                            {
                                MessageBox.Show("صندوق دار به عنوان فروشنده ثبت نشده است", "پیغام سیستم", MessageBoxButtons.OK,
                                  MessageBoxIcon.Information);
                            }
                        }
                        if (reception != null)
                        {
                            txtNumberReception.Text = reception.Id2.ToString();
                        }
                        if (_order != null)
                        {

                            // The checkbox shows the inverse of ChekToTafsliAuto.
                            checkChekahTafsili.Checked = !_order.ChekToTafsliAuto;

                            ucOrderCarCharacteristics1.State = _order.State;
                            ucOrderCarCharacteristics1.Visitor_Car_Characteristics = _order.CarCharacteristic;
                            ucOrderCarCharacteristics1.Visitor_Order_Desordered = _order.Desordered;
                            ucOrderCarCharacteristics1.Visitor_Order_Scratch = _order.Scratch;
                            ucOrderCarCharacteristics1.Visitor_Order_VacBroken = _order.VacBroken;
                            ucOrderCarCharacteristics1.Visitor_Other_Problems_description = _order.OtherProblemsDescription;
                            ucOrderCarCharacteristics1.Visitor_ActiveChamber = _order.ActiveChamber;
                            // The car characteristics panel is visible only when
                            // RemovedCarCharacteristic is true.
                            ucOrderCarCharacteristics1.Visible = _order.RemovedCarCharacteristic;

                            txtucCarInsurance.CarName = _order.CarModel;
                            txtucCarInsurance.ModelYear = _order.CarModelYear;
                            txtucCarInsurance.LicenseFormId = _order.CarPlateGuid;
                            txtucCarInsurance.SetValues(_order.LicensePlatePart_1, _order.LicensePlatePart_2, _order.LicensePlatePart_3, _order.LicensePlatePart_4);
                            txtucCarInsurance.InsuranceDeductionPercent = _order.DeductionInsurancePercent;
                            // PaymentDate is read as DateTime ticks, and 0 means no date, which
                            // keeps the picker's current value. The value is kept as a long so
                            // the full tick count reaches new DateTime(s).
                            long s = (long?)_order.PaymentDate ?? 0;
                            TXTVisitor.Item_PaymentDate.Value = (
                                s == 0 ? TXTVisitor.Item_PaymentDate.Value :
                                new DateTime(s)
                                );
                            // LoadColor runs after every car property above has been assigned.
                            ucOrderCarCharacteristics1.LoadColor();

                            // ReloadItem1 runs only when an order was loaded.
                            ReloadItem1();
                        }

                        ChangeMode(false);
                    }
                    catch (Exception ex)
                    {
                        // Errors raised on the UI thread are caught here, because the outer catch
                        // has already exited by the time this delegate runs. Only the exception
                        // message is logged.
                        SmartLog.Warning("Has Problem in FactorsR_Load form", ex.Message);
                    }
                }));
            }
            catch (Exception EX)
            {
                // This catch covers only the data loading and the handle wait that happen before
                // BeginInvoke.
                Serilog.Log.Error(EX, "");
            }
        }




    }
}
