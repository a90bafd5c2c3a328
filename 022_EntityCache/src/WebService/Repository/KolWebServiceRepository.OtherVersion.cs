/*
 * Connects the shared WebKol channel on Cache.Context to the Kol business layer: the constructor
 * subscribes four async handlers and Dispose removes them. Delete requests remove records by Guid,
 * while sync, read-response and save-request packets are mapped with KolMapper and saved through
 * KolBusiness, with save flags that depend on Cache.Source. The sync and delete handlers reply
 * through Cache.SendData once InstanceOnSyncManagement.PacketManager accepts the packet's part
 * numbers, and save requests reply with one delivery status per record. Every handler catches and
 * logs its own exceptions, so none reaches the code raising the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.TenderReport;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;

namespace EntityCache.WebService.Repository
{
    public class KolWebServiceRepository : WebServiceRepository<Business.Accounting.KolBusiness>
    {
        public override void Dispose()
        {
            try
            {
                // The IsDisposed guard makes a second Dispose call a no-op, so handlers are not
                // removed twice and base.Dispose runs only once.
                if (IsDisposed)
                    return;
                // Handlers are removed before base.Dispose so the shared WebKol events can no
                // longer call into a disposed repository.
                Cache.Context.WebKol.OnReadResponse -= KolInstance_OnReadResponse;
                Cache.Context.WebKol.OnSync -= KolInstance_OnSync;
                Cache.Context.WebKol.OnDeleteRequest -= KolInstance_OnDeleteRequest;
                Cache.Context.WebKol.OnSaveRequest -= KolInstance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        /// <summary>
        /// The base class receives cache.CacheRepository.IKol as its repository, and the same cache
        /// is kept in Cache for the handlers below.
        /// </summary>
        public KolWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IKol, cache)
        {
            try
            {
                Cache = cache;
                // If one subscription throws, the error is only logged, and the handlers already
                // added stay attached.
                Cache.Context.WebKol.OnReadResponse += KolInstance_OnReadResponse;
                Cache.Context.WebKol.OnSync += KolInstance_OnSync;
                Cache.Context.WebKol.OnDeleteRequest += KolInstance_OnDeleteRequest;
                Cache.Context.WebKol.OnSaveRequest += KolInstance_OnSaveRequest;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task KolInstance_OnDeleteRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            // The using declaration disposes the monitor when the method returns, including the
            // early returns and the catch path.
            using var monitor = new JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid,
                    $"KolInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.WebService);
                if (e.ConnectionData is null)
                {
                    WebErrorLog.Instance.Warning("KolInstance Ondelete received but data is null!");
                    return;
                }

                // A null list has already returned above, so this check only catches an empty
                // list.
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("KolInstance Ondelete received but data is empty!");
                    return;
                }

                (await KolBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData)).throwExceptionIfError();

                // The delete response goes out only when PacketManager returns true for this part,
                // total and packet reference; otherwise the packet is processed silently.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var result = Sync.GenerateDeleteResponse(EntityPart.Kol, e.PartitionId);
                    await Cache.SendData(result);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, "KolInstance_Ondelete Send SyncDone ", "", LogPartEnum.WebService);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task KolInstance_OnSync(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new JaegerMonitor();
            // The line value records the last step reached and is written into the error log in
            // the catch block, to locate where a failure happened.
            int line = 0;
            // Results from either save path are collected in ret, so the error check and the throw
            // further down cover both branches.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid,
                    $"KolInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.WebService);
                line = 1;
                if (e.ConnectionData is null)
                {
                    WebErrorLog.Instance.Warning("KolInstance sync received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("KolInstance sync received but data is empty!");
                    return;
                }
                line = 2;
                line = 3;
                var webKol = e.ConnectionData.ToList();
                line = 4;
                // HesabYar data is saved straight from the WebKol list, without going through
                // KolMapper.
                if(Cache.Source == ENSource.HesabYar)
                {
                    ret.AddReturnedValue(await KolBusiness.SaveRangeForHesabyarAsync(e.Connection.ContextGuid, webKol, e.Connection.cancellationToken));
                }
                else
                {
                    line = 5;
                    // Only the ObveTec source pushes the saved accounts on to the server.
                    var sendToServer = Cache.Source == ENSource.ObveTec;
                    line = 6;
                    var kols = await KolMapper.Instance.MapListAsync(e.Connection.Context.Guid, webKol);
                    line = 7;
                    // updateAccount is passed as true here in every case, unlike the read-response
                    // and save-request handlers, where it depends on the source.
                    ret.AddReturnedValue(await KolBusiness.SaveRangeAsync(EnSystem.TenderReport, kols, sendToServer, Priority.Medium, true, 10, true, e.Connection.cancellationToken));
                }
                // On cancellation the method returns before the sync-done reply and before the
                // error check, so even a failed save is not logged.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                line = 8;
                // Sync-done is sent only when the save had no error and PacketManager accepts this
                // part; a save error skips the reply and is then raised below.
                if (!ret.HasError && InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var result = Sync.GenerateSyncDone(EntityPart.Kol, e.PartitionId);
                    line = 9;
                    await Cache.SendData(result);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, "KolInstance_OnSync Send SyncDone ", "", LogPartEnum.WebService);
                    line = 10;
                }
                // Raising after the reply step sends the save error to the catch block, which logs
                // it with the last line value reached, here 8.
                ret.throwExceptionIfError();
}
            catch (Exception exception)
            {
                Log.Error(exception, $"The Line Number oF Error  Has : {line}");
            }
        }
        /// <summary>
        /// Saves data that arrives as a read response; unlike sync, it sends no completion packet
        /// back.
        /// </summary>
        private async Task KolInstance_OnReadResponse(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The log text says OnSync although this handler is OnReadResponse, so log
                // searches by text mix both handlers.
                Business.LogBusiness.CreateLog(Cache.ContextGuid,
                    $"KolInstance_OnSync with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.WebService);
                if (e.ConnectionData is null)
                {
                    WebErrorLog.Instance.Warning("KolInstance received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("KolInstance received but data is empty!");
                    return;
                }
                var webKol = e.ConnectionData.ToList();
                // updateAccount and sendToServer are always opposite: ObveTec sends to the server
                // without updating the account, every other source does the reverse.
                var updateAccount = Cache.Source != ENSource.ObveTec;
                var sendToServer = Cache.Source == ENSource.ObveTec;
                var kols = await KolMapper.Instance.MapListAsync(e.Connection.Context.Guid, webKol);
                // A failed save is raised and then logged below; read responses save at High
                // priority, while sync and save requests use Medium.
                (await KolBusiness.SaveRangeAsync(EnSystem.TenderReport, kols, sendToServer, Priority.High, updateAccount, 10, true, e.Connection.cancellationToken)).throwExceptionIfError();


            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async Task KolInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // A call from any other source is logged as an error but still processed the same
                // way.
                if (Cache.Source != ENSource.ObveTec)
                {
                    Log.Error("فراخوانی سیو رکوئست حساب کل در محصولی بغیر از حسابداری");
                }
                Business.LogBusiness.CreateLog(Cache.ContextGuid,
                    $"KolInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.WebService);

                if (e.ConnectionData is null)
                {
                    WebErrorLog.Instance.Warning("KolInstance_OnSaveRequest received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("KolInstance_OnSaveRequest received but data is empty!");
                    return;
                }

                WebErrorLog.Instance.Debug("KolInstance_OnSaveRequest received ....");

                // Mapping runs once for the whole list, and the records are then saved one by one
                // so that each gets its own result.
                var accGlAccountsHeaderB = await KolMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());

                if (accGlAccountsHeaderB != null && accGlAccountsHeaderB.Count>0 )
                {
                    var deliveryList = new List<WebDelivery>();
                    foreach (var webKol in accGlAccountsHeaderB)
                    {
                        // Both flags depend only on Cache.Source and not on the record, so every
                        // record in the loop gets the same pair.
                        var updateAccount = Cache.Source != ENSource.ObveTec;
                        var sendToServer = Cache.Source == ENSource.ObveTec;
                        // An exception from one SaveAsync leaves the loop for the catch block, so
                        // no delivery packet is sent, not even for records already saved.
                        var user = await webKol.SaveAsync(EnSystem.TenderReport, true, updateAccount, 10, e.Connection.cancellationToken, Priority.Medium, sendToServer);
                        // Each record yields one delivery entry; for example, with three records
                        // where the second fails, the statuses are true, false, true, each with
                        // its own error and information text.
                        var item = new WebDelivery()
                        {
                            Guid = webKol.Guid,
                            Message = user.GetErrorMessage() + user.GetInformationMessage(),
                            DeliveryStatus = !user.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = user.GetErrorMessage() + user.GetInformationMessage(),
                            Part = EntityPart.Kol
                        };
                        deliveryList.Add(item);
                    }
                    if (deliveryList != null && deliveryList.Any())
                    {
                        // All entries go out in one read-response packet tagged with the request's
                        // PacketReferenceId, which ties the reply to its request.
                        var packet = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                        await Cache.SendData(packet);
                    }
                }
               
 
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

    }

}
