/*
 * Stores last-price records arriving from the context's WebLastPrice sync and read-response events
 * through LastPriceBusiness. Sync batches are first narrowed to rows whose tafsil and product
 * Guids already exist. Those rows are mapped and saved. When the packet manager accepts the part
 * and the save had no error, a sync-done packet is sent back and ClientSyncDoneResponse is raised.
 * Read responses are saved without that filter. CountChanged reports the repository's row count
 * after a save, and Dispose detaches both handlers and releases the repository.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.EventArguments;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Assistance;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService
{
    public class LastPriceWebServiceRepository : IDisposable
    {
        private ClsCache Cache;
        private ILastPriceRepository CacheRepository { get; set; }
        public event EventHandler<CountChangedEventArgs> CountChanged;
        /// <summary>
        /// Static, so subscribers hear sync-done from every instance, not just the one they
        /// obtained.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;
        /// <summary>
        /// This Class Cannot create directly, Use <see cref="ClsCache.WebDB"/> to access it
        /// </summary>
        public LastPriceWebServiceRepository(ClsCache cache)
        {
            // Each assignment records how far setup got, so the error log shows which subscription
            // step failed. Handlers attached before that step stay attached.
            int line = 0;
            try
            {
                this.Cache = cache;
                line = 1;
                CacheRepository = cache.CacheRepository.LastPriceRepository;
                line = 2;
                this.Cache.Context.WebLastPrice.OnReadResponse += WebLastPrice_OnReadResponse;
                line = 3;
                this.Cache.Context.WebLastPrice.OnSync += WebLastPrice_OnSync;

                line = 4;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The line Number Error Is{line} And IsDispose is{IsDisposed.ToString() ?? "Null"}");
            }
        }

        private async Task WebLastPrice_OnSync(object arg1, PacketParser.EventArgs.ConnectionEventArgs<WebLastPrice> e)
        {
            using var trace = new JaegerMonitor(nameof(WebLastPrice_OnSync));
            var line = 0;
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"LastPriceInstance_OnSync with Count {e.ConnectionData?.Count}" +
                    $" Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.LastPrice);
                line = 1;
                // A null or empty batch does nothing at all, so no sync-done packet is sent for
                // it.
                if (e?.ConnectionData != null && e.ConnectionData.Any())
                {
                    line = 2;

                    // Missing tafsil or product Guids drop the whole batch here. In that case
                    // nothing is saved and no sync-done is sent.
                    var existTafsil = await TafsilBusiness.CheckExistAsync(e.Connection.Context.Guid,
                        e.ConnectionData.Select(q => q.TafsilGuid).Distinct().ToList(), e.Connection.cancellationToken);
                    if (existTafsil?.Any() ?? false)
                    {
                        var existProduct = await ProductCompactBusiness.CheckExistAsync(e.Connection.Context.Guid,
                            e.ConnectionData.Select(q => q.PrdGuid).Distinct().ToList(), e.Connection.cancellationToken);
                        if (existProduct?.Any() ?? false)
                        {
                            // Keeps a row only when both of its Guids exist. For example, with
                            // tafsil A existing and B not, and product P existing, row (A,P) is
                            // kept and row (B,P) is dropped.
                            var tobeinsert = e.ConnectionData.Where(q => existTafsil.Contains(q.TafsilGuid) && existProduct.Contains(q.PrdGuid));
                            if (tobeinsert != null && tobeinsert.Any())
                            {
                                var token = e.Connection.cancellationToken;
                                var data = await LastPriceMapper.Instance.MapListAsync(e.Connection.Context.Guid, tobeinsert, null, "");
                                var returned = await LastPriceBusiness.SaveRangeAsync(PacketParser.Entities.EnSystem.WebService, token,
                                    Priority.System, data, false, false, 10, "");
                                line = 5;
                                // The count query runs only when something subscribes to
                                // CountChanged.
                                if (CountChanged != null)
                                {
                                    var count = await CacheRepository.DbCountAsync(true, e.Connection.cancellationToken);
                                    CountChanged?.Invoke(this, new CountChangedEventArgs(count));
                                }
                                line = 8;
                                // PacketManager is evaluated before the error check. It is
                                // therefore called for every saved part, even when the save
                                // reported an error.
                                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true) && returned.HasError == false)
                                {
                                    var svPacket = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.LastPrice, e.PartitionId);
                                    line = 130;
                                    // A cancelled connection suppresses both the sync-done packet
                                    // and the ClientSyncDoneResponse event.
                                    if (e.Connection?.cancellationToken.IsCancellationRequested == false)
                                    {
                                        line = 131;
                                        await Cache.SendData(svPacket, Priority.System);
                                        LogBusiness.CreateLog(Cache.ContextGuid, $"LastPriceInstance_OnSync Send SyncDone :{e.ConnectionData?.Count}", "", LogPartEnum.LastPrice);
                                        line = 14;
                                        ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Other exceptions are logged with the step reached and are not rethrown to the
                // event source. Cancellation is silently ignored by the catch above.
                Log.Error(ex, $"Line:{line}//cache is null:{Cache == null}//IsDisposed:{IsDisposed}");
            }
        }

        private async Task WebLastPrice_OnReadResponse(object arg1, PacketParser.EventArgs.ConnectionEventArgs<WebLastPrice> e)
        {
            using var trace = new JaegerMonitor(nameof(WebLastPrice_OnReadResponse));
            int line = 0;
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"WebLastPrice_OnSaveRequest with Count {e.ConnectionData?.Count}" +
                     $" Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.LastPrice);
                line = 1;
                // A null or empty response is only logged.
                if (e?.ConnectionData != null && e.ConnectionData.Count > 0)
                {
                    line = 2;
                    line = 3;
                    line = 41;
                    var token = e.Connection.cancellationToken;
                    var data = await LastPriceMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData, null, "");
                    // Unlike the sync path, rows are saved without checking that their tafsil or
                    // product exists.
                    var returned = await LastPriceBusiness.SaveRangeAsync(PacketParser.Entities.EnSystem.WebService, token,
                         Priority.System, data, Cache.Source == ENSource.Local);
                    if (returned.HasError == false)
                    {
                        // Both events fire only after an error-free save. The count is queried
                        // only when at least one event has a subscriber.
                        if (ClientSyncDoneResponse != null || CountChanged != null)
                        {
                            var count = await CacheRepository.DbCountAsync(true, e.Connection.cancellationToken);
                            // The events are raised on a thread-pool task that is not awaited. The
                            // handler returns without waiting for subscribers, and this try/catch
                            // does not cover their exceptions.
                            Task.Run(() =>
                            {
                                CountChanged?.Invoke(this, new CountChangedEventArgs(count));
                                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
            }
        }

        public bool IsDisposed { get; set; }
        public void Dispose()
        {
            try
            {
                // Repeated calls return early, so handlers are removed and the repository is
                // disposed only once.
                if (IsDisposed) return;
                IsDisposed = true;
                // Handlers must be detached before Cache is cleared, because the event source is
                // reached through Cache.Context.
                Cache.Context.WebLastPrice.OnReadResponse -= WebLastPrice_OnReadResponse;
                Cache.Context.WebLastPrice.OnSync -= WebLastPrice_OnSync;
                CacheRepository?.Dispose();
                CacheRepository = null;
                this.Cache = null;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
