/*
 * Keeps cheque statuses in step with a payment document when it is saved or cancelled (isEbtal).
 * It first rejects a CheckM list that holds the same cheque guid twice. On save, it compares
 * CheckM with the previous version in _oldPardakht: dropped received cheques go back to
 * AvalibleInMe and lose their payment operations, while new ones become PaidByMe and get their
 * operation record aligned with this document's accounts and number. It then loads the stored
 * CheckSh rows for this document and either removes each row's latest operation or moves its
 * status to AnotherCoupon. Every save and remove result is gathered into one ReturnedSaveFuncInfo,
 * and exceptions are logged and added to it instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IChangeIntegrity, IBaseKhazane
    {
        #region [Methods]
        /// <summary>
        /// The same tranName is passed to every load, save and remove below, so all of them use the
        /// named transaction the caller supplies.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateCheckStatusAsync(EnSystem system, CancellationToken token, bool isEbtal = false,
            string tranName = "")
        {
            // Collects each step's outcome and is returned even when a step throws, so callers
            // must inspect it rather than rely on an exception.
            ReturnedSaveFuncInfo returnValue = new ReturnedSaveFuncInfo();
            try
            {
                // Read once for the whole call: when it is Client, every record saved below is
                // also flagged ServerStatus Send.
                var source = ClsCache.GetCache(ContextGuid).Source;
                {
                    // Example: CheckM guids A, B, A group to (A,2) and (B,1), so A is reported;
                    // the throw happens before any save, so nothing is changed.
                    var dup = CheckM?.GroupBy(p => p.GuidCheck)
                        .Select(p => new Tuple<Guid, int>(p.Key, p.Count()))
                        .Where(p => p.Item2 > 1);
                    if (dup != null && dup.Any())
                        throw new Exception("اسناد دریافتنی ذیل بیش از یکبار در برگه پرداخت درج شده اند\r\n" + string.Join(",", dup.Select(p => p.Item1)));
                }
                #region [ChequeM]
                // Save path only: releases cheques that were in the previous version of this
                // payment but are no longer listed.
                if (!isEbtal)
                {
                    foreach (var item in _oldPardakht?.CheckM ?? new List<PardakhtCheckMBusiness>())
                    {
                        if (CheckM != null && CheckM.Any(p => p.GuidCheck == item.GuidCheck))
                            continue;
                        var rc = await ReceptionCheckBusiness.GetAsync(ContextGuid, item.GuidCheck, token, tranName);
                        rc.Status = ENUMCheck.AvalibleInMe;
                        if (source == ENSource.Client)
                            rc.ServerStatus = ServerStatusForClient.Send;
                        returnValue.AddReturnedValue(await rc.SaveAsync(system, token: token, tranName: tranName));
                        // Narrowed to operations of this document that moved the cheque from
                        // AvalibleInMe to PaidByMe, which are the ones this payment created.
                        var chequeM = (await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter()
                        {
                            AsGuid = Guid,
                            AsType = Document.ChequeHaveToBePaidByMe,
                            ChequeGuid = item.GuidCheck
                        }, token, tranName))?.Where(q => q.OldState == ENUMCheck.AvalibleInMe && q.NewState == ENUMCheck.PaidByMe);
                        if (chequeM != null && chequeM.Any())
                            foreach (var operation in chequeM)
                                returnValue.AddReturnedValue(await operation.RemoveAsync(system, false, ENUMCheck.AvalibleInCustomer, token: token, tranName: tranName));
                    }
                }
                #endregion

                #region [ChequeH]
                // On save, this section is skipped entirely when the calling system is Cheques.
                if (!isEbtal && system != EnSystem.Cheques)
                {
                    foreach (var item in CheckM ?? new List<PardakhtCheckMBusiness>())
                    {
                        // Comparing with != true treats a missing old version or old list as "not
                        // present", so with no _oldPardakht every listed cheque is marked
                        // PaidByMe.
                        if (_oldPardakht?.CheckM?.Any(p => p.GuidCheck == item.GuidCheck) != true)
                        {
                            var rc = await ReceptionCheckBusiness.GetAsync(ContextGuid, item.GuidCheck, token, tranName);
                            if (rc != null)
                            {
                                rc.Status = ENUMCheck.PaidByMe;
                                if (source == ENSource.Client)
                                    rc.ServerStatus = ServerStatusForClient.Send;
                                returnValue.AddReturnedValue(await rc.SaveAsync(system, token: token, tranName: tranName));
                            }
                        }
                        // SingleOrDefault throws if more than one operation matches, and that
                        // exception ends the whole method through the catch below.
                        var chequeM = (await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter()
                        {
                            AsType = Document.ChequeHaveToBePaidByMe,
                            ChequeGuid = item.GuidCheck,
                            LastStatus = ENUMCheck.PaidByMe,
                            AsGuid = Guid
                        }, token, tranName))?.SingleOrDefault();
                        if (chequeM != null)
                        {
                            // The record is written only when the detail account, ledger account,
                            // document number or guid differ.
                            if (chequeM.DebitTafsilGuid != TafsilGuid || chequeM.DebitMoeinGuid != MoeinGuid || chequeM.SanadNO != SanadNo || chequeM.AsGuid != Guid)
                            {
                                chequeM.DebitTafsilGuid = TafsilGuid;
                                chequeM.DebitMoeinGuid = MoeinGuid;
                                chequeM.SanadNO = SanadNo;
                                chequeM.AsGuid = Guid;
                                returnValue.AddReturnedValue(await chequeM.SaveAsync(system, token: token, tranName: tranName, register: true));
                            }
                        }
                    }
                }
                #endregion

                #region [ChequeSh]
                // Cancellation path: every cheque in the current list returns to AvalibleInMe,
                // whether or not it was in an older version; no ChequeM operations are removed
                // here.
                if (isEbtal)
                {
                    foreach (var item in CheckM ?? new List<PardakhtCheckMBusiness>())
                    {
                        var rc = await ReceptionCheckBusiness.GetAsync(ContextGuid, item.GuidCheck, token, tranName);
                        rc.Status = ENUMCheck.AvalibleInMe;
                        if (source == ENSource.Client)
                            rc.ServerStatus = ServerStatusForClient.Send;
                        returnValue.AddReturnedValue(await rc.SaveAsync(system, token: token, tranName: tranName));
                    }
                }
                // Loaded before branching because both the cancellation and the save path walk
                // these stored rows, keyed by this document's Guid.
                var checkSh = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, Guid, token, tranName);
                if (isEbtal)
                {
                    foreach (var item in checkSh ?? new List<PardakhtCheckShBusiness>())
                    {
                        // Each row is loaded again by its own Guid, so status decisions use the
                        // stored record rather than the list entry.
                        var sh = await PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid, token, tranName);
                        if (sh.Status == ENCheckSHStatus.AnotherCoupon)
                        {
                            // Only the operation with the highest Ordinal is removed, undoing the
                            // last step of that cheque and leaving earlier ones.
                            var chequeShOperations = (await ChequeShOperationBusiness.GetAllAsync(ContextGuid,
                                new ChequeShOperationFilter()
                                {
                                    ChequeGuid = sh.Guid

                                }, token, tranName))?.OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (chequeShOperations != null)
                            {
                                returnValue.AddReturnedValue(await chequeShOperations.RemoveAsync(token: token, tranName: tranName));
                            }
                        }
                        else if (sh.Status == ENCheckSHStatus.PardakhtCheck)
                        {
                            // A row still in PardakhtCheck state is released by moving it to
                            // AnotherCoupon and saving it.
                            sh.Status = ENCheckSHStatus.AnotherCoupon;
                            if (source == ENSource.Client)
                                sh.ServerStatus = ServerStatusForClient.Send;
                            returnValue.AddReturnedValue(await sh.SaveAsync(system, token: token, tranName: tranName));
                        }
                        else
                        {
                            // During cancellation an unexpected status is only recorded as an
                            // error, and the loop goes on to the next row.
                            returnValue.AddError(
                                $"ChequeSh \r\n Status:{sh.Status.GetDisplay()} \r\n MasterGuid: {Guid}");
                        }
                    }
                }
                else
                {
                    // Keeps stored rows whose Guid is absent from the current CheckSh; if CheckSh
                    // is null, ?? false keeps them all. Example: stored X and Y with current Y
                    // leaves only X.
                    checkSh = checkSh?.Where(q => !(CheckSh?.Select(u => u.Guid).Contains(q.Guid) ?? false)).ToList();
                    foreach (var item in checkSh ?? new List<PardakhtCheckShBusiness>())
                    {
                        var sh = await PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid, token, tranName);
                        if (sh.Status == ENCheckSHStatus.AnotherCoupon)
                        {
                            var chequeShOperations = (await ChequeShOperationBusiness.GetAllAsync(ContextGuid,
                                new ChequeShOperationFilter()
                                {
                                    ChequeGuid = sh.Guid

                                }, token, tranName))?.OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (chequeShOperations != null)
                            {
                                returnValue.AddReturnedValue(await chequeShOperations.RemoveAsync(token: token, tranName: tranName));
                            }
                        }
                        else if (sh.Status == ENCheckSHStatus.PardakhtCheck)
                        {
                            sh.Status = ENCheckSHStatus.AnotherCoupon;
                            if (source == ENSource.Client)
                                sh.ServerStatus = ServerStatusForClient.Send;
                            returnValue.AddReturnedValue(await sh.SaveAsync(system, token: token, tranName: tranName));
                        }
                        else
                        {
                            // Unlike the cancellation branch, an unexpected status here throws,
                            // stopping the remaining rows; the catch then records it, and results
                            // already added stay in returnValue.
                            throw new ArgumentException(
                                $"ChequeSh \r\n Status:{sh.Status.GetDisplay()} \r\n MasterGuid: {Guid}");
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // The exception is folded into the result and logged, so the method itself does
                // not throw.
                returnValue.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return returnValue;
        }
        #endregion
    }
}
