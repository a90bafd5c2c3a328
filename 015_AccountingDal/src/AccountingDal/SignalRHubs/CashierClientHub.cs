/*
 * Serves cashier records to a SignalR hub on request. InitializeConnectionAsync binds two
 * server-invoked messages to GetAllAsync and GetAsync. Each of these checks the connection, loads
 * business objects scoped to ContextGuid, maps them to web DTOs and pushes them back over the same
 * Connection. Every handler and loader logs its exceptions instead of rethrowing them, so a failed
 * request produces no reply to the server.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.HighLevel.Requests.Accounting;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;

namespace AccountingDal.SignalRHubs
{
    public class CashierClientHub : RetriableHubConnection, ICashierSignalRClient
    {
        /// <summary>
        /// Scopes every business and mapper call made by this hub; it is read on each request, so
        /// changing it affects only requests that start afterwards.
        /// </summary>
        public string ContextGuid { get; set; }

        public CashierClientHub(string contextGuid, string endPointUrl, ILogger logger)
          : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override async Task InitializeConnectionAsync()
        {
            try
            {
                // The hub method name is the text of nameof(OnGetAllItems), and the server must
                // send these three arguments in this order for the handler to bind; the inner try
                // keeps a failing request from escaping the callback.
                Connection.On(nameof(OnGetAllItems), async (bool? status, CancellationToken token, string tranName) =>
                {
                    try
                    {
                        await GetAllAsync(status, token, tranName).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });

                Connection.On(nameof(OnGetItem), async (Guid guid, CancellationToken token, string tranName) =>
                {
                    try
                    {
                        await GetAsync(guid, token, tranName).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
            }
            catch (Exception e)
            {
                // A registration that throws here leaves this hub without that handler; the error
                // is only logged.
                Log.Error(e, "");
            }
            // Both registrations run synchronously; awaiting a completed task only satisfies the
            // async signature.
            await Task.CompletedTask.ConfigureAwait(false);
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCashier>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebCashier>>();
            try
            {
                #region Check Connection is Not Null and Open
                // Returns before any database or mapping work when the connection check fails,
                // tagging the result as ConnectionOrGeneralError.
                res.AddReturnedValue(CheckConnection(), ReturnedState.ConnectionOrGeneralError);
                if (res.HasError)
                    return res;
                #endregion

                // Loading, mapping and sending run strictly in sequence, so an exception at any
                // step skips the send and the server receives no GetAllResponse.
                var businesses = await CashierBusiness.GetAllAsync(ContextGuid, status, token, tranName).ConfigureAwait(false);
                var webCashiers = await CashierMapper.Instance.MapListAsync(ContextGuid, businesses, new List<WebCashier>(), tranName, token).ConfigureAwait(false);
                // Sent with CancellationToken.None, so the caller's token can stop loading and
                // mapping but not this send.
                await Connection.SendAsync(nameof(GetAllResponse), webCashiers, CancellationToken.None);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The mapped list reaches the server only through SendAsync; the returned object
                // carries connection or exception state.
                res.AddReturnedValue(ex: e);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCashier>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCashier>();
            try
            {
                #region Check Connection is Not Null and Open
                res.AddReturnedValue(CheckConnection(), ReturnedState.ConnectionOrGeneralError);
                if (res.HasError)
                    return res;
                #endregion

                var business = await CashierBusiness.GetAsync(ContextGuid, guid, token, tranName).ConfigureAwait(false);
                var webCashier = await CashierMapper.Instance.MapAsync(ContextGuid, business, new WebCashier(), tranName, token).ConfigureAwait(false);
                // Pushed as GetResponse, and no token is passed to this send either.
                await Connection.SendAsync(nameof(GetResponse), webCashier);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(ex: e);
            }
            return res;
        }
    }
}
