/*
 * Turns the form's current order into a new invoice when the real-factor button is clicked. The
 * order is mapped into a fresh OrderBusiness with a new Guid and a remapped document type, and
 * each line's percentages, serials and tolid data are refreshed. A nested FRM_Factor dialog then
 * edits that invoice. If the dialog returns OK, the code either asks to remove the original order
 * or, for MAQBAZ_FROSH_SHOP orders whose quantities dropped, opens frmOrderDiffrence with the
 * differences. Errors collected in reInfo are shown in the finally block; otherwise this form
 * closes with DialogResult.OK.
 */
using AccountingUi.Factor.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom;
using PayamakUi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Order;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor;

public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    private async void btnRealFactor_Click(object sender, EventArgs e)
    {
        // Collects the removal result and any caught exception; the finally block reads HasError
        // to choose between showing messages and closing the form.
        ReturnedSaveFuncInfo reInfo = new ReturnedSaveFuncInfo();
        try
        {
            try
            {
                AccGlobalSettings acc = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                // The invoice is built in a new OrderBusiness instance mapped from _order; _order
                // itself is still used later for the quantity comparison and removal.
                OrderBusiness me = await OrderMapper.Instance.MapAsync(this.ContextGuid, this._order, new OrderBusiness(this.ContextGuid));
                // type keeps the original factor type for the later branches, while orderType
                // becomes the new invoice's type; types not listed in the switch keep their own
                // value.
                Document type = this._order.FactorType;
                Document orderType = this._order.FactorType;
                // The Guid is fixed before the dialog opens so the saved invoice can be reloaded
                // by it in the MAQBAZ_FROSH_SHOP branch.
                Guid guidFactor = Guid.NewGuid();
                switch (type)
                {
                    // Example: a SATIR_FROSH_SHOP or MAQBAZ_KHARID_SHOP order yields a
                    // DaryaftMaqbaz invoice, and the two other cases yield PardaexMaqbaz.
                    case Document.SATIR_FROSH_SHOP:
                    case Document.MAQBAZ_KHARID_SHOP:
                        orderType = Document.DaryaftMaqbaz;
                        break;
                    case Document.MAQBAZ_ForooshGah:
                    case Document.MAQBAZ_FROSH_SHOP:
                        orderType = Document.PardaexMaqbaz;
                        break;
                }
                // For these two source types the product moein, product tafsil and moein links are
                // cleared to Guid.Empty or null.
                if (this._order.FactorType == Document.MAQBAZ_KHARID_SHOP || this._order.FactorType == Document.MAQBAZ_ForooshGah)
                {
                    me.ProductMoeinGuid = Guid.Empty;
                    me.ProductTafsilGuid = new Guid?();
                    me.MoeinGuid = Guid.Empty;
                }
                me.FactorType = orderType;
                me.Description = this.TXTDescription.Text;
                me.UserAccGuid = cashier.Guid;
                await me.SetDateAsync(DateTime.Now, this.system);
                me.Guid = guidFactor;
                me.ChangeStatus = EntityChangeSt.New;
                me.KardexAffective = true;
                me.SanadAffective = true;
                foreach (OrderDetailBusiness n in me.ListKala)
                {
                    // Lines whose product info comes back null are skipped entirely and keep their
                    // old Guid, percentages and serials.
                    ProductCompactBusiness productCompactBusiness = await n.GetPrdInfoAsync(system);
                    if (productCompactBusiness != null)
                    {
                        n.Guid = Guid.NewGuid();
                        // A visitor percentage is copied from the product only when the line's
                        // value is zero or below and the product's is positive. For example, a
                        // line at 0 with a product value of 5 becomes 5f, while a line at 3 stays
                        // 3. The getter is awaited twice, once for the test and once for the
                        // value.
                        if (n.VisitorPrice1Percent <= 0.0f && await productCompactBusiness.GetBPercent1Async() > 0M)
                            n.VisitorPrice1Percent = (float)(await productCompactBusiness.GetBPercent1Async());
                        if (n.VisitorPrice2Percent <= 0.0f && await productCompactBusiness.GetBPercent2Async() > 0M)
                            n.VisitorPrice2Percent = (float)(await productCompactBusiness.GetBPercent2Async());
                        if (n.VisitorPrice3Percent <= 0.0f && await productCompactBusiness.GetBPercent3Async() > 0M)
                            n.VisitorPrice3Percent = (float)(await productCompactBusiness.GetBPercent3Async());
                        if (n.VisitorPrice4Percent <= 0.0f && await productCompactBusiness.GetBPercent4Async() > 0M)
                            n.VisitorPrice4Percent = (float)(await productCompactBusiness.GetBPercent4Async());
                        // Serial strings are mapped to serial objects, the line's serial list is
                        // cleared, and then each object is added back one by one.
                        if (n.SerialStr != null && n.SerialStr.Any())
                        {
                            List<PrdSerialBusiness> listAsync = await PrdSerialMapper.Instance.MapListAsync(this.ContextGuid, n.SerialStr, new List<PrdSerialBusiness>());
                            n.ClearSerialList();
                            foreach (PrdSerialBusiness item in listAsync.ToList())
                                await n.SetSerialAsync(item);
                        }
                        // Tolid is updated only for DaryaftMaqbaz invoices, and only if the
                        // settings allow AddTolidAfterNegativeOrder or the product has a tolid
                        // formula; a null formula Guid counts as empty.
                        if (me.FactorType == Document.DaryaftMaqbaz
                            && (acc.Sells.AddTolidAfterNegativeOrder || (await productCompactBusiness.GetTolidFormulaGuidAsync() ?? Guid.Empty) != Guid.Empty))
                            await me.UpdateTolidAsync(n, productCompactBusiness, default, "");
                    }
                }
                // Everything after this line runs only when the nested dialog returns OK.
                FRM_Factor frm_Factor = new FRM_Factor(cashier, this.ContextGuid, me, this.Access, true);
                if (frm_Factor.ShowDialog(this) != DialogResult.OK || reInfo.HasError)
                    return;
                List<OrderDetailDiffrenceModel> orderDiffrance = null;
                if (type == Document.MAQBAZ_FROSH_SHOP)
                {
                    // Reloads the saved invoice by guidFactor and orderType. If none is found, the
                    // method returns and the finally block still closes this form with OK.
                    me = await OrderBusiness.GetAsync(this.ContextGuid, guidFactor, orderType);
                    if (me == null)
                        return;
                    if (orderDiffrance == null)
                        orderDiffrance = new List<OrderDetailDiffrenceModel>();
                    foreach (OrderDetailBusiness newDetail in me.ListKala)
                    {
                        if (newDetail != null)
                        {
                            // Quantities are summed per product, so repeated lines are compared as
                            // totals. For example, old lines of 3 and 2 (5 in total) against one
                            // new line of 4 give OldQuantity 5 and NewQuantity 4. A product that
                            // appears on several new lines adds one entry per line.
                            decimal oldTotalAmount = this._order.ListKala.Where(q => q.ProductGuid == newDetail.ProductGuid).Sum(q => q.Quantity);
                            decimal newTotalAmount = me.ListKala.Where(q => q.ProductGuid == newDetail.ProductGuid).Sum(q => q.Quantity);
                            if (oldTotalAmount > newTotalAmount)
                                orderDiffrance.Add(new OrderDetailDiffrenceModel()
                                {
                                    ProductCode = newDetail.Code,
                                    ProductName = newDetail.ProductName,
                                    ProductVahedName = newDetail.ProductVahed,
                                    ProductGuid = newDetail.ProductGuid,
                                    NewQuantity = newTotalAmount,
                                    OldQuantity = oldTotalAmount
                                });
                        }
                    }
                    // Original lines whose product is absent from the reloaded invoice are
                    // recorded with NewQuantity 0 and that line's own quantity, without summing.
                    foreach (OrderDetailBusiness det in this._order.ListKala)
                    {
                        if (det != null)
                        {
                            IEnumerable<OrderDetailBusiness> source = me?.ListKala?.Where(q => q.ProductGuid == det.ProductGuid);
                            bool stillInInvoice = source != null && source.Any();
                            if (!stillInInvoice)
                                orderDiffrance.Add(new OrderDetailDiffrenceModel()
                                {
                                    ProductCode = det.Code,
                                    ProductName = det.ProductName,
                                    ProductVahedName = det.ProductVahed,
                                    ProductGuid = det.ProductGuid,
                                    NewQuantity = 0.0M,
                                    OldQuantity = det.Quantity
                                });
                        }
                    }
                }
                // The removal prompt appears for every other source type, and for
                // MAQBAZ_FROSH_SHOP when no differences were found; otherwise the difference form
                // is shown and the original order is not removed here.
                if (type != Document.MAQBAZ_FROSH_SHOP || orderDiffrance == null || !orderDiffrance.Any())
                {
                    if (new FrmShowErrorMessage(this.ContextGuid, Utilities.GetTranslate("آیا مایل به حذف " + Utilities.GetDisplay(this._order.FactorType) + " تبدیل شده هستید؟"), Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, true).ShowDialog(this) != DialogResult.Yes)
                        return;
                    // The removal result is merged into reInfo, so any error it reports is shown
                    // by the finally block.
                    ReturnedSaveFuncInfo returnedSaveFuncInfo = await this._order.RemoveAsync(this.system, new OrderRemoveFilter(false), 10);
                    reInfo.AddReturnedValue(returnedSaveFuncInfo);
                }
                else
                    await new frmOrderDiffrence(this.ContextGuid, this._order, me.ListKala?.ToList(), orderDiffrance).ShowAsync(this);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to reInfo, so the user sees them instead of the
                // form closing.
                Serilog.Log.Error(ex, "");
                reInfo.AddReturnedValue(ex);
            }
        }
        finally
        {
            // Runs on every exit, including the early returns after a cancelled dialog or a No
            // answer; those add no error, so the form still closes with OK.
            if (reInfo.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(reInfo, "پیغام سیستم");
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}
