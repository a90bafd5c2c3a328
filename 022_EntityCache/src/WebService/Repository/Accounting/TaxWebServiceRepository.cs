/*
 * Stores tax records received over the connection in local TaxBusiness storage, but only when the
 * cache source is not Accounting. The constructor subscribes sync and read-response handlers to
 * the context's Tax events, and Dispose removes them. Both handlers map incoming web taxes with
 * the connection context's Guid and save them as a batch with sendToServer false. Only the sync
 * path checks the save result and signals sync-done once PacketManager accepts the part.
 */
using EntityCache.Business.Accounting.Tax;
using EntityCache.Mapping.BusinessMappers.Accounting.Tax;
using EntityCache.WebService.Repository;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using MapperTax = EntityCache.Mapping.BusinessMappers.Accounting.Tax.TaxMapper;
using WebTax = PacketParser.Entities.WebTax;

namespace EntityCache.WebService.Repository.Accounting
{
    public class TaxWebServiceRepository : WebServiceRepository<TaxBusiness>, IDisposable
    {

        /// <summary>
        /// If subscribing throws, the error is only logged, and the instance may be left with only
        /// the handlers attached before the failure.
        /// </summary>
        public TaxWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.Tax, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.Tax.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.Tax.OnSync += Instance_OnSync;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebTax> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    // An Accounting source ignores incoming tax syncs completely, so taxes are
                    // stored only on other sources.
                    if (e.ConnectionData == null || Cache.Source == PacketParser.Entities.ENSource.Accounting)
                        return;

                    // Null data has already returned, so this check only catches an empty list.
                    if (e.ConnectionData?.Any() != true)
                        return;

                    List<WebTax> news = e.ConnectionData.ToList();


                    var found = await MapperTax.Instance.MapListAsync(e.Connection.Context.Guid, news);
                    (await TaxBusiness.SaveRangeAsync(PacketParser.Entities.EnSystem.Accounting, sendToServer: false, e.Connection.cancellationToken, found, PacketParser.Entities.Priority.High)).throwExceptionIfError();

                    // The sync-done packet for this partition is sent only when PacketManager
                    // returns true for this part, total and reference id.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        PacketParser.Packet doneSyncPacket = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.Tax, e.PartitionId);
                        await Cache.SendData(doneSyncPacket, Priority.Medium);
                    }
                }
                catch (OperationCanceledException)
                {

                    return;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
        }

        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebTax> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    // The read path uses the same source filter as sync. Both null data and an
                    // Accounting source return without a warning.
                    if (e.ConnectionData == null || Cache.Source == ENSource.Accounting)
                        return;

                    if (e.ConnectionData?.Any() != true)
                        return;

                    List<WebTax> news = e.ConnectionData.ToList();

                    var found = await MapperTax.Instance.MapListAsync(e.Connection.Context.Guid, news);
                    // The result is awaited but not checked, so a failed save here is not
                    // rethrown.
                    await TaxBusiness.SaveRangeAsync(EnSystem.Accounting, sendToServer: false, e.Connection.cancellationToken, found, Priority.High);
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
                // Once IsDisposed is set, later calls return before touching the event
                // subscriptions.
                if (IsDisposed)
                    return;

                Cache.Context.Tax.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.Tax.OnSync -= Instance_OnSync;

                base.Dispose();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

    }
}
