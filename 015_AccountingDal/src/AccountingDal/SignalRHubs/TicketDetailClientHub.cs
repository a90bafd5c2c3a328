/*
 * Handles ticket detail traffic for a SignalR hub. InitializeConnectionAsync binds three server
 * messages: one saves a single item, one lists the details of a master ticket, and one runs a
 * filtered report query. The save path maps the incoming web item into a new business object and
 * saves it. The two read paths query the business layer and map the rows to web types. Every
 * method checks the connection first, replies through a named response message, and logs
 * exceptions, so a failed request gets no reply.
 */
using EntityCache.Business.Global.Accounting;
using EntityCache.Business.Tickets;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.HighLevel.Requests.Crm;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Global.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;

namespace AccountingDal.SignalRHubs
{
    public class TicketDetailClientHub : RetriableHubConnection, ITicketDetailSignalRClient
    {
        /// <summary>
        /// Passed to the mappers, to the business queries and to each new TicketDetBusiness, so
        /// every read and save runs in this context.
        /// </summary>
        public string ContextGuid { get; set; }

        public TicketDetailClientHub(string contextGuid, string endPointUrl, ILogger logger)
          : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override async Task InitializeConnectionAsync()
        {
            try
            {
                // Binds saves to the hub message named OnSaveItems; the server must send a
                // WebTicketDet, a token and a transaction name.
                Connection.On(nameof(OnSaveItems),
                    async (WebTicketDet item, CancellationToken token, string tranName) =>
                    {
                        try
                        {
                            await SaveAsync(item, token, tranName).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, "");
                        }
                    });
                // Calls the Guid overload of GetAllAsync because the lambda's first parameter is
                // typed Guid.
                Connection.On(nameof(OnGetAllItems),
                    async (Guid masterGuid, CancellationToken token, string tranName) =>
                    {
                        try
                        {
                            await GetAllAsync(masterGuid, token, tranName).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, "");
                        }
                    });
                // The TicketDetFilter parameter makes this call resolve to the report overload,
                // which replies with a different message.
                Connection.On(nameof(OnGetAllByFilterAsync),
                    async (TicketDetFilter filter, CancellationToken token, string tranName) =>
                    {
                        try
                        {
                            await GetAllAsync(filter, token, tranName).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, "");
                        }
                    });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // All three registrations happen synchronously above; awaiting a completed task only
            // keeps the method async.
            await Task.CompletedTask.ConfigureAwait(false);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicketDet item, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                #region Check Connection is Not Null and Open
                // Stops before mapping or saving when the connection check fails, marking the
                // result ConnectionOrGeneralError.
                ret.AddReturnedValue(CheckConnection(), ReturnedState.ConnectionOrGeneralError);
                if (ret.HasError)
                    return ret;
                #endregion

                // Reverses the read direction: the web item is copied into a new TicketDetBusiness
                // built for ContextGuid, and that object performs the save.
                var ticketTicketDetBusiness = await TicketDetMapper.Instance.MapAsync(ContextGuid, item, new TicketDetBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
                // The save runs under EnSystem.Crm, and its outcome is merged into ret rather than
                // thrown.
                ret.AddReturnedValue(await ticketTicketDetBusiness.SaveAsync(EnSystem.Crm, true, true, token, tranName).ConfigureAwait(false));
                // The server receives ret itself, so it sees the save outcome; an exception during
                // mapping or saving skips this send.
                await Connection.SendAsync(nameof(SaveResponse), ret);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(ex: e);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>();
            try
            {
                #region Check Connection is Not Null and Open
                ret.AddReturnedValue(CheckConnection(), ReturnedState.ConnectionOrGeneralError);
                if (ret.HasError)
                    return ret;
                #endregion

                // Fetches only the details that belong to the master ticket identified by
                // masterGuid.
                var businesses = await TicketDetBusiness.GetAllAsync(ContextGuid, masterGuid, token, tranName).ConfigureAwait(false);
                var webs = await TicketDetMapper.Instance.MapListAsync(ContextGuid, businesses, new List<WebTicketDet>(), tranName, token).ConfigureAwait(false);
                // Sent as GetAllResponse; an exception before this point means no reply is sent.
                await Connection.SendAsync(nameof(GetAllResponse), webs);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(ex: e);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketDetFilter filter, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();
            try
            {
                #region Check Connection is Not Null and Open
                res.AddReturnedValue(CheckConnection(), ReturnedState.ConnectionOrGeneralError);
                if (res.HasError)
                    return res;
                #endregion

                var businesses = await TicketDetBusiness.GetAllAsync(ContextGuid, filter, token, tranName).ConfigureAwait(false);
                // The filtered query is mapped to WebTicketReport rows, not WebTicketDet, so it
                // returns a different shape than the master lookup.
                var webs = await TicketDetMapper.Instance.MapListAsync(ContextGuid, businesses, new List<WebTicketReport>(), tranName, token).ConfigureAwait(false);
                // Replies through GetAllByFilterResponseAsync, keeping filtered results apart from
                // the GetAllResponse traffic of the master lookup.
                await Connection.SendAsync(nameof(GetAllByFilterResponseAsync), webs);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(ex: e);
            }
            return res;
        }
    }
}
