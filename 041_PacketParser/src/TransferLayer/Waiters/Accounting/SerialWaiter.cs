/*
 * Completes the base Waiter with the WebPrdSerial save response for one Guid. The constructor
 * subscribes and Dispose unsubscribes. Dispose does not call the base Dispose.
 */
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting
{
    /// <summary>
    /// Waits for the save response whose Guid matches EntityGuid, listening on the WebPrdSerial save
    /// event of Instance.
    /// </summary>
    public class SerialWaiter : PacketParser.TransferLayer.Waiters.WaiterBase
    {
        private bool _isDisposed = false;

        public SerialWaiter(Entities.WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(SerialWaiter))
        {
            try
            {
                Instance.WebPrdSerial.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Only the list is null-checked. Null args throw here and are caught and logged
                // below.
                var response = e.SaveResponses?.FirstOrDefault(x => x.Guid == this.EntityGuid);
                if (response != null)
                    Waiter.TrySetResult(response);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Hides the base Dispose, so only a call through a SerialWaiter reference runs this
        /// unsubscribe.
        /// </summary>
        public new void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebPrdSerial.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Reports this class's flag alone, not the base's.
        /// </summary>
        public new bool IsDisposed => _isDisposed;
    }
}
