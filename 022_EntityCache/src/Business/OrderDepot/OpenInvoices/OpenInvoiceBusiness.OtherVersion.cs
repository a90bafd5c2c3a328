/*
 * Holds one open invoice in memory: its header fields, the placement and order relations attached
 * to it, and the steps that validate, save and settle it through the per-context cache repository.
 * Relation lists are created lazily, and the public views drop null or disposed entries on every
 * read; add and dispose notifications are raised on the shared EventManager instance taken from
 * the context's business aggregator, not on this object. SaveAsync and SettlementAsync both take
 * the static semaphore and, when no transaction name is given, open their own transaction and end
 * it in finally. Settlement totals the linked orders, spreads the reception amount across them,
 * updates order status, saves the invoice and then removes the placement-order links that
 * PlacementOrderRelationList derives.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.CacheTables;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    /// <summary>
    /// Each instance is bound to one context through ContextGuid, which picks the cache, database
    /// manager and repository used by every member below.
    /// </summary>
    public class OpenInvoiceBusiness : BaseBusiness<OpenInvoiceBusiness>, IOpenInvoice
    {

        /// <summary>
        /// Subscribers must attach to the aggregator's EventManager instance, because every raise
        /// in this class goes through EventManager rather than through this object's own handlers.
        /// </summary>
        public event Func<object, Guid, Task> OnPlacementRelationAdd;
        public event Func<object, Guid, Task> OnOrderRelationAdd;
        public event Func<object, EventArgs, Task> OnPlacementRelationDisposed;
        public event Func<object, EventArgs, Task> OnOrderRelationDisposed;



        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int Number { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM on each read, so it always follows the current DateM and has no
        /// setter.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);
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
        /// Filled by the first successful GetCashierAsync call and reused afterwards, so a later
        /// change to CashierGuid does not reload it.
        /// </summary>
        private CashierBusiness _cashierItem;
        public override string ContextGuid { get; set; }

        private bool _isDisposed;

        /// <summary>
        /// True when either this class's own flag or the base class reports disposal.
        /// </summary>
        public bool IsDisposed { get { return _isDisposed || base.IsDisposed; } }

        private List<OpenInvoicePlacementRelationBusiness> placementRelationList;
        /// <summary>
        /// The getter hands back the live backing list after pruning, so its count can drop between
        /// two reads as relations get disposed.
        /// </summary>
        public IReadOnlyCollection<OpenInvoicePlacementRelationBusiness> PlacementRelationList
        {
            get
            {
                if (placementRelationList == null)
                    placementRelationList = new List<OpenInvoicePlacementRelationBusiness>();
                // Pruning here means validation and the cross product below never see a disposed
                // relation, while methods that use the raw field still do.
                placementRelationList.RemoveAll(q => q == null || q.IsDisposed);
                return placementRelationList;
            }
        }
        private List<OpenInvoiceOrderRelationBusiness> orderRelationList;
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
        /// Cached by GetReceptionAsync; once set it is returned without reloading, even if
        /// ReceptionGuid changes.
        /// </summary>
        ReceptionBusiness _reception;

        /// <summary>
        /// Static, so one permit is shared by every instance in every context; SaveAsync and
        /// SettlementAsync both pass it to GaurdAsync.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Built fresh on each read as the cross product of orders and placements: 2 orders and 3
        /// placements give 6 entries, and an empty side gives an empty list. On an exception it
        /// logs and returns null.
        /// </summary>
        public List<PlacementOrderRelationBusiness> PlacementOrderRelationList
        {
            get
            {
                try
                {
                    List<PlacementOrderRelationBusiness> list = new List<PlacementOrderRelationBusiness>();
                    if (PlacementRelationList?.Any() == true && OrderRelationList?.Any() == true)
                    {
                        foreach (var order in OrderRelationList)
                        {
                            foreach (var place in PlacementRelationList)
                            {
                                var res = new PlacementOrderRelationBusiness(ContextGuid)
                                {
                                    ContextGuid = this.ContextGuid,
                                    OrderGuid = order.OrderGuid,
                                    PlacementGuid = place.PlacementGuid,
                                };
                                list.Add(res);
                            }
                        }
                    }
                    return list;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return null;
            }
        }

        /// <summary>
        /// Looked up from the cache on each access rather than stored, so it follows whatever the
        /// cache holds for ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        /// <summary>
        /// The aggregator's shared instance for this context; all events in this class are raised
        /// on it.
        /// </summary>
        public OpenInvoiceBusiness EventManager { get => ClsCache.GetCache(ContextGuid).BusinessAggregator.OpenInvoice; }

        public OpenInvoiceBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The flag is set before any work, so a second call returns at once even if the first one
        /// failed part way.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using var m = new JaegerMonitor();
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                // A snapshot is iterated because each disposal fires Placement_OnDisposed, which
                // removes the entry from the live list while the loop is running.
                foreach (var place in placementRelationList?.ToList() ?? new List<OpenInvoicePlacementRelationBusiness>())
                {
                    place?.Dispose();
                }
                // Errors during disposal are logged and swallowed, so callers never see them.
                base.Dispose();
            }
            catch (Exception s)
            {
                WebErrorLog.Instance.StartLog(s);
            }
        }

        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // With no counterpart chosen this returns null without asking the repository.
                if (TafsilGuid == Guid.Empty) return null;
                return await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, TafsilGuid, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public async Task<CashierBusiness> GetCashierAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Returns the cached cashier after the first lookup; if the lookup itself returned
                // null, the next call tries again.
                if (_cashierItem != null) return _cashierItem;
                _cashierItem = await Accounting.CashierBusiness.GetAsync(this.ContextGuid, CashierGuid, token, tranName).ConfigureAwait(false);
                return _cashierItem;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.OpenInvoice.GetNextNumberAsync(token, tranName);
        }

        /// <summary>
        /// Builds an unsaved invoice with a new Guid, the next number, the current cashier and
        /// Status true; nothing is written here.
        /// </summary>
        public static async Task<OpenInvoiceBusiness> GenerateNewAsync(string contextGuid, DateTime? dateM = null, Guid? tafsilGuid = null, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // The cashier object is only needed further down, as the fallback source of the
                // counterpart Guid.
                var cashier = await Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName).ConfigureAwait(false);
                var item = new OpenInvoiceBusiness(contextGuid)
                {
                    CashierGuid = Accounting.CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    ContextGuid = contextGuid,
                    Modified = DateTime.Now,
                    Status = true,
                    Number = await GetNextNumberAsync(contextGuid, token, tranName).ConfigureAwait(false),
                    Guid = Guid.NewGuid()
                };

                // A missing date falls back to the current local time.
                if (dateM == null) item.DateM = DateTime.Now;
                else item.DateM = dateM.Value;

                // A non-empty supplied Guid wins; otherwise the cashier's GetCusGuidAsync result
                // is used, and if that is empty too TafsilGuid stays Guid.Empty, which
                // CheckValidationAsync later rejects while Status is true.
                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                    item.TafsilGuid = tafsilGuid.Value;
                else
                {
                    tafsilGuid = await cashier.GetCusGuidAsync().ConfigureAwait(false);
                    if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                        item.TafsilGuid = tafsilGuid.Value;
                }

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static Task<Guid> Id2ToGuidAsync(string contextGuid, int id2, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.OpenInvoice.Id2ToGuidAsync(id2, token, tranName);
        }

        #region Placement
        /// <summary>
        /// Runs synchronously and returns a finished task; an empty Guid or an existing placement
        /// makes it a no-op.
        /// </summary>
        public Task AddPlacementRelationAsync(Guid placementGuid, CancellationToken token = default)
        {
            try
            {
                if (placementGuid == Guid.Empty) return Task.CompletedTask;
                if (placementRelationList == null) placementRelationList = new List<OpenInvoicePlacementRelationBusiness>();
                // Checks the raw field, so disposed entries not yet pruned still count as
                // duplicates; if two entries already share the Guid, SingleOrDefault throws and
                // the exception is logged and swallowed.
                if (placementRelationList?.SingleOrDefault(q => q.PlacementGuid == placementGuid) != null) return Task.CompletedTask;
                var data = new OpenInvoicePlacementRelationBusiness(ContextGuid)
                {
                    ContextGuid = this.ContextGuid,
                    InvoiceGuid = Guid,
                    Ordinal = (Int16)(placementRelationList?.Any() == true ? placementRelationList.Max(p => p.Ordinal) + 1 : 1),
                    PlacementGuid = placementGuid
                };
                // The subscription lets a relation's own disposal remove it from this invoice
                // through Placement_OnDisposed.
                data.OnDisposed += Placement_OnDisposed;
                placementRelationList.Add(data);
                if (EventManager.OnPlacementRelationAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationAdd, this, data.PlacementGuid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike the Guid overload this adds no duplicate check, rebinds the relation to this
        /// invoice and keeps any positive Ordinal it already carries.
        /// </summary>
        public Task AddPlacementRelationAsync(OpenInvoicePlacementRelationBusiness data, CancellationToken token = default)
        {
            try
            {
                if (data == null) return Task.CompletedTask;
                if (placementRelationList == null) placementRelationList = new List<OpenInvoicePlacementRelationBusiness>();
                data.InvoiceGuid = Guid;
                // Only zero or negative ordinals are replaced, using the same max-plus-one rule as
                // the Guid overload.
                if (data.Ordinal <= 0)
                    data.Ordinal = (Int16)(placementRelationList?.Any() == true ? placementRelationList.Max(p => p.Ordinal) + 1 : 1);
                data.OnDisposed += Placement_OnDisposed;
                placementRelationList.Add(data);
                if (EventManager.OnPlacementRelationAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationAdd, this, data.PlacementGuid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds items one by one in list order; a null or empty list does nothing. Each inner call
        /// logs its own errors, so one bad item does not stop the rest.
        /// </summary>
        public async Task AddPlacementRelationListAsync(List<OpenInvoicePlacementRelationBusiness> list, CancellationToken token = default)
        {
            try
            {
                if (list?.Any() != true) return;
                foreach (var place in list)
                {
                    await AddPlacementRelationAsync(place, token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The sender is the relation that was just disposed; matching is by reference, and stray
        /// null entries are swept out in the same pass.
        /// </summary>
        private Task Placement_OnDisposed(object sender, EventArgs e)
        {
            using var m = new JaegerMonitor();
            try
            {
                if (placementRelationList?.ToList()?.Any() == true)
                {
                    // A snapshot is disposed so that Dispose calls cannot modify the list during
                    // the loop.
                    foreach (var place in placementRelationList?.ToList()?.Where(p => p == null || p == sender).ToList() ?? new List<OpenInvoicePlacementRelationBusiness>())
                    {
                        place?.Dispose();
                    }
                }
                // Removes the same entries from the live list after disposal.
                placementRelationList?.RemoveAll(p => p == null || p == sender);

                // The disposed notification carries plain EventArgs, so subscribers are not told
                // which placement went away.
                if (EventManager.OnPlacementRelationDisposed != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationDisposed, this, new EventArgs());
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the add methods, this handler rethrows after logging.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes out the first relation with this placement Guid; a missing one makes the call a
        /// no-op.
        /// </summary>
        public Task RemovePlacementRelationAsync(Guid placementGuid, CancellationToken token = default)
        {
            try
            {
                var place = placementRelationList?.FirstOrDefault(q => q.PlacementGuid == placementGuid);
                if (place == null) return Task.CompletedTask;
                // The removed relation is neither disposed nor unsubscribed, so disposing it later
                // still runs Placement_OnDisposed, which finds nothing to remove but still raises
                // the disposed event.
                placementRelationList.Remove(place);
                if (EventManager.OnPlacementRelationAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnPlacementRelationAdd, this, placementGuid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        #endregion

        #region Order
        /// <summary>
        /// Same rules as the placement Guid overload: empty or duplicate Guids are ignored and
        /// Ordinal is max plus one, or 1.
        /// </summary>
        public Task AddOrderRelationAsync(Guid orderGuid, CancellationToken token = default)
        {
            try
            {
                if (orderGuid == Guid.Empty) return Task.CompletedTask;
                if (orderRelationList == null) orderRelationList = new List<OpenInvoiceOrderRelationBusiness>();
                if (orderRelationList?.SingleOrDefault(q => q.OrderGuid == orderGuid) != null) return Task.CompletedTask;
                var data = new OpenInvoiceOrderRelationBusiness(ContextGuid)
                {
                    ContextGuid = this.ContextGuid,
                    InvoiceGuid = Guid,
                    Ordinal = (Int16)(orderRelationList?.Any() == true ? orderRelationList.Max(p => p.Ordinal) + 1 : 1),
                    OrderGuid = orderGuid
                };
                // Disposal of the relation is routed to Order_OnDisposed, which removes it here.
                data.OnDisposed += Order_OnDisposed;
                orderRelationList.Add(data);
                if (EventManager.OnOrderRelationAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationAdd, this, data.OrderGuid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same as the placement object overload: no duplicate check, InvoiceGuid is overwritten
        /// and only a non-positive Ordinal is renumbered.
        /// </summary>
        public Task AddOrderRelationAsync(OpenInvoiceOrderRelationBusiness data, CancellationToken token = default)
        {
            try
            {
                if (data == null) return Task.CompletedTask;
                if (orderRelationList == null) orderRelationList = new List<OpenInvoiceOrderRelationBusiness>();
                data.InvoiceGuid = Guid;
                if (data.Ordinal <= 0)
                    data.Ordinal = (Int16)(orderRelationList?.Any() == true ? orderRelationList.Max(p => p.Ordinal) + 1 : 1);
                data.OnDisposed += Order_OnDisposed;
                orderRelationList.Add(data);
                if (EventManager.OnOrderRelationAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationAdd, this, data.OrderGuid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sequential adds in list order; a null or empty list returns at once.
        /// </summary>
        public async Task AddOrderRelationListAsync(List<OpenInvoiceOrderRelationBusiness> list, CancellationToken token = default)
        {
            try
            {
                if (list?.Any() != true) return;
                foreach (var order in list)
                {
                    await AddOrderRelationAsync(order, token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Mirrors Placement_OnDisposed for order relations: disposes and removes null or sender
        /// entries, then raises the order-disposed event.
        /// </summary>
        private Task Order_OnDisposed(object sender, EventArgs e)
        {
            using var m = new JaegerMonitor();
            try
            {
                if (orderRelationList?.ToList()?.Any() == true)
                {
                    foreach (var place in orderRelationList?.ToList()?.Where(p => p == null || p == sender).ToList() ?? new List<OpenInvoiceOrderRelationBusiness>())
                    {
                        place?.Dispose();
                    }
                }
                orderRelationList?.RemoveAll(p => p == null || p == sender);

                if (EventManager.OnOrderRelationDisposed != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationDisposed, this, new EventArgs());
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the first match without disposing it or unsubscribing Order_OnDisposed.
        /// </summary>
        public Task RemoveOrderRelationAsync(Guid orderGuid, CancellationToken token = default)
        {
            try
            {
                var order = orderRelationList?.FirstOrDefault(q => q.OrderGuid == orderGuid);
                if (order == null) return Task.CompletedTask;
                orderRelationList.Remove(order);
                if (EventManager.OnOrderRelationAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnOrderRelationAdd, this, orderGuid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        #endregion

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.OpenInvoice;
        }

        #region Save
        /// <summary>
        /// Without tranName this method opens and ends its own transaction; with one, committing or
        /// rolling back is left to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, Guid orderGuid, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            // An auto transaction gets a fresh Guid string as its name so it cannot clash with a
            // caller's transaction.
            bool autotran = string.IsNullOrEmpty(tranName); if (autotran) tranName = Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, awaitOnSemaphore, "OpenInvoiceBusiness/SaveAsync", 6000, token).ConfigureAwait(false);
                // A cancelled guard token only records an error; the later steps are then skipped
                // by the HasError checks and finally rolls back an own transaction.
                if (dis.Token.IsCancellationRequested)
                {
                    res.AddErrorTokenIsCancelled();
                }
                if (autotran) res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                // Set right after the begin call so finally ends only a transaction this call may
                // have opened; a throw before this line skips TransactionDestiny.
                trantionBeenCreate = true;
                res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                if (!res.HasError)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.OpenInvoice.SaveAsync(this, token, tranName).ConfigureAwait(false));
                // Existing placement-order links for orderGuid are removed before the fresh cross
                // product is saved, so a re-save replaces links instead of adding to them.
                if (!res.HasError)
                    res.AddReturnedValue(await PlacementOrderRelationBusiness.RemoveRangeAsync(ContextGuid, orderGuid, awaitOnSemaphore, token, tranName).ConfigureAwait(false));
                if (!res.HasError && PlacementOrderRelationList?.Any() == true)
                    res.AddReturnedValue(await PlacementOrderRelationBusiness.SaveRangeAsync(ContextGuid, PlacementOrderRelationList, awaitOnSemaphore, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // TransactionDestiny receives HasError, so any error collected above decides the
                // outcome of the own transaction.
                if (trantionBeenCreate && autotran) res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
            }
            return res;
        }

        /// <summary>
        /// Collects every failing check into one result instead of stopping at the first.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // An inactive invoice skips all checks, so it can be saved with no counterpart and
                // no relations.
                if (Status == false) return res;
                // Side effect: an empty CashierGuid is filled with the current cashier before
                // saving.
                if (CashierGuid == Guid.Empty) CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                // The messages are passed through GetTranslate before being added as errors.
                if (TafsilGuid == Guid.Empty) await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("طرف حساب صورتحساب را انتخاب نمایید")).ConfigureAwait(false);
                if (PlacementRelationList?.Any() != true) await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("محل پذیرایی را انتخاب نمایید")).ConfigureAwait(false);
                if (OrderRelationList?.Any() != true) await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("صورتحساب را انتخاب نمایید")).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Only an explicit Guid.Empty is rejected; a null placementGuid is passed on to
        /// GetAllAsync as is.
        /// </summary>
        public static async Task<OpenInvoiceBusiness> GetLastRecordAsync(string contextGuid, Guid? placementGuid, Guid? orderGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (placementGuid == Guid.Empty) return null;
                // firstPlacementGuid holds the OrderGuid of the first matching relation; the
                // invoice is then looked up by that order.
                var firstPlacementGuid = (await PlacementOrderRelationBusiness.GetAllAsync(contextGuid, placementGuid, orderGuid, token, tranName).ConfigureAwait(false))?.Select(q => q.OrderGuid).FirstOrDefault();
                if ((firstPlacementGuid ?? Guid.Empty) == Guid.Empty) return null;
                return await ClsCache.GetCache(contextGuid).CacheRepository.OpenInvoice.GetByOrderGuidAsync(firstPlacementGuid.Value, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no order relations; empty Guids and
        /// orders without a report are skipped.
        /// </summary>
        public async Task<List<OrderReportBusiness>> GetOrderListAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (OrderRelationList?.Any() != true) return null;
                List<OrderReportBusiness> list = new List<OrderReportBusiness>();
                foreach (var order in OrderRelationList)
                {
                    if ((order?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                    var res = await OrderBusiness.GetReportAsync(ContextGuid, order.OrderGuid, token, tranName).ConfigureAwait(false);
                    if (res != null) list.Add(res);
                }
                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public async Task<decimal> GetOrderSumAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // A null list gives 0; reports totalling 100 and 250 give 350.
                var sum = (await GetOrderListAsync(token, tranName).ConfigureAwait(false))?.Sum(q => q.TotalSum);
                return sum ?? decimal.Zero;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Merges order lines across all linked orders by ProductGuid: product P with quantity 2 in
        /// one order and 3 in another ends as one line with quantity 5.
        /// </summary>
        public async Task<List<OrderDetailBusiness>> GetOrderDetailListAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (OrderRelationList?.Any() != true) return null;
                List<OrderDetailBusiness> list = new List<OrderDetailBusiness>();
                foreach (var relItem in OrderRelationList)
                {
                    if ((relItem?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                    var order = await OrderBusiness.GetAsync(ContextGuid, relItem.OrderGuid, Document.Order, true, token, tranName).ConfigureAwait(false);
                    if (order?.ListKala?.Any() != true) continue;
                    foreach (var product in order.ListKala)
                    {
                        if (product == null) continue;
                        var cach = list.SingleOrDefault(q => q.ProductGuid == product.ProductGuid);
                        // The first line seen for a product is kept and only its quantity is
                        // raised for later duplicates, so its other fields come from the first
                        // order.
                        if (cach == null) list.Add(product);
                        else await cach.SetQuantityAsync(system, cach.Quantity + product.Quantity, token, tranName).ConfigureAwait(false);
                    }
                }
                if (list?.Any() != true) return null;
                // Ordinals are renumbered 1 to n in first-seen order, replacing the values taken
                // from the orders.
                for (int i = 0; i < list.Count(); i++)
                {
                    list[i].Ordinal = i + 1;
                }
                return list;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Loads the reception once by ReceptionGuid, using Guid.Empty when none is set; if nothing
        /// is found, a new unsaved reception is created and its Guid is written back to
        /// ReceptionGuid.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_reception == null)
                    _reception = await ReceptionBusiness.GetAsync(ContextGuid, ReceptionGuid ?? Guid.Empty, system, token: token, tranName: tranName).ConfigureAwait(false);
                if (_reception == null)
                {
                    _reception = new ReceptionBusiness(ContextGuid)
                    {
                        UserGuid = CashierGuid,
                        Date = DateM.AddSeconds(1),
                        Status = Status,
                        ChangeStatus = EntityChangeSt.New,
                        Description = PacketParser.Utilities.GetTranslate("بابت تسویه صورتحساب شماره") + $" {Number}",
                    };
                    await _reception.SetTafsilGuidAsync(TafsilGuid, system, token, tranName).ConfigureAwait(false);
                    ReceptionGuid = _reception.Guid;
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Other errors are logged and not rethrown, so the caller may get null or a partly
                // set up reception.
                WebErrorLog.Instance.StartLog(ex);
            }
            return _reception;
        }

        /// <summary>
        /// Steps run in a fixed order: total the orders, get the reception, link it to orders, save
        /// or drop it, change order status, save the invoice, then remove the placement-order
        /// links.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SettlementAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool autotran = string.IsNullOrEmpty(tranName); if (autotran) tranName = Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, true, "OpenInvoiceBusiness/SettlementAsync", 6000, token).ConfigureAwait(false);
                if (dis.Token.IsCancellationRequested)
                {
                    res.AddErrorTokenIsCancelled();
                }
                if (autotran) res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                trantionBeenCreate = true;
                // Sum and SettlementDate are set on this object before anything is saved, so they
                // stay on it even when a later step fails.
                Sum = await GetOrderSumAsync(token, tranName).ConfigureAwait(false);
                SettlementDate = DateTime.Now;

                var reception = await GetReceptionAsync(system, token, tranName).ConfigureAwait(false);
                // The reception amount is spread over orders in relation order: 300 against totals
                // 100 and 250 links 100, then 200, and the loop breaks with nothing left for a
                // third order.
                decimal receptionSum = reception.Sum;
                foreach (var item in OrderRelationList)
                {
                    if (receptionSum <= decimal.Zero) break;
                    if ((item?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                    var order = await OrderBusiness.GetAsync(ContextGuid, item.OrderGuid, Document.Order, awaitOnSemaphore: true).ConfigureAwait(false);
                    if (order == null) continue;
                    if (receptionSum >= order.TotalSum)
                    {
                        await reception.AddToLinkedSanadsAsync(order.Guid, order.FactorType, order.TotalSum, false).ConfigureAwait(false);
                        receptionSum = receptionSum - order.TotalSum;
                    }
                    else if (receptionSum < order.TotalSum)
                    {
                        // A partly covered order gets only the remaining amount, which ends the
                        // allocation.
                        await reception.AddToLinkedSanadsAsync(order.Guid, order.FactorType, receptionSum, false).ConfigureAwait(false);
                        receptionSum = decimal.Zero;
                    }
                }
                // Only a reception with a positive sum is saved; on a save error the reception is
                // removed and the method returns, letting finally roll back an own transaction.
                if ((reception?.Sum ?? decimal.Zero) > decimal.Zero)
                {
                    res.AddReturnedValue(await reception.SaveAsync(system, awaitOnSemaphore: false, token: token, tranName: tranName).ConfigureAwait(false));
                    if (res.HasError)
                    {
                        res.AddReturnedValue(await reception.RemoveAsync(system, false, token: token, tranName: tranName).ConfigureAwait(false));
                        if (res.HasError) return res;
                    }
                    ReceptionGuid = reception.Guid;
                }
                else
                {
                    // A zero-sum reception is not kept, so the invoice is saved without a
                    // reception link.
                    ReceptionGuid = null;
                }

                if (OrderRelationList?.Any() == true)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token: token).ConfigureAwait(false);
                    // Orders get a new status only when the reservation setting holds a non-zero
                    // StatusId; zero or a missing setting leaves them unchanged.
                    if ((setting?.Reservation?.StatusId ?? 0) != 0)
                    {
                        foreach (var ord in OrderRelationList)
                        {
                            if ((ord?.OrderGuid ?? Guid.Empty) == Guid.Empty) continue;
                            res.AddReturnedValue(await OrderBusiness.ChangeStatusIdAsync(ContextGuid, ord.OrderGuid, setting.Reservation.StatusId, token: token, tranName: tranName).ConfigureAwait(false));
                        }
                    }
                }
                // Any error so far stops the run before the invoice is saved.
                if (res.HasError) return res;
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.OpenInvoice.SaveAsync(this, token, tranName).ConfigureAwait(false));
                if (res.HasError) return res;
                // Uses the cross product again, so the links removed are those for the current
                // orders and placements.
                if (PlacementOrderRelationList?.Any() == true)
                    res.AddReturnedValue(await PlacementOrderRelationBusiness.RemoveRangeAsync(ContextGuid, PlacementOrderRelationList, token: token, tranName: tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran) res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
            }
            return res;
        }

        /// <summary>
        /// Empties the list without disposing the relations or raising any event; the field must
        /// already exist, created by an add or by reading PlacementRelationList.
        /// </summary>
        public void ClearPlacementRelation()
        {
            placementRelationList.Clear();
        }
    }
}
