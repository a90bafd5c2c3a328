using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// The members of the newer IKolRepository contract, over the same Kol table.
    /// </summary>
    internal partial class KolPersistanceRepository
    {
        /// <summary>
        /// GetAllAsync(search, status) narrowed to one account group when groupGuid is given.
        /// </summary>
        public async Task<IEnumerable<KolBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, Guid? groupGuid, string tranName)
        {
            var list = await GetAllAsync(search, token, status, tranName);
            if (list == null || groupGuid == null)
                return list;
            return list.Where(q => q.GroupGuid == groupGuid.Value).ToList();
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebKol> items, CancellationToken token, string tranName)
        {
            var list = await ((IItemAsyncMapper<WebKol, KolBusiness>)KolMapper.Instance).MapListAsync(ContextGuid, items, null, tranName, token);
            return await SaveRangeAsync(list, 10, tranName);
        }
    }
}
