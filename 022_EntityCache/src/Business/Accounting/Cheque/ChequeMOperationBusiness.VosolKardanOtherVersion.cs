/*
 * Records a cheque moving into the Vosool state as a new cheque operation and returns the
 * accounting document (sanad) that saving it produces. When no transaction name is passed, the
 * method opens its own transaction and finishes it in the finally block. Otherwise it joins the
 * caller's transaction. The previous operation supplies the ordinal, the old state and the credit
 * accounts. The reception cheque supplies the price and the default description. The debit Moein
 * is chosen from the debit tafsil's group relations. After the save, the cached cheque view status
 * and the operation's sanad number are updated.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser;
using PacketParser.DefaultsCoding;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting.Cheque;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
    [GenerateSaveHistorySupport("IChequeMOperation")]
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// همان عملیات وصول کردن چک یک تراکنش مالی ایجاد کرده
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VosolKardanAsync(
            string contextGuid, ChequeMOperationConfig config, ChequeMOperationBusiness oldOperation, CancellationToken token, string tranName = "")
        {
            var result = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty or null tranName means this call owns the transaction, so it names one with
            // a new Guid and must finish it itself.
            var hasStartedLocalTransaction = string.IsNullOrEmpty(tranName);
            if (hasStartedLocalTransaction) tranName = Guid.NewGuid().ToString();
            var isSuccessFull = false;
            try
            {
                try
                {
                    // Fallbacks used when there is no previous operation and the config gives no
                    // ordinal or old state: ordinal 1 and state Pass.
                    var ordinal = config.Ordinal ?? 1;
                    var newState = config.OldState ?? ENUMCheck.Pass;
                    var cashierGuid = config.CashierGuid;
                    // Only the ContractorGreenTab system fills a missing cashier automatically;
                    // CashierGuid.Value is read below, so a still-null cashier throws there and
                    // the exception is added to the result.
                    if (cashierGuid == null && config.System == EnSystem.ContractorGreenTab)
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                    if (hasStartedLocalTransaction)
                    {
                        var __ = await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName);
                        result.AddReturnedValue(__);
                    }
                    isSuccessFull = true;
                    if (oldOperation == null)
                    {
                        // When the caller passes no previous operation, the last operation
                        // recorded for this cheque is loaded.
                        oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                    }
                    // The Naama system keeps the config values; for example, with a previous
                    // ordinal of 3 the new ordinal becomes 4, and OldState becomes the previous
                    // NewState.
                    if (oldOperation != null && config.System != EnSystem.Naama)
                    {
                        ordinal = oldOperation.Ordinal + 1;
                        newState = oldOperation.NewState;
                    }
                    // Negative sanad numbers, and every Naama call, are reset to 0.
                    if (config.SanadNo < 0 || config.System == EnSystem.Naama)
                        config.SanadNo = 0;
                    //چک باید موجود باشد
                    //یک سند مالی برای آن ایجاد شود
                    var receptIonCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                    // The credit side takes the previous operation's debit accounts, so the cheque
                    // is moved out of wherever the last operation placed it; the default codings
                    // apply only when there is no previous operation.
                    var chequeMOperationBusiness = new ChequeMOperationBusiness(contextGuid)
                    {
                        Avale2re_Transfer = null,
                        CashierGuid = config.CashierGuid.Value,
                        DateM = config.DateM,
                        ContextGuid = contextGuid,
                        CreditMoeinGuid = oldOperation?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29978,
                        CreditTafsilGuid = oldOperation?.DebitTafsilGuid ?? ParentDefaults.TafsilCoding.CLSTafsil29766,
                        DateSabt = config.DateM,
                        DebitTafsilGuid = config.DebitTafsilGuid ?? oldOperation?.DebitTafsilGuid,
                        Guid = config.Guid ?? Guid.NewGuid(), //شاید خودم برای همگام سازی فرستاده باشم
                        GuidCheque = config.ChequeGuid,
                        IsCreditTafsilAffective = false,
                        IsDebitTafsilAffective = true,
                        Modified = DateTime.Now,
                        NewState = ENUMCheck.Vosool,
                        OldState = newState,
                        Ordinal = (short)ordinal,
                        SanadNO = config.SanadNo,
                        SanadSt = SanadSt.RoozNegar,
                        Status = true,
                        Description = config.Description,
                        SanadDesc = config.SanadDesc,
                        StatusId = config.SanadStatusId,
                        Price = receptIonCheck.Price
                    };
                    // When no description is given, one is built from the cheque's number, bank
                    // name and date.
                    if (string.IsNullOrEmpty(chequeMOperationBusiness.SanadDesc))
                    {
                        chequeMOperationBusiness.SanadDesc = "وصول کردن چک (" +
                                             receptIonCheck?.Number + ") " +
                                             receptIonCheck?.BankName + " سررسید " + receptIonCheck?.DateSh;
                    }
                    //انتخاب تفضیل بدهکار
                    var currentTafsil = await TafsilBusiness.GetAsync(contextGuid, default, chequeMOperationBusiness.DebitTafsilGuid ?? Guid.Empty, tranName, token);
                    // A missing tafsil queries with Guid.Empty.
                    var tafsilRelations =
                        await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, null, currentTafsil?.TafsilGroupGuid ?? Guid.Empty, token, tranName);
                    var graphGuid =
                        tafsilRelations?.FirstOrDefault()?.MoeinGuid;
                    // CLSMoein4 wins whenever it appears among the relations, even if it is not
                    // first, and is also used when no Moein is found; with relations [A,
                    // CLSMoein4] the debit Moein is CLSMoein4, not A.
                    if ((tafsilRelations?.Select(q => q.MoeinGuid)?.Contains(ParentDefaults.MoeinCoding.CLSMoein4) ?? false) ||
                        (graphGuid ?? Guid.Empty) == Guid.Empty)
                        graphGuid = ParentDefaults.MoeinCoding.CLSMoein4;
                    chequeMOperationBusiness.DebitMoeinGuid = graphGuid.Value;
                    //در اینجا می توان تعیین کرد بدهکار چیست
                    var resultSave = await chequeMOperationBusiness.SaveAsync(config.System, true, token, true, 10, tranName);
                    result.AddReturnedValue(resultSave);
                    if (result.HasError)
                        return result;
                    var sanad = resultSave.value;
                    result.value = sanad;
                    var __2 = await ClsCache.TransactionDestiny(contextGuid, tranName, result.HasError, false);
                    result.AddReturnedValue(__2);
                    //وصول آن باید در سند منظور شود
                    var forceUpdateConfig = new ViewChequeMForceUpdateConfig()
                    {
                        ChequeGuid = config.ChequeGuid,
                        Status = ENUMCheck.Vosool,
                        DateToPlace = chequeMOperationBusiness.DateM,
                        Place = currentTafsil?.Name
                    };
                    // The cached cheque view is forced to Vosool, with its place taken from the
                    // debit tafsil's name and its date from the operation date.
                    var __2_1 = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                    .ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName);
                    result.AddReturnedValue(__2_1);
                    if (result.HasError)
                        return result;
                    var chequeCache = ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation;
                    // The saved operation's cached row receives the number of the sanad created
                    // above.
                    var __6 = await chequeCache.SetSanadNoAsync(chequeMOperationBusiness.Guid, (await sanad.GetSanadNoAsync(token, tranName)), token, tranName);
                    result.AddReturnedValue(__6);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and recorded in the result instead of being rethrown,
                    // so callers must check HasError.
                    Log.Error(ex, "");
                    result.AddReturnedValue(ex);
                }
            }
            finally
            {
                // Only a transaction this call opened is finished here, and result.HasError
                // decides its outcome.
                if (hasStartedLocalTransaction && isSuccessFull)
                {
                    var __ = await ClsCache.TransactionDestiny(contextGuid, tranName, result.HasError, true);
                    result.AddReturnedValue(__);
                }
            }

            return result;
        }
    }
}
