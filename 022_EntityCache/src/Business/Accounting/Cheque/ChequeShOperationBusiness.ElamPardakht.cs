/*
 * Records a state change on a cheque together with the accounting voucher (sanad) for it, in three
 * variants: ElamPardakhtAsync, BargashtZadanAsync and EbtalAsync. Each one first reads the
 * cheque's last operation to chain the ordinal and old state, and fills defaults into the config.
 * It then loads the cheque through PardakhtCheckShBusiness and builds a ChequeShOperationBusiness
 * with its debit and credit accounts. Saving that operation yields a SanadBusiness, after which
 * the cached cheque status is forced and the voucher number is written back onto the operation.
 * Every step runs under one transaction named tranName, and errors are collected in the returned
 * result instead of being thrown.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using PacketParser.BusinessLayer.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        #region ActionSomething
        /// <summary>
        /// Credits the cheque's BankTafsilGuid under CLSMoein4 and debits the cheque's own credit
        /// account, setting the new state to PardakhtShode. If the cheque is not found, it returns
        /// a result with no value and no error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> ElamPardakhtAsync(string contextGuid, ChequeShOperationConfig config,
                CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this call owns the transaction and names it with a fresh
            // Guid. A non-empty name joins the caller's transaction and leaves finishing it to the
            // caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            // Guards the finally block so that TransactionDestiny runs only after execution has
            // reached the begin step. An exception thrown before that point skips it.
            bool transactionHasBeenCreated = false;

            try
            {
                int ordinal = 1;
                ENCheckSHStatus oldState = ENCheckSHStatus.Skip;
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // This is set even when the caller owns the transaction, but the finally block
                // also checks autoTran, so a joined transaction is never finished here.
                transactionHasBeenCreated = true;

                // The newest earlier operation drives the chaining. For example, a last Ordinal of
                // 3 with NewState X gives this operation Ordinal 4 and OldState X. With no
                // history, the defaults of Ordinal 1 and OldState Skip remain.
                ChequeShOperationBusiness last = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

                if (last != null)
                {
                    ordinal = last.Ordinal + 1;
                    oldState = last.NewState;
                }

                // Only the Cashier system gets a fallback cashier. The initializer below reads
                // config.CashierGuid.Value, so a cashier must be present by then.
                if (config.CashierGuid == null && config.System == EnSystem.Cashier)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                // Normalizes the voucher number: a negative value such as -5, or any request from
                // the Accounting system, becomes 0.
                if (config.SanadNo < 0 || config.System == EnSystem.Accounting)
                    config.SanadNo = 0;

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                // A missing cheque ends the call without an error, so an owned transaction is
                // finished with HasError false.
                if (pardakhtCheque is null)
                    return res;

                // Ordinal is narrowed to short here. Guid takes config.Guid when one is supplied,
                // otherwise a new one; the same value keys the voucher-number update at the end.
                ChequeShOperationBusiness op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein4,
                    CreditTafsilGuid = pardakhtCheque.BankTafsilGuid,
                    DateM = config.DateM,
                    DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid,
                    DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.PardakhtShode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Confirmed,
                    Status = true,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = pardakhtCheque.Price,
                };

                // When the config gives no description, one is built from the cheque's Number,
                // BankName and DateSarresidSh.
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = "اعلام پرداخت چک شخصی (" + pardakhtCheque.Number + ") " + pardakhtCheque.BankName + " سررسید " + pardakhtCheque.DateSarresidSh;

                // An empty moein copied from the cheque falls back to CLSMoein9.
                if (op.DebitMoeinGuid == Guid.Empty)
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                // A CreditTafsilGuid equal to Guid.Empty is cleared to null, so the saved credit
                // side carries no tafsil instead of an empty one.
                if (op.CreditTafsilGuid.HasValue && op.CreditTafsilGuid == Guid.Empty)
                    op.CreditTafsilGuid = null;

                // Saving with the second argument true returns the voucher in sanadres.value.
                // Every later step depends on that voucher, so all of them are skipped when the
                // save reports an error.
                var sanadres = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(sanadres);
                if (res.HasError)
                    return res;

                SanadBusiness sanad = sanadres.value;
                res.value = sanad;
                // The cached cheque view is forced to PardakhtShode only after the voucher exists,
                // inside the same transaction.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.PardakhtShode, token: token, tranName: tranName));
                if (res.HasError)
                    return res;

                // GetSanadNoAsync is awaited first, and its number is stored on the operation row
                // keyed by op.Guid, linking the operation to its voucher.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, sanadNo: await sanad.GetSanadNoAsync(token, tranName: tranName), token: token, tranName: tranName));
            }
            catch (Exception ex)
            {
                // The exception is logged and added to res instead of propagating, so HasError
                // becomes true before the finally block runs.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // For an owned transaction, TransactionDestiny receives res.HasError. Any error
                // collected above, including one before an early return, therefore reaches the
                // transaction's outcome.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }

        /// <summary>
        /// Picks the credit side by the cheque's Aval2re flag: the cheque's A2re moein and tafsil
        /// when the flag is set, otherwise those of the master PardakhtBusiness record. The debit
        /// side is the cheque's own credit account, and the state written is Pardakht_Shode.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtZadanAsync(string contextGuid, ChequeShOperationConfig config,
                CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;

            try
            {
                int ordinal = 1;
                ENCheckSHStatus oldState = ENCheckSHStatus.Skip;
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;

                ChequeShOperationBusiness last = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

                if (last != null)
                {
                    ordinal = last.Ordinal + 1;
                    oldState = last.NewState;
                }

                if (config.CashierGuid == null && config.System == EnSystem.Cashier)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Accounting)
                    config.SanadNo = 0;

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (pardakhtCheque is null)
                    return res;

                ChequeShOperationBusiness op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.Pardakht_Shode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Confirmed,
                    Status = true,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = pardakhtCheque.Price,
                };

                if (pardakhtCheque != null)
                {
                    if (string.IsNullOrEmpty(op.SanadDescription))
                        op.SanadDescription = "برگشت زدن چک شخصی (" + pardakhtCheque.Number + ") " + pardakhtCheque.BankName + " سررسید " + pardakhtCheque.DateSarresidSh;
                }

                // A missing A2re_MoeinGuid falls back to CLSMoein9, while A2re_TafsilGuid is
                // copied as it is, even when null.
                if (pardakhtCheque?.Aval2re ?? false)
                {
                    op.CreditMoeinGuid = pardakhtCheque?.A2re_MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = pardakhtCheque.A2re_TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }
                else
                {
                    // MasterGuid is read with .Value, so a cheque on this branch needs a master
                    // id. If the master lookup returns null, the credit side uses CLSMoein9 and a
                    // null tafsil.
                    var master = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid.Value, true, token, tranName);

                    op.CreditMoeinGuid = master?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = master?.TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }

                if (op.DebitMoeinGuid == Guid.Empty)
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                var sanadres = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(sanadres);
                if (res.HasError)
                    return res;

                SanadBusiness sanad = sanadres.value;
                res.value = sanad;
                // Because this runs only after a successful voucher save, a failed save leaves the
                // cached status unchanged.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.Pardakht_Shode, token: token, tranName: tranName));

                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, sanadNo: await sanad.GetSanadNoAsync(token, tranName: tranName), token: token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }

        /// <summary>
        /// Writes the Ebtal state. When the context source is Marjooee, it undoes the earlier
        /// records instead of adding an operation. On the normal path, after the voucher number is
        /// stored, it clears IsSaderShode on the matching ChequeBook entry.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> EbtalAsync(string contextGuid, ChequeShOperationConfig config,
                CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                // The source is read once from the context cache and decides below whether the
                // Marjooee branches run.
                var source = ClsCache.GetCache(contextGuid).Source;
                int ordinal = 1;
                ENCheckSHStatus oldState = ENCheckSHStatus.Skip;
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;

                ChequeShOperationBusiness last = await GetLastOperationAsync(contextGuid, token: token, tranName: tranName, chequeGuid: config.ChequeGuid);

                if (last != null)
                {
                    ordinal = last.Ordinal + 1;
                    oldState = last.NewState;
                }

                if (config.CashierGuid == null && config.System == EnSystem.Cashier)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Accounting)
                    config.SanadNo = 0;

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (pardakhtCheque is null)
                    return res;

                ChequeShOperationBusiness op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.Ebtal,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Confirmed,
                    Status = true,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = pardakhtCheque.Price,
                };

                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = "ابطال چک شخصی (" + pardakhtCheque.Number + ") " + pardakhtCheque.BankName + " سررسید " + pardakhtCheque.DateSarresidSh;

                // With Aval2re set, the same A2re accounts as in BargashtZadanAsync are used;
                // without it, the master PardakhtBusiness record supplies them.
                if (pardakhtCheque.Aval2re)
                {
                    // In the Marjooee source no operation is saved. Instead the cached status is
                    // forced to Ebtal and the cheque's own voucher, found by
                    // pardakhtCheque.SanadNo, is removed.
                    if (source == ENSource.Marjooee)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.Ebtal, token: token, tranName: tranName));

                        if (res.HasError)
                            return res;

                        // The removal passes a (Document.CheckSheck, cheque Guid) pair as details.
                        // When no voucher is found, only the status change remains.
                        var chequeSanad = await SanadBusiness.GetAsync(contextGuid, pardakhtCheque.SanadNo, token, tranName);
                        if (chequeSanad != null)
                            res.AddReturnedValue(await chequeSanad.RemoveAsync(config.System, cancellationToken: token, tranName: tranName, details: new Tuple<Document, Guid>(Document.CheckSheck, pardakhtCheque.Guid)));

                        // Returns before the ChequeBook step, so the ordinal and old state
                        // computed above go unused on this path.
                        return res;
                    }
                    op.CreditMoeinGuid = pardakhtCheque.A2re_MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = pardakhtCheque.A2re_TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }
                else
                {
                    var master = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid.Value, true, token, tranName);
                    if (source == ENSource.Marjooee)
                    {
                        // The cheque is dropped from the master's detail list. The master is then
                        // deleted if all six of its sums are zero, as after removing its only
                        // cheque, and saved again otherwise.
                        master.RemoveFromDetList(pardakhtCheque);
                        if (master.Sum == 0 && master.SumBank == 0 && master.SumNaghd == 0 && master.SumCheckM == 0 && master.SumCheckSh == 0 && master.SumEnteghal == 0)
                            res.AddReturnedValue(await master.RemoveAsync(config.System, tranName: tranName, token: token));
                        else
                            res.AddReturnedValue(await master.SaveAsync(config.System, false, Priority.Normal, token: token, tranName: tranName));
                        // As in the Aval2re branch, no operation, voucher, status update or cheque
                        // book change is written here.
                        return res;
                    }

                    op.CreditMoeinGuid = master?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = master?.TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }

                if (op.DebitMoeinGuid == Guid.Empty)
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                var sanadres = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(sanadres);
                if (res.HasError)
                    return res;

                SanadBusiness sanad = sanadres.value;
                res.value = sanad;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.Ebtal, token: token, tranName: tranName));

                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, sanadNo: await sanad.GetSanadNoAsync(token, tranName: tranName), token: token, tranName: tranName));

                if (res.HasError)
                    return res;

                // Reached only after the voucher number is stored without error. The cheque book
                // entry is looked up by the cheque's Number and BankTafsilGuid.
                var chequeBook = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque.Number, pardakhtCheque.BankTafsilGuid, token, tranName);
                if (chequeBook != null)
                {
                    // Reverses the issued flag on the matching entry and saves it; when no entry
                    // is found, nothing changes.
                    chequeBook.IsSaderShode = false;
                    res.AddReturnedValue(await chequeBook.SaveAsync(tranName: tranName, token: token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The same ownership rule as in the other methods applies, and an early return
                // from a Marjooee branch still passes through here.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }
        #endregion
    }
}
