/*
 * Reads orders and invoice rows from an accounting database context that is fetched per
 * transaction name. Each method asks dbContext for the context matching tranName and opens a
 * JaegerMonitor scope for the call. Methods that run their query dispose the context in finally
 * only when tranName is null or empty, so a named transaction keeps its context open for later
 * calls. GetTranTableAsync returns the Order set unexecuted and never disposes it, so the caller
 * must enumerate it while that context is still alive.
 */
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using JallaLio.Entities;
using JallaLio.Model;
using Newtonsoft.Json;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, PacketParser.Entities.Interfaces.IEditableDelivery
    {

        /// <summary>
        /// Returns the next daily number for orders whose Date equals dateM exactly, so any time
        /// part of dateM must match the stored value. If the highest is 7, the result is 8. If
        /// there are no orders, or the highest is 0, a positive FishNoStartIndex setting is
        /// returned as is (100 gives 100, not 101); otherwise the result is 1.
        /// </summary>
        public async Task<short> GetNextDailyFactorNoAsync(DateTime dateM, string tranName, CancellationToken token)
        {
            Acc_ModelContext acc = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using JaegerMonitor monitor = new(nameof(GetNextDailyFactorNoAsync));

            try
            {
                // Sorting by DailyFactorNo descending and taking one row yields the order holding
                // the current maximum, or null when the date has no orders.
                var maxOrder = await acc.Order
                    .Where(q => q.Date == dateM)
                    .OrderByDescending(x => x.DailyFactorNo)
                    .Take(1)
                    .SingleOrDefaultAsync(token)
                    .ConfigureAwait(false);

                if (maxOrder == null || maxOrder.DailyFactorNo == 0)
                {
                    AccGlobalSettings setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid, token, "").ConfigureAwait(false);

                    if (setting?.Factors?.FishNoStartIndex > 0)
                    {
                        return (short)setting.Factors.FishNoStartIndex;
                    }

                    if (maxOrder != null)
                    {
                        maxOrder.DailyFactorNo = 0;
                    }
                }

                // The int is narrowed to short in an unchecked context, so a value above 32767
                // wraps to a negative number.
                int dailyFactorNo = (maxOrder?.DailyFactorNo ?? 0) + 1;
                return (short)dailyFactorNo;
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (System.Exception ex)
            {
                // These two provider messages are turned into OperationCanceledException so
                // callers treat them as cancellation; every other error is logged and then
                // rethrown with its original stack.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) == true) await acc.DisposeAsync(nameof(GetNextDailyFactorNoAsync)).ConfigureAwait(false);
            }
        }

        public async Task<IQueryable<Order>> GetTranTableAsync(string tranName, CancellationToken token)
        {
            Model.Acc_ModelContext acc = (Model.Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using JaegerMonitor monitor = new(nameof(GetTranTableAsync));

            return acc.Order;
        }

        public async Task<IEnumerable<OrderTtmsReport>> GetInvoiceBy_OrderListAsync(List<Guid> orderGuidList, string tranName, CancellationToken token)
        {
            Acc_ModelContext acc = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using JaegerMonitor monitor = new(nameof(GetInvoiceBy_OrderListAsync));
            try
            {
                // The orderGuidList.Contains filter becomes a SQL IN list, so an empty list
                // returns no rows. InvoiceRemain divides the order's Consumed by 1000 before
                // subtracting it: ConsumedWeight 5 with Consumed 2000 gives 3. ToListAsync runs
                // the query before finally can dispose the context.
                IEnumerable<OrderTtmsReport> results = await acc.InvoiceRow
                    .Where(x => orderGuidList.Contains(x.Order.ContextGuid))
                    .Select(x => new OrderTtmsReport()
                    {
                        OrderNo = x.Invoice.Order.FactorNo.ToString(),
                        OrderGuidValue = x.Invoice.Order.ContextGuid.ToString(),
                        CustomerName = x.Invoice.Order.CustomerName,
                        TotalFactorSum = x.Invoice.Order.TotalFactorSum,
                        ProductName = x.Product.ProductName,
                        Consumed = x.ConsumedWeight,
                        InvoiceRemain = x.ConsumedWeight - (x.Invoice.Order.Consumed / 1000),
                        InvoiceDocSum = x.InvoiceDocSum,
                        DetailGuid = x.ContextGuid
                    })
                    .ToListAsync(token)
                    .ConfigureAwait(false);


                return results;

            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) == true) await acc.DisposeAsync(nameof(GetInvoiceBy_OrderListAsync)).ConfigureAwait(false);
            }
        }

    }
}
