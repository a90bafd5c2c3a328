/*
 * Forwards BaseSmsNetAccount operations and a credit query to a SignalR hub. Each request method
 * checks the connection, invokes a hub method by name with InvokeAsync, waits for the hub's result
 * object and merges its status into a local result, copying the value where one is returned.
 * GetByIdAsync, GetByNumberAsync, GetAllAsync, SaveAsync and DeleteAsync test only for the
 * Disconnected state, stop the connection and return a fixed error message, while
 * CheckAccountCreditAsync relies on CheckConnectionAsync instead. A hub-reported error ends a
 * method early without copying the hub's value, and exceptions are logged and added to the result
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Payamak.Entities;
using Serilog;
using ILogger = Serilog.ILogger;

namespace ClientHub
{
    public class SmsNetAccountClientHub : RetriableHubConnection, ISmsNetAccountSignalRClient
    {
    

        #region P

        public string ContextGuid { get; set; }

        #endregion

        #region C

        public SmsNetAccountClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl,
            logger)
        {
            ContextGuid = contextGuid;
        }


        #endregion

        #region M


        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByIdAsync(int id)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>();
            try
            {
                // Only Disconnected is handled here; in a Connecting or Reconnecting state the
                // call goes on to InvokeAsync, which throws when not connected, and the catch
                // turns that into an error result.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس پیامک برقرار نمیباشد.");
                }


                var t = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>>(
                    "GetByIdAsync", id);
                // HasError is checked after the merge, so a failure reported by the hub returns
                // without copying t.value.
                ret.AddReturnedValue(t);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = t.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByNumberAsync(string senderNumber)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>();
            try
            {
                // Same flow as GetByIdAsync, keyed by the sender number string instead of an id.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                var t = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>>(
                    "GetByNumberAsync", senderNumber);
                ret.AddReturnedValue(t);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = t.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>> GetAllAsync( CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                var t = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>>(
                    "GetAllAsync", (object)token);
                ret.AddReturnedValue(t);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = t.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        
        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsNetAccount item, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // The hub's status is merged directly; SaveAsync has no value to copy, and item
                // and the token both go as hub arguments.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(
                    "SaveAsync",item, (object)token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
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

                // As in SaveAsync, the id and the token both travel as hub arguments and only the
                // hub's status is returned.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(
                    "DeleteAsync",id, (object)token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public  async  Task<ReturnedSaveFuncInfoWithValue<decimal>> CheckAccountCreditAsync(int accountId, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<decimal>();
            try
            {
                // Unlike the other methods here, the connection test is left to
                // CheckConnectionAsync, and no StopAsync is called in this method.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }
 
                // accountId and the token are both hub arguments; the reply's decimal is copied
                // only when the merged result has no error.
                var t = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<decimal>>("CheckAccountCreditAsync", accountId, (object)token);
                res.AddReturnedValue(t);   
                if (res.HasError)
                {
                    return res;
                }

                res.value = t.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;  
        }


        #endregion
    }
}
