/*
 * Answers two server queries for call logs. OnGetAllIAsync runs a CallingLogFilter through
 * CallingLogBusiness and replies with a list of WebCallingLogReport as GetAllResponseAsync.
 * OnGetAsync fetches one log by a string uuid and replies with a WebCallingLog as
 * GetResponseAsync. Each method checks the connection, queries for ContextGuid, maps to the web
 * type and sends. The result object each method returns reflects only the connection check.
 */
using ClientHub;
using EntityCache.Business.Crm;
using EntityCache.Business.Crm.Report;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Crm;
using PacketParser.Filters.Crm;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.Crm
{
    public class CallingLogClientHub : RetriableHubConnection, ICallingLogSignalRClient
    {
        public string ContextGuid { get; set; }

        public CallingLogClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // The server must invoke exactly the name OnGetAllIAsync, with the extra I. A call
                // named OnGetAllAsync finds no handler on this hub, since only this name and
                // OnGetAsync are registered.
                Connection.On<CallingLogFilter, CancellationToken, string>("OnGetAllIAsync", async (CallingLogFilter filter, CancellationToken token, string tranName) =>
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
                // The key here is a string uuid, not a Guid, and it is passed unchanged to
                // CallingLogBusiness.GetAsync.
                Connection.On<string, CancellationToken, string>("OnGetAsync", async (string uuid, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetAsync(uuid, token, tranName);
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

        public async Task<ReturnedSaveFuncInfoWithValue<List<PacketParser.Entities.WebCallingLogReport>>> GetAllAsync(CallingLogFilter filter, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<PacketParser.Entities.WebCallingLogReport>>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // When the check reports an error, res is returned at once, before any query,
                // mapping or reply.
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var items = await CallingLogBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                // MapListAsync fills a new list from the business items the filter returned, so
                // the reply holds web report objects rather than business objects.
                var grp = await CallingLogMapper.Instance.MapListAsync(ContextGuid, items, new List<PacketParser.Entities.WebCallingLogReport>(), tranName, token);
                await Connection.SendAsync("GetAllResponseAsync", grp);
            }
            catch (Exception ex)
            {
                // Errors from the query, the mapping or the send are only logged. res stays free
                // of errors, and the server may receive no reply.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCallingLog>> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCallingLog>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var item = await CallingLogBusiness.GetAsync(ContextGuid, uuid, token, tranName);
                // A single record is sent as WebCallingLog, not as the report type that
                // GetAllAsync uses.
                var grp = await CallingLogMapper.Instance.MapAsync(ContextGuid, item, new PacketParser.Entities.WebCallingLog(), tranName, token);
                await Connection.SendAsync("GetResponseAsync", grp);
            }
            catch (Exception ex)
            {
                // As in GetAllAsync, a failure leaves res without an error and no GetResponseAsync
                // is sent.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
    }
}
