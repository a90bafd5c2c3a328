using EntityCache.Entities.Anbar;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer IPrdAnbarRelationRepository contract, over the same table.
    /// </summary>
    internal partial class PrdAnbarRelationPersistenceRepository
    {
        /// <summary>
        /// مجموع موجودی‌های منفی: the sum of the stock amounts below zero, over every product and depot.
        /// </summary>
        public async Task<decimal> GetNegativeAmountAsync(CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PrdAnbarRelation>().Where(x => x.Amount < 0).ToListAsync();
            return rows.Sum(q => q.Amount);
        }

        /// <summary>
        /// مجموع موجودی‌های مثبت: the sum of the stock amounts above zero, over every product and depot.
        /// </summary>
        public async Task<decimal> GetPositiveAmountAsync(CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PrdAnbarRelation>().Where(x => x.Amount > 0).ToListAsync();
            return rows.Sum(q => q.Amount);
        }
    }
}
