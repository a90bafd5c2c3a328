/*
 * Keeps locally saved tax records in step with incoming server data. The constructor subscribes to
 * the context's tax read-response and sync events, and Dispose unsubscribes from them. Both
 * handlers map incoming WebTax records to TaxBusiness objects with TaxMapper and save them with
 * TaxBusiness.SaveRangeAsync, and both do nothing useful when the cache source is Local. Only the
 * sync handler replies to the remote side, sending a sync-done packet that carries the save
 * result. Both handlers log exceptions instead of rethrowing them.
 */
using EntityCache.Mapping.BusinessMappers.Accounting.Tax;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Threading.Tasks;
using System.Linq;
using EntityCache.Business.Accounting.Tax;
using PacketParser.Entities.Synchronization;
using System.Collections.Generic;
using PacketParser.Assistance;

namespace EntityCache.WebService.Repository.Accounting
{
    public class TaxWebServiceRepository : WebServiceRepository<TaxBusiness>, IDisposable
    {
        public TaxWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.Tax, cache)
        {
            try
            {
                Cache = cache;
                // Each instance attaches handlers to the context's tax events. The instance has to
                // be disposed to detach them, or the handlers keep running on every event.
                Cache.Context.Tax.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.Tax.OnSync += Instance_OnSync;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebTax> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Empty data or a Local source throws here. The general catch only logs it, so
                    // no sync-done packet is sent back for that part.
                    if (e?.ConnectionData?.Any() != true || Cache.Source == ENSource.Local)
                        throw new InvalidOperationException("Product Vahed sync received but data is empty!");

                    List<WebTax> msg = e.ConnectionData.ToList();
                    List<TaxBusiness> items = await TaxMapper.Instance.MapListAsync(e.Connection.Context.Guid, msg, null).ConfigureAwait(false);
                    // The save observes the connection's cancellation token. An
                    // OperationCanceledException from it is swallowed by the empty catch below,
                    // with no logging and no reply.
                    ReturnedSaveFuncInfo returned = await TaxBusiness.SaveRangeAsync(cancellationToken: e.Connection.cancellationToken,
                        list: items).ConfigureAwait(false);

                    //Manage return to remote
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        Packet packet = Sync.GenerateSyncDone(EntityPart.Tax, e.PartitionId, returned);
                        await Cache.SendData(packet).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                }
            }
        }

        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebTax> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Read responses with null data or a Local source return quietly, where the
                    // sync handler throws and logs instead.
                    if (e.ConnectionData == null || Cache.Source == ENSource.Local) { return; }
                    // ConnectionData is already known to be non-null here, so this returns exactly
                    // when the data is empty.
                    if (!e.ConnectionData?.Any() == true) { return; }

                    List<WebTax> msg = e.ConnectionData.ToList();
                    List<TaxBusiness> items = await TaxMapper.Instance.MapListAsync(e.Connection.Context.Guid, msg).ConfigureAwait(false);
                    // The save result is discarded, and no packet is sent back for read responses.
                    await TaxBusiness.SaveRangeAsync(cancellationToken: e.Connection.cancellationToken, list: items).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.Instance.StartLog(ex, "");
                }
            }
        }

        public override void Dispose()
        {
            try
            {
                // The IsDisposed check makes repeated Dispose calls a no-op. The handlers are
                // detached before base.Dispose runs.
                if (IsDisposed) { return; }
                Cache.Context.Tax.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.Tax.OnSync -= Instance_OnSync;
                base.Dispose();
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
