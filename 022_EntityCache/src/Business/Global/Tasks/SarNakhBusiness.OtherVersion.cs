/*
 * Models a record with two detail collections: locations keyed by Ordinal and numbers keyed by
 * Number. Each detail is bound to the record by its Guid when added. The record listens to each
 * detail's OnDisposed event, drops that detail from its list and re-raises the change as
 * OnItemDisposed. Disposing the record disposes every detail, and each one then removes itself
 * through that same handler. SaveAsync uses one semaphore shared by every instance, so saves run
 * one at a time. It validates, then writes through the context's cache repository, opening and
 * closing its own transaction when the caller gives no transaction name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tasks;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.SerializeClasses;
using PacketParser.Filters.Global;
using static PacketParser.Utilities;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Tasks.SarNakh;
using EntityCache.Business.Report;

namespace EntityCache.Business.Global.Tasks
{
    [CacheClassAttrb(typeof(ClsCache))]
    public class SarNakhBusiness : Serializable<SarNakhBusiness>, ISarNakh, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, IHasSanadStatusReport
    {
        #region Properties

        private List<SarNakhLocationBusiness> _locationlst;
        private List<SarNakhNumbersBusiness> _numberslst;
        private bool _isDisposed;
        /// <summary>
        /// Static, so one permit is shared by every instance: only one SaveAsync per process holds
        /// it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public event Func<object, EventArgs, Task> OnItemDisposed;
        public Guid Guid { get; set; }
        public string ContextGuid { get; set; }
        public string Company { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid CashierGuid { get; set; }
        public SarNakhMetaData MetaData { get; set; }
        public short StatusId { get; set; }
        public Guid? IntroductionGuid { get; set; }
        public DateTime CreationDate { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public Document AsType => Document.SarNakh;
        /// <summary>
        /// Creates the list on first read and prunes null or IsDisposed entries on every read. It
        /// returns the live list, typed as read-only.
        /// </summary>
        public IReadOnlyCollection<SarNakhLocationBusiness> LocationList
        {
            get
            {
                if (_locationlst == null)
                    _locationlst = new List<SarNakhLocationBusiness>();
                _locationlst.RemoveAll(q => q == null || q.IsDisposed);
                return _locationlst;
            }
        }
        public IReadOnlyCollection<SarNakhNumbersBusiness> NumbersList
        {
            get
            {
                if (_numberslst == null)
                    _numberslst = new List<SarNakhNumbersBusiness>();
                _numberslst.RemoveAll(q => q == null || q.IsDisposed);
                return _numberslst;
            }
        }

        #endregion Properties

        public SarNakhBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Builds a new record with a fresh Guid, Status true, both timestamps set to now,
        /// ChangeStatus New and the current cashier. Any exception is logged and rethrown.
        /// </summary>
        public static async Task<SarNakhBusiness> GenerateDefaultAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                SarNakhBusiness result = new SarNakhBusiness(contextGuid)
                {
                    Guid = System.Guid.NewGuid(),
                    Status = true,
                    Modified = DateTime.Now,
                    CreationDate = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid)
                    
                };
               await SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid,result, system, token, tranName).ConfigureAwait(false);
              
                // ApplySanadStatusIdAsync may leave StatusId at zero or below. In that case it
                // falls back to the Start status; if that lookup returns nothing, StatusId becomes
                // 0.
                if (result.StatusId <=0)
                {
                    var statusMd = await SanadStatusReportBusiness.GetAsync(contextGuid, ParentDefaults.SarNakh.Start, token, tranName).ConfigureAwait(false);
                    // The checked cast throws OverflowException if the Id is outside the short
                    // range. The catch below logs and rethrows it.
                    result.StatusId = checked((short)(statusMd?.Id ?? 0));
                }
                return result;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        #region Detail

        /// <summary>
        /// Exceptions are logged and swallowed, so the returned task always completes successfully.
        /// </summary>
        public Task AddDetailLocationListAsync(SarNakhLocationBusiness det)
        {
            using (new JaegerMonitor())
            {
                if (det == null) return Task.CompletedTask;
                try
                {
                    if (_locationlst == null) _locationlst = new List<SarNakhLocationBusiness>();

                    // Ordinal is unique in the list: an existing entry with the same Ordinal is
                    // only removed, not disposed, before the new one is added.
                    var item = _locationlst?.FirstOrDefault(q => q.Ordinal == det.Ordinal);
                    if (item != null) _locationlst.Remove(item);

                    // Subscribing here lets the detail's own Dispose take it out of the list.
                    // SarNakhGuid is then overwritten so the detail points at this record.
                    det.OnDisposed += Location_OnDisposed;
                    det.SarNakhGuid = Guid;
                    _locationlst.Add(det);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
                return Task.CompletedTask;
            }
        }

        public Task AddDetailNumbersListAsync(SarNakhNumbersBusiness det)
        {
            using (new JaegerMonitor())
            {
                if (det == null) return Task.CompletedTask;

                try
                {
                    if (_numberslst == null) _numberslst = new List<SarNakhNumbersBusiness>();

                    // Number is unique in the list: a same-numbered entry is replaced rather than
                    // kept alongside the new one.
                    var item = _numberslst?.FirstOrDefault(q => q.Number == det.Number);
                    if (item != null) _numberslst.Remove(item);

                    det.OnDisposed += Number_OnDisposed;
                    det.SarNakhGuid = Guid;
                    _numberslst.Add(det);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// SingleOrDefault throws if two entries share the ordinal. That exception is caught and
        /// logged, and the item stays in the list.
        /// </summary>
        public Task RemoveDetailLocationListAsync(int ordinal)
        {
            try
            {
                var item = _locationlst?.SingleOrDefault(q => q.Ordinal == ordinal);
                if (item == null) return Task.CompletedTask;
                _locationlst.Remove(item);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
            return Task.CompletedTask;
        }
        public Task RemoveDetailNumbersListAsync(string number)
        {
            // A null or empty number is ignored without touching the list.
            if (string.IsNullOrEmpty(number)) return Task.CompletedTask;
            try
            {
                var item = _numberslst?.SingleOrDefault(q => q.Number == number);
                if (item == null) return Task.CompletedTask;
                _numberslst.Remove(item);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
            return Task.CompletedTask;
        }

        #endregion Detail

        public override void Dispose()
        {
            try
            {
                // The flag makes repeated Dispose calls do nothing after the first.
                if (_isDisposed) return;
                _isDisposed = true;
                // Disposing each child fires its OnDisposed handler, which removes it from the
                // list; so each loop enumerates a copy taken with ToList.
                if (NumbersList?.Any() == true)
                    foreach (var det in NumbersList.ToList())
                        det?.Dispose();

                if (LocationList?.Any() == true)
                    foreach (var det in LocationList.ToList())
                        det?.Dispose();
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Runs when a location detail disposes itself. It disposes any null or sender entries
        /// still listed, removes them, then re-raises the change to this record's listeners.
        /// </summary>
        Task Location_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // For a location sender this second Dispose returns at once, because the
                    // sender set its flag before raising the event.
                    if (_locationlst?.ToList()?.Any() == true)
                        foreach (var det in _locationlst?.ToList()?.Where(p => p == null || p == sender).ToList() ?? new List<SarNakhLocationBusiness>())
                            det?.Dispose();

                    _locationlst?.RemoveAll(p => p == null || p == sender);

                    if (OnItemDisposed != null)
                        RaiseEvent(OnItemDisposed, this, new EventArgs());
                    return Task.CompletedTask;
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    // Unlike the add and remove methods, errors here are logged and then rethrown
                    // to the caller that raised the event.
                    throw;
                }
            }
        }

        Task Number_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_numberslst?.ToList()?.Any() == true)
                        foreach (var det in _numberslst?.ToList()?.Where(p => p == null || p == sender).ToList() ?? new List<SarNakhNumbersBusiness>())
                            det?.Dispose();

                    _numberslst?.RemoveAll(p => p == null || p == sender);
                    if (OnItemDisposed != null)
                        RaiseEvent(OnItemDisposed, this, new EventArgs());
                    return Task.CompletedTask;
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the raw list, so entries not yet pruned still count toward the maximum.
        /// </summary>
        public int GetNextOrdinal()
        {
            try
            {
                // With ordinals 1, 2 and 5 this yields 6; a null or empty list yields 1. At
                // int.MaxValue the checked add throws OverflowException, which is logged and
                // rethrown.
                var res = _locationlst?.Any() == true ? checked(_locationlst.Max(p => p.Ordinal) + 1) : 1;
                return res;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// The static lookups go straight to the ISarNakh repository of the cache for the given
        /// context.
        /// </summary>
        public static Task<IEnumerable<SarNakhReportBusiness>> GetAllAsync(string contextGuid, SarNakhFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetAllAsync(filter, token, tranName);
        }
        public static Task<List<string>> GetStateListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetStateListAsync(token, tranName);
        }
        public static Task<List<string>> GetCityListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetCityListAsync(token, tranName);
        }

        #region Overrides

        /// <summary>
        /// Failures come back inside the returned ReturnedSaveFuncInfo; exceptions are not thrown
        /// to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, string tranName = "")
        {
            // With no transaction name given, the method names, begins and finishes its own
            // transaction. Otherwise it joins the caller's transaction and leaves finishing it to
            // the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            var res = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard waits up to 60000 ms for the shared semaphore. A cancelled guard token
                // returns an error before any transaction is begun.
                using var dis = await _databaseSemaphore.GaurdAsync(true, "SarNakhBusiness/SaveAsync", 60000, token).ConfigureAwait(false);
                if (dis.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager
                        .BeginTransactionAsync(tranName).ConfigureAwait(false));

                // This is set even when the caller owns the transaction. The finally block still
                // only finishes transactions where autoTran is true.
                transactionHasBeenCreated = true;
                // Validation runs inside the transaction. A validation error returns before the
                // repository save, so the finally block sees HasError.
                res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISarNakh.SaveAsync(this, 1, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            finally
            {
                // HasError is passed so the owned transaction's outcome follows whether any error
                // was recorded. If the semaphore wait throws, no transaction exists and this step
                // is skipped.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache
                        .TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
            }
            return res;
        }

        /// <summary>
        /// Besides checking that FullName is present, this normalizes an empty IntroductionGuid to
        /// null on the entity itself before it is saved.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(FullName))
                    await res.AddErrorAsync(GetTranslate("لطفا نام و نام خانوادگی را وارد نمایید")).ConfigureAwait(false);

                if (IntroductionGuid == Guid.Empty)
                    IntroductionGuid = null;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        public static Task<SarNakhBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ISarNakh.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Always yields 0, whatever statusId is passed.
        /// </summary>
        public Task<int> NextId2Async(short? statusId, CancellationToken token = default, string tranName = "")
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Ignores both arguments and changes no state.
        /// </summary>
        public void SetId2(int value, CancellationToken token)
        {
        }
        #endregion Overrides

    }
}
