/*
 * Converts menu items between business objects and database entities, and saves or deletes them
 * inside a named transaction context. The nested mapper copies the fields in both directions, and
 * the repository exposes one instance of it through both mapping properties. SaveAsync maps each
 * business item to a new entity, sets its master guid and adds or updates it. RemoveAsync loads
 * the rows with a given guid and marks them for removal. Both methods report failures inside the
 * returned result instead of throwing, except for a missing transaction name.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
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
        /// One class implements both mapping directions, so a single instance serves as
        /// MapFromDatabase and as MapToDatabase.
        /// </summary>
        private class mapper : IItemAsyncMapper<MenuItemBusiness, MenuItem>, IItemAsyncMapper<MenuItem, MenuItemBusiness>
        {
            public Task<MenuItem> MapAsync(string contextGuid, MenuItemBusiness source, MenuItem destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a null result, and any destination passed in is ignored.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A caller can pass an existing entity to have it overwritten in place.
                    // Otherwise a new one is created.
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
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Failures with either of these messages become OperationCanceledException, so
                    // callers see the same exception as for a cancelled token. Any other failure
                    // is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<MenuItemBusiness> MapAsync(string contextGuid, MenuItem source, MenuItemBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        // A new business object gets the mapper's contextGuid and null as its
                        // second argument.
                        destination = new MenuItemBusiness(contextGuid, null);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Type = source.Type;
                    destination.TypeGuid = source.TypeGuid;
                    // Ordinal is the only field set through SetOrdinalChange, tagged with
                    // EnSystem.Client and this mapper, rather than by plain assignment.
                    destination.SetOrdinalChange(EnSystem.Client, source.Ordinal, this);
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<MenuItem>> MapListAsync(string contextGuid, IEnumerable<MenuItemBusiness> source, List<MenuItem> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // List mapping delegates to MapperUtilities, passing this mapper for the per-item
                // work together with the value 20.
                return MapperUtilities.MapListAsync<MenuItemBusiness, MenuItem>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<MenuItemBusiness>> MapListAsync(string contextGuid, IEnumerable<MenuItem> source, List<MenuItemBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync<MenuItem, MenuItemBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Both properties return the Mapper instance, so after Dispose both return null.
        /// </summary>
        public override IItemAsyncMapper<MenuItem, MenuItemBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<MenuItemBusiness, MenuItem> MapToDatabase => Mapper;

        /// <summary>
        /// The property has a setter so that Dispose can clear it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        private bool _disposed = false;

        public MenuItemPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        public override void Dispose()
        {
            try
            {
                // The flag makes Dispose run its work once; a second call returns before
                // base.Dispose. Exceptions during disposal are logged and swallowed.
                if (_disposed == true)
                    return;
                _disposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The transaction name selects the database context, so null or empty fails at once,
            // before any monitoring starts.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    List<MenuItem> records;
                    var contextObj = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    // If the context is not a Global_ModelContext, dbcontext is null and the query
                    // throws, which ends up in the catch below.
                    var dbcontext = contextObj as Global_ModelContext;
                    records = await dbcontext.MenuItems.Where(x => x.Guid == guid).ToListAsync(token).ConfigureAwait(false);

                    // No matching rows means nothing is removed and ret holds no error.
                    // RemoveRange only marks the rows, and this method makes no SaveChanges call.
                    if (records != null && records.Any())
                    {
                        dbcontext.MenuItems.RemoveRange(records);
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Errors are logged and added to ret rather than rethrown, so callers must
                    // inspect ret to detect a failed removal.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<MenuItemBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Null or empty input skips the context lookup and returns an empty result.
                    // Count() enumerates items once before the loop enumerates them again.
                    if (items != null && items?.Count() > 0)
                    {
                        var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                        foreach (MenuItemBusiness item in items)
                        {
                            // Each item is always mapped onto a new MenuItem, so no previously
                            // loaded entity is reused here.
                            var destination = await MapToDatabase.MapAsync(ContextGuid, item, new MenuItem(), tranName, token).ConfigureAwait(false);
                            // The masterGuid argument overrides the MasterGuid value the mapper
                            // copied from the item.
                            destination.MasterGuid = masterGuid;
                            // The entity is added or updated under the item's Guid, and each
                            // outcome is added to ret. An exception stops the loop, but the
                            // results of earlier items stay in ret.
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(destination, item.Guid).ConfigureAwait(false));
                        }
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
