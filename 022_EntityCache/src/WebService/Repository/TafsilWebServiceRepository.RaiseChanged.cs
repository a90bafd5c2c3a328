/*
 * Keeps the local detail-account cache in step with packets from the web service, answering the
 * service where the protocol expects it. Read responses are mapped and saved as a batch, after
 * which Changed is raised. Sync packets first drop account links that the incoming records no
 * longer list, inside their own transaction, and then save the batch. Save requests are checked
 * record by record against stored versions and answered with a delivery list. Every handler goes
 * through the shared Cache and ContextGuid, so they only work between construction and Dispose.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Mirrors detail (tafsil) accounts from the web service into the local cache. It hooks the
    /// read-response, sync, delete and save events of Cache.Context.WebTafsil, so each live instance
    /// must be disposed to stop handling those events.
    /// </summary>
    public class TafsilWebServiceRepository : WebServiceRepository<TafsilBusiness>, IDisposable
    {
        public event EventHandler<System.EventArgs> Changed;
        /// <summary>
        /// Repeated calls return at the IsDisposed check, so the handlers are detached once.
        /// Setting Changed to null drops every outside subscriber before the base class is
        /// disposed. Any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                //نا مرتبط کردن ایونت ها
                Cache.Context.WebTafsil.OnReadResponse -= TafsilInstance_OnReadResponse;
                Cache.Context.WebTafsil.OnSync -= TafsilInstance_OnSync;
                Cache.Context.WebTafsil.OnDeleteRequest -= TafsilInstance_OnDeleteRequest;
                Cache.Context.WebTafsil.OnSaveRequest -= TafsilInstance_OnSaveRequest;
                // Without this, subscribers would stay reachable through this instance after
                // disposal.
                Changed = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// The base repository is bound to the cache's ITafsil repository. Cache is assigned before
        /// the handlers are attached because every handler reads it.
        /// </summary>
        public TafsilWebServiceRepository(ClsCache cache)
            : base(cache.CacheRepository.ITafsil, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebTafsil.OnReadResponse += TafsilInstance_OnReadResponse;
                Cache.Context.WebTafsil.OnSync += TafsilInstance_OnSync;
                Cache.Context.WebTafsil.OnDeleteRequest += TafsilInstance_OnDeleteRequest;
                Cache.Context.WebTafsil.OnSaveRequest += TafsilInstance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Handles delete packets for detail accounts. After the checks, no records are removed
        /// here; the handler only builds a delete response for the packet's PartitionId and sends
        /// it.
        /// </summary>
        private async Task TafsilInstance_OnDeleteRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The throw lands in the catch below and is only logged, so an Accounting
                    // cache ignores delete packets.
                    if (Cache.Source == ENSource.Accounting)
                        throw new InvalidOperationException("cache source is accounting");

                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{ e.Part} TotalPart:{ e.TotalParts}  ", part: PacketParser.Entities.LogPartEnum.TafsilWeb);

                    // A null list and an empty list are told apart only in the warning text; both
                    // end the handler without a reply.
                    if (e.ConnectionData == null)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.Warning($"TafsilInstance Ondelete received but data is null!");
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.Warning($"TafsilInstance Ondelete received but data is empty!");
                        return;
                    }


                    // The reply is sent only when PacketManager returns true for this part number,
                    // total part count and packet reference id. When it returns false, the part is
                    // accepted without any answer.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {

                        var packet = Sync.GenerateDeleteResponse(EntityPart.Tafsil, e.PartitionId);
                        await Cache.SendData(packet);
                        LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_Ondelete Send SyncDone ", part: PacketParser.Entities.LogPartEnum.TafsilWeb);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }


        /// <summary>
        /// Applies one part of a sync batch. It removes unrelated account links, maps the records,
        /// saves them as a range, and may send SyncDone. Along the way it times each phase and
        /// notes the time in sb.
        /// </summary>
        private async Task TafsilInstance_OnSync(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            System.Diagnostics.Stopwatch swTemp = System.Diagnostics.Stopwatch.StartNew();
            StringBuilder sb = new StringBuilder();
            try
            {
                // Throwing here is caught by the outer catch and only logged, so an Accounting
                // cache processes no sync data.
                if (Cache.Source == ENSource.Accounting)
                    throw new InvalidOperationException("cache source is accounting");

                using (new JaegerMonitor())
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSync with Count {e.ConnectionData?.Count} Part:{ e.Part} TotalPart:{ e.TotalParts}  ", part: PacketParser.Entities.LogPartEnum.TafsilWeb);

                    if (e.ConnectionData == null)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.Warning($"TafsilInstance sync received but data is null!");
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.Warning($"TafsilInstance sync received but data is empty!");
                        return;
                    }
                    (await RemoveNotRelatedAccountsAsync(e.ConnectionData, e.Connection.cancellationToken)).throwExceptionIfError();

                    var dataList = e.ConnectionData.ToList();

                    var updateAccount = Cache.Source != ENSource.Accounting;
                    var isAccounting = Cache.Source == ENSource.Accounting;


                    sb.AppendLine($"BeforeMap Time:{swTemp.ElapsedMilliseconds}(ms)");
                    swTemp.Restart();

                    var listTafsil = await TafsilMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataList);

                    sb.AppendLine($"AfterMap and before SaveRange Time:{swTemp.ElapsedMilliseconds}(ms)");
                    swTemp.Restart();

                    // ContextGuid comes from the base repository, while the mapper takes the
                    // connection's context Guid.
                    var dresult = await TafsilBusiness.SaveRangeAsync(ContextGuid, EnSystem.Cartable, updateAccount, listTafsil, updateAccount, 10, e.Connection.cancellationToken, 20);

                    sb.AppendLine($"AfterSaveRange Time:{swTemp.ElapsedMilliseconds}(ms)");
                    swTemp.Restart();
                    // On cancellation the handler returns before the save result is checked, so no
                    // error is logged and no SyncDone is sent for this part.
                    if (e.Connection.cancellationToken.IsCancellationRequested == true)
                        return;

                    dresult.throwExceptionIfError();


                    if (e.Connection.cancellationToken.IsCancellationRequested == true)
                        return;
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var packet = Sync.GenerateSyncDone(EntityPart.Tafsil, e.PartitionId);
                        // The send is not awaited, unlike the delete and save-request replies. A
                        // failure in it does not reach this try block, and the log line below is
                        // written before the send completes.
                        _ = Cache.SendData(packet);

                        LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSync Send SyncDone ", part: PacketParser.Entities.LogPartEnum.TafsilWeb);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            finally
            {
            }
        }


        /// <summary>
        /// Builds one (detail Guid, RelatedMoeinGuidList) pair per incoming record and passes them
        /// to the account repository inside a new transaction. The transaction is named with a
        /// fresh Guid so that it cannot collide with another one.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveNotRelatedAccountsAsync(List<WebTafsil> connectionData, System.Threading.CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            var tranName = Guid.NewGuid().ToString();

            try
            {
                var data = connectionData.Select(p => new Tuple<Guid, List<Guid>>(p.Guid, p.RelatedMoeinGuidList)).ToList();
                // When the token is already cancelled, this throws before a transaction begins.
                // The catch records the exception in ret, and the caller then rethrows it as an
                // error.
                token.ThrowIfCancellationRequested();

                // The transaction is opened through ClsCache.GetCache(ContextGuid), while the
                // removal runs through this instance's Cache. Both calls use the same tranName.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await Cache.CacheRepository.Account.RemoveNotRelatedAccountsAsync(data, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This runs on success, on error and on cancellation. ret.HasError tells
                // TransactionDestiny how the named transaction should end, and its own result is
                // merged into ret.
                ret.AddReturnedValue( await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Handles read responses. It maps the batch, saves it, and on success notifies Changed
        /// subscribers.
        /// </summary>
        private async Task TafsilInstance_OnReadResponse(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (Cache.Source == ENSource.Accounting)
                        throw new InvalidOperationException("cache source is accounting");

                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSync with Count {e.ConnectionData?.Count}  ", part: PacketParser.Entities.LogPartEnum.TafsilWeb);

                    // Null or empty data is skipped without a warning, unlike the other handlers.
                    if (e.ConnectionData?.Any() == true)
                    {
                        var dataList = e.ConnectionData.ToList();
                        var updateAccount = Cache.Source != ENSource.Accounting;
                        var isAccounting = Cache.Source == ENSource.Accounting;


                        var listTafsil = await TafsilMapper.Instance.MapListAsync(e.Connection.Context.Guid, dataList);

                        // The save result is checked, so Changed is raised only when the save
                        // succeeds.
                        (await TafsilBusiness.SaveRangeAsync(ContextGuid, EnSystem.Cartable, updateAccount, listTafsil, updateAccount, 10, e.Connection.cancellationToken, 20)).throwExceptionIfError();

                        // Subscribers run on a thread-pool task that is not awaited. Their
                        // exceptions therefore never reach this catch, and the handler does not
                        // wait for them.
                        if (this.Changed != null)
                            Task.Run(()=> this.Changed?.Invoke(this,new System.EventArgs()));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Saves each incoming detail account on its own and collects one WebDelivery per record.
        /// The list is sent back under the request's PacketReferenceId.
        /// </summary>
        private async Task TafsilInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A non-Accounting source is only logged here. Processing continues, unlike
                    // the other handlers, which stop for an Accounting source.
                    if (Cache.Source != ENSource.Accounting)
                    {
                        Log.Error("فراخوانی سیو رکوئست حساب تفصیل در محصولی بغیر از حسابداری");
                    }

                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", part: PacketParser.Entities.LogPartEnum.TafsilWeb);


                    if (e.ConnectionData == null)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.Warning($"TafsilInstance_OnSaveRequest received but data is null!");
                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        PacketParser.Entities.WebErrorLog.Instance.Warning($"TafsilInstance_OnSaveRequest received but data is empty!");
                        return;
                    }




                    if (e.ConnectionData?.Any() == true)
                    {
                        List<WebDelivery> deliveryList = new List<WebDelivery>();
                        foreach (var webTafsil in e.ConnectionData)
                        {
                            // The stored record is read only for its Version, because the mapped
                            // record replaces it on the next step. A missing record counts as
                            // version 0.
                            TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Cartable,webTafsil.Guid);

                            int existsTafsilVesionOnDatabase = tafsil?.Version ?? 0;


                            tafsil = await TafsilMapper.Instance.MapAsync(e.Connection.Context.Guid, webTafsil);


                            // Example: with a stored version of 5, ClientVerion 0 makes the saved
                            // record take version 5, whatever Version the packet carries.
                            if (webTafsil.ClientVerion <= 0)//نسخه صفر و منفی اعمال نسخه
                            {
                                tafsil.Version = existsTafsilVesionOnDatabase;
                            }
                            else if (webTafsil.ClientVerion > 0 && webTafsil.Version < existsTafsilVesionOnDatabase)
                            {
                                deliveryList.Add(new WebDelivery()
                                {
                                    Guid = tafsil.Guid,
                                    Message = $"version({webTafsil.Version}) is less than database({existsTafsilVesionOnDatabase}) so update ignored!",
                                    DeliveryStatus = true,
                                    DeliveryDate = DateTime.Now,
                                    ShortMessage = $"version({webTafsil.Version}) is less than database({existsTafsilVesionOnDatabase}) so update ignored!",
                                    Part = EntityPart.Tafsil
                                });
                                continue;
                            }



                            var updateAccount = Cache.Source != ENSource.Accounting;
                            var isAccounting = Cache.Source == ENSource.Accounting;
                            // Each record is saved on its own call, so one failure does not stop
                            // the remaining records. The failure only shows up in that record's
                            // delivery entry.
                            ReturnedSaveFuncInfo rsfi = await tafsil.SaveAsync(EnSystem.Cartable, updateAccount, e.Connection.cancellationToken, updateAccount, true, 10, isAccounting);
                            // The error and information messages are concatenated directly.
                            // DeliveryStatus is simply the negation of HasError.
                            var deliveryWeb = new WebDelivery()
                            {
                                Guid = tafsil.Guid,
                                Message = rsfi.GetErrorMessage() + rsfi.GetInformationMessage(),
                                DeliveryStatus = !rsfi.HasError,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = rsfi.GetErrorMessage() + rsfi.GetInformationMessage(),
                                Part = EntityPart.Tafsil
                            };
                            deliveryList.Add(deliveryWeb);
                        }


                        if (deliveryList?.Any() == true)
                        {
                            var deliveryPakcet = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                            await Cache.SendData(deliveryPakcet);
                        }
                    }

                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }


        /// <summary>
        /// Raises Changed synchronously on the caller's thread. This differs from the read-response
        /// handler, which raises it on a separate task.
        /// </summary>
        private void RaiseChanged()
        {
            Changed?.Invoke(this, new System.EventArgs());
        }
    }
}
