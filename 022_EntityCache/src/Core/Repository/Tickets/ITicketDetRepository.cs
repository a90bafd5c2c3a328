/*
 * Declares the ticket detail repository, which combines the sync, editable-delivery and no-guid
 * repository contracts and adds two GetAllAsync queries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Tickets
{
    public interface ITicketDetRepository : ISyncRepository<TicketDetBusiness>, IEditableDelivery,
        INoGuidRepository<TicketDetBusiness>
    {
        /// <summary>
        /// The overloads differ by first argument. A master Guid yields detail records, while a
        /// TicketDetFilter yields TicketReportBusiness rows instead.
        /// </summary>
        Task<IEnumerable<TicketDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);
        Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketDetFilter filter, CancellationToken token, string tranName);
    }
}
