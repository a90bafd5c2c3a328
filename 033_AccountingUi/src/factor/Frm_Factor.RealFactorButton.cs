/*
 * Turns the order open in this form, a request or pre-invoice, into a real sale or purchase
 * factor. It copies the order into a new OrderBusiness under a fresh Guid, sets its factor type,
 * detail lines, visitor percents, serials and production links, and opens it in a second
 * Frm_Factor for the user to save. After that dialog returns OK, a returned-sale request is
 * reloaded and compared with the source lines. Any other type asks whether to delete the source
 * order. Errors are gathered in one ReturnedSaveFuncInfo, which decides in the finally block
 * whether this form reports them or closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using AccountingDal.Repositories.Setting;
using AccountingDal.Repositories.Acc;
using AccountingDal.Repositories.Information;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using System.Runtime.ConstrainedExecution;
using BehComponents.Main.StaticClass;
using BehComponents.Main.WebServiceClient;
using System.Net.Http;
using AccountingUi;
using AccountingUi.Factor.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Sanad;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Assistance.ManageLicense.Activation.ActivationScheme;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Filters.Acc;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Order;
using PacketParser.Entities;
using PacketParser.Entities.Acc;
using PacketParser.Filters;
using PacketParser.Message;
using PacketParser.Settings.Accounting;
using PayamakSettings.ServiceSetting;
using PayamakUi;
using Timer = System.Windows.Forms.Timer;
using PayamakDAL.Repositories.Acc;
using static FormCustom.Frm_Wait;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Runs the whole conversion; the outer try exists only so the finally block reports the
        /// outcome even after an early return.
        /// </summary>
        private async void btnRealFactor_Click(object sender, EventArgs e)
        {
            // Collects the exception caught below and the result of removing the source order; its
            // HasError decides how the finally block ends the form.
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    // Settings are needed later to decide whether sale lines get production
                    // (tolid) updates; the current cashier becomes the new order's user.
                    AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                    //? ایجاد سند جدید
                    var ordernew = await OrderMapper.Instance.MapAsync(ContextGuid, _order, new OrderBusiness(ContextGuid));
                    // Both variables start as the source type; orderOldType keeps it for the
                    // post-save branches, newFactorType is overwritten by the switch.
                    var orderOldType = _order.FactorType;
                    var newFactorType = _order.FactorType;
                    var newGuid = Guid.NewGuid();
                    // Only four types are remapped, e.g. SaleReagentFactor becomes Sale and
                    // ReturnedSaleRequest becomes Purchase; any other type keeps its own type in
                    // the copy.
                    switch (_order.FactorType)
                    {
                        case Document.SaleRequest:
                        case Document.SaleReagentFactor: //پیش فاکتور فروش تا فاکتور فروش
                            {
                                newFactorType = Document.Sale;
                                break;
                            }
                        case Document.PurchaseRequest:
                        case Document.ReturnedSaleRequest: //پیش فاکتور خرید تا فاکتور خرید
                            {
                                newFactorType = Document.Purchase;
                                break;
                            }
                    }

                    // Plain sale and purchase requests lose their account (moein) links, so the
                    // real factor does not carry them over from the request.
                    if (_order.FactorType == Document.PurchaseRequest ||
                    _order.FactorType == Document.SaleRequest)
                    {
                        ordernew.ProductMoeinGuid = Guid.Empty;
                        ordernew.MoeinGuid = Guid.Empty;
                    }

                    // The description comes from this form's text box, not from the mapped order.
                    ordernew.FactorType = newFactorType;
                    ordernew.Description = TXTDescription.Text; ;
                    ordernew.UserAccGuid = cashier.Guid;
                    //? تنظیم تاریخ مطابق شمسی مجازی ویندوز
                    await ordernew.SetDateAsync(DateTime.Now, system);

                    //? برای تغییر به نوی دیگر باید گلبال یونیک ایدی تغییر کند
                    ((BaseSanadBusiness<OrderBusiness>)ordernew).Guid = newGuid;
                    ((BaseBusiness<OrderBusiness>)ordernew).ChangeStatus = EntityChangeSt.New;
                    // Both flags are set, so the saved factor counts for stock (kardex) and for
                    // the accounting document (sanad).
                    ordernew.KardexAffective = true;
                    ordernew.SanadAffective = true;

                    if (_order.FactorType == Document.PurchaseRequest ||
                    _order.FactorType == Document.SaleRequest)
                    {
                        // Re-applies the same tafsil Guid through SetTafsilGuid, so a request
                        // whose moein links were just cleared gets them rebuilt from its party.
                        await ordernew.SetTafsilGuid(ordernew.TafsilGuid, system);
                    }
                    // Lines whose product info cannot be loaded are left as they are: no new Guid,
                    // no percent fill, no serial or tolid step.
                    foreach (OrderDetailBusiness det in ((OrderBusiness)ordernew).ListKala)
                    {
                        ProductCompactBusiness product = await det.GetPrdInfoAsync();
                        // برای تغییر به نوی دیگر باید گلبال یونیک ایدی تغییر کند
                        if (product != null)
                        {
                            // Each copied line gets its own Guid, so the new factor's lines are
                            // separate records from the request's lines.
                            det.Guid = Guid.NewGuid();

                            if (_order.FactorType == Document.PurchaseRequest ||
                            _order.FactorType == Document.SaleRequest)
                            {
                                // Matches the moein clearing above: request lines drop their
                                // product tafsil link.
                                det.ProductTafsilGuid = null;
                            }

                            if (det.VisitorPrice1Percent <= 0)
                            {
                                if ((await product.GetBPercent1Async()) > 0)
                                {
                                    det.VisitorPrice1Percent = (float)(await product.GetBPercent1Async());
                                }
                            }

                            // Same rule as the first percent, applied to the second product
                            // percent.
                            if (det.VisitorPrice2Percent <= 0)
                            {
                                if ((await product.GetBPercent2Async()) > 0)
                                {
                                    det.VisitorPrice2Percent = (float)(await product.GetBPercent2Async());
                                }
                            }

                            // Same rule for the third percent.
                            if (det.VisitorPrice3Percent <= 0)
                            {
                                if ((await product.GetBPercent3Async()) > 0)
                                {
                                    det.VisitorPrice3Percent = (float)(await product.GetBPercent3Async());
                                }
                            }

                            // Same rule for the fourth percent.
                            if (det.VisitorPrice4Percent <= 0)
                            {
                                if ((await product.GetBPercent4Async()) > 0)
                                {
                                    det.VisitorPrice4Percent =
                                        (float)(await product.GetBPercent4Async());
                                }
                            }

                            //? سریال در خط قبل حذف سپس ایجاد شده در نتیجه در الجکت سربال همان ایدی های قبلی سربال حاشیه رعایت شده است
                            if (det.SerialStr != null && det.SerialStr.Any())
                            {
                                // The serial strings are mapped to serial objects before the
                                // line's serial list is cleared; each one is then re-attached with
                                // SetSerialAsync.
                                List<PrdSerialBusiness> prdSerialBusinesses =
                                    await PrdSerialMapper.Instance.MapListAsync(ContextGuid, det.SerialStr, new List<PrdSerialBusiness>());
                                det.ClearSerialList();
                                foreach (var serial in prdSerialBusinesses?.ToList()) await det.SetSerialAsync(serial, system);
                            }
                            // Only real sales take part in production: a line is updated when the
                            // setting allows production after a negative order or the product has
                            // a non-empty formula Guid.
                            if (((OrderBusiness)ordernew).FactorType == Document.Sale)
                                if (setting.Sells.AddTolidAfterNegativeOrder ||
                                    ((await product.GetTolidFormulaGuidAsync()) ?? Guid.Empty) != Guid.Empty)
                                    await ordernew.UpdateTolidAsync("Frm_Factor=>btnRealFactor_Click", det, product);
                        }
                    }

                    // The copy is edited and saved in a modal Frm_Factor; only an OK result leads
                    // to the comparison or deletion steps below.
                    if (new Frm_Factor(cashier, ContextGuid, ordernew, Access, true, false).ShowDialog(this) == DialogResult.OK && !returnedSaveFuncInfo.HasError)
                    {
                        List<OrderDetailDiffrenceModel> OrderDiffrence = null;
                        // A returned-sale request must be checked against what was actually saved,
                        // so the saved Purchase is read back by the Guid and type chosen above.
                        if (orderOldType == Document.ReturnedSaleRequest)
                        {
                            ordernew =
                                await OrderBusiness.GetAsync(ContextGuid, newGuid, newFactorType) as OrderBusiness;

                            // If the saved order cannot be found, the method returns here; the
                            // finally block still runs, and with no error recorded it closes this
                            // form with OK.
                            if (ordernew == null)
                                return;

                            if (OrderDiffrence == null)
                            {
                                OrderDiffrence = new List<OrderDetailDiffrenceModel>();
                            }
                            foreach (var newDetail in ordernew.ListKala)
                            {
                                if (newDetail != null)
                                {
                                    // newQuantity is the source request's total for the product
                                    // and oldQuantity is the saved factor's total. With 5 in the
                                    // request and 3 saved, a record is added with NewQuantity 3
                                    // and OldQuantity 5.
                                    var newQuantity = _order.ListKala.Where(q => q.ProductGuid == newDetail.ProductGuid)
                                        ?.Sum(q => q.Quantity) ?? 0;
                                    var oldQuantity = ordernew.ListKala.Where(q => q.ProductGuid == newDetail.ProductGuid)
                                        ?.Sum(q => q.Quantity) ?? 0;

                                    // Only shortfalls are recorded; equal or larger saved
                                    // quantities add nothing. A product on several saved lines is
                                    // checked once for each such line.
                                    if (newQuantity > oldQuantity)
                                    {
                                        OrderDiffrence.Add(new OrderDetailDiffrenceModel()
                                        {
                                            ProductCode = newDetail.Code,
                                            ProductName = newDetail.ProductName,
                                            ProductVahedName = newDetail.ProductVahed,
                                            ProductGuid = newDetail.ProductGuid,
                                            NewQuantity = oldQuantity,
                                            OldQuantity = newQuantity
                                        });
                                    }

                                }
                            }

                            // Adds products that the request had but the saved factor lacks
                            // altogether, one record for each request line, with NewQuantity 0.
                            foreach (var det in _order.ListKala)
                            {
                                if (det != null)
                                {
                                    if (!(ordernew?.ListKala?.Where(q => q.ProductGuid == det.ProductGuid)?.Any() ?? false))
                                    {
                                        OrderDiffrence.Add(new OrderDetailDiffrenceModel()
                                        {
                                            ProductCode = det.Code,
                                            ProductName = det.ProductName,
                                            ProductVahedName = det.ProductVahed,
                                            ProductGuid = det.ProductGuid,
                                            NewQuantity = 0,
                                            OldQuantity = det.Quantity
                                        });
                                    }
                                }
                            }
                        }

                        // The difference form appears only for a returned-sale request that has at
                        // least one shortfall; all other cases fall through to the delete prompt.
                        if (orderOldType == Document.ReturnedSaleRequest &&
                            (OrderDiffrence?.Any() ?? false))
                        {
                            var resss = await new frmOrderDiffrence(this.ContextGuid, _order, ordernew.ListKala?.ToList(), OrderDiffrence)
                                .ShowAsync(this);
                        }
                        else
                        {
                            // Builds a yes/no question from translated text and the display name
                            // of the source factor type.
                            var errorFormShow = new FrmShowErrorMessage(ContextGuid,
                                Utilities.GetTranslate("آیا مایل به حذف") + " " + Utilities.GetTranslate(Utilities.GetDisplay((Document)_order.FactorType)) + " " +
                                Utilities.GetTranslate("تبدیل شده هستید؟"), Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo);
                            if (errorFormShow.ShowDialog(this) == DialogResult.Yes)
                            {
                                // The removal result is added to the collected info, so a failed
                                // delete is reported instead of closing the form.
                                returnedSaveFuncInfo.AddReturnedValue(await _order.RemoveAsync(system, new OrderRemoveFilter()));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and also stored, so the finally block shows it
                    // rather than closing.
                    WebErrorLog.Instance.StartLog(ex);
                    returnedSaveFuncInfo.AddReturnedValue(ex, "");
                }
            }
            finally
            {
                // This runs on success, on a caught error, on the early return and when the inner
                // dialog is cancelled.
                if (returnedSaveFuncInfo.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo);
                }
                else
                {
                    // With no recorded error, this form closes with OK, even when the user
                    // cancelled the inner dialog or declined the delete.
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
    }
}
