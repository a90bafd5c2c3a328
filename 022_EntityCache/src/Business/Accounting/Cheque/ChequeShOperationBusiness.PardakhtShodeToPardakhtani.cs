/*
 * Builds and saves the accounting voucher (sanad) for three state changes of a personal cheque,
 * and records each change as a numbered cheque operation. Each static method follows the same
 * sequence. It opens a transaction unless the caller passes one, reads the cheque's last operation
 * to get the next ordinal, and fills defaults on the config. It then constructs a
 * ChequeShOperationBusiness with debit and credit accounts, saves it, forces the cheque view
 * status to the new state and writes the voucher number back onto the operation. All steps share
 * one transaction name, and an error stops the sequence early.
 */
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        /// <summary>
        /// Moves a cheque from the Pardakht_Shode state to Skip. Callers inside a wider transaction
        /// pass its name in tranName; with an empty name the method opens and settles its own. The
        /// result carries the saved voucher, and errors are gathered into it instead of being
        /// thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> PardakhtShodeToPardakhtaniAsync(string contextGuid, ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this call owns the transaction, so a fresh name is generated
            // here and the call must begin and finish that transaction itself.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                // Fallback old state for a cheque with no recorded operation; otherwise the
                // previous operation's NewState is used, so the chain of states stays continuous.
                var oldState = ENCheckSHStatus.Pardakht_Shode;
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));

                // Reached only if BeginTransactionAsync did not throw, so an exception there
                // leaves the flag false and the finally block does not settle a transaction that
                // never started.
                transactionHasBeenCreated = true;

                /* Get Last Operation */
                var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (lastOp != null)
                {
                    // Ordinals grow by one per cheque: a last operation with ordinal 3 gives 4,
                    // and a cheque's first operation gets 1.
                    ordinal = lastOp.Ordinal + 1;
                    oldState = lastOp.NewState;
                }

                /* Set Defaults */
                if (config.CashierGuid == null && config.System == EnSystem.Vosool)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                // Negative voucher numbers and every Goodwill voucher are reset to 0, so SanadNo
                // -5 becomes 0. The number actually stored on the operation is read from the saved
                // voucher at the end and written with SetSanadNoAsync.
                if (config.SanadNo < 0 || config.System == EnSystem.Goodwill)
                    config.SanadNo = 0;

                // This cheque record supplies the credit accounts, the bank detail account and the
                // text fields used in the description.
                var chChequeSh = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName: tranName);
                // Debit goes to CLSMoein4 with the cheque's bank detail account, and credit goes
                // to the cheque's own credit accounts.
                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.Skip,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Daemi,
                    Status = true,
                    CreditMoeinGuid = chChequeSh.CreditMoeinGuid,
                    CreditTafsilGuid = chChequeSh.CreditTafsilGuid,
                    DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein4,
                    DebitTafsilGuid = chChequeSh.BankTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };

                // Only when the config gives no description is a default one built from the cheque
                // number, bank name and due date.
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"تبدیل چک شخصی پرداخت شده به پرداختنی ({chChequeSh.Number}) {chChequeSh.BankName} سررسید {chChequeSh.DateSarresidSh}";
                // An empty credit moein is replaced by CLSMoein9, and the next line turns an empty
                // debit tafsil Guid into null, so neither side is saved as Guid.Empty.
                if (op.CreditMoeinGuid == Guid.Empty) op.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                if (op.DebitTafsilGuid != null && op.DebitTafsilGuid == Guid.Empty) op.DebitTafsilGuid = null;

                // Saves the operation under the same transaction; the value of the returned result
                // is the voucher handed back to the caller.
                var save = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(save);
                // Returning here skips the status update and numbering, but the finally block
                // still runs and passes HasError to TransactionDestiny.
                if (res.HasError) return res;
                var sanad = save.value;
                res.value = sanad;

                // Forces the cheque view status to the operation's NewState, so the view agrees
                // with the operation just saved.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository
                    .IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid,
                        ENCheckSHStatus.Skip, token: token, tranName: tranName));
                if (res.HasError) return res;

                /* Set Number For Sanad Operation*/
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                    .CacheRepository.ChequeShOperation
                    .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token: token, tranName: tranName), token: token, tranName: tranName));
            }
            catch (Exception e)
            {
                // The exception is logged and folded into the result, so callers see it through
                // HasError rather than as a thrown exception.
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
                // Only a transaction opened by this call is settled here, with res.HasError
                // telling TransactionDestiny whether errors occurred. A transaction supplied by
                // the caller is left for the caller to settle.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;
        }

        /// <summary>
        /// Runs the same sequence as PardakhtShodeToPardakhtaniAsync for a cheque starting from
        /// Bargasht_Zadan. Here the accounts depend on the cheque's Aval2re and IsEnteghali flags
        /// or, failing those, on its parent payment.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtiToPardakhtaniAsync(string contextGuid, ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                var oldState = ENCheckSHStatus.Bargasht_Zadan;
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));

                transactionHasBeenCreated = true;

                /* Get Last Operation */
                var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (lastOp != null)
                {
                    ordinal = lastOp.Ordinal + 1;
                    oldState = lastOp.NewState;
                }

                /* Set Defaults */
                if (config.CashierGuid == null && config.System == EnSystem.Vosool)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Goodwill)
                    config.SanadNo = 0;

                var chChequeSh = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName: tranName);
                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.Skip,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Daemi,
                    Status = true,
                    CreditMoeinGuid = chChequeSh.CreditMoeinGuid,
                    CreditTafsilGuid = chChequeSh.CreditTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"تبدیل چک شخصی برگشت شده به پرداختنی ({chChequeSh.Number}) {chChequeSh.BankName} سررسید {chChequeSh.DateSarresidSh}";

                // For an Aval2re cheque with IsEnteghali set, credit is the cheque's credit
                // accounts and debit is the A2re accounts; otherwise debit is the cheque's credit
                // accounts. The debit values set on the next two lines are overwritten in the
                // IsEnteghali branch.
                if (chChequeSh.Aval2re)
                {
                    op.DebitMoeinGuid = chChequeSh.CreditMoeinGuid;
                    op.DebitTafsilGuid = chChequeSh.CreditTafsilGuid;
                    if (chChequeSh.IsEnteghali)
                    {
                        op.CreditMoeinGuid = chChequeSh.CreditMoeinGuid;
                        op.CreditTafsilGuid = chChequeSh.CreditTafsilGuid;

                        op.DebitMoeinGuid = chChequeSh.A2re_MoeinGuid.Value;
                        op.DebitTafsilGuid = chChequeSh.A2re_TafsilGuid;
                    }
                    else
                    {
                        // In the non-transferred case the credit side moves to the DebitA2re
                        // account.
                        op.CreditMoeinGuid = chChequeSh.DebitA2reMoeinGuid;
                        op.CreditTafsilGuid = chChequeSh.DebitA2reTafsiGuid;
                    }
                }
                else
                {
                    // Without Aval2re, the debit side comes from the parent payment found by
                    // MasterGuid. If no payment is returned, the debit moein falls back to
                    // CLSMoein9 and the tafsil is null.
                    var pardakht = await PardakhtBusiness.GetAsync(contextGuid, chChequeSh.MasterGuid.Value, true, token: token, tranName: tranName);
                    op.DebitMoeinGuid = pardakht?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.DebitTafsilGuid = pardakht?.TafsilGuid;
                }

                // Uses the same empty-credit fallback to CLSMoein9 as the first method.
                if (op.CreditMoeinGuid == Guid.Empty) op.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                var save = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(save);
                if (res.HasError) return res;
                var sanad = save.value;
                res.value = sanad;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository
                    .IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid,
                        ENCheckSHStatus.Skip, token: token, tranName: tranName));
                if (res.HasError) return res;

                /* Set Number For Sanad Operation*/
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                    .CacheRepository.ChequeShOperation
                    .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token: token, tranName: tranName), token: token, tranName: tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;
        }

        /// <summary>
        /// Records a cheque moving from eghdameAzHesabeEntezami to OdatEntezami. It reads the
        /// accounts from the PardakhtChequeEntezami record with the debit and credit sides swapped.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatEntezamiAsync(string contextGuid,
        ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                // Source is read once here and checked only after numbering, where it decides
                // whether the cheque book entry is updated.
                var source = ClsCache.GetCache(contextGuid).Source;
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                            .AccDatabaseManager.BeginTransactionAsync(tranName));

                transactionHasBeenCreated = true;

                /* Get Last Operation */
                var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                // Only the ordinal is taken from the last operation; OldState in this method is
                // always eghdameAzHesabeEntezami, whatever the cheque's history.
                if (lastOp != null)
                    ordinal = lastOp.Ordinal + 1;

                /* Set Defaults */
                if (config.CashierGuid == null && config.System == EnSystem.Vosool)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Goodwill) config.SanadNo = 0;

                // Both records are loaded by the same cheque Guid. The Entezami record supplies
                // the accounts, and the personal cheque record supplies the description fields and
                // the bank detail account.
                var cheque = await PardakhtChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

                // A Guid supplied in the config is reused for the operation; otherwise a new one
                // is made. The Entezami record's debit becomes this voucher's credit and its
                // credit becomes this debit. When that record is missing, CLSMoein29995 and
                // CLSMoein_HesabEntezami_Ma are used with null tafsils.
                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.OdatEntezami,
                    OldState = ENCheckSHStatus.eghdameAzHesabeEntezami,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Daemi,
                    Status = true,
                    CreditMoeinGuid = cheque?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29995,
                    CreditTafsilGuid = cheque?.DebitTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,

                    DebitMoeinGuid = cheque?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma,
                    DebitTafsilGuid = cheque?.CreditTafsilGuid,
                };

                // Null-conditional access lets the default description be built when the cheque
                // record or its bank info is missing; the gaps become empty text in the
                // interpolation.
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"عودت چک انتظامی ({pardakhtCheque?.Number}) {pardakhtCheque?.BankInfo?.Name} سررسید {pardakhtCheque?.DateSarresidSh}";

                var save = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(save);
                if (res.HasError) return res;
                var sanad = save.value;
                res.value = sanad;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository
                        .IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid,
                            ENCheckSHStatus.OdatEntezami, token: token, tranName: tranName));
                if (res.HasError) return res;

                /* Set Number For Sanad Operation*/
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                    .CacheRepository.ChequeShOperation
                    .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token: token, tranName: tranName), token: token, tranName: tranName));
                // Unlike the other two methods, this one checks the result of SetSanadNoAsync,
                // because further work follows it.
                if (res.HasError) return res;

                // For any source other than Robot the method ends here, so only Robot clears the
                // issued flag on the matching cheque book entry.
                if (source != ENSource.Robot) return res;

                // The cheque book entry is looked up by cheque number and bank detail account. If
                // one is found, IsSaderShode is set to false and saved under the same transaction.
                var bookInfo = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque?.Number,
                    pardakhtCheque.BankTafsilGuid, token: token, tranName: tranName);
                if (bookInfo != null)
                {
                    bookInfo.IsSaderShode = false;
                    res.AddReturnedValue(await bookInfo.SaveAsync(token: token, tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            // Returns the voucher in value when saving succeeded, along with every message
            // gathered on the way.
            return res;
        }
    }
}
