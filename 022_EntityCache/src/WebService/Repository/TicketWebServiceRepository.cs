/*
 * Ties the ticket business type to the shared web-service repository base. The constructor hands
 * the cache's Ticket repository and the cache itself to the base class and adds nothing beyond
 * that.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class TicketWebServiceRepository : WebServiceRepository<EntityCache.Business.Tickets.TicketBusiness>, IDisposable
    {

        public TicketWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.Ticket, cache)
        {
        }

        public override void Dispose()
        {
        }

        private async Task TicketInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
        }

        private async Task SyncInstance_OnSyncReset(object sender, SyncResetEventArgs e)
        {
        }

        private async Task TicketInstance_OnSync(object sender, ConnectionEventArgs<WebTicket> e)
        {
        }

        private async Task TicketInstance_OnReadResponse(object sender, ConnectionEventArgs<WebTicket> e)
        {
        }
    }
}
