/*
 * Queues biometric records to be written to attendance devices and pushes them to a remote
 * service. A record is built by GenerateNewAsync and stored by SaveAsync inside a transaction,
 * together with a log entry. A background loop started by StartSendToServiceAsync lists the
 * devices of a group. For each device it fetches pending records one at a time and sends each
 * through a Buffer. It waits for the service's save response, stores it with SetSaveResultAsync,
 * and finally sends the device a disconnect request. ForceSendToService cuts the loop's idle waits
 * short through a static completion source shared by every instance.
 */
namespace EntityCache.Business.Attendance
{
using EntityCache.Mapping.BusinessMappers.Attendance;
using ClientHub;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using PacketParser.EventArgs.Attendance;
using PacketParser.Filters.Attendance;
using PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Buffer = ClientHub.Buffer;

    /// <summary>
    /// Serves both as one stored write-to-device record, through its properties, and as the worker
    /// that sends such records for its context.
    /// </summary>
    public class BioWriteDeviceBusiness : Serializable<BioWriteDeviceBusiness>, IBioWriteDevice, IHasContext
    {
        /// <summary>
        /// Static with one permit, so SaveAsync calls from every instance in the process, whatever
        /// their context, pass through the same gate.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region IBioWriteDevice

        /// <summary>
        /// SaveAsync and SetSaveResultAsync raise this on the context's shared instance reached
        /// through EventManager, so handlers must be attached there rather than on individual
        /// records.
        /// </summary>
        public event Func<object, PacketParser.EventArgs.SaveResponse<BioWriteDeviceCompositeKey>, Task> OnSaveResult;
        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public int HardwareCode { get; set; }
        public string HarwareName { get; set; }
        public DateTime InsertedDateM { get; set; }
        public short TryCount { get; set; }
        /// <summary>
        /// GenerateNewAsync sets this to the creation moment and TryCount to zero.
        /// </summary>
        public DateTime NextTry { get; set; }
        public Guid UserGuid { get; set; }
        public string Message { get; set; }
        public string ContextGuid { get; set; }
        public EnDeviceMessageType MessageType { get; set; }

        /// <summary>
        /// Resolved on every access from the context cache, so it always points at the aggregator's
        /// instance rather than at this one.
        /// </summary>
        private BioWriteDeviceBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.BioWriteDevice;
        /// <summary>
        /// Per instance, so concurrent sends of one record are serialized, while different records
        /// do not block each other.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every SendToServiceAsync call after the previous source is cancelled, so an
        /// earlier send of the same instance still waiting on the guard gets a cancelled token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Static and shared by all contexts: ForceSendToService completes it to wake every
        /// InitAsync wait, then swaps in a new one.
        /// </summary>
        private static TaskCompletionSource<bool> _newTaskAvailable = new TaskCompletionSource<bool>();
        #endregion

        /// <summary>
        /// Sets only the context; every other property keeps its default until a caller fills it.
        /// </summary>
        internal BioWriteDeviceBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Builds the record synchronously and wraps it in a completed task. A null or empty
        /// userGuid leaves UserGuid at Guid.Empty, and a null relation leaves BioGuid, DeviceGuid
        /// and HardwareCode at their defaults. For example, userGuid null gives null ?? Guid.Empty,
        /// the comparison fails and the assignment is skipped.
        /// </summary>
        public static Task<BioWriteDeviceBusiness> GenerateNewAsync(string contextGuid,
            DateTime inseredTime,
            EnDeviceMessageType messageType,
            BioDeviceRelationBusiness relation = null,
            string hardwareName = "",
            Guid? userGuid = default
            )
        {
            try
            {
                var item = new BioWriteDeviceBusiness(contextGuid)
                {
                    InsertedDateM = inseredTime,
                    TryCount = 0,
                    NextTry = DateTime.Now,
                    HarwareName = hardwareName,
                    MessageType = messageType
                };

                if ((userGuid ?? Guid.Empty) != Guid.Empty)
                {
                    item.UserGuid = userGuid.Value;
                }

                if (relation != null)
                {
                    item.BioGuid = relation.BioGuid;
                    item.DeviceGuid = relation.DeviceGuid;
                    item.HardwareCode = relation.HardwareCode;
                }

                return Task.FromResult(item);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Delegates straight to the context's cache repository, passing along the token and any
        /// caller transaction name.
        /// </summary>
        public static Task<IEnumerable<PacketParser.BusinessLayer.Models.Attendance.BioWriteDeviceModel>> GetAllAync(string contextGuid, CancellationToken token, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioWriteDevice.GetAllAync(contextGuid, token, tranName);
        }

        /// <summary>
        /// An empty tranName means this method owns the transaction. It opens one under a new Guid
        /// name and settles it in finally from res.HasError. With a name supplied, the caller opens
        /// and settles the transaction instead.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            using (var monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;

                try
                {
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "BioWriteDeviceBusiness/SaveAsync", token: token).ConfigureAwait(false))
                    {
                        // Returning here happens before any transaction is opened;
                        // transactionHasBeenCreated is still false, so finally skips settling.
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }

                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                        }
                        // Set even when the caller owns the transaction; finally also checks
                        // autoTran, so only owned transactions are settled here.
                        transactionHasBeenCreated = true;

                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioWriteDevice.SaveAsync(this, token, tranName).ConfigureAwait(false));
                        // On a repository error the log entry is skipped; finally then settles the
                        // transaction with HasError true.
                        if (res.HasError)
                        {
                            return res;
                        }

                        // The log entry uses the same transaction name, so the record and its log
                        // are settled together.
                        res.AddReturnedValue(await BioWriteDeviceLogBusiness.GenerateAndSaveLogAsync(ContextGuid, this, ReturnedState.NoProblem, "", token, tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                    // The exception is put into res before rethrowing, so finally settles the
                    // owned transaction with that state before the exception leaves the method.
                    throw;
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                    {
                        // TransactionDestiny receives whether any error was collected, which
                        // decides how the owned transaction ends.
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                    }

                    if (EventManager?.OnSaveResult is not null)
                    {
                        PacketParser.Utilities.RaiseEvent(EventManager.OnSaveResult, this, default);
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// Which pending record comes next for the device is decided by the repository.
        /// </summary>
        internal static Task<BioWriteDeviceBusiness> FetchNextForSendAsync(string contextGuid, Guid deviceGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioWriteDevice.FetchNextForSendAsync(deviceGuid, token, tranName);
        }

        /// <summary>
        /// Sends a device's pending records one after another, waiting 500 to 999 ms (Random.Next
        /// excludes its upper bound) before each fetch. Disposal, cancellation or the first send
        /// error returns at once, so the disconnect request goes out only once a fetch returns
        /// null. For example, if the third of three records fails, the method returns that error
        /// and the device is not disconnected.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> FetchAndSendDataToServiceAsync(Buffer buffer, Guid deviceGuid, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // An empty device Guid does nothing and returns a result with no error.
                if (deviceGuid == Guid.Empty)
                {
                    return res;
                }

                await Task.Delay(new System.Random().Next(500, 1000)).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res;
                }
                var item = await FetchNextForSendAsync(ContextGuid, deviceGuid, token).ConfigureAwait(false);
                while (item != null && IsDisposed == false && token.IsCancellationRequested == false)
                {
                    res.AddReturnedValue(await item.SendToServiceAsync(buffer, token).ConfigureAwait(false));
                    if (IsDisposed || token.IsCancellationRequested || res.HasError)
                    {
                        return res;
                    }
                    await Task.Delay(new System.Random().Next(500, 1000)).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return res;
                    }
                    item = await FetchNextForSendAsync(ContextGuid, deviceGuid, token).ConfigureAwait(false);
                }
                await SendDisconnectRequestAsync(buffer, deviceGuid, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and returned inside the result rather than thrown, so the
                // InitAsync loop keeps running.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Stores the service's answer for a record, using the same owned-or-caller transaction
        /// rule as SaveAsync. Cancellation is recorded without logging, and finally raises
        /// OnSaveResult with the response item whether or not the store succeeded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse<BioWriteDeviceCompositeKey> item, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var transactionHasBeenCreated = false;

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                }
                transactionHasBeenCreated = true;
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioWriteDevice.SetSaveResult(item, token, tranName).ConfigureAwait(false));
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
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
                }
                if (EventManager?.OnSaveResult is not null)
                {
                    PacketParser.Utilities.RaiseEvent(EventManager.OnSaveResult, this, item);
                }
            }
            return res;
        }

        /// <summary>
        /// Maps this record to its web form, sends the save request through the buffer and waits
        /// for the matching response, then stores that response.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendToServiceAsync(Buffer buffer, CancellationToken token, Priority priority = Priority.Low)
        {
            var ret = new ReturnedSaveFuncInfo();

            using var monitor = new JaegerMonitor();
            try
            {
                // Cancelling the old source before replacing it releases any earlier send of this
                // instance still waiting on the guard.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var cToken = _sendToken.Token;

                // The guard observes both the caller's token and the fresh send token; its Token
                // is checked here and again after mapping.
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "BioWriteDeviceBusiness/SendToServiceAsync", 60000, token, cToken).ConfigureAwait(false);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                var bioWriteDevice = await BioWriteDeviceMapper.Instance.MapAsync(ContextGuid, this, new WebBioWriteDevice(), token: token).ConfigureAwait(false);
                // The request is built from a one-element list, so each call sends exactly this
                // record.
                var paks = WebBioWriteDevice.GenerateSaveRequest(new List<WebBioWriteDevice>() { bioWriteDevice });

                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                var webHolder = WebContextHolder.GetWebContextHolder(ContextGuid);
                // The key passed to the waiter combines BioGuid, DeviceGuid and MessageType.
                var key = new BioWriteDeviceCompositeKey()
                {
                    BioGuid = BioGuid,
                    DeviceGuid = DeviceGuid,
                    MessageType = MessageType
                };

                using var waiter = new AttBioWriteDeviceWaiters(webHolder, key, dis.Token);
                // The send is started as a separate task and not awaited; the method waits only on
                // the waiter's response.
                SafeTask.Run(() => buffer.SendData(paks, priority), token);
                var saveRespose = await waiter.WaitForSaveResponse().ConfigureAwait(false);
                ret.AddReturnedValue(saveRespose);

                // A waiter error returns before anything is stored, so SetSaveResultAsync is not
                // called.
                if (ret.HasError)
                {
                    return ret;
                }
                if (saveRespose?.value is not null)
                {
                    // The response is stored even when SaveResultStatus is false. A false status
                    // with a key then also adds an error to ret, which makes
                    // FetchAndSendDataToServiceAsync stop for this device.
                    ret.AddReturnedValue(await SetSaveResultAsync(saveRespose.value, token).ConfigureAwait(false));

                    if (saveRespose.value.SaveResultStatus == false && saveRespose.value.Key != null)
                    {
                        var message = $"Error For Send Biometric to Service \r\n" +
                            $"BioGuid:{saveRespose.value.Key.BioGuid} \r\n" +
                            $"DeviceGuid:{saveRespose.value.Key.DeviceGuid} \r\n" +
                            $"Message:{saveRespose.value.Message}";
                        await ret.AddErrorAsync(message).ConfigureAwait(false);
                        WebErrorLog.Instance.Error(message);
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is put into the result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        // this is a background procedure which checks for un-sent records from database regularly
        public async Task InitAsync(Buffer buffer, EnDeviceGroup group, CancellationToken token = default)
        {
            // The loop condition checks only disposal; the breaks below also end it for good when
            // the buffer is null or the group has no device models.
            while (IsDisposed == false)
            {
                try
                {
                    await Task.Delay(new System.Random().Next(500, 1000)).ConfigureAwait(false);
                    if (buffer is null)
                    {
                        break;
                    }
                    // A null or empty model list ends the loop; it is not retried.
                    var mList = PacketParser.Utilities.GetDeviceModelList(group);
                    if (mList == null || mList.Any() == false)
                    {
                        break;
                    }
                    var filter = new DeviceInfoFilter() { ModelList = mList };
                    var devices = await DeviceInfoBusiness.GetAllAsync(ContextGuid, filter, token: token).ConfigureAwait(false);
                    // With no matching devices, the loop waits up to five minutes, or less if
                    // ForceSendToService fires, and then looks again.
                    if (devices == null || devices.Any() == false)
                    {
                        // more time to resolve issue
                        await Task.WhenAny(Task.Delay(5 * 60000), _newTaskAvailable.Task).ConfigureAwait(false);
                        continue;
                    }
                    var res = new ReturnedSaveFuncInfo();
                    // Devices are handled in DeviceNo order, and entries with a null device or an
                    // empty Guid are skipped.
                    devices = devices.OrderBy(q => q.DeviceNo).ToList();
                    foreach (var device in devices)
                    {
                        if ((device?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        res.AddReturnedValue(await FetchAndSendDataToServiceAsync(buffer, device.Guid, token).ConfigureAwait(false));
                    }
                    // Errors from any device shorten the next wait to one minute; a pass without
                    // errors waits five minutes. Either wait ends early on ForceSendToService.
                    if (res.HasError)
                    {
                        // give more time to solve issue
                        await Task.WhenAny(Task.Delay(60000), _newTaskAvailable.Task).ConfigureAwait(false);
                        continue;
                    }
                    // delay if there was no exception and we should send softly
                    await Task.WhenAny(Task.Delay(5 * 60000), _newTaskAvailable.Task).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // An exception is logged and the loop starts again after the usual random
                    // delay.
                    WebErrorLog.Instance.StartLog(ex);
                }
            }

        }

        /// <summary>Starts a context's send loop (InitAsync) for a device group on the given buffer; the attendance
        /// program's device service link (049 DeviceServiceHandler.SendToServiceAsync) starts it.</summary>
        public static Task StartSendToServiceAsync(string contextGuid, Buffer buffer, EnDeviceGroup group, CancellationToken token = default) =>
            new BioWriteDeviceBusiness(contextGuid).InitAsync(buffer, group, token);

        /// <summary>
        /// Wakes every InitAsync loop waiting on the shared source. Completing before replacing
        /// matters: swapping first would leave current waiters on a source that never completes.
        /// </summary>
        public static void ForceSendToService()
        {
            try
            {
                _newTaskAvailable?.TrySetResult(true);
                _newTaskAvailable = new TaskCompletionSource<bool>();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Asks the device service to disconnect a device after its queue is drained. A null buffer
        /// or unknown device does nothing. Errors from the waiter itself and errors inside the
        /// response result are both logged; nothing is returned or thrown.
        /// </summary>
        private async Task SendDisconnectRequestAsync(Buffer buffer, Guid deviceGuid, CancellationToken token)
        {
            try
            {
                if (buffer == null)
                {
                    return;
                }
                var deviceInfo = await DeviceInfoBusiness.GetAsync(ContextGuid, deviceGuid, token).ConfigureAwait(false);
                if (deviceInfo != null)
                {
                    // The disconnect request carries the device's address, TCP port, number,
                    // communication pass parsed to an int, and its model's device group.
                    var disconnectRequest = WebBioWriteDevice.GenerateDisconnectRequest(
                        new MicroDeviceInfo(deviceGuid, deviceInfo.Ip, deviceInfo.TcpPort, deviceInfo.DeviceNo, deviceInfo.CommunicationPass.ParseToInt(), deviceInfo.Model.GetDeviceGroup()));

                    var webHolder = WebContextHolder.GetWebContextHolder(ContextGuid);
                    using var waiter = new AttBioWriteDeviceWaiters(webHolder, null, token);
                    buffer.SendData(disconnectRequest, Priority.Normal).ConfigureAwait(false);
                    var disconnected = await waiter.WaitForDisconnectResponse().ConfigureAwait(false);
                    if (disconnected?.HasError == true)
                    {
                        WebErrorLog.Instance.Error(disconnected.ErrorMessage);
                    }
                    if (disconnected?.value?.Result?.HasError == true)
                    {
                        WebErrorLog.Instance.Error(disconnected.value.Result.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
