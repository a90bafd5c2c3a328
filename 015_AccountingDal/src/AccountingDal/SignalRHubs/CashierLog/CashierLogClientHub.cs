/*
 * Serves two server requests for cashier log records. OnGetFromDatabaseAsync loads one record by
 * Guid and replies with its WebCashierLog form as GetFromDatabaseResponseAsync. OnSaveAsync maps
 * an incoming WebCashierLog onto a CashiersLogBusiness object, saves it and replies with the save
 * result as SaveResponseAsync. Both methods check the connection first and return early without
 * replying when it reports an error. Both work in the context held by ContextGuid, which the
 * constructor sets.
 */
using ClientHub;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.CashierLog;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace AccountingDal.SignalRHubs.CashierLog
{
    public class CashierLogClientHub : RetriableHubConnection, ICashierLogSignalRClient
    {
        public string ContextGuid { get; set; }
        public CashierLogClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            // This outer try covers only the registration of the two handlers; exceptions thrown
            // later, while a handler runs, are caught by the inner try blocks.
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                Connection.On<Guid, CancellationToken, string>("OnGetFromDatabaseAsync", async (Guid guid, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetFromDatabaseAsync(guid, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
                // tryCount is passed straight through to the entity's SaveAsync; this hub does no
                // retrying of its own.
                Connection.On<WebCashierLog, short, CancellationToken, string>("OnSaveAsync", async (WebCashierLog item, short tryCount, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await SaveAsync(item, tryCount, token, tranName);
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
        public async Task<ReturnedSaveFuncInfoWithValue<WebCashierLog>> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            // res records only the outcome of the connection check. The loaded record reaches the
            // server through SendAsync alone, and res.value is never set.
            var res = new ReturnedSaveFuncInfoWithValue<WebCashierLog>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var item = await CashiersLogBusiness.GetFromDatabaseAsync(ContextGuid, guid, token, tranName: tranName);
                // Maps the business record into a fresh WebCashierLog, the form that is sent back
                // to the server.
                var grp = await CashierLogMapper.Instance.MapAsync(ContextGuid, item, new WebCashierLog(), tranName, token);
                await Connection.SendAsync("GetFromDatabaseResponseAsync", grp);
            }
            catch (Exception ex)
            {
                // A failed load, map or send is only logged. res gets no error, so a direct caller
                // sees success and the server gets no reply.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebCashierLog item, short tryCount, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // Maps in the other direction: builds a CashiersLogBusiness bound to ContextGuid
                // from the incoming web object. An empty transaction name is passed here instead
                // of tranName.
                var itemToMap = await CashierLogMapper.Instance.MapAsync(ContextGuid, item, new CashiersLogBusiness(ContextGuid), "", token);
                // EnSystem.Accounting, tryCount and tranName are handed on. The remaining
                // arguments are literal flags whose meaning is decided inside SaveAsync.
                ReturnedSaveFuncInfo saveResult = await itemToMap.SaveAsync(EnSystem.Accounting, false, token, true, tryCount, tranName, null);
                await Connection.SendAsync("SaveResponseAsync", saveResult);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Unlike the load path, a failure here is added to res as well as logged, so a
                // direct caller can see it. SaveResponseAsync is not sent in this case.
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
