/*
 * Returns a cheque to the REC_AVL state and records the change as a cheque operation. It runs
 * inside the caller's transaction, or opens its own when no name is given. It reads the cheque's
 * last operation to get the next ordinal and the old state, then loads the reception cheque and
 * builds the new operation row. What happens next depends on the cheque's Aval2re flag and the
 * cache source. For BPms it saves a voucher or the reception master and returns early. Otherwise
 * it picks the credit accounts, saves the operation, updates the cheque view status and stores the
 * voucher number on the row.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Sanad;
using Newtonsoft.Json;
using PacketParser.DefaultsCoding;
using PacketParser.Filters.Configs;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque;

/// <summary>
///     <see cref="IChequeMOperation" />
/// </summary>
public partial class ChequeMOperationBusiness : IChequeMOperation
{

    public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BatelToMojodAsync(string tranName, string contextGuid, ChequeMOperationConfig config, CancellationToken token)
    {
        ReturnedSaveFuncInfoWithValue<SanadBusiness> returnedValue = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();

        // An empty or null name means this call owns the transaction. A fresh Guid string becomes
        // its name, and only this call finishes it in the finally block.
        bool isNewTransaction = string.IsNullOrEmpty(tranName);
        if (isNewTransaction)
            tranName = Guid.NewGuid().ToString();

        // This is set only after any Begin call has returned. If BeginTransactionAsync throws, the
        // finally block does not try to end a transaction that never started.
        bool isLastStatementIsTr = false;
        try
        {
            ENUMCheck oldState = ENUMCheck.Nothing;
            short ordinal = 1;
            var source = ClsCache.GetCache(contextGuid).Source;
            // Only AnbarPlus gets a default cashier. Other systems must supply CashierGuid,
            // because the row built below reads it with .Value.
            if (config.CashierGuid == null && config.System == EnSystem.AnbarPlus)
                config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

            if (isNewTransaction)
            {
                returnedValue.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            }

            isLastStatementIsTr = true;

            // The query is scoped to this cheque and voucher Guid and runs inside the same
            // transaction. So it sees rows written earlier in that transaction.
            var lastOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, guidSanad: config.Guid, tranName: tranName, token: token);
            if (lastOperation != null)
            {
                // The ordinal continues the cheque's history. If the last operation has ordinal 3,
                // this one gets 4. With no previous operation, the ordinal stays 1 and the old
                // state stays Nothing.
                ordinal = (short)(lastOperation.Ordinal + 1);
                oldState = lastOperation.NewState;
            }

            var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

            // The debit side and the price come from the reception cheque. The credit side is
            // filled in by the branches below.
            var tList = new ChequeMOperationBusiness(contextGuid: contextGuid)
            {
                Avale2re_Transfer = null,
                CashierGuid = config.CashierGuid!.Value,
                DateM = config.DateM,
                ContextGuid = contextGuid,
                DateSabt = config.DateM,
                Guid = config.Guid ?? Guid.NewGuid(),
                GuidCheque = config.ChequeGuid,
                IsCreditTafsilAffective = true,
                IsDebitTafsilAffective = true,
                Modified = DateTime.Now,
                NewState = ENUMCheck.REC_AVL,
                OldState = oldState,
                Ordinal = ordinal,
                SanadNO = config.SanadNo,
                SanadSt = SanadSt.Temporary,
                Status = true,
                Description = config.Description,
                DebitMoeinGuid = receptionCheque.DebitMoeinGuid,
                DebitTafsilGuid = receptionCheque.DebitTafsilGuid,
                SanadDesc = config.SanadDesc,
                StatusId = config.SanadStatusId,
                Price = receptionCheque.Price,
            };

            // A default voucher description is used only when the config gives none. It is built
            // from the cheque number, the bank name and the due date.
            if (string.IsNullOrEmpty(tList.SanadDesc))
                tList.SanadDesc = $"تبدیل چک ابطال شده به موجود چک ({receptionCheque?.Number}) {receptionCheque?.BankName} سررسید {receptionCheque?.DateSh}";

            if (receptionCheque.Aval2re)
            {
                // On BPms the view status is forced first. A new voucher is then generated for the
                // reception cheque and saved, linked to the reception document. The operation row
                // in tList is never saved on this path.
                if (source == ENSource.BPms)
                {
                    var viewCheckMForceUpdateConfig = new ViewChequeMForceUpdateConfig() { ChequeGuid = config.ChequeGuid, Status = ENUMCheck.REC_AVL };
                    returnedValue.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(viewCheckMForceUpdateConfig, token: token, tranName: tranName));
                    if (returnedValue.HasError) return returnedValue;

                    tList.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15;
                    // The reception cheque takes the next voucher number before its voucher is
                    // generated.
                    receptionCheque.SanadNo = await SanadBusiness.NextIdAsync(contextGuid, token, tranName);
                    var sanad = await receptionCheque.GenerateSanadA2reAsync(config.System, token, tranName);
                    var coverList = await tList.GetSanadCoverListAsync(config.System, token, tranName);
                    returnedValue.AddReturnedValue(await sanad.SaveAsync(config.System, token, true, true, tranName, coverList,
                        new[] { new Tuple<Document, Guid>(Document.ReceptionCheck, receptionCheque.Guid) }));
                    return returnedValue;
                }
                else
                {
                    // Outside BPms, the credit side uses the cheque's A2re accounts.
                    // CreditA2reMoeinGuid must have a value here.
                    tList.CreditMoeinGuid = receptionCheque.CreditA2reMoeinGuid!.Value;
                    tList.CreditTafsilGuid = receptionCheque.CreditA2reTafsilGuid;
                }
            }
            else
            {
                var retList = await receptionCheque.GetReceptionMasterAsync(config.System, token, tranName);

                if (source == ENSource.BPms)
                {
                    // On BPms the cheque's status is changed inside its reception master, and the
                    // master is saved instead of an operation row. If the master's list lacks the
                    // cheque, the cheque is added with the new status.
                    var item = retList
                        ?.ListCheck
                        ?.FirstOrDefault(p => p.Guid == receptionCheque.Guid);

                    if (item is not null) item.Status = ENUMCheck.REC_AVL;
                    else
                    {
                        receptionCheque.Status = ENUMCheck.REC_AVL;
                        retList.AddToDetList(receptionCheque, config.System, token: token);
                    }

                    returnedValue.AddReturnedValue(await retList.SaveAsync(config.System, disableCheckDateValidation: false, priority: Priority.Normal, ignoreActionCheck: true, tranName: tranName, token: token));
                    return returnedValue;
                }
                else
                {
                    // If the master or its Moein is missing, the credit side falls back to the
                    // CLSMoein9 default, and the credit tafsil may stay null.
                    tList.CreditMoeinGuid = retList?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    tList.CreditTafsilGuid = retList?.TafsilGuid;
                }
            }


            var saveResult = await tList.SaveAsync(config.System, true, token, true, 10, tranName);
            returnedValue.AddReturnedValue(saveResult);
            // When the save fails, the method stops here. A transaction it owns is still ended in
            // finally with the error flag set.
            if (returnedValue.HasError) return returnedValue;

            var ch = saveResult.value;
            returnedValue.value = ch;

            // This runs only after a successful save, so the error flag passed is false at this
            // point.
            returnedValue.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, returnedValue.HasError, false));

            var viewChequeMForceUpdateConfig = new ViewChequeMForceUpdateConfig() { ChequeGuid = config.ChequeGuid, Status = ENUMCheck.REC_AVL };
            // The view update and the voucher-number write both run after TransactionDestiny. They
            // still pass tranName.
            returnedValue.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(viewChequeMForceUpdateConfig, token: token, tranName: tranName));
            if (returnedValue.HasError) return returnedValue;

            // The voucher number is read from the saved object and written onto the operation row
            // by the row's Guid.
            returnedValue.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(tList.Guid, await ch.GetSanadNoAsync(token, tranName), token, tranName));
        }
        catch (Exception exc)
        {
            Log.Error(exc, "");
            // Exceptions are not rethrown. They are added to the returned result, so callers must
            // check HasError.
            returnedValue.AddReturnedValue(exception: exc);
        }
        finally
        {
            // This also runs after the early returns in the BPms branches. It passes the final
            // error state for a transaction opened here.
            if (isNewTransaction && isLastStatementIsTr) returnedValue.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, returnedValue.HasError, true));
        }

        return returnedValue;
    }
}
