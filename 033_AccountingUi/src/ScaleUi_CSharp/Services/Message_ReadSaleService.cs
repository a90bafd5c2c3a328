/*
 * Client-side wrapper for the read-sale message hub: each public method forwards one call over a
 * SignalR connection and returns the server's result object. Every method follows the same path.
 * If State is not Connected, it returns CheckConnection's result without calling the server.
 * Otherwise it invokes a hub method by name, and a cancellation is turned into an error result
 * tagged with EnSystem.ScaleUi and the calling method's name. The connection, State and
 * CheckConnection all come from BaseScaleService, whose hub is fixed by the constructor.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services
{
    public class Message_ReadSaleService : BaseScaleService
    {
        private readonly ILogger logger;

        /// <summary>
        /// Passing the Message_ReadSales key to the base makes every InvokeAsync below go to that
        /// hub's connection.
        /// </summary>
        public Message_ReadSaleService(ISignalRConnectionFactory<SignalRConnectionFactory.SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRConnectionFactory.SignalRHub.Message_ReadSales)
        {
            // Reads the static Serilog logger once, so this instance keeps the logger that was set
            // when it was built.
            logger = Log.Logger;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_ReadSale>>> GetAllAsync()
        {
            // Skips the network call when disconnected, so the caller gets a result object rather
            // than an exception from InvokeAsync.
            if (State != HubConnectionState.Connected)
                return CheckConnection<List<ScaleMessage_ReadSale>>();
            ReturnedSaveFuncInfoWithValue<List<ScaleMessage_ReadSale>> list;
            try
            {
                // The string must match the server's hub method name; the server's result is
                // returned unchanged.
                list = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ScaleMessage_ReadSale>>>("GetAll");
            }
            catch (OperationCanceledException ex)
            {
                // Only OperationCanceledException is caught; any other exception from InvokeAsync
                // reaches the caller.
                list = new ReturnedSaveFuncInfoWithValue<List<ScaleMessage_ReadSale>>().AddError(EnSystem.ScaleUi, ex.Message, nameof(GetAllAsync));
            }
            return list;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleMessage_ReadSale>> GetAsync(int id)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection<ScaleMessage_ReadSale>();
            ReturnedSaveFuncInfoWithValue<ScaleMessage_ReadSale> item;
            try
            {
                // The id is sent as the only argument to "Get".
                item = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ScaleMessage_ReadSale>>("Get", id);
            }
            catch (OperationCanceledException ex)
            {
                item = new ReturnedSaveFuncInfoWithValue<ScaleMessage_ReadSale>().AddError(EnSystem.ScaleUi, ex.Message, nameof(GetAsync));
            }
            return item;
        }
        public async Task<ReturnedSaveFuncInfo> InsertAsync(IScaleMessage_ReadSale item)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            ReturnedSaveFuncInfo res;
            try
            {
                res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Insert", item);
            }
            catch (OperationCanceledException ex)
            {
                // Unlike the generic result's AddError, this overload takes an extra empty-string
                // argument before the method name.
                res = new ReturnedSaveFuncInfo().AddError(EnSystem.ScaleUi, ex.Message, "", nameof(InsertAsync));
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfo> InsertBatchAsync(IEnumerable<IScaleMessage_ReadSale> sales)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            ReturnedSaveFuncInfo res;
            try
            {
                // The whole collection goes in one hub call, so one result covers the full batch.
                res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("InsertBatch", sales);
            }
            catch (OperationCanceledException ex)
            {
                res = new ReturnedSaveFuncInfo().AddError(EnSystem.ScaleUi, ex.Message, "", nameof(InsertBatchAsync));
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            ReturnedSaveFuncInfo res;
            try
            {
                res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Delete", id);
            }
            catch (OperationCanceledException ex)
            {
                res = new ReturnedSaveFuncInfo().AddError(EnSystem.ScaleUi, ex.Message, "", nameof(DeleteAsync));
            }
            return res;
        }


        public async Task<ReturnedSaveFuncInfo> ReadSaleJamandeAsync(DateTime d1, DateTime d2, int scaleId)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            ReturnedSaveFuncInfo res;
            try
            {
                // Arguments go in the order d1, d2, scaleId, which the server method must expect
                // positionally.
                res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("ReadSaleJamandeByDate",d1,d2,scaleId);
            }
            catch (OperationCanceledException ex)
            {
                // Both ReadSaleJamandeAsync overloads report the same name, so the error text does
                // not say which overload was cancelled.
                res = new ReturnedSaveFuncInfo().AddError(EnSystem.ScaleUi, ex.Message, "", nameof(ReadSaleJamandeAsync));
            }
            return res;
        }



        /// <summary>
        /// This overload shares its name with the date overload; for example,
        /// ReadSaleJamandeAsync(5, 10, 1) binds here because the arguments are ints, and it calls
        /// "ReadSaleJamandeByMemNo" with 5, 10, 1.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReadSaleJamandeAsync(int memId1, int memId2, int scaleId)
        {
            if (State != HubConnectionState.Connected)
                return CheckConnection();
            ReturnedSaveFuncInfo res;
            try
            {
                res = await hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("ReadSaleJamandeByMemNo", memId1, memId2, scaleId);
            }
            catch (OperationCanceledException ex)
            {
                res = new ReturnedSaveFuncInfo().AddError(EnSystem.ScaleUi, ex.Message, "", nameof(ReadSaleJamandeAsync));
            }
            return res;
        }


    }
}
