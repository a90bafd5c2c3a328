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
    public class ViewCheckMWebServiceRepository : WebServiceRepository<Business.Accounting.ViewCheckMBusiness>, IDisposable
    {
        public static event EventHandler ClientSyncDoneResponse;
        public ViewCheckMWebServiceRepository(ClsCache cache)
            : base(cache.CacheRepository.IViewCheckMRepository, cache)
        {
            try
            {
                Cache = cache;
#if Framework
                Cache.Context.WebViewCheckM.OnReadResponse += ViewCheckMInstance_OnReadResponse;
                Cache.Context.WebViewCheckM.OnSync += ViewCheckMInstance_OnSync;
                Cache.Context.WebViewCheckM.OnDeletedRequest += ViewCheckMInstance_OnDeletedRequest;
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
                Cache.Context.WebViewCheckM.OnReadResponse -= ViewCheckMInstance_OnReadResponse;
                Cache.Context.WebViewCheckM.OnSync -= ViewCheckMInstance_OnSync;
                Cache.Context.WebViewCheckM.OnDeletedRequest -= ViewCheckMInstance_OnDeletedRequest;
#endif
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task ViewCheckMInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckMInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.ViewCheckM);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckMInstance Ondelete received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckMInstance Ondelete received but data is empty!");
                    return;
                }
                var rr = await Business.Accounting.ViewCheckMBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData);
                rr.throwExceptionIfError();
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,
                    e.PacketReferenceId, true))
                {
                    var packet = PacketParser.Entities.Sync.GenerateDeleteResponse(EntityPart.ViewCheckM, e.PartitionId);
                    await Cache.SendData(packet, Priority.High);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckMInstance_Ondelete Send SyncDone ", "", LogPartEnum.ViewCheckM);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ViewCheckMInstance_OnSync(object arg1, ConnectionEventArgs<WebViewCheckM> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckMInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ",
                    "", LogPartEnum.ViewCheckM);

                if (e.ConnectionData?.Any() != true)
                {

                    WebErrorLog.Instance.Warning($"ViewCheckMInstance sync received but data is empty!");
                    return;
                }
                var cancellationToken = e.Connection.cancellationToken;
                var data = await ViewChechMMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                var returned = await Business.Accounting.ViewCheckMBusiness.SaveRangeAsync(cancellationToken, data, EnSystem.Accounting, Cache.Source == ENSource.SELDELINCloud);
                returned.throwExceptionIfError();
                if (e.Connection.cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,
                     e.PacketReferenceId, true))
                {
                    var packet = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.ViewCheckM, e.PartitionId);
                    await Cache.SendData(packet, Priority.High);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckM_OnSync Send SyncDone{e.ConnectionData?.Count} ", "",LogPartEnum.ViewCheckM);
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ViewCheckMInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebViewCheckM> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (Cache.Source == ENSource.SELDELINCloud)
                    throw new NotImplementedException("برای حسابداری مجاز نیست.");
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ViewCheckM_OnReadResponse with Count {e.ConnectionData?.Count} ",
                    "", LogPartEnum.ViewCheckM);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckM received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"ViewCheckM received but data is empty!");
                    return;
                }
                var cancellationToken = e.Connection.cancellationToken;
                var data = await ViewChechMMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                await Business.Accounting.ViewCheckMBusiness.SaveRangeAsync(cancellationToken, data, EnSystem.Accounting, Cache.Source == ENSource.SELDELINCloud);
                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


    }
}
