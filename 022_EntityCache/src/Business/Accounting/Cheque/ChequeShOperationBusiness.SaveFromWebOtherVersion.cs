/*
 * Moves cheque operations between states and keeps related accounting records in line with them,
 * gathering every outcome into a ReturnedSaveFuncInfo instead of throwing. SaveFromWebAsync picks
 * a transition helper from the instance's NewState and OldState. UpdateAsync picks one from the
 * cheque book's FinishShop and the cheque's last recorded status. FixDataAsync walks the cheques
 * and, by each one's last operation state, either removes or trims the parent Pardakht record or
 * copies the cheque's A2re accounts onto that operation. GetSanadCoverListAsync turns one
 * operation into a pair of mirrored voucher detail rows. A transaction name is passed to every
 * call of a sequence so the calls join one transaction, and a process-wide semaphore serializes
 * one branch of UpdateAsync.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Cheque;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        /// <summary>
        /// Static with a count of one, so one holder at a time is allowed across every instance and
        /// every contextGuid in the process. In this file it is taken only in the
        /// Pardakht_Shode_Bargashti branch of UpdateAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new(1, 1);

        /// <summary>
        /// Hands a delivery to the context's ChequeShOperation repository, passing token and
        /// tryCount through unchanged. With a non-empty tranName it joins the caller's transaction
        /// and leaves that transaction's end to the caller. With an empty one it opens and closes
        /// its own.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del,
            CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // An empty or null tranName means this method owns the transaction. It names the
            // transaction with a fresh Guid string so the name cannot clash with another caller's,
            // begins it, and decides its end in the finally block.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The begin result goes into ret like any other step, so a failure to begin counts
                // toward the HasError flag used when the transaction is closed.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Gets the same tranName as the transaction begun above, or the caller's, so the
                // repository work is tied to that transaction.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation.SetDeliveryAsync(del, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in ret like other exceptions, but it is kept out of the
                // error log.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // Logged with an empty message template. The exception itself carries the detail,
                // and it is also recorded in ret for the caller.
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after the try block and after either catch. It passes ret.HasError to
                // ClsCache.TransactionDestiny, so every failure recorded above feeds the decision
                // on how the owned transaction ends. A caller-supplied transaction is never closed
                // here.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Reconciles stored data for every Pardakht cheque by looking at the state of its last
        /// operation. When that state is Ebtal, the cheque's parent Pardakht is removed or has this
        /// cheque dropped from its list. When it is Bargasht_Zadan and the cheque is Aval2re, the
        /// operation's credit accounts are copied from the cheque. The try/catch sits outside the
        /// loop, so the first exception ends processing of the cheques that remain, while results
        /// from earlier cheques stay in res.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default
            )
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Cancellation is checked here only once. After this point it depends on the token
                // passed to each awaited call.
                token.ThrowIfCancellationRequested();
                // Uses a newly constructed PardakhtChequeFilter with none of its properties set.
                var cheques = await PardakhtCheckShBusiness.GetAllAsync(contextGuid, new PardakhtChequeFilter(), token);
                // Nothing to reconcile: an empty res is returned, and it carries no error.
                if (cheques == null || !cheques.Any())
                    return res;
                // Distinct makes a Guid that appears on more than one returned row get processed
                // only once.
                var chequesGuids = cheques.Select(q => q.Guid).Distinct();
                if (chequesGuids == null || !chequesGuids.Any())
                    return res;
                foreach (var chequeGuid in chequesGuids)
                {
                    // Each cheque is read again by its Guid so the full record, including
                    // MasterGuid and Price, is available.
                    var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, chequeGuid, token);
                    var lastOperation = await GetLastOperationAsync(contextGuid, chequeGuid, null, token);
                    // A cheque with no operations recorded is left untouched.
                    if (lastOperation != null)
                    {
                        if (lastOperation.NewState == ENCheckSHStatus.Ebtal)
                        {
                            // Without a MasterGuid there is no parent Pardakht to look up, so the
                            // cheque is skipped.
                            if (pardakhtCheque != null && pardakhtCheque.MasterGuid != null)
                            {
                                var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid!.Value, true, token);
                                if (pardakht != null)
                                {
                                    // If Sum is 0, or equals this cheque's Price (both 5,000,000,
                                    // say), the whole Pardakht is removed. If Sum is 8,000,000 and
                                    // Price is 5,000,000, only this cheque's line is dropped and
                                    // the Pardakht is saved with the line gone.
                                    if (pardakht.Sum == 0 || pardakht.Sum == pardakhtCheque.Price)
                                    {
                                        res.AddReturnedValue(await pardakht.RemoveAsync(system, token: token));
                                    }
                                    else
                                    {
                                        // RemoveFromDetList changes the loaded object. Nothing is
                                        // written until the SaveAsync that follows.
                                        pardakht.RemoveFromDetList(pardakhtCheque);
                                        res.AddReturnedValue(await pardakht.SaveAsync(system, token: token));
                                    }
                                }
                            }
                        }
                        else if (lastOperation.NewState == ENCheckSHStatus.Bargasht_Zadan)
                        {
                            // Collects changes to both credit fields so the operation is saved at
                            // most once.
                            var hasChanged = false;
                            var cheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, chequeGuid, token);
                            // Only cheques with Aval2re set have A2re accounts to copy. Any others
                            // are left as they are.
                            if (cheque != null && cheque.Aval2re)
                            {
                                // MoeinGuid is copied only when the cheque has one. A null
                                // A2re_MoeinGuid leaves the operation's CreditMoeinGuid unchanged.
                                if (cheque.A2re_MoeinGuid != null && cheque.A2re_MoeinGuid != lastOperation.CreditMoeinGuid)
                                {
                                    hasChanged = true;
                                    lastOperation.CreditMoeinGuid = cheque.A2re_MoeinGuid!.Value;
                                }
                                // TafsilGuid is compared directly, including null. A cheque whose
                                // A2re_TafsilGuid is null clears a set CreditTafsilGuid on the
                                // operation, while both being null counts as no change.
                                if (cheque.A2re_TafsilGuid != lastOperation.CreditTafsilGuid)
                                {
                                    hasChanged = true;
                                    lastOperation.CreditTafsilGuid = cheque.A2re_TafsilGuid;
                                }
                                if (hasChanged)
                                {
                                    // Saved only when a field actually changed, so reruns over
                                    // already-matching data write nothing.
                                    res.AddReturnedValue(await lastOperation.SaveAsync(system, false, token));
                                }

                            }
                        }
                    }

                }
            }
            catch (Exception exp)
            {
                // Any exception ends the loop. Results already added to res for earlier cheques
                // are kept next to the recorded exception.
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        /// <summary>
        /// Passes straight through to the repository with dateM, token and tranName unchanged. No
        /// error wrapping is done here, so a failure reaches the caller as a faulted task.
        /// </summary>
        public static Task<List<ChequeShInstantModel>> GetChequeIntstantAsync(string contextGuid, DateTime dateM, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetAllChequeShInstantAsync(dateM, token, tranName);
        }

        /// <summary>
        /// Applies this operation's NewState, coming from OldState, by calling the matching
        /// transition helper once. It uses the instance's CashierGuid, ChequeGuid, DateM and Guid.
        /// No tranName is passed, so each helper runs with its own default. Any state pair not
        /// handled below leaves res empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveFromWebAsync(EnSystem system, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Built once and handed to whichever helper the switch selects. SanadNo is fixed
                // at 0 here rather than taken from the instance, and the instance Guid is passed
                // so the helper works with this operation's id.
                var config = new ChequeShOperationConfig
                {
                    CashierGuid = CashierGuid,
                    ChequeGuid = ChequeGuid,
                    DateM = DateM,
                    Guid = Guid,
                    SanadNo = 0,
                    System = system,
                };
                // The outer switch chooses on the target state. Some targets also check OldState,
                // and a target state whose required OldState does not match does nothing.
                switch (NewState)
                {
                    // Skip means no transition, so no helper is called.
                    case ENCheckSHStatus.Skip:
                        break;
                    // The helper depends on where the cheque came from: Elam_Vosol goes to
                    // PardakhtShodeToPardakhtaniAsync, Bargasht_Zadan to
                    // BargashtiToPardakhtaniAsync, and Ebtal to EbtalToPardakhtaniAsync. Since
                    // OldState holds one value, at most one of the three runs, and any other
                    // OldState runs none.
                    case ENCheckSHStatus.Pardakht_Shode:
                        if (OldState == ENCheckSHStatus.Elam_Vosol)
                        {
                            res.AddReturnedValue(await PardakhtShodeToPardakhtaniAsync(ContextGuid, config, token));
                        }
                        else if (OldState == ENCheckSHStatus.Bargasht_Zadan)
                        {
                            res.AddReturnedValue(await BargashtiToPardakhtaniAsync(ContextGuid, config, token));
                        }
                        if (OldState == ENCheckSHStatus.Ebtal)
                        {
                            res.AddReturnedValue(await EbtalToPardakhtaniAsync(ContextGuid, config, token));
                        }
                        break;
                    // Elam_Vosol, Bargasht_Zadan and Ebtal call their helpers whatever OldState
                    // is.
                    case ENCheckSHStatus.Elam_Vosol:
                        res.AddReturnedValue(await ElamPardakhtAsync(ContextGuid, config, token));
                        break;
                    case ENCheckSHStatus.Bargasht_Zadan:
                        res.AddReturnedValue(await BargashtZadanAsync(ContextGuid, config, token));
                        break;
                    case ENCheckSHStatus.Ebtal:
                        res.AddReturnedValue(await EbtalAsync(ContextGuid, config, token));
                        break;
                    // Handled only when the cheque comes from Pardakht_Shode_Bargashti. The call
                    // then goes to OdatToPardakhtaniEntezamiAsync.
                    case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                        if (OldState == ENCheckSHStatus.Pardakht_Shode_Bargashti)
                        {
                            res.AddReturnedValue(await OdatToPardakhtaniEntezamiAsync(ContextGuid, config, token));
                        }
                        break;
                    // Handled only when the cheque comes from Odat_Be_Pardakhtani_Entezami. The
                    // call then goes to OdatEntezamiAsync.
                    case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                        if (OldState == ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami)
                        {
                            res.AddReturnedValue(await OdatEntezamiAsync(ContextGuid, config, token));
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                // Exceptions from the helpers are logged and recorded rather than rethrown, so
                // callers must check res for the outcome.
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        /// <summary>
        /// Builds the two voucher detail rows for this operation: one credits and one debits the
        /// cheque's Price. Both rows carry the same Debit and Credit account Guids, so they balance
        /// each other. For the Web system it returns null instead of a list. Unlike the other
        /// methods here, it logs and then rethrows exceptions.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token,
            string tranName)
        {
            try
            {
                // Callers must handle null here. It means no rows are built for the Web system,
                // which differs from an empty list.
                if (system == EnSystem.Web)
                    return null;
                // The cheque is read with the caller's tranName so rows built inside a transaction
                // see that transaction's data. Price and Number are taken from it.
                var pardakhtCheck = await PardakhtCheckShBusiness.GetAsync(ContextGuid!, ChequeGuid, token, tranName);
                // Example: for Price 2,000,000, the first row has Debit 0 and Credit 2,000,000 and
                // the second has Debit 2,000,000 and Credit 0. The totals are equal.
                var res = new List<ViewSanadDetailCoverBusiness>
                {
                    new(ContextGuid!)
                    {
                        // AsGuid and DetailGuid both point back to this operation's Guid, while
                        // each row gets its own new Guid. Serial is the cheque Number and Modified
                        // is the local time when the row is built.
                        DebitMoeinGuid = DebitMoeinGuid,
                        DebitTafsilGuid = DebitTafsilGuid,
                        Date = DateM,
                        AsGuid = Guid,
                        AsType = DocumentDet.ChequeSabt,
                        AsTypeDocument = Document.ChequeSabt,
                        Debit = 0,
                        Credit = pardakhtCheck.Price,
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
                        Serial = pardakhtCheck.Number,
                        Status = true,
                        VahedGuid = null,
                    },
                    new(ContextGuid!)
                    {
                        DebitMoeinGuid = DebitMoeinGuid,
                        DebitTafsilGuid = DebitTafsilGuid,
                        Date = DateM,
                        AsGuid = Guid,
                        AsType = DocumentDet.ChequeSabt,
                        AsTypeDocument = Document.ChequeSabt,
                        Debit = pardakhtCheck.Price,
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
                        Serial = pardakhtCheck.Number,
                        Status = true,
                        VahedGuid = null,
                    },
                };
                // The two rows differ only in their Debit and Credit amounts and in their Guid.
                return res;
            }
            catch (Exception exp)
            {
                // Rethrows after logging, so unlike the neighbouring methods a failure reaches the
                // caller as an exception.
                Serilog.Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Passes straight through to the repository for the cheque's report rows. It adds no
        /// filtering or error handling of its own.
        /// </summary>
        public static Task<IEnumerable<ChequeShOperationReportBusiness>> GetAllReportAsync(string contextGuid, Guid chequeGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetAllReportAsync(chequeGuid, token, tranName);
        }

        /// <summary>
        /// Brings a cheque's operations in line with its cheque book entry. The outer switch
        /// chooses on the book's FinishShop and the inner switch on the cheque's last recorded
        /// status, and together they pick a transition helper. Each helper gets a new config
        /// holding the context's CashierGuid, chequeBook.SerialGuid and the current time. Only the
        /// Pardakht_Shode_Bargashti branch takes the semaphore and may open its own transaction.
        /// Every other branch passes tranName on as received.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAsync(string contextGuid, EnSystem system, Guid guidCheque, CancellationToken token = default,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A cheque that belongs to no cheque book returns an empty res with no error.
                var chequeBook = await ChequeBookBusiness.GetChequeBookByChequeGuidAsync(contextGuid, guidCheque, token, tranName);
                if (chequeBook != null)
                {
                    // Read once before the switch. Helpers called later do not refresh lastStatus.
                    var lastStatus = await GetLastStatusAsync(contextGuid, guidCheque, null, token, tranName);
                    // In each nested switch, a lastStatus equal to the outer FinishShop falls to
                    // default and does nothing.
                    switch (chequeBook.FinishShop)
                    {
                        // FinishShop Skip runs the helper for the last status: Elam_Vosol goes to
                        // ElamPardakhtAsync, Pardakht_Shode_Bargashti to
                        // BargashtiToPardakhtaniAsync, Bargasht_Zadan to BargashtZadanAsync, Ebtal
                        // to EbtalAsync, Pardakht_Shode to PardakhtShodeToPardakhtaniAsync, and
                        // Odat_Be_Pardakhtani_Entezami to OdatEntezamiAsync.
                        case ENCheckSHStatus.Skip:
                            switch (lastStatus)
                            {
                                case ENCheckSHStatus.Elam_Vosol:
                                    // Same fields as the inline configs below. DateM is now rather
                                    // than the cheque's date, and unlike SaveFromWebAsync no
                                    // operation Guid or SanadNo is set.
                                    var config = new ChequeShOperationConfig()
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    };
                                    var elamPardakhtRet = await ElamPardakhtAsync(contextGuid, config, token, tranName);
                                    res.AddReturnedValue(elamPardakhtRet);
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                                    var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                        new ChequeShOperationConfig()
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                    res.AddReturnedValue(pardakhtBargashtiRet);
                                    break;
                                case ENCheckSHStatus.Bargasht_Zadan:
                                    var bargashtZadanRet = await BargashtZadanAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(bargashtZadanRet);
                                    break;
                                case ENCheckSHStatus.Ebtal:
                                    var ebtalRet = await EbtalAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(ebtalRet);
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode:
                                    var pardakhtRet = await PardakhtShodeToPardakhtaniAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(pardakhtRet);
                                    break;
                                case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                                    var odatRet = await OdatEntezamiAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(odatRet);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // FinishShop Elam_Vosol handles the last statuses like the Skip branch
                        // does, except that a last status of Skip leads to RemoveAsync and
                        // Elam_Vosol itself is not handled.
                        case ENCheckSHStatus.Elam_Vosol:
                            switch (lastStatus)
                            {
                                case ENCheckSHStatus.Skip:
                                    // system is passed both as an argument and inside the config.
                                    var skipRet = await RemoveAsync(contextGuid, system, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(skipRet);
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                                    var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                        new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                    res.AddReturnedValue(pardakhtBargashtiRet);
                                    break;
                                case ENCheckSHStatus.Bargasht_Zadan:
                                    var bargashtZadanRet = await BargashtZadanAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(bargashtZadanRet);
                                    break;
                                case ENCheckSHStatus.Ebtal:
                                    var ebtalRet = await EbtalAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(ebtalRet);
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode:
                                    var pardakhtRet = await PardakhtShodeToPardakhtaniAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(pardakhtRet);
                                    break;
                                case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                                    var odatRet = await OdatEntezamiAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(odatRet);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // FinishShop Pardakht_Shode acts on a last status of Elam_Vosol only when
                        // the cheque book's own ChequeShState is also Elam_Vosol. Every other
                        // handled status is acted on without that check.
                        case ENCheckSHStatus.Pardakht_Shode:
                            switch (lastStatus)
                            {
                                case ENCheckSHStatus.Elam_Vosol:
                                    // Example: FinishShop Pardakht_Shode, lastStatus Elam_Vosol
                                    // and ChequeShState Pardakht_Shode means nothing is called.
                                    // With ChequeShState Elam_Vosol, ElamPardakhtAsync runs.
                                    if (chequeBook.ChequeShState == ENCheckSHStatus.Elam_Vosol)
                                    {
                                        var elamPardakhtRet = await ElamPardakhtAsync(contextGuid, new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                        res.AddReturnedValue(elamPardakhtRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                                    {
                                        var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                            new ChequeShOperationConfig
                                            {
                                                System = system,
                                                CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                                ChequeGuid = chequeBook.SerialGuid,
                                                DateM = DateTime.Now,
                                            }, token, tranName);
                                        res.AddReturnedValue(pardakhtBargashtiRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Bargasht_Zadan:
                                    var bargashtZadanRet = await BargashtZadanAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(bargashtZadanRet);
                                    break;
                                case ENCheckSHStatus.Ebtal:
                                    var ebtalRet = await EbtalAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(ebtalRet);
                                    break;
                                case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                                    var odatRet = await OdatEntezamiAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(odatRet);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // The one branch that is serialized and may own a transaction. It can
                        // reverse a Pardakht_Shode last status, then looks up the latest
                        // Pardakht_Shode operation and runs
                        // PardakhtShodeBargashtiToPardakhtaniAsync on it.
                        case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                            var autoTran = string.IsNullOrEmpty(tranName);
                            if (autoTran) tranName = System.Guid.NewGuid().ToString();
                            // The wait sits outside the try, so a wait cancelled through token
                            // throws to the outer catch without reaching the Release in finally,
                            // which would otherwise free a slot this call never held.
                            await _databaseSemaphore.WaitAsync(token);
                            try
                            {
                                // Every call below in this branch gets the same tranName, so their
                                // writes join the transaction begun here, or the caller's one when
                                // a tranName was passed in.
                                if (autoTran)
                                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                                // This step runs only when the last status is Pardakht_Shode. The
                                // cache step below runs whatever the last status is.
                                if (lastStatus == ENCheckSHStatus.Pardakht_Shode)
                                {
                                    var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                        new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                    res.AddReturnedValue(pardakhtBargashtiRet);
                                }
                                // The cache step runs only when the cache dictionary exists, has
                                // an entry for this contextGuid, and that entry is not empty. When
                                // any of these fails the step is skipped, with no database
                                // fallback.
                                if (ClsCacheData.Cols.ChequeShOperation != null &&
                                    ClsCacheData.Cols.ChequeShOperation.TryGetValue(contextGuid!, out var dictChequeShOperation) &&
                                    dictChequeShOperation.Count > 0)
                                {
                                    // Picks the latest Pardakht_Shode operation for this cheque:
                                    // newest DateM first, then highest SanadNo. Two operations on
                                    // the same DateM with SanadNo 12 and 15 yield the one with 15.
                                    var temp1 = dictChequeShOperation.Values.Where(q => q.ChequeGuid == guidCheque && q.NewState == ENCheckSHStatus.Pardakht_Shode)
                                        .OrderByDescending(b => b.DateM).ThenByDescending(b => b.SanadNo).FirstOrDefault();
                                    if (temp1 == null)
                                    {
                                        // Reached only when the cache has entries but none match.
                                        // The query uses the same state and the same ordering.
                                        temp1 = (await GetAllAsync(contextGuid, new ChequeShOperationFilter
                                        {
                                            NewState = ENCheckSHStatus.Pardakht_Shode,
                                            ChequeGuid = chequeBook.SerialGuid,
                                        }, null, token, tranName))
                                            .OrderByDescending(b => b.DateM).ThenByDescending(b => b.SanadNo).FirstOrDefault();
                                    }
                                    // With no Pardakht_Shode operation for this cheque, nothing
                                    // more is done in this branch.
                                    if (temp1 != null)
                                    {
                                        var pardakhtShode = await PardakhtShodeBargashtiToPardakhtaniAsync(contextGuid, new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                        res.AddReturnedValue(pardakhtShode);
                                        // The cached operation is removed only after the helper
                                        // reports Succeed. A null result or any other state leaves
                                        // it in the cache.
                                        if (pardakhtShode != null && pardakhtShode.State == ReturnedState.Succeed)
                                        {
                                            res.AddReturnedValue(temp1.RemoveFromCache());
                                        }
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                // Recorded before the finally runs, so res.HasError already
                                // reflects this failure when the owned transaction is closed.
                                Serilog.Log.Error(exp, "");
                                res.AddReturnedValue(exp);
                            }
                            finally
                            {
                                // The nested try/finally releases the semaphore even if
                                // TransactionDestiny throws. Without it, one throw would leave the
                                // slot held and block every later call of this branch in the
                                // process.
                                try
                                {
                                    if (autoTran)
                                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
                                }
                                finally
                                {
                                    _databaseSemaphore.Release();
                                }
                            }
                            break;
                        // FinishShop Bargasht_Zadan: a last status of Elam_Vosol needs a matching
                        // ChequeShState as in the Pardakht_Shode branch, Pardakht_Shode leads to
                        // PardakhtShodeToPardakhtaniAsync, and the remaining statuses follow the
                        // Skip mapping.
                        case ENCheckSHStatus.Bargasht_Zadan:
                            switch (lastStatus)
                            {
                                case ENCheckSHStatus.Elam_Vosol:
                                    if (chequeBook.ChequeShState == ENCheckSHStatus.Elam_Vosol)
                                    {
                                        var elamPardakhtRet = await ElamPardakhtAsync(contextGuid, new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                        res.AddReturnedValue(elamPardakhtRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                                    {
                                        var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                            new ChequeShOperationConfig
                                            {
                                                System = system,
                                                CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                                ChequeGuid = chequeBook.SerialGuid,
                                                DateM = DateTime.Now,
                                            }, token, tranName);
                                        res.AddReturnedValue(pardakhtBargashtiRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode:
                                    var pardakhtRet = await PardakhtShodeToPardakhtaniAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(pardakhtRet);
                                    break;
                                case ENCheckSHStatus.Ebtal:
                                    var ebtalRet = await EbtalAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(ebtalRet);
                                    break;
                                case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                                    var odatRet = await OdatEntezamiAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(odatRet);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // FinishShop Ebtal uses the same mapping as the Bargasht_Zadan branch.
                        // Here Bargasht_Zadan is handled as a last status and Ebtal itself is not.
                        case ENCheckSHStatus.Ebtal:
                            switch (lastStatus)
                            {
                                case ENCheckSHStatus.Elam_Vosol:
                                    if (chequeBook.ChequeShState == ENCheckSHStatus.Elam_Vosol)
                                    {
                                        var elamPardakhtRet = await ElamPardakhtAsync(contextGuid, new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                        res.AddReturnedValue(elamPardakhtRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                                    {
                                        var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                            new ChequeShOperationConfig
                                            {
                                                System = system,
                                                CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                                ChequeGuid = chequeBook.SerialGuid,
                                                DateM = DateTime.Now,
                                            }, token, tranName);
                                        res.AddReturnedValue(pardakhtBargashtiRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode:
                                    var pardakhtRet = await PardakhtShodeToPardakhtaniAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(pardakhtRet);
                                    break;
                                case ENCheckSHStatus.Bargasht_Zadan:
                                    var bargashtZadanRet = await BargashtZadanAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(bargashtZadanRet);
                                    break;
                                case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                                    var odatRet = await OdatEntezamiAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(odatRet);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // FinishShop Odat_Be_Pardakhtani_Entezami: a last status of Pardakht_Shode
                        // leads to OdatToPardakhtaniEntezamiAsync, which is the only place
                        // UpdateAsync calls that helper. Elam_Vosol again needs a matching
                        // ChequeShState.
                        case ENCheckSHStatus.Odat_Be_Pardakhtani_Entezami:
                            switch (lastStatus)
                            {
                                case ENCheckSHStatus.Pardakht_Shode:
                                    var odatPardakhtRet = await OdatToPardakhtaniEntezamiAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(odatPardakhtRet);
                                    break;
                                case ENCheckSHStatus.Elam_Vosol:
                                    if (chequeBook.ChequeShState == ENCheckSHStatus.Elam_Vosol)
                                    {
                                        var elamPardakhtRet = await ElamPardakhtAsync(contextGuid, new ChequeShOperationConfig
                                        {
                                            System = system,
                                            CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                            ChequeGuid = chequeBook.SerialGuid,
                                            DateM = DateTime.Now,
                                        }, token, tranName);
                                        res.AddReturnedValue(elamPardakhtRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Pardakht_Shode_Bargashti:
                                    {
                                        var pardakhtBargashtiRet = await BargashtiToPardakhtaniAsync(contextGuid,
                                            new ChequeShOperationConfig
                                            {
                                                System = system,
                                                CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                                ChequeGuid = chequeBook.SerialGuid,
                                                DateM = DateTime.Now,
                                            }, token, tranName);
                                        res.AddReturnedValue(pardakhtBargashtiRet);
                                    }
                                    break;
                                case ENCheckSHStatus.Bargasht_Zadan:
                                    var bargashtZadanRet = await BargashtZadanAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(bargashtZadanRet);
                                    break;
                                case ENCheckSHStatus.Ebtal:
                                    var ebtalRet = await EbtalAsync(contextGuid, new ChequeShOperationConfig
                                    {
                                        System = system,
                                        CashierGuid = ClsCache.GetCache(contextGuid).AccDatabaseManager.CashierGuid,
                                        ChequeGuid = chequeBook.SerialGuid,
                                        DateM = DateTime.Now,
                                    }, token, tranName);
                                    res.AddReturnedValue(ebtalRet);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // Any other FinishShop value leaves the cheque's operations unchanged and
                        // returns an empty res.
                        default:
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                // Catches what escapes any branch, including a cancelled semaphore wait, and
                // records it in res rather than throwing.
                Serilog.Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }
    }
}
