/*
 * Holds a menu, with its grid size, and an ordered list of menu items, and keeps that list
 * consistent as items are added, disposed or reordered. The static getters pass through to the
 * menu repository of the per-context cache. The factory methods build a menu only in memory: one
 * with a single blank item, one filled from product groups, or one filled from a given product
 * list. Every item goes through AddToListAsync, which subscribes the menu to the item's dispose
 * and ordinal events. On dispose the list is pruned and renumbered, and on an ordinal change the
 * item already holding the target ordinal is given the old one. SaveAsync validates, begins a
 * transaction only when none is named, saves through the repository and then settles its own
 * transaction.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Models.Accounting.Prd;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.EventArgs.Sanad;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;

namespace EntityCache.Business.Global
{
    public class MenuBusiness : IMenu, PacketParser.Entities.Interfaces.IHasContext
    {
        public event Func<object, System.EventArgs, Task> OnItemChanged;
        public event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;

        /// <summary>
        /// Stays null until the first add or clear; ClearList replaces it with a new list rather
        /// than emptying it in place.
        /// </summary>
        private List<MenuItemBusiness> _detList;
        public Guid Guid { get; set; }
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public string ContextGuid { get; set; }
        public EnMenuType Type { get; set; }
        public IReadOnlyList<MenuItemBusiness> DetailList => _detList;
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public string Title { get; set; } = "";
        /// <summary>The parent menu of a sub-menu (the menu table is a tree); null for a top menu.</summary>
        public Guid? MasterGuid { get; set; }
        public string Description { get; set; } = "";

        /// <summary>
        /// The context guid selects the cache used by the getters, the save and the transaction.
        /// </summary>
        public MenuBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Get Methods

        /// <summary>
        /// The status filter is passed through unchanged, so what true, false or null select is
        /// decided by the repository.
        /// </summary>
        public static Task<IEnumerable<MenuBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Menu.GetAllAsync(status, token, tranName);
        }

        public static Task<MenuBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Menu.GetAsync(guid, token, tranName);
        }
        #endregion


        #region Get Tree Methods
        /// <summary>
        /// Unless appending, the current items are disposed and dropped first. Each new item then
        /// goes through AddToListAsync, so it gets this menu's MasterGuid and event subscriptions.
        /// Null entries are skipped, and a null list fails in the loop, is logged and rethrown.
        /// </summary>
        public async Task AddRangeToListSanadAsync(List<MenuItemBusiness> dets, bool appendCurrentItems = false)
        {
            try
            {
                _detList ??= new List<MenuItemBusiness>();

                if (!appendCurrentItems) ClearList();

                foreach (MenuItemBusiness det in dets)
                    await AddToListAsync(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A copy is iterated because disposing an item may raise OnDisposed, whose handler removes
        /// entries from _detList. Errors are logged and swallowed, so a failure can leave the old
        /// list in place.
        /// </summary>
        public void ClearList()
        {
            try
            {
                if (_detList?.Any() == true)
                    foreach (MenuItemBusiness detailBusiness in _detList.ToList())
                        detailBusiness?.Dispose();

                _detList = new List<MenuItemBusiness>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public Task<MenuItemBusiness> AddToListAsync(MenuItemBusiness det, CancellationToken token = default)
        {
            try
            {
                // A null item returns null without creating the list or raising any event.
                if (det is null) return Task.FromResult<MenuItemBusiness>(null);
                _detList ??= new List<MenuItemBusiness>();

                // Overwrites whatever MasterGuid the caller set, so it takes the menu's Guid as it
                // is at the time of the add.
                det.MasterGuid = Guid;

                // Adding the same item twice appends it twice and subscribes its handlers twice.
                det.OnDisposed += Det_OnDisposed;
                det.OnOrdinalChanged += Det_OnOrdinalChanged;

                _detList.Add(det);


                // The event is handed to RaiseEvent with the token and 60, and the call is not
                // awaited.
                if (OnItemChanged != null)
                    RaiseEvent(OnItemChanged, this, new System.EventArgs(), token, 60);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            // The item is returned even when an exception was logged above.
            return Task.FromResult(det);
        }

        /// <summary>
        /// Removes the sender and any null entries, then renumbers the remaining items from 1. For
        /// example, with ordinals 1, 2 and 3, disposing the second leaves two items numbered 1 and
        /// 2. Matching entries are disposed from a snapshot before they are removed.
        /// </summary>
        private Task Det_OnDisposed(object sender, System.EventArgs e)
        {
            try
            {
                if (_detList?.ToList()?.Any() == true)
                {
                    var lst = _detList?.ToList()?.Where(p => p == null || p == sender)?.ToList() ?? new List<MenuItemBusiness>();
                    foreach (var i in lst)
                        i?.Dispose();
                }

                _detList?.RemoveAll(p => p == null || p == sender);

                for (int i = 0; i < _detList.Count(); i++)
                    _detList[i].Ordinal = i + 1;


                if (OnItemChanged != null)
                    RaiseEvent(OnItemChanged, this, new System.EventArgs(), default, 60);

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        /// <summary>
        /// An empty tranName means this call begins its own transaction and settles it. A named
        /// transaction is left for the caller to commit or roll back.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // A validation error does not stop the save. It only marks ret, and ret.HasError
                // then decides the outcome passed to TransactionDestiny.
                ret.AddReturnedValue(CheckValidation());

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Menu.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Reached once the own transaction has been begun, even when the save throws.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        /// Checks only the upper limits of 8 rows and 3 columns, so zero or negative sizes pass.
        /// For example, RowCount 9 with ColumnCount 2 produces an error.
        /// </summary>
        private ReturnedSaveFuncInfo CheckValidation()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (RowCount > 8 || ColumnCount > 3)
                    ret.AddError("کاربر گرامی، حداکثر تعداد سطرها 8 و حداکثر تعداد ستون ها 3 ستون می باشد");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// A null or empty guid leaves the menu Guid at its default, Guid.Empty, because no new one
        /// is generated. The single item also has Guid.Empty and ordinal 1.
        /// </summary>
        public static async Task<MenuBusiness> GenerateWithDefualtsAsync(string contextGuid, EnMenuType type = EnMenuType.Product, Guid? guid = null, int rowCount = 0, int columnCount = 0, CancellationToken token = default)
        {
            try
            {
                var item = new MenuBusiness(contextGuid);
                if (guid is not null && guid != Guid.Empty)
                    item.Guid = guid.Value;

                item.RowCount = rowCount;
                item.ColumnCount = columnCount;
                item.Type = type;
                var det = new MenuItemBusiness(contextGuid, item) { Guid = Guid.Empty, Modified = DateTime.Now, Ordinal = 1, Status = true };


                await item.AddToListAsync(det, token);

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Throws when there is no current cashier. Builds a 5-row, 2-column product menu, which
        /// stays within the validation limits.
        /// </summary>
        public static async Task<MenuBusiness> GenerateGroupDefualtsAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier is null)
                    throw new Exception("Current Cashier is null");

                var user = await cashier.GetUserAsync(token);
                var grpGuidList = user.UserAccess.PrdGroupListGuid;

                ProductGroupFilter filter = new ProductGroupFilter();
                filter.System = EnSystem.POS;
                filter.LoadParentWithGuidEmpty = false;

                ProductGroupModel all = await PrdGroupBusiness.GetAllAsync(contextGuid, filter, token);

                var prdList = await ProductCompactBusiness.GetAllAsync(contextGuid, EnSystem.POS, null, token);

                var item = new MenuBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    RowCount = 5,
                    ColumnCount = 2,
                    Type = EnMenuType.Product,
                };

                // Keeps groups whose Description contains any digit from 1 to 9, excluding 0. They
                // are sorted as strings, so "10" comes before "2", with Name breaking ties.
                var grpList = all?.List?.Where(q => q.Description.Contains("1")
                                                    || q.Description.Contains("2")
                                                    || q.Description.Contains("3")
                                                    || q.Description.Contains("4")
                                                    || q.Description.Contains("5")
                                                    || q.Description.Contains("6")
                                                    || q.Description.Contains("7")
                                                    || q.Description.Contains("8")
                                                    || q.Description.Contains("9"))?
                                   .OrderBy(q => q.Description)?.ThenBy(q => q.Name)?
                                   .ToList();

                // If no group matches, the first ten groups in repository order are used instead.
                // A null group list skips this and returns the empty menu below.
                if (grpList?.Count <= 0)
                    grpList = all?.List?.Take(10).ToList();

                if (grpList?.Any() != true)
                    return item;

                int ordinal = 1;

                foreach (var i in grpList)
                {
                    // Each chosen group is expanded by GetGroupAndChildsAsync, and every returned
                    // entry becomes an item whose TypeGuid is that entry's Guid.
                    var dt = await i.GetGroupAndChildsAsync(EnSystem.POS, token, true);
                    foreach (var j in dt)
                    {
                        // Ordinals run across all groups. For example, if group A yields two
                        // entries and group B yields three, they get 1, 2 and then 3, 4, 5.
                        await item.AddToListAsync(new MenuItemBusiness(contextGuid, item)
                        {
                            Guid = Guid.NewGuid(),
                            MasterGuid = item.Guid,
                            Modified = DateTime.Now,
                            Ordinal = ordinal++,
                            Status = true,
                            Type = EnMenuItemType.Product
                            ,
                            TypeGuid = j.Guid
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
        /// Builds a 6-row, 3-column menu with one item per product, kept in list order and numbered
        /// from 1. A null or empty list returns the menu with no items.
        /// </summary>
        public static async Task<MenuBusiness> GenerateProductDefualtsAsync(string contextGuid, List<ProductCompactBusiness> prdList, CancellationToken token = default)
        {
            try
            {
                var item = new MenuBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    RowCount = 6,
                    ColumnCount = 3,
                    Type = EnMenuType.Product,
                };

                if (prdList?.Any() != true)
                    return item;

                int ordinal = 1;

                foreach (ProductCompactBusiness prd in prdList)
                {
                    await item.AddToListAsync(new MenuItemBusiness(contextGuid, item)
                    {
                        Guid = Guid.NewGuid(),
                        MasterGuid = item.Guid,
                        Modified = DateTime.Now,
                        Ordinal = ordinal,
                        Status = true,
                        Type = EnMenuItemType.Product,
                        TypeGuid = prd.Guid
                    }, token);

                    ordinal++;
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
        /// Ignores unchanged moves and negative old ordinals. Otherwise the other item that already
        /// holds the new ordinal takes the old one, which swaps the two. For example, moving X from
        /// 2 to 4 makes the item at 4 take 2. Comparing Guid keeps the moved item from matching
        /// itself.
        /// </summary>
        private Task Det_OnOrdinalChanged(object sender, OrdinalChangedEventArgs e)
        {
            try
            {
                if (e.OldOrdinal == e.NewOrdinal || e.OldOrdinal < 0)
                    return Task.CompletedTask;
                var detail = DetailList?.FirstOrDefault(p => p != null && p.Ordinal == e.NewOrdinal && p.Guid != e.DetailGuid);
                detail?.SetOrdinalChange(e.System, e.OldOrdinal, sender);

                // The event is forwarded with the original sender, not this menu, and is not
                // awaited. Errors are logged and swallowed, so the handler always completes.
                if (OnOrdinalChanged != null)
                    RaiseEvent(OnOrdinalChanged, sender, e, default, 60);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }
    }
}
