using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding.ReportsT;
using EntityCache.Entities.Accounting;
using PacketParser.Filters.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// The members of the newer IHesabGroupRepository contract, over the same HesabGroup table.
    /// </summary>
    internal partial class HesabGroupPersistenceRepository
    {
        /// <summary>
        /// Groups of one type and status; a null filter value leaves that filter out.
        /// </summary>
        public async Task<IEnumerable<HesabGroupBusiness>> GetAllAsync(Guid? hesabTypeGuid, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var query = AsyncConnection.Table<HesabGroup>();
            if (hesabTypeGuid.HasValue)
                query = query.Where(x => x.TypeGuid == hesabTypeGuid.Value);
            if (status.HasValue)
                query = query.Where(x => x.Status == status.Value);
            var rows = await query.ToListAsync();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows, null, tranName, token);
        }

        /// <summary>
        /// The highest code of the type plus one, or 1 for a type with no group yet.
        /// </summary>
        public async Task<int> GetNextCodeHesabGroupAsync(Guid typeGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<HesabGroup>().Where(x => x.TypeGuid == typeGuid).ToListAsync();
            return (rows.Count == 0 ? 0 : rows.Max(q => q.Code)) + 1;
        }

        /// <summary>
        /// Report rows of the groups with the filter's status, narrowed by type, code and a name part.
        /// </summary>
        public async Task<IEnumerable<HesabGroupReportBusiness>> GetAllAsync(HesabGroupFilter filter, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            filter ??= new HesabGroupFilter();
            var status = filter.Status;
            var query = AsyncConnection.Table<HesabGroup>().Where(x => x.Status == status);
            if (filter.TypeGuid.HasValue)
            {
                var typeGuid = filter.TypeGuid.Value;
                query = query.Where(x => x.TypeGuid == typeGuid);
            }
            if (filter.Code != 0)
            {
                var code = filter.Code;
                query = query.Where(x => x.Code == code);
            }
            IEnumerable<HesabGroup> rows = await query.ToListAsync();
            if (!string.IsNullOrWhiteSpace(filter.Name))
                rows = rows.Where(q => q.Name?.Contains(filter.Name.Trim()) == true);
            return rows.OrderBy(q => q.Code).Select(q => new HesabGroupReportBusiness
            {
                Guid = q.Guid,
                Code = q.Code,
                Name = q.Name,
                TypeGuid = q.TypeGuid.ToString(),
                Status = q.Status
            }).ToList();
        }
    }
}
