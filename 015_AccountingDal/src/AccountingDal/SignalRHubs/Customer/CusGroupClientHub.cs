/*
 * Answers customer-group queries that a SignalR server pushes over the client connection inherited
 * from RetriableHubConnection. InitializeConnectionAsync registers handlers for the server's
 * OnGetAllAsync and OnGetAsync messages. Each handler calls the matching method here, which checks
 * the connection, loads data through CusGroupBusiness for this ContextGuid, maps it to WebCusGroup
 * with CusGroupMapper and sends it back as GetAllResponseAsync or GetResponseAsync. Errors at each
 * stage are logged and not passed on, so a lookup that throws before SendAsync sends no reply.
 */
using AccountingPersistence.DbContextFolder.OrganizationInfo;
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Customer;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Options;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using PacketParser.Entities;
using PacketParser.Entities.OperationResults;
using PacketParser.Enums;
using PacketParser.Services.OrganizationInfo;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.Customer
{
    public class CusGroupClientHub : RetriableHubConnection, ICustomerGroupSignalRClient
    {
        /// <summary>
        /// Passed to every business and mapper call, so one instance only ever serves the single
        /// context given to the constructor.
        /// </summary>
        public string ContextGuid { get; set; }
        public CusGroupClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger):base(endPointUrl,logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The generic arguments must match, in order, the argument list the server sends
                // with OnGetAllAsync; if they differ, the handler's arguments will not bind to
                // that message.
                this.Connection.On<CancellationToken,string>("OnGetAllAsync", async ( token, tranName) =>
                {
                    try
                    {
                        await this.GetAllAsync(token, tranName);
                    }
                    catch (Exception e)
                    {
                        // The inner catch keeps an exception from the query out of the SignalR
                        // callback; only the log records it.
                        Log.Error(e, "");
                    }
                });
                this.Connection.On<Guid, CancellationToken, string>("OnGetAsync", async (guid, token, tranName) =>
                {
                    try
                    {
                        await this.GetAsync(guid, token, tranName);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
            }
            catch (Exception e)
            {
                // This outer catch covers only the registration calls, not later handler runs.
                Log.Error(e, "");
            }
            // Registration is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        public  async Task<ReturnedSaveFuncInfoWithValue<List<WebCusGroup>>> GetAllAsync(CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebCusGroup>>();
            try
            {
                // If the base connection check reports an error, the method returns that result at
                // once and sends nothing to the server.
                res.AddReturnedValue(base.CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                 // The business call returns a wrapper; only its value is passed on to the mapper.
                 var result  = await CusGroupBusiness.GetAllAsync(this.ContextGuid,EnSystem.Accounting,"",true,tranName,token);
                 // The mapper fills the new empty list supplied as the target.
                 var cusGroup = await CusGroupMapper.Instance.MapListAsync(ContextGuid, result.value, new List<WebCusGroup>(), tranName, token);
                await Connection.SendAsync("GetAllResponseAsync", cusGroup);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed here, so res reaches the caller without
                // it.
                Log.Error(e, "");
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCusGroup>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCusGroup>();
            try
            {
                res.AddReturnedValue(base.CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var entityCacheObject = await CusGroupBusiness.GetAsync(ContextGuid, guid, token, tranName);
                var cusGroup = await CusGroupMapper.Instance.MapAsync(ContextGuid, entityCacheObject, new WebCusGroup(), tranName, token);
                // The reply goes out under a different method name than the list reply, so the
                // server can tell the two kinds of answer apart.
                await Connection.SendAsync("GetResponseAsync", cusGroup);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return res;
        }
    }
}
