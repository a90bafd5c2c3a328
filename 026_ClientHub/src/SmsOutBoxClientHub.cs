/*
 * Acts as a SignalR client for an outbound SMS store. Each public method forwards its arguments to
 * the hub method with the same name and hands back the server's result object. Every call follows
 * one path: if the inherited Connection is Disconnected, it stops it and returns the fixed
 * connection error without invoking. Otherwise it invokes the hub, merges the returned errors with
 * AddReturnedValue and copies the value only when no error was merged. Exceptions are logged
 * through the static Serilog Log and folded into the result, so callers get error results instead
 * of thrown exceptions.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public class SmsOutBoxClientHub : RetriableHubConnection, ISmsOutBoxSignalRClient
    {
        /// <summary>
        /// Set by the constructor and publicly settable, but no method in this class reads it.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// The endpoint URL and logger go to RetriableHubConnection, which owns the Connection
        /// every method below uses.
        /// </summary>
        public SmsOutBoxClientHub(string contextGuid, string endPointUrl, ILogger logger)
           : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Completes at once and registers nothing, so any connection setup is left to the base
        /// class.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>> NextMessageGsmAsync(string senderNumber, EnSmsSenderType _type)
        {
            ReturnedSaveFuncInfoWithValue<BaseSmsOutBox> ret = new ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>();
            try
            {
                // Only the Disconnected state short-circuits. Connecting or Reconnecting fall
                // through to InvokeAsync, and any exception that call throws is caught below.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    // AddError's return value is returned directly, so the caller sees an error
                    // result with value left at its default.
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // The hub method name is a plain string that must match the server-side method.
                // The sender number and type are sent positionally in this order.
                var res = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>>("NextMessageGsmAsync", senderNumber, _type);
                ret.AddReturnedValue(res);
                // HasError here reflects errors merged from res, so a server-side failure returns
                // early without copying the value.
                if (ret.HasError)
                {
                    return ret;
                }
                // The value is assigned only after the error check passes, so a successful call
                // carries the server's value.
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                // The message template is empty, so the log entry's only details come from the
                // exception itself.
                Log.Error(ex, "");
                // The exception is merged into the result rather than rethrown, so the returned
                // task completes normally even on failure.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<int>>> SaveAsync(BaseSmsOutBox item, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<int>> ret = new ReturnedSaveFuncInfoWithValue<List<int>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // The token is the last argument, so it binds to InvokeAsync's cancellation
                // parameter rather than being sent to the hub as data.
                var res = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<int>>>("SaveAsync", item, token);
                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (this.Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // Here the token is the only argument after the name, so it binds to the
                // cancellation parameter and no data arguments are sent.
                var res = await this.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("CountAsync", token);
                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // No value is carried, so the server's result is merged straight in with no
                // separate error check.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteListAsync", list, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(int deliverySt, long refrencedId, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // The delivery status and referenced id are sent unchanged. Any range check on
                // them is left to the server.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("UpdateDeliveryStatusAsync", deliverySt, refrencedId, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> GetAllAsync(CancellationToken token, DateTime date1, DateTime date2, bool st = true)
        {
            ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>> ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // Because token comes first here, it is boxed and sent as the first hub argument,
                // followed by date1, date2 and st. It is not used as the call's cancellation
                // token.
                var res = await this.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>>("GetAllAsync", token, date1, date2, st);
                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Takes no token, so this call cannot be cancelled by the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetAllScadulingDateShAsync()
        {
            ReturnedSaveFuncInfoWithValue<List<string>> ret = new ReturnedSaveFuncInfoWithValue<List<string>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // Invoked with no arguments beyond the hub method name.
                var res = await this.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<string>>>("GetAllScadulingDateShAsync");
                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<int>> SelectAccountIdAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // As in CountAsync, the token only controls cancellation of the invocation and no
                // data is sent.
                var res = await this.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("SelectAccountIdAsync", token);
                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = res.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<BaseSmsOutBox> items, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty, error-free result before the connection
                // check, so no hub call is made even while disconnected.
                if (items?.Any() != true)
                {
                    return ret;
                }

                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await this.Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // The whole list is sent in one invocation, and the server's result is merged
                // without copying any value.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveRangeAsync", items, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        // The interface forms: SaveAsync without the saved ids.
        async Task<ReturnedSaveFuncInfo> ISmsOutBoxSignalRClient.SaveAsync(BaseSmsOutBox item, CancellationToken token) => await SaveAsync(item, token);
        /// <summary>
        /// The interface form of GetAllAsync returns the public method's task directly and passes
        /// st explicitly, so its default of true does not apply on this path.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> ISmsOutBoxSignalRClient.GetAllAsync(CancellationToken token, DateTime date1, DateTime date2, bool st) => GetAllAsync(token, date1, date2, st);
    }
}
