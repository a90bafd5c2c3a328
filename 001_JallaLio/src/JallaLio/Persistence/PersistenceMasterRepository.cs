/*
 * Saves, removes and loads the rows of entity type U that belong to one master record, identified
 * by a master Guid, and converts them to and from the domain type T through MapToDatabase and
 * MapFromDatabase. Each operation gets a BaseModelContext from the shared ContextHolder by
 * transaction name. Save and remove require a non-empty transaction name and report failures
 * inside a ReturnedSaveFuncInfo instead of throwing. The load logs and rethrows its failures, and
 * disposes the context itself when no transaction name is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Core;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Persistence
{
    public abstract class
        PersistenceMasterRepository<T, U> : PersistenceMasterRepositoryBase<T, U>,
        IPersistenceMasterRepository<T>
        where T : class, IHasContext, IHasJustGuid
        where U : class, IHasMasterGuid, IHasJustGuid, new()
    {
        public PersistenceMasterRepository(ContextHolder dbContext)
            : base(dbContext)
        {
            // Keeps the holder in dbContext, from which each method below fetches its context by
            // transaction name.
            this.dbContext = dbContext;
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid masterGuid,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (var Monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                // A null list passes this check and saves nothing; an item with an empty Guid is
                // rejected before any mapping, and because this throw sits outside the try it
                // reaches the caller instead of the result.
                if (items?.Any(p => p.Guid == Guid.Empty) ?? false)
                    throw new ArgumentException("one or more items in list contains empty value for field Guid");
                try
                {
                    if (items != null && items.Count() > 0)
                    {
                        var des = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token)
                            .ConfigureAwait(false);
                        var dbcontext = (BaseModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                        foreach (var item in des)
                        {
                            // Overwrites whatever MasterGuid the mapping produced, so these rows
                            // are the ones RemoveAsync and GetAllAsync later select by MasterGuid.
                            item.MasterGuid = masterGuid;
                            // Each row is added or updated by its own Guid, and every outcome is
                            // collected in ret.
                            ret.AddReturnedValue(
                                await dbcontext.AddOrUpdateAsync<U>(item, item.Guid).ConfigureAwait(false));
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so the general catch below does not turn it into a result entry.
                    throw;
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    // Failures are returned rather than thrown, so the caller must inspect ret to
                    // learn that the save failed.
                    ret.AddReturnedValue(exc);
                }

                return ret;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (var Monitor = new JaegerMonitor(nameof(RemoveAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (BaseModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var listPersistanceItems =
                        await dbcontext.Set<U>().Where(x => x.MasterGuid == masterGuid).ToListAsync(token)
                            .ConfigureAwait(false);
                    // RemoveRange only marks the rows as deleted in the context's change tracker,
                    // and this method does not call SaveChanges; with no matching rows nothing is
                    // marked.
                    if (listPersistanceItems != null && listPersistanceItems.Any())
                        dbcontext.Set<U>().RemoveRange(listPersistanceItems);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    ret.AddReturnedValue(exc);
                }

                return ret;
            }
        }

        public override async Task<List<T>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            // Unlike save and remove, no transaction name is required here, and a failure to get
            // the context is thrown without being logged.
            var dbcontext = (BaseModelContext) await dbContext.GetContextAsync(tranName)
                .ConfigureAwait(false);
            using (var Monitor = new JaegerMonitor(nameof(GetAllAsync)))
            {
                List<T> lstRes;
                try
                {
                    var persst = await dbcontext.Set<U>().Where(x => x.MasterGuid == masterGuid).ToListAsync(token)
                        .ConfigureAwait(false);
                    lstRes = await
                        MapFromDatabase.MapListAsync(ContextGuid, persst, null, tranName, token).ConfigureAwait(false);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation passes straight to the caller without being logged.
                    throw;
                }
                catch (Exception exc)
                {
                    Utilities.HandleSqlUserCancelledException(exc);
                    WebErrorLog.Instance.StartLog(exc);
                    // Unlike save and remove, the error is logged and then rethrown, so the caller
                    // sees the failure.
                    throw;
                }
                finally
                {
                    // With no transaction name the context is disposed after this single read;
                    // with a name it is left for later calls in the same transaction.
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }

                return lstRes;
            }
        }
    }
}
