/*
 * Picks the next free Id2 number for Pardakht records, either the first unused value inside the
 * numbering range of a given SanadStatusReport or, failing that, the highest existing Id2 plus
 * one. The database context comes from a transaction name and is disposed here only when no name
 * was given, so a named transaction keeps its context open for the caller.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class PardakhtPersistenceRepositoryBase : IPardakhtRepository, IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>, IEditableDelivery, IDisposable
    {
        /// <summary>
        /// Passes no status, so this overload always takes the highest-plus-one path.
        /// </summary>
        public Task<int> NextId2Async(CancellationToken token, string tranName) => NextId2Async(tranName, null, token);
        public virtual async Task<int> NextId2Async(string tranName = null, int? statusId = null, CancellationToken token = default)
        {
            Acc_ModelContext context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                using (var watcher = new JaegerMonitor())
                {

                    SanadStatusReport status = null;
                    // A null statusId compares false here, so the range lookup is skipped.
                    if (statusId > 0)
                    {
                        status = await context.SanadStatusReport.FindAsync((int)statusId).ConfigureAwait(false);

                        if (status?.Id2From > 0)
                        {
                            // Loads every Id2 into memory, and each check below scans that list.
                            var usedId2s = await context.Pardakht.Select(q => q.Id2).ToListAsync(token).ConfigureAwait(false);
                            // Id2From is inclusive and Id2To exclusive: with From 100, To 103 and
                            // used {100, 101}, the result is 102.
                            for (long i = (long)status.Id2From; i < status.Id2To; i++)
                            {
                                if (!usedId2s.Contains((int)i))
                                {
                                    return (int)i;
                                }
                            }
                            // When every number in the range is taken, numbering falls through to
                            // the highest Id2 plus one below.
                        }
                    }

                    // With a highest Id2 of 41 this returns 42; an empty table gives 1.
                    var result = await context.Pardakht.OrderByDescending(x => x.Id2).Take(1).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    if (result == null)
                        return 1;
                    return result.Id2 + 1;
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception error)
            {
                // These two messages are rethrown as a cancellation, without logging, so callers
                // see them like a cancelled token.
                if (error.Message.Contains("Operation cancelled by user.") || error.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(error);

                throw;
            }
            finally
            {
                // An empty or null tranName means the context was created just for this call.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        public virtual async Task<IEnumerable<PardakhtReportBusiness>> GetFiltersAsync()
        {
            return null;
        }
    }
}
