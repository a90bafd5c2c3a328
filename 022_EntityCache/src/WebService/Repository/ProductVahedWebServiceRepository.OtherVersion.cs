/*
 * Receives product-unit records from a connection and saves them to the local cache. The
 * constructor attaches three handlers to the `Cache.Context.WebPrdVahed` events, and Dispose
 * detaches them. The sync and read-response handlers map the incoming web entities through
 * PrdVahedMapper and save them in bulk. The save-request handler saves each record on its own and
 * replies with delivery packets. In every path, records are forwarded on to the server only when
 * `Cache.Source` is `FinancialSrc`, and any exception is logged and swallowed rather than
 * rethrown.
 */
namespace EntityCache.WebService.Repository;

using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public class ProductVahedWebServiceRepository : WebServiceRepository<PrdVahedBusiness>
{
    /// <summary>
    /// The base class gets the product-unit repository from `cache.CacheRepository`. If a
    /// subscription throws, the error is only logged, so the instance can end up with only some
    /// handlers attached.
    /// </summary>
    public ProductVahedWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IProductVahed, cache)
    {
        try
        {
            this.Cache = cache;
            Cache.Context.WebPrdVahed.OnReadResponse += PrdVahedInstance_OnReadResponse;
            Cache.Context.WebPrdVahed.OnSync += PrdVahedInstance_OnSync;
            Cache.Context.WebPrdVahed.OnSaveRequest += PrdVahedInstance_OnSaveRequest;
        }
        catch (Exception e)
        {
            System.Diagnostics.Debug.WriteLine(e);
            Log.Error(e, "");
        }
    }

    public override void Dispose()
    {
        try
        {
            // Once IsDisposed is set, a repeated call returns here and skips both the
            // unsubscribing and the base disposal.
            if (IsDisposed)
                return;

            Cache.Context.WebPrdVahed.OnReadResponse -= PrdVahedInstance_OnReadResponse;
            Cache.Context.WebPrdVahed.OnSync -= PrdVahedInstance_OnSync;
            Cache.Context.WebPrdVahed.OnSaveRequest -= PrdVahedInstance_OnSaveRequest;
            // Because the event is static, setting it to null removes every subscriber, including
            // any that were added through other instances.
            ClientSyncDoneResponse = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            System.Diagnostics.Debug.WriteLine(e);
            Log.Error(e, "");
        }
    }

    private async Task PrdVahedInstance_OnSync(object sender, ConnectionEventArgs<WebPrdVahed> e)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            // This token goes into SaveRangeAsync and is checked right after it. A cancelled
            // connection therefore exits before save errors are thrown or SyncDone is sent.
            var connectionToken = e.Connection.cancellationToken;
            LogBusiness.CreateLog(Cache.ContextGuid, $"PrdVahedInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "");
            // Null and empty data get separate warnings. The `?? true` in the second test would
            // treat null as empty, but the first branch has already handled null.
            if (e.ConnectionData == null)
            {
                _ = WebErrorLog.Instance.Warning("Product Vahed sync received but data is null!");
                return;
            }
            else if (!e.ConnectionData?.Any() ?? true)
            {
                _ = WebErrorLog.Instance.Warning("Product Vahed sync received but data is empty!");
                return;
            }

            var e2 = e.ConnectionData.ToList();
            // Saved records are sent on to the server only when this cache is the financial
            // source.
            var send2Server = Cache.Source == ENSource.FinancialSrc;
            var list = await PrdVahedMapper.Instance.MapListAsync(e.Connection.Context.Guid, e2);
            var res = await PrdVahedBusiness.SaveRangeAsync(EnSystem.Finance, list, 10, send2Server, Priority.High, 10, "", e.Connection.cancellationToken);

            if (connectionToken.IsCancellationRequested)
                return;

            // A failed save throws here and is caught below, so neither SyncDone nor
            // ClientSyncDoneResponse happens for that packet.
            res.throwExceptionIfError();
            if (e.Connection.cancellationToken.IsCancellationRequested)
                return;
            // The SyncDone packet for ProductionUnit and `e.PartitionId` is sent, and the event
            // raised, only when PacketManager returns true for this part, total and reference id.
            // For other packets the data is saved without any reply.
            if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
            {
                var syncDone = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.ProductionUnit, e.PartitionId);
                await Cache.SendData(syncDone);

                LogBusiness.CreateLog(Cache.ContextGuid, $"PrdVahedInstance_OnSync Send SyncDone{e.ConnectionData?.Count} ", "");
                ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
            }
        }
        catch (Exception eaaa)
        {
            System.Diagnostics.Debug.WriteLine(eaaa);
            Log.Error(eaaa, "");
        }

    }

    private async Task PrdVahedInstance_OnReadResponse(object sender, ConnectionEventArgs<WebPrdVahed> e)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            LogBusiness.CreateLog(Cache.ContextGuid, $"PrdVahedInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", "");
            if (e.ConnectionData == null)
            {
                _ = WebErrorLog.Instance.Warning("Product Vahed received but data is null!");
                return;
            }
            else if (!e.ConnectionData?.Any() ?? true)
            {
                _ = WebErrorLog.Instance.Warning("Product Vahed received but data is empty!");
                return;
            }

            var e2 = e.ConnectionData.ToList();
            var send2Server = Cache.Source == ENSource.FinancialSrc;
            var list = await PrdVahedMapper.Instance.MapListAsync(e.Connection.Context.Guid, e2);
            // This path saves with `Priority.Top`, whereas sync packets use `Priority.High`.
            var res = await PrdVahedBusiness.SaveRangeAsync(EnSystem.Finance, list, 10, send2Server, Priority.Top, 10, "", e.Connection.cancellationToken);
            res.throwExceptionIfError();
            // Raised after every non-empty read whose save succeeded.
            ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
        }
        catch (Exception eaaa)
        {
            System.Diagnostics.Debug.WriteLine(eaaa);
            Log.Error(eaaa, "");
        }
    }

    private async Task PrdVahedInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdVahed> e)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            // Save requests are expected only in the financial product. Any other source logs an
            // error here but still processes the request.
            if (Cache.Source != ENSource.FinancialSrc)
                Log.Error("فراخوانی سیو رکوئست واحد کالا در محصولی بغیر از حسابداری");

            LogBusiness.CreateLog(Cache.ContextGuid, $"PrdVahedInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "");
            if (e.ConnectionData == null)
            {
                _ = WebErrorLog.Instance.Warning("PrdVahedInstance_OnSaveRequest received but data is null!");
                return;
            }
            else if (!e.ConnectionData?.Any() ?? true)
            {
                _ = WebErrorLog.Instance.Warning("PrdVahedInstance_OnSaveRequest received but data is empty!");
                return;
            }

            _ = WebErrorLog.Instance.Debug("PrdVahedInstance_OnSaveRequest received ....");

            List<PrdVahedBusiness> list = await PrdVahedMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
            // An empty mapping result sends no reply at all.
            if (list != null && list.Count > 0)
            {
                var deliveryList = new List<WebDelivery>();
                foreach (var webPrdVahed in list)
                {
                    var send2Server = Cache.Source == ENSource.FinancialSrc;
                    // Each record is saved separately so that each one gets its own result. An
                    // error reported inside a result does not stop the loop, but an exception
                    // thrown by SaveAsync ends it and no reply is sent.
                    var result = await webPrdVahed.SaveAsync(EnSystem.Finance, relationLimitation: 10, saveOneToManySource: true, send2Server: send2Server, priority: Priority.High, avoidLogging: false, cancellationToken: e.Connection.cancellationToken);
                    // Message and ShortMessage both hold the error text followed by the
                    // information text. DeliveryStatus is true only when the result has no error.
                    var deliveryPacket = new WebDelivery
                    {
                        Guid = webPrdVahed.Guid,
                        Message = result.GetErrorMessage() + result.GetInformationMessage(),
                        DeliveryStatus = !result.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                        Part = EntityPart.ProductionUnit
                    };

                    deliveryList.Add(deliveryPacket);
                }

                if (deliveryList is not null && deliveryList.Any())
                {
                    // The reply carries the request's PacketReferenceId, which ties each delivery
                    // back to the save request that produced it.
                    var pck = WebDelivery.GenerateReadResponse(deliveryList, packetReferenceId: e.PacketReferenceId, false);
                    await Cache.SendData(pck);
                }
            }
        }
        catch (Exception eaaa)
        {
            System.Diagnostics.Debug.WriteLine(eaaa);
            Log.Error(eaaa, "");
        }
    }

    /// <summary>
    /// This event is shared by all instances. It is raised with `this` as sender and
    /// `EventArgs.Empty` when a sync's final part is saved or a read response is saved.
    /// </summary>
    public static event System.EventHandler ClientSyncDoneResponse;
}
