/*
 * Reads stock held in PrdAnbarRelation rows to report how much of a product can be produced and
 * how much is on hand. Both methods get a context from dbContext under the given transaction name
 * and dispose it only when no name is passed, which leaves a named transaction's context open for
 * its owner. Cancellation is rethrown as is. Errors whose message reports a user cancel or a
 * closed connection become OperationCanceledException. Any other error is logged through
 * WebErrorLog and then rethrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ProductPersistenceRepositoryBase : PersistenceDetailRepository<ProductBusiness, Product>, IProductRepository, IEditableDelivery
    {
        /// <summary>
        /// Returns the smallest ratio of stock to required quantity across the materials of the
        /// product's production formula. It returns null when the product is missing, has no
        /// formula, or the formula has no material rows.
        /// </summary>
        public async Task<decimal?> GetProductionCapacityAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            // The context is obtained outside the try, so if this call throws, the finally block
            // and its dispose never run.
            var dbUtil = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                try
                {
                    decimal? amount = null;
                    var prd = await dbUtil.Products.FindAsync(guid);
                    // A missing product and a null or empty formula Guid all count as "no formula"
                    // here.
                    if ((prd?.TolidFormulaGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var mavadLst = await dbUtil.TolidFormulaMavads.Where(q => q.MasterGuid == prd.TolidFormulaGuid.Value).ToListAsync(token);
                        if (mavadLst != null && mavadLst.Any())
                        {
                            decimal? amounTemp = null;
                            foreach (var mavad in mavadLst)
                            {
                                if (mavad == null)
                                    continue;

                                var product = await dbUtil.PrdAnbarRelation.Where(q => q.PrdGuid == mavad.ProductGuid).SumAsync(q => q.Amount, token).ConfigureAwait(false);
                                // Stock is summed over every depot row of the material, then
                                // divided by the quantity the formula needs and rounded to 3
                                // places. For example, 10 in stock with 2 needed gives 5, and 7 in
                                // stock with 3 needed gives 2.333.
                                var amountQuantity = Math.Round(product / mavad.Quantity, 3);
                                // Comparing with a null amounTemp yields false, so the null check
                                // is what stores the first material's ratio. The running minimum
                                // then keeps the scarcest material, 2.333 in the example above.
                                if (amountQuantity < amounTemp || amounTemp == null)
                                    amounTemp = amountQuantity;
                            }

                            amount = amounTemp;
                        }
                    }

                    return amount;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Failures are matched on their message text, so these two exact strings
                    // decide whether a failure is reported as cancellation rather than logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbUtil.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Fetches the product through the three-argument GetAsync, then replaces its Amount with
        /// stock taken from PrdAnbarRelation.
        /// </summary>
        public async Task<ProductBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = "",
            Guid? depotGuid = null)
        {
            using var monitor = new JaegerMonitor();
            Acc_ModelContext dbUtil = null;
            try
            {
                try
                {
                    dbUtil = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                    var ret = await GetAsync(guid, token, tranName).ConfigureAwait(false);

                    if (ret != null)
                    {
                        // With a non-empty depot, only that depot's row is used, looked up by
                        // product and depot key. Without one, Amount becomes the total across all
                        // depots.
                        if ((depotGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            var relationAmount = await dbUtil.PrdAnbarRelation.FindAsync(guid, depotGuid.Value).ConfigureAwait(false);
                            // When the depot has no row, ret keeps whatever Amount the inner fetch
                            // returned.
                            if (relationAmount != null)
                                ret.Amount = relationAmount.Amount;

                            if (ret.ProductAttributes?.Any() == true)
                            {
                                foreach (var attr in ret.ProductAttributes)
                                {
                                    // Each attribute's Guid is used as the product key, so every
                                    // attribute gets its own depot stock.
                                    var relationAttrAmount = await dbUtil.PrdAnbarRelation.FindAsync(attr.Guid, depotGuid.Value).ConfigureAwait(false);
                                    if (relationAttrAmount != null)
                                        attr.Amount = relationAttrAmount.Amount;
                                }
                            }
                        }
                        else
                            ret.Amount = dbUtil.PrdAnbarRelation.Where(q => q.PrdGuid == guid).Sum(q => q.Amount);
                    }

                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                // dbUtil stays null if getting the context threw.
                if (string.IsNullOrEmpty(tranName) && dbUtil != null)
                    await dbUtil.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
