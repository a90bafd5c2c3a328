using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
using EntityCache.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer ICustomerCompactRepository contract that narrow customers to those
    /// whose tafsil group is linked to one of the given ledgers (moein); a null or empty ledger
    /// list leaves that filter off.
    /// </summary>
    internal partial class CustomerCompactPersistenceRepository
    {
        private async Task<IEnumerable<CusCompactBusiness>> UnderMoeinsAsync(IEnumerable<CusCompactBusiness> list, List<Guid> lstMoeinGuids)
        {
            if (list == null || !(lstMoeinGuids?.Count > 0))
                return list;
            var relations = await AsyncConnection.Table<MoeinTafsilGroupRelations>().ToListAsync();
            var groups = new HashSet<Guid>(relations.Where(q => lstMoeinGuids.Contains(q.MoeinGuid)).Select(q => q.TafsilGroupGuid));
            var guids = list.Select(q => q.Guid).ToList();
            var inGroups = new HashSet<Guid>();
            foreach (var part in guids.Select((g, i) => new { g, i }).GroupBy(q => q.i / 500, q => q.g))
            {
                var slice = part.ToList();
                var rows = await AsyncConnection.Table<Customer>().Where(x => slice.Contains(x.Guid)).ToListAsync();
                inGroups.UnionWith(rows.Where(q => groups.Contains(q.TafsilGroupGuid)).Select(q => q.Guid));
            }
            return list.Where(q => inGroups.Contains(q.Guid)).ToList();
        }

        public async Task<CusCompactBusiness> GetAsync(long code, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
            => (await UnderMoeinsAsync(await GetAllAsync(null, null, code, null, null, tranName), lstMoeinGuids))?.FirstOrDefault();

        public async Task<List<CusCompactBusiness>> GetAllAsync(List<Guid> lstMoeinGuids, bool? status, CancellationToken token, string tranName)
            => (await UnderMoeinsAsync(await GetAllAsync(status, tranName), lstMoeinGuids))?.ToList();

        public async Task<CusCompactBusiness> GetAsync(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
        {
            var item = await GetAsync(guid, tranName);
            return item == null ? null : (await UnderMoeinsAsync(new[] { item }, lstMoeinGuids))?.FirstOrDefault();
        }

        public CusCompactBusiness Get(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
            => GetAsync(guid, lstMoeinGuids, token, tranName).GetAwaiter().GetResult();

        /// <summary>
        /// Compact customers by the list filter: status, group, debtor/creditor balance, a search text
        /// over code, name and family, the ledgers (moein) and a row limit; each unset part is skipped.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(CustomerCompactFilter filter, CancellationToken token, string tranName)
        {
            filter = filter ?? new CustomerCompactFilter();
            var list = await GetAllAsync(filter.Status, tranName);
            if (list == null)
                return null;
            if (filter.GroupGuid.HasValue)
                list = list.Where(q => q.GroupGuid == filter.GroupGuid.Value);
            if (filter.Debit && !filter.Credit)
                list = list.Where(q => q.Account < 0);
            else if (filter.Credit && !filter.Debit)
                list = list.Where(q => q.Account > 0);
            if (!string.IsNullOrWhiteSpace(filter.SearchString))
            {
                var text = filter.SearchString.Trim();
                list = list.Where(q => q.Code.ToString() == text || (q.Name ?? "").Contains(text) || (q.Family ?? "").Contains(text));
            }
            list = await UnderMoeinsAsync(list, filter.MoeinGuidList);
            if (filter.TakeCount.HasValue)
                list = list.Take(filter.TakeCount.Value);
            return list.ToList();
        }

        /// <summary>
        /// Adds the change to the stored instalment sum of the customer's account (Tafsil) in one statement.
        /// </summary>
        public Task UpdateSumAghsatAsync(Guid guid, decimal account, CancellationToken token, string tranName)
            => AsyncConnection.ExecuteAsync("Update Tafsil set SumAghsat=SumAghsat+? where Guid = ?", account, guid);

        /// <summary>
        /// Every customer not marked deleted, for the snapshot sent to the server.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token, string tranName)
            => (await GetAllAsync(null, tranName))?.Where(q => q.ServerStatus != PacketParser.Entities.ServerStatusForClient.Deleted).ToList();
    }
}
