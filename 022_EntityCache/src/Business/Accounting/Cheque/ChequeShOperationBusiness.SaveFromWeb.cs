/*
 * Business operations for one cheque-state operation record. They reach storage through the cache
 * that ClsCache.GetCache returns for a context GUID; instance methods use the object's own
 * ContextGuid and fields such as Guid, ChequeGuid, NewState, OldState and the debit and credit
 * account GUIDs. SaveFromWebAsync routes a state change to a transition routine chosen by the new
 * and old states, and GetSanadCoverListAsync turns the same fields into two voucher detail lines.
 * The static methods take the context GUID as a parameter: FixDataAsync scans every paid cheque
 * and repairs records linked to its last operation, and the rest read reports or refresh them.
 * Most methods log exceptions and add them to a ReturnedSaveFuncInfo instead of throwing, but
 * GetSanadCoverListAsync logs and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;

using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        /// <summary>
        /// Writes delivery data through the repository, inside a transaction of its own when the
        /// caller gives none. When tranName is supplied, the caller owns that transaction and this
        /// method neither begins nor ends it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token = default,
            short tryCount = 10, string tranName = "")
        {
            // An empty or null tranName means this call must open and close its own transaction.
            // The flag is kept because tranName is overwritten on the next line.
            var autoTran = string.IsNullOrEmpty(tranName);
            // A fresh GUID string gives the new transaction a name that the begin call, the
            // repository call and the closing call all share.
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // The repository receives the same tranName, so its writes join the transaction
                // opened above or the one the caller supplied.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation
                    .SetDeliveryAsync(del, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation is recorded as an error result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs even after an exception, so a transaction opened here is always handed to
                // TransactionDestiny. ret.HasError is passed so that the outcome follows whether
                // any step, including cancellation, recorded an error.
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Repair pass over all paid cheques, driven by each cheque's most recent operation. A
        /// cheque whose last operation is Ebtal is taken out of its parent payment. A cheque whose
        /// last operation is Bargashti has its credit accounts resynchronised from the cheque. One
        /// exception stops the whole pass, but results already added stay in the returned info.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system,
            CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // An empty PardakhtChequeFilter is passed so that every paid cheque is loaded;
                // with none, an empty success result is returned.
                var cheques = await PardakhtCheckShBusiness.GetAllAsync(contextGuid, new PardakhtChequeFilter(), token);
                if (cheques == null || !cheques.Any())
                    return res;

                // Distinct avoids processing a cheque twice if the list repeats a GUID. Each
                // cheque is then reloaded singly below.
                var chequeGuids = cheques.Select(q => q.Guid).Distinct();
                if (chequeGuids == null || !chequeGuids.Any())
                    return res;

                foreach (var chequeGuid in chequeGuids)
                {
                    var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, chequeGuid, token);

                    var lastOperation = await GetLastOperationAsync(contextGuid, chequeGuid, token: token);

                    if (lastOperation != null && lastOperation.NewState == ENCheckSHStatus.Ebtal) // 104
                    {
                        // The payment is loaded through the cheque's MasterGuid; a cheque with no
                        // master or a missing payment is skipped.
                        if (pardakhtCheque != null && pardakhtCheque.MasterGuid != null
                                                   && await PardakhtBusiness.GetAsync(contextGuid,
                                                                                          pardakhtCheque.MasterGuid.Value, true, token)
                                                                                      is PardakhtBusiness pardakht &&
                                                   pardakht != null)
                        {
                            // Example: a payment totalling 500 that holds one 500 cheque is
                            // removed whole. With a total of 800, only the cheque's detail line is
                            // removed and the payment saved. A zero total also removes the
                            // payment.
                            if (pardakht.Sum == 0 || pardakht.Sum == pardakhtCheque.Price)
                            {
                                res.AddReturnedValue(await pardakht.RemoveAsync(system, token: token));
                            }
                            else
                            {
                                pardakht.RemoveFromDetList(pardakhtCheque);
                                res.AddReturnedValue(await pardakht.SaveAsync(system, token: token));
                            }
                        }
                    }

                    // This check is independent of the Ebtal one, but an operation has a single
                    // NewState, so at most one of the two blocks runs per cheque.
                    if (lastOperation != null && lastOperation.NewState == ENCheckSHStatus.Bargashti) // 103
                    {
                        // Tracks whether any field differs, so the operation is saved only when
                        // something actually changed.
                        var hasChanged = false;
                        var chequeSh = await PardakhtCheckShBusiness.GetAsync(contextGuid, chequeGuid, token);
                        if (chequeSh != null)
                        {
                            // Only cheques flagged Aval2re carry A2re accounts to copy; others are
                            // left untouched.
                            if (chequeSh.Aval2re)
                            {
                                // The moein account is copied only when the cheque has one, so a
                                // null A2re_MoeinGuid never clears the operation's credit moein.
                                if (chequeSh.A2re_MoeinGuid is Guid &&
                                    chequeSh.A2re_MoeinGuid != lastOperation.CreditMoeinGuid)
                                {
                                    hasChanged = true;
                                    lastOperation.CreditMoeinGuid = chequeSh.A2re_MoeinGuid.Value;
                                }

                                // Unlike the moein check, this comparison is between nullable
                                // values, so a null A2re_TafsilGuid does clear a set credit
                                // tafsil.
                                if (chequeSh.A2re_TafsilGuid != lastOperation.CreditTafsilGuid)
                                {
                                    hasChanged = true;
                                    lastOperation.CreditTafsilGuid = chequeSh.A2re_TafsilGuid;
                                }

                                if (hasChanged)
                                {
                                    // The second argument true is passed to SaveAsync for this
                                    // save; its meaning lies in SaveAsync.
                                    res.AddReturnedValue(await lastOperation.SaveAsync(system, true, token));
                                }
                            }
                        }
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
        /// Passes the date straight to the repository and returns its task without awaiting, so
        /// exceptions reach the caller through the task unlogged.
        /// </summary>
        public static Task<List<ChequeShInstantModel>> GetChequeIntstantAsync(string contextGuid, DateTime dateM,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation
                .GetAllChequeShInstantAsync(dateM, token, tranName);

        /// <summary>
        /// Performs the bookkeeping for this operation's state change. A config is built from the
        /// instance fields and handed to the routine that fits NewState, and for some targets also
        /// OldState.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveFromWebAsync(EnSystem system, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // SanadNo starts at 0 in the config handed to each transition routine.
                var config = new ChequeShOperationConfig
                             {
                                 CashierGuid = CashierGuid,
                                 ChequeGuid = ChequeGuid,
                                 DateM = DateM,
                                 Guid = Guid,
                                 SanadNo = 0,
                                 System = system
                             };
                // A NewState or OldState pair not matched below adds nothing, so the result
                // carries no error and nothing is saved.
                switch (NewState)
                {
                    // الم پرداخت
                    case ENCheckSHStatus.Elam_Vosol:
                        // Reaching Elam_Vosol is handled only from PardakhtShode, Bargashti or
                        // Ebtal; any other old state falls through silently.
                        if (OldState == ENCheckSHStatus.PardakhtShode) // 102
                            res.AddReturnedValue(await PardakhtShodeToPardakhtaniAsync(ContextGuid, config, token));
                        else if (OldState == ENCheckSHStatus.Bargashti) // 103
                            res.AddReturnedValue(await BargashtiToPardakhtaniAsync(ContextGuid, config, token));
                        else if (OldState == ENCheckSHStatus.Ebtal) // 104
                            res.AddReturnedValue(await EbtalToPardakhtaniAsync(ContextGuid, config, token));
                        break;

                    // پرداخت شده
                    case ENCheckSHStatus.PardakhtShode:
                        res.AddReturnedValue(await ElamPardakhtAsync(ContextGuid, config, token));
                        break;

                    // برگشتي
                    case ENCheckSHStatus.Bargashti: // 103
                        res.AddReturnedValue(await BargashtZadanAsync(ContextGuid, config, token));
                        break;

                    // ابطال شده
                    case ENCheckSHStatus.Ebtal:
                        res.AddReturnedValue(await EbtalAsync(ContextGuid, config, token));
                        break;

                    // عودت انتظامي
                    case ENCheckSHStatus.OdatEntezami:
                        // These two states convert only into each other: OdatEntezami is processed
                        // only when coming from OdatVosoli, and the next case only the reverse.
                        if (OldState == ENCheckSHStatus.OdatVosoli)
                            res.AddReturnedValue(await OdatToPardakhtaniEntezamiAsync(ContextGuid, config, token));
                        break;

                    // عودت وصولي
                    case ENCheckSHStatus.OdatVosoli:
                        if (OldState == ENCheckSHStatus.OdatEntezami)
                            res.AddReturnedValue(await OdatEntezamiAsync(ContextGuid, config, token));
                        break;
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
        /// Builds the two voucher detail lines that cover this operation, or returns null for the
        /// Pardakht system. The cheque is reloaded so its price and number come from stored data.
        /// If it is not found, the resulting exception is logged and rethrown.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system,
            CancellationToken token, string tranName)
        {
            try
            {
                if (system == EnSystem.Pardakht)
                {
                    return null;
                }

                var sc = await PardakhtCheckShBusiness.GetAsync(ContextGuid, ChequeGuid, token, tranName);
                // The two lines mirror each other. For a cheque priced 1000, the first has Credit
                // 1000 and Debit 0 and the second Debit 1000 and Credit 0, so they balance. Both
                // carry the same debit and credit account GUIDs.
                return new List<ViewSanadDetailCoverBusiness>
                       {
                           new ViewSanadDetailCoverBusiness(ContextGuid)
                           {
                               // AsGuid and DetailGuid both point back to this operation, while
                               // each line gets its own new Guid. Serial is taken from the cheque
                               // number.
                               DebitMoeinGuid = DebitMoeinGuid,
                               DebitTafsilGuid = DebitTafsilGuid,
                               Date = DateM,
                               AsGuid = Guid,
                               AsType = DocumentDet.ChequeSh,
                               AsTypeDocument = Document.ChequeSh,
                               Debit = 0,
                               Credit = sc.Price,
                               CashierGuid = CashierGuid,
                               SanadNo = SanadNo,
                               SanadSt = SanadSt,
                               Id2 = 0,
                               CreditMoeinGuid = CreditMoeinGuid,
                               CreditTafsilGuid = CreditTafsilGuid,
                               SanadDesc = SanadDescription,
                               RDesc = "",
                               DateMoaser = DateM,
                               DetailGuid = Guid,
                               Guid = System.Guid.NewGuid(),
                               DecimalGuid = null,
                               DecimalPrice = 0,
                               DecimalQt = 0,
                               DepotGuid = null,
                               Modified = DateTime.Now,
                               Price = 0,
                               ProductGuid = null,
                               Qt = 0,
                               Qt2 = 0,
                               RBazaryab = 0,
                               RDiscount = 0,
                               Serial = sc.Number,
                               Status = true,

                               VahedGuid = null
                           },
                           new ViewSanadDetailCoverBusiness(ContextGuid)
                           {
                               DebitMoeinGuid = DebitMoeinGuid,
                               DebitTafsilGuid = DebitTafsilGuid,
                               Date = DateM,
                               AsGuid = Guid,
                               AsType = DocumentDet.ChequeSh,
                               AsTypeDocument = Document.ChequeSh,
                               Debit = sc.Price,
                               Credit = 0,
                               CashierGuid = CashierGuid,
                               SanadNo = SanadNo,
                               SanadSt = SanadSt,
                               Id2 = 0,
                               CreditMoeinGuid = CreditMoeinGuid,
                               CreditTafsilGuid = CreditTafsilGuid,
                               SanadDesc = SanadDescription,
                               RDesc = "",
                               DateMoaser = DateM,
                               DetailGuid = Guid,
                               Guid = System.Guid.NewGuid(),
                               DecimalGuid = null,
                               DecimalPrice = 0,
                               DecimalQt = 0,
                               DepotGuid = null,
                               Modified = DateTime.Now,
                               Price = 0,
                               ProductGuid = null,
                               Qt = 0,
                               Qt2 = 0,
                               RBazaryab = 0,
                               RDiscount = 0,
                               Serial = sc.Number,
                               Status = true,
                               VahedGuid = null
                           }
                       };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the repository's report task for one cheque directly, with no logging or error
        /// wrapping.
        /// </summary>
        public static Task<IEnumerable<ChequeShOperationReportBusiness>> GetAllReportAsync(string contextGuid,
            Guid chequeGuid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation
                    .GetAllReportAsync(chequeGuid, token, tranName);

        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Refreshes stored data for one cheque. It first reads the cheque summary and queries
        /// related records according to its Status. It then calls the paid-cheque report update,
        /// whose result becomes the returned value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAsync(string contextGuid, EnSystem system, Guid guidCheque,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The summary is read inside the caller's transaction when tranName is given.
                var chequeSum = await ClsCache.GetCache(contextGuid).CacheRepository.CheScanBarcode.GetChequeForMoveAsync(
                    guidCheque,
                    tranName,
                    token);
                // Status is tested two ways. The first test needs an exact value of 8 (1 << 3).
                // The second is a bit test for 2 or 1024. So 8 takes the first branch, 1026 the
                // second, and 9 neither.
                if (chequeSum != null)
                {
                    foreach (var deposit in await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetDepositsAsync(
                        chequeSum.Code, token: token, tranName: tranName, dateChange: chequeSum.DateChange))
                    {
                    }
                    // بایگانی شده
                    if (chequeSum.Status == (1 << 3))
                    {
                        // vosooli
                        foreach (var vosooliCheque in
                            await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetVosooliesAsync(chequeSum.Code, token: token, tranName: tranName))
                        {
                        }

                        // برگشتی
                        foreach (var bargashtiCheque in
                            await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetBargashtiesAsync(chequeSum.Code, token: token, tranName: tranName))
                        {
                        }
                    }
                    else if ((chequeSum.Status & (2 | 1024)) > 0)
                    {
                        // پرداختني از دست رفته
                        // برگشت خورده بدهكار
                        foreach (var pardakhtCheque in
                            await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetPardakhtiByStatusAsync(chequeSum.Code,
                                ENCheckSHStatus.PardakhtAzDastRafteh | ENCheckSHStatus.OdatBedehkar,
                                token: token,
                                tranName: tranName))
                        {
                        }
                    }
                }

                // Runs whether or not a summary was found, so the report update happens even for
                // an unknown cheque.
                var r = await PardakhtCheckShReportBusiness.UpdateAsync(contextGuid, guidCheque, tranName, token);
                res.AddReturnedValue(r);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // An exception from any query above skips the report update and is returned as an
                // error result.
                res.AddReturnedValue(e);
            }

            return res;
        }
    }
}
