/*
 * Routes a logged document to its editor window and turns that window's closing into an awaited
 * result. EditSanadLogAsync loads the record for the EnLog kind and builds the matching form. It
 * registers a fresh TaskCompletionSource under the form's unique name in the shared static _dic,
 * shows the form non-modally and awaits that source. Frm_FormClosed later completes it with the
 * form's DialogResult. Exceptions are logged and become Cancel, as do the early exits inside the
 * switch.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Tolid;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.SanadUi
{
    public partial class CLSEditSanad
    {
        /// <summary>
        /// Opens the edit window of a voucher's source document, its kind given as EnLog (EditSanadAsync
        /// passes a Document through its number), and completes when that window closes. An order is
        /// opened as its resid when one exists; a reception or payment as the order that owns it, else
        /// in the treasury window. A missing record, an unknown kind or a cancelled token gives Cancel.
        /// </summary>
        public static async Task<DialogResult> EditSanadLogAsync(string ContextGuid, IWin32Window owner, EnLog type, Guid objectGuid, IMenuAccess _menu,
                                                                 int sanadNumber = 0, GardeshHesabBusiness gardesh = null, CancellationToken token = default)
        {
            try
            {
                // This method never completes the source; Frm_FormClosed does, with the form's
                // DialogResult, when the window closes.
                var tbs = new TaskCompletionSource<DialogResult>();
                Form frm;
                OrderBusiness order = null;
                switch (type)
                {
                    case EnLog.OrderSell:
                    case EnLog.OrderBuy:
                    case EnLog.OrderBackSell:
                    case EnLog.OrderBackBuy:
                    case EnLog.PishFactor:
                    case EnLog.OrderPreBuy:
                        // An order that already has a resid opens the resid editor, and the
                        // invoice path below is skipped.
                        var resid = await ResidBusiness.GetByOrderGuidAsync(ContextGuid, objectGuid, token);
                        if (resid != null)
                        {
                            frm = new Resid.frmResidNew(ContextGuid, resid, _menu);
                            break;
                        }

                        // The EnLog value's number is reused as the Document type of the order
                        // lookup.
                        order = await OrderBusiness.GetAsync(ContextGuid, objectGuid, (Document)(short)type, token: token);
                        // When gardesh is null, a missing order stays null and ends at the
                        // not-found message below.
                        if (order == null && gardesh != null)
                        {
                            // No stored invoice: it is built from the account turnover row it was listed by.
                            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                            order = await OrderBusiness.GetDepotOrder(gardesh, token, system: EnSystem.Sanad, isLoadOriginalPrice: setting.Sells.AddOriginalPriceToOrder);
                        }

                        // Checked after the loads, so a cancellation during them returns Cancel
                        // before any message or window appears.
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (order == null)
                        {
                            // The caller receives the message box result, OK, rather than Cancel,
                            // and no window opens.
                            return MessageBox.Show(owner, "فاکتور مورد نظر یافت نشد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Access is judged for the current cashier. A null cashier still reaches
                        // CanReportAsync, and the refusal message then shows an empty name.
                        var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                        if (!await order.CanReportAsync(cashier))
                        {
                            // Like the not-found case, a refusal returns OK from the message box
                            // and opens nothing.
                            return MessageBox.Show(owner, $"کاربر گرامی({cashier?.Name}) شما سطح دسترسی مشاهده {order.FactorType.GetDisplay()} را ندارید.", "خطای دسترسی کاربر",
                                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        frm = new factor.FRM_Factor(cashier, ContextGuid, order, _menu);
                        break;

                    case EnLog.Sanad:
                    case EnLog.CheckSanad:
                        // Opened by voucher number.
                        if (sanadNumber <= 0) return DialogResult.Cancel;
                        // GetFactoryAsync builds the voucher editor from the number alone; the
                        // token is not passed to it.
                        frm = await frmSanadNew.GetFactoryAsync(ContextGuid, sanadNumber, _menu);
                        break;

                    case EnLog.Resid:
                        var residItem = await ResidBusiness.GetAsync(ContextGuid, objectGuid, token);
                        // A cancellation and a missing resid both end without a window.
                        if (token.IsCancellationRequested || residItem == null) return DialogResult.Cancel;
                        frm = new Resid.frmResidNew(ContextGuid, residItem, _menu);
                        break;

                    case EnLog.Reception:
                        // Lookup order is a resid by reception guid, then an order owning the
                        // reception, then the reception itself in the treasury window.
                        var residR = await ResidBusiness.GetByReceptionGuidAsync(ContextGuid, objectGuid, token);
                        if (residR != null)
                        {
                            frm = new Resid.frmResidNew(ContextGuid, residR, _menu);
                            break;
                        }

                        order = await OrderBusiness.GetAsyncByReceptionGuid(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (order != null)
                        {
                            frm = new factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, _menu);
                            break;
                        }

                        // This load takes no token, so cancellation is checked only after it
                        // returns.
                        var reception = await ReceptionBusiness.GetAsync(ContextGuid, objectGuid, EnSystem.Sanad);
                        if (token.IsCancellationRequested || reception == null) return DialogResult.Cancel;
                        frm = new Khazane.frmKhazane(ContextGuid, reception, _menu);
                        break;

                    case EnLog.Pardakht:
                        // An order that owns the payment wins over the standalone payment record.
                        order = await OrderBusiness.GetAsyncByPardakhtGuid(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (order != null)
                        {
                            frm = new factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, order, _menu);
                            break;
                        }

                        var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, objectGuid, true, token);
                        if (token.IsCancellationRequested || pardakht == null) return DialogResult.Cancel;
                        frm = new Khazane.frmKhazane(ContextGuid, pardakht, _menu);
                        break;

                    case EnLog.AnbarGardani:
                        // An empty guid falls back to the sheet's number.
                        var anbarGardani = objectGuid != Guid.Empty
                                               ? await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, objectGuid, token)
                                               : await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, sanadNumber, token);
                        // A null result from either lookup, by guid or by number, cancels.
                        if (token.IsCancellationRequested || anbarGardani == null) return DialogResult.Cancel;
                        frm = new Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew(ContextGuid, anbarGardani, _menu, true);
                        break;

                    case EnLog.Tolid:
                        var tolid = await TolidBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested || tolid == null) return DialogResult.Cancel;
                        frm = new Tolid.FRMTolid(ContextGuid, tolid, _menu, true);
                        break;

                    case EnLog.AghsatM:
                        var aghM = await AghsatMBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested || aghM == null) return DialogResult.Cancel;
                        frm = new Aghsat.FRMAghsateM(ContextGuid, aghM, _menu);
                        break;

                    case EnLog.AghsatSh:
                        var aghSh = await AghsatShBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested || aghSh == null) return DialogResult.Cancel;
                        frm = new Aghsat.FRMAghsateSH(ContextGuid, aghSh, _menu);
                        break;

                    default:
                        // The kind is logged with its number and display name, and nothing opens.
                        WebErrorLog.Instance.StartLog($"Document type({(short)type}-{type}) is :{type.GetDisplay()}", "", "EditSanadLogAsync");
                        return DialogResult.Cancel;
                }

                // A unique name keys the window's completion in _dic; Frm_FormClosed completes it.
                frm.Name = frm.Name + "_" + Guid.NewGuid().ToString().Replace("-", "_");
                // Add throws on a duplicate key. The GUID suffix keeps names distinct, and any
                // throw would end in the catch as Cancel.
                _dic.Add(frm.Name, tbs);
                // Show is non-modal, so control returns here at once and the closing handler is
                // attached next.
                frm.Show(owner);
                frm.FormClosed += Frm_FormClosed;
                // Completes only when the window closes; the token is not watched from here on.
                return await tbs.Task;
            }
            catch (Exception e)
            {
                // Every failure, including one thrown by a form constructor or a lookup, ends as
                // Cancel with nothing shown.
                Log.Error(e, "");
                return DialogResult.Cancel;
            }
        }
    }
}
