/*
 * Wraps a SignalR reports hub for the UI: each async method asks the server for sales reports, or
 * changes a sale record, by invoking a named hub method. Every call first checks the inherited
 * connection State and, if it is not Connected, returns the base class's CheckConnection result
 * without touching the network. Otherwise the server's reply is returned as is. Any exception is
 * folded into a result object through AddReturnedValue, so callers read failures from the return
 * value instead of catching. Assigning the hub property also subscribes to server-pushed
 * "OnMarkedAsRead" notifications.
 */
#region Imports

using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;
using ScaleUi_CSharp.Services.Core;
using SignalRConnectionFactory;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using ScaleUi_CSharp.Entities.Reports;
using ErrLogger = Serilog.Log;
#endregion Imports

namespace ScaleUi_CSharp.Services
{
    /// <summary>
    /// Passing SignalRHub.Reports to the base constructor picks which hub this service talks to;
    /// connection management and the State and CheckConnection helpers come from BaseScaleService.
    /// </summary>
    public class ReportsService : BaseScaleService
    {
        #region Fields

        /// <summary>
        /// Holds the static Serilog logger captured at construction; the methods below log through
        /// the ErrLogger alias directly.
        /// </summary>
        private readonly Serilog.ILogger logger;

        #endregion Fields

        #region Constructor

        public ReportsService(ISignalRConnectionFactory<SignalRHub> connectionFactory) : base(connectionFactory, SignalRHub.Reports)
        {

            // Reads Serilog's global logger at this moment, so a logger configured later is not
            // reflected in this field.
            logger = ErrLogger.Logger;
        }

        #endregion Constructor

        #region Properties

        #region hub

        /// <summary>
        /// Overridden so that assigning a connection also wires up the server-to-client callback;
        /// reading simply returns the base value.
        /// </summary>
        public override RetriableHubConnection hub
        {
            get
            {
                return base.hub;
            }
            set
            {
                // The value is stored in the base before the checks run, so a null or
                // connection-less hub is still kept even though the setter then throws.
                base.hub = value;
                if (hub == null)
                    throw new NullReferenceException("hub is null!!");
                if (hub.Connection == null)
                    throw new NullReferenceException("hub.connections is null!!");
                // Each assignment adds one more handler on that connection; assigning the same
                // connection twice would run the callback twice for every server message.
                hub.Connection.On<int>("OnMarkedAsRead", (orderId) =>
                {
                    try
                    {
                        PacketParser.Scale.ScaleClientEventHandler.Instance.OnMarkedAsReadAsync(orderId);
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and swallowed here, so an exception from the handler
                        // never reaches SignalR's dispatch of incoming messages.
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                });
            }
        }

        #endregion hub

        #endregion Properties

        #region Methods

        /// <summary>
        /// Detail report over a range of scales, dates and invoice numbers; arguments are sent by
        /// position, so their order must match the server-side "SalesTafsil" signature.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>> SalesTafsilAsync(string scaleIds,
                                                                                        DateTime date1,
                                                                                        DateTime date2,
                                                                                        int factoreNo1,
                                                                                        int factoreNo2,
                                                                                        short readState)
        {
            ReturnedSaveFuncInfoWithValue<List<ReportTafsil>> result;
            // For example, while the connection is Reconnecting or Disconnected, this branch
            // returns immediately and no hub call is attempted.
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                // The type argument makes the early-exit result match this method's return type,
                // so callers handle a missing connection like any other failed result.
                return CheckConnection<List<ReportTafsil>>();
            }
            try
            {
                // InvokeAsync waits for the server's completion message and deserializes it into
                // the result type; a server-side error or a dropped connection surfaces here as an
                // exception.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>>("SalesTafsil",
                                            scaleIds, date1, date2, factoreNo1, factoreNo2, readState);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is turned into a result without being logged, unlike other failures
                // below.
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // Logged with an empty message template; the exception object carries the details.
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }

            return result;

        }

        /// <summary>
        /// Sends a single query string to the server's "SalesByQuery" method and returns whatever
        /// sales rows it produces.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportSales>>> SalesByQueryAsync(string query)
        {
            ReturnedSaveFuncInfoWithValue<List<ReportSales>> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ReportSales>>();
            }
            try
            {
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportSales>>>("SalesByQuery",
                                            query);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSales>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSales>>().AddReturnedValue(ex);
            }

            return result;
        }
        /// <summary>
        /// Same shape as SalesTafsilAsync but targets "SalesByFilter" and adds registerState as the
        /// seventh positional argument, returning sale headers rather than detail rows.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportSales>>> SalesByFilterAsync(string scaleIds,
                                                                                        DateTime date1,
                                                                                        DateTime date2,
                                                                                        int factoreNo1,
                                                                                        int factoreNo2,
                                                                                        short readState,
                                                                                        short registerState)
        {

            ReturnedSaveFuncInfoWithValue<List<ReportSales>> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ReportSales>>();
            }
            try
            {
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportSales>>>("SalesByFilter",
                                            scaleIds, date1, date2, factoreNo1, factoreNo2, readState, registerState);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSales>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSales>>().AddReturnedValue(ex);
            }

            return result;

        }

        /// <summary>
        /// Looks up one sale by several matching fields through the hub method "GetSaleByFilter2";
        /// it overloads GetSaleAsync(int), which calls "GetSale" by id instead.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ReportSales>> GetSaleAsync(int scaleNumber,
                                                                                        int memId,
                                                                                        string factorNo,
                                                                                        string dateSh,
                                                                                        short count,
                                                                                        decimal sum)
        {
            // The result carries a single ReportSales, not a list, so CheckConnection is called
            // with ReportSales as its type argument.
            ReturnedSaveFuncInfoWithValue<ReportSales> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ReportSales>();
            }
            try
            {
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ReportSales>>("GetSaleByFilter2",
                                            scaleNumber, memId, factorNo, dateSh, count, sum);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<ReportSales>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<ReportSales>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Sends a sale together with accounting registration data (a Guid, a time, a customer name
        /// and an invoice number) and gets back only a success/failure result with no value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ACC_InsertRegisterInfoAsync(ReportSales item,
                                                                             Guid accRegisterGuid,
                                                                             DateTime accRegisterTime,
                                                                             string custFullName,
                                                                             int accFactorNo
                                                                             )
        {
            ReturnedSaveFuncInfo result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                // The non-generic CheckConnection is used because this method returns plain
                // ReturnedSaveFuncInfo.
                return CheckConnection();
            }
            try
            {
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("ACC_InsertRegisterInfo",
                                            item,
                                            accRegisterGuid,
                                            accRegisterTime,
                                            custFullName,
                                            accFactorNo);
            }
            catch (OperationCanceledException ex)
            {
                // The error result is built from the generic WithValue type, and what
                // AddReturnedValue returns is assignable to ReturnedSaveFuncInfo; callers only see
                // the non-generic part.
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Sends the whole sale item, typed by its interface, to the server's "MarkRead" method;
        /// the server may later push "OnMarkedAsRead", which the hub setter forwards.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MarkReadAsync(IReportSales item)
        {

            ReturnedSaveFuncInfo result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection();
            }
            try
            {
                // The item is serialized by the SignalR protocol, so its public data must be
                // serializable for the server to receive it.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("MarkRead", item);
            }
            catch (OperationCanceledException ex)
            {
                // As in the other non-generic methods, the List<ReportTafsil> type argument only
                // shapes the error object; callers receive it as ReturnedSaveFuncInfo.
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Asks the server's "Delete" method to remove the record with this id and returns its
        /// success/failure result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id)
        {
            ReturnedSaveFuncInfo result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection();
            }
            try
            {
                // The id is passed unchecked; zero or negative ids go to the server as they are.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfo>("Delete", id);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTafsil>>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Fetches one sale by its id through the hub method "GetSale"; the other overload finds a
        /// sale by filter fields.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ReportSales>> GetSaleAsync(int id)
        {
            ReturnedSaveFuncInfoWithValue<ReportSales> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<ReportSales>();
            }
            try
            {
                // A missing sale is reported however the server chooses; this method adds no check
                // of its own on the returned value.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<ReportSales>>("GetSale",
                                            id);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<ReportSales>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<ReportSales>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the detail rows of one sale, identified by both the sell id and the scale id;
        /// scaleId is a short, so the server must accept that type.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportSaleDet>>> SaleDetsAsync(int sellId, short scaleId)
        {
            ReturnedSaveFuncInfoWithValue<List<ReportSaleDet>> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ReportSaleDet>>();
            }
            try
            {
                // The two arguments travel in this order; swapping them would send the scale id
                // where the server expects the sell id.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportSaleDet>>>("SaleDets", 
                    sellId , scaleId );
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSaleDet>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSaleDet>>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Calls "Tajmi_Daily" with a scale-id string and a date range, returning daily rows as the
        /// server computes them.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportTajmiDaily>>> Tajmi_DailyAsync(string scaleIDs, DateTime date1, DateTime date2)
        {
            ReturnedSaveFuncInfoWithValue<List<ReportTajmiDaily>> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ReportTajmiDaily>>();
            }
            try
            {
                // The scaleIDs string is forwarded unparsed, so its format is whatever the server
                // expects.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportTajmiDaily>>>("Tajmi_Daily", scaleIDs , date1 , date2);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTajmiDaily>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTajmiDaily>>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Calls "Tajmi_Report" with the same scale and date filters plus an invoice-number range
        /// given by factoreNo1 and factoreNo2.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportTajmi>>> Tajmi_ReportAsync(string scaleIDs, DateTime date1, DateTime date2 , int factoreNo1 , int factoreNo2)
        {
            ReturnedSaveFuncInfoWithValue<List<ReportTajmi>> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ReportTajmi>>();
            }
            try
            {
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportTajmi>>>("Tajmi_Report", scaleIDs , date1 , date2,factoreNo1 , factoreNo2);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTajmi>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportTajmi>>().AddReturnedValue(ex);
            }

            return result;
        }

        /// <summary>
        /// Returns up to the count most recent invoices filtered by read status; the ReadStatus
        /// enum is serialized by the SignalR protocol.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ReportSales>>> LastNFactorsAsync(int count , ReadStatus readSt)
        {
            ReturnedSaveFuncInfoWithValue<List<ReportSales>> result;
            if (this.State != Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
            {
                return CheckConnection<List<ReportSales>>();
            }
            try
            {
                // count is forwarded unchecked, so zero or a negative value is left to the server
                // to handle.
                result = await this.hub.Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<ReportSales>>>("LastNFactors", count , readSt);
            }
            catch (OperationCanceledException ex)
            {
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSales>>().AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ErrLogger.Error(ex, "");
                result = new ReturnedSaveFuncInfoWithValue<List<ReportSales>>().AddReturnedValue(ex);
            }

            // Whichever path ran, the caller gets a result object and never an exception from the
            // hub call.
            return result;


        }

        #endregion Methods


    }
}
