/*
 * Stores delivery-status records identified by the triple EntityPart, IsTemp and EntityGuid, and
 * converts between the business object and the database entity through one private mapper that
 * handles both directions. Save, save-range and remove all require a non-empty transaction name.
 * They only stage changes in the context that ContextHolder returns for that name, and none of
 * them calls SaveChangesAsync, so nothing is committed until that transaction is saved elsewhere.
 * GetAllAsync also accepts an empty name and then disposes the context it obtained. Errors go to
 * WebErrorLog; some methods then rethrow, while others record the exception in the returned
 * result.
 */
using PacketParser.BusinessLayer;
using System;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Entities;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using EntityCache.Core;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    //=======================================================
    internal class EntityDeliveryStatusPersistenceRepository :
        PersistenceNoGuidRepository<EntityDeliveryStatusBusiness, EntityDeliveryStatus>,
        IEntityDeliveryStatusRepository
    {
        #region RegionDispose
        //#####################
        public override void Dispose()
        {
            try
            {
                // This guard makes Dispose idempotent: a second call returns before reaching
                // base.Dispose again.
                if (_isDisposed == true)
                {
                    return;
                }

                // The flag is set before base.Dispose runs, so if the base throws, a later call
                // still will not retry the teardown.
                _isDisposed = true;
                // After disposal, MapFromDatabase and MapToDatabase return null, so any later save
                // or read fails with a null reference.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so Dispose itself never throws to the
                // caller.
                WebErrorLog.Instance.StartLog(
                    ex,
                    "",
                    "Dispose");
            }
        }
        #endregion
        //#####################
        private bool _isDisposed;
        //#####################
        //===========
        public EntityDeliveryStatusPersistenceRepository(
            ContextHolder db) : base(db)
        {
        }
        #region Conversion
        //#######
        public override IItemAsyncMapper<EntityDeliveryStatus, EntityDeliveryStatusBusiness> MapFromDatabase => Mapper;
        /// <summary>
        /// Both directions return the same DataMapper instance, which implements both mapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<EntityDeliveryStatusBusiness, EntityDeliveryStatus> MapToDatabase => Mapper;
        //#####################
        DataMapper Mapper { get; set; } = new DataMapper();
        //=========
        private class DataMapper : IItemAsyncMapper<EntityDeliveryStatus, EntityDeliveryStatusBusiness>,
            IItemAsyncMapper<EntityDeliveryStatusBusiness, EntityDeliveryStatus>
        {
            /// <summary>
            /// This maps entity to business. A null source yields a completed task holding null
            /// instead of throwing.
            /// </summary>
            public Task<EntityDeliveryStatusBusiness> MapAsync(string contextGuid, EntityDeliveryStatus source, EntityDeliveryStatusBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // This is for conversion nullability.
                        // We no longer wish to support such operation
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new EntityDeliveryStatusBusiness(contextGuid);
                    }

                    // ContextGuid is written even when the caller passes in a destination, so a
                    // reused business object takes the current context.
                    destination.ContextGuid = contextGuid;
                    // Only the three key fields are copied, because the record carries no other
                    // data in either direction.
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityPart = source.EntityPart;
                    destination.IsTemp = source.IsTemp;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "",
                        "MapAsync");
                    // The bare throw keeps the original stack trace after logging.
                    throw;
                }
            }

            /// <summary>
            /// This maps business to entity. The entity has no ContextGuid, so only the three key
            /// fields are copied.
            /// </summary>
            public Task<EntityDeliveryStatus> MapAsync(string contextGuid, EntityDeliveryStatusBusiness source, EntityDeliveryStatus destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new EntityDeliveryStatus();
                    }

                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityPart = source.EntityPart;
                    destination.IsTemp = source.IsTemp;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "",
                        "MapAsync");
                    throw;
                }
            }

            public Task<List<EntityDeliveryStatusBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityDeliveryStatus> source, List<EntityDeliveryStatusBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated with a cap of 20 given as maxParalelAsyncTasks.
                // Passing this lets the utility call back into the single-item MapAsync for the
                // matching direction.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }

            public Task<List<EntityDeliveryStatus>> MapListAsync(string contextGuid, IEnumerable<EntityDeliveryStatusBusiness> source, List<EntityDeliveryStatus> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
        }
        //#####################
        #endregion
        #region SaveAsync
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(EntityDeliveryStatusBusiness item,
            CancellationToken token,
            string tranName)
        {
            // The tracer is created before the try, so the finally disposes it on every exit,
            // including the ArgumentNullException thrown below.
            var functionTracer = new JaegerMonitor(nameof(SaveAsync));

            try
            {
                //=============
                var res = new ReturnedSaveFuncInfo();

                // Rejecting an empty name forces the write into a caller-owned transaction instead
                // of a private context that nobody would save.
                if (string.IsNullOrEmpty(tranName))
                {
                    // Force the repository to have common transaction.

                    throw new ArgumentNullException(nameof(tranName));
                }

                try
                {
                    // The context is cast to Global_ModelContext; any other context type returned
                    // for this name throws InvalidCastException here.
                    BaseModelContext modelContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    Global_ModelContext dbcontext = ((Global_ModelContext)modelContext);
                    //=========
                    var q = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);

                    // The key values are passed in the order EntityPart, IsTemp, EntityGuid, the
                    // same order RemoveAsync passes to FindAsync. EF requires that order to follow
                    // the entity's key definition.
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(q, new object[] { q.EntityPart, q.IsTemp, q.EntityGuid }).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    // Cancellation propagates unlogged and is not recorded in res.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "");
                    // The exception is added to res but then rethrown, so the caller never
                    // receives this res.
                    res.AddReturnedValue(ex);
                    throw;
                }
                //=========
                return res;
            }
            finally
            {
                if (functionTracer != null)
                {
                    functionTracer.Dispose();
                }
            }
        }
        #endregion
        #region SaveRangeAsync

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityDeliveryStatusBusiness> items,
            CancellationToken token,
            string tranName)
        {
            var functionTracer = new JaegerMonitor(nameof(SaveRangeAsync));
            try
            {
                var res = new ReturnedSaveFuncInfo();

                if (string.IsNullOrEmpty(tranName))
                {
                    // Force the repository to have common transaction.

                    throw new ArgumentNullException(nameof(tranName));
                }

                try
                {
                    // A null or empty sequence returns an empty result without touching the
                    // database.
                    if (!(items?.Any() == true))
                        return res;

                    foreach (var item in items)
                    {
                        // Items are saved one at a time. SaveAsync rethrows on failure, so the
                        // first bad item ends the loop. Earlier items stay staged in the shared
                        // context, and the exception, cancellation included, is caught below and
                        // returned in res instead of thrown.
                        res.AddReturnedValue(await SaveAsync(item, token: token, tranName: tranName).ConfigureAwait(false));
                    }
                    //=========
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "");
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                if (functionTracer != null)
                {
                    functionTracer.Dispose();
                }
            }
        }
        #endregion
        #region Remove
        /// <summary>
        /// The tranName check runs before the tracer is created, so a missing name throws without
        /// being traced.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid entityGuid, EntityPart entityPart, bool isTemp, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                // Force the repository to have common transaction.

                throw new ArgumentNullException(nameof(tranName));
            }
            var functionTracer = new JaegerMonitor(nameof(RemoveAsync));

            try
            {
                var res = new ReturnedSaveFuncInfo();

                try
                {
                    // For example, Guid.Empty returns an error result with the message "parameter
                    // is null", and no query is issued.
                    if (entityGuid == Guid.Empty)
                    {
                        return res.AddError("parameter is null");
                    }

                    BaseModelContext modelContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    Global_ModelContext dbcontext = ((Global_ModelContext)modelContext);

                    //======
                    var f = await dbcontext.EntityDeliveryStatus.FindAsync(entityPart, isTemp, entityGuid).ConfigureAwait(false);
                    // A missing row counts as success and returns an empty result, so removing the
                    // same key twice is harmless.
                    if (f == null)
                    {
                        // Entity has been removed before no need to any update.
                        return res;
                    }
                    // Remove only marks the row as deleted; the delete happens when the named
                    // transaction is saved.
                    dbcontext.Remove(f);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "");
                    // Failures here are returned in res instead of being thrown, unlike SaveAsync.
                    res.AddReturnedValue(ex);
                }

                return res;
            }
            finally
            {
                if (functionTracer != null)
                {
                    functionTracer.Dispose();
                }
            }
        }
        #endregion
        #region GetAllAsync

        /// <summary>
        /// The context is obtained outside the try, so if GetContextAsync fails, nothing is logged
        /// and the finally block does not run.
        /// </summary>
        public async Task<IEnumerable<EntityDeliveryStatusBusiness>> GetAllAsync(EntityPart entityPart, bool isTemp, CancellationToken token, string tranName)
        {
            BaseModelContext modelContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            Global_ModelContext dbcontext = ((Global_ModelContext)modelContext);

            try
            {
                //========

                var summaries = await dbcontext.EntityDeliveryStatus.Where(q => q.EntityPart == entityPart && q.IsTemp == isTemp).ToListAsync(token).ConfigureAwait(false);

                // No matching rows returns null rather than an empty list, so callers must check
                // for null.
                if (summaries == null || !summaries.Any())
                {
                    return null;
                }

                return await MapFromDatabase.MapListAsync(ContextGuid, summaries, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(
                    ex,
                    "");
                throw;
            }
            finally
            {
                // Only a context obtained with an empty name belongs to this call and is disposed.
                // A named transaction's context is left open for its owner.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion
    }
}
