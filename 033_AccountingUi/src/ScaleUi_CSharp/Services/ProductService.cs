/*
 * Forwards product operations (delete, lookups by id, code or Guid, listing, id lookups,
 * conversion of a web product, and save) to the Product hub over a SignalR connection obtained
 * through the base class. Every public method first reads the inherited State and, unless it is
 * Connected, returns the base class's CheckConnection result without calling the hub. Otherwise it
 * calls InvokeAsync with a fixed hub method name and awaits a typed result wrapper. Only
 * OperationCanceledException is turned into an error result; any other exception reaches the
 * caller.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using SignalRConnectionFactory;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ScaleUi_CSharp.Services
{
    /// <summary>
    /// Holds no product data of its own; all shared state is the hub connection and State inherited
    /// from BaseScaleService.
    /// </summary>
    public class ProductService : BaseScaleService
    {
        private readonly Serilog.ILogger logger;

        public ProductService(ISignalRConnectionFactory<SignalRHub> connectionFactory) 
            : base(connectionFactory, SignalRHub.Product)
        {
            // Captures whatever Serilog's static global logger is at construction time, so the
            // logger must be configured before this service is built.
            logger = Serilog.Log.Logger;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProduct>> DeleteAsync(int id)
        {
            // Testing State before invoking means a disconnected hub yields a returned result
            // rather than an exception from InvokeAsync.
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ScaleProduct>();
            }
            // If a pending invocation is cancelled, the exception message is wrapped as an error
            // with EnSystem.Unknow, so callers handle this case like any other returned error.
            try
            {
                // The string must match the server's hub method name exactly; a mismatch is only
                // detected at run time.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProduct>>("Delete", id);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProduct>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProduct>> GetAsync(int id)
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ScaleProduct>();
            }
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProduct>>("Get", id);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProduct>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        /// <summary>
        /// Overload resolution on the argument type picks the hub method, so a string argument goes
        /// to "GetByCode" rather than "Get".
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProduct>> GetAsync(string code)
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ScaleProduct>();
            }
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProduct>>("GetByCode", code);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProduct>().AddError(EnSystem.Unknow, ox.Message);
            }
        }
        /// <summary>
        /// A Guid argument is routed to "GetByGuid"; the three GetAsync overloads differ only in
        /// the hub name and argument sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProduct>> GetAsync(System.Guid guid)
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ScaleProduct>();
            }
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProduct>>("GetByGuid", guid);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProduct>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleProduct>>> GetAllAsync()
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ScaleProduct>>();
            }
            try
            {
                // This call sends no arguments; the whole list comes back in the one result
                // wrapper.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleProduct>>>("GetAll");
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleProduct>>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> GetIdByNameAsync(string name, int id)
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<int>();
            }
            try
            {
                // SignalR matches arguments by position, so name must stay before id to line up
                // with the hub method's parameters.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("GetIdByName", name, id);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<int>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        /// <summary>
        /// Unlike GetIdByNameAsync, this returns a short id, and the disconnected and cancelled
        /// paths use the same short type argument.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<short>> GetIdByCodeAsync(string code)
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<short>();
            }
            try
            {
                // InvokeAsync deserializes the reply as ReturnedSaveFuncInfoWithValue<short>, so
                // this type argument and the server's return type must agree.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<short>>("GetIdByCode", code);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<short>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProduct>> ConvertAsync(WebProduct prd, EnPriceType defultPriceType )
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ScaleProduct>();
            }
            try
            {
                // The conversion runs on the hub side; the web product and the default price type
                // are both sent, in this order.
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProduct>>("Convert", prd, defultPriceType);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleProduct>().AddError(EnSystem.Unknow, ox.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(ScaleProduct prd)
        {
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                // Uses the non-generic CheckConnection because a save reports only success or
                // errors and carries no value.
                return CheckConnection();
            }
            try
            {
                return await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Save", prd);
            }
            catch (System.OperationCanceledException ox)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.Unknow, ox.Message);
            }
        }
    }
}
