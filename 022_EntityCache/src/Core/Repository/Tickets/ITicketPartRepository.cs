/*
 * Declares the ticket part repository, adding to the inherited sync contracts a lookup by name, a
 * listing of sub items under a master Guid and the next ordinal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Tickets;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository.Tickets
{
    public interface ITicketPartRepository : ISyncRepository<TicketPartBusiness>, IEditableDelivery,
        INoGuidRepository<TicketPartBusiness>
    {
        Task<TicketPartBusiness> GetAsync(string name, CancellationToken token, string tranName);
        Task<IEnumerable<TicketPartBusiness>> GetSubItemsAsync(Guid masterGuid, CancellationToken token, string tranName);
        /// <summary>
        /// The ordinal is a short, so it can be at most 32767.
        /// </summary>
        Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName);
    }
}
