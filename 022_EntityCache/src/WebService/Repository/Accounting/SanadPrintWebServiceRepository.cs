/*
 * Connects the SanadPrint events of the cache's connection context to SanadPrintBusiness storage.
 * The constructor subscribes three handlers and Dispose unsubscribes them. Read responses and sync
 * batches are mapped and saved in bulk, but only when the cache source is not Accounting. Save
 * requests are handled only when the source is Accounting: each record is saved one at a time and
 * the sender gets one delivery result per record. Every handler wraps its work in a JaegerMonitor
 * that is disposed in finally, and it logs exceptions to WebErrorLog instead of letting them
 * escape to the event raiser.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Synchronization;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class SanadPrintWebServiceRepository : WebServiceRepository<SanadPrintBusiness>, IDisposable
    {
        /// <summary>
        /// The base class receives the ISanaDPrint repository from the cache, and the handlers
        /// below use the same cache for its Context and Source.
        /// </summary>
        public SanadPrintWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ISanaDPrint, cache)
        {
            try
            {
                Cache = cache;
                // These subscriptions must be removed in Dispose with the same method references.
                // Otherwise the context keeps this instance alive and the handlers keep running.
                Cache.Context.SanadPrint.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.SanadPrint.OnSync += Instance_OnSync;
                Cache.Context.SanadPrint.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the object can exist with some or none of its
                // handlers attached.
                _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebSanadPrint> e)
        {
            PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                try
                {
                    // Null or empty data, and any call when the source is Accounting, throw here
                    // so that the general catch below logs them. Nothing is saved and no sync-done
                    // packet is sent.
                    if (!(e?.ConnectionData?.Any() ?? false) || Cache.Source == ENSource.Accounting)
                        throw new InvalidOperationException("Instance_OnSync sync received but data is empty!");
                    List<WebSanadPrint> data = e.ConnectionData.ToList();
                    List<SanadPrintBusiness> list = await SanadPrintMapper.Instance.MapListAsync(e.Connection.Context.Guid, data).ConfigureAwait(false);
                    ReturnedSaveFuncInfo returnData = await SanadPrintBusiness.SaveRangeAsync(cancellationToken: e.Connection.cancellationToken, list: list).ConfigureAwait(false);
                    // The batch is saved whatever this returns. Only when PacketManager returns
                    // true for this part, total and reference id is a sync-done packet built from
                    // the last batch's save result.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        Packet syncDone = Sync.GenerateSyncDone(EntityPart.SanadPrint, e.PartitionId, returnData);
                        await Cache.SendData(syncDone, Priority.Low).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                }
            }
            finally
            {
                if (monitor != null)
                {
                    monitor.Dispose();
                }
            }
        }

        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebSanadPrint> e)
        {
            PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Read responses are ignored when the source is Accounting, and so is missing
                // data. Unlike OnSync, this is a silent return rather than a logged exception.
                if (e.ConnectionData == null || Cache.Source == ENSource.Accounting)
                    return;
                // The negation applies to the nullable result and the null case falls to true, so
                // both a null collection and an empty one return here.
                if (!e?.ConnectionData?.Any() ?? true)
                    return;
                List<WebSanadPrint> data = e.ConnectionData.ToList();
                List<SanadPrintBusiness> list = await SanadPrintMapper.Instance.MapListAsync(e.Connection.Context.Guid, data).ConfigureAwait(false);
                // The save result is discarded, and nothing is sent back for a read response.
                _ = await SanadPrintBusiness.SaveRangeAsync(cancellationToken: e.Connection.cancellationToken, list: list).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                if (monitor != null)
                {
                    monitor.Dispose();
                }
            }
        }

        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebSanadPrint> e)
        {
            PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Save requests are only valid when the source is Accounting. Any other source
                // throws with a translated message, and the catch logs it.
                if (Cache.Source != ENSource.Accounting)
                    throw new Exception(PacketParser.Utilities.GetTranslate("فراخوانی سیو رکوئست وضعیت اسناد در محصولی بغیر از حسابداری"));
                if (!e?.ConnectionData?.Any() ?? true)
                {
                    Serilog.Log.Warning("WebSanadPrint received but data is null or empty!");
                    return;
                }
                List<SanadPrintBusiness> list = (await SanadPrintMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList()).ConfigureAwait(false));
                // If the input had records but mapping produced none, this throws, so no delivery
                // reply is sent.
                if (list == null || !list.Any()) throw new Exception("data was exists but mapped data is empty!");
                List<WebDelivery> doneList = new();
                foreach (SanadPrintBusiness item in list)
                {
                    bool IsAccounting = Cache.Source == ENSource.Accounting;
                    if (IsAccounting)
                    {
                        // Setting ServerStatus to Available before the save marks the record as
                        // available on the server side.
                        item.ServerStatus = ServerStatusForClient.Available;
                    }
                    // Records are saved one by one, not with SaveRangeAsync, so that each one gets
                    // its own error and information messages in the reply.
                    ReturnedSaveFuncInfo result = await item.SaveAsync(token: e.Connection.cancellationToken).ConfigureAwait(false);
                    WebDelivery doneItem = new()
                    {
                        Guid = item.Guid,
                        Message = result.GetErrorMessage() + result.GetInformationMessage(),
                        DeliveryStatus = !result.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                        Part = EntityPart.SanadPrint,
                    };
                    doneList.Add(doneItem);
                }
                if (doneList?.Any() ?? false)
                {
                    // The replies carry the request's PacketReferenceId, so the sender can match
                    // them to the request it sent.
                    List<Packet> doneResult = WebDelivery.GenerateReadResponse(doneList, e.PacketReferenceId);
                    _ = await Cache.SendData(doneResult, Priority.Low).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                if (monitor != null)
                {
                    monitor.Dispose();
                }
            }
        }
        public override void Dispose()
        {
            try
            {
                // Repeated calls return here. IsDisposed is expected to be set by base.Dispose
                // after the first call.
                if (IsDisposed)
                    return;
                Cache.Context.SanadPrint.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.SanadPrint.OnSync -= Instance_OnSync;
                Cache.Context.SanadPrint.OnSaveRequest -= Instance_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception ex)
            {
                _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
