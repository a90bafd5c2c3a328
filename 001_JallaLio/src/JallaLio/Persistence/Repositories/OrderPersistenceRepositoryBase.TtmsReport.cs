/*
 * Produces one tax summary row per order, splitting each order's line-item totals into products
 * and services and into taxed and untaxed amounts. The query runs on a database context fetched by
 * transaction name and is projected in the database, then read asynchronously. Cancellation or a
 * closed connection surfaces as OperationCanceledException, and other failures are logged and
 * rethrown.
 */
using JallaLio.Entities.Details;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Handles operations related to managing orders.
    /// This class is intended to contain all general implementations for manipulating the state of orders.
    /// </summary>
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEditableDelivery
    {
        #region REPORTS
        public async Task<IEnumerable<OrderTtmsReport>> GetOrderTtmsReportAsync(List<Guid> orderGuidList, CancellationToken token, string tranName = null)
        {
            using var jrMon = new JaegerMonitor();

            // When tranName is given, the context belongs to that transaction, so the finally
            // block leaves it open; otherwise this method owns the context and disposes it.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                IQueryable<Order> query = dbContext.Order;

                // A null or empty list applies no filter, so every order is reported.
                if (orderGuidList != null && orderGuidList.Any())
                    query = query.Where(p => orderGuidList.Contains(p.Guid));

                // No matching order yields null rather than an empty list, and Any sends a
                // separate query before the projection runs.
                if (query == null || !query.Any())
                    return null;

                // A line item counts only when its type is Product or Service. For a product row
                // with RowSum 100 and Tax 9 plus one with RowSum 50 and Tax 0, ProductSumWithTax
                // is 100, ProductSumWithoutTax is 50 and ProductTax is 9 plus both rows' Avarez.
                return await query
                   .Select(p => new OrderTtmsReport
                   {
                       FactorType = p.FactorType,
                       Guid = p.Guid,
                       ProductSumWithTax = p
                       .OrderDetailItem
                       .Where(q => q.Tax != 0 && q.ProductItem.Type == EnProductType.Product)
                       .Select(q => q.RowSum).Sum(),

                       ProductSumWithoutTax = p
                       .OrderDetailItem
                      .Where(q => q.Tax == 0 && q.ProductItem.Type == EnProductType.Product)
                      .Select(q => q.RowSum).Sum(),

                       ServiceSumWithTax = p
                       .OrderDetailItem
                       .Where(q => q.Tax != 0 && q.ProductItem.Type == EnProductType.Service)
                       .Select(q => q.RowSum).Sum(),

                       ServiceSumWithoutTax = p
                       .OrderDetailItem
                      .Where(q => q.Tax == 0 && q.ProductItem.Type == EnProductType.Service)
                      .Select(q => q.RowSum).Sum(),

                       ProductTax = p
                       .OrderDetailItem
                       .Where(q => q.ProductItem.Type == EnProductType.Product)
                       .Select(q => q.Tax + q.Avarez).Sum(),

                       ServiceTax = p
                       .OrderDetailItem
                       .Where(q => q.ProductItem.Type == EnProductType.Service)
                       .Select(q => q.Tax + q.Avarez).Sum(),

                   })
                .ToListAsync(token)
                .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two messages are treated as cancellation, so callers see the same
                // exception type as for a cancelled token, and nothing is logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
        #endregion

    }
}
