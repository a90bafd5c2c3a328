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
    /// Applies cheque records pushed by the remote service to the local cache: saves sync and read
    /// packets, removes deleted ids, and answers once every part of a packet group has arrived.
    /// </summary>
    public class ViewCheckShWebServiceRepository : WebServiceRepository<ViewCheckShBusiness>, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance; disposing any one instance clears all
        /// subscribers for all of them.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        #region Constructor
        /// <summary>
        /// Subscription failures are logged and swallowed, so an instance can exist without
        /// receiving any events.
        /// </summary>
        public ViewCheckShWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IViewCheckShRepository, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebViewCheckSh.OnReadResponse += ViewCheckShInstance_OnReadResponse;
                Cache.Context.WebViewCheckSh.OnSync += ViewCheckShInstance_OnSync;
                Cache.Context.WebViewCheckSh.OnDeletedRequest += ViewCheckShInstance_OnDeletedRequest;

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
                // Guards against unsubscribing twice when Dispose is called again.
                if (IsDisposed)
                    return;
                Cache.Context.WebViewCheckSh.OnReadResponse -= ViewCheckShInstance_OnReadResponse;
                Cache.Context.WebViewCheckSh.OnSync -= ViewCheckShInstance_OnSync;
                Cache.Context.WebViewCheckSh.OnDeletedRequest -= ViewCheckShInstance_OnDeletedRequest;
                // Drops all listeners of the static event, including those added for other
                // instances.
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
        private async Task ViewCheckShInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    CreateLog(Cache.ContextGuid,
                      $"ViewCheckShInstance_OnDelete with Count {(e.ConnectionData?.Count)} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",
                      LogPartEnum.ViewCheckSh);

                    // Null and empty packets return before PacketManager is called, so such a part
                    // is never counted toward completion.
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckShInstance Ondelete received but data is null!", "", nameof(ViewCheckShInstance_OnDeletedRequest));
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckShInstance Ondelete received but data is empty!", "", nameof(ViewCheckShInstance_OnDeletedRequest));
                        return;
                    }

                    (await ViewCheckShBusiness.DeleteRangeAsync(Cache.ContextGuid, e.ConnectionData)).throwExceptionIfError();


                    // True only when this part completes the group named by PacketReferenceId, so
                    // the reply goes out once per group rather than per part.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var response = GenerateDeleteResponse(EntityPart.ViewCheckSh, e.PartitionId);
                        await Cache.SendData(response, Priority.Low);
                        CreateLog(Cache.ContextGuid, $"ViewCheckShInstance_Ondelete Send SyncDone ", "", LogPartEnum.ViewCheckSh);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Saves one part of a sync batch; after the last part, sends SyncDone and raises
        /// ClientSyncDoneResponse.
        /// </summary>
        private async Task ViewCheckShInstance_OnSync(object sender, ConnectionEventArgs<WebViewCheckSh> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                // Records the last step reached, so the error log shows where an exception came
                // from.
                var line = 0;
                try
                {
                    line = 1;
                    CreateLog(Cache.ContextGuid,
                       $"ViewCheckShInstance_OnSync with Count {(e.ConnectionData?.Count)} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",
                       LogPartEnum.ViewCheckSh);

                    line = 2;
                    if (e.ConnectionData == null)
                    {
                        line = 3;
                        WebErrorLog.Instance.Warning("ViewCheckShInstance sync received but data is null!", "", nameof(ViewCheckShInstance_OnSync));
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        line = 4;
                        WebErrorLog.Instance.Warning("ViewCheckShInstance sync received but data is empty!", "", nameof(ViewCheckShInstance_OnSync));
                        return;
                    }

                    var cancellationToken = e.Connection.cancellationToken;
                    var businesses = await ViewCheckShMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    // Version logging is turned on only when the cache behind this connection
                    // comes from Accounting.
                    var result = await ViewCheckShBusiness.SaveRangeAsync(cancellationToken, businesses, EnSystem.Accounting, ClsCache.GetCache(e.Connection.Context.Guid).Source == ENSource.Accounting);
                    line = 5;
                    result.throwExceptionIfError();


                    line = 6;
                    // Once the token is cancelled, this part is not counted and no SyncDone goes
                    // out, even though its records are already saved.
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        line = 7;
                        var response = GenerateSyncDone(EntityPart.ViewCheckSh, e.PartitionId);
                        line = 8;
                        await Cache.SendData(response, Priority.Low);
                        CreateLog(Cache.ContextGuid, $"ViewCheckSh_OnSync Send SyncDone{e.ConnectionData?.Count} ", "", LogPartEnum.ViewCheckSh);

                        line = 9;
                        ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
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
        }
        /// <summary>
        /// Saves read-response records and notifies listeners after every non-empty packet, with no
        /// part counting and no reply to the server.
        /// </summary>
        private async Task ViewCheckShInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebViewCheckSh> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    CreateLog(Cache.ContextGuid,
                        $"ViewCheckSh_OnReadResponse with Count {e.ConnectionData?.Count} ", "",
                        LogPartEnum.ViewCheckSh);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckSh received but data is null!", "", nameof(ViewCheckShInstance_OnReadResponse));
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("ViewCheckSh received but data is empty!", "", nameof(ViewCheckShInstance_OnReadResponse));
                        return;
                    }

                    var cancellationToken = e.Connection.cancellationToken;
                    var businesses = await ViewCheckShMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    // The save result is not checked here, so listeners are notified even when
                    // saving reported an error.
                    await ViewCheckShBusiness.SaveRangeAsync(cancellationToken, businesses, EnSystem.Accounting, ClsCache.GetCache(e.Connection.Context.Guid).Source == ENSource.Accounting);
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
