/*
 * Acts as the list/report view of a payment: it exposes delivery fields and turns ServerStatus
 * into display text and a sort rank. Status text is computed once into _lastServerStatus by
 * ServerSt. A delayed background pass then recomputes it and raises PropertyChanged on the UI
 * thread if it differs. Sync operations (send, remove, delivery and save-result updates) load the
 * full PardakhtBusiness or ReceptionBusiness by this report's Guid and delegate to it. The two
 * update methods open and close their own transaction when the caller passes no name.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Core;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities.Interfaces;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Newtonsoft.Json;
using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public class PardakhtReportBusiness : BaseKhazaneReportBusiness, ISyncFromClient2Server<PardakhtReportBusiness>, IDeliverableEntity, IEditableDelivery, IDeliverable, IHasContext, IEntityAttachment
    {
        /// <summary>
        /// Each recomputation in ServerSt replaces this source and first cancels the previous one.
        /// </summary>
        private CancellationTokenSource _updateStatusToken;
        /// <summary>
        /// This holds cached status text. An empty value means it has not been computed yet; once
        /// it is set, ServerSt returns it without recomputing.
        /// </summary>
        private string _lastServerStatus = "";
        /// <summary>
        /// This is raised only by UpdateStatusAsync, with the property name "SendToServerStatus".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public string AndroidIme { get; set; }

        public string AutoTitle(ENAction act) => "";
        public decimal AfterAccount { get; set; }
        public decimal BeforeAccount { get; set; }
        public DateTime? TransferDate { get; set; }
        public string CpuSerial { get; set; }
        public DateTime DateSabt { get; set; }
        public string HddSerial { get; set; }
        public string Ip { get; set; }
        public bool IsRead { get; set; }
        public string LkSerial { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public bool? DeliveryStatus { get; set; }

        [JsonIgnore]
        public string DeliveryShortMessageForAndroid
        {
            get
            {
                // A temp record that is still sending shows its own label. Save success and
                // failure append DeliveryShortMessage after a CRLF, and every other state shows
                // only the ServerSt text.
                switch (ServerStatus)
                {
                    case ServerStatusForClient.InSending:
                        if (IsTemp)
                        {
                            return "موقت";
                        }
                        return "درحال ارسال...";
                    case ServerStatusForClient.ServerRead:
                        return ServerSt();
                    case ServerStatusForClient.ServerHavasham:
                        return ServerSt();
                    case ServerStatusForClient.SaveSuccess:
                        return ServerSt() + "\r\n" + DeliveryShortMessage;
                    case ServerStatusForClient.SaveFailed:
                        return ServerSt() + "\r\n" + DeliveryShortMessage;
                    case ServerStatusForClient.Sent:
                        return ServerSt();
                    default:
                        return ServerSt();
                }
            }
        }

        public decimal TotalSum => Sum;


        [JsonIgnore]
        public int StatusForOrdering
        {
            get
            {
                switch (ServerStatus)
                {
                    case ServerStatusForClient.ServerRead:
                        return 5;

                    case ServerStatusForClient.ServerHavasham:
                    case ServerStatusForClient.Sent:
                        return 7;
                    case ServerStatusForClient.SaveSuccess:
                        return 1;
                    case ServerStatusForClient.SaveFailed:
                        return 2;
                    case ServerStatusForClient.RejectedForNotExistOrder:
                        return 10;
                    default:
                        if (IsTemp)
                        {
                            return 3;
                        }
                        else
                        {
                            return 4;
                        }

                }
            }
        }

        public static async Task<PardakhtReportBusiness?> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // An empty Guid short-circuits to null without touching the cache. Other failures
                // are logged and rethrown.
                if (guid == Guid.Empty)
                {
                    return null;
                }
                return await ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetReportAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public PardakhtReportBusiness(string contextGuid) : base(contextGuid)
        {
        }

        /// <summary>
        /// After the first non-empty result, every later call returns the cached text, so a status
        /// change only shows through the one background refresh that was started. Exceptions are
        /// logged, and whatever is cached (possibly "") is returned.
        /// </summary>
        public string ServerSt(string tranName = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(_lastServerStatus))
                {
                    return _lastServerStatus;
                }

                _updateStatusToken?.Cancel();
                _updateStatusToken = new CancellationTokenSource();
                var dlCancel = _updateStatusToken.Token;


                switch (ServerStatus)
                {
                    case ServerStatusForClient.InSending:
                        if (IsTemp)
                        {
                            _lastServerStatus = "موقت";
                        }
                        else
                        {
                            _lastServerStatus = "در حال ارسال..";
                        }
                        break;
                    case ServerStatusForClient.ServerRead:
                        _lastServerStatus = ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.ServerHavasham:
                        _lastServerStatus = ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.SaveSuccess:
                        _lastServerStatus = ServerStatus.GetDisplay();
                        break;
                    case ServerStatusForClient.SaveFailed:
                        _lastServerStatus = ServerStatus.GetDisplay();
                        break;
                    case ServerStatusForClient.Sent:
                        _lastServerStatus = ServerStatus.GetDisplay() + "(" + DeliveryId + ")";
                        break;
                    default:
                        // Concatenating the enum appends its name. For example,
                        // RejectedForNotExistOrder gives the fixed prefix followed by
                        // "RejectedForNotExistOrder".
                        _lastServerStatus = "خطا در تشخیص" + ServerStatus;
                        break;
                }

                // This is started without awaiting, so ServerSt returns the fresh text immediately
                // while the refresh runs later.
                UpdateStatusAsync(dlCancel);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return _lastServerStatus;
        }

        private async Task UpdateStatusAsync(CancellationToken token)
        {
            try
            {
                // This waits a random 0–199 ms before re-reading ServerStatus. The token is not
                // passed to this delay.
                await Task.Delay(new Random().Next(200));
                // The old text is kept so the event fires only when the recomputed text actually
                // differs.
                var os = _lastServerStatus;
                switch (ServerStatus)
                {
                    case ServerStatusForClient.InSending:
                        if (IsTemp)
                        {
                            _lastServerStatus = "موقت";
                        }
                        else
                        {
                            _lastServerStatus = "در حال ارسال..";
                        }
                        break;
                    case ServerStatusForClient.ServerRead:
                        _lastServerStatus = ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.ServerHavasham:
                        _lastServerStatus = ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                        break;
                    case ServerStatusForClient.SaveSuccess:
                        _lastServerStatus = ServerStatus.GetDisplay();
                        break;
                    case ServerStatusForClient.SaveFailed:
                        _lastServerStatus = ServerStatus.GetDisplay();
                        break;
                    case ServerStatusForClient.Sent:
                        _lastServerStatus = ServerStatus.GetDisplay() + "(" + DeliveryId + ")";
                        break;
                    default:
                        _lastServerStatus = "خطا در تشخیص" + ServerStatus;
                        break;
                }

                // The handler is copied into a local so a subscriber that detaches after the null
                // check cannot make the later call fail.
                var handler = PropertyChanged;
                // No event is raised when there are no subscribers, the text is unchanged, or no
                // UI invoker is registered.
                if (handler != null && os != _lastServerStatus && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        try
                        {
                            handler(this, new PropertyChangedEventArgs("SendToServerStatus"));
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// With an empty tranName, this generates one, begins a transaction and, in finally, passes
        /// ret.HasError to TransactionDestiny to end it. With a caller's name, the transaction is
        /// left to the caller. The delivery itself is applied by
        /// ReceptionBusiness.SetDeliveryAsync.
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
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).BusinessAggregator.ReceptionBusiness.SetDeliveryAsync(del, token, tryCount, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {

                // This runs even after an exception, so an auto-started transaction is always
                // ended, and the error already recorded in ret decides its outcome.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        /// This uses the same auto-transaction pattern as SetDeliveryAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                // This loads the reception with the same Guid as this report, using EnSystem.Baze.
                var reception = await ReceptionBusiness.GetAsync(ContextGuid, Guid, EnSystem.Baze, null, false, token);
                // When no reception exists, nothing is applied and no error is added to ret.
                if (reception != null)
                {
                    ret.AddReturnedValue(await reception.SetSaveResultAsync(item, token, tryCount, tranName));
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        /// The explicit interface member simply forwards to SendAsync.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<PardakhtReportBusiness>.Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
            => SendAsync(token, system, priority);
        /// <summary>
        /// This ignores the instance's own data and forwards the given contextGuid to the static
        /// PardakhtBusiness resend.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
            => PardakhtBusiness.ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        /// <summary>
        /// This loads the full payment by this Guid and saves it with awaitOnSemaphore set, so
        /// concurrent sends wait their turn. If loading returns null or saving throws, the
        /// exception is logged and recorded in ret rather than propagated.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var p = await PardakhtBusiness.GetAsync(ContextGuid, Guid, true, token);

                ret.AddReturnedValue(await p.SaveAsync(system, false, priority, token: token, awaitOnSemaphore: true));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// This loads the full payment within tranName and removes it with a try count of 10.
        /// Failures, including a missing payment, end up in the returned result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var v = await PardakhtBusiness.GetAsync(ContextGuid, Guid, true, token, tranName);

                ret.AddReturnedValue(await v.RemoveAsync(system, 10, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

    }
}
