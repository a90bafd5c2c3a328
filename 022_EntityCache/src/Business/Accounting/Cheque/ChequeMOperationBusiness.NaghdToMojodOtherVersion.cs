/*
 * Records cheque state changes as new ChequeMOperation entries, each of which posts an accounting
 * document (sanad) inside a named database transaction. Every method follows the same path. It
 * creates a transaction name when the caller gave none and fills a missing cashier for the Cartabl
 * system. It then begins the transaction, reads the cheque's latest operation to get the next
 * ordinal and the old state, builds and saves the new operation, updates the cheque view and
 * stores the sanad number on the operation. Errors, including caught exceptions, are collected in
 * the returned result, and a transaction the method opened itself is closed in finally with
 * TransactionDestiny, which is told whether any error was recorded.
 */
using static EntityCache.ExtensionMethods;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static EntityCache.Business.Accounting.CachedClass.ClsCache;
using static EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness;
using static PacketParser.BusinessLayer.ReturnedSaveFuncInfo;
using static PacketParser.DefaultsCoding.ParentDefaults;
using static PacketParser.Entities.ENUMCheck;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : PacketParser.Entities.Interfaces.Accounting.Cheque.IChequeMOperation, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Moves a cheque back to the Mojod state. The credit side reverses the debit accounts of
        /// the previous operation, and the debit side takes the accounts of the received cheque.
        /// The created sanad is returned in res.value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> NaghdToMojodAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction: it opens it under a fresh
            // Guid name and closes it in finally. A non-empty name joins the caller's transaction,
            // which is left for the caller to close.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                // This starting state is replaced by the last operation's NewState. When there is
                // no last operation, the method returns before the state is used.
                ENUMCheck oldState = ENUMCheck.naghdshode;
                // The cashier is filled in only for the Cartabl system. For other systems a
                // missing CashierGuid stays null, and reading config.CashierGuid.Value below then
                // throws InvalidOperationException, which the catch block records in res.
                if (!config.CashierGuid.HasValue)
                {
                    if (config.System == EnSystem.Cartabl)
                    {
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                    }
                }
                if (autoTran)
                    res.AddReturnedValue(await GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                // The flag is set even when the caller owns the transaction, but finally also
                // checks autoTran, so only a transaction begun here is closed there.
                transactionHasBeenCreated = true;
                var oldOperation = await GetLastOperationAsync(contextGuid, chequeGuid: config.ChequeGuid, config.Guid, null, token, tranName: tranName);
                if (oldOperation != null)
                {
                    // The ordinal continues the cheque's operation sequence. For example, a last
                    // operation with Ordinal 3 gives 4, which is cast to short when assigned.
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }
                else
                {
                    // With no earlier operation there is nothing to reverse. Only the view status
                    // is forced to Mojod, no operation or sanad is saved, and res.value stays
                    // null.
                    var forceUpdate = new ViewChequeMForceUpdateConfig
                    {
                        ChequeGuid = config.ChequeGuid,
                        Status = ENUMCheck.Mojod
                    };
                    res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdate, token, tranName));
                    return res;
                }
                // The received cheque supplies the debit accounts, the price and the fields used
                // in the default description.
                var chequeasnad = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName: tranName);

                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.Mojod,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.komaki,
                    Status = true,
                    Description = config.Description,
                    //Edit a processing counter member From(CreditMoeinGuid) 
                    CreditMoeinGuid = oldOperation.DebitMoeinGuid,
                    //Edit a processing counter member From(CreditMoeinGuid)
                    CreditTafsilGuid = oldOperation.DebitTafsilGuid,
                    //Edit a processing counter member To(DebitMoeinGuid) 
                    DebitMoeinGuid = chequeasnad.DebitMoeinGuid,
                    //Edit a processing counter member To(DebitMoeinGuid) 
                    DebitTafsilGuid = chequeasnad.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = chequeasnad.Price
                };

                // A description supplied in the config takes precedence. Otherwise one is built
                // from the cheque's number, bank name and due date (DateSh), and the
                // null-conditional operators leave a part empty if the cheque was not found.
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = $"تبدیل چک نقد شده به موجود چک ({chequeasnad?.Number}) {chequeasnad?.BankName} سررسید {chequeasnad?.DateSh}";
                }
                var opSave = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(opSave);
                // If the save reported an error, the method stops before any view update or
                // sanad-number write. The finally block still runs.
                if (res.HasError) return res;
                var sanad = opSave.value;
                res.value = sanad;
                // TransactionDestiny is called here with its last argument false, after the save
                // and before the view update. The finally block calls it again with true.
                res.AddReturnedValue(await TransactionDestiny(contextGuid, tranName, res.HasError, false));
                var forceUpdateConfig = new ViewChequeMForceUpdateConfig
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.Mojod
                };
                // The view status is forced to Mojod only after the operation and its sanad have
                // been saved.
                res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
                if (res.HasError) return res;
                // The sanad number is read from the saved sanad and written onto the stored
                // operation (op.Guid), so both carry the same number.
                res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (System.Exception ex)
            {
                // Exceptions are not rethrown; they are logged and appended to res, so callers
                // must check res.HasError.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;
        }

        /// <summary>
        /// Performs exactly the same transition as NaghdToMojodAsync, including its accounts and
        /// its default description text.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BatelToMojodAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token = default, string tranName = "")
        {
            return NaghdToMojodAsync(contextGuid, config, token, tranName: tranName);
        }

        /// <summary>
        /// Moves a collected (vosolshode) cheque to the UnkownBankVagozar state. The tafsil
        /// accounts come from the cheque's earlier UnkownBankVagozar operation, and the credit
        /// moein is fixed to MoeinCoding.CLSMoein4.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VosolToVagozarAsync(string contextGuid, ChequeMOperationConfig config, short autoFixTryCount = 0, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                ENUMCheck oldState = ENUMCheck.vosolshode;
                if (!config.CashierGuid.HasValue)
                {
                    if (config.System == EnSystem.Cartabl)
                    {
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                    }
                }
                if (autoTran)
                    res.AddReturnedValue(await GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                transactionHasBeenCreated = true;
                // Unlike NaghdToMojodAsync, a missing last operation does not end the method. The
                // ordinal stays 1 and oldState stays vosolshode.
                var oldOperation = await GetLastOperationAsync(contextGuid, chequeGuid: config.ChequeGuid, config.Guid, null, token, tranName: tranName);
                if (oldOperation != null)
                {
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }
                // This second lookup passes default as the operation Guid and UnkownBankVagozar as
                // the state argument. It finds the earlier operation whose tafsil accounts are
                // reused below.
                var bankVagozarOperation = await GetLastOperationAsync(contextGuid, chequeGuid: config.ChequeGuid, default, ENUMCheck.UnkownBankVagozar, token, tranName: tranName);
                var chequeasnad = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName: tranName);
                // Without that earlier UnkownBankVagozar operation, the method throws. The catch
                // block turns the exception into an error in res, with the config serialized into
                // the message.
                if (bankVagozarOperation == null)
                {
                    throw new System.NullReferenceException($"bankVagozarOperation is null!!\r\nconfig:{Json.ToStringJson(config)}");
                }
                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.UnkownBankVagozar,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.komaki,
                    Status = true,
                    Description = config.Description,
                    DebitMoeinGuid = oldOperation.CreditMoeinGuid, //Edit a processing tafsil 
                    DebitTafsilGuid = bankVagozarOperation.DebitTafsilGuid,
                    CreditMoeinGuid = MoeinCoding.CLSMoein4,
                    CreditTafsilGuid = bankVagozarOperation.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = chequeasnad.Price
                };

                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = $"تبدیل چک وصول شده به واگذار شده چک ({chequeasnad?.Number}) {chequeasnad?.BankName} سررسید {chequeasnad?.DateSh}";
                }

                // Any positive autoFixTryCount switches the credit tafsil to the UnkownBankVagozar
                // operation's credit tafsil. Zero, the default, keeps its debit tafsil.
                if (autoFixTryCount > 0)
                {
                    op.CreditTafsilGuid = bankVagozarOperation.CreditTafsilGuid;
                }
                var opSave = await op.SaveAsync(config.System, true, tranName: tranName);
                res.AddReturnedValue(opSave);
                if (res.HasError) return res;
                var sanad = opSave.value;
                res.value = sanad;
                res.AddReturnedValue(await TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // The tafsil behind the final credit account gives the view's Place name. A null
                // CreditTafsilGuid is looked up as Guid.Empty, and a missing tafsil yields an
                // empty Place.
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.None, op.CreditTafsilGuid ?? Guid.Empty, tranName, token);
                // Besides the status, the view also records where the cheque went (Place) and when
                // (DateToPlace, the operation date).
                var forceUpdate = new ViewChequeMForceUpdateConfig
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.UnkownBankVagozar,
                    Place = tafsil?.Name ?? "",
                    DateToPlace = op.DateM,
                };
                res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdate, token, tranName));
                if (res.HasError) return res;
                res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;
        }
        /// <summary>
        /// Marks a cheque as spent (kharjshode). The debit account comes from the caller and the
        /// credit side is fixed to MoeinCoding.CLSMoein4. Before posting, a related car billing
        /// expense may be marked Adjusted.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> KharjKardanAsync(string contextGuid, ChequeMOperationConfig config, Guid? pardakhtGuid, Guid debitMoeinGuid, Guid? debitTafsilGuid, short autoFixTryCount = 0, CancellationToken token = default, string tranName = "", bool foreUpdate = false)
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                ENUMCheck oldState = ENUMCheck.kharjshode;
                if (!config.CashierGuid.HasValue)
                {
                    if (config.System == EnSystem.Cartabl)
                    {
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                    }
                }
                if (autoTran)
                    res.AddReturnedValue(await GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                transactionHasBeenCreated = true;
                // The previous operations are listed with pardakhtGuid rather than config.Guid,
                // and only the first entry of that list is used.
                var oldOperations = ChequeMBusiness.GetLastOperationList(contextGuid, chequeGuid: config.ChequeGuid, pardakhtGuid, null, token, tranName);
                var oldOperation = oldOperations.FirstOrDefault();
                // When foreUpdate is true, or when there is no earlier operation, the else branch
                // only forces the view status to Mojod and returns. No kharjshode operation or
                // sanad is created in that case.
                if (!foreUpdate && oldOperation != null)
                {
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                    var oldOp = await GetAsync(contextGuid, oldOperation.Guid, token, tranName);
                    // Only when the previous operation's sanad is Bedehkar, the first car billing
                    // for that sanad is found. Then the first expense sanad listed for that
                    // billing is found, and its expense is changed from NonAdjusted to Adjusted.
                    if (oldOp.SanadSt == SanadSt.Bedehkar)
                    {
                        var carBilling = await GetCache(contextGuid).CacheRepository.CarBillingReposity.GetListAsync(new CarBillingConfig { SanadGuid = oldOp.SanadGuid, }, token, tranName);
                        if (carBilling.Count > 0)
                        {
                            var carPayment = await CarBillingExpenseBusiness.GetSanadListAsync(contextGuid, new CarBillingExpenseConfig { CarBillingGuid = carBilling[0].Guid }, tranName);
                            if (carPayment.Count > 0)
                            {
                                var carBillingExpense = await GetCache(contextGuid).CacheRepository.CarBillingExpenseReposity.GetAsync(carPayment[0].CarBillingExpenseGuid.Value, token, tranName);
                                if (carBillingExpense.Status == AdjustmentStatus.NonAdjusted)
                                {
                                    carBillingExpense.Status = AdjustmentStatus.Adjusted;
                                    carBillingExpense.Modified = DateTime.Now;
                                    // The expense save result is added to res, but an error there
                                    // does not stop the method before the new operation is saved.
                                    res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.CarBillingExpenseReposity.SaveAsync(carBillingExpense, token, tranName));
                                }
                            }
                        }
                    }
                }
                else
                {
                    var forceUpdate = new ViewChequeMForceUpdateConfig
                    {
                        ChequeGuid = config.ChequeGuid,
                        Status = ENUMCheck.Mojod
                    };
                    res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdate, token, tranName));
                    return res;
                }
                var chequeasnad = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName: tranName);
                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.kharjshode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.komaki,
                    Status = true,
                    Description = config.Description,
                    CreditMoeinGuid = MoeinCoding.CLSMoein4,
                    CreditTafsilGuid = MoeinCoding.CLSMoein4,
                    //Edit a processing counter member To(DebitMoeinGuid) 
                    DebitMoeinGuid = debitMoeinGuid,
                    //Edit a processing counter member To(DebitMoeinGuid) 
                    DebitTafsilGuid = debitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = chequeasnad.Price
                };

                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = $"تبدیل چک خرج شده به خرج شده چک ({chequeasnad?.Number}) {chequeasnad?.BankName} سررسید {chequeasnad?.DateSh}";
                }
                var opSave = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(opSave);
                if (res.HasError) return res;
                var sanad = opSave.value;
                res.value = sanad;
                // Unlike the other two methods, this one stops on an error from
                // TransactionDestiny, and it never updates the view status after saving.
                res.AddReturnedValue(await TransactionDestiny(contextGuid, tranName, res.HasError, false));
                if (res.HasError) return res;
                // The saved sanad's number is copied onto the stored operation, as in the other
                // transitions.
                res.AddReturnedValue(await GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The non-short-circuit & evaluates both flags. The result is the same as &&,
                // since both are plain booleans.
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;

        }
    }
}
