/*
 * Waits for one entity's save response from the WebVisit source of the passed context. The handler
 * forwards the response matching EntityGuid to the inherited Waiter, and Dispose unsubscribes and
 * then calls the parameterless base Dispose. Its disposed state combines its own flag with the
 * base flag.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class VisitWaiter : WaiterBase
    {
        bool _isDisposed;

        public VisitWaiter(WebContextHolder instance, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(instance, guid, token, timeOutMiliSeconds, nameof(VisitWaiter))
        {
            try
            {
                // The subscription uses the constructor argument; Dispose later removes it through
                // the inherited Instance.
                instance.WebVisit.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // SingleOrDefault throws when two responses share EntityGuid; the catch logs it
                // and no result is set.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// True once either this class or the base has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public void Dispose()
        {
            try
            {
                // Because IsDisposed also reads the base flag, a waiter already disposed through
                // the base returns here without unsubscribing from WebVisit.
                if (IsDisposed)
                    return;
                _isDisposed = true;

                Instance.WebVisit.OnSaveResponse -= Instance_OnSaveResponse;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.Error(ex);
            }
        }
    }
}
