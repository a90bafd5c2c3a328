/*
 * Holds one reservation record with its detail lines, and loads, numbers, validates and saves it
 * through the cache selected by ContextGuid. New records come from GenerateNewAsync, which takes
 * the next number and picks a counterparty from the argument or from the current cashier. Details
 * join through AddDetailAsync, which links each one to this record and listens for its disposal.
 * Add and remove notifications are raised on the shared Reservation instance that EventManager
 * resolves, not on the instance that changed. SaveAsync runs validation and the repository save
 * under one static semaphore and, unless a transaction name is passed in, inside a transaction it
 * creates and settles itself.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Core;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using PacketParser.Filters.Hotel;
using EntityCache.Business.Core;
using System.Threading;
using EntityCache.Business.Security.Tafsils.PersonBusiness;
using EntityCache.Business.Security.Tafsils;
using EntityCache.Business.Security.Companies;
using System.Collections.Concurrent;

namespace EntityCache.Business.Accounting.Reservation
{
    public class ReservationBusiness : BaseBusiness<ReservationBusiness>, IReservation
    {
        /// <summary>
        /// Static with a count of one, so all instances in the process share it and SaveAsync
        /// admits one save at a time across every context.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Filled lazily by GetCashierNameAsync and reused on later calls.
        /// </summary>
        private CashierBusiness _cashier;
        /// <summary>
        /// Backing list for DetailList; stays null until the first detail is added or DetailList is
        /// read.
        /// </summary>
        private List<ReservationDetailBusiness> _detList;
        /// <summary>
        /// Subscribers attach to the instance EventManager returns, because AddDetailAsync raises
        /// this event there and not on itself.
        /// </summary>
        public event Func<object, Guid, Task> OnDetailAdd;
        public event Func<object, EventArgs, Task> OnDetailDisposed;
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public int Number { get; set; }
        public Guid TafsilGuid { get; set; }
		public Guid? OrderGuid { get; set; }
		public Guid CashierGuid { get; set; }
		public Guid? ReceptionGuid { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Key used with ClsCache.GetCache to reach this context's repositories, database manager
		/// and shared event instance.
		/// </summary>
		public override string ContextGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        
        public IReadOnlyCollection<ReservationDetailBusiness> DetailList
        {
            get
            {
            if (_detList == null)
                {
                    _detList = new List<ReservationDetailBusiness>();
                }

            // Prunes null and disposed entries on every read, so callers only see live details;
            // this read also changes the list.
            _detList.RemoveAll(q => q == null || q.IsDisposed);
            return _detList;
            }
        }
      
        public ReservationBusiness EventManager
        {
            get
            {
            // Resolves the aggregator's shared Reservation object for this context, so every
            // instance in the context raises events on that same object.
            return ClsCache.GetCache(ContextGuid).BusinessAggregator.Reservation;
            }
        }

        public override IDatabaseManager DatabaseManager { get { return ClsCache.GetCache(ContextGuid).AccDatabaseManager; }}
        public ReservationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            // A constructed instance starts marked as new.
            ChangeStatus = EntityChangeSt.New;
        }

        public static Task<ReservationBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // The cast selects the repository's Guid-keyed GetAsync, as the int overload below
            // looks up by reservation number instead.
            return ((IRepository<ReservationBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.Reservation).GetAsync(guid, token, tranName);
        }
        public static Task<ReservationBusiness> GetAsync(string contextGuid, int number, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Reservation.GetAsync(number, token, tranName);
        }

        public static Task<IEnumerable<ReservationReportBusiness>>GetAllAsync(string contextGuid, ReservationFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Reservation.GetAllModelAsync(filter, token, tranName);
        }

        public static async Task<ReservationBusiness> GenerateNewAsync(string contextGuid, Guid? tafsilGuid = default, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var res = new ReservationBusiness(contextGuid);
                res.ContextGuid = contextGuid;
                res.Guid = Guid.NewGuid();
                res.DateM = DateTime.Now;
                res.Modified = DateTime.Now;
                res.Status = true;
                res.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                // The number is only read here and not reserved, so another record can take it
                // before this one is saved; CheckValidationAsync catches that as a duplicate.
                res.Number = await GetNextNumberAsync(contextGuid, token, tranName).ConfigureAwait(false);
                // An empty Guid counts as missing, the same as null.
                if (tafsilGuid.GetValueOrDefault() != Guid.Empty)
                {
                    res.TafsilGuid = tafsilGuid.Value;
                }
                else
                {
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName).ConfigureAwait(false);
                    // Falls back to the current cashier's customer in the accounting system; if
                    // that is empty too, TafsilGuid stays empty and a save with Status true fails
                    // validation.
                    tafsilGuid = await cashier.GetCusGuidAsync(EnSystem.Acc, default).ConfigureAwait(false);
                    if (tafsilGuid.GetValueOrDefault() != Guid.Empty)
                    {
                        res.TafsilGuid = tafsilGuid.Value;
                    }

                }
                return res;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        public async Task<string> GetCashierNameAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // No cashier yields an empty string; a lookup that returns null yields null.
                if (CashierGuid == Guid.Empty) return "";
                if (_cashier == null)
                {
                    _cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName).ConfigureAwait(false);
                }
                return _cashier?.Name;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Returns null without a lookup when no counterparty is set.
                if (TafsilGuid == Guid.Empty) return null;
                return await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        public Task AddDetailAsync(ReservationDetailBusiness data, CancellationToken token = default)
        {
            try
            {
                if (data == null) return Task.CompletedTask;
                if (_detList == null)
                    _detList = new List<ReservationDetailBusiness>();
                // Links the detail to this record by copying the current Guid, so a Guid assigned
                // later by SaveAsync is not carried to details already added.
                data.MasterGuid = Guid;
                // Subscribing lets a disposed detail remove itself from this record through
                // Detail_OnDisposed.
                data.OnDisposed += Detail_OnDisposed;

                _detList.Add(data);
                if (EventManager.OnDetailAdd != null)
                {
                    // Raised on the shared instance with the detail's Guid; exceptions other than
                    // cancellation are logged and swallowed, so the detail stays added even if
                    // raising fails.
                    EventManager.OnDetailAdd.RaiseEvent<Guid>(this, data.Guid, token);
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
            return Task.CompletedTask;
        }

        public async Task AddDetailListAsync(List<ReservationDetailBusiness> list, CancellationToken token = default)
        {
            try
            {
                // A null or empty list returns at once; each entry then goes through
                // AddDetailAsync, where null entries are skipped.
                if (list?.Any() != true) return;
                foreach (var det in list)
                {
                    await AddDetailAsync(det, token).ConfigureAwait(false);
                 }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        private Task Detail_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Works on copies from ToList so that disposing entries cannot change the list
                    // being enumerated.
                    if (_detList?.ToList()?.Any() == true)
                    {
                        // Selects the sender and any null entries, which are disposed before being
                        // removed below.
                        var deletedList = _detList.ToList()?.Where(p => p == null || p == sender)?.ToList();
                        if (deletedList == null)
                            deletedList = new List<ReservationDetailBusiness>();
                        foreach (var rm in deletedList)
                        {
                            rm?.Dispose();
                        }
                    }
                    // Removes the same entries from the live list, whether or not any were found
                    // above.
                    _detList?.RemoveAll(p => p == null || p == sender);
                    if (EventManager.OnDetailDisposed != null)
                    {
                        EventManager.OnDetailDisposed.RaiseEvent<EventArgs>(this, new EventArgs());
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
               return Task.CompletedTask;
            }
        }

        public Task RemoveDetailAsync(Guid detGuid, CancellationToken token = default)
        {
            try
            {
                // Matches on the detail's Guid; with no match nothing changes and no event is
                // raised.
                var curDet = _detList?.FirstOrDefault(q => q.Guid == detGuid);
                if (curDet == null)
                    return Task.CompletedTask;

                // Only removes the entry from the list; the detail is not disposed here, though
                // the disposal notification is still raised below.
                _detList.Remove(curDet);
                if (EventManager.OnDetailDisposed != null)
                {
                    EventManager.OnDetailDisposed.RaiseEvent<EventArgs>(this, new EventArgs());
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty transaction name means this call owns the transaction: it makes a fresh
            // name, begins the transaction and settles it in finally.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool trantionBeenCreate = false;
            try
            {
                if (Guid == Guid.Empty)
                {
                    // A record with no Guid gets one before validation, so the duplicate-number
                    // check compares against a real key.
                    Guid = Guid.NewGuid();
                }
                Modified = DateTime.Now;
                // Waits on the shared semaphore when awaitOnSemaphore is true, passing 6000 and a
                // caller label to the guard; the guard is released at the end of the using block.
                using (var dis = await databaseSemaphor.GaurdAsync(awaitOnSemaphore, "ReservationBusiness/SaveAsync", 6000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                        res.AddReturnedValue(await DatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    // Set even when the caller owns the transaction; finally checks autotran as
                    // well, so only a transaction begun here is settled here.
                    trantionBeenCreate = true;
                    res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                    // Validation errors return before the repository save; the transaction is
                    // still settled in finally with HasError true.
                    if (res.HasError)
                    {
                        return res;
                    }
                    // Casts to the non-Guid repository interface to reach its SaveAsync overload
                    // for this entity.
                    res.AddReturnedValue(await ((INoGuidRepository<ReservationBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.Reservation).SaveAsync(this, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation and other exceptions become errors in the result instead of
                // propagating, so callers must check the returned info.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex) 
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (trantionBeenCreate && autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
            }
            return res;
        }
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Inactive records (Status false) skip every check and always pass.
                if (!Status) return res;

                if (CashierGuid == Guid.Empty)
                {
                    // An empty cashier is filled in with the current cashier instead of being
                    // reported as an error.
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                }
                if (TafsilGuid == Guid.Empty)
                {
                    // A missing counterparty adds a translated error but checking continues, so
                    // the number is still validated.
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("طرف حساب صورتحساب را انتخاب نمایید")).ConfigureAwait(false);
                }
                if (Number <= 0)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("شماره رزرو را وارد نمایید")).ConfigureAwait(false);
                    // A number of zero or less stops here, since looking up a duplicate for it
                    // would mean nothing.
                    return res;
                }
                var bd = await GetAsync(ContextGuid, Number, token, tranName).ConfigureAwait(false);
                // A duplicate exists only when another record holds the number: saving record A
                // with number 15 while record B has 15 fails, but saving A again with its own 15
                // finds A itself and passes.
                if (bd != null && bd.Guid != Guid)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("شماره") + " " + PacketParser.Utilities.GetTranslate(string.Format(" {0}", Number)) + " " + PacketParser.Utilities.GetTranslate(" تکراری می باشد")).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // Asks this context's repository for the next free reservation number.
            return ClsCache.GetCache(contextGuid).CacheRepository.Reservation.GetNextNumberAsync(token, tranName);
        }

        public override PacketParser.Entities.Interfaces.IEditableDelivery GetRepository()
        {
            // Exposes the same cached Reservation repository that the lookups and save use.
            return ClsCache.GetCache(ContextGuid).CacheRepository.Reservation;
        }
    }
}
