/*
 * Opens, rebuilds and regenerates the accounting entries (sanad) behind many kinds of source
 * documents by switching on the Document type and handing the work to the matching business
 * object. The UI overload of EditSanadAsync loads the object and picks the form that edits it. It
 * shows that form non-modally and awaits a TaskCompletionSource that Frm_FormClosed completes with
 * the form's DialogResult; the two find each other through a unique form name stored in a shared
 * static dictionary. The other EditSanadAsync overload reloads the object, optionally changes its
 * date and saves it again. ReGenerateSanadAsync validates first, clears an unusable entry number
 * to 0 and then saves, while MapperAsync turns a Sanad with rows into a new, unsaved
 * SanadBusiness.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Aghsat;
using AccountingUi.factor;
using AccountingUi.Khazane;
using AccountingUi.Note;
using AccountingUi.Pardakht;
using AccountingUi.Payment;
using AccountingUi.Products.AnbarGardani;
using AccountingUi.Products.VorudRaw;
using AccountingUi.Receipt;
using AccountingUi.Resid;
using AccountingUi.Tolid;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Accounting.Ui;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TimeAttendanceDAL.Dal.DALNENORSanad;

namespace AccountingUi.SanadUi
{
    public class CLSEditSanad
    {
        private static Dictionary<string, TaskCompletionSource<DialogResult>> _dic = new Dictionary<string, TaskCompletionSource<DialogResult>>();

        /// <summary>
        /// Returns the form's DialogResult once it closes. It returns DialogResult.Cancel without
        /// opening a form when the token is cancelled between loads, when a required object is not
        /// found in the Manual, Resid or Pardakht branches, or when the type is unhandled. It also
        /// returns Cancel when any exception is thrown, which the catch logs.
        /// </summary>
        public static async Task<DialogResult> EditSanadAsync(string ContextGuid, IWin32Window owner, Document type, Guid objectGuid, IMenuAccess _menu, int sanadNumber = 0, GardeshHesabBusiness gardesh = null, CancellationToken token = default)
        {
            try
            {
                TaskCompletionSource<DialogResult> tskCompletionSrc = new TaskCompletionSource<DialogResult>();
                // The cache's Source decides how a missing order is handled below: Saas treats it
                // as an error, and any other source builds a new order from gardesh.
                ENSource _Source = ClsCache.GetCache(ContextGuid).Source;
                // The cashier is needed first for the permission check on the order.
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                OrderBusiness order = null;
                Form frm = null;
                switch (type)
                {
                    case Document.ReceiptFactor:
                    case Document.PaymentFactor:
                    case Document.SellFactor:
                    case Document.PurchaseFactor:
                    case Document.SellBackFactor:
                    case Document.ReturnedPurchaseFactor:
                    case Document.PDCShPayment:
                    case Document.PishFactor:
                    case Document.PishForoshFactorAz:
                        // For all factor-like types, a resid linked to the order guid takes
                        // priority. When one exists, the resid form opens and the order is never
                        // loaded.
                        var resid = await ResidBusiness.GetByOrderGuidAsync(ContextGuid, objectGuid, token);
                        if (resid == null)
                        {
                            order = await OrderBusiness.GetAsync(ContextGuid, objectGuid, type);
                            if (token.IsCancellationRequested) return DialogResult.Cancel;
                            if (order == null)
                            {
                                if (_Source == ENSource.Saas)
                                {
                                    // This throw is caught by the method's own catch, so the
                                    // caller gets DialogResult.Cancel and a log entry rather than
                                    // an exception.
                                    throw new ArgumentException("فاکتور با شناسه وارد شده یافت نشد" + Environment.NewLine + $"Guid:{objectGuid}");
                                }
                                else
                                {
                                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                                    // Builds a fresh order from the supplied gardesh. Whether the
                                    // original price is added comes from the local sales setting.
                                    order = await OrderBusiness.OrderFactoryAsync(gardesh, EnSystem.Sanad, setting.Sells.AddOriginalPriceToOrder);
                                }
                            }
                            if (token.IsCancellationRequested) return DialogResult.Cancel;
                            // When the cashier may not view this factor type, the error box is
                            // shown and its result (OK) is returned instead of Cancel. The name
                            // and factor type are built into the message.
                            if (!await order.CanReportAsync(cashier))
                            {
                                return MessageBox.Show(owner, "کاربر گرامی(" + cashier?.Name + ") شما سطح دسترسی مشاهده " + PacketParser.Utilities.GetDisplay(order.FactorType) + " را ندارید.", "خطای دسترسی کاربر", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // The current cashier is read again, so the form receives the latest
                            // value after the permission check.
                            cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                            frm = new factor.FRM_Factor(cashier, ContextGuid, order, _menu);
                        }
                        else
                        {
                            frm = new Resid.frmResidNew(ContextGuid, resid, _menu);
                        }
                        break;
                    case Document.ManualSanad:
                    case Document.Cheque:
                    case Document.SanadDefDocMali:
                    case Document.Arz:
                    case Document.RaseDoreChap:
                        // These types are located by entry number alone, so a number of 0 or less
                        // cannot name one, and no form opens.
                        if (sanadNumber <= 0) return DialogResult.Cancel;
                        frm = await frmSanadNew.GetFactoryAsync(ContextGuid, sanadNumber, _menu);
                        break;
                    case Document.Resid:
                        // Resolution order for Resid: first a resid linked to the reception guid,
                        // then an order linked to it, and finally the bare reception in the
                        // treasury form. The order is looked up only when no resid was found.
                        var residHesab = await ResidBusiness.GetByReceptionGuidAsync(ContextGuid, objectGuid, token);
                        if (residHesab == null)
                        {
                            order = await OrderBusiness.GetAsyncByReceptionGuid(ContextGuid, objectGuid, token);
                        }
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (residHesab == null && order != null)
                        {
                            cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                            frm = new factor.FRM_Factor(cashier, ContextGuid, order, _menu);
                        }
                        else if (residHesab != null)
                        {
                            frm = new Resid.frmResidNew(ContextGuid, residHesab, _menu);
                        }
                        else
                        {
                            // This is reached only when neither a resid nor an order was found. A
                            // missing reception ends the call with Cancel.
                            var reception = await ReceptionBusiness.GetAsync(ContextGuid, objectGuid, EnSystem.Sanad);
                            if (token.IsCancellationRequested) return DialogResult.Cancel;
                            if (reception == null) return DialogResult.Cancel;
                            frm = new Khazane.frmKhazane(ContextGuid, reception, _menu);
                        }
                        break;
                    case Document.Pardakht:
                        // A payment that belongs to an order opens as that order's factor. Only
                        // otherwise is the payment itself loaded into the treasury form.
                        order = await OrderBusiness.GetAsyncByPardakhtGuid(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (order != null)
                        {
                            cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                            frm = new factor.FRM_Factor(cashier, ContextGuid, order, _menu);
                        }
                        else
                        {
                            var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, objectGuid, true);
                            if (token.IsCancellationRequested) return DialogResult.Cancel;
                            if (pardakht == null) return DialogResult.Cancel;
                            frm = new Khazane.frmKhazane(ContextGuid, pardakht, _menu);
                        }
                        break;
                    case Document.Anbardari:
                        // The guid is preferred. When objectGuid is Guid.Empty, the stock-count
                        // document is looked up by sanadNumber instead.
                        var anbarGardani = objectGuid != Guid.Empty ? await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, objectGuid, tok: token) : await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, sanadNumber);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMAnbarGardaniDetails(ContextGuid, anbarGardani, _menu, true);
                        break;
                    case Document.EntezamiTolidDasti:
                    case Document.VorudRawTolid:
                    case Document.RashTolidDasti:
                        var tolid = await TolidBusiness.GetAsync(ContextGuid, objectGuid);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMTolid(ContextGuid, tolid, _menu, true);
                        break;
                    case Document.ChequeSanad:
                        var note = await NoteBusiness.GetAsync(ContextGuid, objectGuid);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMNote(ContextGuid, note);
                        break;
                    case Document.AghsatMain:
                        var aghM = await AghsatMBusiness.GetAsync(ContextGuid, objectGuid, tok:token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMAghsateM(ContextGuid, aghM, _menu);
                        break;
                    case Document.AghsatSh:
                        var aghSh = await AghsatShBusiness.GetAsync(ContextGuid, objectGuid, tok: token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMAghsateSH(ContextGuid, aghSh, _menu);
                        break;
                    default:
                        // Unhandled types are logged with both their numeric value and their
                        // display name before returning Cancel.
                        WebErrorLog.Instance.StartLog($"Document type({(Int16)type}-{type}) is :{PacketParser.Utilities.GetDisplay(type)}");
                        return DialogResult.Cancel;
                }
                // The suffix keeps two open copies of the same form type apart in _dic. For
                // example, FRM_Factor becomes FRM_Factor_ followed by a new Guid whose hyphens are
                // replaced by underscores. Dictionary.Add would throw on a repeated key.
                frm.Name = frm.Name + "_" + Guid.NewGuid().ToString().Replace("-", "_");
                // The entry is registered before the form is shown, so the close handler can
                // always find it.
                _dic.Add(frm.Name, tskCompletionSrc);
                frm.Show(owner);
                frm.FormClosed += Frm_FormClosed;

                // This suspends until Frm_FormClosed sets the result, so the caller's continuation
                // runs only after the user closes the form.
                return await tskCompletionSrc.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Re-saves the object so that its entry is written again, optionally moving it to a new
        /// date first. Each save outcome goes into the returned ReturnedSaveFuncInfo. An object
        /// that is not found, or a type with no case here, leaves the result empty. An exception is
        /// logged and added to the result instead of being thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> EditSanadAsync(string ContextGuid, EnSystem system, Document type, Guid objectGuid, DateTime? date = null, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                switch (type)
                {
                    case Document.Resid:
                        // A reception that belongs to an order is re-saved through the order, and
                        // the method returns immediately so the reception itself is not saved as
                        // well.
                        var order_Reception = await OrderBusiness.GetAsyncByReceptionGuid(ContextGuid, objectGuid).ConfigureAwait(false);
                        if (order_Reception != null)
                        {
                            // Orders change their date through SetDateAsync, which takes the
                            // system. The non-order objects below have their Date or DateM
                            // property set directly.
                            if (date != null)
                                await order_Reception.SetDateAsync(date.GetValueOrDefault(), system).ConfigureAwait(false);
                            res.AddReturnedValue(await order_Reception.SaveAsync(system, true, true, false).ConfigureAwait(false));
                            return res;
                        }
                        var r = await ReceptionBusiness.GetAsync(ContextGuid, objectGuid, system).ConfigureAwait(false);
                        if (r == null) break;
                        if (date != null)
                            r.Date = date.GetValueOrDefault();
                        res.AddReturnedValue(await r.SaveAsync(system, false, default(Priority), true).ConfigureAwait(false));
                        break;
                    case Document.Pardakht:
                        // Same order-first rule as the Resid case, applied to payments.
                        var order_Pardakht = await OrderBusiness.GetAsyncByPardakhtGuid(ContextGuid, objectGuid).ConfigureAwait(false);
                        if (order_Pardakht != null)
                        {
                            if (date != null)
                                await order_Pardakht.SetDateAsync(date.GetValueOrDefault(), system).ConfigureAwait(false);
                            res.AddReturnedValue(await order_Pardakht.SaveAsync(system, true, true, false).ConfigureAwait(false));
                            return res;
                        }

                        var p = await PardakhtBusiness.GetAsync(ContextGuid, objectGuid).ConfigureAwait(false);
                        if (p == null) break;
                        if (date != null)
                            p.Date = date.GetValueOrDefault();
                        res.AddReturnedValue(await p.SaveAsync(system, false, default(Priority), CancellationToken.None, true).ConfigureAwait(false));
                        break;
                    case Document.ReceiptFactor:
                    case Document.PaymentFactor:
                    case Document.SellFactor:
                    case Document.PurchaseFactor:
                    case Document.SellBackFactor:
                    case Document.ReturnedPurchaseFactor:
                    case Document.PDCShPayment:
                    case Document.PishFactor:
                    case Document.PishForoshFactorAz:
                        {
                            // The order is looked up with the document type as well as the guid. A
                            // miss breaks out with an empty result.
                            var order = await OrderBusiness.GetAsync(ContextGuid, objectGuid, type).ConfigureAwait(false);
                            if (order == null) break;
                            if (date != null)
                                await order.SetDateAsync(date.GetValueOrDefault(), system).ConfigureAwait(false);
                            res.AddReturnedValue(await order.SaveAsync(system, true, true, false).ConfigureAwait(false));
                            break;
                        }
                    case Document.Anbardari:
                        {
                            // Unlike the UI overload, this path has no fallback by number; it only
                            // looks up the stock-count document by guid.
                            var order = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, objectGuid, tok: token).ConfigureAwait(false);
                            if (order == null) break;
                            if (date != null)
                                order.DateM = date.GetValueOrDefault();
                            res.AddReturnedValue(await order.SaveAsync(system, 0).ConfigureAwait(false));
                            break;
                        }
                    case Document.EntezamiTolidDasti:
                    case Document.VorudRawTolid:
                    case Document.RashTolidDasti:
                        {
                            var order = await TolidBusiness.GetAsync(ContextGuid, objectGuid).ConfigureAwait(false);
                            if (order == null) break;
                            if (date != null)
                                order.DateM = date.GetValueOrDefault();
                            res.AddReturnedValue(await order.SaveAsync(system).ConfigureAwait(false));
                            break;
                        }
                    case Document.ReceptionCheque:
                        {
                            // Cheques are always saved with EnSystem.Sanad. The system and date
                            // arguments play no part in these two cases.
                            var check = await ReceptionCheckBusiness.GetAsync(ContextGuid, objectGuid).ConfigureAwait(false);
                            if (check != null)
                            {
                                res.AddReturnedValue(await check.SaveAsync(EnSystem.Sanad).ConfigureAwait(false));
                            }
                            break;
                        }
                    case Document.PardakhtCheque:
                        {
                            var ch = await PardakhtCheckShBusiness.GetAsync(ContextGuid, objectGuid).ConfigureAwait(false);
                            if (ch != null)
                            {
                                res.AddReturnedValue(await ch.SaveAsync(EnSystem.Sanad).ConfigureAwait(false));
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// For each type, it loads the object and runs CheckValidationAsync, then resets SanadNo to
        /// 0 when the check flags the number or the number is not positive, and saves. The value
        /// returned is the validation result (or a cheque FixAsync result), not the save outcome.
        /// Exceptions, including the one for unhandled types, are logged and added to that result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ReGenerateSanadAsync(string contextGuid, Guid asGuid, Document asType, EnSystem system, int sanadNo = 0, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo validationResult = null;
            try
            {
                switch (asType)
                {
                    case Document.ReceiptFactor:
                    case Document.PaymentFactor:
                    case Document.SellFactor:
                    case Document.PurchaseFactor:
                    case Document.SellBackFactor:
                    case Document.ReturnedPurchaseFactor:
                    case Document.PDCShPayment:
                        {
                            var order = await OrderBusiness.GetAsync(contextGuid, asGuid, asType).ConfigureAwait(false);
                            if (order != null)
                            {
                                validationResult = await order.CheckValidationAsync(system).ConfigureAwait(false);
                                // Because && binds tighter than ||, this reads as (an error keyed
                                // "SanadNo") or (SanadNo <= 0). With SanadNo 15 and only a "Date"
                                // error, 15 is kept. With an error keyed "SanadNo", or with
                                // SanadNo -1, the number becomes 0.
                                if (validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == "SanadNo") || order.SanadNo <= 0)
                                    order.SanadNo = 0;
                                // The save runs whether or not validation failed. Its return value
                                // is discarded.
                                await order.SaveAsync(system, true, true, false).ConfigureAwait(false);
                            }
                            break;
                        }
                    case Document.Resid:
                        {
                            var reception = await ReceptionBusiness.GetAsync(contextGuid, asGuid, system).ConfigureAwait(false);
                            validationResult = await reception.CheckValidationAsync(system).ConfigureAwait(false);
                            if (validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == "SanadNo") || reception.SanadNo <= 0)
                                reception.SanadNo = 0;
                            // The earlier stored state of the reception is loaded for
                            // EnSystem.Sanad before saving, and it receives the caller's token.
                            await reception.GetOldItemAsync(EnSystem.Sanad, token).ConfigureAwait(false);
                            await reception.SaveAsync(system, false, default(Priority), true).ConfigureAwait(false);
                            break;
                        }
                    case Document.Pardakht:
                        {
                            var pardakht = await PardakhtBusiness.GetAsync(contextGuid, asGuid).ConfigureAwait(false);
                            if (pardakht != null)
                            {
                                validationResult = await pardakht.CheckValidationAsync(system).ConfigureAwait(false);
                                if (validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == "SanadNo") || pardakht.SanadNo <= 0)
                                    pardakht.SanadNo = 0;

                                await pardakht.SaveAsync(system, false, default(Priority), CancellationToken.None, true).ConfigureAwait(false);
                            }
                            break;
                        }
                    case Document.EntezamiTolidDasti:
                    case Document.VorudRawTolid:
                    case Document.RashTolidDasti:
                        {
                            var tolid = await TolidBusiness.GetAsync(contextGuid, asGuid).ConfigureAwait(false);
                            validationResult = await tolid.CheckValidationAsync(system).ConfigureAwait(false);
                            if (validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == "SanadNo") || tolid.SanadNo <= 0)
                                tolid.SanadNo = 0;

                            // Balancing runs after the number check and before the save, so the
                            // saved production document carries the balanced values.
                            await tolid.BallanceAsync().ConfigureAwait(false);
                            await tolid.SaveAsync().ConfigureAwait(false);
                            break;
                        }
                    case Document.Anbardari:
                        {
                            var anbarGardani = await PrdAnbarGardaniBusiness.GetAsync(contextGuid, asGuid, tok: token).ConfigureAwait(false);
                            validationResult = await anbarGardani.CheckValidationAsync(system).ConfigureAwait(false);
                            if (validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == "SanadNo") || anbarGardani.SanadNo <= 0)
                                anbarGardani.SanadNo = 0;
                            // The named flags ask the save to create a new entry and a new entry
                            // number for the stock count.
                            await anbarGardani.SaveAsync(system, _CreateNewSanad: true, _createNewSanadNo: true).ConfigureAwait(false);
                            break;
                        }
                    case Document.ManualSanad:
                        {
                            // The lookup is by guid first. Only when that fails and a non-zero
                            // sanadNo was given is the entry looked up by number.
                            var sanad = await SanadBusiness.GetAsync(contextGuid, asGuid).ConfigureAwait(false);
                            if (sanad == null && sanadNo != 0)
                            {
                                sanad = await SanadBusiness.GetAsync(contextGuid, sanadNo).ConfigureAwait(false);
                            }
                            if (sanad == null)
                            {
                                if (validationResult == null)
                                    validationResult = new ReturnedSaveFuncInfo();
                                // The error names the type, the number and the guid that were
                                // tried, and it is returned at once without saving anything.
                                validationResult.AddError($"سند {PacketParser.Utilities.GetDisplay(asType)} با شماره {sanadNo}  و با کلید {asGuid} یافت نشد");
                                return validationResult;
                            }
                            validationResult = await sanad.CheckValidationAsync(system, tuples: new Tuple<Document, Guid>(asType, asGuid)).ConfigureAwait(false);
                            // Unlike the other cases, any validation error here clears the number,
                            // not only one keyed "SanadNo".
                            if (validationResult.HasError || sanad.SanadNo <= 0)
                                sanad.SanadNo = 0;
                            // The cover list is read from the entry before saving and passed back
                            // in as b, together with the same type and guid tuple used for
                            // validation.
                            var sanadCover = await sanad.GetSanadCoverListAsync(system).ConfigureAwait(false);
                            await sanad.SaveAsync(system, b: sanadCover, tuples: new Tuple<Document, Guid>(asType, asGuid)).ConfigureAwait(false);
                            break;
                        }
                    case Document.Cheque:
                        {
                            // The guid is tried as a reception cheque first and then as a payment
                            // cheque. Either one is re-saved with EnSystem.Sanad.
                            var r = await ReceptionCheckBusiness.GetAsync(contextGuid, asGuid).ConfigureAwait(false);
                            if (r != null)
                            {
                                await r.SaveAsync(EnSystem.Sanad).ConfigureAwait(false);
                            }
                            else
                            {
                                var ch = await PardakhtCheckShBusiness.GetAsync(contextGuid, asGuid).ConfigureAwait(false);
                                if (ch != null)
                                {
                                    await ch.SaveAsync(EnSystem.Sanad).ConfigureAwait(false);
                                }
                            }

                            // Cheque operations are then selected by the entry number, not by
                            // guid, and each is fixed in turn. validationResult ends up holding
                            // the result of the last FixAsync only.
                            var coll = await ChequeMOperationBusiness.GetAllAsync(contextGuid, new ChequeMOperationFilter() { SanadNO = sanadNo }).ConfigureAwait(false);
                            if (coll != null && coll.Any())
                            {
                                foreach (var item in coll)
                                {
                                    validationResult = await item.FixAsync(EnSystem.Sanad).ConfigureAwait(false);
                                }
                            }
                            break;
                        }

                    default:
                        // Unknown types throw into the catch below, which logs the exception and
                        // returns it to the caller inside a ReturnedSaveFuncInfo.
                        throw new NotImplementedException($"AsType({asType})");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception reaches the caller inside the result, whether or not validation
                // already produced one.
                if (validationResult == null)
                    validationResult = new ReturnedSaveFuncInfo();
                validationResult.AddReturnedValue(ex);
            }
            // validationResult is still null when, for example, a factor or payment was not found,
            // so an empty result is returned rather than null.
            return validationResult ?? new ReturnedSaveFuncInfo();
        }

        /// <summary>
        /// Completes the awaiting EditSanadAsync call when a form it opened closes. It relies on
        /// the form's Name being unchanged since it was registered, because that name is the
        /// dictionary key.
        /// </summary>
        private static void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Form frm = (Form)sender;
                // Detaching the handler keeps the static method from staying attached to the
                // closed form.
                frm.FormClosed -= Frm_FormClosed;

                // A name that is not in the dictionary leaves dic null, and the ?. call then does
                // nothing. TrySetResult does not throw if the source was already completed.
                _dic.TryGetValue(frm.Name, out var dic);
                dic?.TrySetResult(frm.DialogResult);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns null for a null source or one with no rows. Otherwise it builds a new header
        /// with a fresh guid, number 0, fixed status and source values and the current cashier.
        /// Each row becomes a detail line linked to that header. Unlike the methods above,
        /// exceptions are logged and then rethrown to the caller.
        /// </summary>
        public static async Task<SanadBusiness> MapperAsync(string contextGuid, Sanad source)
        {
            try
            {
                if (source == null) return null;
                if (source.List == null || source.List.Count <= 0) return null;

                var retVal = new SanadBusiness(contextGuid, 0)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = contextGuid,
                    DateM = source.DateM,
                    Description = source.Description,
                    Guid = Guid.NewGuid(),
                    IsTemp = false,
                    Modified = DateTime.Now,
                    SanadNo = 0,
                    SanadSt = SanadSt.DefaultFactor,
                    SanadType = SanadType.Obsolete,
                    Source = ENSource.Chap,
                    Status = true,
                    UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                };

                foreach (var item in source.List)
                {
                    // The ordinal comes from retVal.NextOrdinal() before the row is added, and the
                    // row's AsGuid and MasterGuid both point at the new header. The numeric
                    // account codes are stored as strings in the UI code fields.
                    var sd = new Sanad_DetBusiness(contextGuid, EnSystem.Sanad, retVal.Guid, Document.ManualSanad, retVal.NextOrdinal())
                    {
                        Guid = Guid.NewGuid(),
                        AsGuid = retVal.Guid,
                        AsType = Document.ManualSanad,
                        CodeMoeinForUi = item.CodeMoein.ToString(),
                        CodeTafsilForUi = item.CodeTafsil.ToString(),
                        ContextGuid = contextGuid,
                        Credit = item.Credit,
                        Debit = item.Debit,
                        RowDesc = item.Description,
                        MasterGuid = retVal.Guid,
                        Modified = DateTime.Now,
                        Status = true
                    };
                    // Rows are added through AddToListSanadAsync with EnSystem.Sanad, one at a
                    // time and in source order.
                    await retVal.AddToListSanadAsync(sd, EnSystem.Sanad).ConfigureAwait(false);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }
        }
    }
}
