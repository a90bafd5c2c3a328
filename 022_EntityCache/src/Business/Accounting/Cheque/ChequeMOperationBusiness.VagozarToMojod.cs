/*
 * Two static async methods record a change of state for the cheque named in the config and the
 * accounting voucher that goes with it. Each method begins its own transaction only when no
 * tranName is given. It then reads the cheque's previous operation to carry on its ordinal and old
 * state, and builds a new ChequeMOperationBusiness with fixed debit and credit ledger accounts.
 * Saving that operation returns a SanadBusiness. After the save, an owned transaction is passed to
 * TransactionDestiny, the cheque view's status is forced to the new state, and the voucher's
 * number is written back onto the operation. Failures are collected into the returned result
 * instead of being thrown.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
        IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Moves the cheque to vagozarshode. The credit side copies the previous operation's debit
        /// moein and tafsil. The debit side is CLSMoein29976 with the cheque's debit tafsil. A
        /// caller that already holds the previous operation can pass it to skip the lookup.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VagozarToMojodAsync(string contextGuid,
            ChequeMOperationConfig config, ChequeMOperationBusiness oldOperation = null,
            CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction: it makes a new name,
            // begins the transaction and settles it. Otherwise every call joins the caller's
            // transaction, and the caller settles it.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Turns true only once the begin step is reached. An exception before that point
            // therefore makes the finally block skip TransactionDestiny.
            bool transactionHasBeenCreated = false;

            try
            {
                // Defaults used when the cheque has no previous operation: ordinal 1 and old state
                // vagozarshode.
                int ordinal = 1;
                ENUMCheck oldState = ENUMCheck.vagozarshode;
                // On desktop, a missing cashier is filled in from the current cashier. Elsewhere,
                // a null CashierGuid makes the .Value read below throw, and that exception is
                // added to the result.
                if (config.CashierGuid == null && config.System == EnSystem.Desktop)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;
                // Without a caller-supplied operation, the latest one for the cheque is fetched,
                // passing config.Guid and ENUMCheck.OriginallyImported to the lookup.
                if (oldOperation == null)
                {
                    oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid,
                        ENUMCheck.OriginallyImported, token, tranName);
                }
                if (oldOperation != null)
                {
                    // For example, a previous ordinal of 3 gives 4. The previous NewState becomes
                    // this operation's OldState, so the chain of states has no gap.
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }

                var receptionCheque =
                    await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // Negative voucher numbers, and every call from the server, are reset to 0 before
                // being stored on the operation.
                if (config.SanadNo < 0 || config.System == EnSystem.Server)
                {
                    config.SanadNo = 0;
                }

                // Built before the branch below so that branch can add the replacement debit
                // tafsil to the view update.
                ViewChequeMForceUpdateConfig forceUpdateConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.vagozarshode,
                };
                var chequeDebitTafsilGuid = receptionCheque?.DebitTafsilGuid ?? Guid.Empty;
                // Only on systems other than Server and WhatsAppServiceApp, and only when the
                // cheque's debit tafsil is exactly CLSTafsil29766. The tafsil is then replaced by
                // the first record from SandoghBusiness.GetAllAsync, and the view update gets the
                // same value. If no record comes back, the method returns res early without saving
                // any operation.
                if (config.System != EnSystem.Server && config.System != EnSystem.WhatsAppServiceApp &&
                    chequeDebitTafsilGuid != Guid.Empty && chequeDebitTafsilGuid == TafsilCoding.CLSTafsil29766)
                {
                    var shoabeh = await SandoghBusiness.GetAllAsync(contextGuid, config.System, "", true, tranName, token);
                    if (shoabeh == null || !shoabeh.Any())
                    {
                        return res;
                    }
                    receptionCheque.DebitTafsilGuid = shoabeh.FirstOrDefault().Guid;
                    forceUpdateConfig.DebitTafsilGuid = receptionCheque.DebitTafsilGuid;
                }

                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = oldOperation.Avale2re_Transfer,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = oldOperation.DebitMoeinGuid,
                    CreditTafsilGuid = oldOperation.DebitTafsilGuid,
                    DateSabt = config.DateM,
                    DebitMoeinGuid = MoeinCoding.CLSMoein29976,
                    DebitTafsilGuid = receptionCheque.DebitTafsilGuid ?? TafsilCoding.CLSTafsil29766,//shoabeh
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = false,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.vagozarshode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.New,
                    Status = true,
                    StatusId = config.SanadStatusId!,
                    SanadDesc = config.SanadDesc,
                };
                // Fallback description built from the cheque's Number, BankName and DateSh. Each
                // part is blank when the cheque was not found.
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = "تبدیل چک واگذار شده به موجود چک (" + receptionCheque?.Number + ") " +
                                   receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }

                // The saved voucher comes back in value. Any error here stops the method before
                // the view and voucher-number updates.
                var saveResult = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(saveResult);
                if (res.HasError)
                {
                    return res;
                }

                SanadBusiness sanad = saveResult.value;
                // When owned here, saves the transaction's changes right after the save, before the
                // view update and the voucher-number write that follow in the same transaction.
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                }
                if (res.HasError)
                {
                    return res;
                }
                // Forces the cached cheque view to vagozarshode. When the branch above ran, it
                // also sets the replaced debit tafsil.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
                if (res.HasError)
                {
                    return res;
                }
                // Reads the number the saved voucher holds, within the same transaction, and
                // stores it on the operation by its Guid. The operation then carries that number
                // even when 0 was passed in.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation
                    .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception e)
            {
                // Logged with an empty message and added to the result, so the caller receives the
                // failure instead of an exception.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // Also runs after the early returns above. HasError is passed so the owned
                // transaction's outcome follows the collected errors, and the last argument is
                // true here, unlike the call made right after the save.
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }
            }

            return res;
        }
        /// <summary>
        /// Moves the cheque to naghdshode. The credit side is CLSMoein29976, the debit side is
        /// CLSMoein7, and both tafsil sides use config.DebitTafsilGuid. Unlike VagozarToMojodAsync,
        /// this method puts the voucher in res.value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> NaghdKardanAsync(string contextGuid,
            ChequeMOperationConfig config,
            CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                // The caller may supply the ordinal and old state. Without them, 1 and
                // vagozarshode are used.
                int ordinal = config.Ordinal ?? 1;
                ENUMCheck oldState = config.OldState ?? ENUMCheck.vagozarshode;
                if (config.CashierGuid == null && config.System == EnSystem.Desktop)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;
                // Looks up the latest operation for the cheque, passing null as the state filter.
                var oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                // On the server, the config's Ordinal and OldState are kept even when an earlier
                // operation exists. Elsewhere they continue from it: a previous ordinal of 2 gives
                // 3.
                if (oldOperation != null && config.System != EnSystem.Server)
                {
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }

                // Same rule as in VagozarToMojodAsync: a negative number, or any server call,
                // stores voucher number 0.
                if (config.SanadNo < 0 || config.System == EnSystem.Server)
                {
                    config.SanadNo = 0;
                }
                var receptionCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = MoeinCoding.CLSMoein29976,
                    CreditTafsilGuid = config.DebitTafsilGuid,
                    DateSabt = config.DateM,
                    DebitMoeinGuid = MoeinCoding.CLSMoein7,
                    DebitTafsilGuid = config.DebitTafsilGuid,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = false,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.naghdshode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.New,
                    Status = true,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId!,
                };
                // Fallback description built from the cheque's Number, BankName and DateSh. Each
                // part is blank when the cheque was not found.
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = "نقد کردن چک (" + receptionCheck?.Number + ") " +
                                   receptionCheck?.BankName + " سررسید " + receptionCheck?.DateSh;
                }

                var saveResult = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(saveResult);
                if (res.HasError)
                {
                    return res;
                }
                SanadBusiness sanad = saveResult.value;
                // Set right after a successful save, so the caller gets the voucher even if a
                // later step adds an error.
                res.value = sanad;
                // The outcome of saving an owned transaction's changes is not checked before
                // continuing to the view update.
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                }
                ViewChequeMForceUpdateConfig forceUpdateConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.naghdshode,
                };
                // When a debit tafsil is set, its name, looked up through EnSystem.Cache, becomes
                // the view's Place, and the operation date becomes DateToPlace. A tafsil that is
                // not found gives an empty Place.
                if ((op?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var targetTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Cache, op.DebitTafsilGuid!.Value, tranName, token);
                    forceUpdateConfig.Place = targetTafsil?.Name ?? "";
                    forceUpdateConfig.DateToPlace = op.DateM;
                }
                // Forces the cached cheque view to naghdshode, with the place details when they
                // were filled in.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
                if (res.HasError)
                {
                    return res;
                }
                // Stores the saved voucher's actual number on the operation row, identified by
                // op.Guid.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation
                    .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception e)
            {
                // Logged with an empty message and added to the result, so the caller receives the
                // failure instead of an exception.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // Also runs on the early returns. An owned transaction is settled according to
                // res.HasError, with true as the last argument.
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }
            }

            return res;
        }
    }
}
