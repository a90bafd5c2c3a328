using EntityCache.Business.Accounting;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Vam = EntityCache.Entities.Accounting.Vam;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// Members of the newer IVamRepository contract, over the same Vam table.
    /// </summary>
    public partial class VamPersistenceRepository
    {
        /// <summary>
        /// The highest stored Id2 plus one (1 for an empty table).
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return ((await AsyncConnection.Table<Vam>().OrderByDescending(x => x.Id2).Take(1).FirstOrDefaultAsync())?.Id2 ?? 0) + 1;
        }

        /// <summary>
        /// Loans of the status (null: all) whose description holds every word of search, newest first.
        /// </summary>
        public async Task<List<VamBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var query = AsyncConnection.Table<Vam>();
            if (status.HasValue)
            {
                var st = status.Value;
                query = query.Where(x => x.Status == st);
            }
            IEnumerable<Vam> rows = await query.ToListAsync();
            var words = Text.SplitString(search?.FixString() ?? "", " ")?.Where(q => !string.IsNullOrWhiteSpace(q)).ToList();
            if (words?.Count > 0)
                rows = rows.Where(q => words.All(w => (q.Description ?? "").Contains(w)));
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderByDescending(q => q.Id2), null, tranName, token);
        }
    }
}
