/*
 * Forwards save, read and delete requests for ScaleMessage_WriteMem records to a SignalR hub and
 * hands the hub's result objects back to the caller. Every public method follows one pattern. It
 * checks the connection state kept by BaseScaleService and returns CheckConnection's result when
 * not connected. Otherwise it invokes a named hub method and awaits its typed reply. Exceptions
 * from the call are logged and turned into a result carrying a Scale error, so callers receive a
 * result object rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ScaleUi_CSharp.Services.Core;
using ClientHub;
using Serilog;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Entities;
using PacketParser.Entities;

namespace ScaleUi_CSharp.Services
{
    public class Message_WriteMemService : BaseScaleService
    {
        private readonly ILogger logger;
        /// <summary>
        /// Passing the Message_WriteMem hub entry to the base class selects which hub connection
        /// the inherited hub field uses for every call below.
        /// </summary>
        public Message_WriteMemService(ISignalRConnectionFactory<SignalRConnectionFactory.SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRConnectionFactory.SignalRHub.Message_WriteMem)
        {
            logger = Log.Logger;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, bool writeInScaleMemoryHistory)
        {
            // Checking state first means no call is attempted on a non-connected hub; the caller
            // gets CheckConnection's result instead, and nothing is logged.
            if (this.State != HubConnectionState.Connected)
                return this.CheckConnection();

            try
            {
                // The string is the server-side hub method name and must match it exactly;
                // arguments are sent positionally in this order.
                return await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Delete", id, writeInScaleMemoryHistory);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The error is tagged with EnSystem.Scale and the exception message, so the
                // failure travels back inside the same return type as a success.
                return new ReturnedSaveFuncInfo().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAllAsync()
        {
            if (this.State != HubConnectionState.Connected)
                return this.CheckConnection();

            try
            {
                return await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteAll");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>> GetAllAsync(ConnectionType type, int max)
        {
            if (this.State != HubConnectionState.Connected)
                return this.CheckConnection<List<ScaleMessage_WriteMem>>();

            try
            {
                // This overload invokes "GetAll" with a connection type, while the other overload
                // invokes "GetAllAsync" with a scale id, so the two reach different hub methods.
                return await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>>("GetAll", type, max);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The extra argument records the calling method's name alongside the error
                // message.
                return new ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message, $"GetAllAsync");
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>> GetAllAsync(short? scaleId, int max, bool updateTryCount)
        {
            if (this.State != HubConnectionState.Connected)
                return this.CheckConnection<List<ScaleMessage_WriteMem>>();

            try
            {
                // The updateTryCount flag is passed through unchanged to the hub.
                return await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>>("GetAllAsync", scaleId, max, updateTryCount);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message, $"GetAllAsync");
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleMessage_WriteMem>> GetAsync(int id)
        {
            if (this.State != HubConnectionState.Connected)
                return this.CheckConnection<ScaleMessage_WriteMem>();

            try
            {
                return await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleMessage_WriteMem>>("GetAsync", id);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfoWithValue<ScaleMessage_WriteMem>().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message, $"GetAsync");
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleMessage_WriteMem item)
        {
            if (this.State != HubConnectionState.Connected)
                return this.CheckConnection();

            try
            {
                return await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveAsync", item);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message);
            }
        }
    }
}
