using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Persistence.Repositories.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Tickets;
using PacketParser.Entities;

namespace JallaLio.Persistence.Aggregator {
    /// <summary>
    /// Adds the ticket repositories on top of the full Baje wiring, and reads them from the context
    /// registered as EnCacheConfig.Global.
    /// </summary>
    public class PersistenceAggregatorCrm : PersistenceAggregatorBajeVersion6 {

        public override ITicketRepository Ticket { get; set; }
        public override ITicketDetRepository TicketDet { get; set; }

        public PersistenceAggregatorCrm(string connectionString, WebContextHolder context)
            : base(connectionString, context) {
        }

        public override void SetAggregator(List<IDatabaseManager> DbContexts) {

            try {
                // The ticket repositories use the Global context, while everything set up by the base
                // still uses Accounting, so both must be registered.
                var Context = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.Global);

                // A failure in the base is logged there and logged again by this catch before it
                // is rethrown.
                base.SetAggregator(DbContexts);

                Ticket = new ExternalTicketPersistenceRepository(Context);
                TicketDet = new ExternalTicketDetailPersistenceRepository(Context);
            }
            catch (Exception e) {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

    }
}
