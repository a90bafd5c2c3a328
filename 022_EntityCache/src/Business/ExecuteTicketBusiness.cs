/*
 * Pushes one ticket or one ticket detail to connected clients. Each method loads the entity as a
 * web POCO through a query object built from its Guid and returns quietly if nothing is found.
 * Otherwise it serializes the POCO to JSON and passes it to
 * ExecuteQueryBusiness.SendToClientsAsync for all users, along with a callback that forwards to
 * another SendToClientsAsync overload. The two methods have the same shape, and exceptions reach
 * the caller.
 */
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class ExecuteTicketBusiness : ExecuteQueryBusiness
    {
        public ExecuteTicketBusiness(string contextGuid) : base(contextGuid)
        {

        }
        internal static async Task SendTicketDetailToClientsAsync(string contextGuid, TicketDetBusiness ticketDetial, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            try
            {
                var selWebTicketDet = new SelWebTicketDet(ticketDetial.Guid, contextGuid);
                // A null POCO means nothing is sent and no error is raised.
                var poco = await selWebTicketDet.ExecuteQueryAsPOCOAsync<WebTicketDet>(contextGuid, token, timeOutMiliSeconds);
                if (poco == null)
                    return;
                // nameof yields the literal "selWebTicketDet", and that string is sent both
                // directly and through the callback, so renaming the local variable changes the
                // value clients receive.
                _ = await ExecuteQueryBusiness.SendToClientsAsync(nameof(selWebTicketDet), contextGuid
                    , async (x, y, z) => await ExecuteQueryBusiness.SendToClientsAsync(x, nameof(selWebTicketDet), y, z, token, timeOutMiliSeconds)
                    , typeof(ExecuteTicketBusiness), new QueryResultEventArgs(poco.ToJson()), ConnectTo.AllUser, token, timeOutMiliSeconds);
            }
            catch { throw; }
        }
        internal static async Task SendTicketToClientsAsync(string contextGuid, TicketBusiness ticket, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            try
            {
                var selWebTicket = new SelWebTicket(ticket.Guid, contextGuid);
                var poco = await selWebTicket.ExecuteQueryAsPOCOAsync<WebTicket>(contextGuid, token, timeOutMiliSeconds);
                if (poco == null)
                    return;
                // Sends the name "selWebTicket", which comes from this local variable's name just
                // as in the detail method.
                await ExecuteQueryBusiness.SendToClientsAsync(nameof(selWebTicket), contextGuid
                    , async (x, y, z) => await ExecuteQueryBusiness.SendToClientsAsync(x, nameof(selWebTicket), y, z, token, timeOutMiliSeconds)
                    , typeof(ExecuteTicketBusiness), new QueryResultEventArgs(poco.ToJson()), ConnectTo.AllUser, token, timeOutMiliSeconds);
            }
            catch { throw; }
        }
    }
}
