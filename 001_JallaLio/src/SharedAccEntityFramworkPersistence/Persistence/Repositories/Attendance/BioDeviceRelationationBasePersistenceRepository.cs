/*
 * Stores and reads links between a bio item and a device, each identified by the pair BioGuid and
 * DeviceGuid, through an Entity Framework attendance context. Every method gets its context from
 * dbContext using the transaction name and casts it to Att_ModelContext. The nested mapper copies
 * fields between the database entity and the business object, in both directions. Writes require a
 * transaction name and leave the context open. Reads dispose the context themselves when no
 * transaction name is given. Derived classes supply the model-returning GetAllAsync overload.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business;
using EntityCache.Business.Attendance;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Filters.Attendance;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    /// <summary>
    /// Base for repositories of bio-device relations; the composite key BioGuid plus DeviceGuid is
    /// used for upsert, lookup and removal.
    /// </summary>
    internal abstract class BioDeviceRelationationBasePersistenceRepository :
        PersistenceNoGuidRepository<BioDeviceRelationBusiness, BioDeviceRelation>,
        IBioDeviceRelationRepository
    {
        /// <summary>
        /// One mapper instance serves both directions, so MapFromDatabase and MapToDatabase return
        /// the same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<BioDeviceRelation, BioDeviceRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BioDeviceRelationBusiness, BioDeviceRelation> MapToDatabase => Mapper;
        /// <summary>
        /// Left to derived classes; it returns models rather than business objects for a single
        /// device.
        /// </summary>
        public abstract Task<IEnumerable<BioDeviceRelationModel>> GetAllAsync(Guid deviceGuid, CancellationToken token, string tranName);
        #region Implments IDisposable
        /// <summary>
        /// Set once by Dispose so that repeated calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion Implments
        #region Ctors
        public BioDeviceRelationationBasePersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Idempotent: a second call returns at the IsDisposed check. After disposal Mapper is
        /// null, so both mapping properties return null and any later save or read would fail when
        /// mapping. Exceptions are logged and not rethrown.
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
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exp) { WebErrorLog.Instance.StartLog(exp, String.Empty); }
        }
        #endregion Ctors
        #region Save Methods
        /// <summary>
        /// Upserts one relation. The business item is mapped to a new entity and passed to
        /// AddOrUpdateAsync keyed by BioGuid and DeviceGuid, so saving an existing pair updates it
        /// instead of adding a duplicate. Failures are logged and added to the result, then
        /// rethrown, so callers see the exception rather than the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BioDeviceRelationBusiness item,
                    CancellationToken token, string tranName)
        {
            // Declared with using, so the monitor stays alive until the method returns, covering
            // the whole save.
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Checked before the try block, so a missing transaction name throws without being
            // logged.
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            try
            {
                var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                var conAtt = (Att_ModelContext)context;
                BioDeviceRelation toReturn = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(await conAtt.AddOrUpdateAsync(toReturn, toReturn.BioGuid,toReturn.DeviceGuid).ConfigureAwait(false));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
                throw;
            }
            return res;
        }
        /// <summary>
        /// Saves items one at a time through SaveAsync, in enumeration order. Because SaveAsync
        /// rethrows, the first failing item ends the loop; items saved before it stay saved.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BioDeviceRelationBusiness> items,
                    CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            try
            {
                // Null or empty input returns an empty result without touching the context.
                if (items?.Any() != true) { return ret; }
                foreach (var item in items) { ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false)); }
                return ret;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        #endregion Save Methods
        #region Get Methods
        /// <summary>
        /// Looks up a relation by its full key and returns null when no row matches. When tranName
        /// is empty, the context is disposed in finally after the read.
        /// </summary>
        public async Task<BioDeviceRelationBusiness> GetAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var conAtt = (Att_ModelContext)context;
            // Both parts of the key must be non-empty; this runs after the context is obtained and
            // outside the try block.
            if (bioGuid == Guid.Empty || deviceGuid == Guid.Empty) { throw new ArgumentException(); }
            try
            {
                // SingleOrDefaultAsync throws if more than one row shares the pair, which the
                // upsert in SaveAsync does not create.
                var result = await conAtt.BioDeviceRelations.SingleOrDefaultAsync(q => q.BioGuid == bioGuid && q.DeviceGuid == deviceGuid, token).ConfigureAwait(false);
                if (result == null) { return null; }
                return await MapFromDatabase.MapAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) { await conAtt.DisposeAsync().ConfigureAwait(false); }
            }
        }
        /// <summary>
        /// Finds the relation a device knows by its hardware code, considering only relations whose
        /// bio item has a person assigned.
        /// </summary>
        public async Task<BioDeviceRelationBusiness> GetAsync(Guid deviceGuid, int hardwareCode, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var conAtt = (Att_ModelContext)context;
            if (hardwareCode <= 0 || deviceGuid == Guid.Empty) { throw new ArgumentException(); }
            try
            {
                // The person filter runs in the database, but ToListAsync loads every matching
                // relation from all devices. The cancellation token is not passed to this query.
                var result = await conAtt.BioDeviceRelations.Include(q => q.BioItem).
                    Where(q => q.BioItem.PersonGuid != null && q.BioItem.PersonGuid != Guid.Empty).ToListAsync().ConfigureAwait(false);
                // Hardware code and device are matched in memory. For example, two rows with
                // hardware code 5 on the same device make SingleOrDefault throw.
                var bioItem = result?.SingleOrDefault(q => q.HardwareCode == hardwareCode && q.DeviceGuid == deviceGuid);
                if (bioItem == null) { return null; }
                return await MapFromDatabase.MapAsync(ContextGuid, bioItem, null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) { await conAtt.DisposeAsync().ConfigureAwait(false); }
            }
        }
        /// <summary>
        /// Returns null rather than an empty list when the table is empty or the filter leaves no
        /// rows. With a null filter, or a null or empty DeviceGuid, every relation is returned.
        /// </summary>
        public async Task<IEnumerable<BioDeviceRelationBusiness>> GetAllAsync(BioDeviceRelationFilter filter, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var conAtt = (Att_ModelContext)context;
            try
            {
                IQueryable<BioDeviceRelation> conFilter = conAtt.BioDeviceRelations;
                // Each Any() call runs its own query against the database before the list itself
                // is read.
                if (conFilter == null || conFilter.Any() == false) { return null; }
                if (filter != null)
                {
                    if ((filter.DeviceGuid ?? Guid.Empty) != Guid.Empty) { conFilter = conFilter?.Where(q => q.DeviceGuid == filter.DeviceGuid.Value); }
                    if (conFilter == null || conFilter.Any() == false) { return null; }
                }
                // The IQueryable is enumerated inside MapperUtilities, so this must finish before
                // the finally block disposes a context that has no transaction.
                return await MapFromDatabase.MapListAsync(ContextGuid, conFilter, null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) { await conAtt.DisposeAsync().ConfigureAwait(false); }
            }
        }
        /// <summary>
        /// Matches on the device and on the person of the joined bio item. It returns null when
        /// nothing matches and throws if the person has several relations on the same device.
        /// </summary>
        public async Task<BioDeviceRelationBusiness> GetByPersonAsync(Guid deviceGuid, Guid personGuid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var conAtt = (Att_ModelContext)context;
            if (personGuid == Guid.Empty || deviceGuid == Guid.Empty) { throw new ArgumentException(); }
            try
            {
                var result = await conAtt.BioDeviceRelations.Include(q => q.BioItem).
                    SingleOrDefaultAsync(q => q.DeviceGuid == deviceGuid && q.BioItem.PersonGuid == personGuid, token).ConfigureAwait(false);
                if (result == null) { return null; }
                return await MapFromDatabase.MapAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) { await conAtt.DisposeAsync().ConfigureAwait(false); }
            }
        }
        #endregion Get Methods
        #region Remove Methods
        /// <summary>
        /// Looks up the row with FindAsync, passing the key values in the order bioGuid,
        /// deviceGuid. A missing row returns an empty result. Errors are logged and returned in the
        /// result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            try
            {
                var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                var conAtt = (Att_ModelContext)context;
                var toDelete = await conAtt.BioDeviceRelations.FindAsync(bioGuid, deviceGuid).ConfigureAwait(false);
                if (toDelete == null) { return res; }
                // Remove only marks the entity as deleted in the context's change tracker. Nothing
                // here saves changes, so the row is deleted only when the context for tranName is
                // saved.
                conAtt.BioDeviceRelations.Remove(toDelete);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            return res;
        }
        #endregion Remove Methods
        #region internal mapper
        /// <summary>
        /// Copies the same eight fields in both directions. A null source yields a null
        /// destination. A supplied destination is filled in place; otherwise a new one is created.
        /// </summary>
        private class mapper : IItemAsyncMapper<BioDeviceRelation, BioDeviceRelationBusiness>, IItemAsyncMapper<BioDeviceRelationBusiness, BioDeviceRelation>
        {
            public Task<BioDeviceRelationBusiness> MapAsync(string contextGuid, BioDeviceRelation source, BioDeviceRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    if (destination == null) { destination = new BioDeviceRelationBusiness(contextGuid); }
                    destination.ContextGuid = contextGuid;
                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.Privilage = source.Privilage;
                    destination.FromDateM = source.FromDateM;
                    destination.ToDateM = source.ToDateM;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
            }
            public Task<BioDeviceRelation> MapAsync(string contextGuid, BioDeviceRelationBusiness source, BioDeviceRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    // The entity side has no context guid, so only the data fields are copied.
                    if (destination == null) { destination = new BioDeviceRelation(); }
                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.Privilage = source.Privilage;
                    destination.FromDateM = source.FromDateM;
                    destination.ToDateM = source.ToDateM;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
            }
            /// <summary>
            /// Delegates to MapperUtilities, passing this mapper for each item. The cancellation
            /// token is not passed on.
            /// </summary>
            public Task<List<BioDeviceRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelation> source,
                List<BioDeviceRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// The reverse list mapping for business objects, delegated to MapperUtilities in the
            /// same way.
            /// </summary>
            public Task<List<BioDeviceRelation>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelationBusiness> source, List<BioDeviceRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion internal mapper
    }
}
