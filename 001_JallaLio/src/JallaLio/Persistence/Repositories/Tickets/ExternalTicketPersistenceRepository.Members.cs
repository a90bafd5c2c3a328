/*
 * Ticket lists come from the service's report list under an empty TicketFilter. GetAllAsync then
 * fetches each matching ticket in full, while DbCountAsync counts the reports without fetching
 * anything. The synchronous Get wraps GetAsync, and the range save calls SaveAsync once per item.
 * A null report list counts as empty in both readers.
 */
using EntityCache.Business.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    /// <summary>
    /// ITicketRepository's remaining members for the tickets the server's ticket service keeps (TicketClient).
    /// Lists are read as the service's report list and each ticket is then read whole; the service has no
    /// delete, so removals are refused with an error; sending and delivery state is the service's own, so
    /// there is nothing waiting to be sent here and nothing to record.
    /// </summary>
    partial class ExternalTicketPersistenceRepository
    {
        /// <summary>
        /// GetAwaiter().GetResult() blocks the caller until GetAsync completes and rethrows its
        /// exception unwrapped, not inside an AggregateException.
        /// </summary>
        public TicketBusiness Get(Guid guid, CancellationToken token, string tranName = null)
            => GetAsync(guid, token, tranName).GetAwaiter().GetResult();

        public async Task<IEnumerable<TicketBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            var list = new List<TicketBusiness>();
            // Each kept report costs one more GetAsync call, so listing N tickets makes N+1
            // service reads.
            foreach (var report in await GetAllAsync(new TicketFilter(), token, tranName).ConfigureAwait(false) ?? Enumerable.Empty<EntityCache.Business.Global.Tickets.TicketReportBusiness>())
            {
                // A null status keeps every report. Otherwise a report is kept only when its
                // Status equals the value exactly.
                if (status != null && report.Status != status.Value) continue;
                var ticket = await GetAsync(report.Guid, token, tranName).ConfigureAwait(false);
                // A ticket that GetAsync returns as null is dropped, so the result can be shorter
                // than the filtered report list.
                if (ticket != null) list.Add(ticket);
            }
            return list;
        }

        public Task<IEnumerable<TicketBusiness>> GetAllAsync(CancellationToken token, string tranName = null)
            => GetAllAsync((bool?)null, token, tranName);

        /// <summary>
        /// For example, reports with statuses true, false and true give 2 for status true, 1 for
        /// false and 3 for null.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null)
            => (await GetAllAsync(new TicketFilter(), token, tranName).ConfigureAwait(false))?.Count(q => status == null || q.Status == status.Value) ?? 0;

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TicketBusiness> items, short tryCount, CancellationToken token, string tranName = null)
        {
            var res = new ReturnedSaveFuncInfo();
            // Null items count as an empty sequence and null entries are skipped. Each item's
            // result is merged into one ReturnedSaveFuncInfo for the caller to check.
            foreach (var item in items ?? Enumerable.Empty<TicketBusiness>())
            {
                if (item == null) continue;
                res.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null)
            => Task.FromResult(new ReturnedSaveFuncInfo().AddError("سرویس تیکت سرور حذف تیکت را نمی پذیرد"));

        /// <summary>
        /// Both range operations ignore their arguments and return the same refusal as RemoveAsync,
        /// whatever the list holds.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
            => RemoveAsync(Guid.Empty, tryCount, token, tranName);

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
            => RemoveAsync(Guid.Empty, tryCount, token, tranName);

        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
            => Task.FromResult(new List<Guid>());

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());
    }
}
