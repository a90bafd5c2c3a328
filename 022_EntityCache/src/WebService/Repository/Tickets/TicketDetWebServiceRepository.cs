/*
 * Connects a web-service repository for ticket detail records to the shared cache's TicketDet
 * store. The constructor passes that store and the cache to the base class. The event-style
 * handlers below have bodies that do nothing and are not attached to any event here.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using System;
using PacketParser;
using PacketParser.EventArgs;
using Serilog;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.Entities;

namespace EntityCache.WebService.Repository.Tickets
{
    public class TicketDetWebServiceRepository : WebServiceRepository<TicketDetBusiness>, IDisposable
    {



        /// <summary>
        /// The cache's TicketDet repository becomes the store the base class works on, alongside
        /// the cache itself.
        /// </summary>
        public TicketDetWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.TicketDet, cache)
        {
        }



        private async Task WebTicketDet_OnDeliverdRequest(object arg1, ConnectionEventArgs<Guid> arg2)
        {
            
        }


        public override void Dispose()
        {
        }



        private async Task SyncInstance_OnSyncReset(object sender, SyncResetEventArgs e)
        {
            // The using declaration disposes the monitor when the method returns.
            using var monitor = new JaegerMonitor();
            
           
        }

        private async Task TicketDetInstance_OnSync(object sender, ConnectionEventArgs<WebTicketDet> e)
        {
        }

        private async Task TicketDetInstance_OnReadResponse(object sender, ConnectionEventArgs<WebTicketDet> e)
        {
            
        }


        private async Task TicketDetInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
        }
        
      
    }
}
