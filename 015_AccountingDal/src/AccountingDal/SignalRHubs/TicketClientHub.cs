/*
 * Bridges ticket requests that arrive on a hub connection to the ticket business layer and sends
 * each result back over the same connection. InitializeConnectionAsync registers four
 * server-invoked handlers: save, list by filter, fetch one and change status. Each handler
 * forwards its arguments to the matching method. Each method checks the connection first, then
 * calls TicketBusiness and TicketMapper with the instance's ContextGuid, and finally calls
 * SendAsync with a named response. Errors are logged to the static Serilog logger and recorded in
 * the returned info object, which the handlers ignore.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using ClientHub;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs
{
    public class TicketClientHub : RetriableHubConnection, ITicketSignalRClient
    {
        /// <summary>
        /// Passed as the first argument to every business and mapper call in this class, so all
        /// reads and writes are scoped by it. Because it is settable, a new value affects only
        /// calls made after the change.
        /// </summary>
        public string ContextGuid { get; set; }

        public TicketClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Handler registration happens synchronously and nothing is awaited, so the returned task
        /// is already complete. The outer try covers only registration. Failures in later handler
        /// runs are caught by each handler's own try.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The generic arguments must match, in order and type, what the server passes for
                // "OnSaveItems": a WebTicket, a CancellationToken and a transaction name.
                // SaveAsync's return value is dropped here, so the server learns the outcome only
                // from the SaveResponse send.
                Connection.On<WebTicket, CancellationToken, string>("OnSaveItems", async delegate (WebTicket item, CancellationToken token, string tranName)
                {
                    try
                    {
                        await SaveAsync(item, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        // Uses Serilog's static Log, not the logger handed to the constructor, and
                        // logs an empty message with the exception.
                        Log.Error(ex, "");
                    }
                });
                Connection.On<TicketFilter, CancellationToken, string>("OnGetAllItems", async delegate (TicketFilter filter, CancellationToken token, string tranName)
                {
                    try
                    {
                        await GetAllAsync(filter, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<Guid, CancellationToken, string>("OnGetItem", async delegate (Guid guid, CancellationToken token, string tranName)
                {
                    try
                    {
                        await GetAsync(guid, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // This is the only handler with four arguments. The status arrives as a short and
                // is passed through unchanged.
                Connection.On<Guid, short, CancellationToken, string>("OnChangeStatus", async delegate (Guid guid, short statusId, CancellationToken token, string tranName)
                {
                    try
                    {
                        await ChangeStatusAsync(guid, statusId, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex2)
            {
                Log.Error(ex2, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicket item, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // If the connection check reports an error, the method returns before any mapping
                // or send, so the server receives no response for that request.
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                // The mapper copies the incoming WebTicket onto a fresh TicketBusiness built with
                // the same ContextGuid, and the save then runs on that object.
                TicketBusiness ticketBusiness = await TicketMapper.Instance.MapAsync(ContextGuid, item, new TicketBusiness(ContextGuid), tranName, token);

                // Saves with field logging on, unlike ChangeStatusAsync, which passes hasFieldlog
                // false.
                ret.AddReturnedValue((await ticketBusiness.SaveAsync(EnSystem.Accounting, hasFieldlog: true, token, tranName)));
                // The save result has already been merged into ret, so business-level save errors
                // also reach the server. Passing default(CancellationToken) means the incoming
                // token cannot cancel this send.
                await Connection.SendAsync("SaveResponse", ret, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // On an exception nothing is sent to the server; ret records the exception under
                // this method's name.
                ret.AddReturnedValue(ex, "", nameof(SaveAsync));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebTicketReport>> ret = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                // The mapped list goes to the server through "GetAllResponse" and is not stored in
                // ret. The returned object carries only the connection check result and any
                // exception.
                var tickets = await TicketBusiness.GetAllAsync(ContextGuid, filter, token, tranName);

                var lst = await TicketMapper.Instance.MapListAsync(ContextGuid, tickets, new List<WebTicketReport>(), tranName, token);

                await Connection.SendAsync("GetAllResponse", lst, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(GetAllAsync));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebTicket>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTicket> ret = new ReturnedSaveFuncInfoWithValue<WebTicket>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                TicketBusiness ticketBusiness = await TicketBusiness.GetAsync(ContextGuid, guid, token, tranName);

                // Maps the business object onto a new WebTicket, which is the payload sent back as
                // "GetResponse".
                var item = await TicketMapper.Instance.MapAsync(ContextGuid, ticketBusiness, new WebTicket(), tranName, token);

                await Connection.SendAsync("GetResponse", item, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(GetAsync));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }
                // Merges the status-change result first, so the "ChangeStatusResponse" payload
                // reflects both the connection check and the business outcome.
                ret.AddReturnedValue((await TicketBusiness.ChangeStatusAsync(ContextGuid, guid, statusId, hasFieldlog: false, token, tranName)));
                await Connection.SendAsync("ChangeStatusResponse", ret, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(ChangeStatusAsync));
            }
            return ret;
        }

    }
}
