/*
 * Pushes a ticket reload to connected clients. Each helper converts a ticket or a ticket detail
 * into its web form, within the timeout and token, and sends that form's TicketGuid through the
 * context's NotifyReloadTicketToClientsAsync.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities.MetaData;
using ClientHubStandard;
using EntityCache.Business.Accounting;
using EntityCache.Business.Tickets;

namespace EntityCache.Business
{
    public class ExecuteTicketBusiness : ExecuteQueryBusiness
    {
        

        public ExecuteTicketBusiness(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>
        /// Only the converted detail's TicketGuid is sent, so a single detail triggers a reload of
        /// its whole ticket.
        /// </summary>
        internal static async Task SendTicketDetailToClientsAsync(string contextGuid, TicketDetBusiness ticketDetial, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            var ticDetCollection = await ticketDetial.ToWebTicketDetAsync(timeOutMiliSeconds: timeOutMiliSeconds, token: token);
           await ClsCache.GetCache(contextGuid).NotifyReloadTicketToClientsAsync(true, null, null, ticDetCollection.TicketGuid, null);
        }
        /// <summary>
        /// Sends the same notification as above, but the TicketGuid comes from converting the
        /// ticket itself. The timeout defaults to 30000.
        /// </summary>
        internal static async Task SendTicketToClientsAsync(string contextGuid, TicketBusiness ticket, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            var ticDetCollection = await ticket.ToWebTicketAsync(token: token, timeOutMiliSeconds: timeOutMiliSeconds);
            await ClsCache.GetCache(contextGuid).NotifyReloadTicketToClientsAsync(true, null, null, ticDetCollection.TicketGuid, null);
        }
    }
}
