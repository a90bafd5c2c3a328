/*
 * Waits for the save response of one entity, chosen by Guid, from the OnSaveResponse event of
 * Instance.WebPrdVahed. The constructor subscribes a handler that passes the matching response to
 * the Waiter inherited from WaiterBase, and Dispose removes that handler once.
 */
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Product
{
    public class PrdVahedWaiter : PacketParser.TransferLayer.Waiters.WaiterBase
    {
        private bool _isDisposed = false;

        public PrdVahedWaiter(Entities.WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(PrdVahedWaiter))
        {
            try
            {
                Instance.WebPrdVahed.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                // Only logged, so the object still exists even if the handler was never attached.
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Responses for other entities are ignored. Two entries with this Guid make
                // SingleOrDefault throw, which is logged.
                if (e.SaveResponses.Any(x => x.Guid == this.EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == this.EntityGuid));
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Declared new, so it runs only through a PrdVahedWaiter-typed reference.
        /// </summary>
        public new void Dispose() => Dispose(true);

        private void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebPrdVahed.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Hides the base property and reports only this class's flag.
        /// </summary>
        public new bool IsDisposed => _isDisposed;
    }
}
