/*
 * Extends the synced TicketBusiness store with a filtered read that returns TicketReportBusiness
 * items instead of TicketBusiness, and with a status change by Guid.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ITicketRepository : ISyncRepository<TicketBusiness>, IEditableDelivery
    {
        Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName = "");
        /// <summary>
        /// The new status is passed as a plain short statusId, not as an enum.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName = "");
    }
}
