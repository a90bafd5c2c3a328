/*
 * Declares the ticket target repository. It adds a lookup by name and a report listing of
 * TicketTargetReportBusiness rows.
 */
using EntityCache.Business.Global.Tickets;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Global.Ticket
{
    public interface ITicketTargetRepository : IRepository<TicketTargetBusiness>
    {
        Task<TicketTargetBusiness> GetAsync(string name, CancellationToken token, string tranName);
        /// <summary>
        /// The status is nullable, and the rows are report objects rather than the entity type.
        /// </summary>
        Task<IEnumerable<TicketTargetReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token, string tranName);
    }
}
