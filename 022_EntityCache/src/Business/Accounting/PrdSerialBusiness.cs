/*
 * Holds one product serial record per context (ContextGuid) and moves it between the cached
 * repository of ClsCache and the server. Detail rows are collected in memory through AddDet and
 * AddDetList and are stored only when SaveAsync runs. SaveAsync checks the serial, writes it
 * inside a transaction, and can then push it through Send2ServerAsync. Send2ServerAsync waits on a
 * SerialWaiter for the reply and records it with SetSaveResultAsync. Two static semaphores are
 * shared by all instances: one queues saves and one keeps resend runs from overlapping. Setting
 * ProductGuid starts a background lookup whose name and code reach bound views through
 * PropertyChanged.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Business.Products.ProductSerial;
using EntityCache.Interfaces;
using EntityCache.Interfaces.Sync;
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
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace EntityCache.Business.Accounting
{
    public partial class PrdSerialBusiness : Serializable<PrdSerialBusiness>, IPrdSerial, INotifyPropertyChanged, ISyncFromClient2Server<PrdSerialBusiness>, IHasContext
    {
        /// <summary>
        /// Static with one slot, so saves of every serial in the process share this gate. SaveAsync
        /// enters it through GaurdAsync before it opens its transaction.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static gate with one slot that keeps ResendNotSentsAsync runs from overlapping. It is
        /// released in the finally block only if the wait succeeded.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Backing store for DetList. AddDet, AddDetList, RemoveFromDetList and the getter create
        /// it on first use, and Dispose sets it back to null.
        /// </summary>
        private List<PrdSerialDetailBusiness> _listDetails;
        private bool _isDisposed = false;
        /// <summary>
        /// Raised only for PrdCode and PrdName, and only after a product lookup finishes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The error flag on Obsolete makes any code that still references this property fail to
        /// compile.
        /// </summary>
        [Obsolete("for v5 please remove it", true)]
        public int RefrencedId { get; set; }

        public Guid Guid { get; set; }
        /// <summary>
        /// The setter does nothing when the value is unchanged. On a change it cancels any pending
        /// lookup and starts a new one, so after quick successive changes only the newest lookup
        /// can publish a name and code.
        /// </summary>
        public Guid ProductGuid
        {
            get
            { return _prdGuid; }
            set
            {
                if (_prdGuid != value)
                {
                    _prdGuid = value;
                    _prdToken?.Cancel();
                    _prdToken = new();
                    var token = _prdToken.Token;
                    // Runs in the background without being awaited. UpdateProductInfoAsync catches
                    // and logs its own errors, so nothing surfaces here.
                    Task.Run(() => UpdateProductInfoAsync(token));
                }
            }
        }
        /// <summary>
        /// Empty until a lookup completes. It becomes null if the lookup finds no product.
        /// </summary>
        private string _productName = "";
        private string _productCode = "";
        private Guid _prdGuid = Guid.Empty;
        /// <summary>
        /// Replaced on every ProductGuid change. Each lookup holds the token of the source that
        /// existed when it started.
        /// </summary>
        private CancellationTokenSource _prdToken = new();
        /// <summary>
        /// Per-instance gate, so two Send2ServerAsync calls on the same serial never run their
        /// request and wait at the same time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new(1, 1);
        /// <summary>
        /// Replaced at the start of every Send2ServerAsync. Cancelling the old source aborts an
        /// earlier send of this instance that is still waiting on the gate or for the reply.
        /// </summary>
        private CancellationTokenSource _sendToken = new();
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        
        /// <summary>
        /// Returns whatever the last finished product lookup stored. It is not serialized to JSON.
        /// </summary>
        [JsonIgnore]
        public string PrdName
        {
            get
            {
                return _productName;
            }
        }
        [JsonIgnore]
        public string PrdCode
        {
            get
            {
                return _productCode;
            }
        }
        /// <summary>
        /// Display text of StartDate formatted through MiladiToShamsi. Being JsonIgnore, it is
        /// derived on each read and never stored.
        /// </summary>
        [JsonIgnore]
        public string StartDateSh
        {
            get
            {
                return this.StartDate.MiladiToShamsi();
            }
        }
        [JsonIgnore]
        public string EndDateSh
        {
            get
            {
                return this.EndDate.MiladiToShamsi();
            }
        }
        [JsonIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Defaults to the moment the instance is created. FixDataAsync sets its new detail rows
        /// the same way.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        [JsonIgnore]
        public bool IsMojod { get; set; }
        /// <summary>
        /// Maps IsMojod to one of two fixed display labels: false gives the unavailable label and
        /// true the available one.
        /// </summary>
        [JsonIgnore]
        public string StatusForDisplay
        {
            get
            {
                return IsMojod == false ? "ناموجود" : "موجود";
            }
        }
        public bool Status { get; set; } = true;
        public string Serial { get; set; } = "";
        public string ContextGuid { get; set; }
        public string GarrantyCode { get; set; } = "";
        /// <summary>
        /// Ignored by both the XML and JSON serializers, so details travel separately from the
        /// master record.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public IReadOnlyList<PrdSerialDetailBusiness> DetList
        {

            get
            {
                if (_listDetails == null)
                {
                    _listDetails = new List<PrdSerialDetailBusiness>();
                }
                // Each read drops null entries and disposed details. RemoveFromDetList depends on
                // this, because it only disposes rows and never removes them itself.
                _listDetails.RemoveAll(p => p == null || p.IsDisposed);
                return _listDetails;
            }
        }

        /// <summary>
        /// ResendNotSentsAsync skips records whose status is Delivered or Exception.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public string DeliveryMessage { get; set; } = "";
        public string DeliveryShortMessage { get; set; } = "";
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public bool IsTransfer { get; set; }
        public string TechnicalInfo1 { get; set; }
        public string TechnicalInfo2 { get; set; }
        public string TechnicalInfo3 { get; set; }
        public DateTime InsertDate { get; set; }
        public string HostRefrenced { get; set; } = "";

        /// <summary>
        /// Only ContextGuid is set here. Every repository call made by this instance resolves its
        /// cache through that value.
        /// </summary>
        public PrdSerialBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }



        /// <summary>
        /// Looks up the product for the current ProductGuid and publishes its name and code. It
        /// reads ProductGuid when the query runs, not the value that started it.
        /// </summary>
        private async Task UpdateProductInfoAsync(CancellationToken token)
        {
            try
            {
                // Waits a random 0 to 499 ms first. If ProductGuid changes during this wait, the
                // token is cancelled and this run returns without querying.
                await Task.Delay(new Random().Next(500));
                if (IsDisposed || token.IsCancellationRequested == true)
                {
                    return;
                }
                var prd = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid, default(EnSystem), token: token);
                _productName = prd?.Name;
                _productCode = prd?.IdProduct;
                // With no subscribers or no UI invoker, the fields change silently. Views then see
                // the new values only on their next read.
                if (this.PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        // run on main thread
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PrdCode"));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PrdName"));
                    });
                }


            }
            catch (Exception ex)
            {
                // A cancellation thrown by a newer ProductGuid change also ends up here. It is
                // logged and swallowed, and the name and code keep their previous values.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first one. A null or empty list
        /// returns a result without errors. An exception is logged and added to the result rather
        /// than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckValidationAsync(string contextGuid, List<PrdSerialBusiness> lst, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() != true)
                {
                    return res;
                }

                // Duplicates are counted by the Serial text. Three entries with two distinct
                // serials give 1.
                var cntSerialDup = lst.Count - lst.Select(e => e.Serial).ToList().Distinct().Count();
                if (cntSerialDup > 0)
                {
                    res.AddError($"تعداد {cntSerialDup} عدد از سریال های وارد شده تکراری میباشد", "");
                }
                foreach (var serial in lst)
                {
                    // Each entry needs two lookups. A product found by the serial text, or a
                    // barcode with the same text, each add their own error, so one serial can
                    // report two conflicts.
                    var prd = await ProductCompactBusiness.GetAsync(contextGuid, serial.Serial, system, true, tranName, null, token);
                    if (prd != null)
                    {
                        res.AddError($"سریال {serial.Serial} با کد کالای {prd.Name} تداخل دارد");
                    }
                    var barcode = await BarcodeBusiness.GetAsync(contextGuid, serial.Serial, token, tranName);
                    if (barcode != null)
                    {
                        res.AddError($"سریال {serial.Serial} با بارکد کالا {barcode.Name} تداخل دارد");
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Turns the exception into an error on the returned result, so callers check
                // HasError instead of catching.
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        /// <summary>
        /// بعد از اضافه کردن
        /// حتما باید تابع
        /// <see cref="SaveAsync"/>
        /// برای ذخیره سازی صدا زده شود
        /// </summary>
        /// <param name="det"></param>
        public void AddDet(PrdSerialDetailBusiness det)
        {

            try
            {
                // Null is rejected with ArgumentNullException, which is logged and rethrown.
                // Duplicates are not checked, and nothing is persisted until SaveAsync.
                if (det == null)
                {
                    throw new ArgumentNullException("Detail is Null");
                }
                if (_listDetails == null)
                {
                    _listDetails = new List<PrdSerialDetailBusiness>();
                }
                _listDetails.Add(det);
            }
            catch (System.Threading.ThreadAbortException)
            {

                // ThreadAbortException is rethrown without being logged. Every other exception is
                // logged and then rethrown.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// بعد از اضافه کردن
        /// حتما باید تابع
        /// <see cref="SaveAsync"/>
        /// برای ذخیره سازی صدا زده شود
        /// </summary>
        /// <param name="lstDetails"></param>
        /// <param name="clearDets"></param>
        public void AddDetList(List<PrdSerialDetailBusiness> lstDetails, bool clearDets)
        {

            try
            {
                if (_listDetails == null)
                {
                    _listDetails = new List<PrdSerialDetailBusiness>();
                }
                // With clearDets set, existing rows are removed through ClearDetList, which does
                // not dispose them, before the new ones are added.
                if (clearDets)
                {
                    ClearDetList();
                }
                // A null list is treated as empty, and null items inside it are skipped. The
                // remaining items go through AddDet one by one.
                if (lstDetails == null)
                {
                    lstDetails = new List<PrdSerialDetailBusiness>();
                }
                if (lstDetails.Any())
                {
                    foreach (var item in lstDetails)
                    {
                        if (item != null)
                        {
                            AddDet(item);
                        }
                    }

                }


            }
            catch (System.Threading.ThreadAbortException)
            {

                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public override void Dispose(bool disposing)
        {

            try
            {
                // Later calls return at once, so each detail row is disposed no more than one time
                // through this path.
                if (_isDisposed == true)
                {
                    return;
                }
                _isDisposed = true;
                // Iterates a copy of the list, so the loop does not depend on the backing list
                // while each detail is disposed.
                var lst = _listDetails?.ToList() ?? new List<PrdSerialDetailBusiness>();
                foreach (var item in lst)
                {
                    item?.Dispose();
                }
                _listDetails = null;
                //run base last;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception during disposal is logged and not rethrown, so callers never see
                // disposal failures.
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Removes rows without disposing them. It does nothing if the list was never created.
        /// </summary>
        public void ClearDetList()
        {
            _listDetails?.Clear();
        }

        /// <summary>
        /// Looks the record up by its serial text, not its Guid, through the context's repository.
        /// </summary>
        public static Task<PrdSerialBusiness> GetAsync(string contextGuid, string serialNumber, CancellationToken token = default, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAsync(serialNumber, token, tranName);

        /// <summary>
        /// An empty tranName makes the method open its own transaction, named with a new Guid. In
        /// finally, TransactionDestiny ends it using ret.HasError to decide the outcome. A
        /// non-empty tranName leaves the transaction to the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }


            return ret;
        }
        /// <summary>
        /// Follows the same transaction rule as RemoveAsync, but targets every serial linked to the
        /// given product Guid.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(string contextGuid, Guid prdGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.RemoveByPrdGuidAsync(prdGuid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }


            return ret;
        }

        /// <summary>
        /// Filtered list read straight from the repository of the context's cache.
        /// </summary>
        public static Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(string contextGuid, ProductSerialFilter filter, CancellationToken token, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllAsync(filter, token, tranName);

        /// <summary>
        /// Report rows for one serial text, read straight from the repository of the context's
        /// cache.
        /// </summary>
        public static Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string contextGuid, string serial, CancellationToken token = default, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllAsync(serial, token, tranName);

        /// <summary>
        /// The order is: gate, cancellation check, transaction, validation, repository write, end
        /// of transaction in finally, then the optional send. A validation failure returns from
        /// inside try, and finally still ends the transaction with an error. The send starts only
        /// after the transaction has ended.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer = true, bool await4send = false, Priority priority = Priority.Normal, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            // Stays false when the gate reports cancellation. That return then skips
            // TransactionDestiny, because no transaction was started.
            bool transactionHasBeenCreated = false;
            try
            {
                // The using declaration belongs to the try block. The gate is therefore released
                // when that block exits, before finally ends the transaction and before any send.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, nameof(PrdSerialBusiness) + "/" + nameof(SaveAsync), tokens: new[] { token });
                if (dis.Token.IsCancellationRequested == true)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;

                // Validation receives only this instance, so the duplicate count is always 0 here.
                // Only collisions with a product or a barcode can fail the save.
                ret.AddReturnedValue(await CheckValidationAsync(this.ContextGuid, new List<PrdSerialBusiness>() { this }, system, token, tranName));
                if (ret.HasError == true)
                {
                    return ret;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IPrdSerial.SaveAsync(this, tryCount, token, tranName));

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
            finally
            {
                // Ends the transaction only when this call opened it. A transaction named by the
                // caller is left for the caller to end.
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
                }
                if (ret.HasError == false && sendToServer == true)
                {
                    if (await4send == false)
                    {
                        // Fire-and-forget send. Its result never reaches ret, so the caller sees
                        // only the outcome of the save.
                        _ = Task.Run(() =>
                        {
                            return Send2ServerAsync(token, system, priority);
                        });
                    }
                    else
                    {
                        // With await4send set, the send result is merged into ret. A failed send
                        // then makes the whole call report an error.
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }

                }

            }
            return ret;
        }

        /// <summary>
        /// Each incoming item is matched by Guid, and the first match is disposed. Items with no
        /// match are ignored. The disposed rows disappear from DetList on its next read.
        /// </summary>
        public void RemoveFromDetList(IEnumerable<PrdSerialDetailBusiness> x)
        {
            using var monitor = new JaegerMonitor(nameof(RemoveFromDetList), timeout: 60 * 1000);
            try
            {
                if (_listDetails == null)
                {
                    _listDetails = new List<PrdSerialDetailBusiness>();
                }
                if (x == null || x.Any() == false)
                {
                    return;
                }
                foreach (var item in x)
                {
                    var lstDetForDelete = _listDetails.FirstOrDefault(p => p.Guid == item.Guid);
                    lstDetForDelete?.Dispose();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static Task<PrdSerialBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {

            // An empty Guid returns null without calling the repository. ResendNotSentsAsync skips
            // such null results.
            return guid == Guid.Empty ? Task.FromResult<PrdSerialBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Stores the server's SaveResponse for this record, either in its own transaction or in
        /// the caller's when tranName is given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IPrdSerial.SetSaveResult(item, token, tryCount, tranName));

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
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;

        }

        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<PrdSerialBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            // Forwards to the static method, so the instance this is called on plays no part in
            // the resend.
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Works only when the context source is Web and returns an empty result otherwise. It
        /// loads the Guids of records not yet sent, loads each record, skips null, Delivered and
        /// Exception ones, and sends the rest with limited parallelism. Progress is reported on the
        /// serial sync status object.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync), timeout: 60 * 1000);
            ReturnedSaveFuncInfo ret;
            // A progress marker put into the error log, so a failure shows the last step it
            // reached.
            int lineNumber = 0;
            lineNumber = 0;
            ret = new ReturnedSaveFuncInfo();
            if (ClsCache.GetCache(contextGuid).Source != ENSource.Web)
            {
                return ret;
            }
            ISendData2Server serverSendInstance = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Serial;
            var semaphoreReleaseNeeded = false;

            try
            {
                await _resendToServerSemaphore.WaitAsync(token);
                semaphoreReleaseNeeded = true;
                if (serverSendInstance != null)
                {
                    serverSendInstance.ShortMessage = "در حال ارسال سریال کالاها";
                    serverSendInstance.Status = SyncStatus.Syncing;
                    serverSendInstance.FinalStatus = ret;
                    serverSendInstance.Group = SyncPart.Web;
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var currentCache = ClsCache.GetCache(contextGuid);
                // A missing cache or a null BufferCancellationToken is reported as the cache not
                // being online.
                if (currentCache == null || currentCache.BufferCancellationToken == null)
                {
                    return ret.AddError(EnSystem.WebSystem, "کش آنلاین نیست!!!!");
                }
                lineNumber = 50;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                lineNumber = 51;
                if (ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial == null)
                {
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.Serial is null");
                }
                lineNumber = 52;
                // A null result is replaced by an empty list, so the count and the empty check
                // below work without null tests.
                var lstGuids = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                lineNumber = 53;
                if (serverSendInstance != null)
                {
                    serverSendInstance.TotalCount = lstGuids?.Count ?? 0;
                }
                lineNumber = 6;
                if (lstGuids?.Any() != true)
                {
                    // Nothing pending is an informational result, not an error, so finally marks
                    // the sync as Done.
                    return ret.AddInformation($"سریال کالاها سینک هستند. تعداد سریال سینک شده:{lstGuids?.Count ?? 0}");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                int cnt = 0;
                if (lstGuids?.Any() == true)
                {
                    foreach (var item in lstGuids)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        cnt++;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (serverSendInstance != null)
                        {
                            serverSendInstance.ShortMessage = "سریال جاری:" + obj?.Serial;
                            serverSendInstance.Count = cnt;
                        }
                        if (obj == null)
                        {
                            continue;
                        }
                        // Records already Delivered or marked Exception are only noted in the
                        // result and are not sent again.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.Exception)
                        {
                            _ = ret.AddInformation("current status on database is delivered!\r\n" +
                                     "EntityType: Serial \r\n" +
                                     $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                     "EntityName:" + obj?.Serial);
                            continue;

                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // The cancellation token is also passed to Task.Run. If it fires before
                        // the task starts, awaiting the task throws OperationCanceledException,
                        // which is handled below.
                        tasks.Add(Task.Run(() =>
                        {
                            return obj.Send2ServerAsync(token, EnSystem.WebSystem, Priority.WaitForPreSent);
                        }, token));
                        // Limits how many sends run at once. With maxParalelTask 5 and 12 pending
                        // records, the 5th add waits for the first finished task and removes it,
                        // and the same happens for each later add. WhenAll then collects the last
                        // 5.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var firstFinishedTask = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await firstFinishedTask);
                            _ = tasks.Remove(firstFinishedTask);
                        }
                    }

                }
                // Merges the results of the sends still running after the loop.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{lineNumber}\r\n" +
                    $"CacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}\r\n" +
                    $"ContextxGuid:{contextGuid}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // WaitAsync throws when cancelled before the semaphore is acquired, which leaves
                // the flag false so nothing is released.
                if (semaphoreReleaseNeeded == true)
                {
                    _resendToServerSemaphore.Release();
                }
                // The final sync status comes from ret.HasError, so a single failed send marks the
                // whole run as Error.
                if (serverSendInstance != null)
                {
                    if (ret.HasError == true)
                    {
                        serverSendInstance.ShortMessage = "با شکست مواجه شد";
                        serverSendInstance.Status = SyncStatus.Error;
                    }
                    else
                    {
                        serverSendInstance.ShortMessage = "با موفقیت انجام شد.";
                        serverSendInstance.Status = SyncStatus.Done;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends this record and waits up to 300000 ms (5 minutes) for the server's save reply. If
        /// no cache exists, buffering is off or the buffer login did not succeed, it returns a
        /// cancellation error without sending.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.WaitForPreSent)
        {
            ReturnedSaveFuncInfo ret = new();
            using var monitor = new JaegerMonitor(nameof(Send2ServerAsync), timeout: 60 * 1000);
            try
            {
                var cache = ClsCache.GetCache(this.ContextGuid);
                if (cache == null || cache.BufferEnable == false || cache.BufferLoginState.Status != EnLoginResult.Success)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                _sendToken?.Cancel();
                _sendToken = new();
                var asyncCT = _sendToken.Token;

                // The gate combines the caller's token with this send's own token. Either one,
                // including a newer send on the same instance, ends the wait.
                using var dis = await _sendToServerSemaphore.GaurdAsync(
                    awaitOnSemaphore: true
                    , tokens: new[] { token, asyncCT }
                    , functionName: nameof(PrdSerialBusiness) + "/" + nameof(Send2ServerAsync));

                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // Maps this record to a single WebPrdSerial and builds the save request packets
                // from it.
                var paks = WebPrdSerial.GenerateSaveRequest(new List<WebPrdSerial>() { await PrdSerialMapper.Instance.MapAsync(ContextGuid, this, new WebPrdSerial(), token: token) });
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // The waiter, keyed by this record's Guid, is created before SendData starts, so
                // it is already waiting when the reply arrives.
                using var waiter = new SerialWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
                // Packets are queued in the background. The method awaits the waiter's response,
                // not the send itself.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var res = await waiter.WaitForSaveResponse("PrdSerialBusinessWaiter");
                _ = ret.AddReturnedValue(res);
                // The server result is written to the database only when the wait produced no
                // error and carried a value.
                if (ret.HasError == false)
                {
                    if (res?.value != null)
                    {
                        _ = ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
                    }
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
        /// Rebuilds details for serials that have none, using the order detail rows that carry the
        /// same serial text. Rows are taken in OrderDate order and each serial is saved through
        /// SaveAsync. That saves each serial in its own transaction and sends it to the server in
        /// the background.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var serials = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdSerial.GetAllWithoutDetailAsync(token, tranName);
                if (serials == null || serials.Any() == false)
                {
                    return res;
                }
                foreach (var serial in serials)
                {
                    // Records with an empty serial text are skipped, since they cannot be matched
                    // against order details.
                    if (string.IsNullOrEmpty(serial?.Serial))
                    {
                        continue;
                    }
                    var res2 = await OrderBusiness.GetAllDetailSerialAsync(contextGuid, serial.Serial, token, tranName);
                    if (res2 == null || res2.Any() == false)
                    {
                        continue;
                    }
                    res2 = res2?.OrderBy(q => q.OrderDate);
                    foreach (var detailSerial in res2)
                    {
                        // Every rebuilt row gets a new Guid and Ordinal 0, and points to the
                        // serial through MasterGuid.
                        PrdSerialDetailBusiness det = new PrdSerialDetailBusiness(contextGuid)
                        {
                            AsType = detailSerial.OrderType,
                            ContextGuid = contextGuid,
                            DetailGuid = detailSerial.OrderDetailGuid,
                            Guid = Guid.NewGuid(),
                            MasterGuid = serial.Guid,
                            Modified = DateTime.Now,
                            Ordinal = 0,
                        };
                        // Vorodi, TaghirEtebariVorod and BarGashtBeForooshandeh set IsVorod to
                        // true. Khoroji, TaghirEtebariKhoroj and BarGashtAzKharidar set it to
                        // false. Any other type keeps the default of PrdSerialDetailBusiness.
                        if (detailSerial.OrderType == Document.Vorodi || detailSerial.OrderType == Document.TaghirEtebariVorod || detailSerial.OrderType == Document.BarGashtBeForooshandeh)
                        {
                            det.IsVorod = true;
                        }
                        else if (detailSerial.OrderType == Document.Khoroji || detailSerial.OrderType == Document.TaghirEtebariKhoroj || detailSerial.OrderType == Document.BarGashtAzKharidar)
                        {
                            det.IsVorod = false;
                        }
                        serial.AddDet(det);
                    }
                    // A failed save is collected into res and the loop moves on. An exception
                    // stops the remaining serials.
                    res.AddReturnedValue(await serial.SaveAsync(default(EnSystem)));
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
        /// Saves the items one after another with the caller's tranName. When it is empty, each
        /// item opens and ends its own transaction. A progress callback runs after each item and
        /// once more from finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem System, CancellationToken token, List<PrdSerialBusiness> items, bool awaitOnSemaphore = true, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                if (items?.Any() != true)
                {
                    return ret;
                }
                int current = 0;
                foreach (var serial in items)
                {
                    current = current + 1;
                    ret.AddReturnedValue(await serial.SaveAsync(System,
                    awaitOnSemaphore: awaitOnSemaphore, token: token, tranName: tranName));
                    if (percentCompleted != null)
                    {
                        // Each callback gets a new token that expires after 60000 ms, and the
                        // previous token is cancelled first. For 3 items the calls report (3,1),
                        // (3,2), (3,3), then the finished report.
                        invokeToken?.Cancel();
                        invokeToken = new(60000);
                        var itknn = invokeToken.Token;
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(items.Count(), current, serial.Serial, token: itknn));

                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new(60000);
                    var itknn = invokeToken.Token;
                    // The finished report has current equal to the total and an empty serial. It
                    // runs on a background task and also runs after an exception or an empty list,
                    // where the total is 0.
                    _ = global::System.Threading.Tasks.Task.Run(() => percentCompleted.Invoke(new PercenteCompletedEventArgs(items?.Count() ?? 0, items?.Count() ?? 0, "", token: itknn)));
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely. All four placeholder
        /// records are created with the flag set to true.
        /// </summary>
        public static List<SmsTemplateRecord> GetSmsTemplateList()
        {
            var lst = new List<SmsTemplateRecord>()
            {
                new SmsTemplateRecord("[طرف حساب]",true),
                new SmsTemplateRecord("[سریال]",true),
                new SmsTemplateRecord("[کد گارانتی]",true),
                new SmsTemplateRecord("[تاریخ اتمام گارانتی]",true),
            };

            return lst;
        }
    }
}
