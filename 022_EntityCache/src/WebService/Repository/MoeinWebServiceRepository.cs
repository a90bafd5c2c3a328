/*
 * Connects Moein entities arriving over the web connection to the local business layer. The
 * constructor attaches four handlers to the events on Cache.Context.WebMoein, and Dispose detaches
 * the same four before the base disposal, so an instance keeps receiving events until it is
 * disposed. The sync and delete handlers apply an incoming batch and then, when
 * InstanceOnSyncManagement.PacketManager returns true, send a done packet through Cache.SendData.
 * The read-response handler maps and saves a list without replying, while the save-request handler
 * saves item by item and answers with one WebDelivery per item. Each handler catches its own
 * exceptions and logs them; OnSync skips the log when its token is cancelled.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class MoeinWebServiceRepository : WebServiceRepository<MoeinBusiness>, IDisposable
    {
        /// <summary>
        /// Once IsDisposed is set, a repeated call returns at once. The handlers are detached
        /// before base.Dispose runs so the events stop reaching this repository before its base
        /// state is torn down.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                Cache.Context.WebMoein.OnReadResponse -= MoeinInstance_OnReadResponse;
                Cache.Context.WebMoein.OnSync -= MoeinInstance_OnSync;
                Cache.Context.WebMoein.OnDeleteRequest -= MoeinInstance_OnDeleteRequest;
                Cache.Context.WebMoein.OnSaveRequest -= MoeinInstance_OnSaveRequest;
                base.Dispose();

            }
            catch (Exception ex)
            {
                // Exceptions here are logged and not rethrown, so callers of Dispose do not see
                // them.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The base class gets cache.CacheRepository.IMoein. If a subscription throws, the error is
        /// logged and the object is still constructed, with only the handlers attached before the
        /// failure.
        /// </summary>
        public MoeinWebServiceRepository(ClsCache cache)
            : base(cache.CacheRepository.IMoein, cache)
        {
            try
            {
                Cache = cache;                
                Cache.Context.WebMoein.OnReadResponse += MoeinInstance_OnReadResponse;
                Cache.Context.WebMoein.OnSync += MoeinInstance_OnSync;
                Cache.Context.WebMoein.OnDeleteRequest += MoeinInstance_OnDeleteRequest;
                Cache.Context.WebMoein.OnSaveRequest += MoeinInstance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Receives a list of Guids to delete. A null or empty list gets a warning and no response
        /// packet.
        /// </summary>
        private async Task MoeinInstance_OnDeleteRequest(object sender, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",LogPartEnum.Moein);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance Ondelete received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance Ondelete received but data is empty!");
                    return;
                }
                //حذف لیست دریافتی
                (await MoeinBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData, 10)).throwExceptionIfError();

                // The delete response for e.PartitionId is sent only when PacketManager returns
                // true for this part, total and reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var sendPacket = Sync.GenerateDeleteResponse(EntityPart.Moein, e.PartitionId);
                    await Cache.SendData(sendPacket, Priority.Medium);
                    LogBusiness.CreateLog(Cache.ContextGuid,"MoeinInstance_Ondelete Send SyncDone ","",LogPartEnum.Moein);
                }             
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The line variable records how far the handler got, and the catch block adds it to the
        /// log as #Line_n.
        /// </summary>
        private async Task MoeinInstance_OnSync(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using var monitor = new JaegerMonitor();
            int line = 0;
            // If e or its Connection is null, an already-cancelled token is used instead. The
            // NullReferenceException that the first log call then throws is caught and not logged,
            // because the token reports cancellation.
            var token = e?.Connection?.cancellationToken ?? new System.Threading.CancellationToken(true);
            try
            {               
                line = 1;
                LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Moein);
                line = 2;
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance sync received but data is null!");
                    return;
                }
                line = 3;
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance sync received but data is empty!");
                    return;
                }
                line = 4;
                var entityList = e.ConnectionData.ToList();
                line = 5;
                // These two flags are always opposites. With Source equal to Accounting,
                // updateAccount is false and sendToServer is true; any other source reverses them.
                var updateAccount = Cache.Source != ENSource.Accounting;
                line = 6;
                var sendToServer = Cache.Source == ENSource.Accounting;
                line = 7;
                var res = await MoeinBusiness.SaveRangeAsync(e.Connection.Context.Guid, EnSystem.Accounting, entityList, updateAccount, sendToServer,"",e.Connection.cancellationToken);
                // Cancellation is checked before the result. A cancelled save returns quietly,
                // with no error logged and no SyncDone sent.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                res.throwExceptionIfError();

                //در صورت کامل بودن پکت ها یک حرف عدم وجود  داده بعد از سینک ارسال می شود
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    // The line counter stays at 7 through the save and the PacketManager call, so
                    // a failure in either is logged as #Line_7.
                    var sendPacket = Sync.GenerateSyncDone(EntityPart.Moein, e.PartitionId);
                    line = 8;
                    await Cache.SendData(sendPacket, Priority.Medium);
                    line = 9;
                    LogBusiness.CreateLog(Cache.ContextGuid,"MoeinInstance_OnSync Send SyncDone ","",LogPartEnum.Moein);
                    line = 10;
                }                
            }
            catch (Exception ex)
            {
                if(!token.IsCancellationRequested)
                    Log.Error(ex,$"#Line_{line}");
            }          
        }
        /// <summary>
        /// Unlike OnSync, the list is run through MoeinMapper.MapListAsync before it is saved. The
        /// result of SaveRangeAsync is not checked, and no packet is sent back.
        /// </summary>
        private async Task MoeinInstance_OnReadResponse(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnSync with Count {e.ConnectionData?.Count}  ","", LogPartEnum.Moein);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance received but data is empty!");
                    return;
                }

                var entityList = e.ConnectionData.ToList();

                var updateAccount = Cache.Source != ENSource.Accounting;
                var sendToServer = Cache.Source == ENSource.Accounting;

                await MoeinMapper.Instance.MapListAsync(e.Connection.Context.Guid, entityList, null);

                await MoeinBusiness.SaveRangeAsync(e.Connection.Context.Guid, EnSystem.Accounting, entityList, updateAccount, sendToServer,"",e.Connection.cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }          
        }
        /// <summary>
        /// Handles a save request. A source other than Accounting is logged as an error, but
        /// processing still continues.
        /// </summary>
        private async Task MoeinInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
               
                if (Cache.Source != ENSource.Accounting)
                    Log.Error("فراخوانی سیو رکوئست حساب معین در محصولی بغیر از حسابداری");

                LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ","",LogPartEnum.Moein);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance_OnSaveRequest received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"MoeinInstance_OnSaveRequest received but data is empty!");
                    return;
                }
                WebErrorLog.Instance.Information("MoeinInstance_OnSaveRequest received ....");
                
                if (e?.ConnectionData?.Any() == true)
                {
                
                    // Collects one delivery record per received item. All of them are returned
                    // together in a single response.
                    var ds = new List<WebDelivery>();
                    foreach (var item in e.ConnectionData.ToList())
                    {
                        var updateAccount = Cache.Source != ENSource.Accounting;
                        var sendToServer = Cache.Source == ENSource.Accounting;

                        // This mapping uses the repository's ContextGuid, while the relation
                        // mapping below uses e.Connection.Context.Guid.
                        var result1 = await MoeinMapper.Instance.MapAsync(ContextGuid, item, null);

                        var result2 = await result1.SaveAsync(EnSystem.Accounting, updateAccount, 10, sendToServer, Priority.Low, 10, "", default, true, false);

                        // Tafsil group relations are saved only when the item carries a non-empty
                        // list. AddReturnedValue merges their result into result2, so a relation
                        // failure also marks the item's delivery as failed.
                        if (item?.TafsilGroupRelationList?.Any() == true)
                        {
                            var tafsilGroupRelations =
                                await MoeinTafsilGroupRelationMapper.Instance.MapListAsync(e.Connection.Context.Guid,
                                item.TafsilGroupRelationList, new List<MoeinTafsilGroupRelationsBusiness>());

                            var result4 = await MoeinTafsilGroupRelationsBusiness.SaveRangeAsync(tafsilGroupRelations);
                            result2.AddReturnedValue(result4);
                        }
                    
                        // Message and ShortMessage both hold the error text followed by the
                        // information text. DeliveryStatus is false whenever result2 has an error.
                        // If mapping or saving throws, the loop stops and no response is sent for
                        // any item.
                        var dataItem = new WebDelivery
                        {
                            Guid = item.Guid,
                            Message = result2.GetErrorMessage() + result2.GetInformationMessage(),
                            DeliveryStatus = !result2.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = result2.GetErrorMessage() + result2.GetInformationMessage(),
                            Part = EntityPart.Moein,
                        };

                        ds.Add(dataItem);

                    }

                    if (ds?.Any() == true)
                    {
                        // The response carries e.PacketReferenceId so the reply can be matched to
                        // the request it answers.
                        var resultSend = WebDelivery.GenerateReadResponse(ds,e.PacketReferenceId);
                        await Cache.SendData(resultSend, Priority.Medium);
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            } 
        }
    }
}
