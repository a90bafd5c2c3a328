using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using static EntityCache.Business.LogBusiness;
using static PacketParser.Entities.Sync;
using EntityCache.Business.Accounting;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Applies cheque records pushed by the remote service to the local cache, in the same way as
    /// the companion Sh repository.
    /// </summary>
    public class ViewCheckMWebServiceRepository : WebServiceRepository<ViewCheckMBusiness>, IDisposable
    {
        /// <summary>
        /// Shared across all instances; any Dispose clears every subscriber.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        #region Constructor
        public ViewCheckMWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IViewCheckMRepository, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebViewCheckM.OnReadResponse += ViewCheckMInstance_OnReadResponse;
                Cache.Context.WebViewCheckM.OnSync += ViewCheckMInstance_OnSync;
                Cache.Context.WebViewCheckM.OnDeletedRequest += ViewCheckMInstance_OnDeletedRequest;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        } 
        #endregion

        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                Cache.Context.WebViewCheckM.OnReadResponse -= ViewCheckMInstance_OnReadResponse;
                Cache.Context.WebViewCheckM.OnSync -= ViewCheckMInstance_OnSync;
                Cache.Context.WebViewCheckM.OnDeletedRequest -= ViewCheckMInstance_OnDeletedRequest;
                // Clears listeners added for every instance, not only this one.
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        } 
        #endregion

        #region Events
        private async Task ViewCheckMInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    CreateLog(Cache.ContextGuid,
                        $"ViewCheckMInstance_OnDelete with Count {(e.ConnectionData?.Count)} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",
                        LogPartEnum.ViewCheckM);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckMInstance Ondelete received but data is null!", "", nameof(ViewCheckMInstance_OnDeletedRequest));
                        return;
                    }

                    // A null or empty packet is never passed to PacketManager, so it does not
                    // count toward completion.
                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckMInstance Ondelete received but data is empty!", "", nameof(ViewCheckMInstance_OnDeletedRequest));
                        return;
                    }

                    (await ViewCheckMBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData)).throwExceptionIfError();


                    // Only the call that completes the part group sends the delete reply.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var response = GenerateDeleteResponse(EntityPart.ViewCheckM, e.PartitionId);
                        await Cache.SendData(response, Priority.Low);
                        CreateLog(Cache.ContextGuid, $"ViewCheckMInstance_Ondelete Send SyncDone ", "", LogPartEnum.ViewCheckM);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        private async Task ViewCheckMInstance_OnSync(object arg1, ConnectionEventArgs<WebViewCheckM> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {

                    CreateLog(Cache.ContextGuid,
                        $"ViewCheckMInstance_OnSync with Count {(e.ConnectionData?.Count)} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",
                        LogPartEnum.ViewCheckM);

                    // Null data also takes this branch, because the null-conditional comparison is
                    // not true.
                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckMInstance sync received but data is empty!", "", nameof(ViewCheckMInstance_OnSync));
                        return;
                    }

                    var cancellationToken = e.Connection.cancellationToken;
                    var businesses = await ViewChechMMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    (await ViewCheckMBusiness.SaveRangeAsync(cancellationToken, businesses, EnSystem.Accounting, Cache.Source == ENSource.Accounting)).throwExceptionIfError();
                    // When cancelled after saving, the part is left uncounted and no SyncDone is
                    // sent.
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var response = GenerateSyncDone(EntityPart.ViewCheckM, e.PartitionId);
                        await Cache.SendData(response, Priority.Low);
                        CreateLog(Cache.ContextGuid, $"ViewCheckM_OnSync Send SyncDone{e.ConnectionData?.Count} ", "", LogPartEnum.ViewCheckM);

                        ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        private async Task ViewCheckMInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebViewCheckM> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Accounting sources reject read responses; the exception is caught and logged
                    // below, so nothing is saved.
                    if (Cache.Source == ENSource.Accounting)
                        throw new NotImplementedException("برای حسابداری مجاز نیست.");
                    CreateLog(Cache.ContextGuid,
                       $"ViewCheckM_OnReadResponse with Count {e.ConnectionData?.Count} ", "",
                       LogPartEnum.ViewCheckM);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckM received but data is null!", "", nameof(ViewCheckMInstance_OnReadResponse));
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckM received but data is empty!", "", nameof(ViewCheckMInstance_OnReadResponse));
                        return;
                    }

                    var cancellationToken = e.Connection.cancellationToken;
                    var businesses = await ViewChechMMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    // The save result is ignored, so listeners are notified even if saving failed.
                    await ViewCheckMBusiness.SaveRangeAsync(cancellationToken, businesses, EnSystem.Accounting, Cache.Source == ENSource.Accounting);

                    ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        #endregion
    }
}
