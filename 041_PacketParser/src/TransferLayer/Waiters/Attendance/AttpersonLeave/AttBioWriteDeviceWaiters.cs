/*
 * Waits for the biometric write answers on BioWriteDevice without WaiterBase. Two
 * TaskCompletionSources are filled by the event handlers. Each Wait method races its source
 * against a delay of _timeout ms that the token can cut short. The result is the value, or an
 * error entry on timeout, cancellation or exception. Dispose cancels both sources and then
 * detaches both handlers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;

namespace PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave
{
    /// <summary>
    /// Waits on WebContextHolder.BioWriteDevice for the attendance service's answer to one biometric
    /// write: the save response whose key (bio, device and message type) matches, or the disconnect
    /// response of a device. Timeout and cancellation give an error result.
    /// </summary>
    public class AttBioWriteDeviceWaiters : INpDisposable
    {
        private bool _isDisposed;
        private readonly WebContextHolder _instance;
        private readonly BioWriteDeviceCompositeKey _key;
        /// <summary>
        /// Used by both waits; the default of 300000 ms is five minutes per wait.
        /// </summary>
        private readonly int _timeout;
        private readonly CancellationToken _token;
        /// <summary>
        /// Filled once by the save handler. Later matches, or a result after Dispose cancelled it,
        /// are ignored by TrySetResult.
        /// </summary>
        private readonly TaskCompletionSource<SaveResponse<BioWriteDeviceCompositeKey>> _saveWaiter = new TaskCompletionSource<SaveResponse<BioWriteDeviceCompositeKey>>();
        private readonly TaskCompletionSource<BioMetricDisconnectEventArgs> _disconnectWaiter = new TaskCompletionSource<BioMetricDisconnectEventArgs>();

        public AttBioWriteDeviceWaiters(WebContextHolder instance, BioWriteDeviceCompositeKey key, CancellationToken token, int timeOutMiliSeconds = 300000)
        {
            _instance = instance;
            _key = key;
            _token = token;
            _timeout = timeOutMiliSeconds;
            try
            {
                _instance.BioWriteDevice.OnSaveResponse += Instance_OnSaveResponse;
                _instance.BioWriteDevice.OnDisconnectResponse += Instance_OnDisconnectResponse;
            }
            catch (Exception ex)
            {
                // If subscribing fails, both waits can only end by timeout, token or Dispose.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs<BioWriteDeviceCompositeKey> e)
        {
            try
            {
                // Responses for other writes share the event and are ignored.
                var response = _key == null ? null : e?.SaveResponses?.FirstOrDefault(x => x?.Key != null && x.Key.BioGuid == _key.BioGuid
                    && x.Key.DeviceGuid == _key.DeviceGuid && x.Key.MessageType == _key.MessageType);
                // A write matches only when all three key parts are equal. With a null _key, this
                // handler never completes the wait.
                if (response != null)
                    _saveWaiter.TrySetResult(response);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// No filtering: the first disconnect event after subscribing completes the wait, whatever
        /// it carries.
        /// </summary>
        private Task Instance_OnDisconnectResponse(object sender, BioMetricDisconnectEventArgs e)
        {
            _disconnectWaiter.TrySetResult(e);
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<SaveResponse<BioWriteDeviceCompositeKey>>> WaitForSaveResponse()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<SaveResponse<BioWriteDeviceCompositeKey>>();
            try
            {
                // With a 5000 ms timeout and an answer at 2 s, WhenAny returns the save task and
                // its value is taken. If the token is cancelled, the delay ends first and the
                // error entry is added. If Dispose cancelled the source, awaiting it throws, and
                // the catch logs that and records it.
                if (await Task.WhenAny(Task.Delay(_timeout, _token), _saveWaiter.Task).ConfigureAwait(false) == _saveWaiter.Task)
                    ret.value = await _saveWaiter.Task.ConfigureAwait(false);
                else
                    ret.AddError(EnSystem.Web, $"((BioWriteDevice)) waiter timedOut or token Canceled after {_timeout}(ms)");
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }
            return ret;
        }

        /// <summary>
        /// The disconnect answer of the service as value (its Result holds the device's own error),
        /// or an error when no answer came in time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BioMetricDisconnectEventArgs>> WaitForDisconnectResponse()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<BioMetricDisconnectEventArgs>();
            try
            {
                // Same race as the save wait, against the disconnect source.
                if (await Task.WhenAny(Task.Delay(_timeout, _token), _disconnectWaiter.Task).ConfigureAwait(false) == _disconnectWaiter.Task)
                    ret.value = await _disconnectWaiter.Task.ConfigureAwait(false);
                else
                    ret.AddError(EnSystem.Web, $"((BioWriteDevice)) disconnect waiter timedOut or token Canceled after {_timeout}(ms)");
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }
            return ret;
        }

        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Cancelling before unsubscribing ends any pending wait at once instead of after
                // the full timeout.
                _saveWaiter.TrySetCanceled();
                _disconnectWaiter.TrySetCanceled();
                _instance.BioWriteDevice.OnSaveResponse -= Instance_OnSaveResponse;
                _instance.BioWriteDevice.OnDisconnectResponse -= Instance_OnDisconnectResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public bool IsDisposed => _isDisposed;
    }
}
