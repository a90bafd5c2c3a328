/*
 * Persists TolidMavad records by giving PersistenceMasterRepository a nested two-way mapper that
 * serves both MapFromDatabase and MapToDatabase. Loading creates or fills a TolidMavadBusiness for
 * the context guid. It first sets ProductGuid and DepotGuid through awaited setters that take
 * EnSystem.Accounting and the transaction name, then copies the plain fields. Saving reads those
 * two guids back through getters and stamps Modified with the current time. Lists go through
 * MapperUtilities.MapListAsync with the same mapper, and Dispose drops the mapper once.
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
    internal class TolidMavadPersistenceRepository : PersistenceMasterRepository<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness, JallaLio.Entities.Accounting.Tolid.TolidMavad>, EntityCache.Core.Repository.Accounting.Tolid.ITolidMavadRepository
    {
        /// <summary>
        /// Guards Dispose so that the mapper is cleared and the base is disposed at most once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Returns the single nested mapper, or null once Dispose has run.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.TolidMavad, EntityCache.Business.Accounting.Tolid.TolidMavadBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness, TolidMavad> MapToDatabase => this.Mapper;
        mapper Mapper { get; set; } = new mapper();
        public TolidMavadPersistenceRepository(ContextHolder dbContext) : base(dbContext) { }
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) { return; }
                // The flag is raised before base.Dispose, so a failure in the base is logged and
                // swallowed, and a later call will not try again.
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Field lists in the two MapAsync methods must stay in step; a field missing from one side
        /// is dropped on a round trip.
        /// </summary>
        class mapper : IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.TolidMavad, EntityCache.Business.Accounting.Tolid.TolidMavadBusiness>, IItemAsyncMapper<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness, JallaLio.Entities.Accounting.Tolid.TolidMavad>
        {
            /// <summary>
            /// This direction is a real async method because the product and depot setters are
            /// awaited; the write direction wraps its result in Task.FromResult.
            /// </summary>
            public async Task<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness> MapAsync(string contextGuid, JallaLio.Entities.Accounting.Tolid.TolidMavad source, EntityCache.Business.Accounting.Tolid.TolidMavadBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null and ignores any destination passed in.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A destination passed in is filled in place; otherwise a new business object
                    // is bound to contextGuid.
                    destination ??= new EntityCache.Business.Accounting.Tolid.TolidMavadBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    // Modified is copied from the stored record when loading; it is set to the
                    // time of mapping only when writing back to the database.
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    // Product and depot are set through methods that take EnSystem.Accounting and
                    // tranName, and they run before the plain fields. If either one throws, a
                    // destination passed in is left with only Guid, Modified and MasterGuid
                    // updated, and the exception is logged and rethrown.
                    await destination.SetProductGuid(source.ProductGuid, EnSystem.Accounting,tranName);
                    await destination.SetDepotGuid(source.DepotGuid, EnSystem.Accounting,tranName);
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    // A null Description is normalised to an empty string on load and again on
                    // save.
                    destination.Description = source.Description ?? "";
                    destination.V2Guid = source.V2Guid;
                    destination.V2Price = source.V2Price;
                    // RowSum is copied as stored, not recomputed from Quantity and Price, so
                    // whatever total was saved comes back unchanged.
                    destination.RowSum = source.RowSum;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.TolidFormulaIndex = source.TolidFormulaIndex;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            public Task<TolidMavad> MapAsync(string contextGuid, TolidMavadBusiness source, JallaLio.Entities.Accounting.Tolid.TolidMavad destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // An entity passed in is overwritten in place; otherwise a new one is created.
                    destination ??= new JallaLio.Entities.Accounting.Tolid.TolidMavad();
                    destination.Guid = source.Guid;
                    // DateTime.Now stamps the local time of this write, replacing whatever
                    // Modified the business object held.
                    destination.Modified = DateTime.Now;
                    destination.MasterGuid = source.MasterGuid;
                    // The guids are read back through GetProductGuid and GetDepotGuid, the
                    // counterparts of the setters used on load, and these are called without
                    // awaiting.
                    destination.ProductGuid = source.GetProductGuid();
                    destination.DepotGuid = source.GetDepotGuid();
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.Description = source.Description ?? "";
                    destination.V2Guid = source.V2Guid;
                    destination.V2Price = source.V2Price;
                    destination.RowSum = source.RowSum;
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

            public Task<List<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Accounting.Tolid.TolidMavad> source, List<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // MapperUtilities receives this mapper with tranName and the fixed 20 unchanged,
                // so the setters above see the same transaction name for each item.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<TolidMavad>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Accounting.Tolid.TolidMavadBusiness> source, List<JallaLio.Entities.Accounting.Tolid.TolidMavad> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The save direction delegates to MapperUtilities in the same way, passing this
                // mapper and the same arguments.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
