/*
 * Forwards create, read and delete requests for ScaleMessage_WriteMem records to a SignalR hub
 * connection supplied by the base class. Every public method follows the same path: run
 * CheckConnection, return its result at once if it has an error, otherwise invoke a hub method
 * whose name comes from nameof on IHubMethod and return the hub's reply. Exceptions from the
 * invocation are logged and converted into an error result tagged EnSystem.ClientUi, so callers
 * receive failures as returned values rather than exceptions.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using SignalRConnectionFactory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services
{
    public class Message_WriteMemService : BaseScaleService
    {
        private readonly ILogger logger;

        /// <summary>
        /// The base class receives the connection factory together with
        /// SignalRHub.Message_WriteMem, which is the value it is given to pick the hub this service
        /// talks to.
        /// </summary>
        public Message_WriteMemService(ISignalRConnectionFactory<SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRHub.Message_WriteMem)
        {
            logger = Log.Logger;
        }
        /// <summary>
        /// The hub receives both the id and writeInScaleMemoryHistory. The returned
        /// ReturnedSaveFuncInfo comes straight from the hub.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, bool writeInScaleMemoryHistory)
        {
            var result = CheckConnection();
            if (result.HasError) return result;

            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(IHubMethod.Delete), id, writeInScaleMemoryHistory);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, and only ex.Message is carried
                // back to the caller in the error result.
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo().AddError(EnSystem.ClientUi, ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAllAsync()
        {
            var result = CheckConnection();
            if (result.HasError) return result;

            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(IHubMethod.DeleteAll));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo().AddError(EnSystem.ClientUi, ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>> GetAllAsync(ConnectionType type,
            int max)
        {
            // The generic CheckConnection yields a result already typed for a list value, so a
            // failed check can be returned directly as this method's result.
            var result = CheckConnection<List<ScaleMessage_WriteMem>>();
            if (result.HasError) return result;


            try
            {
                // This overload calls the hub method named by nameof(IHubMethod.GetAll), passing
                // the connection type and max.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>>(nameof(IHubMethod.GetAll), type, max);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>()
                    .AddError(EnSystem.ClientUi, ex.Message, nameof(GetAllAsync));

            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>> GetAllAsync(short? scaleId, int max, bool updateTryCount)
        {
            var result = CheckConnection<List<ScaleMessage_WriteMem>>();
            if (result.HasError) return result;


            try
            {
                // This overload calls the hub method named by nameof(IHubMethod.GetAllAsync), so
                // its hub name differs from the other overload. It passes scaleId, which may be
                // null, along with max and updateTryCount.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>>(nameof(IHubMethod.GetAllAsync), scaleId, max, updateTryCount);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfoWithValue<List<ScaleMessage_WriteMem>>()
                    .AddError(EnSystem.ClientUi, ex.Message, nameof(GetAllAsync));

            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleMessage_WriteMem>> GetAsync(int id)
        {
            var result = CheckConnection<ScaleMessage_WriteMem>();
            if (result.HasError) return result;


            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleMessage_WriteMem>>(nameof(IHubMethod.GetAsync), id);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // As in both list lookups, the calling method's name is passed as a third argument
                // to AddError.
                return new ReturnedSaveFuncInfoWithValue<ScaleMessage_WriteMem>()
                    .AddError(EnSystem.ClientUi, ex.Message, nameof(GetAsync));

            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleMessage_WriteMem item)
        {
            var result = CheckConnection();
            if (result.HasError) return result;

            try
            {
                // The item is sent as its IScaleMessage_WriteMem reference and is serialized by
                // the SignalR client for the call.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(IHubMethod.SaveAsync), item);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo().AddError(EnSystem.ClientUi, ex.Message);
            }
        }
    }
}
