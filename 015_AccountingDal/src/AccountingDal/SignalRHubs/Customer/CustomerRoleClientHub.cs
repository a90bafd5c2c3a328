/*
 * Answers the server's OnGetAllAsync request for customer roles. GetAllAsync loads roles from
 * CustomerRoleBusiness for the context in ContextGuid, filtered by a nullable status. It maps them
 * and replies as GetAllResponseAsync. This is the one hub among these files that awaits
 * CheckConnectionAsync instead of calling CheckConnection.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.Customer
{
    public class CustomerRoleClientHub : RetriableHubConnection, ICustomerRoleSignalRClient
    {
        public string ContextGuid { get; set; }

        public CustomerRoleClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // status is nullable and passed through as is; what null selects is decided in
                // CustomerRoleBusiness.GetAllAsync.
                Connection.On<bool?, CancellationToken, string>("OnGetAllAsync", async (bool? status, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetAllAsync(status, token, tranName);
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
        public async Task<ReturnedSaveFuncInfoWithValue<List<PacketParser.Entities.WordPress.WebCustomerRole>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<PacketParser.Entities.WordPress.WebCustomerRole>>();
            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // The awaited check runs before any query. An error result returns res without
                // querying or replying.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }
                // Filtering by status and the context in ContextGuid happens in the business
                // layer; this method does no filtering of its own.
                var items = await CustomerRoleBusiness.GetAllAsync(ContextGuid, status, token, tranName);
                var grp = await CustomerRoleMapper.Instance.MapListAsync(ContextGuid, items, new List<CustomerRoleBusiness>(), tranName, token);
                await Connection.SendAsync("GetAllResponseAsync", grp);
            }
            catch (Exception ex)
            {
                // Failures are only logged. res carries no error, and no GetAllResponseAsync is
                // sent.
                Serilog.Log.Error(ex, "");
            }
            return res;
        }
    }
}
