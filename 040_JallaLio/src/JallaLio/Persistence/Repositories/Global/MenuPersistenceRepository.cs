/*
 * Loads and saves menu records together with their item rows, converting between the stored Menu
 * entity and MenuBusiness through a nested two-way mapper. GetAsync reads one menu by Guid, maps
 * it, then asks a companion item repository built on the same context holder for that menu's items
 * and attaches them. SaveAsync needs a named transaction: it upserts the menu row, deletes the
 * menu's stored items and re-inserts the current detail list, gathering each step's outcome into
 * one result object.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global;

internal class MenuPersistenceRepository : PersistenceRepository<MenuBusiness, Menu>, IMenuRepository
{
    public override IItemAsyncMapper<Menu, MenuBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<MenuBusiness, Menu> MapToDatabase => Mapper;

    /// <summary>
    /// Dispose sets this to null, after which both mapping properties above return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    /// <summary>
    /// Built from the same context holder in the constructor, so item reads and writes resolve
    /// contexts by the same transaction name as the menu.
    /// </summary>
    MenuItemPersistenceRepository _detRepo;
    public MenuPersistenceRepository(ContextHolder db) : base(db)
    {
        _detRepo = new MenuItemPersistenceRepository(db);
    }

    public override bool HasStatus => true;
    public override bool HasModified => true;

    #region Dispose
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // The flag makes repeat calls no-ops and is set before base.Dispose, so a throwing
            // base still leaves the object marked disposed; the exception is logged and swallowed.
            if (IsDisposed) return;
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
    public override async Task<MenuBusiness> GetAsync(Guid guid, CancellationToken token = default, string tranName = "")
    {
        // The finally block disposes this context only when no transaction name was passed; inside
        // a named transaction it is left open for the caller.
        var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Global_ModelContext;
        using var monitor = new JaegerMonitor();
        try
        {
            // SingleOrDefaultAsync returns null when no row matches and throws when more than one
            // row shares the Guid.
            var item = await dbContext.Menu.SingleOrDefaultAsync(x => x.Guid == guid, cancellationToken: token);
            if (item == null)
                return null;
            var ret = await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token);

            // Items are looked up by the menu's Guid as their parent key.
            var dets = await _detRepo.GetAllAsync(guid, token, tranName);
            await ret.AddRangeToListSanadAsync(dets);
            return ret;
        }
        catch(ThreadAbortException) { throw; }
        catch (Exception e) { Log.Error(e, ""); throw; }
        finally { if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync("GetAsync"); }
    }

    public override async Task<ReturnedSaveFuncInfo> SaveAsync(MenuBusiness item, short tryCount, CancellationToken token = default, string tranName = "")
    {
        // A transaction name is required because the upsert, item removal and item insert below
        // must share one named context.
        if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName"); using var monitor = new JaegerMonitor();
        var retFunc = new ReturnedSaveFuncInfo();
        // Failures other than ThreadAbortException are logged and stored in retFunc instead of
        // thrown, so callers must inspect the returned info.
        try
        {
            var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Global_ModelContext;
            // A new menu gets its Guid before mapping so the items saved below are keyed to it.
            if (item.Guid == Guid.Empty)
                item.Guid = Guid.NewGuid();
            var entryToDb = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
            var res = retFunc;

            res.AddReturnedValue(await dbContext.AddOrUpdateAsync(entryToDb, entryToDb.Guid));
            // Items are replaced, not merged: a menu stored with 3 items and saved with 2 in
            // DetailList ends with just those 2.
            res.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
            // The insert runs only if at least one detail has a non-empty Guid; then the whole
            // list is passed on, otherwise the menu is left with no items after the removal.
            if (item?.DetailList?.Any(q => q.Guid != Guid.Empty) == true)
                res.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList.ToList(), item.Guid, tryCount, token, tranName));

            dbContext = null;
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception e) { Log.Error(e, ""); retFunc.AddReturnedValue(e); }
        return retFunc;
    }

    /// <summary>
    /// Both directions copy the same seven scalar fields; the item list is not mapped here and is
    /// attached separately by GetAsync.
    /// </summary>
    class mapper : IItemAsyncMapper<MenuBusiness, Menu>, IItemAsyncMapper<Menu, MenuBusiness>
    {
        public Task<Menu> MapAsync(string contextGuid, MenuBusiness source, Menu destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination object was passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is updated in place rather than replaced.
                destination ??= new Menu();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.RowCount = source.RowCount;
                destination.ColumnCount = source.ColumnCount;
                destination.Title = source.Title;
}
            catch (Exception e) { Log.Error(e, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<MenuBusiness> MapAsync(string contextGuid, Menu source, MenuBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // New business objects are created with the caller's context Guid.
                destination ??= new MenuBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.RowCount = source.RowCount;
                destination.ColumnCount = source.ColumnCount;
                destination.Title = source.Title;
}
            catch (Exception e) { Log.Error(e, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<Menu>> MapListAsync(string contextGuid, IEnumerable<MenuBusiness> source, List<Menu> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each element is mapped through this class's single-item overload; the cancellation
            // token is not passed on.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<MenuBusiness>> MapListAsync(string contextGuid, IEnumerable<Menu> source, List<MenuBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

}
