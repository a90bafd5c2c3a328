/*
 * Models a menu grid with a row count, a column count and a type. The menu owns an ordered list of
 * MenuItemBusiness details and is saved through the cache repository that ClsCache.GetCache finds
 * for ContextGuid. Details enter the list through AddToListAsync, which stamps the menu's Guid on
 * each one and subscribes to its disposal and ordinal events. Because of those subscriptions,
 * removing a detail renumbers the rest, and changing a detail's ordinal swaps it with the detail
 * already in the target slot. Static factories build new menus prefilled from product groups, from
 * a product list or with one blank item, and SaveAsync validates the grid size before writing
 * inside a transaction.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Entities.Interfaces.Sanad;
using PacketParser.EventArgs.Sanad;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public class MenuBusiness :
        IMenu,
        IHasGuid,
        IHasModified,
        IHasStatus,
        IHasJustGuid,
        IHasContext
    {
        /// <summary>
        /// Backing store for DetailList. It stays null until ClearList, AddToListAsync or
        /// AddRangeToListSanadAsync creates it, so DetailList returns null on a freshly constructed
        /// menu.
        /// </summary>
        List<MenuItemBusiness> _detList;

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public string Title { get; set; } = "";
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public string Description { get; set; } = "";
        public string ContextGuid { get; set; }
        public EnMenuType Type { get; set; }
        public IReadOnlyList<MenuItemBusiness> DetailList => _detList;
        public event Func<object, System.EventArgs, Task> OnItemChanged;
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;

        /// <summary>
        /// ContextGuid picks the ClsCache instance that every repository and transaction call in
        /// this class goes through.
        /// </summary>
        public MenuBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<IEnumerable<MenuBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // The Menu repository is cast to INoGuidRepository to reach its parameterless
            // GetAllAsync, so this throws InvalidCastException if that repository does not
            // implement it.
            return ((INoGuidRepository<MenuBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.Menu).GetAllAsync(token, tranName);
        }
        public static Task<MenuBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Menu.GetAsync(guid, token, tranName);
        }

        public async Task AddRangeToListSanadAsync(List<MenuItemBusiness> dets, bool appendCurrentItems = false)
        {
            try
            {
                if (_detList == null) _detList = new List<MenuItemBusiness>();
                // When not appending, the existing details are disposed and dropped before the new
                // ones are added, so the list ends up holding exactly the details in dets.
                if (appendCurrentItems == false) ClearList();
                foreach (var det in dets)
                    await AddToListAsync(det);
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public void ClearList()
        {
            try
            {
                // Disposal runs over a snapshot copy, so the loop is unaffected if disposing a
                // detail changes _detList through Det_OnDisposed. The list is then replaced with a
                // fresh empty one.
                var dets = _detList?.Any() == true ? _detList.ToList() : null;
                if (dets != null)
                    foreach (var det in dets)
                        det?.Dispose();
                _detList = new List<MenuItemBusiness>();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        public Task<MenuItemBusiness> AddToListAsync(MenuItemBusiness det, CancellationToken token = default)
        {
            try
            {
                // Failures are logged rather than rethrown, and the same det is handed back
                // whether or not it was added.
                if (det == null) return null;
                if (_detList == null) _detList = new List<MenuItemBusiness>();
                // Each added detail is tied to this menu's current Guid. The disposal and ordinal
                // handlers keep the list compact and the ordinals unique.
                det.MasterGuid = Guid;
                det.OnDisposed += Det_OnDisposed;
                det.OnOrdinalChanged += Det_OnOrdinalChanged;
                _detList.Add(det);
                if (OnItemChanged != null) PacketParser.Utilities.RaiseEvent(OnItemChanged, this, new System.EventArgs(), token);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return Task.FromResult(det);
        }
        private Task Det_OnDisposed(object sender, System.EventArgs e)
        {
            try
            {
                // Null entries and the disposed sender are removed from the list. The remaining
                // details are then renumbered from 1 in list order. For example, ordinals 1,2,3,4
                // with the second disposed become 1,2,3.
                if (_detList?.ToList()?.Any() == true)
                    foreach (var p in _detList?.ToList()?.Where(p => p == null || p == sender)?.ToList() ?? new List<MenuItemBusiness>())
                        p?.Dispose();
                _detList?.RemoveAll(p => p == null || p == sender);
                for (int i = 0; i < _detList.Count(); i++)
                    _detList[i].Ordinal = i + 1;
                if (OnItemChanged != null) PacketParser.Utilities.RaiseEvent(OnItemChanged, this, new System.EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it names the transaction
            // with a new Guid, begins it, and settles it in finally. A caller who passes a name
            // keeps control of their own transaction.
            var autoTran = string.IsNullOrEmpty(tranName); if (autoTran) tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Validation errors do not stop the save. They are gathered into ret, and
                // ret.HasError is what TransactionDestiny later receives, so the transaction's
                // outcome follows the combined result of validation, begin and save.
                ret.AddReturnedValue(CheckValidation());
                if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName)); transactionHasBeenCreated = true; }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Menu.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally { if (autoTran && transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true)); }
            // Exceptions are logged and folded into ret instead of being thrown, so callers must
            // inspect the returned info.
            return ret;
        }

        private ReturnedSaveFuncInfo CheckValidation()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A grid may have at most 8 rows and 3 columns. For example, RowCount 9 or
                // ColumnCount 4 produces an error, while 8 by 3 passes.
                if (RowCount > 8 || ColumnCount > 3)
                    ret.AddError("کاربر گرامی، حداکثر تعداد سطرها 8 و حداکثر تعداد ستون ها 3 ستون می باشد");
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }

        public async static Task<MenuBusiness> GenerateWithDefualtsAsync(string contextGuid, EnMenuType type = EnMenuType.POS, Guid? guid = null, int rowCount = 0, int columnCount = 0, CancellationToken token = default)
        {
            try
            {
                MenuBusiness item = new MenuBusiness(contextGuid);
                // A null or Guid.Empty argument leaves the menu's Guid at its default.
                if (guid.HasValue && guid != Guid.Empty) item.Guid = guid.Value;
                item.RowCount = rowCount;
                item.ColumnCount = columnCount;
                item.Type = type;

                // The single starter item gets ordinal 1 and an empty Guid. AddToListAsync then
                // sets its MasterGuid to the menu's Guid.
                var newDet = new MenuItemBusiness(contextGuid, item)
                {
                    Guid = Guid.Empty,
                    Modified = DateTime.Now,
                    Ordinal = 1,
                    Status = true
                };

                await item.AddToListAsync(newDet, token);

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async static Task<MenuBusiness> GenerateGroupDefualtsAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                MenuBusiness item = new MenuBusiness(contextGuid);
                item.Guid = Guid.NewGuid();
                item.RowCount = 5;
                item.ColumnCount = 2;
                item.Type = EnMenuType.POS;

                // Group menus depend on a current cashier, and an exception is thrown when none is
                // found.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null) throw new Exception("Current Cashier is null");

                var user = await cashier.GetUserAsync(token);
                var access = user.UserAccess.PrdGroupListGuid;

                var filter = new ProductGroupFilter()
                {
                    System = EnSystem.POS,
                    LoadParentWithGuidEmpty = false,
                };
                var allGroups = await PrdGroupBusiness.GetAllAsync(contextGuid, filter, token);

                await ProductCompactBusiness.GetAllAsync(contextGuid, EnSystem.POS, null, token);
                // Keeps only the groups whose Description contains any digit from 1 to 9, ordered
                // by Description and then by Name.
                var validGroups = allGroups?
                    .Where(q => q.Description.Contains("1") || q.Description.Contains("2") ||
                    q.Description.Contains("3") || q.Description.Contains("4") ||
                    q.Description.Contains("5") || q.Description.Contains("6") ||
                    q.Description.Contains("7") || q.Description.Contains("8") ||
                    q.Description.Contains("9"))
                    .OrderBy(q => q.Description)
                    .ThenBy(q => q.Name)
                    .ToList();

                // If the digit filter leaves no groups, the first 10 groups in their loaded order
                // are used instead. If even that yields nothing, the menu is returned with no
                // details.
                if (validGroups?.Count <= 0) validGroups = allGroups?.Take(10)?.ToList();

                if (validGroups == null || !validGroups.Any()) return item;

                // A single ordinal counter runs across all groups. For example, two groups that
                // expand to 2 and 1 entries give ordinals 1, 2 and 3.
                var ordinal = 1;
                foreach (var group in validGroups)
                {
                    // Each selected group is expanded into itself plus its child groups, and every
                    // entry becomes a Group-type menu item pointing at that group's Guid.
                    var grpAndTheirChilds = await group.GetGroupAndChildsAsync(EnSystem.POS, token, true);

                    foreach (var grp in grpAndTheirChilds)
                    {
                        await item.AddToListAsync(new MenuItemBusiness(contextGuid, item)
                        {
                            Guid = Guid.NewGuid(),
                            MasterGuid = item.Guid,
                            Modified = DateTime.Now,
                            Ordinal = ordinal++,
                            Status = true,
                            Type = EnMenuItemType.Group,
                            TypeGuid = grp.Guid
                        }, token);
                    }
                }

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// تولید نمونه 
        /// </summary>
        /// <returns></returns>
        public async static Task<MenuBusiness> GenerateProductDefualtsAsync(string contextGuid, List<ProductCompactBusiness> prdList, CancellationToken token = default)
        {
            try
            {
                MenuBusiness item = new MenuBusiness(contextGuid);
                item.Guid = Guid.NewGuid();
                item.RowCount = 6;
                item.ColumnCount = 3;
                item.Type = EnMenuType.POS;

                // With a null or empty product list, the menu is returned without ever creating
                // its detail list.
                if (prdList?.Any() != true) return item;

                // Each product becomes one item with TypeGuid set to the product's Guid, numbered
                // 1 to n in the list's order.
                var ordinal = 1;
                foreach (ProductCompactBusiness prd in prdList)
                {
                    await item.AddToListAsync(new MenuItemBusiness(contextGuid, item)
                    {
                        Guid = Guid.NewGuid(),
                        MasterGuid = item.Guid,
                        Modified = DateTime.Now,
                        Ordinal = ordinal++,
                        Status = true,
                        Type = EnMenuItemType.Group,
                        TypeGuid = prd.Guid
                    }, token);
                }

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        private Task Det_OnOrdinalChanged(object sender, OrdinalChangedEventArgs e)
        {
            try
            {
                // Moves to the same ordinal and moves from a negative old ordinal are ignored.
                if (e.OldOrdinal == e.NewOrdinal || e.OldOrdinal < 0)
                    return Task.CompletedTask;
                // Another detail already holding the target ordinal is given the mover's old
                // ordinal, which swaps the two. For example, moving A from 3 to 1 sends the detail
                // at 1 to 3.
                var newSanadDet = DetailList?.FirstOrDefault(p => p?.Ordinal == e.NewOrdinal && p.Guid != e.DetailGuid);
                if (newSanadDet != null) newSanadDet.SetOrdinalChange(((DisposedEventArgs)e).System, e.OldOrdinal, sender);

                // The change is then forwarded to this menu's subscribers with the original sender
                // and arguments.
                if (OnOrdinalChanged != null) PacketParser.Utilities.RaiseEvent(OnOrdinalChanged, sender, e);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return Task.CompletedTask;
        }
    }
}
