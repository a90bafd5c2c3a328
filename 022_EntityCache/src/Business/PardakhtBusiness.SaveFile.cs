/*
 * Handles three jobs for a payment document. SaveFileAsync sends the file attachments added to or
 * removed from each item in CheckSh, Bank and Enteghal to BaseFileAttachmentBusiness.SaveAsync,
 * and merges every result into one ReturnedSaveFuncInfo. ResendNotSents waits briefly and then
 * runs four resend jobs at the same time. FromEditablePardakhtAsync attaches reception checks,
 * gets or creates the linked document, computes the Mablagh of its three Pardakht rows, and saves
 * and buffers the matching rows. Each method catches its exceptions and logs them, and the two
 * methods that return a result also add the exception to that result instead of rethrowing.
 */
using System;
using System.Runtime.CompilerServices;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Cheque;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using EntityCache.Business.Core;
using System.Linq;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using Serilog;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>
    {
        /// <summary>
        /// The collections are handled in the order CheckSh, Bank, Enteghal, and each SaveAsync
        /// call is awaited before the next starts. An exception stops all remaining items, but
        /// items already saved stay saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveFileAsync(CancellationToken token)
        {
            var ReturnedValue = new ReturnedSaveFuncInfo();
            try
            {
                // The comparison Any() == true treats a null collection the same as an empty one.
                if (this.CheckSh?.Any() == true)
                {
                    foreach (var item in this.CheckSh)
                    {
                        // An item qualifies when it has added files or removed files. A null
                        // RemovedFiles counts as none.
                        if ((item != null && item.AddedFiles.Any()) || item.RemovedFiles?.Any() == true)
                        {
                            // part refers to the same object as ReturnedValue, so every SaveAsync
                            // result is merged into the single value that is returned.
                            var part = ReturnedValue;
                            var toReturn = await BaseFileAttachmentBusiness.SaveAsync(ContextGuid, item.AddedFiles, item.RemovedFiles, token);
                            part.AddReturnedValue(toReturn);
                        }
                    }
                }
                if (this.Bank?.Any() == true)
                {
                    foreach (var item in this.Bank)
                    {
                        if ((item != null && item.AddedFiles.Any()) || item.RemovedFiles?.Any() == true)
                        {
                            var part = ReturnedValue;
                            var toReturn = await BaseFileAttachmentBusiness.SaveAsync(ContextGuid, item.AddedFiles, item.RemovedFiles, token);
                            part.AddReturnedValue(toReturn);
                        }
                    }
                }
                if (this.Enteghal?.Any() == true)
                {
                    foreach (var item in this.Enteghal)
                    {
                        if ((item != null && item.AddedFiles.Any()) || item.RemovedFiles?.Any() == true)
                        {
                            var part = ReturnedValue;
                            var toReturn = await BaseFileAttachmentBusiness.SaveAsync(ContextGuid, item.AddedFiles, item.RemovedFiles, token);
                            part.AddReturnedValue(toReturn);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ReturnedValue.AddReturnedValue(ex);
            }
            return ReturnedValue;
        }

        /// <summary>
        /// Returns nothing, because failures are only logged.
        /// </summary>
        public async Task ResendNotSents(CancellationToken token)
        {
            try
            {
                var cache = ClsCache.GetCache(ContextGuid);
                // Returns without resending when this context has no cache or the cache's buffer
                // token is cancelled. The token parameter is not checked here.
                if (cache == null || cache.BufferCancellationToken.IsCancellationRequested)
                    return;
                // The delay is not given the token, so this half-second wait cannot be cancelled.
                await Task.Delay(500);
                // The four resends run concurrently. If any of them throws, the awaited WhenAll
                // rethrows and the exception is logged below.
                await Task.WhenAll(KolBusiness
                    .ResendNotSents(ContextGuid, token),
                MoeinBusiness.ResendNotSentsAsync(ContextGuid, token),
                TafsilBusiness.ResendNotSentsAsync(ContextGuid, token),
                EntityCache.Business.Accounting.Coding.AccountBusiness.ResendNotSentsAsync(ContextGuid, PacketParser.Entities.EnSystem.None, token)
                );

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The compiler fills tranName with the caller's file path and lineNumber with its line.
        /// tranName is passed on to BufferAction. A system of None saves every row, and any other
        /// value saves only rows with that SanadSystem.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> FromEditablePardakhtAsync(bool isEbtal, CancellationToken token, [CallerFilePath] string tranName = "", [CallerLineNumber] int lineNumber = 0, EnSystem system = EnSystem.None)
        {
            var ReturnedValue = new ReturnedSaveFuncInfo();
            try
            {
                // src becomes Check_M whenever CheckM is non-null, even if it is empty. It is
                // later passed to BufferAction.
                var src = ENSource.Irrelevant;
                if (this.CheckM != null)
                {
                    src = ENSource.Check_M;
                    foreach (var item in this.CheckM)
                    {
                        // For an item that has only a temporary check, the first ReceptionCheck
                        // with the same ReceptionCheckTemp is linked to it and its remoteGuid is
                        // copied. If none matches, the item stays unchanged.
                        if (item.ReceptionCheck == null && item.ReceptionCheckTemp != null)
                        {
                            var EnsureCheck = ReceptionCheckBusiness.GetAll().FirstOrDefault(x => x.ReceptionCheckTemp == item.ReceptionCheckTemp);
                            if (EnsureCheck != null && item != null)
                            {
                                item.ReceptionCheck = EnsureCheck;
                                item.remoteGuid = EnsureCheck.remoteGuid;
                            }
                        }
                    }
                }

                // FixMandeAsync runs only for a numbered document that is not waiting for deletion
                // and not being voided.
                if (this.SanadNo > 0 && this.Status != DocStatus.WaitForDelete && !isEbtal)
                    await Sanad_DetBusiness.FixMandeAsync(null, token);

                // The result is recorded even when Value is null, but all the row work below is
                // skipped without a linked document.
                var toReturnSanadBusiness = await GetOrCreateLinkedSanadAsync(token, ContextGuid);
                if (toReturnSanadBusiness != null)
                    ReturnedValue.AddReturnedValue(toReturnSanadBusiness);
                if (toReturnSanadBusiness?.Value != null)
                {
                    await KolBusiness.SetDefaultAccCodeIdIfNull(this.AccCodeId, token);

                    // IM_Codes come from the BankD_M source. IS_Codes come from Check_Sh, using
                    // the CanalManbaId of the first CheckSh entry.
                    var IM_Codes = GetSanadCodes(Sanad_DetItemBusiness.GetISharedFCodeFromEnSource(ENSource.BankD_M)?.FCodeId.GetIntProperty());
                    var IS_Codes = GetSanadCodes(Sanad_DetItemBusiness.GetISharedFCodeFromEnSource(ENSource.Check_Sh, this.CheckSh?.FirstOrDefault()?.CanalManbaId)?.FCodeId.GetIntProperty());

                    IEnumerable<ChequeMOperationBusiness> chMOperations = null;
                    if (this.CheckM != null)
                    {
                        foreach (var chkM in this.CheckM)
                        {
                            // Each call is awaited in turn, and its result is discarded.
                            var x = await chkM.GetMojodiItemAsync(token);
                        }
                    }

                    IEnumerable<ChequeShOperationBusiness> chShOperations = null;

                    ReturnedValue.AddReturnedValue(toReturnSanadBusiness.Value.Sanad_Det.CreateRemainTafsil(false, token, "", system: EnSystem.Pardakht));

                    WriteToTBLEmployer(toReturnSanadBusiness);

                    // The three rows are looked up by source, Pardakht_M, Pardakht_Sh and
                    // Pardakht_H, with the same account code and codes.
                    var pardakhtMItem = Sanad_DetItemBusiness.FindItemFromSourceAndCheckKey(toReturnSanadBusiness.Value.Sanad_Det, ENSource.Pardakht_M, this, AccCodeId, GetSanadCodes(FCodeId), out var temp1);
                    var pardakhtShItem = Sanad_DetItemBusiness.FindItemFromSourceAndCheckKey(toReturnSanadBusiness.Value.Sanad_Det, ENSource.Pardakht_Sh, this, AccCodeId, GetSanadCodes(FCodeId), out var temp2);
                    var pardakhtHItem = Sanad_DetItemBusiness.FindItemFromSourceAndCheckKey(toReturnSanadBusiness.Value.Sanad_Det, ENSource.Pardakht_H, this, AccCodeId, GetSanadCodes(FCodeId), out var temp3);

                    // The bank-side amount is raised by any operation amounts, cast to int.
                    // IM_Codes.totalBedehkar is then added if the amount is still 0 or CheckM has
                    // no items. For example, with CheckM empty and totalBedehkar 300, Mablagh
                    // rises by 300. If CheckM has items and Mablagh is already 500, nothing more
                    // is added.
                    if (chMOperations?.Count() > 0 || IM_Codes?.totalBedehkar > 0 || IM_Codes?.totalBestankar > 0 || this.CheckM?.Any() == true)
                    {
                        foreach (var chMOp in chMOperations ?? Enumerable.Empty<ChequeMOperationBusiness>())
                            pardakhtMItem.Mablagh += (int)chMOp.Mablagh;
                        if (pardakhtMItem.Mablagh == 0 || this.CheckM?.Any() != true)
                            pardakhtMItem.Mablagh += IM_Codes?.totalBedehkar ?? 0;
                    }
                    // The check side uses the same rule, with IS_Codes and CheckSh.
                    if (chShOperations?.Count() > 0 || IS_Codes?.totalBedehkar > 0 || IS_Codes?.totalBestankar > 0 || this.CheckSh?.Any() == true)
                    {
                        foreach (var chShOp in chShOperations ?? Enumerable.Empty<ChequeShOperationBusiness>())
                            pardakhtShItem.Mablagh += (int)chShOp.Mablagh;
                        if (pardakhtShItem.Mablagh == 0 || this.CheckSh?.Any() != true)
                            pardakhtShItem.Mablagh += IS_Codes?.totalBedehkar ?? 0;
                    }
                    // The H row is filled only when some bank or check activity exists, Enteghal
                    // has items, and the H row's Mablagh is still 0.
                    if ((chMOperations?.Count() > 0 || chShOperations?.Count() > 0 || IM_Codes?.totalBedehkar > 0 || IM_Codes?.totalBestankar > 0 || this.CheckM?.Any() == true || IS_Codes?.totalBedehkar > 0 || IS_Codes?.totalBestankar > 0 || this.CheckSh?.Any() == true) &&
                        this.Enteghal?.Any() == true && pardakhtHItem?.Mablagh == 0)
                    {

                        // Only Enteghal entries that are Sanad_DetBusiness are summed, and an
                        // empty sum gives 0.
                        var enteghalMablagh = Convert.ToUInt64(Enteghal?.OfType<Sanad_DetBusiness>().Sum(p => p.Mablagh) ?? 0);

                        // When the bank side and the check side are both active, the H row takes
                        // the larger of the transfer sum and the M amount. For example, transfers
                        // of 700 and an M amount of 500 give 700. Otherwise it takes the transfer
                        // sum. Either way the value is cast to int.
                        if ((chMOperations?.Count() > 0 || IM_Codes?.totalBedehkar > 0 || IM_Codes?.totalBestankar > 0 || this.CheckM?.Any() == true) &&
                            (chShOperations?.Count() > 0 || IS_Codes?.totalBedehkar > 0 || IS_Codes?.totalBestankar > 0 || this.CheckSh?.Any() == true))
                            pardakhtHItem.Mablagh = (int)Math.Max(enteghalMablagh, Convert.ToUInt64(pardakhtMItem.Mablagh));
                        else
                            pardakhtHItem.Mablagh = (int)enteghalMablagh;
                    }

                    // Each row that passes the system filter is existence-checked and saved before
                    // it is buffered.
                    foreach (var item in toReturnSanadBusiness.Value.Sanad_Det)
                    {
                        if (system == EnSystem.None || system == item.SanadSystem)
                        {
                            await item.ExistanceCheckAsync(EnsureLoadedInside: true, token, ContextGuid);
                            ReturnedValue.AddReturnedValue(item.Save());
                            if (item is IEditableSimpleDelivery Ede)
                            {
                                // BufferSize is incremented atomically before each buffered Add
                                // action is queued, with isFromRelatedSanad true and isInThread
                                // false.
                                var x = System.Threading.Interlocked.Increment(ref BufferSize);
                                Log.Error($"this is issue 1 :{item.Mablagh} , {item.FCodeId}");
                                Ede.BufferAction(src, EnActionType.Add, token, tranName, isEbtal, isFromRelatedSanad: true, isInThread: false, system);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and added to the result, so the caller receives it
                // instead of a throw.
                Log.Error(ex, "");
                ReturnedValue.AddReturnedValue(ex);
            }
            return ReturnedValue;
        }
    }
}
