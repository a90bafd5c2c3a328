using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// The members of the newer ITafsilGroupRepository contract, over the same TafsilGroup table.
    /// </summary>
    internal partial class TafsilGroupPersistanceRepository
    {
        /// <summary>
        /// The code after the highest CodeMax of the groups (1 when there is none), so a new
        /// group's range starts above every existing one.
        /// </summary>
        public async Task<long> NextMinCodeAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().Name);
            var groups = await AsyncConnection.Table<TafsilGroup>().ToListAsync();
            return (groups.Count == 0 ? 0 : groups.Max(q => q.CodeMax)) + 1;
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebTafsilGroup> items, CancellationToken token, string tranName)
        {
            var list = await ((IItemAsyncMapper<WebTafsilGroup, TafsilGroupBusiness>)TafsilGroupMapper.Instance).MapListAsync(ContextGuid, items, null, tranName, token);
            return await SaveRangeAsync(list, 10, tranName);
        }
    }
}
