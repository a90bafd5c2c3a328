/*
 * Records one step in a cheque's operation history when its state changes from oldSt to newSt,
 * then writes a status back into the cached cheque view. A ChequeMOperationConfig is filled with
 * defaults, and the switch picks a helper from the pair of states, which depends on newSt and then
 * oldSt. Most branches first call IncreaseOrinalAsync with the last operation's ordinal and stop
 * early if that reports an error. Results and errors from every call gather in one
 * ReturnedSaveFuncInfo. Exceptions, including NotImplementedException for pairs the switch
 * rejects, are logged and added to that result instead of being thrown to the caller.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation
    {
        /// <summary>
        /// lastOperation may be null in most branches, where the ordinal it supplies falls back to
        /// 0; contextGuid chooses both the current cashier and the cache, and token and tranName
        /// are passed unchanged to every awaited call.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> GenerateOperationAsync(string contextGuid, ChequeBusiness cheque, ENUMCheck oldSt, ENUMCheck newSt,
            ChequeMOperationBusiness lastOperation, CancellationToken token, string tranName)
        {
            var retVal = new ReturnedSaveFuncInfo();
            try
            {
                // When nothing changes, an empty result comes back and nothing is written, not
                // even the cache update at the end.
                if (oldSt == newSt) return retVal;

                // These are defaults: the ToBepaid branches replace Ordinal, and the branch from
                // bargashti also replaces DateM and CashierGuid with values from the payment
                // record.
                var cMO = new ChequeMOperationConfig
                {
                    ChequeGuid = cheque.Guid,
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    System = EnSystem.Accounting,
                    DateM = DateTime.Now,
                };

                // Guaranteed to bargashti is rewritten as Guaranteed to Returned_To, so it is
                // handled by the Guaranteed branch under the Returned_To case and reaches
                // VosolToVagozarAsync.
                if (oldSt == ENUMCheck.Guaranteed && newSt == ENUMCheck.bargashti)
                {
                    newSt = ENUMCheck.Returned_To;//Baraye Back Be Vosol Kardan
                }

                // Captured before any helper runs, so the final cache update uses the status the
                // cheque had on entry.
                var oldStatus = cheque.Status;

                switch (newSt)
                {
                    #region New State == Enteghali
                    case ENUMCheck.bargashti:
                        if (oldSt == ENUMCheck.ToBepaid)
                        {
                            // Each branch follows the same order: bump ordinals starting from the
                            // last operation's ordinal (0 if there is none), return at once on
                            // error, and only then write the new operation.
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));
                            if (retVal.HasError)
                            {
                                return retVal;
                            }

                            retVal.AddReturnedValue(await OdatKharjShodeAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }
                        else if (oldSt == ENUMCheck.Returned_To)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));
                            if (retVal.HasError)
                            {
                                return retVal;
                            }

                            retVal.AddReturnedValue(await VagozarToMojodAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }
                        else if (oldSt == ENUMCheck.Returned_From)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));
                            if (retVal.HasError)
                            {
                                return retVal;
                            }

                            retVal.AddReturnedValue(await OdatBargashtiAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }
                        else
                        {
                            // Any other old state is rejected here; the catch below turns the
                            // exception into an error in the result.
                            throw new NotImplementedException(oldSt.GetDisplay() + "==>" + newSt.GetDisplay());
                        }
                        break;
                    #endregion
                    #region New State == SandogPasKhorde
                    case ENUMCheck.Returned_From:
                        if (oldSt == ENUMCheck.ToBepaid)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));
                            if (retVal.HasError)
                            {
                                return retVal;
                            }

                            // Returned_From can only be reached from ToBepaid.
                            retVal.AddReturnedValue(await BargashtZadanAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }
                        else
                        {
                            throw new NotImplementedException(oldSt.GetDisplay() + "==>" + newSt.GetDisplay());
                        }
                        break;
                    #endregion
                    #region New State == MojodVaPardakhtNashode
                    case ENUMCheck.ToBepaid:
                        if (oldSt == ENUMCheck.Returned_From)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));
                            if (retVal.HasError)
                            {
                                return retVal;
                            }

                            retVal.AddReturnedValue(await BargashtiToBeforeStateAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }

                        // These three checks are separate ifs, but only one can match a given
                        // oldSt; any other old state writes nothing and goes straight to the cache
                        // update.
                        if (oldSt == ENUMCheck.bargashti)
                        {
                            // Unlike the other branches, no ordinal bump happens without a last
                            // operation, so the HasError check below then sees only earlier
                            // results.
                            if (lastOperation != null)
                            {
                                retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                    lastOperation.Ordinal, tranName, token));
                            }

                            if (retVal.HasError) return retVal;

                            var pCheck = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, cheque.Guid, token, tranName);
                            // Only the first PardakhtCheckM record is used; its master Pardakht
                            // supplies the date, the cashier (its UserGuid), SanadNo and the Moein
                            // and Tafsil accounts, and the ordinal is fixed at 1. If no record or
                            // no master is found, no operation is written.
                            if (pCheck != null && pCheck.Any())
                            {
                                var parFst = await PardakhtBusiness.GetAsync(contextGuid, pCheck.First().MasterGuid,
                                        true, token, tranName);

                                if (parFst != null)
                                {
                                    cMO.Ordinal = 1;
                                    cMO.DateM = parFst.DateM;
                                    cMO.CashierGuid = parFst.UserGuid;
                                    cMO.SanadNo = parFst.SanadNo;
                                    retVal.AddReturnedValue(await KharjKardanAsync(contextGuid, cMO, parFst.Guid,
                                        parFst.MoeinGuid, parFst.TafsilGuid, 1, token, tranName));

                                }
                            }


                        }
                        if (oldSt == ENUMCheck.Returned_To)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));

                            if (retVal.HasError) return retVal;

                            // Example: a last ordinal of 5 gives 4; a last ordinal of 0 or less,
                            // or no last operation at all (the lifted comparison on null is
                            // false), gives 1.
                            cMO.Ordinal = lastOperation?.Ordinal > 0 ? (short)(lastOperation.Ordinal - 1) : (short)1;
                            retVal.AddReturnedValue(await OdatKharjShodeAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }
                        break;
                    #endregion
                    #region New State == zemanat
                    // Guaranteed is only entered from Returned_To; other old states write nothing.
                    case ENUMCheck.Guaranteed:
                        if (oldSt == ENUMCheck.Returned_To)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));

                            if (retVal.HasError) return retVal;

                            retVal.AddReturnedValue(await VosolKardanAsync(contextGuid, cMO, lastOperation, token, tranName));
                        }
                        break;
                    #endregion
                    #region New State == VosolKardan 
                    case ENUMCheck.Returned_To:
                        if (oldSt == ENUMCheck.bargashti)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));

                            if (retVal.HasError) return retVal;

                            // The new operation debits the Tafsil that the last operation
                            // credited, and records bargashti as its old state.
                            cMO.DebitTafsilGuid = lastOperation.CreditTafsilGuid;
                            cMO.OldState = ENUMCheck.bargashti;
                            retVal.AddReturnedValue(await VagozarKardanAsync(contextGuid, cMO, token, tranName));
                        }

                        // This branch also serves the Guaranteed to bargashti change that was
                        // rewritten above.
                        if (oldSt == ENUMCheck.Guaranteed)
                        {
                            retVal.AddReturnedValue(await IncreaseOrinalAsync(contextGuid, cheque.Guid,
                                lastOperation == null ? (short)0 : lastOperation.Ordinal,
                                tranName, token));

                            if (retVal.HasError) return retVal;

                            retVal.AddReturnedValue(await VosolToVagozarAsync(contextGuid, cMO, 0, token, tranName));
                        }

                        break;
                    #endregion
                    #region New State == Delete
                    // Deleting skips the ordinal bump and passes the system set on the config,
                    // Accounting; only bargashti can be deleted here.
                    case ENUMCheck.Deleted:
                        if (oldSt == ENUMCheck.bargashti)
                        {
                            retVal.AddReturnedValue(await EbtalAsync(contextGuid, cMO, token, tranName,
                                cMO.System));
                        }

                        break;
                    #endregion
                    #region None
                    // Every new state without its own case throws, and the catch reports it as an
                    // error.
                    default:
                        throw new NotImplementedException(oldSt.GetDisplay() + "==>" + newSt.GetDisplay());
                        #endregion
                }


                // The cheque object goes back to its entry status, and that same status is forced
                // into the cached view. This still runs when a helper added an error, because only
                // IncreaseOrinalAsync errors return early.
                cheque.Status = oldStatus;
                var mainCM = new ViewChequeMForceUpdateConfig
                { ChequeGuid = cMO.ChequeGuid, Status = oldStatus };
                // The repository comes from the cache for this contextGuid, so the update affects
                // only that context's cache.
                retVal.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                    .ForceUpdateChecqueStatusAsync(mainCM, token, tranName));
                cMO = null;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and stored in the result, so
                // callers must check HasError rather than catch.
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            return retVal;
        }
    }
}
