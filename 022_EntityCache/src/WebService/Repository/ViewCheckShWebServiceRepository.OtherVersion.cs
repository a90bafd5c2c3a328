#if Framework
using SignalRSelfHost;
#endif
using SignalRConfiguration.Configuration;
using Microsoft.AspNetCore.SignalR;
using PacketParser.Entities;
using EntityCache.Mapping.BusinessMappers.PublicInfo;
using PacketParser.BusinessLayer;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.EventArgs;

namespace EntityCache.WebService.Repository
{
    public class ViewCheckShWebServiceRepository : WebServiceRepository<Business.Accounting.ViewCheckShBusiness>, IDisposable
    {
        public static event EventHandler ClientSyncDoneResponse;
        public ViewCheckShWebServiceRepository(ClsCache cache)
            : base(cache.CacheRepository.IViewCheckShRepository, cache)
        {
            try
            {
                Cache = cache;
#if Framework
                Cache.Context.WebViewCheckSh.OnReadResponse += ViewCheckShInstance_OnReadResponse;
                Cache.Context.WebViewCheckSh.OnSync += ViewCheckShInstance_OnSync;
                Cache.Context.WebViewCheckSh.OnDeletedRequest += ViewCheckShInstance_OnDeletedRequest;
#endif

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
#if Framework
                Cache.Context.WebViewCheckSh.OnReadResponse -= ViewCheckShInstance_OnReadResponse;
                Cache.Context.WebViewCheckSh.OnSync -= ViewCheckShInstance_OnSync;
                Cache.Context.WebViewCheckSh.OnDeletedRequest -= ViewCheckShInstance_OnDeletedRequest;
#endif
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task ViewCheckShInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckShInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.ViewCheckSh);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckShInstance Ondelete received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckShInstance Ondelete received but data is empty!");
                    return;
                }
                var rr = await Business.Accounting.ViewCheckShBusiness.DeleteRangeAsync(Cache.ContextGuid,e.ConnectionData);
                rr.throwExceptionIfError();
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,
                    e.PacketReferenceId, true))
                {
                    var packet = PacketParser.Entities.Sync.GenerateDeleteResponse(EntityPart.ViewCheckSh, e.PartitionId);
                    await Cache.SendData(packet, Priority.High);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckShInstance_Ondelete Send SyncDone ", "", LogPartEnum.ViewCheckSh);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ViewCheckShInstance_OnSync(object sender, ConnectionEventArgs<WebViewCheckSh> e)
        {
            using var monitor = new JaegerMonitor();
            var line = 0;
            try
            {
                line = 1;
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckShInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",LogPartEnum.ViewCheckSh);
                line = 2;
                if (e.ConnectionData == null)
                {
                    line = 3;
                    WebErrorLog.Instance.Warning($"ViewCheckShInstance sync received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    line = 4;
                    WebErrorLog.Instance.Warning($"ViewCheckShInstance sync received but data is empty!");
                    return;
                }
                var cancellationToken = e.Connection.cancellationToken;
                var data = await ViewCheckShMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                var returned =await Business.Accounting.ViewCheckShBusiness.SaveRangeAsync(cancellationToken,data,EnSystem.Accounting,
                    ClsCache.GetCache(e.Connection.Context.Guid).Source == ENSource.SELDELINCloud);
                line = 5;
                returned.throwExceptionIfError();
                line = 6;
                if (e.Connection.cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,
                    e.PacketReferenceId, true))
                {
                    line = 7;
                    var packet = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.ViewCheckSh, e.PartitionId);
                    line = 8;
                    await Cache.SendData(packet, Priority.High);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckSh_OnSync Send SyncDone{e.ConnectionData?.Count} ", "",LogPartEnum.ViewCheckSh);
                    line = 9;
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
            }
        }

        private async Task ViewCheckShInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebViewCheckSh> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckSh_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.ViewCheckSh);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckSh received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckSh received but data is empty!");
                    return;
                }
                var cancellationToken = e.Connection.cancellationToken;
                var data = await ViewCheckShMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                await Business.Accounting.ViewCheckShBusiness.SaveRangeAsync(cancellationToken, data, EnSystem.Accounting,
                     ClsCache.GetCache(e.Connection.Context.Guid).Source == ENSource.SELDELINCloud);
                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


    }
}
