/*
 * Counts and lists the stored ticket-part targets, with each method getting its database context
 * from GetContextAsync under the given transaction name. When no transaction name is given, the
 * method disposes that context in its finally block. Under a named transaction the context is left
 * open for the rest of that transaction.
 */
using EntityCache.Business.Global.Tickets;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tickets
{
    /// <summary>
    /// INoGuidRepository's whole-table members for the targets of ticket parts. The rows have no status
    /// column, so every row counts whatever status is asked for.
    /// </summary>
    internal partial class TicketPartDetailPersistenceRepository
    {
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return await context.TicketPartDetail.CountAsync(token).ConfigureAwait(false);
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here; a context
                // tied to a named transaction is left to its owner.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public async Task<IEnumerable<TicketPartDetailBusiness>> GetAllAsync(CancellationToken token, string tranName = null)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // AsNoTracking is used because the rows are only read for mapping, and mapping
                // finishes before the finally block runs.
                var rows = await context.TicketPartDetail.AsNoTracking().ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, rows, new List<TicketPartDetailBusiness>(), tranName, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
