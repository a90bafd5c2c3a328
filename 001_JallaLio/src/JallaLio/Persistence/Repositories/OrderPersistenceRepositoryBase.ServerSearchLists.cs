/*
 * Fetches order lists in two shapes: report rows filtered by an OrderFilter, and business objects
 * filtered by an optional status and a search text. Both methods get a context tied to the
 * transaction name, run a GetAllQueryAsync overload, and map the rows with a static MapListAsync.
 * The report method also filters by tax result in memory and marks rows whose template is
 * configured for the current cashier. Both turn two specific error messages into cancellation, log
 * and rethrow other errors, and dispose the context only when no transaction name was supplied.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketHelperStandard;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Transaction;
using PacketParser.Filters;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
    {
        /// <summary>
        /// Returns report rows for the filter; TemplateStatus is set to true only on rows whose
        /// TemplateGuid appears in the cashier's list for filter.FactorType.
        /// </summary>
        public async Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, string tranName, System.Threading.CancellationToken token)
        {

            // With a null or empty tranName this method owns the context and disposes it in
            // finally; otherwise the context belongs to the caller's transaction and stays open.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The using declaration keeps the monitor alive until the method exits, so it covers
            // the query, mapping and flagging.
            using var jaegerMonitor = new JaegerMonitor(nameof(GetAllAsync));

            CashierBusiness cashier;
            try
            {
                var result = await GetAllQueryAsync(dbContext, filter, token).ConfigureAwait(false);

                // A null query result is passed to the mapper as null rather than as an empty
                // list.
                var res = await MapFromDatabaseToReport.MapListAsync(ContextGuid, result?.ToList(), null, tranName, token).ConfigureAwait(false);

                // The tax-result filter runs on the mapped rows in memory, not in the database
                // query; a null filter value keeps every row.
                if (filter.TaxResult != null)
                {
                    res = res?.Where(a => a.TaxResult == filter.TaxResult)?.ToList();
                }

                // If there is no current cashier, no TemplateStatus flags are set and the rows are
                // returned as mapped.
                cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                if (cashier != null)
                {
                    // Each case checks a different settings list. Example: FactorType OrderBuy,
                    // OrderBuyTemplateGuidList {A}, rows with templates A, B, A: the first and
                    // third rows get TemplateStatus true. Factor types without a case change no
                    // flags.
                    switch (filter.FactorType)
                    {
                        case Document.OrderSell:
                            if (cashier.Settings?.OrderSellTemplateGuidList?.Any() == true)
                            {
                                // Rows whose template is not in the list keep whatever
                                // TemplateStatus the mapper gave them.
                                var settingOrderTemplte = res?.Where(a => cashier.Settings.OrderSellTemplateGuidList.Contains(a.TemplateGuid));
                                if (settingOrderTemplte?.Any() == true)
                                    foreach (var item in settingOrderTemplte)
                                    {
                                        item.TemplateStatus = true;
                                    }
                            }
                            break;

                        case Document.OrderBuy:
                            if (cashier.Settings?.OrderBuyTemplateGuidList?.Any() == true)
                            {
                                var settingOrderTemplte = res?.Where(a => cashier.Settings.OrderBuyTemplateGuidList.Contains(a.TemplateGuid));
                                if (settingOrderTemplte?.Any() == true)
                                    foreach (var item in settingOrderTemplte)
                                    {
                                        item.TemplateStatus = true;
                                    }
                            }
                            break;

                        case Document.OrderBackBuy:
                            if (cashier.Settings?.OrderBackBuyTemplateGuidList?.Any() == true)
                            {
                                var settingOrderTemplte = res?.Where(a => cashier.Settings.OrderBackBuyTemplateGuidList.Contains(a.TemplateGuid));
                                if (settingOrderTemplte?.Any() == true)
                                    foreach (var item in settingOrderTemplte)
                                    {
                                        item.TemplateStatus = true;
                                    }
                            }
                            break;

                        case Document.OrderBackSell:
                            if (cashier.Settings?.OrderBackSellTemplateGuidList?.Any() == true)
                            {
                                var settingOrderTemplte = res?.Where(a => cashier.Settings.OrderBackSellTemplateGuidList.Contains(a.TemplateGuid));
                                if (settingOrderTemplte?.Any() == true)
                                    foreach (var item in settingOrderTemplte)
                                    {
                                        item.TemplateStatus = true;
                                    }
                            }
                            break;

                        case Document.FactorPishSell:
                            if (cashier.Settings?.PishFatorTemplateGuidList?.Any() == true)
                            {
                                var settingOrderTemplte = res?.Where(a => cashier.Settings.PishFatorTemplateGuidList.Contains(a.TemplateGuid));
                                if (settingOrderTemplte?.Any() == true)
                                    foreach (var item in settingOrderTemplte)
                                    {
                                        item.TemplateStatus = true;
                                    }
                            }
                            break;
                    }
                }
                return res;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Exception exc)
            {
                // These two messages are rethrown as a plain OperationCanceledException without
                // logging, so callers see them the same way as a normal cancellation.
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {

                    // All other errors are logged and then rethrown with throw, which keeps the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(exc, "");
                    throw;
                }

            }
            finally
            {
                // This runs on success and on every rethrow, so an owned context is released
                // whatever the outcome.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns business objects for the given status filter. The search text is applied through
        /// ServerSearch before the rows are loaded.
        /// </summary>
        public async Task<IEnumerable<OrderBusiness>> GetAllAsync(bool? status, string tranName, string search, System.Threading.CancellationToken token)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var jaegerMonitor = new JaegerMonitor(nameof(GetAllAsync));
            IItemAsyncMapper<Order, OrderBusiness> Mapper = new MapFromDatabaseToBusiness(ContextGuid, tranName);

            try
            {
                var ress = await GetAllQueryAsync(dbContext, status, token);

                // ServerSearch narrows the query before ToListAsync runs it, so the search becomes
                // part of the database query rather than filtering loaded rows.
                var result = await (ServerSearch(ress, search, token)?.ToListAsync()).ConfigureAwait(false);


                // Uses the same static mapping call as the report path, with the null argument in
                // the same position.
                var res = await MapFromDatabaseToBusiness.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                return res;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {

                    WebErrorLog.Instance.StartLog(exc, "");
                    throw;
                }

            }
            finally
            {
                // Same ownership rule as the report method: only a context opened without a
                // transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
