using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// The members of the newer ITafsilRepository contract, over the same Tafsil table.
    /// </summary>
    partial class TafsilPersistanceRepository
    {
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> list, CancellationToken token, string tranName)
            => SaveRangeAsync(list, updateAccount: true, tryCount: 10, tranName: tranName);

        /// <summary>
        /// NextBiggest gives the highest code of the group plus one (NextCodeInGroupAsync);
        /// FillGaps gives the first free code from the group's CodeMin on.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(Guid tfGuid, EnSuggestionType suggestionMode, CancellationToken token, string tanName)
        {
            if (suggestionMode != EnSuggestionType.FillGaps)
                return await NextCodeInGroupAsync(tfGuid, tanName);
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var res = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                var group = await AsyncConnection.Table<TafsilGroup>().FirstOrDefaultAsync(x => x.Guid == tfGuid);
                var codes = new HashSet<long>((await AsyncConnection.Table<Tafsil>().Where(x => x.TafsilGroupGuid == tfGuid).ToListAsync()).Select(q => q.Code));
                var code = group?.CodeMin ?? 0;
                while (codes.Contains(code))
                    code++;
                res.value = code;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// The next free code of the group as text, or "" when it cannot be found.
        /// </summary>
        public async Task<string> NextTafsilSayerAsync(Guid ParentGuid, CancellationToken token, string tranName)
        {
            var next = await NextCodeInGroupAsync(ParentGuid, tranName);
            return next.HasError ? "" : next.value.ToString();
        }

        /// <summary>
        /// The given Guids that stand in the table.
        /// </summary>
        public async Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            if (lst == null || lst.Count == 0)
                return new List<Guid>();
            var ret = new List<Guid>();
            // In slices, to keep under SQLite's limit of bound variables.
            foreach (var part in lst.Distinct().Select((g, i) => new { g, i }).GroupBy(q => q.i / 500, q => q.g))
            {
                token.ThrowIfCancellationRequested();
                var slice = part.ToList();
                var rows = await AsyncConnection.Table<Tafsil>().Where(x => slice.Contains(x.Guid)).ToListAsync();
                ret.AddRange(rows.Select(q => q.Guid));
            }
            return ret;
        }

        /// <summary>
        /// Accounts matching the filter: type, status and name words as GetAllAsync(search...),
        /// then code text and range, tafsil groups and the groups related to the given ledgers.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllAsync(EnSystem system, TafsilFilter filter, CancellationToken token, string tranName)
        {
            filter ??= new TafsilFilter();
            var list = await GetAllAsync(filter.NameSearchString, token, filter.HesabType, null, filter.Status, tranName);
            if (list == null)
                return null;
            IEnumerable<TafsilBusiness> ret = list;
            if (!string.IsNullOrWhiteSpace(filter.CodeSearchString))
                ret = ret.Where(q => q.Code.ToString().Contains(filter.CodeSearchString.Trim()));
            if (filter.StartCode.HasValue)
                ret = ret.Where(q => q.Code >= filter.StartCode.Value);
            if (filter.EndCode.HasValue)
                ret = ret.Where(q => q.Code <= filter.EndCode.Value);
            var groups = new HashSet<Guid>(filter.TafsilGroupGuids ?? Enumerable.Empty<Guid>());
            if (filter.TafsilGroupGuid.HasValue)
                groups.Add(filter.TafsilGroupGuid.Value);
            var moeins = new HashSet<Guid>(filter.MoeinGuidList ?? new List<Guid>());
            if (filter.RelatedMoeinGuid.HasValue)
                moeins.Add(filter.RelatedMoeinGuid.Value);
            if (moeins.Count > 0)
            {
                var relations = await AsyncConnection.Table<MoeinTafsilGroupRelations>().ToListAsync();
                var related = relations.Where(q => moeins.Contains(q.MoeinGuid)).Select(q => q.TafsilGroupGuid).ToList();
                if (groups.Count > 0)
                    groups.IntersectWith(related);
                else
                    groups.UnionWith(related);
                if (groups.Count == 0)
                    return new List<TafsilBusiness>();
            }
            if (groups.Count > 0)
                ret = ret.Where(q => groups.Contains(q.TafsilGroupGuid));
            return ret.ToList();
        }
    }
}
