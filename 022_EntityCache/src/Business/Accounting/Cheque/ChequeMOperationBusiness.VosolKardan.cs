/*
 * Records the collection of a received cheque as a new cheque operation and posts its voucher. It
 * opens its own transaction when no name is given. It chains the new operation to the cheque's
 * previous one for ordinal, state and credit accounts, and picks the debit moein from the bank
 * tafsil's group relations. It then saves the operation and returns the resulting SanadBusiness.
 * Finally it force-updates the cheque view and writes the voucher number back onto the operation.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VosolKardanAsync(
            string contextGuid,
            ChequeMOperationConfig config,
            ChequeMOperationBusiness oldOperation = null,
            CancellationToken token = default,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction: it generates a name,
            // begins it and ends it in finally. Otherwise the caller's transaction is joined and
            // left open.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Set only after the begin step, so an exception thrown earlier, such as in the
            // cashier lookup, does not make finally end a transaction that was never begun.
            bool transactionHasBeenCreated = false;
            try
            {
                // These are defaults used when config gives none: ordinal 1 and old state
                // NotCheij. A previous operation replaces them below.
                int ordinal = config.Ordinal ?? 1;
                ENUMCheck oldState = config.OldState ?? ENUMCheck.NotCheij;
                // Only the Accounting system fills a missing cashier from the context's current
                // cashier.
                if(config.CashierGuid == null && config.System == EnSystem.Accounting)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;
                if (oldOperation == null)
                {
                    // With no previous operation passed in, it is looked up by cheque and
                    // config.Guid inside the same transaction.
                    oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid,null, token, tranName);
                }
                // The Service system keeps the config values. Otherwise a previous operation with
                // ordinal 2 and NewState X gives ordinal 3 and OldState X.
                if (oldOperation != null && config.System != EnSystem.Service)
                {
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }
                // A negative SanadNo is forced to 0, and so is any SanadNo under the Service
                // system.
                if (config.SanadNo < 0 || config.System == EnSystem.Service)
                {
                    config.SanadNo = 0;
                }
                var cheque = await ReceptionCheckBusiness.GetAsync(contextGuid,
                    config.ChequeGuid, token, tranName);
                // The credit side takes the previous operation's debit moein and tafsil, falling
                // back to default codes when there is no previous operation.
                ChequeMOperationBusiness op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = oldOperation?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29978,
                    CreditTafsilGuid = oldOperation?.DebitTafsilGuid ?? ParentDefaults.TafsilCoding.CLSTafsil29766,
                    DateSabt = config.DateM,
                    DebitTafsilGuid = config.DebitTafsilGuid ?? oldOperation?.DebitTafsilGuid,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = false,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.vagozarshode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Sanad,
                    Status = true,
                    Description = config.Description,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                };
                // When no voucher description is supplied, one is built from the cheque's number,
                // bank name and DateSh.
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = $"وصول کردن چک ({cheque?.Number}) {cheque?.BankName} سررسید {cheque?.DateSh}";
                }

                // Guid.Empty stands in for a missing debit tafsil, and also for a missing tafsil
                // group on the next line.
                var bankTafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.NaN, op.DebitTafsilGuid ?? Guid.Empty, tranName, token);
                var rel = (await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, null, bankTafsil?.TafsilGroupGuid ?? Guid.Empty, token, tranName));
                var defualtGuid = rel?.FirstOrDefault()?.MoeinGuid;
                var old = rel?.Select(q => q.MoeinGuid);
                var check = old?.Contains(ParentDefaults.MoeinCoding.CLSMoein4);
                // CLSMoein4 is chosen if it is among the group's moeins or if no moein is found;
                // otherwise the first relation's moein wins. Relations [A, CLSMoein4] give
                // CLSMoein4, relations [A, B] give A, and no relations give CLSMoein4.
                var test = (check == true || (defualtGuid ?? Guid.Empty) == Guid.Empty) ? ParentDefaults.MoeinCoding.CLSMoein4 : defualtGuid;

                op.DebitMoeinGuid = test.Value;
                // The saved voucher comes back in value. On error the method returns early, and
                // finally ends the owned transaction with HasError set.
                var o = await op.SaveAsync(config.System, true, token: token, tranName: tranName);
                res.AddReturnedValue(o);
                if (res.HasError)
                {
                    return res;
                }
                var sanad = (SanadBusiness)o.value;
                res.value = sanad;
                // An owned voucher posting is saved (not yet committed) before the cheque view is
                // force-updated; the finally block commits it.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                var fu = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.vagozarshode,
                    DateToPlace = op.DateM,
                    Place = bankTafsil?.Name,
                };
                // The view records the operation date and the bank tafsil's name as the cheque's
                // place. After this, the voucher number read from the saved voucher is stored on
                // the operation.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(fu, token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                // SanadNo update
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(
                            op.Guid, (await sanad.GetSanadNoAsync(token, tranName)), token, tranName));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to res instead of being rethrown, so callers see
                // them through HasError.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            } 
            finally
            {
                // An owned transaction is ended here with the accumulated HasError. A
                // caller-supplied transaction is left for the caller.
                if(autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;
        }

    }
}
