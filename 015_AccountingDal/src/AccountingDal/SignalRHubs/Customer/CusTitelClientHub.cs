/*
 * Answers customer-title queries that a SignalR server pushes over the client connection inherited
 * from RetriableHubConnection. InitializeConnectionAsync binds the server's OnGetAllAsync and
 * OnGetAsync messages to GetAllAsync and GetAsync. Each of these checks the connection first,
 * reads through CusTitleBusiness for this ContextGuid, maps the result to WebCusTitle with
 * CusTitleMapper and pushes it back as GetAllResponseAsync or GetResponseAsync. Unlike the group
 * hub, both query methods log and rethrow, so when a server message triggers the failure the
 * exception ends in the handler's own catch.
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
    public class CusTitelClientHub : RetriableHubConnection, ICustomerTitelSignalRClient
    {
        /// <summary>
        /// Every query in this class is scoped to this context value, which is fixed by the
        /// constructor but can also be set later.
        /// </summary>
        public string ContextGuid { get; set; }
        public CusTitelClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The nullable status arrives from the server and is passed unchanged to the
                // business query; its effect there is decided by CusTitleBusiness.
                this.Connection.On<bool?, CancellationToken, string>("OnGetAllAsync", async (status, token, tranName) =>
                {
                    try
                    {
                        await this.GetAllAsync(status, token, tranName);
                    }
                    catch (Exception e)
                    {
                        // The exception rethrown by GetAllAsync is caught here and logged, so it
                        // does not leave the callback.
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
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCusTitle>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebCusTitle>>();
            try
            {
                // A failed connection check ends the call with that result before any query runs.
                res.AddReturnedValue(base.CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // The status filter, context and transaction name all go straight into the
                // business query.
                var entityCacheObjects = await CusTitleBusiness.GetAllAsync(ContextGuid, status, token, tranName);
                // The mapper writes into the fresh list passed as its target.
                var cusTitles = await CusTitleMapper.Instance.MapListAsync(ContextGuid, entityCacheObjects, new List<WebCusTitle>(), tranName, token);
                await Connection.SendAsync("GetAllResponseAsync", cusTitles);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Rethrowing means a direct caller sees the exception, not a result object.
                throw;
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCusTitle>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCusTitle>();
            try
            {
                res.AddReturnedValue(base.CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // Looks up one title by its Guid within the current context.
                var entityCacheObject = await CusTitleBusiness.GetAsync(ContextGuid, guid, token, tranName);
                var cusTitle = await CusTitleMapper.Instance.MapAsync(ContextGuid, entityCacheObject, new WebCusTitle(), tranName, token);
                await Connection.SendAsync("GetResponseAsync", cusTitle);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // As in GetAllAsync, the error is logged and then rethrown to the caller.
                throw;
            }
            return res;
        }
    }
}
