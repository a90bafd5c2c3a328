/*
 * Connects the Note events of the cache context to the local Note store. The constructor
 * subscribes three async handlers, and Dispose removes them. Read responses and sync batches are
 * mapped from WebNote to NoteBusiness and saved as one range under the Accounting system. Sync
 * also replies with SyncDone once the packet manager reports the batch complete. Save requests are
 * accepted only when the cache source is Accounting. Each note is saved on its own, the accounts
 * found for its EntityGuid are sent to the server, and one delivery receipt per note is returned.
 * Each handler logs its exceptions instead of rethrowing them.
 */
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Note;
using EntityCache.Mapping.BusinessMappers.Accounting.Note;
using EntityCache.WebService.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public partial class NoteWebServiceRepository : WebServiceRepository<NoteBusiness>
    {
        /// <summary>
        /// The base receives the cache's NoteRepository. The handlers are attached here, so the
        /// context's events keep this instance reachable until Dispose detaches them.
        /// </summary>
        public NoteWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.NoteRepository, cache)
        {
            try
            {
                this.Cache = cache;
                this.Cache.Context.Note.OnReadResponse += this.CusRoleInstance_OnReadResponse;
                this.Cache.Context.Note.OnSync += this.CusRoleInstance_OnSync;
                this.Cache.Context.Note.OnSaveRequest += this.CusRoleInstance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                // Detaches the same three handlers the constructor attached. If Note is null
                // nothing is detached, but Cache is still cleared and the base is still disposed.
                if (this.Cache.Context.Note != null)
                {
                    this.Cache.Context.Note.OnReadResponse -= this.CusRoleInstance_OnReadResponse;
                    this.Cache.Context.Note.OnSync -= this.CusRoleInstance_OnSync;
                    this.Cache.Context.Note.OnSaveRequest -= this.CusRoleInstance_OnSaveRequest;
                }

                this.Cache = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusRoleInstance_OnReadResponse(object sender, ConnectionEventArgs<WebNote> e)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    // A null e, a null ConnectionData or an empty sequence all fall through to the
                    // warning branch.
                    if (e?.ConnectionData?.Any() == true)
                    {
                        List<WebNote> list = e.ConnectionData.ToList();
                        // Notes are mapped with the connection's context Guid and saved in a
                        // single call. throwExceptionIfError turns a failed save result into an
                        // exception, which the catch below logs.
                        List<NoteBusiness> list2 = await NoteMapper.Instance.MapListAsync(e.Connection.Context.Guid, list, null, "", default(CancellationToken));
                        (await NoteBusiness.SaveRangeAsync(EnSystem.Accounting, false, e.Connection.cancellationToken, list2)).throwExceptionIfError();
                    }
                    else
                    {
                        string messageBody = "Note received but data is null!";
                        WebErrorLog.Instance.Warning(messageBody, "", "CusRoleInstance_OnReadResponse", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\WebService\\Repository\\NoteWebServiceRepository.cs", 80);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Sync batches are stored like read responses; once the whole batch has arrived and saved
        /// without error, SyncDone is sent back for the part.
        /// </summary>
        private async Task CusRoleInstance_OnSync(object sender, ConnectionEventArgs<WebNote> e)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    if (e?.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("Note sync received but data is null or empty!");
                        return;
                    }
                    // The mapped list is not checked for emptiness here. It goes straight to
                    // SaveRangeAsync.
                    List<NoteBusiness> list = await NoteMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList(), null, "", default(CancellationToken));
                    ReturnedSaveFuncInfo ret = await NoteBusiness.SaveRangeAsync(EnSystem.Accounting, false, e.Connection.cancellationToken, list);
                    // A cancelled connection returns quietly. No save error is raised and no
                    // SyncDone is sent.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;
                    ret.throwExceptionIfError();
                    // PacketManager is given the part number, the total part count and the packet
                    // reference id. SyncDone is sent for the partition only when it returns true,
                    // so a batch is not acknowledged part by part.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                        await this.Cache.SendData(Sync.GenerateSyncDone(EntityPart.Note, e.PartitionId), Priority.Normal);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private async Task CusRoleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebNote> e)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    // The handler refuses save requests unless the cache source is Accounting. The
                    // thrown exception is caught and logged, so no delivery response goes back.
                    if (Cache.Source != ENSource.Accounting)
                    {
                        throw new Exception("فراخوانی سیو رکوئست یادداشت در محصولی بغیر از حسابداری");
                    }
                    if (e?.ConnectionData?.Any() == true)
                    {
                        List<NoteBusiness> list = await NoteMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList(), null, "", default(CancellationToken));
                        // If mapping drops every item, this is treated as an error. Nothing is
                        // saved and no delivery response is sent.
                        if (list == null || !list.Any())
                        {
                            throw new Exception("data was exists but mapped data is empty!");
                        }
                        List<WebDelivery> list2 = new List<WebDelivery>();
                        foreach (NoteBusiness item in list)
                        {
                            // Each note is saved separately so it gets its own result. A failed
                            // save does not throw here, so the loop goes on and still records a
                            // delivery entry for that note.
                            ReturnedSaveFuncInfo saveResult = await item.SaveAsync(EnSystem.Accounting, false, e.Connection.cancellationToken, true, false, PacketParser.Entities.Priority.Normal);
                            // Account lookup runs only after a successful save of a note that has
                            // a non-empty EntityGuid.
                            if (!saveResult.HasError && (item?.EntityGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                string contextGuid = base.ContextGuid;
                                Guid? entityGuid = item.EntityGuid;
                                // This lookup uses the repository's ContextGuid, not the
                                // connection's context Guid used for mapping.
                                IEnumerable<PacketParser.BusinessLayer.Models.AccountTableViewModel> source = await AccountBusiness.GetAllAsync(contextGuid, entityGuid.Value, false, new bool?(true), "", default(CancellationToken));
                                if (source != null && source.Any())
                                {
                                    foreach (PacketParser.BusinessLayer.Models.AccountTableViewModel account in source)
                                    {
                                        // Each account from the list is reloaded from the database
                                        // before sending. Accounts that come back null are
                                        // skipped.
                                        AccountBusiness acc = await AccountBusiness.GetFromDatabaseAsync(ContextGuid, account.Guid, default(CancellationToken), "");
                                        if (acc != null)
                                        {
                                            // The send is started with Task.Run and not awaited.
                                            // The handler goes on at once and never sees the
                                            // send's result.
                                            Task.Run<ReturnedSaveFuncInfo>(() => acc.Send2ServerAsync(e.Connection.cancellationToken, EnSystem.Accounting, PacketParser.Entities.Priority.Normal));
                                        }
                                    }
                                }
                            }
                            // Each note gets one entry whether its save passed or failed.
                            // DeliveryStatus is true only when the save had no error. Message and
                            // ShortMessage both join the error text and the information text.
                            WebDelivery item2 = new WebDelivery
                            {
                                Guid = item.Guid,
                                Message = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                                DeliveryStatus = saveResult.HasError == false,
                                DeliveryDate = new DateTime?(DateTime.Now),
                                ShortMessage = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                                Part = EntityPart.Note
                            };
                            list2.Add(item2);
                        }
                        if (list2 != null && list2.Any<WebDelivery>())
                        {
                            // The response carries e.PacketReferenceId, so the requester can match
                            // the receipts to its request. It is sent at High priority.
                            List<PacketParser.Packet> packets = WebDelivery.GenerateReadResponse(list2, e.PacketReferenceId, false);
                            await Cache.SendData(packets, PacketParser.Entities.Priority.High);
                        }
                    }
                    else
                    {
                        // Empty or null save requests are only logged as a warning, and no
                        // delivery response is sent.
                        string messageBody = "NoteInstance_OnSaveRequest received but data is null or empty!";
                        WebErrorLog.Instance.Warning(messageBody, "", "CusRoleInstance_OnSaveRequest", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\WebService\\Repository\\NoteWebServiceRepository.cs", 100);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
    }
}
