/*
 * Builds the ticket report lists by loading the whole Ticket and TicketDet tables, then filtering,
 * ordering and projecting them in memory. Both lists go through the shared ToReport projection and
 * come newest first. The detail-based list first collects the master guids of matching details,
 * then keeps the tickets with those guids. Failures other than cancellation are logged and give an
 * empty list.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Entities.Tickets;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Tickets
{
    /// <summary>
    /// The report lists of the ticket repository contracts, over the Ticket and TicketDet tables.
    /// </summary>
    internal partial class TicketPersistenceRepository
    {
        public async Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                filter = filter ?? new TicketFilter();
                // Source and Destination are stored as text, so the filter guids are turned into
                // their default string form and match only rows stored in that same form; a null
                // guid drops that condition.
                var source = filter.SourceGuid?.ToString();
                var target = filter.TargetGuid?.ToString();
                var rows = await AsyncConnection.Table<Ticket>().ToListAsync();
                // The date bounds are inclusive, and a null or empty StatusId list accepts every
                // status; otherwise the ticket's status must be in the list.
                return rows.Where(x => (source == null || x.Source == source)
                                       && (target == null || x.Destination == target)
                                       && (filter.DateTimeFrom == null || x.DateM >= filter.DateTimeFrom)
                                       && (filter.DateTimeTo == null || x.DateM <= filter.DateTimeTo)
                                       && (filter.StatusId == null || filter.StatusId.Count == 0 || filter.StatusId.Contains((short)x.TicketStatus)))
                    .OrderByDescending(x => x.DateM).Select(ToReport).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<TicketReportBusiness>();
            }
        }

        /// <summary>
        /// A Source that does not parse as a guid becomes Guid.Empty, and Destination is not
        /// carried into the report.
        /// </summary>
        internal static TicketReportBusiness ToReport(Ticket x) => new TicketReportBusiness
        {
            Guid = x.Guid,
            SourceType = x.SourceType,
            SourceGuid = Guid.TryParse(x.Source, out var sourceGuid) ? sourceGuid : Guid.Empty,
            Title = x.Title,
            DateM = x.DateM,
            Description = x.Desc,
            PartGuid = x.PartGuid,
            StatusId = (short)x.TicketStatus,
            Modified = x.Modified,
            Status = x.Status,
            ServerStatus = x.ServerStatus,
        };
    }

    internal partial class TicketDetPersistenceRepository
    {
        /// <summary>
        /// The tickets that have a detail written by, or to, the given account.
        /// </summary>
        public async Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketDetFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                var tafsil = filter?.TafsilGuid?.ToString();
                var dets = await AsyncConnection.Table<TicketDet>().ToListAsync();
                // A HashSet of master guids makes each ticket's test a single lookup. With no
                // filter or no TafsilGuid every detail counts, so the result is every ticket that
                // has at least one detail; tickets without details never appear.
                var masters = new HashSet<Guid>(dets.Where(x => tafsil == null || x.Source == tafsil || x.Destination == tafsil).Select(x => x.MasterGuid));
                var rows = await AsyncConnection.Table<Ticket>().ToListAsync();
                return rows.Where(x => masters.Contains(x.Guid)).OrderByDescending(x => x.DateM)
                    .Select(TicketPersistenceRepository.ToReport).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<TicketReportBusiness>();
            }
        }
    }
}
