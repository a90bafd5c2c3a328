/*
 * Client-side proxy that forwards SMS template reads, saves and deletes over the SignalR hub
 * connection inherited from RetriableHubConnection. Each of the four operations checks the
 * connection state, invokes the hub method of the same name with its arguments plus the
 * cancellation token, and merges the server's result into a fresh result object. Failures do not
 * propagate as exceptions: a disconnected connection or a caught exception becomes an error on the
 * returned result. InitializeConnectionAsync adds no setup of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PacketParser.Payamak.Interfaces;
using Serilog;

namespace ClientHub.PayamakHubs
{
    public class SmsTemplateClientHub : RetriableHubConnection, ISmsTemplateSignalRClient
    {
        #region Fields
        public string ContextGuid { get; set; }
        #endregion

        #region Constructors
        public SmsTemplateClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Methods
        #region IGenericSignalRClient Interface Methods
        /// <summary>
        /// Completes at once without registering any handlers, because this client only makes calls
        /// to the server and receives nothing pushed from it.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }
        #endregion

        #region ISmsTemplateSignalRClient Interface Methods
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>> GetAllAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>();
            try
            {
                // Only the Disconnected state is rejected here; a connection that is still
                // connecting or reconnecting goes on to InvokeAsync, and any exception that call
                // throws is caught below.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // The cast to object makes the token a hub argument sent to the server, so it is
                // not the token that cancels this local invocation.
                var connectionInfo = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>>("GetAllAsync", (object)token);

                // AddReturnedValue merges the server's errors into ret; the value is copied only
                // when no error came back, so on failure ret.value keeps its default.
                ret.AddReturnedValue(connectionInfo);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = connectionInfo.value;
            }
            catch (Exception ex)
            {
                // The exception is logged and also recorded on the result, so callers see the
                // failure without a throw.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>> GetAsync(int id, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // The id goes first, then the token, matching the argument order of the server's
                // GetAsync.
                var connectionInfo = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>>("GetAsync", id, (object)token);

                ret.AddReturnedValue(connectionInfo);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = connectionInfo.value;
            }
            catch (Exception ex)
            {
                // Same handling as in GetAllAsync: log the exception, then turn it into an error
                // on the result.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsTemplate item, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // There is no value to copy, so the merged server result is the whole outcome of
                // the save.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveAsync", item, (object)token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // As with SaveAsync, success or failure comes only from the server result merged
                // into ret.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteAsync", id, (object)token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
        #endregion
    }
}
