/*
 * Contract for TicketPartDetailBusiness rows, built on
 * INoGuidRepository<TicketPartDetailBusiness>, which declares no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tickets;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Global.Ticket
{
    public interface ITicketPartDetailRepository : INoGuidRepository<TicketPartDetailBusiness>
    {
    }
}
