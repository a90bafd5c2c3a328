/*
 * Saves a payment document and everything it drags along inside one database transaction, and
 * lists the sources existing documents came from. SaveAsync takes the shared database semaphore,
 * begins its own transaction when no name is given, validates the document and persists it through
 * the context's cache repository. It then updates cheque status, marks the matching cheque books,
 * builds or joins an accounting voucher, and stores cheque attachments. Every step adds to one
 * result and stops at the first error. The finally block settles a transaction this call began,
 * schedules sending on success, and always nudges the web service repositories.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Business.Report;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.WebService.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using static PacketParser.Utilities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Khazane.Pardakht;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IPardakht
    {
        /// <summary>The sources (ENSource) the documents were made from, for the source filter box (033 UcSourceNew); null when none.</summary>
        public static async Task<System.Collections.Generic.List<PacketParser.BusinessLayer.Models.SourceForDisplay>> GetAllExistingSourceAsync(string contextGuid, CancellationToken token, string tranName = "")
        {
            var sources = await ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetAllExistingSourceAsync(token, tranName);
            // A null or empty repository result gives null, not an empty list; otherwise each
            // source is wrapped, so three sources give a list of three SourceForDisplay items.
            return sources?.Any() == true ? sources.Select(q => new PacketParser.BusinessLayer.Models.SourceForDisplay(q)).ToList() : null;
        }

        /// <summary>
        /// An empty tranName means this call opens, names and later settles its own transaction. A
        /// given tranName joins the caller's transaction and leaves committing to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 0,
                                                          bool sendToServer = true, bool await4Sent = false, Priority priority = Priority.Normal,
                                                          PacketParser.BusinessLayer.Interfaces.IMessageSender messageSender = null, SanadBusiness orderSanad = null, string tranName = "")
        {
            using var monitor = new JaegerMonitor();

            var result = new ReturnedSaveFuncInfo();

            // isTemp is local to this call and only marks ownership of the transaction; it is
            // separate from the IsTemp property and the _isTemp field.
            var isTemp = string.IsNullOrEmpty(tranName);
            // justSave becomes true only after the semaphore is held and any owned transaction has
            // begun. An earlier failure therefore leaves the finally block with nothing to settle.
            var justSave = false;
            if (isTemp)
                tranName = Guid.NewGuid().ToString();
            var sendState = ENAction.Save;
            var transactionDistinityTcs = new TaskCompletionSource<bool>();
            try
            {
                try
                {
                    // When _isTemp is false, the record is marked NotSent and its host reference
                    // is cleared, so it counts as unsent after this save.
                    if (!_isTemp)
                    {
                        ServerStatus = ServerStatusForClient.NotSent;
                        HostRefrenced = null;
                    }

                    // Sending is requested only when the context has buffering enabled.
                    sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;

                    // The shared _databaseSemaphore serialises saves, with a 60000 ms wait. The
                    // guard is disposed on every exit from the block, early returns included.
                    using (var semaphore = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "PardakhtBusiness/SaveAsync", 60000, token))
                    {
                        // Cancellation here returns before any transaction begins, so justSave
                        // stays false.
                        if (semaphore.Token.IsCancellationRequested)
                            return result.AddErrorTokenIsCancelled();

                        if (isTemp)
                            result.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeout: 60000));
                        justSave = true;

                        // This throw lands in the general catch, becomes an error, and makes the
                        // finally block settle the owned transaction as failed.
                        if (ClsCache.GetCache(ContextGuid).Source == ENSource.Local && IsTemp)
                            throw new NotSupportedException("IsTemp is NotImplemented in Accounting");

                        // A status of None is treated as New, so a first save goes through the
                        // duplicate-number check below.
                        if (ChangeStatus == EntityChangeSt.None)
                            ChangeStatus = EntityChangeSt.New;

                        // If a stored document already holds this Id2, the next free one is taken.
                        // For example, a second new document given the same number is renumbered.
                        if (ChangeStatus == EntityChangeSt.New)
                        {
                            var id2 = await GetId2Async(token, tranName);
                            if (await GetAsync(ContextGuid, id2, system, token, tranName) != null)
                                SetId2(await NextId2Async(ContextGuid, token, tranName), token);
                        }

                        Tuple<PacketParser.Entities.Document, Guid> masterOrder = null;
                        if (_masterOrder != null)
                            masterOrder = new Tuple<PacketParser.Entities.Document, Guid>(_masterOrder.FactorType, _masterOrder.Guid);

                        result.AddReturnedValue(await CheckValidationAsync(system, tranName, false, masterOrder, token));

                        if (result.HasError)
                            return result;

                        // A Local source never sends through SaveTransactionDistinity. A Local
                        // source with buffering is instead pushed by ForceToSendDataToServer in
                        // the finally block.
                        if (ClsCache.GetCache(ContextGuid).Source == ENSource.Local)
                            sendToServer = false;

                        Modified = DateTime.Now;
                        DeliveryDate = DateTime.Now;
                        // New Usanco documents are assigned to the current cashier.
                        if (system == EnSystem.Usanco && ChangeStatus == EntityChangeSt.New)
                        {
                            var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, "");
                            UserGuid = currentCashier.Guid;
                        }

                        if (result.HasError)
                            return result;
                        // A missing MetaData is created, and its System is filled only when unset,
                        // so a stored system value survives. The status id then uses system for
                        // Usanco and MetaData.System otherwise.
                        if (MetaData == null)
                            MetaData = new PardakhtMetaData();
                        if (MetaData.System == EnSystem.Nothing)
                            MetaData.System = system;
                        await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this, system == EnSystem.Usanco ? system : MetaData.System, token, tranName: tranName);

                        result.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.SaveAsync(this, system, tryCount, token, tranName));
                        if (result.HasError)
                            return result;

                        // Cheque status is updated only after the payment row itself has been
                        // saved.
                        result.AddReturnedValue(await UpdateCheckStatusAsync(system, false, token, tranName));
                        if (result.HasError)
                            return result;

                        // Each cheque's book, found by number and bank tafsil guid, is marked
                        // IsSaderShode and saved in the same transaction. Cheques with no book are
                        // skipped, and errors are checked only after the loop.
                        if (CheckSh?.Any() == true)
                            foreach (PardakhtCheckShBusiness ch in CheckSh)
                            {
                                var cheqbook = await ChequeBookBusiness.GetAsync(ContextGuid, ch.Number, ch.BankTafsilGuid, token, tranName);
                                if (cheqbook == null)
                                    continue;

                                cheqbook.IsSaderShode = true;
                                result.AddReturnedValue(await cheqbook.SaveAsync(token, awaitOnSemaphore, tryCount, tranName));
                            }

                        if (result.HasError)
                            return result;
                        // A voucher is produced only when IsTemp is false.
                        if (!IsTemp)
                        {
                            var pardakhtSanadBusiness = await GenerateSanadAsync(system, token, tranName);
                            if (orderSanad == null)
                            {
                                // Voucher validation is skipped for KhazaneJA and Nothing.
                                if (system != EnSystem.KhazaneJA && system != EnSystem.Nothing)
                                    result.AddReturnedValue(await pardakhtSanadBusiness.CheckValidationAsync(system, true, tranName, false, token, new Tuple<PacketParser.Entities.Document, Guid>(PacketParser.Entities.Document.JaJameVajh, Guid)));

                                // For a Local source with no voucher number yet, the next number
                                // is taken and written onto the payment row, so payment and
                                // voucher share it.
                                if (SanadNo <= 0 && ClsCache.GetCache(ContextGuid).Source == ENSource.Local)
                                {
                                    SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);

                                    result.AddReturnedValue(await ((EntityCache.Core.IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht).SetSanadNoAsync(Guid, SanadNo, token, tranName));
                                }

                                pardakhtSanadBusiness.SanadNo = SanadNo;

                                var sanadCovers = await GetSanadCoverListAsync(system, token, tranName);
                                // The voucher is saved with its cover list and refers back to this
                                // payment as a JaJameVajh document.
                                result.AddReturnedValue(await pardakhtSanadBusiness.SaveAsync(system, token, true, tranName, sanadCovers, true, new[] { new Tuple<PacketParser.Entities.Document, Guid>(PacketParser.Entities.Document.JaJameVajh, Guid) }));
                                if (result.HasError)
                                    return result;
                            }
                            else
                            {
                                // With an order voucher given, this payment's voucher is merged
                                // into it instead of being saved on its own; any error is caught
                                // by the check below.
                                result.AddReturnedValue(await orderSanad.JoinAsync(pardakhtSanadBusiness, system, token));
                            }
                        }

                        if (result.HasError)
                            return result;
                        if (CheckSh?.Any() == true)
                        {
                            foreach (PardakhtCheckShBusiness ch in CheckSh)
                            {
                                // Attachments are saved per cheque and only when it has files to
                                // add or remove.
                                if (ch?.AddedFiles.Any() == true || ch.RemovedFiles?.Any() == true)
                                    result.AddReturnedValue(await BaseFileAttachmentBusiness.SaveAsync(ContextGuid,
                                                                                                       ch.AddedFiles,
                                                                                                       ch.RemovedFiles,
                                                                                                       token));
                            }
                        }

                        if (result.HasError)
                            return result;
                    }
                }
                catch (OperationCanceledException)
                {
                    // The cancellation is recorded as an error, so the finally block settles the
                    // transaction as failed, and then rethrown so the caller sees it.
                    result.AddErrorTokenIsCancelled();
                    throw;
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged and recorded rather than rethrown. The caller
                    // reads them from the result, and the finally block settles the transaction as
                    // failed.
                    Serilog.Log.Error(ex, "");
                    result.AddReturnedValue(ex);
                }
            }
            finally
            {
                // The transaction's outcome is observed before it is settled, so the send step
                // below can follow it.
                var task = await ClsCache.ObserveTransactionDistinity(ContextGuid, tranName);

                // Only a transaction this call began, and got past starting, is settled here:
                // committed or failed according to HasError.
                if (isTemp && justSave)
                {
                    result.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, result.HasError));
                }
                if (!result.HasError)
                {
                    // The send step is queued only on success.
                    SaveTransactionDistinity(task, system, sendToServer, sendState, await4Sent, token, priority, messageSender, isTemp);

                    // Runs without awaiting for buffered Local contexts outside KhazaneJA.
                    if (ClsCache.GetCache(ContextGuid).BufferEnable && ClsCache.GetCache(ContextGuid).Source == ENSource.Local
                        && system != EnSystem.KhazaneJA)
                        Task.Run(() => ForceToSendDataToServer(token));
                }

                // Whatever the result, pending Pardakht and Reception data are pushed; Reception
                // runs on its own thread so this method does not wait for it.
                ClsCache.GetCache(ContextGuid)?.WebService?.Pardakht?.ForceToSendDataToServer();
                var receptionRepo = ClsCache.GetCache(ContextGuid)?.WebService?.Reception;
                if(receptionRepo != null)
                    new Thread(new ThreadStart(receptionRepo.ForceToSendDataToServer)).Start();
                transactionDistinityTcs?.TrySetResult(true);
                task = null;
            }
            return result;
        }
    }
}
