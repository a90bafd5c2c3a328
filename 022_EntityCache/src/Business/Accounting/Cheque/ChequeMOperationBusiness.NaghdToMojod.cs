/*
 * Records one new operation row for a receipt cheque, with its accounting voucher (Sanad), and
 * then updates the cheque's shown status. All four methods follow the same path. They fill in the
 * cashier if it is missing, open a transaction unless the caller passed one, and read the cheque's
 * last operation to get the next ordinal and the old state. Next they read the reception cheque
 * record, build and save the operation, force the view status, and write the voucher number back
 * onto the row. Each step's result collects in one result object. Exceptions are logged and added
 * to it, and the finally block closes an owned transaction with the final error flag.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{


    public partial class ChequeMOperationBusiness : IChequeMOperation
    {

        /// <summary>
        /// Moves a cheque into the Mojod state. The new row's credit side copies the last
        /// operation's debit accounts, and its debit side comes from the reception cheque record.
        /// The voucher is returned in value.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> NaghdToMojodAsync(String contextGuid, ChequeMOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            // res gathers the result of every awaited step, so HasError is true once any step has
            // failed; value stays null until a voucher is saved.
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction; a new Guid becomes its
            // name, and every later call passes that name so it joins the same transaction.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            // Stays false if an exception is thrown before the transaction is opened, so finally
            // does not settle a transaction that was never begun.
            bool transactionHasBeenCreated = false;
            try
            {
                // The first operation of a cheque gets ordinal 1; a later one gets the last
                // ordinal plus one.
                Int32 ordinal = 1;
                ChequeMOperationBusiness oldOperation;
                ENUMCheck oldState = ENUMCheck.naghdshode;
                // Only AccDocuments_2 fills a missing cashier; for any other system the caller
                // must supply CashierGuid, because the initializer below reads
                // config.CashierGuid.Value.
                if (config.CashierGuid == null && config.System == EnSystem.AccDocuments_2)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                // A failed begin is added to res but does not stop the method; the later steps
                // still run under the same tranName.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set even when the transaction is borrowed; finally also tests autoTran, so a
                // caller's transaction is never settled here.
                transactionHasBeenCreated = true;
                // The lookup takes config.Guid and a null state filter, and runs inside the same
                // transaction so it sees rows written earlier in it.
                oldOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                if (oldOperation != null)
                {
                    // Example: a last operation with Ordinal 3 and NewState naghdshode gives this
                    // row Ordinal 4 and OldState naghdshode.
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }
                else
                {
                    // With no earlier operation, no voucher is written: only the shown status is
                    // forced to Mojod, and res comes back with a null value; finally still settles
                    // an owned transaction.
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(new ViewChequeMForceUpdateConfig()
                    {
                        ChequeGuid = config.ChequeGuid,
                        Status = ENUMCheck.Mojod
                    }, token, tranName));
                    return res;
                }

                // The reception record supplies the debit accounts for the new row and the details
                // used in the default voucher description.
                ReceptionCheckBusiness ReceptionCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // Ordinal is narrowed to Int16, so the ordinal must stay within Int16's range; the
                // credit tafsil counts (IsCreditTafsilAffective) and the debit tafsil does not.
                var Op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,//-1
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid.HasValue ? config.Guid.Value : Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.Mojod,
                    OldState = oldState,
                    Ordinal = (Int16)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Constant_1,
                    Status = true,
                    Description = config.Description,

                    CreditMoeinGuid = oldOperation.DebitMoeinGuid,
                    CreditTafsilGuid = oldOperation.DebitTafsilGuid,

                    DebitMoeinGuid = ReceptionCheck.DebitMoeinGuid,
                    DebitTafsilGuid = ReceptionCheck.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };
                // A default description is built only when config gave none, from the reception
                // record's Number, BankName and DateSh.
                if (String.IsNullOrEmpty(Op.SanadDesc))
                    Op.SanadDesc = $"تبدیل چک نقد شده به موجود چک ({ReceptionCheck?.Number}) {ReceptionCheck?.BankName} سررسید {ReceptionCheck?.DateSh}";
                // Saving the operation also produces its voucher, which comes back in
                // rSanad.value.
                var rSanad = await Op.SaveAsync(config.System, true, token, true, tranName: tranName);
                res.AddReturnedValue(rSanad);
                // Returning here still runs finally, which settles an owned transaction with
                // HasError true.
                if (res.HasError)
                    return res;
                var sanad = rSanad.value;
                res.value = sanad;
                // For an owned transaction, called with last argument false here, and again with
                // true in finally. The voucher is already in res.value at this point, so a later
                // failure still returns it along with the error.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // The status update uses the same tranName, so it belongs to the same unit of work
                // as the saved operation.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.Mojod
                }, token, tranName));
                // The voucher number is written back only after the status update has succeeded.
                if (res.HasError)
                    return res;
                // The voucher number is read from the saved voucher and stored on the row found by
                // Op.Guid, which is config.Guid or the Guid made in the initializer.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(Op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception err)
            {
                // The exception is logged and then added to res, which sets HasError so finally
                // settles the transaction as failed.
                Serilog.Log.Error(err, "");
                res.AddReturnedValue(err);
            }
            finally
            {
                // The single & on two bools evaluates both and gives the same result as &&.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            // Every path returns the same res, carrying either the voucher or the collected
            // errors.
            return res;
        }

        /// <summary>
        /// Moves a cheque into Mojod with the same account layout as NaghdToMojodAsync; only the
        /// default old state and the default description differ.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BatelToMojodAsync(String contextGuid, ChequeMOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                Int32 ordinal = 1;
                ChequeMOperationBusiness lastCheckOp;
                // vosolshode is the default old state, replaced by the last operation's NewState
                // when one exists.
                ENUMCheck oldState = ENUMCheck.vosolshode;
                if (config.CashierGuid == null && config.System == EnSystem.AccDocuments_2)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // The last operation gives the ordinal, the old state and, below, the credit
                // accounts of the new row.
                lastCheckOp = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                if (lastCheckOp != null)
                {
                    ordinal = lastCheckOp.Ordinal + 1;
                    oldState = lastCheckOp.NewState;
                }

                // The reception record supplies the debit accounts and the description details.
                ReceptionCheckBusiness ReceptionCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // The credit side copies lastCheckOp's debit accounts, and the debit side takes
                // the reception record's debit accounts.
                var Op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,//-1
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid.HasValue ? config.Guid.Value : Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.Mojod,
                    OldState = oldState,
                    Ordinal = (Int16)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Constant_1,
                    Status = true,
                    Description = config.Description,

                    CreditMoeinGuid = lastCheckOp.DebitMoeinGuid,
                    CreditTafsilGuid = lastCheckOp.DebitTafsilGuid,

                    DebitMoeinGuid = ReceptionCheck.DebitMoeinGuid,
                    DebitTafsilGuid = ReceptionCheck.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };
                // The fallback description is built from Number, BankName and DateSh, as in
                // NaghdToMojodAsync.
                if (String.IsNullOrEmpty(Op.SanadDesc))
                    Op.SanadDesc = $"تبدیل چک باطل شده به موجود چک ({ReceptionCheck?.Number}) {ReceptionCheck?.BankName} سررسید {ReceptionCheck?.DateSh}";
                // The voucher is saved in the same transaction as the reads above.
                var rSanad = await Op.SaveAsync(config.System, true, token, true, tranName: tranName);
                res.AddReturnedValue(rSanad);
                if (res.HasError)
                    return res;
                var sanad = rSanad.value;
                res.value = sanad;
                // As in NaghdToMojodAsync, the owned transaction is settled here with false and
                // again in finally with true.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // The displayed status is forced to Mojod, the state the operation row records.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.Mojod
                }, token, tranName));
                if (res.HasError)
                    return res;

                // The voucher number is copied onto the operation row once the status update has
                // succeeded.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(Op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception err)
            {
                // A thrown step is logged and added to res, so the result reports the error
                // instead of rethrowing it.
                Serilog.Log.Error(err, "");
                res.AddReturnedValue(err);
            }
            finally
            {
                // Only an owned, opened transaction is settled here, with res.HasError as its
                // outcome.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            return res;
        }

        /// <summary>
        /// Moves a cheque to vagozarshode. Its tafsil accounts come from the cheque's last
        /// vagozarshode operation, and its debit moein comes from the last operation's credit
        /// moein. autoFixTryCount changes which tafsil fills the credit side.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VosolToVagozarAsync(String contextGuid, ChequeMOperationConfig config, Int16 autoFixTryCount = 0, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                Int32 ordinal = 1;
                ChequeMOperationBusiness lastOperation;
                // The default old state is used only when the cheque has no earlier operation.
                ENUMCheck oldState = ENUMCheck.vosolshode;
                if (config.CashierGuid == null && config.System == EnSystem.AccDocuments_2)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // This first lookup, with no state filter, gives the ordinal, the old state and
                // the debit moein.
                lastOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                if (lastOperation != null)
                {
                    ordinal = lastOperation.Ordinal + 1;
                    oldState = lastOperation.NewState;
                }
                // This second lookup passes no Guid and filters on vagozarshode, so it finds the
                // cheque's last operation that recorded that state.
                ChequeMOperationBusiness bankVagozarOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, null, ENUMCheck.vagozarshode, token, tranName);

                ReceptionCheckBusiness ReceptionCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // Without such an operation there is nothing to take the tafsil accounts from; the
                // exception carries the config as JSON, and the catch below logs it and adds it to
                // res before anything is saved.
                if (bankVagozarOperation == null)
                    throw new NullReferenceException("bankVagozarOperation is null!!\r\nconfig:" + config.ToStringJson(false));
                // By default both tafsil sides take bankVagozarOperation.DebitTafsilGuid; the
                // credit moein is the fixed MoeinCoding.CLSMoein4.
                var Op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,//-1
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid.HasValue ? config.Guid.Value : Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.vagozarshode,
                    OldState = oldState,
                    Ordinal = (Int16)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Constant_1,
                    Status = true,
                    Description = config.Description,

                    DebitMoeinGuid = lastOperation.CreditMoeinGuid,
                    DebitTafsilGuid = bankVagozarOperation.DebitTafsilGuid,

                    CreditMoeinGuid = MoeinCoding.CLSMoein4,
                    CreditTafsilGuid = bankVagozarOperation.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };
                // The default description uses the reception record's Number, BankName and DateSh
                // when config gave none.
                if (String.IsNullOrEmpty(Op.SanadDesc))
                    Op.SanadDesc = $"تبدیل چک وصول شده به واگذار شده چک ({ReceptionCheck?.Number}) {ReceptionCheck?.BankName} سررسید {ReceptionCheck?.DateSh}";
                // With autoFixTryCount 0, both tafsil sides match; with 1 or more, the credit
                // tafsil becomes bankVagozarOperation.CreditTafsilGuid instead.
                if (autoFixTryCount > 0)
                {
                    Op.CreditTafsilGuid = bankVagozarOperation.CreditTafsilGuid;
                }
                // The save takes config.System and the shared tranName; an error returns at once
                // through finally.
                var rSanad = await Op.SaveAsync(config.System, true, tranName: tranName);
                res.AddReturnedValue(rSanad);
                if (res.HasError)
                    return res;
                var sanad = rSanad.value;
                res.value = sanad;
                // The owned transaction is settled here with false, as in the other methods, and
                // again in finally with true.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // The credit tafsil's record gives the Place name; a null CreditTafsilGuid is
                // looked up as Guid.Empty, and a missing record leaves Place as an empty string.
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting_0, Op.CreditTafsilGuid ?? Guid.Empty, tranName, token);
                // Unlike the Mojod cases, this status update also records where the cheque went
                // (Place) and when (DateToPlace, the operation date).
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.vagozarshode,
                    Place = tafsil?.Name ?? "",
                    DateToPlace = Op.DateM
                }, token, tranName));
                if (res.HasError)
                    return res;
                // The voucher number is stored on the new row only after the status update has
                // succeeded.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(Op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception err)
            {
                // The logged exception is added to res, so finally passes HasError true for an
                // owned transaction.
                Serilog.Log.Error(err, "");
                res.AddReturnedValue(err);
            }
            finally
            {
                // Caller-owned transactions are left for the caller to settle.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;
        }

        /// <summary>
        /// Records a naghdshode operation. The parameters named debitMoeinGuid and debitTafsilGuid
        /// fill the new row's credit side, and the reception record's debit accounts fill its debit
        /// side. pardakhtGuid is used only when autoFixTryCount is above zero.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> KharjKardanAsync(String contextGuid, ChequeMOperationConfig config, Guid? pardakhtGuid, Guid debitMoeinGuid, Guid? debitTafsilGuid, Int16 autoFixTryCount = 0, CancellationToken token = default, string tranName = "", bool foreUpdate = false)
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                Int32 ordinal = 1;
                ChequeMOperationBusiness lastOperation;
                // With no earlier operation, the row's OldState stays None and its ordinal stays
                // 1.
                ENUMCheck oldState = ENUMCheck.None;
                if (config.CashierGuid == null && config.System == EnSystem.AccDocuments_2)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // Only the ordinal and the old state are taken from the last operation here; the
                // accounts come from the parameters and the reception record.
                lastOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                if (lastOperation != null)
                {
                    ordinal = lastOperation.Ordinal + 1;
                    oldState = lastOperation.NewState;
                }

                ReceptionCheckBusiness ReceptionCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // A null debitTafsilGuid gives a null CreditTafsilGuid, while debitMoeinGuid is
                // always set.
                var Op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,//-1
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid.HasValue ? config.Guid.Value : Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.naghdshode,
                    OldState = oldState,
                    Ordinal = (Int16)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Constant_1,
                    Status = true,
                    Description = config.Description,
                    CreditMoeinGuid = debitMoeinGuid,
                    CreditTafsilGuid = debitTafsilGuid,

                    DebitMoeinGuid = ReceptionCheck.DebitMoeinGuid,
                    DebitTafsilGuid = ReceptionCheck.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };
                // The fallback description is built from the reception record's Number, BankName
                // and DateSh.
                if (String.IsNullOrEmpty(Op.SanadDesc))
                    Op.SanadDesc = $"در جریان وصول چک ({ReceptionCheck?.Number}) {ReceptionCheck?.BankName} سررسید {ReceptionCheck?.DateSh}";
                // AsGuid is set only on a retry (autoFixTryCount above 0), and it becomes null if
                // pardakhtGuid is null; with the default 0 it is left as the constructor set it.
                if (autoFixTryCount > 0)
                {
                    Op.AsGuid = pardakhtGuid;
                }
                // Any save error ends the method through finally, with res.value still null.
                var rSanad = await Op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(rSanad);
                if (res.HasError)
                    return res;
                var sanad = rSanad.value;
                res.value = sanad;
                // The owned transaction is settled here with false, and again in finally with
                // true.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // The shown status is forced to naghdshode, matching NewState on the saved row.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.naghdshode
                }, token, tranName));
                if (res.HasError)
                    return res;
                // The voucher number is written onto the row identified by Op.Guid.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(Op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception err)
            {
                // The error is logged and then added to res, so callers see it through HasError
                // rather than as a thrown exception.
                Serilog.Log.Error(err, "");
                res.AddReturnedValue(err);
            }
            finally
            {
                // A borrowed transaction, or one never opened, is not settled here.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            // res carries the saved voucher, or the errors collected along the way.
            return res;
        }
    }
}
