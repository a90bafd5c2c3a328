/*
 * Records a new status step for a personal cheque as a ChequeShOperationBusiness row, and saving
 * that row produces an accounting voucher (SanadBusiness). Each static method runs the same
 * sequence: it joins or opens a transaction and reads the cheque's last operation to get the next
 * ordinal and the prior state. It then loads the cheque record through PardakhtCheckShBusiness,
 * fills the debit and credit accounts, saves the operation, forces the cheque's cached status and
 * writes the voucher number back onto the operation. The methods differ in the target state and in
 * how the credit side is chosen, and EbtalAsync instead undoes the original documents when the
 * cache source is PACC. Failures, including exceptions, are collected in the returned result
 * rather than thrown.
 */
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        /// <summary>
        /// Moves the cheque to Elam_Vosol. A caller passing tranName joins its own transaction and
        /// must finish it; with an empty name the method opens one and settles it itself.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> ElamPardakhtAsync(string contextGuid, ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this call owns the transaction; the generated GUID string
            // becomes its name so every nested repository call joins the same transaction.
            bool autoTran = string.IsNullOrEmpty(tranName); if (autoTran) tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                int ordinal = 1;
                ENCheckSHStatus oldState = ENCheckSHStatus.Open;
                // Only the begin call is inside the if; the flag is assigned after the awaited
                // call, so if BeginTransactionAsync throws the flag stays false and the finally
                // block skips TransactionDestiny.
                if (autoTran) res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); transactionHasBeenCreated = true;
                // The new operation continues the cheque's history: if the last operation has
                // Ordinal 3 and NewState X, this one gets Ordinal 4 and OldState X; with no
                // history it starts at 1 from Open.
                var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, null, token, tranName);
                if (lastOp != null)
                {
                    ordinal = lastOp.Ordinal + 1;
                    oldState = lastOp.NewState;
                }

                // Only NetPro falls back to the current cashier; for any other system a null
                // CashierGuid makes the .Value in the initializer below throw
                // InvalidOperationException, which the catch block records.
                if (config.CashierGuid == null && config.System == EnSystem.NetPro)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                // Negative voucher numbers, and every Mobile call, are reset to 0 before they
                // reach the operation.
                if (config.SanadNo < 0 || config.System == EnSystem.Mobile) config.SanadNo = 0;

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // With no cheque record the method returns an empty result, and the finally block
                // still settles an owned transaction using res.HasError.
                if (pardakhtCheque == null)
                    return res;

                // The debit side takes the account the cheque record was credited to
                // (CreditMoeinGuid, CreditTafsilGuid); the credit side takes CLSMoein4 with the
                // cheque's BankTafsilGuid.
                ChequeShOperationBusiness op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid == null ? Guid.NewGuid() : config.Guid.Value,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein4,//بانک
                    CreditTafsilGuid = pardakhtCheque.BankTafsilGuid,
                    DateM = config.DateM,
                    DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid,
                    DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.Elam_Vosol,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.NOTMOVAZANA,
                    Status = true,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                };

                // A caller-supplied description is kept; otherwise one is built from the cheque's
                // Number, BankName and DateSarresidSh.
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"اعلام پرداخت چک شخصی ({pardakhtCheque.Number}) {pardakhtCheque.BankName} سررسید {pardakhtCheque.DateSarresidSh}";

                // An empty debit moein from the cheque record falls back to CLSMoein9, so the
                // voucher line always has a moein.
                if (op.DebitMoeinGuid == Guid.Empty)
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                // A bank tafsil of Guid.Empty is stored as null, so an absent tafsil has only one
                // representation.
                if (op.CreditTafsilGuid != null && op.CreditTafsilGuid == Guid.Empty)
                    op.CreditTafsilGuid = null;


                // SaveAsync runs inside the same transaction and its value is the resulting
                // SanadBusiness; any error returns before the status and number updates.
                var resSanad = await op.SaveAsync(config.System, true, token, tran: tranName);
                res.AddReturnedValue(resSanad);
                if (res.HasError) return res;

                var sanad = resSanad.value;
                res.value = sanad;
                // The cached cheque view is updated to the operation's NewState only after the
                // voucher save reported no error.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, op.NewState, token, tranName));
                if (res.HasError) return res;

                // The operation's SanadNo is overwritten with the number read back from the saved
                // voucher, since the value passed in may have been 0.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, (await sanad.GetSanadNoAsync(token, tranName)), token, tranName));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to res instead of propagating, so callers see
                // failures only through the returned result.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit, including the early returns inside try, so an owned
                // transaction is settled according to res.HasError at that moment; a joined
                // transaction is left to its caller.
                if (autoTran && transactionHasBeenCreated) res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, autoTran));
            }
              
            return res;
        }

        /// <summary>
        /// Moves the cheque to BargashtZadan. Unlike the other two methods it does not return when
        /// the cheque record is missing, and the description is then left as supplied.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtZadanAsync(string contextGuid, ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName); if (autoTran) tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                int ordinal = 1;
                ENCheckSHStatus oldState = ENCheckSHStatus.Open;
                if (autoTran) res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); transactionHasBeenCreated = true;
                var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, null, token, tranName);
                if (lastOp != null)
                {
                    ordinal = lastOp.Ordinal + 1;
                    oldState = lastOp.NewState;
                }

                if (config.CashierGuid == null && config.System == EnSystem.NetPro)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Mobile) config.SanadNo = 0;

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                // The account fields are left unset here and are filled by the branches below,
                // which depend on Aval2re.
                ChequeShOperationBusiness op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid == null ? Guid.NewGuid() : config.Guid.Value,
                    ContextGuid = contextGuid,

                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.BargashtZadan,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.NOTMOVAZANA,
                    Status = true,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                };

                if (pardakhtCheque != null && string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"برگشت زدن چک شخصی ({pardakhtCheque.Number}) {pardakhtCheque.BankName} سررسید {pardakhtCheque.DateSarresidSh}";

                // With Aval2re set, the credit goes to the A2re account (CLSMoein9 when its moein
                // is null); otherwise it goes to the moein and tafsil of the parent payment. In
                // both cases the debit is the account the cheque record was credited to.
                if (pardakhtCheque?.Aval2re == true)
                {
                    op.CreditMoeinGuid = pardakhtCheque?.A2re_MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = pardakhtCheque.A2re_TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }
                else
                {
                    // Loads the payment document owning this cheque through MasterGuid; if none is
                    // returned the credit falls back to CLSMoein9 with no tafsil.
                    var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid.Value, true, token, tranName);
                    op.CreditMoeinGuid = pardakht?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = pardakht?.TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                } 

                if (op.DebitMoeinGuid == Guid.Empty)
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                var resSanad = await op.SaveAsync(config.System, true, token, tran: tranName);
                res.AddReturnedValue(resSanad);
                if (res.HasError) return res;

                var sanad = resSanad.value;
                res.value = sanad;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, op.NewState, token, tranName));
                if (res.HasError) return res;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, (await sanad.GetSanadNoAsync(token, tranName)), token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated) res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, autoTran));
            }

            return res;
        }


        /// <summary>
        /// Moves the cheque to Ebtal. With PACC as the cache source it writes no operation and
        /// instead undoes the cheque's original documents; for other sources it saves an Ebtal
        /// voucher and then clears IsSaderShode on the matching chequebook entry.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> EbtalAsync(string contextGuid, ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName); if (autoTran) tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                // The source is read once from the context cache and decides below whether
                // cancellation removes documents or posts a new voucher.
                var source = ClsCache.GetCache(contextGuid).Source;
                int ordinal = 1;
                ENCheckSHStatus oldState = ENCheckSHStatus.Open;
                if (autoTran) res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); transactionHasBeenCreated = true;
                var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, null, token, tranName);
                if (lastOp != null)
                {
                    ordinal = lastOp.Ordinal + 1;
                    oldState = lastOp.NewState;
                }

                if (config.CashierGuid == null && config.System == EnSystem.NetPro)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Mobile) config.SanadNo = 0;

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                if (pardakhtCheque == null)
                    return res;

                ChequeShOperationBusiness op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid == null ? Guid.NewGuid() : config.Guid.Value,
                    ContextGuid = contextGuid,
                
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.Ebtal,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.NOTMOVAZANA,
                    Status = true,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                };

                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"ابطال چک شخصی ({pardakhtCheque.Number}) {pardakhtCheque.BankName} سررسید {pardakhtCheque.DateSarresidSh}";

                if (pardakhtCheque.Aval2re)
                {
                    if (source == ENSource.PACC)
                    {
                        // For PACC with Aval2re, only the cached status is changed, then the
                        // cheque's own voucher, looked up by SanadNo (0 when null), is removed if
                        // found; no operation row or new voucher is written.
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, op.NewState, token, tranName));
                        if (res.HasError) return res;

                        var sanad1 = await SanadBusiness.GetAsync(contextGuid, pardakhtCheque.SanadNo.GetValueOrDefault(), token, tranName);
                        if (sanad1 != null)
                            res.AddReturnedValue(await sanad1.RemoveAsync(config.System, 10, tranName, token, new Tuple<Document, Guid>(Document.CSDocSanad, sanad1.Guid)));

                        return res;
                    }

                    op.CreditMoeinGuid = pardakhtCheque.A2re_MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = pardakhtCheque.A2re_TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }
                else
                {
                    var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid.Value, true, token, tranName);
                    if (source == ENSource.PACC)
                    {
                        // The cheque is taken out of its parent payment's detail list. Unlike the
                        // Aval2re branch, this path does not call ForceUpdateChecqueStatusAsync.
                        pardakht.RemoveFromDetList(pardakhtCheque);

                        // If all six totals read zero after the removal, the payment is deleted; a
                        // nonzero value in any one of them, such as SumNaghd of 500, keeps the
                        // payment, and it is saved again.
                        if (pardakht.Sum == decimal.Zero && pardakht.SumBank == decimal.Zero && pardakht.SumNaghd == decimal.Zero && pardakht.SumCheckM == decimal.Zero && pardakht.SumCheckSh == decimal.Zero && pardakht.SumEnteghal == decimal.Zero)
                            res.AddReturnedValue(await pardakht.RemoveAsync(config.System, 10, token, tranName));
                        else
                            res.AddReturnedValue(await pardakht.SaveAsync(config.System, false, default(Priority), token, true, 10, tranName));

                        return res;
                    }

                    // Outside PACC the credit side is chosen exactly as in BargashtZadanAsync's
                    // non-Aval2re branch.
                    op.CreditMoeinGuid = pardakht?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.CreditTafsilGuid = pardakht?.TafsilGuid;
                    op.DebitMoeinGuid = pardakhtCheque.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtCheque.CreditTafsilGuid;
                }

                // Same CLSMoein9 fallback as in the other methods, applied after either branch has
                // set the debit side.
                if (op.DebitMoeinGuid == Guid.Empty)
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                    
                var resSanad = await op.SaveAsync(config.System, true, token, tran: tranName);
                res.AddReturnedValue(resSanad);
                if (res.HasError) return res;

                var sanad = resSanad.value;
                res.value = sanad;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, op.NewState, token, tranName));
                if (res.HasError) return res;

                // Unlike the other two methods, an error here is checked, so a failed number
                // update stops before the chequebook change.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, (await sanad.GetSanadNoAsync(token, tranName)), token, tranName));
                if (res.HasError) return res;

                // The chequebook entry is matched by cheque number and bank tafsil. Clearing
                // IsSaderShode and saving it is the last step, and a missing entry is skipped
                // without an error.
                var cheque = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque.Number, pardakhtCheque.BankTafsilGuid, token, tranName);
                if (cheque != null)
                {
                    cheque.IsSaderShode = false;
                    res.AddReturnedValue(await cheque.SaveAsync(token, tran: tranName));
                }
                   
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The early PACC returns above also pass through here, so their removals and saves
                // are settled together with the owned transaction.
                if (autoTran && transactionHasBeenCreated) res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, autoTran));
            }

            return res;
        }
    }
}
