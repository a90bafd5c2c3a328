/*
 * Loads, saves and removes the detail rows of an accounting document (Sanad_Det), converting
 * between the stored entity and its business object with a nested two-way mapper. Reads open a
 * context for the given transaction name and dispose it only when no name was given. Saves and
 * removes require a transaction name and work on the context registered under it, so the caller
 * must open that transaction first and commit it afterwards. Save and remove failures are logged
 * and returned in a ReturnedSaveFuncInfo rather than thrown, while read and mapping failures are
 * logged and rethrown.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    class SanadDetPersistenceRepository : PersistenceRepository<Sanad_DetBusiness, Sanad_Det>, ISanad_DetRepository
    {
        #region properties
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// One mapper instance serves both directions; MapFromDatabase and MapToDatabase pick the
        /// matching interface overload of the same object, which Dispose later clears.
        /// </summary>
        public override IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det> MapToDatabase => Mapper;
        mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => false;
        public override bool HasModified { get; }
        #endregion
        #region ctors
        public SanadDetPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion
        #region Get
        public async Task<List<Sanad_DetBusiness>> GetAllAsync(Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, CancellationToken token, string tranName = "")
        {
            // With an empty tranName the context is private to this call and is disposed in the
            // finally block; with a name it belongs to the caller's transaction and stays open.
            var dbcontext = await dbContext.GetContextAsync(tranName, 60000) as Acc_ModelContext;

            var monitoring = new JaegerMonitor(nameof(GetAllAsync));

            try
            {
                // The query is deferred and matches rows on AsGuid and AsType only; it runs inside
                // MapListAsync, which is awaited before the finally block can dispose the context.
                var lstQuery = dbcontext.Set<Sanad_Det>()
                              .Where(x => x.AsGuid == SanadGuid && x.AsType == SanadType);

                return await MapFromDatabase.MapListAsync(ContextGuid, lstQuery, null, tranName, token);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(nameof(GetAllAsync));
                monitoring.Dispose();
            }
        }
        #endregion
        #region Delete
        #endregion
        #region Save
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName)
        {
            // Saving is only allowed inside a named transaction, because the added or updated rows
            // stay pending in that shared context for the caller to commit.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // This check sits outside the try, so a null or empty list throws to the caller
            // instead of being returned in ret.
            if (items == null || !items.Any())
                throw new Exception("this is user log/ items is null or empty/ sender must changed");

            try
            {
                var dbcontext = await dbContext.GetContextAsync(tranName, 1800000);
                // Items are mapped and upserted one at a time in list order; AddOrUpdateAsync
                // receives the entity and its Guid, and each result is recorded in ret as
                // Modified.
                foreach (var item in items)
                {
                    // This throw is inside the try, so it is caught below and returned in ret;
                    // rows already handled for earlier items stay in the context.
                    if (item is null)
                        throw new ArgumentException("this is user log/item of list is null!");
                    var det = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(det, det.Guid), ReturnedState.Modified);
                }

            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext);
            }
            return ret;
        }
        /// <summary>
        /// Setting IsDisposed before base.Dispose makes a second call return early even if the base
        /// disposal threw; any exception is logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                this.IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
            }
        }

        /// <summary>
        /// Returns an empty ReturnedSaveFuncInfo on success and one carrying the exception on
        /// failure; callers must inspect it rather than rely on a throw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            var monitoring = new JaegerMonitor(nameof(RemoveRangeAsync));

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = await dbContext.GetContextAsync(tranName, 1800000);

                // ToList loads the matching rows into the context, because RemoveRange needs
                // tracked instances; nothing here calls SaveChanges, so the deletion takes effect
                // only when the caller's transaction saves.
                var det = dbcontext.Set<Sanad_Det>().Where(x => x.AsGuid == asGuid && x.AsType == asType)?.ToList();

                if (det != null && det.Any())
                    dbcontext.Set<Sanad_Det>().RemoveRange(det);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext);
            }
            finally
            {
                monitoring.Dispose();
            }
            return ret;
        }
        #endregion
        #region Mapper
        /// <summary>
        /// Implements both mapping directions so one object can be handed to MapperUtilities for
        /// either list conversion.
        /// </summary>
        class mapper : IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det>, IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness>
        {
            #region MapAsync
            public Task<Sanad_Det> MapAsync(string contextGuid, Sanad_DetBusiness source, Sanad_Det destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using declaration disposes the monitor when the method returns, on both the
                // null and the normal path.
                using var monitoring = new JaegerMonitor(nameof(MapAsync));

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When a destination is supplied its fields are overwritten in place, which
                    // lets an already tracked entity be updated rather than replaced.
                    if (destination == null)
                        destination = new Sanad_Det();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    // Field names differ between the layers: the business RowDesc is stored as
                    // Description.
                    destination.Description = source.RowDesc;
                    destination.Qt = source.Qt;

                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Serial = source.Serial;
                    destination.DateSarresid = source.DateSarresid;

                    destination.Ordinal = source.Ordinal;

                    // MetaData is stored as a JSON string written with saveType false; the reverse
                    // mapping reads it back as SanadDetMetaData.
                    destination.MetaData = Json.ToStringJson(source.MetaData, saveType: false);
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;
                    destination.TafsilGuid4 = source.TafsilGuid4;
                    
                }
                catch (Exception ext)
                {
                    Log.Error(ext, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            #endregion
            #region MapAsync
            /// <summary>
            /// Rebuilds a business object from a stored row, resolving the account references
            /// through async setters; a null row maps to null.
            /// </summary>
            public async Task<Sanad_DetBusiness> MapAsync(string contextGuid, Sanad_Det source, Sanad_DetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                var monitoring = new JaegerMonitor(nameof(MapAsync));

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // Ordinal is only passed through this constructor, so a caller-supplied
                    // destination keeps its own Ordinal.
                    if (destination == null)
                        destination = new Sanad_DetBusiness(contextGuid, EnSystem.Acc, source.AsGuid, source.AsType, source.Ordinal);

                    // ContextGuid is assigned even on a supplied destination so the object follows
                    // the context it was last loaded into.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    // SetMoeinGuidAsync takes the token before tranName, while the Tafsil setters
                    // take tranName first; keep this order when editing these calls.
                    await destination.SetMoeinGuidAsync(source.MoeinGuid, token, tranName);
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, tranName, token);

                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.Description;
                    destination.Qt = source.Qt;

                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Serial = source.Serial;
                    destination.DateSarresid = source.DateSarresid;

                    destination.MetaData = Json.FromJson<SanadDetMetaData>(source.MetaData);

                    // The second to fourth Tafsil references are resolved in sequence through
                    // their own setters, each awaited before the next.
                    await destination.SetTafsil2GuidAsync(source.TafsilGuid2, tranName, token);
                    await destination.SetTafsil3GuidAsync(source.TafsilGuid3, tranName, token);
                    await destination.SetTafsil4GuidAsync(source.TafsilGuid4, tranName, token);

                }
                catch (Exception ext)
                {
                    Log.Error(ext, "");
                    throw;
                }
                finally
                {
                    monitoring.Dispose();
                }

                return destination;
            }
            #endregion
            #region MapListAsync
            /// <summary>
            /// Both list conversions hand this mapper to MapperUtilities.MapListAsync, along with
            /// the context guid, the optional destination list, tranName and the value 20.
            /// </summary>
            public Task<List<Sanad_Det>> MapListAsync(string contextGuid, IEnumerable<Sanad_DetBusiness> source, List<Sanad_Det> destination = null, string tranName = "", CancellationToken token = default)
                => PacketParser.Mapping.MapperUtilities.MapListAsync<Sanad_DetBusiness, Sanad_Det>(source, contextGuid, this, destination, tranName, 20);

            public Task<List<Sanad_DetBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanad_Det> source, List<Sanad_DetBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => PacketParser.Mapping.MapperUtilities.MapListAsync<Sanad_Det, Sanad_DetBusiness>(source, contextGuid, this, destination, tranName, 20);
            #endregion

        }
        #endregion
    }
}
