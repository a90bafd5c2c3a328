/*
 * Records the accounting operation that goes with a cheque's change of status, then pushes a
 * status back into the cached cheque view. GenerateOperationAsync compares the old and new status
 * and picks the branch for that pair. Most branches first call IncreaseOrinalAsync with the last
 * operation's ordinal, then one transition-specific helper, and all of them share one
 * ChequeMOperationConfig. Every helper's outcome is merged into a single ReturnedSaveFuncInfo,
 * which is also where exceptions end up.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using PacketParser.Filters.Configs;
using PacketParser.Entities.Interfaces.Accounting.Cheque;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation
    {
        /// <summary>
        /// Callers must check the returned info rather than catch exceptions. Unsupported pairs
        /// throw NotImplementedException inside the try, so they come back as errors in the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> GenerateOperationAsync(string contextGuid, ViewCheckMBusiness cheque, ChequeMOperationBusiness lastOperation, ENUMCheck oldSt, ENUMCheck newSt, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                // An unchanged status returns an empty result with no operation written and no
                // cache update.
                if (oldSt == newSt)
                    return result;
                // This is the base config passed to every helper. It holds the current cashier,
                // the Accounting system and the current time. Some branches overwrite fields on it
                // before their helper call.
                ChequeMOperationConfig defConfig = new ChequeMOperationConfig()
                {
                    ChequeGuid = cheque.Guid,
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    System = EnSystem.Accounting,
                    DateM = DateTime.Now
                };
                // This pair is re-routed through the ZamaneVosol case. For example,
                // VosolShodeBargashti to vosolshode lands in case ZamaneVosol with oldSt
                // VosolShodeBargashti, which calls VosolToVagozarAsync.
                if (oldSt == ENUMCheck.VosolShodeBargashti && newSt == ENUMCheck.vosolshode)
                {
                    newSt = ENUMCheck.ZamaneVosol;
                }
                // The status captured here is restored onto the cheque and written to the cache
                // after the switch, so whatever the helpers do to cheque.Status does not persist.
                ENUMCheck callStatus = cheque.Status;
                switch (newSt)
                {
                    case ENUMCheck.vosolshode:
                        if (oldSt == ENUMCheck.kharjshode)
                        {
                            // Each step uses the same ordinal step: it passes the last operation's
                            // Ordinal, or 0 when there is none. On error it returns before the
                            // transition's own operation is added.
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            result.AddReturnedValue(await OdatKharjShodeAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        else if (oldSt == ENUMCheck.ZamaneVosol)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            result.AddReturnedValue(await VagozarToMojodAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        else if (oldSt == ENUMCheck.bargashti)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            result.AddReturnedValue(await OdatBargashtiAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        else
                            throw new NotImplementedException($"{oldSt.GetDisplay()}==>{newSt.GetDisplay()}");
                        break;
                    case ENUMCheck.bargashti:
                        if (oldSt == ENUMCheck.kharjshode)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            result.AddReturnedValue(await BargashtZadanAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        else
                            throw new NotImplementedException($"{oldSt.GetDisplay()}==>{newSt.GetDisplay()}");
                        break;
                    case ENUMCheck.kharjshode:
                        if (oldSt == ENUMCheck.bargashti)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            result.AddReturnedValue(await BargashtiToBeforeStateAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        // These are separate ifs, but oldSt holds one value, so at most one runs.
                        // Any other old state adds nothing here, yet the cache update below still
                        // happens.
                        if (oldSt == ENUMCheck.vosolshode)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            // The branch rebuilds the operation from the first linked payment
                            // record. If there are no rows, or the master record is not found,
                            // only the ordinal step is recorded.
                            var pardakhtList = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, cheque.Guid, token, tranName);
                            if (pardakhtList != null && pardakhtList.Any())
                            {
                                var pardakhtBusiness = await PardakhtBusiness.GetAsync(contextGuid, pardakhtList.First().MasterGuid, true, token, tranName);
                                if (pardakhtBusiness != null)
                                {
                                    // The payment's date, user and SanadNo replace the base config
                                    // values, and Ordinal is fixed at 1.
                                    defConfig.Ordinal = 1;
                                    defConfig.DateM = pardakhtBusiness.DateM;
                                    defConfig.CashierGuid = pardakhtBusiness.UserGuid;
                                    defConfig.SanadNo = pardakhtBusiness.SanadNo;
                                    result.AddReturnedValue(await KharjKardanAsync(contextGuid, defConfig, pardakhtBusiness.Guid, pardakhtBusiness.MoeinGuid, pardakhtBusiness.TafsilGuid, 1, token, tranName, true));
                                }
                            }
                        }
                        if (oldSt == ENUMCheck.ZamaneVosol)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            // The ordinal is one less than the last operation's, with 1 as the
                            // fallback. For example, a last Ordinal of 5 gives 4. A null
                            // lastOperation or an Ordinal of 0 makes the lifted comparison false,
                            // which yields 1.
                            defConfig.Ordinal = Convert.ToInt32(lastOperation?.Ordinal > 0 ? lastOperation.Ordinal - 1 : 1);
                            result.AddReturnedValue(await OdatKharjShodeAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        break;
                    case ENUMCheck.VosolShodeBargashti:
                        // Only ZamaneVosol is handled as a source here; other old states add no
                        // operation.
                        if (oldSt == ENUMCheck.ZamaneVosol)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            result.AddReturnedValue(await VosolKardanAsync(contextGuid, defConfig, lastOperation, token, tranName));
                        }
                        break;
                    case ENUMCheck.ZamaneVosol:
                        if (oldSt == ENUMCheck.vosolshode)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            // This branch requires lastOperation. A null one raises an exception
                            // that the catch block turns into a result error.
                            defConfig.DebitTafsilGuid = lastOperation.CreditTafsilGuid;
                            defConfig.OldState = ENUMCheck.vosolshode;
                            result.AddReturnedValue(await VagozarKardanAsync(contextGuid, defConfig, token, tranName));
                        }
                        if (oldSt == ENUMCheck.VosolShodeBargashti)
                        {
                            result.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid, lastOperation?.Ordinal ?? 0, tranName, token));
                            if (result.HasError)
                                return result;
                            // Unlike the other helpers, this call gets an explicit 0 and not
                            // lastOperation.
                            result.AddReturnedValue(await VosolToVagozarAsync(contextGuid, defConfig, 0, token, tranName));
                        }
                        break;
                    case ENUMCheck.batelshode:
                        // This is the one branch that skips the ordinal step before its helper
                        // call.
                        if (oldSt == ENUMCheck.vosolshode)
                        {
                            result.AddReturnedValue(await EbtalAsync(contextGuid, defConfig, token, tranName, EnSystem.Accounting));
                        }
                        break;
                    default:
                        throw new NotImplementedException($"{oldSt.GetDisplay()}==>{newSt.GetDisplay()}");
                }
                // The status captured before the switch is put back on the view object.
                cheque.Status = callStatus;
                // The cached view is force-updated with that same captured status, not with newSt.
                ViewChequeMForceUpdateConfig ViewChequeMConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = defConfig.ChequeGuid
                    ,
                    Status = callStatus
                };
                // The cache update's outcome is merged into the result, so a failed cache write
                // shows up as an error even after the operations were added.
                result.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(ViewChequeMConfig, token, tranName));
            }
            catch (Exception ex)
            {
                // When an exception occurs, the status restore and cache update above are skipped.
                // The exception is logged and recorded under this method's name.
                Log.Error(ex, "");
                result.AddReturnedValue(ex, "", "GenerateOperationAsync");
            }
            return result;
        }
    }
}
