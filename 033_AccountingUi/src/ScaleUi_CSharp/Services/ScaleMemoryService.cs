/*
 * Wraps the scale-memory operations of a SignalR hub behind typed async methods that return result
 * objects. Each method first checks the hub connection state. When the hub is not connected, it
 * returns the result from CheckConnection and makes no call. When it is connected, it invokes a
 * named hub method with its arguments and passes the server's result straight back. A cancelled
 * call becomes a result carrying a client-side error, and any other exception reaches the caller.
 */
using ClientHub;
using Microsoft.Extensions.Configuration;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Microsoft.AspNetCore.SignalR.Client;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using System.Collections.Generic;
using System.Threading.Tasks;
using SignalRConnectionFactory;

namespace ScaleUi_CSharp.Services
{
    public class ScaleMemoryService : BaseScaleService
    {
        private readonly ILogger logger;

        /// <summary>
        /// Passes the Memory hub value to the base class, which supplies the hub connection that
        /// every method here uses.
        /// </summary>
        public ScaleMemoryService(ISignalRConnectionFactory<SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRHub.Memory)
        {
            logger = Log.Logger;
        }

        /// <summary>
        /// Invokes the server method GetAsync with the scale id and the optional product guid and
        /// memory number; a null for either is sent as null and its meaning is left to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleMemory>> GetAsync(int scaleId, System.Guid? prdGuid, int? memNo, int timeOut = 30000)
        {
            try
            {
                // Checked before each call because InvokeAsync throws on a connection that is not
                // connected; checking first lets the caller get a result object instead of an
                // exception.
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfoWithValue<ScaleMemory> conRes = CheckConnection<ScaleMemory>();
                    return conRes;
                }
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleMemory>>("GetAsync", scaleId, prdGuid, memNo);
            }
            catch (System.OperationCanceledException ex)
            {
                // Only cancellation is caught; the error is marked as client-side and tagged with
                // the method name as its source.
                return new ReturnedSaveFuncInfoWithValue<ScaleMemory>().AddError(EnSystem.Client, ex.Message, nameof(GetAsync));
            }
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleMemory>>> GetAllAsync()
        {
            try
            {
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfoWithValue<List<ScaleMemory>> conRes = CheckConnection<List<ScaleMemory>>();
                    return conRes;
                }
                // The server method is named GetAll, without the Async suffix; this string must
                // match the server's name, not this method's name.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleMemory>>>("GetAll");
            }
            catch (System.OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleMemory>>().AddError(EnSystem.Client, ex.Message, nameof(GetAllAsync));
            }
        }

        public async Task<ReturnedSaveFuncInfo> CopyMemAsync(int scaleId1, int scaleId2)
        {
            try
            {
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfo conRes = CheckConnection();
                    return conRes;
                }
                // The two scale ids are sent in this order, and the server decides which is the
                // source and which is the target, so swapping them changes the copy.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("CopyMem", scaleId1, scaleId2);
            }
            catch (System.OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Client, ex.Message, "");
            }
        }
        /// <summary>
        /// Takes the scale id as a short, not an int as in GetAsync and CopyMemAsync, so callers
        /// holding an int must cast it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short scaleId, int prdId, int memNo)
        {
            try
            {
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfo conRes = CheckConnection();
                    return conRes;
                }
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteAsync", scaleId, prdId, memNo);
            }
            catch (System.OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Client, ex.Message, "");
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleMemory item)
        {
            try
            {
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfo conRes = CheckConnection();
                    return conRes;
                }
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveAsync", item);
            }
            catch (System.OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Client, ex.Message, "");
            }
        }
        /// <summary>
        /// Unlike the other SaveAsync overload, this one calls the hub method SaveWithProductAsync
        /// and sends the product and the default price type along with the memory item.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleMemory item, WebProduct prd, EnPriceType defultPriceType, int timeOut = 30000)
        {
            try
            {
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfo conRes = CheckConnection();
                    return conRes;
                }
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveWithProductAsync", item, prd, defultPriceType);
            }
            catch (System.OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Client, ex.Message, "");
            }
        }
        /// <summary>
        /// The outcome of the check is carried only by the returned result object.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ValidMemoryNumber(short scaleId, int memNo)
        {
            try
            {
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    ReturnedSaveFuncInfo conRes = CheckConnection();
                    return conRes;
                }
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("ValidMemoryNumber", scaleId, memNo);
            }
            catch (System.OperationCanceledException ex)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Client, ex.Message, "");
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> SuggestNextMemoryNoAsync(int scaleId, string idProduct)
        {
            try
            {
                // Created before the state check so that the not-connected branch below can fill
                // it in and return it.
                ReturnedSaveFuncInfoWithValue<int> retVal=new();
                if (hub.Connection.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                {
                    retVal = CheckConnection<int>();
                    // Sets the value to -1 to mark that no memory number was suggested, so callers
                    // can test the value as well as the errors.
                    retVal.value = -1;
                    return retVal;
                }
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("SuggestNextMemoryNoAsync", scaleId, idProduct);
            }
            catch (System.OperationCanceledException ex)
            {
                // Only this method writes the cancellation to the global Serilog logger before
                // returning it as a client error.
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfoWithValue<int>().AddError(EnSystem.Client, ex.Message, nameof(SuggestNextMemoryNoAsync));
            }

        }
    }
}
