#nullable disable
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository
    {
#if OTHER_VERSION // another version of the search, built in another piece of OrderPersistenceRepositoryBase
        /// <summary>
        /// Returns null, not an empty list, when no order matches, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string tranName, bool? status, string search, CancellationToken token)
        {
            Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor jaegerLogger = new JaegerMonitor(nameof(GetAllAsyncSearchAsync));
            try
            {
                // A null search gives no words, so only the status filter applies and a null
                // status returns every order.
                List<string>? words = (search == null ? null : PacketParser.Text.FixString(search))?.SplitString();
                token.ThrowIfCancellationRequested();
                IQueryable<Order>? query = context.Order;
                // Each word adds its own Where, so an order must match every word, each in any one
                // of the five fields.
                foreach (string? word in words ?? new List<string>())
                    if (!string.IsNullOrEmpty(word))
                        query = query.Where(p => EF.Functions.Like(p.Description, $"%{word}%")
                                                 || EF.Functions.Like(p.BazaryabFullName, $"%{word}%")
                                                 || EF.Functions.Like(p.CustAddress, $"%{word}%")
                                                 || EF.Functions.Like(p.CustomerFullName, $"%{word}%")
                                                 || EF.Functions.Like(p.CustMobile, $"%{word}%"));
                // A null status leaves both active and inactive orders in the result.
                if (status != null)
                    query = query.Where(p => p.Status == status.Value);
                token.ThrowIfCancellationRequested();
                // Any() runs a separate count query before the fetch, so matching orders cost two
                // round trips.
                if (query?.Any() == true)
                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(token), null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // These two provider messages are treated as a cancellation, so callers see
                // OperationCanceledException and nothing is logged.
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // Only a context opened here, with no transaction name, is disposed; one shared
                // under a transaction stays open for the caller.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }

            return null;
        }
#endif

        /// <summary>
        /// Returns null when cancelled, disposed, given a null or empty group list, or when nothing
        /// matches.
        /// </summary>
        public async Task<List<OrderReportBusiness>?> GetAllMoghayerat50Async(List<Guid>? kolGuidList, CancellationToken token, string tranName)
        {
            Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor jaegerLogger = new JaegerMonitor(nameof(GetAllMoghayerat50Async));
            try
            {
                if (token.IsCancellationRequested || _isDisposed || kolGuidList == null || !kolGuidList.Any())
                    return null;

                // Include loads MoeinItem so the report mapping can read it; the group filter uses
                // its KolGuid.
                IQueryable<Order>? query = context.Order.Include(q => q.MoeinItem).Where(x => x.Status &&
                                                                                          kolGuidList.Contains(x.MoeinItem.KolGuid)
                                                                                              &&
                                                                                          ((int)x.FactorType == (int)EnmFactorType.Foroush ||
                                                                                           (int)x.FactorType == (int)EnmFactorType.MarjooForoosh ||
                                                                                           (int)x.FactorType == (int)EnmFactorType.SamaneDuni ||
                                                                                           (int)x.FactorType == (int)EnmFactorType.KharidSarmaye));

                // The query itself, not a fetched list, is passed to the report mapper, so the SQL
                // runs inside the mapper while the context is still alive.
                if (query?.Any() == true)
                    return await MapFromDatabaseToReport.MapListAsync(ContextGuid, query, null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }

            return null;
        }

#if OTHER_VERSION // another version's report query (GetFilterKolGuidAsync, CreateQuery2 and the context's SysUserID/DastresiTedadRadif exist in no part); nothing built calls it
        /// <summary>
        /// The returned query has not run yet and is bound to the caller's context, so the caller
        /// must keep that context open until it is read.
        /// </summary>
        public async Task<IQueryable<Order>> GetReportsQueryAsync(OrderFilter filter, Acc_ModelContext c, CancellationToken token)
        {
            try
            {
                using JaegerMonitor jaegerLogger = new JaegerMonitor(nameof(GetReportsQueryAsync));
                // The group list comes from the context's user and row-access setting, which
                // limits the report to that user's groups.
                List<Guid>? guidList = (await GetFilterKolGuidAsync(c.SysUserID, c.DastresiTedadRadif, token));
                IQueryable<Order>? query = CreateQuery2(c.Order.AsNoTracking(), filter, guidList, true);

                return query;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
#endif
    }
}
