/*
 * Saves a SanadBusiness instance inside a per-SanadNo lock and a database transaction, then runs
 * follow-up work. SaveAsync takes the lock and begins a transaction if the caller gave no name. It
 * reloads the old state, validates, updates the account database, and writes through the cache
 * repository only in certain source and item cases. It then adjusts the AnbarGardani date and
 * attachment references, and commits or rolls back in finally. After a successful self-owned save
 * outside Buffer, UpdateAllStatusReportAsync runs unawaited and moves due records to their target
 * status.
 */
using EntityCache.Business.Report;
using EntityCache.Entities;
using PacketParser;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static EntityCache.Interfaces.ISanadBusiness;
using Serilog.Core;
using PacketParser.Filters;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.Entities.MetaData;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting;
using EntityCache.Models;

namespace EntityCache.Business
{
    public partial class SanadBusiness : ISanad, ISanadBusiness,
        ISyncFromClient2Server<SanadBusiness>, IHasSanadStatusReport
    {
        #region Methods Save async

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool isAutomaticSanad, string tranName = "",
                  IEnumerable<ViewSanadDetailCoverBusiness> lst = null, bool awaitOnSemaphore = false,
           Tuple<Document, Guid>[] autoSanadItemsForSave = null)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("SaveAsync"))
            {
                ReturnedSaveFuncInfo valueToReturn = new ReturnedSaveFuncInfo();
                // An empty tranName means this call owns the transaction: it begins it here and
                // decides commit or rollback in finally. A caller-supplied name leaves both to the
                // caller.
                var isTranCreatedHere = string.IsNullOrEmpty(tranName);
                if (isTranCreatedHere)
                    tranName = $"{nameof(SanadBusiness)}_Save_{Guid.NewGuid()}";

                // This check runs before the lock or the try, so an empty list throws with no lock
                // held and no transaction to settle.
                if (autoSanadItemsForSave == null || !autoSanadItemsForSave.Any())
                    throw new ArgumentException("please fill list of AsGuid/AsType items.");

                // Saves that share a SanadNo get the same semaphore item, so they run one at a
                // time. Different numbers do not block each other.
                var sanadNoLock = await _sanadNoSemaphores.GetItemAsync(SanadNo.ToString(), "",
                    ClsCache.GetCache(ContextGuid)?.BufferCancellationToken ?? new CancellationToken(), token);

                try
                {
                    try
                    {
                        // awaitOnSemaphore, a label and a limit of 5 * 60 * 1000 = 300,000 ms
                        // (five minutes) are passed to the guard. The lock is released when the
                        // using block ends, including on early returns.
                        using (var semaphoreLock = await PacketParser.Utilities.GaurdAsync(
                            sanadNoLock.Semaphore,
                            awaitOnSemaphore, "SanadBusiness/SaveAsync", 5 * 60 * 1000,
                            token))
                        {
                            if (semaphoreLock.Token.IsCancellationRequested)
                                return valueToReturn.AddErrorTokenIsCancelled();

                            // The begin result is merged into valueToReturn so any error it
                            // reports reaches the HasError checks and the rollback decision.
                            if (isTranCreatedHere)
                                valueToReturn.AddReturnedValue(
                                    await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                                        .BeginTransactionAsync(tranName: tranName,
                                               memberName: nameof(SaveAsync)),
                                    ReturnedState.NoAction);

                            // Both are reset before GetOldSanadAsync runs, inside the lock and
                            // transaction, so the old state is read again for this save.
                            OldSanadGet = false;
                            _oldSanad = null;
                            await GetOldSanadAsync(token, tranName, system, autoSanadItemsForSave);

                            MetaData ??= new SanadMetaData();

                            // Validation errors end the save here. Because valueToReturn then has
                            // an error, finally rolls back a transaction owned by this call.
                            valueToReturn.AddReturnedValue(
                                          await CheckValidationAsync(system,
                                          isAutomaticSanad, tranName, token: token,
                                          isDeleteAction: false,
                                          autoSanadItemsForSave: autoSanadItemsForSave),
                                          ReturnedState.NoAction);

                            if (valueToReturn.HasError)
                                return valueToReturn;

                            // RemindSanads skips the account-database update, and further down it
                            // also skips attachment handling.
                            if (SanadType != SanadType.RemindSanads)
                            {
                                valueToReturn.AddReturnedValue(
                                                    await ChangeIntegrity.UpdateAccountDatabase(ContextGuid, system,
                                                   false, this,
                                                   10, token, tranName, false, autoSanadItemsForSave), ReturnedState.NoAction);

                                if (valueToReturn.HasError)
                                    return valueToReturn;
                            }

                            var source = ClsCache.GetCache(ContextGuid).Source;
                            if (valueToReturn.HasError)
                                return valueToReturn;

                            // This branch applies only when the sole item is a warehouse document.
                            // Details with another AsType are taken out for the save and put back
                            // afterwards.
                            if (autoSanadItemsForSave?.Any() == true &&
                            autoSanadItemsForSave.Count() == 1 &&
                            autoSanadItemsForSave.Single().Item1 == Document._50_warehouse)
                            {
                                var tmp = ListSanad_Det.Where(p => p.AsType != Document._50_warehouse)?.ToList();
                                if (tmp.Any())
                                    foreach (var ch in tmp)
                                        this.listSanadDet.Remove(ch);
                                // With every detail removed and a source other than Buffer,
                                // nothing is written. The removed details are still restored.
                                if (source == ENSource.Buffer ||
                                    this.listSanadDet?.Any() == true)
                                {
                                    // In this branch the status id is applied just before the
                                    // repository write.
                                    await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this, system, token, tranName);
                                    valueToReturn.AddReturnedValue(
                                   await ClsCache.GetCache(ContextGuid)
                                   .CacheRepository.ISanad.SaveAsync(
                                           this,
                                           system,
                                           _oldSanadNumber, token, tranName, lst, autoSanadItemsForSave),
                                        ReturnedState.NoAction);
                                }
                                listSanadDet.AddRange(tmp);

                            }
                            else
                            {
                                // Outside the warehouse-only case, the repository write happens
                                // only when the source is Buffer.
                                if (source == ENSource.Buffer)
                                {
                                    valueToReturn.AddReturnedValue(
                                   await ClsCache.GetCache(ContextGuid)
                                   .CacheRepository.ISanad.SaveAsync(
                                           this,
                                           system,
                                           _oldSanadNumber, token, tranName, lst, autoSanadItemsForSave),
                                        ReturnedState.NoAction);
                                }
                            }

                            if (valueToReturn.HasError)
                                return valueToReturn;

                            if (this.SanadType == SanadType.AnbarGardani)
                            {
                                var filterAnbarGardani = new AnbarGardaniFilter()
                                {
                                    Type = SanadType.AnbarGardani
                                };
                                // SingleOrDefault throws if the report returns more than one row.
                                // That exception goes to the catch and leads to a rollback.
                                var anbarGardaniReportList = await PrdAnbarGardaniBusiness.GetAllAsync(ContextGuid, filterAnbarGardani, token, tranName);
                                //send just anbargardani
                                var anbarGardaniList = anbarGardaniReportList?
                                    .SingleOrDefault();

                                // The stored date is updated only when it differs. For example, a
                                // report DateM one day older than this DateM triggers
                                // UpdateDateAsync, and equal dates do nothing.
                                if (anbarGardaniList != null && anbarGardaniList.DateM != this.DateM)
                                {
                                    valueToReturn.AddReturnedValue(
                                        await PrdAnbarGardaniBusiness.UpdateDateAsync(contextGuid: ContextGuid,
                                        guid: anbarGardaniList.Guid, date: this.DateM, token: token,
                                        tranName: tranName)
                                        , ReturnedState.NoAction);

                                }
                            }

                            #region save attachment
                            if (_attachmentList?.Any() == true
                                && this.SanadType != SanadType.RemindSanads)
                            {

                                // Attachments are handled per AsType, and each group is sent in
                                // one call.
                                var GetAttachmentGroup = _attachmentList.GroupBy(q => q.AsType);
                                foreach (var item in GetAttachmentGroup)
                                {
                                    switch (item.Key)
                                    {
                                        // Both of these document types are sent to
                                        // DepotReceiptBusiness.UpdateRefrenceGuidAsync.
                                        case Document._209_app_receive_from_whouse_to_whouse_document:
                                        case Document._210_app_remove_notify:
                                            valueToReturn.AddReturnedValue(
                                                await DepotReceiptBusiness.UpdateRefrenceGuidAsync(ContextGuid,
                                                    item.Select(q => q).ToList(), false, token, tranName),
                                                ReturnedState.NoAction);
                                            break;

                                        default:
                                            // Any other attachment type aborts the save. The catch
                                            // records the error and rethrows, so the transaction
                                            // is rolled back.
                                            throw new NotSupportedException(item.Key.ToString());
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Error on save sanad2//");
                        // The exception is added to valueToReturn before the rethrow so that
                        // finally sees HasError and rolls back.
                        valueToReturn.AddReturnedValue(
                         new ReturnedSaveFuncInfo(ex, "",
                         nameof(SaveAsync)),
                         ReturnedState.NoAction);
                        throw;
                    }
                }
                finally
                {
                    // Runs on every exit path, including early returns and exceptions. It rolls
                    // back exactly when valueToReturn holds an error.
                    if (isTranCreatedHere)
                        valueToReturn.AddReturnedValue(
                            await ClsCache.TransactionDestiny(contextGuid: ContextGuid,
                        tranName: tranName, isRollBack: valueToReturn.HasError,
                        memberName: nameof(SaveAsync))
                        , ReturnedState.NoAction);

                    // The status sweep starts only after a successful save whose transaction this
                    // call owned, and not for the Buffer source. It is not awaited, so SaveAsync
                    // returns without waiting for it.
                    if (!valueToReturn.HasError && isTranCreatedHere &&
                        ClsCache.GetCache(ContextGuid).Source != ENSource.Buffer)
                        Task.Run(UpdateAllStatusReportAsync);
                }
                return valueToReturn;
            }
        }

        /// <summary>
        /// Moves every voucher that the status rules mark as due (inactive past its status's time)
        /// to its target status.
        /// </summary>
        private async Task UpdateAllStatusReportAsync()
        {
            try
            {
                // The sweep runs after SaveAsync has returned, with no caller transaction, so it
                // uses the repository directly.
                var repository = ClsCache.GetCache(ContextGuid).CacheRepository;
                // DateTime.Now is the reference time for deciding which records are due. A default
                // token and an empty transaction name are passed.
                var dueList = await repository.SanadStatusReport.GetAllForceUpdateAsync(DateTime.Now, default, "");
                // A null result is treated as an empty list.
                foreach (var due in dueList ?? Enumerable.Empty<PacketParser.BusinessLayer.Models.Sanad.SanadStatusReportForceUpdateModel>())
                {
                    var sanad = await repository.ISanad.GetAsync(due.SanadGuid, due.SanadType, true, default);
                    // Records that no longer exist, or whose status changed after the due list was
                    // built, are skipped so a newer status is not overwritten.
                    if (sanad == null || sanad.StatusId != due.CurrentStatusId)
                        continue;
                    // The target id is narrowed to short to fit StatusId.
                    sanad.StatusId = (short)due.TargetStatusId;
                    // Each record is saved on its own, with its current SanadNo as the old number
                    // and a single (type, guid) item.
                    await repository.ISanad.SaveAsync(sanad, EnSystem.Accounting, sanad.SanadNo, default, "", null,
                        Tuple.Create(due.SanadType, due.SanadGuid));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed because no caller awaits this task. A
                // failure stops the rest of the loop, but records already saved stay saved.
                Log.Error(ex, nameof(UpdateAllStatusReportAsync));
            }
        }
        #endregion
    }
}
