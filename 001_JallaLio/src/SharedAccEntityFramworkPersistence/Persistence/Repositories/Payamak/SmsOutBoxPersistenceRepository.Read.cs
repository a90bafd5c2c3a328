/*
 * Reads and removes outbox messages through the messaging hub client found for this repository's
 * ContextGuid, not through a database. Every read starts from the hub's full listing, which is
 * then mapped to business objects. The status filter, the lookup by Guid and the choice of IDs to
 * remove are all done in memory on that list. A hub reply that is missing or flagged with an error
 * is thrown as InvalidOperationException carrying the hub's message when there is one.
 */
using EntityCache.Business.Accounting.Payamak;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Payamak
{
    /// <summary>
    /// The outbox's reading and removing members: like SaveAsync they go through the messaging hub
    /// registered for this context, which keeps the messages (and removes them by their ID). With no
    /// hub registered there is nothing to read and nothing is removed.
    /// </summary>
    internal partial class SmsOutBoxPersistenceRepository
    {
        /// <summary>
        /// The hub is looked up again on every access, so each call sees whatever hub is registered
        /// at that moment; it is null when no instance answers for ContextGuid.
        /// </summary>
        private PacketParser.Connection.LowLevel.Payamak.ISmsOutBoxSignalRClient Hub =>
            ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid)?.SmsOutBox;

        /// <summary>
        /// Copies the hub message's fields into a business object created under this repository's
        /// ContextGuid; a null message maps to null.
        /// </summary>
        private SmsOutBoxBusiness ToBusiness(BaseSmsOutBox source) => source == null ? null : new SmsOutBoxBusiness(ContextGuid)
        {
            ID = source.ID,
            Number = source.Number,
            Message = source.Message,
            DateM = source.DateM,
            ST = source.ST,
            CustomerId = source.CustomerId,
            Guid = source.Guid,
            Priority = source.Priority,
            SchadulingM = source.SchadulingM,
            SchadulingType = source.SchadulingType,
            DeletedItemsId = source.DeletedItemsId,
            DraftId = source.DraftId,
            SentBoxId = source.SentBoxId,
            AccountId = source.AccountId,
            Delivery = source.Delivery,
            RefrenceAccountId = source.RefrenceAccountId,
            SenderNumber = source.SenderNumber,
            RefrencedId = source.RefrencedId,
        };

        /// <summary>
        /// Every message the hub holds, of any date.
        /// </summary>
        public async Task<IEnumerable<SmsOutBoxBusiness>> GetAllAsync(CancellationToken token, string tranName = null)
        {
            var hub = Hub;
            if (hub == null)
                return new List<SmsOutBoxBusiness>();
            var res = await hub.GetAllAsync(token, DateTime.MinValue, DateTime.MaxValue).ConfigureAwait(false);
            if (res == null || res.HasError)
                throw new InvalidOperationException(res?.ErrorMessage ?? "Sms outbox could not be read");
            // A null value counts as an empty list, and null entries are dropped before mapping.
            return (res.value ?? new List<BaseSmsOutBox>()).Where(q => q != null).Select(ToBusiness).ToList();
        }

        public async Task<IEnumerable<SmsOutBoxBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            var list = await GetAllAsync(token, tranName).ConfigureAwait(false);
            // Filtering happens on the mapped list; with a null status the full list is returned
            // as it is.
            return status == null ? list : list.Where(q => q.Status == status.Value).ToList();
        }

        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null)
        {
            // A status filter needs each message's Status, so the count reads and filters the full
            // list; only the unfiltered count uses the hub's own count call.
            if (status != null)
                return (await GetAllAsync(status, token, tranName).ConfigureAwait(false)).Count();
            var hub = Hub;
            if (hub == null)
                return 0;
            var res = await hub.CountAsync(token).ConfigureAwait(false);
            if (res == null || res.HasError)
                throw new InvalidOperationException(res?.ErrorMessage ?? "Sms outbox could not be counted");
            return res.value;
        }

        /// <summary>
        /// This is a linear search of the full listing: the first message with the Guid is
        /// returned, or null when none matches.
        /// </summary>
        public async Task<SmsOutBoxBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null)
            => (await GetAllAsync(token, tranName).ConfigureAwait(false)).FirstOrDefault(q => q.Guid == guid);

        /// <summary>
        /// The hub listing is the only source, so this is the same read as GetAsync.
        /// </summary>
        public Task<SmsOutBoxBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null)
            => GetAsync(guid, token, tranName);

        /// <summary>
        /// Blocks the calling thread until the hub read completes.
        /// </summary>
        public SmsOutBoxBusiness Get(Guid guid, CancellationToken token, string tranName = null)
            => GetAsync(guid, token, tranName).GetAwaiter().GetResult();

        /// <summary>
        /// Removes the messages whose Guid passes the test, by their hub ID.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveWhereAsync(Func<Guid, bool> remove, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var hub = Hub;
            // An empty result with no error, so a caller sees success when no hub is registered.
            if (hub == null)
                return ret;
            // Messages are chosen by Guid but deleted by hub ID. For example, with Guids A, B, C
            // holding IDs 1, 2, 3 and a test true only for B, the list sent is [2].
            var ids = (await GetAllAsync(token, tranName).ConfigureAwait(false)).Where(q => remove(q.Guid)).Select(q => q.ID).ToList();
            // When nothing matches, the hub is not called; otherwise the hub's reply, errors
            // included, is merged into the result.
            if (ids.Count > 0)
                ret.AddReturnedValue(await hub.DeleteListAsync(ids, token).ConfigureAwait(false));
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null)
            => RemoveWhereAsync(g => g == guid, token, tranName);

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            // A null items list is treated as empty, so nothing is removed; duplicate Guids
            // collapse in the set.
            var set = new HashSet<Guid>(items ?? Enumerable.Empty<Guid>());
            return RemoveWhereAsync(g => set.Contains(g), token, tranName);
        }

        /// <summary>
        /// Keeps only the messages whose Guid is in items: every other one is removed.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            // A null or empty items list removes every message the hub holds, since no Guid is in
            // the empty set.
            var set = new HashSet<Guid>(items ?? Enumerable.Empty<Guid>());
            return RemoveWhereAsync(g => !set.Contains(g), token, tranName);
        }
    }
}
