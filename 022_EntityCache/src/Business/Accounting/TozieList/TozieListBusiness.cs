/*
 * Holds one TozieList master record with an in-memory list of detail rows, each pointing at
 * another document by AsGuid and AsType. Loading, saving, removal and numbering go to the
 * per-context cache repository reached through ClsCache.GetCache(ContextGuid). Rows are added
 * singly, in bulk or by key, and every add path stamps the master's Guid on the row; changing Guid
 * later restamps all rows. SaveAsync and RemoveAsync open and finish their own transaction only
 * when no transaction name is passed. The Get...Async readers turn the rows of one document type
 * into report objects one at a time.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.TozieList;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.TozieList
{
    public class TozieListBusiness : ITozieList, IHasContext
    {
        /// <summary>
        /// Starts as a fresh non-empty value for each instance, so details added before any Guid
        /// assignment still receive a usable MasterGuid.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        /// <summary>
        /// Stays null until the first add, remove or clear; DetailList returns this field directly,
        /// so readers see null rather than an empty list before then.
        /// </summary>
        private List<TozieListDetailBusiness> _detList;

        /// <summary>
        /// شماره سند بودن تراکنش
        /// </summary>
        public Guid Guid
        {
            get { return guid; }
            // Reassigning the key, for example after loading, copies it to every detail already in
            // the list so that no row's MasterGuid lags behind the master.
            set
            {
                guid = value;

                if (_detList?.Any() == true)
                    foreach (var item in _detList)
                        item.MasterGuid = guid;
            }
        }

        /// <summary>
        /// Filled by GenerateWithDefualtsAsync from GetNextNumberAsync; nothing in this class
        /// checks that it is unique.
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// تاریخ سند
        /// </summary>
        public DateTime DateM { get; set; }
        /// <summary>
        /// تاریخ سند
        /// </summary>
        public string DateSh { get { return Calendar.MiladiToShamsi(DateM); } }
        /// <summary>
        /// زمان ثبت سند
        /// </summary>
        public string Time { get { return DateM.ToShortTimeString(); } }
        public string DriverName { get; set; }
        public string DriverMobile1 { get; set; }
        public string DriverMobile2 { get; set; }
        public string CarNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// صندوق جاری به عنوان مدیر سند
        /// </summary>
        public Guid CashierGuid { get; set; }
        /// <summary>
        /// تاریخ تغییرات
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// حذف شده با خیر
        /// </summary>
        public bool Status { get; set; } = true;
        /// <summary>
        /// New instances report Edited by default, and nothing in this class changes it.
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.Edited;
        public string ContextGuid { get; set; }

        /// <summary>
        /// مشخصات سند
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<TozieListDetailBusiness> DetailList { get { return _detList; } }

        /// <summary>
        /// ContextGuid selects the cache that every instance method reaches through
        /// ClsCache.GetCache.
        /// </summary>
        public TozieListBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Appends det with no duplicate check after pointing its MasterGuid at this master.
        /// Failures are logged and swallowed and det is still returned, so a null det yields a
        /// completed task holding null.
        /// </summary>
        public Task<TozieListDetailBusiness> AddToListAsync(TozieListDetailBusiness det)
        {
            try
            {
                if (_detList == null)
                    _detList = [];

                det.MasterGuid = Guid;
                _detList.Add(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.FromResult(det);
        }

        /// <summary>
        /// Returns null for an empty asGuid and returns the existing row when one already matches
        /// both asGuid and asType, so calling twice with the same pair adds one row; the same
        /// asGuid with a different asType gets its own row. Unlike the other overload, errors are
        /// logged and rethrown.
        /// </summary>
        public async Task<TozieListDetailBusiness> AddToListAsync(Guid asGuid, Document asType)
        {
            try
            {
                if (asGuid == Guid.Empty)
                    return null;

                // _detList may still be null here; the null-conditional lets that case fall
                // through to creating a row.
                var det = _detList?.FirstOrDefault(ad => ad.AsGuid == asGuid && ad.AsType == asType);
                if (det != null)
                    return det;

                // The new row gets its own Guid; its MasterGuid is set here and set again by the
                // single-item overload.
                det = new TozieListDetailBusiness(ContextGuid)
                {
                    AsGuid = asGuid,
                    AsType = asType,
                    Guid = Guid.NewGuid(),
                    Status = true,
                    MasterGuid = Guid,
                    Modified = DateTime.Now,
                };

                return await AddToListAsync(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Matches on AsGuid alone, so when one AsGuid appears under several AsType values only the
        /// first such row is removed. With no match det is null, and List.Remove(null) removes
        /// nothing.
        /// </summary>
        public Task RemoveFromListAsync(Guid asGuid)
        {
            try
            {
                // Creating the list here means a remove on a fresh master leaves DetailList as an
                // empty list instead of null.
                if (_detList == null)
                    _detList = [];

                var det = _detList.FirstOrDefault(p => p.AsGuid == asGuid);
                _detList.Remove(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Disposes every current detail and then swaps in a new empty list; callers still holding
        /// those detail objects will find them disposed.
        /// </summary>
        public void ClearListSanad()
        {
            // Iterates a copy made by ToList, so the loop does not depend on _detList staying
            // unchanged while each Dispose runs.
            if (_detList?.Any() == true)
                foreach (var det in _detList.ToList())
                    det?.Dispose();

            _detList = [];
        }

        /// <summary>
        /// With appendCurrentItems false the existing rows are disposed and replaced; with true the
        /// new rows follow them. Each row goes through the single-item add, so each gets this
        /// master's Guid. A null dets throws, and that is logged and rethrown.
        /// </summary>
        public async Task AddRangeToListSanadAsync(List<TozieListDetailBusiness> dets, bool appendCurrentItems = false)
        {
            try
            {
                // Needed for the append path, where ClearListSanad is skipped and would not create
                // the list.
                if (_detList == null)
                    _detList = [];

                if (appendCurrentItems == false)
                    ClearListSanad();

                foreach (var det in dets)
                    await AddToListAsync(det);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Both static readers forward to the repository of the cache selected by contextGuid,
        /// passing token and tranName through unchanged.
        /// </summary>
        public static Task<IEnumerable<TozieListRepostBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TozieList.GetAllReportAsync(token, tranName);
        }

        public static Task<TozieListBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TozieList.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// An empty tranName means this call owns the transaction: it begins one named with a new
        /// GUID string and ends it in finally. A non-empty tranName leaves beginning and ending to
        /// the caller. Exceptions never escape; they are logged and added to the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            // Set only after BeginTransactionAsync returns, so if beginning fails the finally
            // block does not try to end a transaction that was never started.
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                    transactionHasBeenCreated = true;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TozieList.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError reflects errors from beginning, from the repository save and from
                // caught exceptions alike, and is passed to ClsCache.TransactionDestiny with the
                // transaction name.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Follows the transaction pattern of SaveAsync but has no started flag, so when autoCommit
        /// is set TransactionDestiny runs in finally even if beginning the transaction threw. The
        /// repository receives only this master's Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // The monitor is disposed when the method returns, after the finally block has run.
            using var monitor = new JaegerMonitor(nameof(RemoveAsync));

            bool autoCommit = String.IsNullOrEmpty(tranName);
            if (autoCommit)
                tranName = Guid.NewGuid().ToString();

            try
            {
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TozieList.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Forwards to the repository; the returned number is not stored anywhere by this method.
        /// </summary>
        public static Task<int> GetNextNumberAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TozieList.GetNextNumberAsync(token, tranName);
        }

        /// <summary>
        /// Builds a master that is not saved: the date falls back to DateManagment.DateM when none
        /// is given, Number comes from GetNextNumberAsync and CashierGuid from the current cashier
        /// of the context. Errors are logged and rethrown.
        /// </summary>
        public static async Task<TozieListBusiness> GenerateWithDefualtsAsync(string contextGuid, DateTime? date = null, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                var item = new TozieListBusiness(contextGuid);
                item.DateM = (DateTime)(date ?? DateManagment.DateM);
                item.Number = await TozieListBusiness.GetNextNumberAsync(contextGuid, token, tranName);
                item.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns null, not an empty sequence, when there are no details or no SellOrder details.
        /// Otherwise each SellOrder row with a non-empty AsGuid is looked up in turn and null
        /// reports are dropped: three SellOrder rows, one with an empty AsGuid and one whose report
        /// is null, give a list of one.
        /// </summary>
        public async Task<IEnumerable<OrderReportBusiness>> GetOrderSellsAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if (_detList?.Any() != true)
                    return null;

                // Deferred query: it is evaluated once by Any and again by the foreach, each time
                // over the current list.
                var dets = _detList.Where(p => p.AsType == Document.SellOrder);
                if (dets == null || dets.Any() == false)
                    return null;

                var lstOrder = new List<OrderReportBusiness>();
                foreach (var det in dets)
                {
                    if (det == null || det.AsGuid == Guid.Empty)
                        continue;

                    var order = await OrderBusiness.GetReportAsync(ContextGuid, det.AsGuid, token, tranName);
                    if (order != null)
                        lstOrder.Add(order);
                }

                return lstOrder;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same steps as GetOrderSellsAsync, but it selects SellBackOrder rows, which are still
        /// resolved through OrderBusiness.GetReportAsync.
        /// </summary>
        public async Task<IEnumerable<OrderReportBusiness>> GetOrderBackSellsAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if (_detList?.Any() != true)
                    return null;

                var dets = _detList.Where(p => p.AsType == Document.SellBackOrder);
                if (dets == null || dets.Any() == false)
                    return null;

                var lstOrder = new List<OrderReportBusiness>();
                foreach (var det in dets)
                {
                    if (det == null || det.AsGuid == Guid.Empty)
                        continue;

                    var order = await OrderBusiness.GetReportAsync(ContextGuid, det.AsGuid, token, tranName);
                    if (order != null)
                        lstOrder.Add(order);
                }

                return lstOrder;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same steps for Reception rows, resolved through ReceptionBusiness.GetReportAsync; the
        /// local named order holds a reception report.
        /// </summary>
        public async Task<IEnumerable<ReceptionReportBusiness>> GetReceptionsAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if (_detList?.Any() != true)
                    return null;

                var dets = _detList.Where(p => p.AsType == Document.Reception);
                if (dets == null || dets.Any() == false)
                    return null;

                var lstReception = new List<ReceptionReportBusiness>();
                foreach (var det in dets)
                {
                    if (det == null || det.AsGuid == Guid.Empty)
                        continue;

                    var order = await ReceptionBusiness.GetReportAsync(ContextGuid, det.AsGuid, token, tranName);
                    if (order != null)
                        lstReception.Add(order);
                }

                return lstReception;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
