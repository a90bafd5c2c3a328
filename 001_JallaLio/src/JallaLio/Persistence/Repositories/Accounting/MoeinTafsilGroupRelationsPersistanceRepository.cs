/*
 * Reads, deletes and saves links between a Moein and a Tafsil group at a given level, converting
 * between database entities and business objects through one private mapper that works in both
 * directions. Every data method gets its Acc_ModelContext from dbContext.GetContextAsync by
 * transaction name. GetAllAsync also works without a transaction and then disposes the context
 * itself, while RemoveAsync and SaveAsync insist on a name so they act on that transaction's
 * shared context. When the cache for ContextGuid reports a client source, deleting or saving links
 * also marks the owning Moein as UnsendInSave. Failures are logged through WebErrorLog.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class MoeinTafsilGroupRelationsPersistanceRepository : PersistenceNoGuidRepository<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations>, IMoeinTafsilGroupRelationsRepository
    {
        /// <summary>
        /// Both directions return the same mapper instance, since the nested class implements both
        /// mapping interfaces.
        /// </summary>
        public override IItemAsyncMapper<MoeinTafsilGroupRelations, MoeinTafsilGroupRelationsBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations> MapToDatabase => Mapper;

        /// <summary>
        /// Set once by Dispose, so later Dispose calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The mapper holds no state of its own; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #region Constructor
        public MoeinTafsilGroupRelationsPersistanceRepository(ContextHolder db) : base(db)
        {

        }
        #endregion Constructor

        #region GetAll
        /// <summary>
        /// The two filters combine with AND and a null filter is simply not applied, so both null
        /// returns every link; for example moeinGuid A with tafsilLevelGuid null returns A's links
        /// to every group at every level.
        /// </summary>
        public async Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName)
        {
            using (var jm = new JaegerMonitor())
            {
                // With a transaction name this is that transaction's shared context; with an empty
                // name it is a context this call owns and disposes in the finally block.
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var select = context.MoeinTafsilLevelRelation.AsQueryable();
                    if (tafsilLevelGuid != null)
                    {
                        select = select.Where(p => p.TafsilGroupGuid == tafsilLevelGuid);
                    }
                    if (moeinGuid != null)
                    {
                        select = select.Where(p => p.MoeinGuid == moeinGuid);
                    }

                    // ToList runs the query synchronously, then each entity becomes a business
                    // object carrying ContextGuid.
                    return await MapFromDatabase.MapListAsync(ContextGuid, select.ToList(), tranName: tranName, token: token).ConfigureAwait(false);

                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exc)
                {
                    // These two message texts are turned into OperationCanceledException, so a
                    // user cancel or a closed connection reaches callers as one exception type and
                    // is not logged.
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
                    // A named transaction's context is left open because the caller keeps using it
                    // after this read.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion GetAll

        #region Remove
        /// <summary>
        /// This requires a transaction name, because the removal and the Moein status change are
        /// only tracked on the shared context and committed by the caller. When moeinGuid is given,
        /// tafsilGroupGuid is ignored and all links of that Moein are removed.
        /// </summary>
        /// <summary>
        /// The links of one moein, read with up to tryCount tries; the error of the last try is returned when every try failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> GetAsync(Guid moeinGuid, short tryCount, string tranName)
        {
            // The value lives in a ReturnedSaveFuncInfoWithValue but the method's return type is
            // the base ReturnedSaveFuncInfo, so callers must cast to read the links.
            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<MoeinTafsilGroupRelationsBusiness>>();
            // The loop has no end condition and leaves only through a return. With tryCount 3,
            // failures at i 0 and 1 match the filter and are swallowed; at i 2, i+1 is not below
            // 3, so the second catch records the error. With tryCount 0 or 1 the first failure is
            // returned, and cancellation is never retried.
            for (var i = 0; ; i++)
            {
                try
                {
                    // The default token is passed, so a caller cannot cancel these reads.
                    ret.value = await GetAllAsync(moeinGuid, null, default, tranName).ConfigureAwait(false);
                    return ret;
                }
                catch (Exception ex) when (!(ex is OperationCanceledException) && i + 1 < tryCount)
                {
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    return ret;
                }
            }
        }
        /// <summary>
        /// tryCount is ignored; this overload makes one attempt through the overload below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(moeinGuid, tafsilGroupGuid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, CancellationToken token, string tranName)
        {
            // Thrown before the try block, so it reaches the caller instead of being stored in the
            // result.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using (var jm = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();

                try
                {
                    // Refusing when both keys are null keeps the query from matching, and
                    // deleting, every link.
                    if (moeinGuid == null && tafsilGroupGuid == null)
                    {
                        return res.AddError("parameter is null");
                    }
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var select = dbcontext.MoeinTafsilLevelRelation.AsQueryable();
                    if (moeinGuid != null)
                    {
                        select = select.Where(p => p.MoeinGuid == moeinGuid);
                    }
                    else
                    {
                        select = select.Where(p => p.TafsilGroupGuid == tafsilGroupGuid);
                    }

                    // Any runs its own query; when nothing matches, an empty success result is
                    // returned and no Moein is touched.
                    if (select == null || !select.Any())
                    {
                        return res;
                    }
                    // The rows are loaded so the context tracks them; RemoveRange only marks them
                    // deleted on this context.
                    var del = await select.ToListAsync(token).ConfigureAwait(false);
                    if (del.Count > 0)
                    {
                        dbcontext.RemoveRange(del);
                    }
                    // When only tafsilGroupGuid was given, moeinGuid is null, GetValueOrDefault
                    // yields Guid.Empty and the method returns without changing any Moein.
                    if (res.HasError || moeinGuid.GetValueOrDefault() == Guid.Empty)
                    {
                        return res;
                    }
                    var head = await dbcontext.Moein.FindAsync(moeinGuid.Value).ConfigureAwait(false);
                    // On a client source the Moein is flagged as unsent; FindAsync may return an
                    // instance already tracked by this context.
                    if (head != null && EntityCache.ClsCache.GetCache(ContextGuid).Source == ENSource.Client)
                    {

                        head.ServerStatus = ServerStatusForClient.UnsendInSave;
                        res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(head, head.Guid).ConfigureAwait(false));
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception exc)
                {
                    // Every exception except ThreadAbortException, cancellation from ToListAsync
                    // included, is logged and stored in res rather than thrown.
                    WebErrorLog.Instance.StartLog(exc, "");
                    res.AddReturnedValue(exc);
                }
                return res;
            }
        }
        #endregion Remove

        #region Save
        public async override Task<ReturnedSaveFuncInfo> SaveAsync(MoeinTafsilGroupRelationsBusiness item, CancellationToken token, string tranName)
        {
            using (var jm = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException("tranName");
                }
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The item is mapped into a new entity; only MoeinGuid, TafsilGroupGuid and
                    // Level are copied.
                    var en = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);

                    // MoeinGuid, TafsilGroupGuid and Level together form the key passed to
                    // AddOrUpdateAsync, so the same Moein and group at another level is a
                    // different row.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(en, en.MoeinGuid, en.TafsilGroupGuid, en.Level).ConfigureAwait(false));

                    // A returned error skips the Moein status change.
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    // Here the head is looked up by item.MoeinGuid and marked with Update, whereas
                    // RemoveAsync sends the Moein through AddOrUpdateAsync.
                    if (EntityCache.ClsCache.GetCache(ContextGuid).Source == ENSource.Client)
                    {
                        var head = await dbcontext.Moein.FindAsync(item.MoeinGuid).ConfigureAwait(false);
                        if (head != null)
                        {
                            head.ServerStatus = ServerStatusForClient.UnsendInSave;
                            dbcontext.Update(head);
                        }
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exc)
                {
                    // The error is logged and added to ret and then rethrown, so the caller gets
                    // the exception and this ret is discarded.
                    WebErrorLog.Instance.StartLog(exc, "");
                    ret.AddReturnedValue(exc);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Items are saved one after another in the same transaction. Because SaveAsync rethrows,
        /// the first thrown failure ends the loop: it is logged a second time, stored in ret, and
        /// the remaining items are skipped, while the links already handled stay tracked on the
        /// context. Cancellation is caught and stored here too.
        /// </summary>
        public async override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinTafsilGroupRelationsBusiness> items, CancellationToken token, string tranName)
        {
            using (var jm = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException("tranName");
                }
                try
                {
                    if (items != null && items.Any())
                    {
                        foreach (var item in items)
                        {
                            // An error that SaveAsync returns without throwing is only collected
                            // and does not stop the loop.
                            ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                        }
                    }
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc, "");
                    ret.AddReturnedValue(exc);
                }
                return ret;
            }
        }
        #endregion Save


        #region Dispose
        /// <summary>
        /// Exceptions from disposal are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                // The mapper is released before the base class disposes.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc, "");
            }            
        }
        #endregion Dispose

        #region class mapper
        /// <summary>
        /// Each direction copies only MoeinGuid, TafsilGroupGuid and Level and maps a null source
        /// to null.
        /// </summary>
        private class mapper : IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations>, IItemAsyncMapper<MoeinTafsilGroupRelations, MoeinTafsilGroupRelationsBusiness>
        {

            public Task<MoeinTafsilGroupRelations> MapAsync(string contextGuid, MoeinTafsilGroupRelationsBusiness source, MoeinTafsilGroupRelations destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var jm = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A destination that is passed in is updated in place and returned;
                        // otherwise a new entity is created.
                        if (destination == null)
                        {
                            destination = new MoeinTafsilGroupRelations();
                        }

                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGroupGuid = source.TafsilGroupGuid;
                        destination.Level = source.Level;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception exc)
                    {
                        if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(exc, "");
                        throw;
                    }
                }
            }

            /// <summary>
            /// ContextGuid is assigned even to a passed-in destination, so a reused business object
            /// takes on the current context.
            /// </summary>
            public Task<MoeinTafsilGroupRelationsBusiness> MapAsync(string contextGuid, MoeinTafsilGroupRelations source, MoeinTafsilGroupRelationsBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var jm = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            destination = new MoeinTafsilGroupRelationsBusiness(contextGuid);
                        }
                        destination.ContextGuid = contextGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGroupGuid = source.TafsilGroupGuid;
                        destination.Level = source.Level;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception exc)
                    {
                        if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(exc, "");
                        throw;
                    }
                }
            }

            public Task<List<MoeinTafsilGroupRelations>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelationsBusiness> source, List<MoeinTafsilGroupRelations> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The token is not passed on to MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<MoeinTafsilGroupRelationsBusiness>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelations> source, List<MoeinTafsilGroupRelationsBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion class mapper

    }
}
