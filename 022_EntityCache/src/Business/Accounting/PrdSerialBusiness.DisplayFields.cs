/*
 * Represents one product serial record in a cache context and moves it between memory, the local
 * repository and the server. It holds the serial text, product link, dates, delivery state and
 * detail rows. Changing ProductGuid starts a background lookup that fills the product name and
 * code and raises PropertyChanged on the UI thread. SaveAsync validates the serial against product
 * codes and barcodes, writes it through the cache repository inside a transaction, then may hand
 * it to Send2ServerAsync, which waits for the server reply and stores it with SetSaveResultAsync.
 * The static helpers read, remove, bulk-save, resend unsent records and rebuild missing detail
 * rows; each creates and finalizes its own transaction only when tranName is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using EntityCache.Business.Inventory;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.Interfaces.Sync;
using PacketParser.TransferLayer.Waiters.Accounting;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Each instance belongs to the cache chosen by the ContextGuid given to the constructor, and
    /// every repository call it makes goes through ClsCache.GetCache for that context.
    /// </summary>
    public class PrdSerialBusiness : PacketParser.Entities.Serializable<PrdSerialBusiness>, IPrdSerial, INotifyPropertyChanged,
            ISyncFromClient2Server<PrdSerialBusiness>, IDeliverableEntity, IEditableDelivery
    {
        #region Event
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Field & Properties

        /// <summary>
        /// Created lazily by DetList, AddDet and AddDetList; it is null before first use and again
        /// after Dispose.
        /// </summary>
        private List<PrdSerialDetailBusiness> _listDetails;
        /// <summary>
        /// Backing text for PrdName; UpdateProductInfoAsync overwrites it and sets it to null when
        /// the product lookup returns null.
        /// </summary>
        private string _productName = "";

        /// <summary>
        /// Backing text for PrdCode, filled the same way as _productName.
        /// </summary>
        private string _productCode = "";
        private Guid _prdGuid = Guid.Empty;
        /// <summary>
        /// Cancelled and replaced on each ProductGuid change, so a lookup started for an earlier
        /// value is asked to stop.
        /// </summary>
        private CancellationTokenSource _prdToken = new CancellationTokenSource();
        private bool _isDisposed;
        /// <summary>
        /// Per-instance gate taken by Send2ServerAsync, so one record runs one send at a time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on each Send2ServerAsync call after the previous one is cancelled; its token is
        /// passed to GaurdAsync together with the caller's token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        [Obsolete("for v5 please remove it", true)]
        public int RefrencedId { get; set; }
        public Guid Guid { get; set; }

        /// <summary>
        /// The setter returns early on an equal value, so reassigning the same product starts no
        /// lookup.
        /// </summary>
        public Guid ProductGuid
        {
            get => _prdGuid;
            set
            {
                if (_prdGuid == value) return;
                _prdGuid = value;
                _prdToken?.Cancel();
                _prdToken = new CancellationTokenSource();

                // The token is copied into a local before Task.Run so the lambda keeps this
                // change's token even after a later change replaces _prdToken.
                var token = _prdToken.Token;
                // Fire-and-forget: the setter returns at once, and PrdName and PrdCode are updated
                // later by UpdateProductInfoAsync.
                Task.Run(() => UpdateProductInfoAsync(token));
            }
        }

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Defaults to local time at construction; FixDataAsync sets the same kind of value on the
        /// details it builds.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        [JsonIgnore]
        public string PrdName => _productName;

        [JsonIgnore]
        public string PrdCode => _productCode;

        public string Serial { get; set; } = "";
        public string GarrantyCode { get; set; } = "";

        /// <summary>
        /// Text form of StartDate produced by Calendar.MiladiToShamsi; it is recomputed on each
        /// read.
        /// </summary>
        [JsonIgnore]
        public string StartDateSh => Calendar.MiladiToShamsi(StartDate);

        [JsonIgnore]
        public string EndDateSh => Calendar.MiladiToShamsi(EndDate);

        [JsonIgnore]
        public bool IsChecked { get; set; }

        [JsonIgnore]
        public bool IsMojod { get; set; }

        [JsonIgnore]
        public string StatusForDisplay
        {
            get
            {
                if (!IsMojod) return "ناموجود";
                return "موجود";
            }
        }

        /// <summary>
        /// Selects which ClsCache instance the instance methods read and write.
        /// </summary>
        public string ContextGuid { get; set; }
        public string HostRefrenced { get; set; } = "";

        [XmlIgnore]
        [JsonIgnore]
        public IReadOnlyList<PrdSerialDetailBusiness> DetList
        {
            // Each read creates the list if needed and removes null or disposed entries in place
            // before returning it. This is how RemoveFromDetList takes effect, since that method
            // only disposes details. The list itself is returned, typed as read-only.
            get
            {
                if (_listDetails == null) _listDetails = new List<PrdSerialDetailBusiness>();
                _listDetails.RemoveAll(p => p == null || p.IsDisposed);
                return _listDetails;
            }
        }

        /// <summary>
        /// ResendNotSentsAsync skips records whose status is WaitingForApprove or Delivered.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; } = "";
        public bool IsTransfer { get; set; }
        public string DeliveryShortMessage { get; set; } = "";

        #endregion

        #region Constructor

        public PrdSerialBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Waits a random 0 to 499 ms (Random.Next(500) excludes 500), then stops if the record was
        /// disposed or the token cancelled. Otherwise it reads the product, copies its Name and
        /// IdProduct, and raises change events for both display properties. It runs from Task.Run
        /// with nothing awaiting it, so exceptions are logged here and not rethrown.
        /// </summary>
        private async Task UpdateProductInfoAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(new Random().Next(500));
                if (IsDisposed || token.IsCancellationRequested) return;

                var prd = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid, EnSystem.Accounting, token: token);
                _productName = prd?.Name;
                _productCode = prd?.IdProduct;

                // Events are raised only when someone listens and a UI invoker is registered; both
                // names are raised inside one UI-thread call.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PrdCode)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PrdName)));
                    });
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        /// <summary>
        /// Collects problems as errors in the result rather than throwing. The checks are repeated
        /// serial texts in the list, a serial that a product lookup by that text finds, and a
        /// serial that a barcode lookup finds. An exception is logged and added to the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo>
            CheckValidationAsync(string contextGuid, List<PrdSerialBusiness> lst, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result with no lookups.
                if (!lst?.Any() ?? true) return res;
                // Duplicates are counted by serial text; for example 5 items with 4 distinct
                // serials give a count of 1.
                var rep = lst.Count - lst.Select(e => e.Serial).ToList().Distinct().Count();
                if (rep > 0) res.AddError($"تعداد {rep} عدد از سریال های وارد شده تکراری میباشد");
                // The loop keeps going after an error, so one call reports every conflict; each
                // item makes two awaited lookups, one after the other.
                foreach (var item in lst)
                {
                    var prdCache = await ProductCompactBusiness.GetAsync(contextGuid, item.Serial, system, true, tranName, token: token);
                    if (prdCache != null) res.AddError("سریال " + item.Serial + " با کد کالای " + prdCache.Name + " تداخل دارد");

                    var barcodeCache = await BarcodeBusiness.GetAsync(contextGuid, item.Serial, token, tranName);
                    if (barcodeCache != null) res.AddError("سریال " + item.Serial + " با بارکد کالا " + barcodeCache.Name + " تداخل دارد");
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Appends without checking for a duplicate Guid; a null detail throws
        /// ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public void AddDet(PrdSerialDetailBusiness det)
        {
            try
            {
                if (det == null) throw new ArgumentNullException("Detail is Null");
                if (_listDetails == null) _listDetails = new List<PrdSerialDetailBusiness>();
                _listDetails.Add(det);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// With clearDets true the current details are removed first, without being disposed. A
        /// null list counts as empty, and null entries are skipped before AddDet.
        /// </summary>
        public void AddDetList(List<PrdSerialDetailBusiness> lstDetails, bool clearDets)
        {
            try
            {
                if (_listDetails == null) _listDetails = new List<PrdSerialDetailBusiness>();
                if (clearDets) ClearDetList();
                if (lstDetails == null) lstDetails = new List<PrdSerialDetailBusiness>();
                if (lstDetails.Any())
                    foreach (var detail in lstDetails)
                        if (detail != null)
                            AddDet(detail);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// The _isDisposed flag makes a second call return at once. The details are disposed from a
        /// copy of the list, then the list is set to null, so later DetList reads start from a new
        /// empty list. Exceptions are logged and not thrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                foreach (var d in _listDetails?.ToList() ?? new List<PrdSerialDetailBusiness>())
                    d?.Dispose();
                _listDetails = null;
                Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        /// <summary>
        /// Removes the details without disposing them; unlike Dispose, the detail objects are left
        /// intact.
        /// </summary>
        public void ClearDetList()
        {
            _listDetails?.Clear();
        }
        #endregion

        #region StaticMethods
        /// <summary>
        /// Static, so it is shared by every instance and context; SaveAsync passes it to GaurdAsync
        /// with a 60,000 ms limit.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Looks up a record by its serial text, not by Guid.
        /// </summary>
        public static Task<PrdSerialBusiness> GetAsync(string contextGuid, string serialNumber, CancellationToken token = default, string tranName = "")
        {
           return  ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAsync(serialNumber, token, tranName);
        }
        /// <summary>
        /// When tranName is empty, a new Guid string names a transaction begun here. The finally
        /// block passes that name and HasError to ClsCache.TransactionDestiny. When the caller
        /// gives tranName, the caller's transaction is used and is neither begun nor finalized
        /// here. Exceptions become entries in the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default,string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if(autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Same transaction handling as RemoveAsync, but removes by the product Guid instead of the
        /// record's own Guid.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(string contextGuid, Guid prdGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if(autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.RemoveByPrdGuidAsync(prdGuid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// The filter overload returns full records; the overload below takes serial text and
        /// returns PrdSerialReportBusiness rows.
        /// </summary>
        public static Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(string contextGuid, ProductSerialFilter filter, CancellationToken token, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllAsync(filter, token, tranName);
        }

        public static Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string contextGuid, string serial, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllAsync(serial, token, tranName);
        }

        #endregion

        #region Method

        /// <summary>
        /// Steps: take the shared database gate, begin a transaction if tranName is empty, validate
        /// this record alone, save it through the repository, finalize the transaction, then send.
        /// A validation error returns early, but the finally block still runs: it finalizes with
        /// HasError true and skips the send.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer = true, bool await4send = false,
                Priority priority = Priority.SemiHigh, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "PrdSerialBusiness/SaveAsync", 1000 * 60, token))
                {
                    // A cancelled token inside the guard returns before any transaction exists, so
                    // the finally block has nothing to finalize.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // This flag is set only after the guard is passed, so a cancellation or
                    // failure while waiting does not finalize a transaction that was never begun.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync(ContextGuid, new List<PrdSerialBusiness> { this }, system, token, tranName));
                    if (ret.HasError) return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdSerial.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Both sides are plain bools, so & gives the same result as && here.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));


                // The send starts only after the transaction is finalized and only when nothing
                // failed. With await4send its result joins the returned value; otherwise it runs
                // on Task.Run and its outcome is not reported here.
                if (!ret.HasError && sendToServer)
                {
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }

            return ret;
        }
        /// <summary>
        /// Matches details by Guid and disposes the first match; inputs with no match are ignored.
        /// Nothing is removed directly, and disposed entries drop out on the next DetList read.
        /// Null or empty input returns after the list has been created.
        /// </summary>
        public void RemoveFromDetList(IEnumerable<PrdSerialDetailBusiness> x)
        {
            using (new JaegerMonitor())
                try
                {
                    if (_listDetails == null) _listDetails = new List<PrdSerialDetailBusiness>();
                    if (x == null || !x.Any()) return;
                    foreach (var item in x)
                    {
                        var d = _listDetails.FirstOrDefault(p => p.Guid == item.Guid);
                        d?.Dispose();
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                    throw;
                }
        }

        /// <summary>
        /// Guid.Empty returns a completed null task without touching the repository.
        /// </summary>
        public static Task<PrdSerialBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
           return guid == Guid.Empty ? Task.FromResult<PrdSerialBusiness>(null)
               : ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Stores a server SaveResponse through the repository's SetSaveResult, using the same
        /// own-or-caller transaction pattern as RemoveAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran) ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdSerial.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }
        /// <summary>
        /// Static, so one resend run holds it at a time across all contexts.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Runs only when the context's Source is External; otherwise it returns an empty result
        /// without taking the lock. It reports progress through the context's Serial sync client
        /// when there is one. The count variable records the step reached and is written to the log
        /// if an exception occurs.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            using var jm = new JaegerMonitor();
            var isLock = false;
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            ISendData2Server client = null;
            try
            {
                if (ClsCache.GetCache(contextGuid).Source != ENSource.External) return ret;
                client = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Serial;
                // isLock is set only after WaitAsync returns. If the wait is cancelled, the
                // OperationCanceledException is caught and finally does not release a lock it
                // never took.
                await _resendToServerSemaphore.WaitAsync(token);
                isLock = true;
                if (client != null)
                {
                    client.ShortMessage = $"در حال ارسال سریال کالاها";
                    client.Status = SyncStatus.Executing;
                    client.FinalStatus = ret;
                    client.Group = SyncPart.Serial;
                }

                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // A null BufferCancellationToken is treated as the cache being offline, and an
                // error is returned.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return ret.AddError(EnSystem.Hesab, "کش آنلاین نیست!!!!");
                count = 50;
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                count = 51;
                if (ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.Serial is null");
                count = 52;
                // A null result becomes an empty list, so TotalCount is 0 and the early
                // information return below follows.
                var notSents = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllNotSentAsync(token, tranName)
                    ?? new List<Guid>();
                count = 53;
                if (client != null)
                    client.TotalCount = notSents?.Count ?? 0;
                count = 6;
                if (!notSents?.Any() ?? true)
                    return ret.AddInformation($"سریال کالاها سینک هستند. تعداد سریال سینک شده:{notSents?.Count ?? 0}");
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                List<Task<ReturnedSaveFuncInfo>> lst = new List<Task<ReturnedSaveFuncInfo>>();
                int cnt = 0;
                if (notSents != null && notSents.Any())
                    foreach (var item in notSents)
                    {
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        cnt++;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // Each record is reloaded from the database by Guid; a missing one is
                        // skipped after the progress Count is updated.
                        var serial = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (client != null)
                        {
                            client.ShortMessage = "سریال جاری:" + serial?.Serial;
                            client.Count = cnt;
                        }
                        if (serial == null) continue;
                        #region If Waiting For Approve Or Delivered Then Continue;
                        // Records already waiting for approval or delivered are not sent again; an
                        // information entry names each one.
                        if (serial.ServerStatus == ServerStatusForClient.WaitingForApprove ||
                            serial.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\nEntityType: Serial \r\n"
                                + $"EntityGuid:{serial?.Guid ?? Guid.Empty}\r\n"
                                + $"EntityName:{serial?.Serial ?? ""}");
                            continue;
                        }
                        #endregion
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        // Sends run in parallel up to maxParalelTask. With the default 5, adding
                        // the fifth task makes lst.Count 5; WhenAny then waits for whichever
                        // finishes first, adds its result and removes it, leaving 4. No more than
                        // 5 are in flight at once.
                        lst.Add(Task.Run(() => serial.Send2ServerAsync(token, EnSystem.Hesab, Priority.High), token));
                        if (lst.Count >= maxParalelTask)
                        {
                            var temp = await Task.WhenAny(lst);
                            ret.AddReturnedValue(await temp);
                            lst.Remove(temp);
                        }
                    }

                // Tasks still running after the loop are awaited together and their results added.
                ret.AddReturnedValue(await Task.WhenAll(lst));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // The log entry holds the last step marker and whether the context's cache was
                // null or disposed.
                Log.Error(ex, $"#Line_{count}\r\n"
                    +$"CacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed??true}\r\n"
                    +"ContextxGuid:"+contextGuid);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Every exit passes through here, early returns included, so the client's final
                // status follows HasError. For example, the offline error ends as
                // CompletedWithError.
                if (isLock) _resendToServerSemaphore.Release();
                if (client != null)
                {
                    if (ret.HasError)
                    {
                        client.ShortMessage = "با شکست مواجه شد";
                        client.Status = SyncStatus.CompletedWithError;
                    }
                    else
                    {
                        client.ShortMessage = "با موفقیت انجام شد.";
                        client.Status = SyncStatus.Success;
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Explicit interface implementation that only forwards to the static ResendNotSentsAsync.
        /// </summary>
        async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ISyncFromClient2Server<PrdSerialBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Returns the cancelled-token error when the cache is missing, buffering is off or login
        /// did not succeed. Otherwise it maps this record to one WebPrdSerial, builds the save
        /// packets, sends them and waits for the matching reply. When the reply has no error and
        /// carries a value, it is stored through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system , Priority priority = Priority.High)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                var currentCache = ClsCache.GetCache(ContextGuid);
                if (currentCache == null || !currentCache.BufferEnable || currentCache.BufferLoginState.Status != EnLoginResult.Success)
                    return ret.AddErrorTokenIsCancelled();

                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();

                var tkn = _sendToken.Token;

                using var dis =await _sendToServerSemaphore.GaurdAsync(true, "PrdSerialBusiness/Send2ServerAsync", 1000*60,token,tkn);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                var list = new List<WebPrdSerial>()
                {
                    await PrdSerialMapper.Instance.MapAsync(ContextGuid, this, new WebPrdSerial(),token:token)
            }; ;
                var paks = WebPrdSerial.GenerateSaveRequest(list);
                if(dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // The waiter, keyed by this record's Guid, is created before the packets are
                // queued, so it is already waiting when a reply can arrive.
                using (var waiter = new SerialWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token))
                {
                     // SendData runs on its own task and its result is discarded; success or
                     // failure is taken from the waiter's response.
                     _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                    var res = await waiter.WaitForSaveResponse("PrdSerialBusinessWaiter");

                    ret.AddReturnedValue(res);
                    if (!ret.HasError)
                        if (res?.value != null)
                            ret.AddReturnedValue(await this.SetSaveResultAsync(res.value, token));
                }

            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Delivery updates are not handled for serial records; any call throws
        /// NotSupportedException.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            throw new NotSupportedException();
        }
        #endregion


        /// <summary>
        /// For each record returned by GetAllWithoutDetailAsync that has a serial, it reads the
        /// order details carrying that serial in OrderDate order. It then adds one new detail per
        /// order row, with a fresh Guid, MasterGuid set to the record's Guid and Ordinal 0. Each
        /// record is saved on its own with a server send that is not awaited. tranName is used only
        /// for the reads; SaveAsync gets no tranName, so each save opens its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var devices = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllWithoutDetailAsync(token, tranName);
                if (devices == null || !devices.Any()) return res;
                foreach (var item in devices)
                {
                    if (string.IsNullOrEmpty(item?.Serial)) continue;
                    var detailList = await OrderBusiness.GetAllDetailSerialAsync(contextGuid, item.Serial, token, tranName);
                    if (detailList == null || !detailList.Any()) continue;
                    detailList = detailList?.OrderBy(q => q.OrderDate);
                    PrdSerialDetailBusiness det;
                    foreach (var prdSerialDetail in detailList)
                    {
                        det = new PrdSerialDetailBusiness(contextGuid)
                        {
                            AsType = prdSerialDetail.OrderType,
                            ContextGuid = contextGuid,
                            DetailGuid = prdSerialDetail.OrderDetailGuid,
                            Guid = Guid.NewGuid(),
                            MasterGuid = item.Guid,
                            Modified = DateTime.Now,
                            Ordinal = 0
                        };
                        // Buy, buy return and negative-point input mark the detail as IsVorod
                        // true; sale, sale return and negative-point output mark it false. Any
                        // other order type leaves IsVorod at its default.
                        if (prdSerialDetail.OrderType == Document.BUY || prdSerialDetail.OrderType == Document.BUY_RETURN ||
                            prdSerialDetail.OrderType == Document.POINT_NEGATIVE_INPUT) det.IsVorod = true;
                        else if (prdSerialDetail.OrderType == Document.SALE || prdSerialDetail.OrderType == Document.SALE_RETURN ||
                                  prdSerialDetail.OrderType == Document.POINT_NEGATIVE_OUTPUT) det.IsVorod = false;
                        item.AddDet(det);
                    }
                    res.AddReturnedValue(await item.SaveAsync(EnSystem.Accounting,true,false));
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
        /// Saves items one at a time; a save that returns errors does not stop the loop, but a
        /// thrown exception does. With percentCompleted, each save is followed by a report carrying
        /// the total, the position and the serial. For example, 3 items give (3,1), (3,2), (3,3),
        /// and finally a closing report (3,3,"") on Task.Run.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem System, CancellationToken token, List<PrdSerialBusiness> items, 
            bool awaitOnSemaphore = true, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // Null or empty items return at once, but the finally block still sends a closing
                // report of (0,0) when a callback was given.
                if (!items?.Any() ?? true)
                    return ret;
                var current = 0;
                foreach (var serial in items)
                {
                    current++;
                    // Sends to the server after each save without awaiting the send, and passes
                    // the caller's tranName, if any, to every save.
                    ret.AddReturnedValue(await serial.SaveAsync(System, true, token: token, awaitOnSemaphore: awaitOnSemaphore, tranName: tranName));

                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        // Each report gets a new token that cancels itself after 60,000 ms, and
                        // the previous report's token is cancelled first.
                        invokeToken = new CancellationTokenSource(1000 * 60);
                        var invokeTkn = invokeToken.Token;
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(items.Count(), current, serial.Serial,invokeTkn));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken =new CancellationTokenSource(1000*60);
                    var invokeTkn = invokeToken.Token;
                    Task.Run(() => percentCompleted.Invoke(new PercenteCompletedEventArgs(items?.Count() ?? 0, items?.Count() ?? 0, "",invokeTkn)));
                }
            }

            return ret;
        }
    }
}
