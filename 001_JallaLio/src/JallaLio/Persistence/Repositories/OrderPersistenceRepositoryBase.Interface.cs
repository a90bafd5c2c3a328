using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The members of IOrderRepository / IEntityRepository that EntityCache's order cache calls in forms
    /// the other pieces do not hold: the status-aware Id2 lookups, removal by business record and by
    /// tryCount, renumbering by date, the count, and the cache hooks (this repository keeps no cache).
    /// </summary>
    internal abstract partial class OrderPersistenceRepositoryBase
    {
        public Task<int> NextId2Async(Document factorType, bool? status, CancellationToken token, string tranName) =>
            NextId2Async(factorType, status, tranName, null, token);

        /// <summary>Each source that occurs at least once among the orders, as the receipts' and payments' repositories give theirs.</summary>
        public async Task<System.Collections.Generic.List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return await context.Order.Select(q => q.Source).Distinct().ToListAsync(token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>The order of this type and number, of the given status when one is given; Guid.Empty when none.</summary>
        public async Task<Guid> GetById2Async(bool? status, CancellationToken token, string tranName, int id2, Document factorType)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var jm = new JaegerMonitor();
            try
            {
                return await context.Order.Where(x => x.FactorType == factorType && x.Id2 == id2 && (status == null || x.Status == status))
                    .Select(x => x.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>The report row of the order of this type, number and status; null when none.</summary>
        public async Task<OrderReportBusiness> GetReportById2Async(int id2, Document type, bool status, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var jm = new JaegerMonitor();
            try
            {
                var order = await context.Order.Include(q => q.TaxOrderLog)
                    .FirstOrDefaultAsync(x => x.FactorType == type && x.Id2 == id2 && x.Status == status, token).ConfigureAwait(false);
                return order == null ? null : await MapFromDatabaseToReport.MapAsync(ContextGuid, order, null, tranName, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(OrderBusiness item, CancellationToken token, string tranName) =>
            RemoveAsync(item.Guid, item.FactorType, token, tranName);

        /// <summary>Removes the order under its own stored type (tryCount is not used here).</summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var factorType = await context.Order.Where(q => q.Guid == item).Select(q => q.FactorType).FirstOrDefaultAsync(token).ConfigureAwait(false);
            return await RemoveAsync(item, factorType, token, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// Renumbers the orders of this type by date (then by their old number), from the lowest number
        /// they held, so Id2 follows the invoice dates. Runs inside the caller's transaction when one is named.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> OrderSortAsync(Document orderType, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 600000).ConfigureAwait(false);
            using var jm = new JaegerMonitor();
            try
            {
                var orders = await context.Order.Where(q => q.FactorType == orderType)
                    .OrderBy(q => q.Date).ThenBy(q => q.Id2).ToListAsync(token).ConfigureAwait(false);
                var next = orders.Count == 0 ? 1 : orders.Min(q => q.Id2);
                foreach (var order in orders)
                {
                    if (order.Id2 != next)
                        order.Id2 = next;
                    next++;
                }
                await context.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return ret;
        }

        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return await context.Order.CountAsync(q => status == null || q.Status == status, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task Add2CacheAsync(OrderBusiness item, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedAsync(CancellationToken token, string tranName) => Task.CompletedTask;
    }
}
