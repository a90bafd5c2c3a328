/*
 * Reads, saves and removes rows that tie a Moein to a tafsil group at a level. It converts between
 * the MoeinTafsilGroupRelations entity and its business object through the nested mapper.
 * GetAllAsync can run on its own context or on a named transaction. RemoveAsync, SaveAsync and
 * SaveRangeAsync require a transaction name and only stage changes on that context; none of them
 * calls SaveChanges. When relations of a Moein are saved or removed by Moein, that Moein is marked
 * OkForClient on the same context.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Tools;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

#endregion

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class MoeinTafsilGroupRelationsPersistanceRepository : PersistenceNoGuidRepository<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations>, IMoeinTafsilGroupRelationsRepository
    {
        #region Variable

        /// <summary>
        /// A single instance implements both mapping directions and backs MapFromDatabase and
        /// MapToDatabase. Dispose sets it to null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructor

        public MoeinTafsilGroupRelationsPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// Builds one query whose filters are combined with AND, and each non-null argument narrows
        /// it. With both arguments null it returns every relation; moeinGuid=A with
        /// tafsilLevelGuid=null returns all relations of A at any group and level. tafsilLevelGuid
        /// is matched against TafsilGroupGuid. Rows are loaded with ToList and then mapped to
        /// business objects with the repository's ContextGuid.
        /// </summary>
        public async Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            // The context is fetched before the try so the finally can dispose it. When a
            // transaction name is given, the context is left open for the caller.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                IQueryable<MoeinTafsilGroupRelations> q = dbcontext.MoeinTafsilLevelRelation;
                if (tafsilLevelGuid != null)
                    q = q.Where(p => p.TafsilGroupGuid == tafsilLevelGuid);
                if (moeinGuid != null)
                    q = q.Where(p => p.MoeinGuid == moeinGuid);

                return await MapFromDatabase.MapListAsync(ContextGuid, q.ToList(), null, tranName, token);

            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown here, whereas the save and remove methods return
                // them inside ReturnedSaveFuncInfo.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }

        }
        /// <summary>
        /// Deletes by one key only. If moeinGuid has a value, every relation of that Moein is
        /// removed and tafsilGroupGuid is ignored; otherwise every relation of tafsilGroupGuid is
        /// removed. For example, moeinGuid=A with tafsilGroupGuid=B removes all rows of A,
        /// including those for other groups.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, short tryCount, CancellationToken token, string tranName)
        {
            // This check runs before the try, so a missing transaction name surfaces as an
            // exception rather than as an error in the returned result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // With neither key there is nothing to filter on, so the call returns an error
                // result instead of matching every row.
                if (moeinGuid == null && tafsilGroupGuid == null)
                    return res.AddError("parameter is null");

                var dbcontext =
                    (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                var q = dbcontext.MoeinTafsilLevelRelation.AsQueryable();
                if (moeinGuid != null) q = q.Where(p => p.MoeinGuid == moeinGuid);
                else q = q.Where(p => p.TafsilGroupGuid == tafsilGroupGuid);
                
                // When no rows match, the call returns a result with no error and leaves the Moein
                // untouched.
                if (q == null || !q.Any())
                    return res;

                var lst = await q.ToListAsync(token);
                if (lst.Count > 0) dbcontext.RemoveRange(lst);

                // The Moein is only updated after removal by a non-empty moeinGuid. Removal by
                // group alone changes no Moein, and Guid.Empty is skipped as well.
                if (res.HasError || moeinGuid == null || moeinGuid == Guid.Empty) return res;
                // FindAsync looks the Moein up by its key, and a missing Moein ends the call
                // quietly with the removal still staged.
                var m = await dbcontext.Moein.FindAsync(moeinGuid.Value);

                if (m == null) return res;
                m.ServerStatus = ServerStatusForClient.OkForClient;
                dbcontext.Moein.Update(m);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                // Other failures are logged and added to the result, so callers must check
                // HasError rather than rely on catching an exception.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

        #region Save

        /// <summary>
        /// Maps the business item to an entity, then passes MoeinGuid, TafsilGroupGuid and Level,
        /// in that order, to AddOrUpdateAsync as the values that identify the row. If that step
        /// reports an error, the Moein is not touched. Otherwise the Moein named by item.MoeinGuid,
        /// when found, is marked OkForClient, and the caller's transaction holds both changes.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(MoeinTafsilGroupRelationsBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                var dbcontext =
                    (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, new object[] { model.MoeinGuid, model.TafsilGroupGuid, model.Level }));
                if (ret.HasError) return ret;
                var m = await dbcontext.Moein.FindAsync(item.MoeinGuid);
                if (m != null)
                {
                    m.ServerStatus = ServerStatusForClient.OkForClient;
                    dbcontext.Moein.Update(m);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions are logged and returned in the result, not thrown, which lets
                // SaveRangeAsync carry on past a failing item.
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// Saves items one by one through SaveAsync on the same transaction and merges each result
        /// into ret. Because SaveAsync returns its errors rather than throwing them, one bad item
        /// does not stop the rest. Null or empty input returns a result with no error.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinTafsilGroupRelationsBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                if (items != null && items.Any())
                    foreach (var item in items)
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        #endregion

        #region Mapper

        public override IItemAsyncMapper<MoeinTafsilGroupRelations, MoeinTafsilGroupRelationsBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations> MapToDatabase => Mapper;

        #endregion

        #region Dispose
        
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Clears the mapper and releases the base repository. Any exception is logged and
        /// swallowed instead of leaving Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion
        #region Mapper
        /// <summary>
        /// Each MapAsync maps a null source to null, and otherwise fills the passed destination in
        /// place or creates a new one.
        /// </summary>
        private class mapper : IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations>, IItemAsyncMapper<MoeinTafsilGroupRelations, MoeinTafsilGroupRelationsBusiness>
        {
            public Task<MoeinTafsilGroupRelations> MapAsync(string contextGuid, MoeinTafsilGroupRelationsBusiness source,
                MoeinTafsilGroupRelations destination = default, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Only MoeinGuid, TafsilGroupGuid and Level are copied; any other state
                    // already on a passed destination is kept.
                    destination ??= new MoeinTafsilGroupRelations();
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.Level = source.Level;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }


            public Task<MoeinTafsilGroupRelationsBusiness> MapAsync(string contextGuid, MoeinTafsilGroupRelations source,
                MoeinTafsilGroupRelationsBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new MoeinTafsilGroupRelationsBusiness(contextGuid);
                    // ContextGuid is set even when a destination is passed in, so a reused
                    // business object takes the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.Level = source.Level;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<MoeinTafsilGroupRelations>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelationsBusiness> source,
                List<MoeinTafsilGroupRelations> destination = default, string tranName = "", CancellationToken token = default)
            {
                // List mapping hands each element to this mapper through MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<MoeinTafsilGroupRelationsBusiness>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelations> source,
                List<MoeinTafsilGroupRelationsBusiness> destination = default, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
    }
}
