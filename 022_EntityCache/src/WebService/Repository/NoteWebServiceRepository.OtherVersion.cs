/*
 * Keeps the local note store in step with note traffic on the cache's connection. The constructor
 * hooks two handlers onto the cache context's note events, and Dispose unhooks them. Read
 * responses are mapped and saved as one batch. Save requests are only accepted for the Accounting
 * source. Each note in a save request is saved on its own, linked accounts are pushed to the
 * server, and one delivery record per note goes back in a single reply.
 */
namespace EntityCache.WebService.Repository
{
    using EntityCache.Business.Accounting.Coding;
    using EntityCache.Business.Accounting.Note;
    using EntityCache.Mapping.BusinessMappers.Accounting.Note;
    using PacketParser.Entities;
    using PacketParser.EventArgs;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public class NoteWebServiceRepository : WebServiceRepository<NoteBusiness>
    {
        /// <summary>
        /// The base class gets the cache's note repository, and this class keeps the cache so the
        /// handlers can reach its context and send replies.
        /// </summary>
        public NoteWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.NoteRepository, cache)
        {
            try
            {
                Cache = cache;
                // These subscriptions last as long as the context does, so Dispose must remove
                // them or the handlers keep this instance alive.
                Cache.Context.Note.OnReadResponse += CusRoleInstance_OnReadResponse;
                Cache.Context.Note.OnSaveRequest += CusRoleInstance_OnSaveRequest;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // A second call returns here before touching Cache, which is null by then.
                if (IsDisposed)
                {
                    return;
                }
                if (Cache.Context.Note != null)
                {
                    Cache.Context.Note.OnReadResponse -= CusRoleInstance_OnReadResponse;
                    Cache.Context.Note.OnSaveRequest -= CusRoleInstance_OnSaveRequest;
                }

                // Cache is cleared before base.Dispose, so later handler calls would fail on
                // Cache.
                Cache = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task CusRoleInstance_OnReadResponse(object sender, ConnectionEventArgs<WebNote> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The `!= true` form covers three cases: a null event, null data and an empty
                // sequence.
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Note received but data is null!");
                    return;
                }

                var newNote = e.ConnectionData.ToList();
                // The whole batch is saved in one call. A failed result throws through
                // throwExceptionIfError, and that exception is only logged.
                var mapedNote = await NoteMapper.Instance.MapListAsync(e.Connection.Context.Guid, newNote);
                (await NoteBusiness.SaveRangeAsync(EnSystem.Core, false, e.Connection.cancellationToken, mapedNote)).throwExceptionIfError();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusRoleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebNote> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Any other source throws into the catch below, so nothing is saved and no reply
                // is sent.
                if (Cache.Source != ENSource.Accounting)
                {
                    throw new Exception("فراخوانی سیو رکوئست یادداشت در محصولی بغیر از حسابداری");
                }
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("NoteInstance_OnSaveRequest received but data is null or empty!");
                    return;
                }
                var mappedData = await NoteMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
                if (mappedData == null || !mappedData.Any())
                {
                    // Mapping that yields nothing from non-empty input is treated as an error
                    // rather than a silent return.
                    throw new Exception("data was exists but mapped data is empty!");
                }
                var deliveries = new List<WebDelivery>();
                foreach (var item in mappedData)
                {
                    // A note with a non-empty TafsilGuid whose EntityType is Hesab loses its
                    // entity link before saving. Its EntityGuid is then null, so the account push
                    // below is skipped for it.
                    if ((item?.TafsilGuid ?? Guid.Empty) != Guid.Empty && item?.EntityType == Document.Hesab)
                    {
                        item.EntityType = null;
                        item.EntityGuid = null;
                    }
                    // Saving notes one at a time gives each note its own result and its own
                    // delivery status.
                    var res = await item.SaveAsync(EnSystem.Core, false, e.Connection.cancellationToken);
                    if (!res.HasError && (item?.EntityGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        // After a successful save with an entity guid, every account found for
                        // that guid is reloaded and sent to the server.
                        var hesabs = await AccountBusiness.GetAllAsync(ContextGuid, item.EntityGuid.Value, false, true);
                        if (hesabs != null && hesabs.Any())
                        {
                            foreach (var hesab in hesabs)
                            {
                                var acc = await AccountBusiness.GetFromDatabaseAsync(ContextGuid, hesab.Guid);
                                if (acc != null)
                                {
                                    // The send is started without awaiting, so the loop and the
                                    // reply do not wait for it.
                                    _ = Task.Run(() => acc.Send2ServerAsync(e.Connection.cancellationToken, EnSystem.Core));
                                }
                            }
                        }
                    }
                    // A delivery is added for every mapped note, whether it failed or succeeded.
                    // Message and ShortMessage both join the error text and the information text.
                    deliveries.Add(new WebDelivery()
                    {
                        Guid = item.Guid,
                        Message = res.GetErrorMessage() + res.GetInformationMessage(),
                        DeliveryStatus = !res.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = res.GetErrorMessage() + res.GetInformationMessage(),
                        Part = EntityPart.Note
                    });
                }
                if (deliveries?.Any() == true)
                {
                    // The reply carries the incoming PacketReferenceId so the sender can match it
                    // to its request.
                    var data = WebDelivery.GenerateReadResponse(deliveries, e.PacketReferenceId, false);
                    await Cache.SendData(data);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
