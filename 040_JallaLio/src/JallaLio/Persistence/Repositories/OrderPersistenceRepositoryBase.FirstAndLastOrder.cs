/*
 * Finds the earliest order of a given document type dated on or after a start date, or the latest
 * one dated on or before an end date, optionally limited to one cashier. Each method first reads
 * only the matching order's Guid, then loads the full business object through GetAsync. A failing
 * step is logged with its resumeAt marker and the exception is rethrown. The context is disposed
 * only when no transaction name was given.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities;
using EntityCache.Core;
using Serilog;
using Log = Serilog.Log;


namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
    {



        /// <summary>
        /// Returns null when no order matches. When several orders share the earliest Date, the
        /// query does not say which one is chosen.
        /// </summary>
        public async Task<OrderBusiness?> GetFirstOrderAsync(PacketParser.Entities.Document factorType, DateTime fromDate, Guid? cashierGuid, CancellationToken token, string? tranName = null)
        {
            using var perform = new JaegerMonitor();
            var dbContext = (Acc_ModelContext)
                  await this.dbContext.GetContextAsync(tranName);
            OrderBusiness? result = null;
            // Set to a new value before each step, so the "#Line_" log entry names the last step
            // reached when an exception is thrown.
            int resumeAt = 0;

            try
            {
                try
                {
                    IQueryable<JallaLio.Entities.Order> query = dbContext.Order;
                    resumeAt = 1;
                    query = query
                            .Where(p =>
                                p.FactorType == (int)factorType &&
                                p.Date >= fromDate);
                    resumeAt = 2;
                    // A null cashierGuid and Guid.Empty both mean "any cashier", so the extra
                    // filter is added only for a real Guid.
                    if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        resumeAt = 3;
                        query = query
                                .Where(p =>
                                       p.UserAccGuid == cashierGuid.Value);
                    }

                    resumeAt = 4;
                    // Sorting ascending by Date and taking the first row gives the earliest order
                    // on or after fromDate. For example, orders dated the 3rd and the 5th with
                    // fromDate the 4th give the one from the 5th.
                    var factor = await query.OrderBy(q => q.Date).FirstOrDefaultAsync(token);

                    resumeAt = 5;
                    // A missing row collapses to Guid.Empty, so one check below covers both "no
                    // order" and "order with an empty Guid".
                    var guid = factor?.Guid ?? Guid.Empty;

                    resumeAt = 6;
                    if (guid == Guid.Empty)
                        result = null;
                    else
                    {
                        resumeAt = 7;
                        result = await this.GetAsync(guid, token, tranName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"#Line_{resumeAt}");
                    throw;
                }

                return result;
            }
            finally
            {
                // With a tranName the context belongs to that transaction and must stay open for
                // later calls. Without one it was obtained for this call alone and is released
                // here, even when an exception was thrown.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        public async Task<OrderBusiness?> GetLastOrderAsync(Document factorType, DateTime toDate, Guid? cashierGuid, CancellationToken token, string? tranName = null)
        {
            var dbContext = (Acc_ModelContext)
                  await this.dbContext.GetContextAsync(tranName);
            using var perform = new JaegerMonitor();
            OrderBusiness? result = null;
            int resumeAt = 0;

            try
            {
                try
                {
                    IQueryable<JallaLio.Entities.Order> query = dbContext.Order;
                    resumeAt = 1;
                    query = query
                            .Where(p =>
                                p.FactorType == (int)factorType &&
                                p.Date <= toDate);
                    resumeAt = 2;
                    if ((cashierGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        resumeAt = 3;
                        query = query
                                .Where(p =>
                                       p.UserAccGuid == cashierGuid.Value);
                    }

                    resumeAt = 4;
                    // The descending sort makes the first row the latest order dated on or before
                    // toDate.
                    var factor = await query.OrderByDescending(q => q.Date).FirstOrDefaultAsync(token);

                    resumeAt = 5;
                    var guid = factor?.Guid ?? Guid.Empty;

                    resumeAt = 6;
                    if (guid == Guid.Empty)
                        result = null;
                    else
                    {
                        resumeAt = 7;
                        // Unlike GetFirstOrderAsync, this call passes factorType on to the
                        // GetAsync overload.
                        result = await this.GetAsync(guid, factorType, token, tranName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex,
                        $"(Document factorType, DateTime toDate, Guid? cashierGuid, string tranName)\r\n#Line_{resumeAt}");
                    throw;
                }

                return result;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }
    }
}
