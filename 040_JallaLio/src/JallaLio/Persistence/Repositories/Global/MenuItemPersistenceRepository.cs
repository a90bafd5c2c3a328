/*
 * Stores menu items that belong to a master record, mapping between MenuItemBusiness and the
 * stored MenuItem through one private two-way mapper. SaveAsync requires a transaction name and
 * opens the database context for it once. It then maps each item into a fresh MenuItem, stamps it
 * with the given master Guid and calls AddOrUpdateAsync keyed by the item's Guid. Each outcome is
 * collected in one ReturnedSaveFuncInfo. Failures other than thread aborts are logged and added to
 * that result instead of being thrown. Dispose drops the mapper, after which both mapping
 * properties return null.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Global;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using EntityCache.Persistence.Repositories.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Global
{
    internal class MenuItemPersistenceRepository : PersistenceMasterRepository<MenuItemBusiness, MenuItem>, IMenuItemRepository
    {
        /// <summary>
        /// Guards Dispose so that a repeated call does nothing.
        /// </summary>
        private bool _disposed = false;

        #region IRepository
        public override IItemAsyncMapper<MenuItem, MenuItemBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<MenuItemBusiness, MenuItem> MapToDatabase => Mapper;
        #endregion IRepository

        public MenuItemPersistenceRepository(ContextHolder dbContext) : base(dbContext) { }
        private mapper Mapper { get; set; } = new mapper();

        public override void Dispose()
        {
            try
            {
                if (_disposed) return;
                _disposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async override Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<MenuItemBusiness> items, Guid masterGuid, short trycount = 1, CancellationToken token = default, string tranName = "")
        {
            // A null or empty tranName throws here, outside the try, so it reaches the caller
            // instead of being recorded in ret.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor monitor = new(nameof(SaveAsync));
            ReturnedSaveFuncInfo ret = new();

            try
            {
                // With null or no items, no context is opened and an empty result is returned.
                // Count() walks the sequence once before the foreach walks it again.
                if (items != null && items?.Count() > 0)
                {
                    // One context is fetched for the transaction and shared by every item in the
                    // loop.
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName, returnMethodName: nameof(SaveAsync));

                    foreach (MenuItemBusiness item in items)
                    {
                        // A new MenuItem is passed in, so each row is built fresh rather than
                        // reusing a previous object.
                        MenuItem m = await MapToDatabase.MapAsync(ContextGuid, item, new MenuItem(), tranName: tranName, token: token);
                        // This overrides the MasterGuid the mapper copied from the item. For
                        // example, an item holding master A saved with masterGuid B is stored
                        // under B.
                        m.MasterGuid = masterGuid;
                        // Results are added one by one. If an item throws, results already added
                        // remain in ret and the remaining items are skipped.
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(m, item.Guid));
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in the result, so callers must inspect ret to detect
                // failure.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #region class
        private class mapper : IItemAsyncMapper<MenuItemBusiness, MenuItem>, IItemAsyncMapper<MenuItem, MenuItemBusiness>
        {
            public Task<MenuItem> MapAsync(string contextGuid, MenuItemBusiness source, MenuItem destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new MenuItem();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Type = source.Type;
                    destination.TypeGuid = source.TypeGuid;
                    destination.Ordinal = source.Ordinal;
                    // SaveAsync replaces this value with its masterGuid argument.
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<MenuItemBusiness> MapAsync(string contextGuid, MenuItem source, MenuItemBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        // A new business object is tied to the caller's contextGuid.
                        destination = new MenuItemBusiness(contextGuid);
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Type = source.Type;
                    destination.TypeGuid = source.TypeGuid;
                    // Ordinal is applied through SetOrdinalChange, passing EnSystem.Accounting and
                    // this mapper, rather than assigned directly. The opposite direction reads
                    // Ordinal as a plain property.
                    destination.SetOrdinalChange(EnSystem.Accounting, source.Ordinal, this, default);
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<List<MenuItem>> MapListAsync(string contextGuid, IEnumerable<MenuItemBusiness> source, List<MenuItem> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Hands the whole sequence and this mapper to MapperUtilities.MapListAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<MenuItemBusiness>> MapListAsync(string contextGuid, IEnumerable<MenuItem> source, List<MenuItemBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

        }
        #endregion
    }
}
