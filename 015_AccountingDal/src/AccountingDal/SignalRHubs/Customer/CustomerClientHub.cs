/*
 * Handles four customer requests from the server over the inherited Connection: saving a WebCus,
 * and loading a customer by Guid, by first and last name, or straight from the database. Each
 * method checks the connection and returns early on error, then calls CusBusiness for the context
 * in ContextGuid. Read paths map the record into a new WebCus. Each method then replies through
 * SendAsync under a fixed response name. GetAsyncResponse and SaveAsyncResponse put Async before
 * Response, while the other two put it after, and the server must listen for these exact names.
 */
using ClientHub;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Customer;
using JALLEDEX;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.Customer
{
    public class CustomerClientHub : RetriableHubConnection, ICustomerSignalRClient
    {
        public string ContextGuid { get; set; }

        public CustomerClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // Each name maps to its own handler. The type list for each name must match the
                // arguments the server sends with it.
                Connection.On<WebCus, CancellationToken, string>("OnSaveAsync", async (WebCus Customer, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await SaveAsync(Customer, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
                // OnGetAsync and OnGetFromDatabaseAsync take the same arguments. They differ only
                // in the CusBusiness method they reach: GetAsync, which also receives
                // EnSystem.Accounting, versus GetFromDatabaseAsync.
                Connection.On<Guid, CancellationToken, string>("OnGetAsync", async (Guid cusGuid, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetAsync(cusGuid, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
                // The Guid sent with the two names is passed on to CusBusiness.GetByNameAsync
                // alongside them; how it affects the lookup is decided there.
                Connection.On<string, string, Guid, CancellationToken, string>("OnGetByNameAsync", async (string firstName, string lastName, Guid guid, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetByNameAsync(firstName, lastName, guid, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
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
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCus>> GetAsync(Guid cusGuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCus>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // res holds only the outcome of the connection check. The customer is delivered
                // through SendAsync, and res.value stays unset.
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // EnSystem.Accounting tags this lookup with the accounting system, as SaveAsync
                // does. The database load further down passes no system value.
                var item = await CusBusiness.GetAsync(ContextGuid, EnSystem.Accounting, cusGuid, token, tranName);
                var grp = await CustomerMapper.Instance.MapAsync(ContextGuid, item, new WebCus(), tranName, token);
                await Connection.SendAsync("GetAsyncResponse", grp);
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and swallowed. res carries no error and the server
                // gets no reply.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebCus Customer, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // The incoming WebCus goes to CusBusiness.SaveWebCusAsync without mapping, unlike
                // the cashier log save. The three true flags are passed through, and tranName is
                // not passed.
                var saveResult = await CusBusiness.SaveWebCusAsync(ContextGuid, Customer, EnSystem.Accounting, token, true, true, true);
                await Connection.SendAsync("SaveAsyncResponse", saveResult);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Save failures are added to res, so a direct caller sees the exception. The
                // handler in InitializeConnectionAsync ignores the returned result.
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebCus>> GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCus>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var item = await CusBusiness.GetByNameAsync(ContextGuid, firstName, lastName, guid, token, tranName: tranName);
                // The lookup by name and the database load both map into a fresh WebCus through
                // the shared CustomerMapper instance.
                var grp = await CustomerMapper.Instance.MapAsync(ContextGuid, item, new WebCus(), tranName, token);
                await Connection.SendAsync("GetByNameResponseAsync", grp);
            }
            catch (Exception ex)
            {
                // A failure here is logged only; res reports no error and GetByNameResponseAsync
                // is not sent.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebCus>> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCus>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var item = await CusBusiness.GetFromDatabaseAsync(ContextGuid, guid, token, tranName);
                var grp = await CustomerMapper.Instance.MapAsync(ContextGuid, item, new WebCus(), tranName, token);
                await Connection.SendAsync("GetFromDatabaseResponseAsync", grp);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
    }
}
