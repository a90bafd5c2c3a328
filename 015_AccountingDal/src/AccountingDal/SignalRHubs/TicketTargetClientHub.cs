/*
 * Answers ticket-target list requests arriving on a hub connection. A single "OnGetAllItems"
 * handler passes an optional status to GetAllAsync. GetAllAsync checks the connection, loads
 * targets through TicketTargetBusiness with ContextGuid, maps them with TicketTargetMapper, and
 * sends the list as "GetAllResponse".
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Mapping.Global.Ticket;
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
    public class TicketTargetClientHub : RetriableHubConnection, ITicketTargetSignalRClient
    {
        public string ContextGuid { get; set; }

        public TicketTargetClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // A null status is passed through unchanged to the business call.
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
            }
            catch (Exception ex2)
            {
                Log.Error(ex2, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>> ret = new ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                // A failed connection check ends the call early with no send, so the server gets
                // no reply.
                if (ret.HasError)
                {
                    return ret;
                }

                var tickets = await TicketTargetBusiness.GetAllAsync(ContextGuid, status, token, tranName);

                var lst = await TicketTargetMapper.Instance.MapListAsync(ContextGuid, tickets, new List<WebTicketTarget>(), tranName, token);

                // The list reaches the server only through this send, not through ret. The
                // incoming token does not govern the send, because default(CancellationToken) is
                // used.
                await Connection.SendAsync("GetAllResponse", lst, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Records the exception with the method name; the handler discards ret, so the log
                // is the only trace.
                ret.AddReturnedValue(ex, "", nameof(GetAllAsync));
            }
            return ret;
        }
    }
}
