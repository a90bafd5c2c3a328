/*
 * Persists TolidHazine records by giving PersistenceMasterRepository a nested two-way mapper. The
 * same mapper instance serves both MapFromDatabase and MapToDatabase. Loading turns a stored
 * TolidHazine into a TolidHazineBusiness bound to a context guid. Saving turns the business object
 * back into an entity stamped with the current time. List mapping is handed to
 * MapperUtilities.MapListAsync, with this mapper as the item mapper, and Dispose drops the mapper
 * once.
 */
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Persistence.DbContextHolderNs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Cache.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;

using System.Collections.Generic;
using System.Linq.Expressions;

using System.Threading;
using System.Threading.Tasks;
using TSMain.ClientManagement;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidHazinePersistenceRepository : PersistenceMasterRepository<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness, JallaLio.Entities.Accounting.Tolid.TolidHazine>, EntityCache.Core.Repository.Accounting.Tolid.ITolidHazineRepository
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls return at once instead of disposing the
        /// base a second time.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Both directions return the one nested mapper, which implements both IItemAsyncMapper
        /// interfaces; after Dispose clears Mapper, both properties return null.
        /// </summary>
        public override IItemAsyncMapper<TolidHazine, EntityCache.Business.Accounting.Tolid.TolidHazineBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness,TolidHazine> MapToDatabase => this.Mapper;
        mapper Mapper { get; set; } = new mapper();
        public TolidHazinePersistenceRepository(ContextHolder dbContext) : base(dbContext) { }
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) { return; }
                _isDisposed = true;
                Mapper = null;
                // The flag is raised before base.Dispose, so if the base throws, the exception is
                // only logged and a later call will not retry.
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Each field is copied one for one, so a field added to the entity or business type must
        /// be added to both MapAsync methods or it is lost on a round trip.
        /// </summary>
        class mapper : IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.TolidHazine, EntityCache.Business.Accounting.Tolid.TolidHazineBusiness>, IItemAsyncMapper<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness, JallaLio.Entities.Accounting.Tolid.TolidHazine>
        {
            public Task<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness> MapAsync(string contextGuid, TolidHazine source, TolidHazineBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result even when a destination was passed in, and
                    // that object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination passed in is filled in place and returned; otherwise a new
                    // business object is created for the given context guid.
                    destination ??= new EntityCache.Business.Accounting.Tolid.TolidHazineBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    // Modified is copied from the stored record when loading; it is set to the
                    // time of mapping only when writing back to the database.
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Price = source.Price;
                    // A null Description becomes an empty string in both directions, so neither
                    // side carries null here.
                    destination.Description = source.Description ?? "";
                    destination.Type = source.Type;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.TolidFormulaIndex = source.TolidFormulaIndex;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Errors are logged and rethrown, so callers still see the original exception.
                    throw;
                }

                // The mapping itself is synchronous; Task.FromResult only adapts the result to the
                // async interface.
                return Task.FromResult(destination);
            }

            public Task<TolidHazine> MapAsync(string contextGuid, TolidHazineBusiness source, JallaLio.Entities.Accounting.Tolid.TolidHazine destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // An entity passed in is overwritten in place; otherwise a fresh one is
                    // created.
                    destination ??= new JallaLio.Entities.Accounting.Tolid.TolidHazine();
                    destination.Guid = source.Guid;
                    // DateTime.Now is local time, so each write-back stamps Modified with the
                    // local clock, not UTC.
                    destination.Modified = DateTime.Now;
                    destination.MasterGuid = source.MasterGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Price = source.Price;
                    destination.Description = source.Description ?? "";
                    destination.Type = source.Type;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.TolidFormulaIndex = source.TolidFormulaIndex;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidHazine> source, List<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // tranName and the fixed 20 are passed through to MapperUtilities unchanged.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<TolidHazine>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Accounting.Tolid.TolidHazineBusiness> source, List<JallaLio.Entities.Accounting.Tolid.TolidHazine> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The write direction uses the same delegation and passes the same arguments.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
