using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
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
    }
}
