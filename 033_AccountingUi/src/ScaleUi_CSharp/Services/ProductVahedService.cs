/*
 * Wraps calls to a SignalR hub for product vahed records so UI code gets result objects instead of
 * handling the connection itself. Each public method first checks the inherited State. If it is
 * not Connected, the method returns whatever the inherited CheckConnection builds and does not
 * call the hub. Otherwise it invokes a server method by name on the inherited hub connection and
 * awaits a typed result. Only OperationCanceledException is turned into an error result here; any
 * other exception from the call reaches the caller.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using Serilog;
using SignalRConnectionFactory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services
{
    public class ProductVahedService : BaseScaleService
    {
        private readonly ILogger logger;

        /// <summary>
        /// The base constructor receives the factory and SignalRHub.ProductVahed, and every method
        /// below uses the connection that the base sets up from them.
        /// </summary>
        public ProductVahedService(ISignalRConnectionFactory<SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRHub.ProductVahed)
        {
            // Takes the global Serilog logger once. A logger assigned to Log.Logger later does not
            // reach this instance.
            logger = Log.Logger;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(ScaleProductVahed vahed)
        {
            ReturnedSaveFuncInfo rslt;
            // Guard so InvokeAsync is never tried on a connection that is not Connected.
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                rslt = CheckConnection();
            }
            else
            {
                try
                {
                    // "Save" must match the server hub method name exactly, and vahed is sent as
                    // its only argument. The server's returned object is passed through unchanged.
                    rslt = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Save", vahed);
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation becomes an error tagged EnSystem.Server, so callers inspect the
                    // result rather than catch.
                    rslt = new ReturnedSaveFuncInfo().AddError(EnSystem.Server, ex.Message, "", "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\ScaleUi\\Services\\ProductVahedService.cs", 33);
                }
            }

            return rslt;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleProductVahed>>> GetAllAsync()
        {
            ReturnedSaveFuncInfoWithValue<List<ScaleProductVahed>> rslt;
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                // The generic CheckConnection builds an error result typed to the list, so the
                // return type matches the connected path.
                rslt = CheckConnection<List<ScaleProductVahed>>();
            }
            else
            {
                try
                {
                    // "GetAll" takes no arguments. The list comes back inside the result's value.
                    rslt = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleProductVahed>>>("GetAll");
                }
                catch (OperationCanceledException ex)
                {
                    rslt = new ReturnedSaveFuncInfoWithValue<List<ScaleProductVahed>>().AddError(EnSystem.Server, ex.Message, "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\ScaleUi\\Services\\ProductVahedService.cs", 47);
                }
            }

            return rslt;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProductVahed>> GetAsync(short id)
        {
            ReturnedSaveFuncInfoWithValue<ScaleProductVahed> rslt;
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                rslt = CheckConnection<ScaleProductVahed>();
            }
            else
            {
                try
                {
                    // Sends the short id to the hub method "Get".
                    rslt = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProductVahed>>("Get", id);
                }
                catch (OperationCanceledException ex)
                {
                    rslt = new ReturnedSaveFuncInfoWithValue<ScaleProductVahed>().AddError(EnSystem.Server, ex.Message, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\ScaleUi\\Services\\ProductVahedService.cs", 61);
                }
            }

            return rslt;
        }

        /// <summary>
        /// This overload is chosen at compile time by argument type. GetAsync(5) goes to "Get",
        /// while GetAsync("x") goes to "GetByName".
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleProductVahed>> GetAsync(string name)
        {
            ReturnedSaveFuncInfoWithValue<ScaleProductVahed> rslt;
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                rslt = CheckConnection<ScaleProductVahed>();
            }
            else
            {
                try
                {
                    rslt = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleProductVahed>>("GetByName", name);
                }
                catch (OperationCanceledException ex)
                {
                    rslt = new ReturnedSaveFuncInfoWithValue<ScaleProductVahed>().AddError(EnSystem.Server, ex.Message, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\ScaleUi\\Services\\ProductVahedService.cs", 75);
                }
            }

            return rslt;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(short id)
        {
            ReturnedSaveFuncInfoWithValue<int> rslt;
            if (State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                rslt = CheckConnection<int>();
            }
            else
            {
                try
                {
                    // Calls "Count" with the id, and the int count comes back as the result's
                    // value.
                    rslt = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("Count", id);
                }
                catch (OperationCanceledException ex)
                {
                    rslt = new ReturnedSaveFuncInfoWithValue<int>().AddError(EnSystem.Server, ex.Message, "CountAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\ScaleUi\\Services\\ProductVahedService.cs", 89);
                }
            }

            return rslt;
        }
    }
}
