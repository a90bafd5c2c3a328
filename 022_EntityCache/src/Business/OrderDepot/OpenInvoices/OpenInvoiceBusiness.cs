/*
 * Keeps one open invoice in memory: header fields plus lazily created lists of placement relations
 * and order relations, which are paired into placement-order rows when the invoice is saved.
 * Adding or removing a relation raises events on the context's shared OpenInvoice instance
 * (EventManager), not on the invoice that changed. SaveAsync and SettlementAsync share one static
 * semaphore. When no tranName is given, each begins its own transaction and finishes it in finally
 * through ClsCache.TransactionDestiny, passing whether errors were collected. Settlement totals
 * the linked orders, spreads the reception amount over them in list order, may change their
 * status, then saves the invoice and removes its pair rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using Serilog;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class OpenInvoiceBusiness : BaseBusiness<OpenInvoiceBusiness>, IOpenInvoice
    {
        #region Private Fields

        /// <summary>
        /// Static, so one gate is shared by every OpenInvoiceBusiness in every context, and only
        /// one guarded save or settlement body runs at a time. SaveAsync passes its
        /// awaitOnSemaphore flag to GaurdAsync, while SettlementAsync always passes true.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Set by Dispose before any cleanup, so a repeated or re-entrant Dispose returns at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Stays null until the first add or the first read of PlacementRelationList; each method
        /// below either creates it or tolerates null.
        /// </summary>
        private List<OpenInvoicePlacementRelationBusiness> placementRelationList;
        /// <summary>
        /// Stays null until the first add or the first read of OrderRelationList, just like the
        /// placement list.
        /// </summary>
        private List<OpenInvoiceOrderRelationBusiness> orderRelationList;
        /// <summary>
        /// Filled by the first successful GetCashierAsync and never reset here, so a later change
        /// to CashierGuid does not change what that method returns.
        /// </summary>
        private CashierBusiness _cashierItem;
        /// <summary>
        /// Filled by GetReceptionAsync with either a loaded reception or a new unsaved one, and
        /// reused by later calls.
        /// </summary>
        private ReceptionBusiness _reception;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Raised with the placement guid after a placement relation is added, and also by
        /// RemovePlacementRelationAsync. Subscribe on EventManager, because that is the instance
        /// whose handlers are invoked.
        /// </summary>
        public event Func<object, Guid, Task> OnPlacementRelationAdd;

        /// <summary>
        /// Raised with the order guid after an order relation is added, and also by
        /// RemoveOrderRelationAsync, on the EventManager instance.
        /// </summary>
        public event Func<object, Guid, Task> OnOrderRelationAdd;

        /// <summary>
        /// Raised on EventManager after Placement_OnDisposed has pruned a disposed placement
        /// relation.
        /// </summary>
        public event Func<object, EventArgs, Task> OnPlacementRelationDisposed;

        /// <summary>
        /// Raised on EventManager after Order_OnDisposed has pruned a disposed order relation.
        /// </summary>
        public event Func<object, EventArgs, Task> OnOrderRelationDisposed;

        #endregion Public Events

        #region Public Properties

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public int Number { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Recomputed from DateM through Calendar.MiladiToShamsi on every read; it has no setter,
        /// so change DateM instead.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public Guid TafsilGuid { get; set; }

        public Guid CashierGuid { get; set; }

        public string Description { get; set; }

        public Guid? ReceptionGuid { get; set; }

        public Guid? PardakhtGuid { get; set; }

        public int PeopleCount { get; set; }

        public int SanadNo { get; set; }

        public decimal Sum { get; set; }

        public DateTime? SettlementDate { get; set; }

        /// <summary>
        /// Key passed to ClsCache.GetCache to reach this context's repository, database manager,
        /// aggregator and settings.
        /// </summary>
        public override string ContextGuid { get; set; }

        /// <summary>
        /// True once this class's Dispose has run, or when the base class reports itself disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Each read creates the list if missing and removes null or disposed entries in place. It
        /// returns the live list, not a copy, so callers see later adds and prunes.
        /// </summary>
        public IReadOnlyCollection<OpenInvoicePlacementRelationBusiness> PlacementRelationList
        {
            get
            {
                if (placementRelationList == null)
                    placementRelationList = new List<OpenInvoicePlacementRelationBusiness>();
                // Pruning on read means a relation disposed elsewhere disappears from counts and
                // validation even if its OnDisposed handler did not remove it.
                placementRelationList.RemoveAll(q => q == null || q.IsDisposed);
                return placementRelationList;
            }
        }

        /// <summary>
        /// Same contract as PlacementRelationList: created on demand, pruned in place on every
        /// read, live list returned.
        /// </summary>
        public IReadOnlyCollection<OpenInvoiceOrderRelationBusiness> OrderRelationList
        {
            get
            {
                if (orderRelationList == null)
                    orderRelationList = new List<OpenInvoiceOrderRelationBusiness>();
                orderRelationList.RemoveAll(q => q == null || q.IsDisposed);
                return orderRelationList;
            }
        }

        /// <summary>
        /// Builds a new cross product on every read, pairing each order with each placement; 2
        /// orders and 3 placements give 6 pairs. Returns an empty list when either side is empty,
        /// and null only after a logged exception.
        /// </summary>
        public List<PlacementOrderRelationBusiness> PlacementOrderRelationList
        {
            get
            {
                try
                {
                    var list = new List<PlacementOrderRelationBusiness>();
                    // Neither getter returns null, so these checks really test for emptiness only.
                    if (PlacementRelationList?.Any() == true && OrderRelationList?.Any() == true)
                    {
                        foreach (var order in OrderRelationList)
                        {
                            foreach (var placement in PlacementRelationList)
                            {
                                // Each pair gets the invoice's ContextGuid both through the
                                // constructor and the initializer, so it resolves the same cache
                                // context as the invoice.
                                list.Add(new PlacementOrderRelationBusiness(ContextGuid)
                                {
                                    ContextGuid = ContextGuid,
                                    OrderGuid = order.OrderGuid,
                                    PlacementGuid = placement.PlacementGuid
                                });
                            }
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return null;
            }
        }

        /// <summary>
        /// Looked up on every access rather than stored, so it always follows the current
        /// ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// The single OpenInvoice instance held by the context's BusinessAggregator. All relation
        /// events go through it, so a listener can watch every invoice of a context in one place.
        /// </summary>
        public OpenInvoiceBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.OpenInvoice;

        #endregion Public Properties

        #region Ctor

        /// <summary>
        /// Only records the context; lists, cashier and reception stay empty until first used.
        /// </summary>
        public OpenInvoiceBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion Ctor

        #region Disposable Manage

        /// <summary>
        /// Runs at most once thanks to _isDisposed. It disposes placement relations, calls the base
        /// Dispose, and logs and swallows any exception, so callers never see a throw from here.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using (var j = new JaegerMonitor(nameof(Dispose)))
            {
                try
                {
                    if (_isDisposed) return;
                    _isDisposed = true;
                    // Iterates over a copy because each item's Dispose fires Placement_OnDisposed,
                    // which removes entries from placementRelationList. Enumerating the live list
                    // while it changes would throw.
                    foreach (var item in placementRelationList?.ToList() ?? new List<OpenInvoicePlacementRelationBusiness>())
                    {
                        item?.Dispose();
                    }
                    base.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion Disposable Manage

        #region External Data

        #region Tafsil

        /// <summary>
        /// Returns null without a lookup when TafsilGuid is empty. Otherwise it loads fresh on
        /// every call, with no caching unlike the cashier. Errors are logged and rethrown.
        /// </summary>
        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                return TafsilGuid == Guid.Empty
                    ? null
                    : await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        #endregion Tafsil

        #region Casier

        /// <summary>
        /// Caches only a non-null result, so when the lookup by CashierGuid returns null the next
        /// call queries again. Errors are logged and rethrown.
        /// </summary>
        public async Task<CashierBusiness> GetCashierAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_cashierItem != null) return _cashierItem;
                _cashierItem = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName);
                return _cashierItem;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        #endregion Casier

        #endregion External Data

        #region Manage Data

        /// <summary>
        /// Returns the repository task directly without awaiting, so any failure surfaces when the
        /// caller awaits it.
        /// </summary>
        public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            var res = ClsCache.GetCache(contextGuid).CacheRepository.OpenInvoice
                .GetNextNumberAsync(token, tranName);
            return res;
        }

        /// <summary>
        /// Builds an unsaved invoice with the current cashier, the repository's next number, a new
        /// Guid, Status true and Modified and DateM set to now unless dateM is given. Nothing is
        /// persisted here; SaveAsync does that.
        /// </summary>
        public static async Task<OpenInvoiceBusiness> GenerateNewAsync(
            string contextGuid,
            DateTime? dateM = null,
            Guid? tafsilGuid = null,
            CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                var cashier =
                    await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                // Number is fetched before the invoice exists in storage, and the initializer
                // awaits it while building the object.
                var item = new OpenInvoiceBusiness(contextGuid)
                {
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    ContextGuid = contextGuid,
                    Modified = DateTime.Now,
                    Status = true,
                    Number = await GetNextNumberAsync(contextGuid, token, tranName),
                    Guid = System.Guid.NewGuid()
                };
                if (dateM == null)
                {
                    item.DateM = DateTime.Now;
                }
                else
                {
                    item.DateM = dateM.Value;
                }

                // Null and Guid.Empty are treated alike. A usable argument wins; otherwise the
                // tafsil comes from the cashier's GetCusGuidAsync.
                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    item.TafsilGuid = tafsilGuid.Value;
                }
                else
                {
                    tafsilGuid = await cashier.GetCusGuidAsync();
                    // If the cashier also gives nothing, TafsilGuid stays Guid.Empty and
                    // CheckValidationAsync will report it when an active invoice is saved.
                    if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        item.TafsilGuid = tafsilGuid.Value;
                    }
                }
                return item;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Maps an integer id to the invoice guid through the context's repository; the task is
        /// passed straight through.
        /// </summary>
        public static Task<Guid> Id2ToGuidAsync(string contextGuid, int id2, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.OpenInvoice.Id2ToGuidAsync(id2, token, tranName);
        }


        #endregion Manage Data

        #region Placemant Manage

        /// <summary>
        /// Ignores Guid.Empty and placements already listed. The new relation's Ordinal is the
        /// current maximum plus one, so ordinals 1 and 3 lead to 4, and an empty list starts at 1.
        /// All work is synchronous and exceptions are logged, never thrown.
        /// </summary>
        public Task AddPlacementRelationAsync(Guid placementGuid, CancellationToken token = default)
        {
            try
            {
                if (placementGuid == Guid.Empty) return Task.CompletedTask;
                if (placementRelationList == null)
                    placementRelationList = new List<OpenInvoicePlacementRelationBusiness>();
                // If the list already holds two entries for this guid, SingleOrDefault throws; the
                // catch logs it and nothing is added.
                if (placementRelationList?.SingleOrDefault(q => q.PlacementGuid == placementGuid) != null)
                    return Task.CompletedTask;
                var item = new OpenInvoicePlacementRelationBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    InvoiceGuid = Guid,
                    Ordinal = (short)(placementRelationList?.Any() == true
                        ? placementRelationList.Max(p => p.Ordinal) + 1
                        : 1),
                    PlacementGuid = placementGuid
                };

                // Subscribing ties the relation's lifetime to the list: when the relation is
                // disposed, Placement_OnDisposed removes it.
                item.OnDisposed += Placement_OnDisposed;
                placementRelationList.Add(item);
                if (EventManager.OnPlacementRelationAdd != null)
                {
                    // The RaiseEvent task is discarded, so this method does not wait for handlers
                    // and their failures do not reach it.
                    _ = PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationAdd, this, item.PlacementGuid, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike the Guid overload, this one neither rejects an empty PlacementGuid nor skips
        /// duplicates. It always stamps InvoiceGuid with this invoice's Guid and keeps a positive
        /// caller-supplied Ordinal.
        /// </summary>
        public Task AddPlacementRelationAsync(OpenInvoicePlacementRelationBusiness data, CancellationToken token = default)
        {
            try
            {
                if (data == null) return Task.CompletedTask;

                if (placementRelationList == null)
                    placementRelationList = new List<OpenInvoicePlacementRelationBusiness>();

                data.InvoiceGuid = Guid;
                // Only zero or negative ordinals are replaced, so loaded relations keep their
                // stored order while new ones are appended after the current maximum.
                if (data.Ordinal <= 0)
                {
                    data.Ordinal = (short)(placementRelationList?.Any() == true
                        ? placementRelationList.Max(p => p.Ordinal) + 1
                        : 1);
                }

                data.OnDisposed += Placement_OnDisposed;
                placementRelationList.Add(data);
                if (EventManager.OnPlacementRelationAdd != null)
                {
                    _ = PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationAdd, this, data.PlacementGuid, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds items one at a time in list order, so items without an ordinal are numbered after
        /// those already added. Two items with Ordinal 0 added to an empty list get 1 and 2.
        /// </summary>
        public async Task AddPlacementRelationListAsync(List<OpenInvoicePlacementRelationBusiness> list, CancellationToken token = default)
        {
            try
            {
                if (list?.Any() != true) return;
                foreach (var item in list)
                {
                    await AddPlacementRelationAsync(item, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Handler for a relation's OnDisposed. It disposes the sender and any null entries found
        /// in a snapshot, removes them from the list, then notifies through EventManager. Unlike
        /// the add methods, it logs and rethrows.
        /// </summary>
        private Task Placement_OnDisposed(object sender, EventArgs e)
        {
            using (var j = new JaegerMonitor($"{nameof(Placement_OnDisposed)}"))
            {
                try
                {
                    // ToList snapshots guard the loops against the list changing while the Dispose
                    // calls run.
                    if (placementRelationList?.ToList().Any() == true)
                    {
                        foreach (var item in placementRelationList?.ToList()?.
                            Where(p => p == null || p == sender).ToList()
                            ?? new List<OpenInvoicePlacementRelationBusiness>())
                        {
                            item?.Dispose();
                        }
                    }

                    // Removal is by reference to the sender, not by PlacementGuid, so another
                    // relation for the same placement stays.
                    placementRelationList?.RemoveAll(p => p == null || p == sender);
                    if (EventManager.OnPlacementRelationDisposed != null)
                    {
                        _ = PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationDisposed, this, new EventArgs());
                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Removes the first relation whose PlacementGuid matches, without disposing it or
        /// detaching its OnDisposed handler. Nothing happens when the list is null or no relation
        /// matches.
        /// </summary>
        public Task RemovePlacementRelationAsync(Guid placementGuid, CancellationToken token = default)
        {
            try
            {
                var item = placementRelationList?.
                FirstOrDefault(q => q.PlacementGuid == placementGuid);
                if (item == null)
                    return Task.CompletedTask;
                placementRelationList.Remove(item);
                if (EventManager.OnPlacementRelationAdd != null)
                {
                    _ = PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationAdd, this, placementGuid, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gives the base class this context's OpenInvoice repository, the same one used for
        /// numbering, saving and lookups here.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.OpenInvoice;
        }

        #endregion Placemant Manage

        #region Order Manage

        /// <summary>
        /// Order counterpart of the Guid placement overload: skips Guid.Empty and already-listed
        /// orders, numbers the new relation max plus one, subscribes Order_OnDisposed and raises
        /// OnOrderRelationAdd without waiting.
        /// </summary>
        public Task AddOrderRelationAsync(Guid orderGuid, CancellationToken token = default)
        {
            try
            {
                if (orderGuid == Guid.Empty) return Task.CompletedTask;
                if (orderRelationList == null)
                    orderRelationList = new List<OpenInvoiceOrderRelationBusiness>();
                // A list already holding duplicates makes SingleOrDefault throw; the exception is
                // logged and the add is skipped.
                if (orderRelationList?.SingleOrDefault(q => q.OrderGuid == orderGuid) != null)
                    return Task.CompletedTask;
                var item = new OpenInvoiceOrderRelationBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    InvoiceGuid = Guid,
                    Ordinal = (short)(orderRelationList?.Any() == true
                        ? orderRelationList.Max(p => p.Ordinal) + 1
                        : 1),
                    OrderGuid = orderGuid
                };

                item.OnDisposed += Order_OnDisposed;
                orderRelationList.Add(item);
                if (EventManager.OnOrderRelationAdd != null)
                {
                    _ = PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationAdd, this, item.OrderGuid, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Accepts a prepared order relation without duplicate or empty-guid checks, assigns this
        /// invoice's Guid, and numbers it only when its Ordinal is zero or negative.
        /// </summary>
        public Task AddOrderRelationAsync(OpenInvoiceOrderRelationBusiness data, CancellationToken token = default)
        {
            try
            {
                if (data == null) return Task.CompletedTask;

                if (orderRelationList == null)
                    orderRelationList = new List<OpenInvoiceOrderRelationBusiness>();

                data.InvoiceGuid = Guid;
                if (data.Ordinal <= 0)
                {
                    data.Ordinal = (short)(orderRelationList?.Any() == true
                        ? orderRelationList.Max(p => p.Ordinal) + 1
                        : 1);
                }

                data.OnDisposed += Order_OnDisposed;
                orderRelationList.Add(data);
                if (EventManager.OnOrderRelationAdd != null)
                {
                    _ = PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationAdd, this, data.OrderGuid, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds each order relation in sequence; an empty or null list returns at once, and errors
        /// are logged rather than thrown.
        /// </summary>
        public async Task AddOrderRelationListAsync(List<OpenInvoiceOrderRelationBusiness> list, CancellationToken token = default)
        {
            try
            {
                if (list?.Any() != true) return;
                foreach (var item in list)
                {
                    await AddOrderRelationAsync(item, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Disposes and removes the sender order relation, and any null entries, using snapshots.
        /// It then raises OnOrderRelationDisposed on EventManager, logging and rethrowing on
        /// failure.
        /// </summary>
        private Task Order_OnDisposed(object sender, EventArgs e)
        {
            using (var j = new JaegerMonitor($"{nameof(Order_OnDisposed)}"))
            {
                try
                {
                    if (orderRelationList?.ToList().Any() == true)
                    {
                        foreach (var item in orderRelationList?.ToList()?.
                            Where(p => p == null || p == sender).ToList()
                            ?? new List<OpenInvoiceOrderRelationBusiness>())
                        {
                            item?.Dispose();
                        }
                    }

                    orderRelationList?.RemoveAll(p => p == null || p == sender);
                    if (EventManager.OnOrderRelationDisposed != null)
                    {
                        _ = PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationDisposed, this, new EventArgs());
                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Removes the first relation whose OrderGuid matches, without disposing it, and does
        /// nothing if no relation matches.
        /// </summary>
        public Task RemoveOrderRelationAsync(Guid orderGuid, CancellationToken token = default)
        {
            try
            {
                var item = orderRelationList?.FirstOrDefault(q => q.OrderGuid == orderGuid);
                if (item == null)
                    return Task.CompletedTask;
                orderRelationList.Remove(item);
                if (EventManager.OnOrderRelationAdd != null)
                {
                    _ = PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationAdd, this, orderGuid, token);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
            return Task.CompletedTask;
        }

        #endregion Order Manage

        #region Save

        /// <summary>
        /// Validates, saves the invoice row, deletes existing placement-order rows for orderGuid,
        /// then saves the current cross product. Each stage runs only if no error has been
        /// collected, and errors come back in the result rather than as exceptions.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, Guid orderGuid, CancellationToken token = default, bool awaitOnSemaphore = true,
            string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction: it names one with a new
            // guid, begins it here and finishes it in finally. A caller that passes a name begins
            // and finishes its own.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran) tranName = System.Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;
            try
            {
                using var disposable = await databaseSemaphor.GaurdAsync(awaitOnSemaphore,
                    "OpenInvoiceBusiness/SaveAsync",token:token);
                var t = disposable.Token;
                // A cancelled token is only recorded as an error. It stops the method at the
                // HasError check after validation, not here.
                if (t.IsCancellationRequested)
                    res.AddErrorTokenIsCancelled();
                if (autotran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                // Set even when the caller owns the transaction; finally acts only when this and
                // autotran are both true.
                trantionBeenCreate = true;
                res.AddReturnedValue(await CheckValidationAsync(token, tranName));

                if (res.HasError) return res;
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.OpenInvoice.SaveAsync(this, 1,
                    token, tranName));

                if (res.HasError) return res;
                // Old rows are removed for orderGuid before the new pairs are written. Pairs
                // belonging to other orders of this invoice are handled only through the following
                // SaveRangeAsync.
                res.AddReturnedValue(await PlacementOrderRelationBusiness.RemoveRangeAsync(ContextGuid, orderGuid,
                    awaitOnSemaphore, token, tranName));

                // The property builds a new list on each read, so the list that is checked and the
                // list that is saved are separate but equal builds.
                if (!res.HasError && PlacementOrderRelationList?.Any() == true)
                    res.AddReturnedValue(await PlacementOrderRelationBusiness.SaveRangeAsync(ContextGuid,
                        PlacementOrderRelationList, awaitOnSemaphore, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit after the transaction flag is set, including the early
                // returns, and the collected HasError decides how TransactionDestiny ends the
                // transaction.
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
            }

            return res;
        }

        /// <summary>
        /// An inactive invoice (Status false) passes with no checks. Otherwise it fills an empty
        /// CashierGuid with the current cashier, a side effect on the invoice. It then adds one
        /// error each for a missing tafsil, no placements and no orders, so several can be reported
        /// at once.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (Status == false) return res;
                if (CashierGuid == Guid.Empty) CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                if (TafsilGuid == Guid.Empty) await res.AddErrorAsync("طرف حساب صورتحساب را انتخاب نمایید");
                if (PlacementRelationList?.Any() != true) await res.AddErrorAsync("محل پذیرایی را انتخاب نمایید");
                if (OrderRelationList?.Any() != true) await res.AddErrorAsync("صورتحساب را انتخاب نمایید");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Finds the invoice through the first placement-order relation matching the given guids.
        /// Returns null for an empty placementGuid or when no order guid is found; a null
        /// placementGuid is not equal to Guid.Empty and goes on to the query.
        /// </summary>
        public static async Task<OpenInvoiceBusiness> GetLastRecordAsync(string contextGuid, Guid? placementGuid, Guid? orderGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (placementGuid == Guid.Empty)
                    return null;
                var query = await PlacementOrderRelationBusiness.GetAllAsync(contextGuid, placementGuid, orderGuid, token, tranName);
                var guid = query?.Select(q => q.OrderGuid)?.FirstOrDefault();
                if ((guid ?? Guid.Empty) == Guid.Empty)
                    return null;

                return await ClsCache.GetCache(contextGuid).CacheRepository.OpenInvoice.GetByOrderGuidAsync(guid.Value, token, tranName);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Returns null when there are no order relations. Relations with an empty guid and orders
        /// whose report is missing are skipped, so the list can be shorter than OrderRelationList.
        /// </summary>
        public async Task<List<OrderReportBusiness>> GetOrderListAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (OrderRelationList?.Any() != true) return null;
                List<OrderReportBusiness> list = new List<OrderReportBusiness>();
                foreach (var item in OrderRelationList)
                {
                    if ((item?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                    var order = await OrderBusiness.GetReportAsync(ContextGuid, item.OrderGuid, token, tranName);
                    if (order != null)
                    {
                        list.Add(order);
                    }
                }
                return list;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Adds TotalSum over the order reports, so orders of 100 and 250 give 350. No orders gives
        /// a null list, and then 0.
        /// </summary>
        public async Task<decimal> GetOrderSumAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                var orderList = await GetOrderListAsync(token, tranName);
                return orderList?.Sum(q => q.TotalSum) ?? 0;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }


        /// <summary>
        /// Merges product lines of all linked orders by ProductGuid. The first line for a product
        /// is kept as is, and later quantities are added onto it; 2 and then 3 units give a
        /// quantity of 5.
        /// </summary>
        public async Task<List<OrderDetailBusiness>> GetOrderDetailListAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (OrderRelationList?.Any() != true) return null;
                var result = new List<OrderDetailBusiness>();
                foreach (var item in OrderRelationList)
                {
                    if ((item?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                    var order = await OrderBusiness.GetAsync(ContextGuid, item.OrderGuid, Document.Order, true, token, tranName);
                    if (order?.ListKala?.Any() == true)
                    {
                        foreach (var product in order.ListKala)
                        {
                            if (product == null) continue;
                            // SingleOrDefault holds because result gets one entry per ProductGuid:
                            // a repeat is merged, never added.
                            var existedProduct = result.SingleOrDefault(q => q.ProductGuid == product.ProductGuid);
                            if (existedProduct == null)
                            {
                                // The line object from the loaded order is added itself, so the
                                // later SetQuantityAsync calls change that object.
                                result.Add(product);
                            }
                            else
                            {
                                await existedProduct.SetQuantityAsync(system, existedProduct.Quantity + product.Quantity, token, tranName);
                            }
                        }
                    }
                }
                // Returns null rather than an empty list when no product lines were found.
                if (result?.Any() != true) return null;
                // Renumbers Ordinal from 1 in order of first appearance, replacing the ordinals
                // the lines had in their own orders.
                for (int i = 0; i < result.Count(); i++)
                {
                    result[i].Ordinal = i + 1;
                }
                return result;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        #endregion Functions

        #region Settlement

        /// <summary>
        /// Loads the reception for ReceptionGuid once, using Guid.Empty when it is null. If none
        /// exists, it builds an unsaved reception for this invoice and points ReceptionGuid at the
        /// new object's Guid.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_reception == null)
                    _reception = await ReceptionBusiness.GetAsync(ContextGuid, ReceptionGuid ?? Guid.Empty, system, null, true, token, tranName);
                if (_reception == null)
                {
                    // The new reception is dated one second after DateM, uses the cashier as its
                    // user, copies Status, and is marked WaitToSave, so it is stored only when
                    // SettlementAsync saves it.
                    _reception = new ReceptionBusiness(ContextGuid)
                    {
                        UserGuid = CashierGuid,
                        Date = DateM.AddSeconds(1),
                        Status = Status,
                        ChangeStatus = EntityChangeSt.WaitToSave,
                        Description = $"بابت تسویه صورتحساب شماره {Number}"
                    };
                    await _reception.SetTafsilGuidAsync(TafsilGuid, system, token, tranName);
                    ReceptionGuid = _reception.Guid;
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

            return _reception;
        }

        /// <summary>
        /// Settles the invoice inside the shared semaphore and one transaction. It records Sum and
        /// SettlementDate, allocates the reception amount to orders, saves or clears the reception,
        /// may change order status, saves the invoice, and removes its placement-order rows.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SettlementAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran) tranName = System.Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;
            try
            {
                using (var dis = await databaseSemaphor.GaurdAsync(true, "OpenInvoiceBusiness/SettlementAsync",token: token))
                {
                    var t = dis.Token;
                    // As in SaveAsync, a cancelled token only records an error here and the
                    // settlement steps still run.
                    if (t.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();

                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    trantionBeenCreate = true;
                    // Sum is taken from the order reports, while the allocation below uses the
                    // TotalSum of fully loaded orders.
                    Sum = await GetOrderSumAsync(token, tranName);
                    SettlementDate = DateTime.Now;
                    var reception = await GetReceptionAsync(system, token, tranName);
                    // receptionSum is the amount left to spread. Each order in list order gets the
                    // smaller of what is left and its TotalSum. With 300 received and orders of
                    // 200 and 150, the links are 200 and then 100, and a third order gets nothing
                    // because the loop breaks.
                    var receptionSum = reception.Sum;
                    foreach (var item in OrderRelationList)
                    {
                        if (receptionSum <= decimal.Zero) break;
                        if ((item?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                        var order = await OrderBusiness.GetAsync(ContextGuid, item.OrderGuid, Document.Order);
                        if (order != null)
                        {
                            if (receptionSum >= order.TotalSum)
                            {
                                await reception.AddToLinkedSanadsAsync(order.Guid, order.FactorType, order.TotalSum);
                                receptionSum -= order.TotalSum;
                            }
                            else if (receptionSum < order.TotalSum)
                            {
                                await reception.AddToLinkedSanadsAsync(order.Guid, order.FactorType, receptionSum);
                                receptionSum = 0;
                            }
                        }
                    }
                    // A reception is saved only when its amount is positive. If the save reports
                    // an error, RemoveAsync is tried in the same transaction and the method
                    // returns with the errors.
                    if ((reception?.Sum ?? 0) > 0)
                    {
                        res.AddReturnedValue(await reception.SaveAsync(system, false, token:token, tranName:tranName));
                        if (res.HasError)
                        {
                            res.AddReturnedValue(await reception.RemoveAsync(system, false, token:token, tranName:tranName));
                            if (res.HasError) return res;
                        }
                        ReceptionGuid = reception.Guid;
                    }
                    else
                    {
                        // With no positive amount, no reception is linked, even if
                        // GetReceptionAsync had just set ReceptionGuid to a new unsaved one.
                        ReceptionGuid = null;
                    }
                    if (OrderRelationList?.Any() == true)
                    {
                        var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                        // A zero or missing reservation StatusId in the local settings skips the
                        // status change. Otherwise every related order with a non-empty guid gets
                        // that status.
                        if ((setting?.Reservation?.StatusId ?? 0) != 0)
                        {
                            foreach (var ordert in OrderRelationList)
                            {
                                if ((ordert?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                                res.AddReturnedValue(await OrderBusiness.ChangeStatusIdAsync(ContextGuid, ordert.OrderGuid, (short)setting.Reservation.StatusId, token, tranName));
                            }
                        }
                    }
                    if (res.HasError) return res;
                    // The invoice row is written with the new Sum, SettlementDate and
                    // ReceptionGuid only if no earlier step reported an error.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.OpenInvoice.SaveAsync(this, 
                        1,token, tranName));
                    if (res.HasError) return res;
                    // Removes the pair rows for the current cross product, so the settled invoice
                    // no longer ties its placements to its orders.
                    if (PlacementOrderRelationList?.Any() == true)
                        res.AddReturnedValue(await PlacementOrderRelationBusiness.RemoveRangeAsync(ContextGuid, PlacementOrderRelationList,
                            true, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
            }
            return res;
        }

        #endregion Settlement

        /// <summary>
        /// Empties the placement list without disposing the relations or detaching their OnDisposed
        /// handlers.
        /// </summary>
        public void ClearPlacementRelation()
        {
            placementRelationList?.Clear();
        }
    }
}
