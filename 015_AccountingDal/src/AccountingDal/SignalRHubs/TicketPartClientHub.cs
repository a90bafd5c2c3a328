/*
 * Serves ticket-part lookups requested over a hub connection. It registers two server-invoked
 * handlers, one for the full list filtered by an optional status and one for a single part by
 * Guid. Each method checks the connection, loads data through TicketPartBusiness with ContextGuid,
 * and maps it to web objects with TicketPartMapper. It then sends the result under a named
 * response. Exceptions are logged and recorded in the returned object, which the handlers discard.
 */
using EntityCache.Business.Tickets;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using ClientHub;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs
{
    public class TicketPartClientHub : RetriableHubConnection, ITicketPartSignalRClient
    {
        public string ContextGuid { get; set; }

        public TicketPartClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The status is a nullable bool, and null is forwarded as is to GetAllAsync and on
                // to the business call.
                Connection.On<bool?, CancellationToken, string>("OnGetAllItems", async delegate (bool? status, CancellationToken token, string tranName)
                {
                    try
                    {
                        await GetAllAsync(status, token, tranName);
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
            }
            catch (Exception ex2)
            {
                Log.Error(ex2, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The mapped list is delivered only through the "GetAllResponse" send. The returned object
        /// holds the connection check result and any exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketPart>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebTicketPart>> ret = new ReturnedSaveFuncInfoWithValue<List<WebTicketPart>>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                // The second argument is fixed at false for every call from this hub; only status
                // varies.
                var lst = await TicketPartBusiness.GetAllAsync(ContextGuid, false, status, token, tranName);

                var lstWeb = await TicketPartMapper.Instance.MapListAsync(ContextGuid, lst, new List<WebTicketPart>(), tranName, token);

                // Sent with default(CancellationToken), so the caller's token does not cancel the
                // send.
                await Connection.SendAsync("GetAllResponse", lstWeb, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(GetAllAsync));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebTicketPart>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTicketPart> ret = new ReturnedSaveFuncInfoWithValue<WebTicketPart>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                // A single part is loaded by Guid, mapped onto a new WebTicketPart and sent as
                // "GetResponse".
                TicketPartBusiness item = await TicketPartBusiness.GetAsync(ContextGuid, guid, token, tranName);

                var itemWeb = await TicketPartMapper.Instance.MapAsync(ContextGuid, item, new WebTicketPart(), tranName, token);

                await Connection.SendAsync("GetResponse", itemWeb, default(CancellationToken));
            }
            catch (Exception ex)
            {
                // No response is sent when an exception occurs, so the server's request goes
                // unanswered and only the log entry remains.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(GetAsync));
            }
            return ret;
        }
    }
}
