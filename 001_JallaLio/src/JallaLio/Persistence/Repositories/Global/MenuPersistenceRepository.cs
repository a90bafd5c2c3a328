/*
 * Reads and writes Menu records and their menu item details through an Entity Framework Core
 * context that is looked up by transaction name. GetAsync loads one menu by Guid, maps it to a
 * business object, then appends the items loaded by a second repository built on the same context
 * holder. SaveAsync needs a transaction name. It upserts the menu, removes stored items that are
 * no longer in the business object's detail list, then saves the remaining items. UpdateAsync
 * moves a set of menus under a new MasterGuid. One nested mapper object handles both mapping
 * directions.
 */
using JallaLio.Model;
using EntityCache.Business.Global;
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
    internal class MenuPersistenceRepository
        : PersistenceRepository<MenuBusiness, Entities.Global.Menu>
        , IMenuRepository
    {
        #region Properties
        /// <summary>
        /// A single instance implements both mapper interfaces, so MapFromDatabase and
        /// MapToDatabase return the same object. Dispose sets it to null, so after Dispose both
        /// properties return null.
        /// </summary>
        private MenuPersistenceRepository.mapper Mapper { get; set; } = new();
        public override IItemAsyncMapper<Entities.Global.Menu, MenuBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<MenuBusiness, Entities.Global.Menu> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// These overrides report to the base class that Menu carries Status and Modified values,
        /// which the mapper copies in both directions.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// Built from the same ContextHolder as this repository, so item reads and writes that
        /// share a transaction name use the same context source as the menu row.
        /// </summary>
        MenuItemPersistenceRepository _detRepo;
        #endregion

        #region Ctore
        public MenuPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new MenuItemPersistenceRepository(db);
        }
        #endregion

        #region Dispose

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // Makes Dispose idempotent: a second call returns before touching the mapper or
                // the base class.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, so Dispose never throws from
                // this block.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region GetAsync

        public override async Task<MenuBusiness> GetAsync(Guid guid
            , CancellationToken token
            , string tranName
            )
        {
            // The context is fetched before the try. A failure here is neither logged by the catch
            // below nor followed by the finally's dispose.
            BaseModelContext dbBase = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Global_ModelContext dbcontext = (Global_ModelContext)dbBase;
            using (new JaegerMonitor("GetAsync"))
            {
                try
                {

                    Entities.Global.Menu item = await dbcontext.Menu
                        .SingleOrDefaultAsync(x => x.Guid == guid, cancellationToken: token)
                        .ConfigureAwait(false);
                    // A missing menu returns null without loading any items. The finally block
                    // still runs and disposes a context that has no transaction name.
                    if (item == null) return null;
                    MenuBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);

                    // Items are looked up by the menu's Guid and appended to the mapped object,
                    // because the mapper copies only the menu's own fields.
                    List<MenuItemBusiness> det1 = await _detRepo.GetAllAsync(guid, token, tranName).ConfigureAwait(false);
                    await ret.AddRangeToListSanadAsync(det1).ConfigureAwait(false);
                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Errors whose message text matches a user cancellation or a closed connection
                    // are rethrown as OperationCanceledException, so callers treat them the same
                    // as a cancelled token. Any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With no transaction name, the context belongs to this call and is disposed
                    // here. A named context belongs to the transaction and stays open for later
                    // calls.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion

        #region SaveAsync
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(MenuBusiness item, CancellationToken token, string tranName)
        {
            // Writes always go through a named transaction context. This method neither commits
            // nor disposes that context.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (new JaegerMonitor("SaveAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext dbBase = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Global_ModelContext dbcontext = (Global_ModelContext)dbBase;
                    // The Guid is assigned before mapping, so the entity row and the detail save
                    // below both use the same key.
                    if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                    Entities.Global.Menu mnu = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(mnu, mnu.Guid).ConfigureAwait(false));
                    // This step deletes stored items that are missing from DetailList. Example:
                    // stored A, B, C and DetailList B, C, D remove A only. A null DetailList gives
                    // an empty list, so every stored item for this menu is removed.
                    List<MenuItemBusiness> dbDetails = await _detRepo.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                    if (dbDetails != null && dbDetails.Any())
                    {
                        List<Guid> fromDB = dbDetails.Select(q => q.Guid)?.ToList();
                        List<Guid> detailGuids = item.DetailList?.Select(q => q.Guid).ToList() ?? new List<Guid>();
                        IEnumerable<Guid> toDelete = fromDB?.Where(q => !detailGuids.Contains(q));
                        if (toDelete != null && toDelete.Any())
                        {
                            foreach (Guid id in toDelete)
                            {
                                ret.AddReturnedValue(await _detRepo.RemoveAsync(id, token, tranName).ConfigureAwait(false));
                            }
                        }
                    }
                    MenuBusiness del = item;
                    // Only items with a non-empty Guid are passed to the item repository. For a
                    // DetailList of [B, Guid.Empty], only B is saved.
                    if (del?.DetailList?.Any(q => q.Guid != Guid.Empty) == true)
                    {
                        ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList.Where(q => q.Guid != Guid.Empty).ToList(), item.Guid, token, tranName).ConfigureAwait(false));
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // The exception is added to ret and then rethrown, so on failure the caller
                    // receives the exception rather than ret.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Each Guid that FindAsync resolves gets masterGuid and is upserted. Guids with no row are
        /// skipped silently. Unlike SaveAsync, every exception here, cancellation included, is
        /// logged and returned inside the result instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAsync(Guid masterGuid, List<Guid> guids
            , CancellationToken token
            , string tranname
            )
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                using (new JaegerMonitor("UpdateAsync"))
                {
                    BaseModelContext dbBase = await dbContext.GetContextAsync(tranname).ConfigureAwait(false);
                    Global_ModelContext dbcontext = (Global_ModelContext)dbBase;
                    foreach (Guid gu in guids)
                    {
                        Entities.Global.Menu mnu = await dbcontext.Menu.FindAsync(gu).ConfigureAwait(false);
                        if (mnu == null) continue;
                        mnu.MasterGuid = masterGuid;
                        await dbcontext.AddOrUpdateAsync(mnu, mnu.Guid).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion

        #region Mapper
        /// <summary>
        /// Copies the same eight scalar fields in each direction. DetailList is not mapped here:
        /// the repository loads and saves items through the item repository.
        /// </summary>
        private class mapper
            : IItemAsyncMapper<MenuBusiness, Entities.Global.Menu>
            , IItemAsyncMapper<Entities.Global.Menu, MenuBusiness>
        {
            #region Business To Database

            /// <summary>
            /// Business to entity. A null source gives a completed task holding null.
            /// </summary>
            public Task<Entities.Global.Menu> MapAsync(string contextGuid, MenuBusiness source, Entities.Global.Menu destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten field by field. Otherwise a new entity
                    // is created.
                    if (destination == null)
                        destination = new Entities.Global.Menu();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.RowCount = source.RowCount;
                    destination.ColumnCount = source.ColumnCount;
                    destination.Title = source.Title;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Applies the same message-based translation to OperationCanceledException as
                    // the repository methods. Other errors are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            #endregion

            #region Database To Business

            /// <summary>
            /// Entity to business. This mirrors the method above, field for field.
            /// </summary>
            public Task<MenuBusiness> MapAsync(string contextGuid, Entities.Global.Menu source, MenuBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new MenuBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.RowCount = source.RowCount;
                    destination.ColumnCount = source.ColumnCount;
                    destination.Title = source.Title;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            #endregion

            #region MapList

            public Task<List<Entities.Global.Menu>> MapListAsync(string contextGuid, IEnumerable<MenuBusiness> source, List<Entities.Global.Menu> destination = null
                , string tranName = ""
                , CancellationToken token = default
                )
            {
                // The cast of this selects the business-to-entity implementation for
                // MapperUtilities, which runs at most 20 mapping tasks at a time.
                return MapperUtilities.MapListAsync((IEnumerable<MenuBusiness>)source, contextGuid, (IItemAsyncMapper<MenuBusiness, Entities.Global.Menu>)this, destination, tranName: tranName, maxParalelAsyncTasks: 20);
            }

            public Task<List<MenuBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Global.Menu> source, List<MenuBusiness> destination = null
                , string tranName = ""
                , CancellationToken token = default
                )
            {
                // Here the cast selects the entity-to-business implementation, with the same limit
                // of 20 concurrent tasks.
                return MapperUtilities.MapListAsync((IEnumerable<Entities.Global.Menu>)source, contextGuid, (IItemAsyncMapper<Entities.Global.Menu, MenuBusiness>)this, destination, tranName: tranName, maxParalelAsyncTasks: 20);
            }

            #endregion

        } //mapper

        #endregion

    }
}
