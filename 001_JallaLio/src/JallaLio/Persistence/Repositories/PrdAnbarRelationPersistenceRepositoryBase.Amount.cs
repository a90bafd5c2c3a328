using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories
{
    abstract partial class PrdAnbarRelationPersistenceRepositoryBase
    {
        /// <summary>مجموع موجودی های منفی: the sum of the stock amounts below zero, over every product and depot.</summary>
        public async Task<decimal> GetNegativeAmountAsync(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return await context.PrdAnbarRelation.Where(x => x.Amount < 0).SumAsync(x => x.Amount, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>مجموع موجودی های مثبت: the sum of the stock amounts above zero, over every product and depot.</summary>
        public async Task<decimal> GetPositiveAmountAsync(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return await context.PrdAnbarRelation.Where(x => x.Amount > 0).SumAsync(x => x.Amount, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
