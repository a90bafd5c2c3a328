/*
 * Holds a reservation header in a per-context cache, along with its detail rows, its cashier and
 * account lookups, and a guarded save. Static factory methods read reservations by guid or number
 * through the context's cache repository, or build a new unsaved one with the next number and the
 * current cashier. Detail rows are kept in a list, linked back through MasterGuid, and watched
 * through their OnDisposed event. Add and remove notifications are raised on the context's shared
 * Reservation instance (EventManager), not on the instance that changed. SaveAsync runs under a
 * static semaphore, opens its own transaction when none is given, validates, writes through the
 * repository, and then hands the transaction and its error flag to ClsCache.TransactionDestiny.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Core;
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Hotel;
using Newtonsoft.Json;
using EntityCache.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting.Reservation
{
    public class ReservationBusiness : IReservation, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
       ,IHasContext
    {
#pragma warning disable IDE0052 // Remove unread private members
        /// <summary>
        /// Static with a count of 1, so one semaphore is shared by every ReservationBusiness
        /// instance in every context; SaveAsync does its validation and repository write inside a
        /// guard on it.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
#pragma warning restore IDE0052 // Remove unread private members
        #region PublicVars

        /// <summary>
        /// These are raised on EventManager with this reservation as sender, so subscribers must
        /// attach to the context's shared Reservation instance to hear about changes on any
        /// reservation.
        /// </summary>
        public event Func<object, Guid, Task> OnDetailAdd;
        public event Func<object, EventArgs, Task> OnDetailDisposed;

        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime DateM { get; set; }
        public int Number { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid? OrderGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public string Description { get; set; }
        public string ContextGuid { get; set; }

        #endregion

        #region InstanceVars

        private CashierBusiness _cashier;
        #region RelatedEntities

        #region RelatedManyToManyEntities

        private List<ReservationDetailBusiness> _detList;
        /// <summary>
        /// Reading this property creates the list on first use and removes null or disposed entries
        /// from _detList itself on every read; the returned collection is the live list, only typed
        /// as read-only.
        /// </summary>
        public IReadOnlyCollection<ReservationDetailBusiness> DetailList
        {
            get
            {
                if (_detList == null) _detList = new List<ReservationDetailBusiness>();
                _detList.RemoveAll(q => q == null || q.IsDisposed);
                return _detList;
            }
        }
        #endregion

        #endregion

        #endregion

        #region Properties

        public EntityChangeSt ChangeStatus { get; set; }
        /// <summary>
        /// Looked up from ClsCache by ContextGuid on each access, so it follows whatever instance
        /// the context's BusinessAggregator currently holds.
        /// </summary>
        public ReservationBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.Reservation;

        #endregion

        #region PrivateVars
        #endregion

        #region Ctor
        //For Singleton class
        public ReservationBusiness(string contextGuid) : base()
        {
            // A newly constructed reservation counts as New until something else changes
            // ChangeStatus.
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }
        #endregion
       
        #region Mthods

        #region FactoryMethods
        /// <summary>
        /// The cast makes this call the IRepository&lt;ReservationBusiness&gt; guid lookup, while
        /// the overload below uses the repository's own GetAsync by number.
        /// </summary>
        public static Task<ReservationBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ((IRepository<ReservationBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.Reservation).GetAsync(guid, token, tranName);

        public static Task<ReservationBusiness> GetAsync(string contextGuid, int number, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Reservation.GetAsync(number, token, tranName);

        /// <summary>
        /// Returns report models rather than full ReservationBusiness entities, selected by the
        /// filter.
        /// </summary>
        public static Task<IEnumerable<ReservationReportBusiness>> GetAllAsync(string contextGuid, ReservationFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Reservation.GetAllModelAsync(filter, token, tranName);

        /// <summary>
        /// Builds an unsaved reservation; nothing is persisted here. The Number is taken when the
        /// object is created, so its uniqueness is checked again by CheckValidationAsync when it is
        /// saved.
        /// </summary>
        public static async Task<ReservationBusiness> GenerateNewAsync(string contextGuid, Guid? tafsilGuid = default, CancellationToken token = default, string tranName = "")
        {
            try
            {

                var res = new ReservationBusiness(contextGuid)
                {
                    ContextGuid = contextGuid,
                    Guid = Guid.NewGuid(),
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    Status = true,
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    Number = await GetNextNumberAsync(contextGuid, token, tranName),
                };
                // A non-empty tafsilGuid argument wins. Otherwise the current cashier's Hotel
                // customer guid is used, and if that is also empty, TafsilGuid stays Guid.Empty
                // and validation later reports an error.
                if (tafsilGuid != null && tafsilGuid != Guid.Empty)
                    res.TafsilGuid = tafsilGuid.Value;
                else
                {
                    // If GetCurrentCashierAsync yields null, the member call throws
                    // NullReferenceException, which the catch below logs and rethrows.
                    tafsilGuid = await (await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName)).GetCusGuidAsync(EnSystem.Hotel);
                    if (tafsilGuid != null && tafsilGuid != Guid.Empty)
                        res.TafsilGuid = tafsilGuid.Value;
                }
                return res;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
      
        /// <summary>
        /// The cashier is loaded once into _cashier and reused on later calls. An empty CashierGuid
        /// gives "", and a lookup that finds nothing gives null.
        /// </summary>
        public async Task<string> GetCashierNameAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (CashierGuid == Guid.Empty)
                    return "";

                if (_cashier == null)
                    _cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName);

                return _cashier?.Name;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Unlike the cashier, the account is fetched on every call; note that
        /// TafsilBusiness.GetAsync takes tranName before token.
        /// </summary>
        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (TafsilGuid == Guid.Empty)
                    return null;

                return await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Runs synchronously despite returning a Task. Subscribing Detail_OnDisposed means
        /// disposing the detail later removes it from this list. Errors are logged and swallowed,
        /// and adding the same detail twice stores and subscribes it twice.
        /// </summary>
        public Task AddDetailAsync(ReservationDetailBusiness data, CancellationToken token = default)
        {
            try
            {
                if (data == null) return Task.CompletedTask;

                if (_detList == null)
                    _detList = new List<ReservationDetailBusiness>();

                data.MasterGuid = Guid;
                data.OnDisposed += Detail_OnDisposed;
                _detList.Add(data);

                EventManager.OnDetailAdd?.RaiseEvent(this, data.Guid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


            return Task.CompletedTask;
        }

        public async Task AddDetailListAsync(List<ReservationDetailBusiness> list, CancellationToken token = default)
        {
            try
            {

                // Returns early on a null or empty list; null items inside the list are skipped by
                // AddDetailAsync.
                if (list?.Any() != true) return;

                foreach (var item in list)
                {

                    await AddDetailAsync(item, token);

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Runs when a detail raises OnDisposed: it disposes and removes the sender and any null
        /// entries, then raises OnDetailDisposed on EventManager. Unlike the add and remove
        /// methods, it rethrows after logging.
        /// </summary>
        private Task Detail_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_detList?.ToList()?.Any() == true)
                    {
                        // Matches are copied with ToList, so the dispose loop walks a snapshot
                        // rather than _detList, which this handler changes.
                        var detList = _detList?.ToList()?.Where(p => p == null || p == sender)?.ToList();
                        if (detList == null)
                            detList = new List<ReservationDetailBusiness>();
                        foreach (var d in detList)
                        {
                            d?.Dispose();
                        }

                    }
                    _detList?.RemoveAll(p => p == null || p == sender);




                    EventManager.OnDetailDisposed?.RaiseEvent(this, new EventArgs(), CancellationToken.None);



                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Removes only the first detail whose Guid matches; the removed detail is neither disposed
        /// nor detached from Detail_OnDisposed here.
        /// </summary>
        public Task RemoveDetailAsync(Guid detGuid, CancellationToken token = default)
        {
            try
            {
                var res = _detList?.FirstOrDefault(q => q.Guid == detGuid);
                if (res == null)
                    return Task.CompletedTask;

                _detList.Remove(res);

                EventManager.OnDetailDisposed?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync
               (
                   EnSystem system
                   , CancellationToken token = default
                   , bool awaitOnSemaphore = true
                   , string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            // When no transaction name is passed, the method creates and later finishes its own
            // transaction under a fresh guid name; a caller-supplied transaction is left for the
            // caller to finish.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;


            try
            {
                if (Guid == Guid.Empty)
                    Guid = Guid.NewGuid();

                Modified = DateTime.Now;

                // The flag, name, the value 6000 and the token are passed to the GaurdAsync
                // extension; the whole validate-and-write sequence runs inside the returned guard.
                using (var dis = await databaseSemaphor.GaurdAsync(awaitOnSemaphore, "ReservationBusiness/SaveAsync",6000 ,token))
                {
                    // Cancellation is recorded in res, but execution does not leave the block
                    // here.
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));


                    // Set even when the caller owns the transaction; the finally block combines it
                    // with autoTran, so only a transaction begun here is finished here.
                    trantionBeenCreate = true;

                    res.AddReturnedValue(await CheckValidationAsync(token, tranName));
                    if (res.HasError)
                        return res;

                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Reservation.SaveAsync(this, 1, token, tranName));


                }




            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {

                // Passes res.HasError, so the outcome reflects validation errors and any exception
                // that the catch added to res.
                if (trantionBeenCreate & autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));


            }

            return res;
        }

        /// <summary>
        /// Inactive reservations (Status false) skip every check. Otherwise it fills in a missing
        /// cashier and collects errors for an empty account, a non-positive number, or a number
        /// already used by another reservation.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!Status)
                    return res;


                // Validation has a side effect: it writes the current cashier into the entity
                // before saving.
                if (CashierGuid == Guid.Empty)
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);



                if (TafsilGuid == Guid.Empty)
                    await res.AddErrorAsync($"طرف حساب صورتحساب را انتخاب نمایید");


                if (Number <= 0)
                    await res.AddErrorAsync($"شماره رزرو را وارد نمایید");
                else
                {
                    // A hit with a different Guid is a duplicate. For example, if reservation A is
                    // saved with Number 15, a new B with 15 fails, while A re-saving itself
                    // passes.
                    var found = await GetAsync(ContextGuid, Number, token, tranName);
                    if (found != null && found.Guid != Guid)
                        await res.AddErrorAsync($"شماره {Number} تکراری می باشد");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Delegates to the repository; any clash on the number is caught by CheckValidationAsync
        /// at save time.
        /// </summary>
        public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
          => ClsCache.GetCache(contextGuid).CacheRepository.Reservation.GetNextNumberAsync(token, tranName);
        #endregion
    }
}
