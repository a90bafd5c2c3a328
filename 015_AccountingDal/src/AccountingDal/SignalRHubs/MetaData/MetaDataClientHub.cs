/*
 * Serves two server requests for metadata entries. OnGetAllAsync lists the entries that match a
 * MetaDataFilter and replies with WebMetaData items as GetAllResponseAsync. OnRemoveRangAsync
 * removes the entries selected by an entity Guid and an EntityPart and replies with the removal
 * result as RemoveRangeResponseAsync. Both run in the context held by ContextGuid. Both return
 * early, without replying, when the connection check reports an error.
 */
using ClientHub;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.MetaData;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Models.BaseEntityModels;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.MetaData
{
    public class MetaDataClientHub : RetriableHubConnection, IMetaDataSignalRClient
    {
        public string ContextGuid { get; set; }

        public MetaDataClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // The filter is passed unchanged to MetaDataBusiness.GetAllAsync, which decides
                // which entries match.
                Connection.On<MetaDataFilter, CancellationToken, string>("OnGetAllAsync", async (MetaDataFilter filter, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetAllAsync(filter, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
                // The registered name is OnRemoveRangAsync, without the final e, and the server
                // must send that spelling. The handler then calls RemoveRangeAsync.
                Connection.On<Guid, EntityPart, CancellationToken, string>("OnRemoveRangAsync", async (Guid entityGuid, EntityPart part, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await RemoveRangeAsync(entityGuid, part, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebMetaData>>> GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName)
        {
            // res never receives the list; it reports only the connection check, and the data
            // travels through SendAsync.
            var res = new ReturnedSaveFuncInfoWithValue<List<WebMetaData>>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var items = await MetaDataBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                // Business items are mapped into a new list of WebMetaData before sending, so the
                // server receives web types rather than business objects.
                var grp = await MetaDataMapper.Instance.MapListAsync(ContextGuid, items, new List<WebMetaData>(), tranName, token);
                await Connection.SendAsync("GetAllResponseAsync", grp);
            }
            catch (Exception ex)
            {
                // A failed query, mapping or send is logged only, leaving res without an error and
                // the server without a reply.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
        /// <summary>
        /// The removal result from MetaDataBusiness is sent to the server but not copied into res,
        /// so the returned object reflects only the connection check.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // The entity Guid and the EntityPart together select which entries are removed;
                // both go to MetaDataBusiness unchanged.
                var saveResult = await MetaDataBusiness.RemoveRangeAsync(ContextGuid, entityGuid, part, token, tranName);
                await Connection.SendAsync("RemoveRangeResponseAsync", saveResult);
            }
            catch (Exception ex)
            {
                // A failing removal is logged and swallowed. res reports no error and
                // RemoveRangeResponseAsync is not sent, so the server gets no answer for that
                // request.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
    }
}
