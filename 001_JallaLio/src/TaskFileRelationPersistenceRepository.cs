/*
 * Saves task–file relation business objects to the Global_ModelContext database. A save turns the
 * business item into a new TaskFileRelation entity through the nested mapper, then passes it to
 * AddOrUpdateAsync together with its TaskGuid and FileGuid. A range save runs the single save for
 * each item in turn and gathers every outcome in one ReturnedSaveFuncInfo. Save errors are logged
 * and added to that result instead of being thrown, while the mapper logs and rethrows its own
 * errors so that the save's catch records them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Global.Tasks;

namespace SharedAccEntityFramworkPersistence. Persistence.Repositories.Global.Tasks
{


    #region TaskFileRelation

    public class TaskFileRelationPersistenceRepository : PersistenceNoGuidRepository<TaskFileRelationBusiness, TaskFileRelation>, ITaskFileRelationRepository, IDisposable
    {
        #region Properties


        /// <summary>
        /// Set once by Dispose, so a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Both properties return the same object, because mapper implements both IItemAsyncMapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<TaskFileRelation, TaskFileRelationBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<TaskFileRelationBusiness, TaskFileRelation> MapToDatabase { get { return Mapper; } }
        #endregion Properties

        #region Constructor
        public TaskFileRelationPersistenceRepository(ContextHolder db) : base(db) { }
        #endregion Constructor
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // Marked before the mapper is cleared and base.Dispose runs, so a repeated call
                // does not repeat that cleanup.
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        #region Save or Update
        // The base's abstract forms: both go to the overrides below, which do the work.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(TaskFileRelationBusiness item, CancellationToken token, string tranName) => SaveAsync(item, (short)0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TaskFileRelationBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, (short)0, token, tranName);

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TaskFileRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // A null item returns an empty result with nothing recorded and no database call.
            if (item == null)
            {
                return ret;
            }

            try
            {

                // The context is fetched for the given transaction name; if it is not a
                // Global_ModelContext, the cast throws and the catch below records the error.
                var dbContext = (Global_ModelContext) await this.dbContext.GetContextAsync(tranName);
                // Passing a null destination makes the mapper build a fresh entity that holds only
                // the two Guids.
                var newEntity = await MapToDatabase.MapAsync(ContextGuid, item, (TaskFileRelation)null, tranName, token);

                // Whatever AddOrUpdateAsync returns is merged into ret.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(newEntity, newEntity.TaskGuid, newEntity.FileGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is stored in ret, so callers learn of the failure from the result,
                // not from a throw.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TaskFileRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (items == null)
            {
                return ret;
            }

            try
            {
                // An empty sequence skips the loop and returns an empty result.
                if (items != null && items.Any())
                {
                    // Items are saved one after another, each save awaited before the next starts;
                    // because SaveAsync catches its own errors, one failing item does not stop the
                    // rest.
                    foreach (var item in items)
                    {
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                    }
                    return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion Save or Update

        /// <summary>
        /// Copies only TaskGuid and FileGuid, plus ContextGuid on the business side; the Tasks and
        /// FileInfo navigation properties are never set.
        /// </summary>
        private class mapper : IItemAsyncMapper<TaskFileRelation, TaskFileRelationBusiness>, IItemAsyncMapper<TaskFileRelationBusiness, TaskFileRelation>
        {
            #region Mapper
            public Task<TaskFileRelationBusiness> MapAsync(string contextGuid, TaskFileRelation source, TaskFileRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var _ = new JaegerMonitor();
                try
                {
                    // A null source yields a null result, not an empty object.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    #region Sync properties

                    // A destination passed in is reused and overwritten; otherwise a new one is
                    // created for contextGuid.
                    if (destination == null)
                    {
                        destination = new TaskFileRelationBusiness(contextGuid);
                    }
                    // Set even on a reused destination, so it always carries the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.TaskGuid = source.TaskGuid;
                    destination.FileGuid = source.FileGuid;

                    #endregion Sync properties
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Rethrown after logging; when called from SaveAsync, the catch there logs it
                    // again and adds it to the result.
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<TaskFileRelation> MapAsync(string contextGuid, TaskFileRelationBusiness source, TaskFileRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                using var _ = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    #region Sync properties
                    // SaveAsync always passes null here, so each save works on a new entity.
                    if (destination == null)
                    {
                        destination = new TaskFileRelation();
                    }

                    destination.TaskGuid = source.TaskGuid;
                    destination.FileGuid = source.FileGuid;

                    #endregion Sync properties
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Hands the sequence to the MapListAsync extension with this mapper, which maps the
            /// items one by one into destination.
            /// </summary>
            public Task<List<TaskFileRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<TaskFileRelation> source, List<TaskFileRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Same as above, in the business-to-entity direction.
            /// </summary>
            public Task<List<TaskFileRelation>> MapListAsync(string contextGuid, IEnumerable<TaskFileRelationBusiness> source, List<TaskFileRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            #endregion Mapper
        }
    }
    #endregion TaskFileRelation
}
