/*
 * Presents a reception as a report row. It loads the report through the cache repository, builds a
 * status label used for display and sorting, and passes delivery, save-result, remove and send
 * operations to the full ReceptionBusiness loaded by the same Guid. Static GetAsync makes report
 * loads run one at a time on a single shared semaphore. ServerSt keeps its label in
 * _lastServerStatus and, when it first computes the label, starts UpdateStatusAsync. That method
 * recomputes the label after a short random delay and raises PropertyChanged on the UI thread if
 * the label changed. The write methods open their own transaction, named by a new Guid, only when
 * the caller passes no transaction name.
 */
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class ReceptionReportBusiness : BaseKhazaneReportBusiness, ISyncFromClient2Server<ReceptionBusiness>, IDeliverableEntity, IEditableDelivery, IDeliverable, IDataItem, IEntityAttachment, INotifyPropertyChanged
    {

        /// <summary>
        /// Source for the token handed to the background status refresh; ServerSt cancels the
        /// previous source before it creates a new one.
        /// </summary>
        private CancellationTokenSource _updateStatusToken = null;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Cached status label; while it is non-empty, ServerSt returns it without recomputing.
        /// </summary>
        string _lastServerStatus = "";
        public ReceptionReportBusiness(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>
        /// Loads the report for guid from the context's reception repository. The static semaphore
        /// has a count of 1, so across all instances only one such load runs at a time.
        /// </summary>
        public new static async  Task<ReceptionReportBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // Set only after WaitAsync returns, so the finally block releases the semaphore only
            // if this call acquired it.
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                var obj = await ((IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IReception).GetReportAsync(guid, token, tranName);

                // Task.FromResult only wraps obj, which is already loaded, so awaiting it returns
                // the same object.
                return await Task.FromResult(obj);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _connectionPoolSemaphore.Release();
                }
            }
        }

        #region properties
        public string AndroidIme { get; set; }
        public DateTime? TransferDate { get; set; }
        public string CpuSerial { get; set; }
        public DateTime DateSabt { get; set; }
        public string HddSerial { get; set; }
        public short IdUser { get; set; }
        public string Ip { get; set; }
        public string LkSerial { get; set; }
        public decimal AfterAccount { get; set; }
        public decimal BeforeAccount { get; set; }
        public DependencyType DependencyType { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public bool? DeliveryStatus { get; set; }
        public decimal SumBankPos { get; set; }
        /// <summary>
        /// Read-only mirror of the inherited Sum.
        /// </summary>
        public decimal TotalSum => Sum;
        #endregion

        #region Reports
        public PaymentMethod PaymentMethod { get; set; }
        #endregion

        /// <summary>
        /// Builds a display label from ServerStatus. For example, Deliver with DeliveryId 42 yields
        /// the display name of Deliver followed by "(42)". The two access and exception states
        /// append HostRefrenced in parentheses. NotSent picks one of two fixed texts depending on
        /// IsTemp. Any other status gets a fixed prefix followed by the enum value.
        /// </summary>
        public string ServerSt(string tranName = "")
        {

            try
            {
                // After the first successful computation the cached label is returned, so the
                // refresh below starts only on calls made while the cache is still empty.
                if (!string.IsNullOrEmpty(_lastServerStatus))
                {
                    return _lastServerStatus;
                }

                _updateStatusToken?.Cancel();

                _updateStatusToken = new CancellationTokenSource();
                var token = _updateStatusToken.Token;

                switch (ServerStatus)
                {
                    case ServerStatusForClient.NotSent:
                        _lastServerStatus = IsTemp ? "موقت" : "در حال ارسال..";
                        break;
                    case ServerStatusForClient.NotDeliverAndAccessDenide:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus) + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.DeliverDbOccurredException:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus) + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.NotDeliverForAndroidMessage:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus);
                        break;
                    case ServerStatusForClient.NotDeliverForAndroidMessageTemp:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus);
                        break;
                    case ServerStatusForClient.Deliver:
                        _lastServerStatus = $"{PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus)}({DeliveryId})";
                        break;
                    default:
                        _lastServerStatus = $"خطا در تشخیص{ServerStatus}";
                        break;
                }
                // Not awaited: the label computed above is returned at once, and the refresh
                // updates the cache later.
                UpdateStatusAsync(token);
            }
            catch (Exception ex)
            {
                // Errors are logged and the method still returns the current cached label, which
                // may be empty.
                Serilog.Log.Error(ex, "");
            }

            return _lastServerStatus;
        }

        /// <summary>
        /// Android-facing text. For the two Android message states it appends a CRLF and
        /// DeliveryShortMessage to the ServerSt label. NotSent is computed directly from IsTemp
        /// without touching the cache. If anything throws, the exception message is returned as the
        /// text.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DeliveryShortMessageForAndroid
        {
            get
            {
                try
                {
                    switch (ServerStatus)
                    {
                        case ServerStatusForClient.NotSent:
                            return IsTemp ? "موقت" : "درحال ارسال...";
                        case ServerStatusForClient.NotDeliverAndAccessDenide:
                            return ServerSt();
                        case ServerStatusForClient.DeliverDbOccurredException:
                            return ServerSt();
                        case ServerStatusForClient.NotDeliverForAndroidMessage:
                            return ServerSt() + "\r\n" + DeliveryShortMessage;
                        case ServerStatusForClient.NotDeliverForAndroidMessageTemp:
                            return ServerSt() + "\r\n" + DeliveryShortMessage;
                        case ServerStatusForClient.Deliver:
                            return ServerSt();
                        default:
                            return ServerSt();
                    }

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return ex.Message;
                }
            }
        }
        /// <summary>
        /// Sort key derived from ServerStatus: Android message 1, Android message temp 2, other
        /// states 3 if IsTemp else 4 (NotSent falls here), access denied 5, Deliver and DB
        /// exception 7, dependency 10. It returns 0 if evaluation throws.
        /// </summary>
        [JsonIgnore]
        public int StatusForOrdering
        {
            get
            {
                try
                {
                    switch (ServerStatus)
                    {
                        case ServerStatusForClient.NotDeliverAndAccessDenide:
                            return 5;
                        case ServerStatusForClient.DeliverDbOccurredException:
                        case ServerStatusForClient.Deliver:
                            return 7;
                        case ServerStatusForClient.NotDeliverForAndroidMessage:
                            return 1;
                        case ServerStatusForClient.NotDeliverForAndroidMessageTemp:
                            return 2;
                        case ServerStatusForClient.NotDeliverBecauseDependency:
                            return 10;
                        default:
                            if (IsTemp)
                                return 3;
                            else
                                return 4;
                    }

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return 0;
                }
            }
        }

        /// <summary>
        /// Waits a random 0–199 ms, recomputes the label with the same rules as ServerSt, and
        /// notifies listeners only when the label text changed.
        /// </summary>
        private async Task UpdateStatusAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(new Random().Next(200));

                // Previous label kept so a notification is raised only on a real change.
                var lastServerStatus = _lastServerStatus;
                switch (ServerStatus)
                {
                    case ServerStatusForClient.NotSent:
                        _lastServerStatus = IsTemp ? "موقت" : "در حال ارسال..";
                        break;
                    case ServerStatusForClient.NotDeliverAndAccessDenide:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus) + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.DeliverDbOccurredException:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus) + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.NotDeliverForAndroidMessage:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus);
                        break;
                    case ServerStatusForClient.NotDeliverForAndroidMessageTemp:
                        _lastServerStatus = PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus);
                        break;
                    case ServerStatusForClient.Deliver:
                        _lastServerStatus = $"{PacketParser.Utilities.GetDisplay<ServerStatusForClient>(ServerStatus)}({DeliveryId})";
                        break;
                    default:
                        _lastServerStatus = $"خطا در تشخیص{ServerStatus}";
                        break;
                }

                // The delegate is copied to a local so that a subscriber removed after the null
                // check cannot turn the later call into a null call.
                var handler = PropertyChanged;
                if (handler != null && lastServerStatus != _lastServerStatus)
                {
                    // With no UI invoker registered, the cache is still updated but no event is
                    // raised.
                    if (UiInvokerHolder.Instance != null)
                    {
                        UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try
                            {
                                // The event names SendToServerStatus, not the cached field, so
                                // bound views re-read that property.
                                handler(this, new PropertyChangedEventArgs(nameof(SendToServerStatus)));
                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.Error(ex, "");
                            }

                        });
                    }
                }
            }
            catch (Exception ex)
            {

                // All failures are logged here, because no caller awaits this task to observe
                // them.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Passes the web delivery to the context's ReceptionBusiness. With no tranName, a
        /// Guid-named transaction with a 60000 timeout is begun here and closed in finally. A
        /// caller-supplied tranName leaves the transaction to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).BusinessAggregator.ReceptionBusiness.SetDeliveryAsync(del, token, tryCount, tranName));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ClsCache.TransactionDestiny receives ret.HasError, so any error gathered above,
                // including a caught exception, decides the transaction's outcome.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Loads the full reception for this Guid as Windows, then forwards the save response to
        /// it. If no reception is found, nothing is forwarded and ret holds only the transaction
        /// results.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));

                var r = await ReceptionBusiness.GetAsync(ContextGuid, Guid, EnSystem.Windows, null, true, token);
                if (r != null)
                    ret.AddReturnedValue(await r.SetSaveResultAsync(item, token, tryCount, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// نبایددر ری پورت این تابع اجرا شود چون هیچ وقت حذف نمی شود
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount, CancellationToken token, string tranName)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));

                // A missing reception adds an empty result, so removing an absent item reports no
                // error.
                var reception = await ReceptionBusiness.GetAsync(ContextGuid, Guid, system, null, false, token);
                ret.AddReturnedValue(reception != null ? await reception.RemoveAsync(system, true, tryCount, token, tranName) : new ReturnedSaveFuncInfo());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>Local sync state of the report, set by the resend pass.</summary>
        public EntityChangeSt SyncStatus { get; set; }
        /// <summary>
        /// Explicit interface mapping onto SendAsync; the parameters are reordered to fit its
        /// signature.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<ReceptionBusiness>.Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
            => SendAsync(system, token, priority);
        /// <summary>
        /// Delegates to the static resend on ReceptionBusiness; this instance's state is not used.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
            => ReceptionBusiness.ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        /// <summary>
        /// The IDataItem form has no token, so CancellationToken.None is passed.
        /// </summary>
        Task<ReturnedSaveFuncInfo> IDataItem.RemoveAsync(EnSystem system, short tryCount, string tranName)
            => RemoveAsync(system, tryCount, CancellationToken.None, tranName);
        /// <summary>
        /// Shared by every instance; the initial and maximum count of 1 make it a mutual-exclusion
        /// lock for GetAsync.
        /// </summary>
        static SemaphoreSlim _connectionPoolSemaphore =
    new SemaphoreSlim(1, 1);
        /// <summary>
        /// Loads the full reception and saves it with the given system and priority. No transaction
        /// is opened here, and any exception is logged and added to ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendAsync(EnSystem system, CancellationToken token = default(CancellationToken), Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await (await ReceptionBusiness.GetAsync(ContextGuid, Guid, system, null, false, token)).SaveAsync(system, true, priority, true, "", "", 60000, false, 10, "", token, null));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
