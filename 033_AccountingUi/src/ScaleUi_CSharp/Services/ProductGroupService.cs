/*
 * Wraps calls to the product-group SignalR hub so that UI code gets result objects instead of
 * exceptions. Each public method reads the connection State from BaseScaleService and returns
 * CheckConnection's result when it is not Connected. Otherwise it invokes the named hub method and
 * passes the server's result back unchanged. Any exception thrown inside a call is caught and
 * turned into a result carrying the exception message, tagged with EnSystem.Scale. The methods
 * share only the hub connection held by the base class, and no call order is needed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using SignalRConnectionFactory;

namespace ScaleUi_CSharp.Services
{
    public class ProductGroupService : BaseScaleService
    {
        private readonly ILogger logger;

        /// <summary>
        /// Passes the factory and SignalRHub.ProductGroup to the base constructor, which decides
        /// which hub every call below reaches.
        /// </summary>
        public ProductGroupService(
            ISignalRConnectionFactory<SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRHub.ProductGroup)
        {
            logger = Log.Logger;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProductGroup>> GetAsync(short id)
        {
            try
            {
                // The connection can still drop between this check and InvokeAsync; the exception
                // that follows is caught by the catch block below.
                if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    return CheckConnection<ScaleProductGroup>();
                }

                // "Get" must match a server hub method name, and the id is sent as a short.
                // SignalR binds by name at run time, so a mismatch shows up only as an error
                // result, not as a compile error.
                var res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProductGroup>>("Get", id);
                return res;
            }
            catch (Exception ex)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProductGroup>().AddError(
                    PacketParser.Entities.EnSystem.Scale,
                    ex.Message,
                    nameof(GetAsync));
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProductGroup>> GetAsync(string name)
        {
            try
            {
                if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    return CheckConnection<ScaleProductGroup>();
                }

                // This overload calls GetByName on the server, but its error is still tagged
                // nameof(GetAsync), so errors from the two lookups carry the same method name.
                var res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProductGroup>>("GetByName", name);
                return res;
            }
            catch (Exception ex)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProductGroup>().AddError(
                    PacketParser.Entities.EnSystem.Scale,
                    ex.Message,
                    nameof(GetAsync));
            }
        }

        /// <summary>
        /// Has the server validate without saving, and returns a result with no value. Unlike the
        /// typed methods, its catch records no method name.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(IScaleProductGroup productGroup)
        {
            try
            {
                if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    return CheckConnection();
                }

                var res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("CheckValidation", productGroup);
                return res;
            }
            catch (Exception ex)
            {
                return new ReturnedSaveFuncInfo().AddError(
                    PacketParser.Entities.EnSystem.Scale,
                    ex.Message);
            }
        }

        /// <summary>
        /// Returns the typed result the server sends for the deletion.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProductGroup>> DeleteAsync(short id)
        {
            try
            {
                if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    return CheckConnection<ScaleProductGroup>();
                }

                var res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProductGroup>>("Delete", id);
                return res;
            }
            catch (Exception ex)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProductGroup>().AddError(
                    PacketParser.Entities.EnSystem.Scale,
                    ex.Message,
                    nameof(DeleteAsync));
            }
        }

        /// <summary>
        /// The hub method takes no arguments. When a call fails, the returned result is built here
        /// and its value is not set by this code.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleProductGroup>>> GetAllAsync()
        {
            try
            {
                if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    return CheckConnection<List<ScaleProductGroup>>();
                }

                var res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleProductGroup>>>("GetAll");
                return res;
            }
            catch (Exception ex)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleProductGroup>>().AddError(
                    PacketParser.Entities.EnSystem.Scale,
                    ex.Message,
                    nameof(GetAllAsync));
            }
        }

        /// <summary>
        /// Sends the item to the server's Save method. A failure keeps only the message and
        /// EnSystem.Scale, with no method name.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleProductGroup item)
        {
            try
            {
                if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    return CheckConnection();
                }

                var res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Save", item);
                return res;
            }
            catch (Exception ex)
            {
                return new ReturnedSaveFuncInfo().AddError(PacketParser.Entities.EnSystem.Scale, ex.Message);
            }
        }
    }
}
