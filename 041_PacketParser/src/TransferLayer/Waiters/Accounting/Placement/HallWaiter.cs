/*
 * Waits on the Hall source for the save response belonging to EntityGuid. Subscription happens in
 * the constructor on the supplied context. The handler filters each incoming batch by Guid and
 * sets Waiter's result from the one match. Dispose guards against repeats, unsubscribes via
 * Instance, and then calls the base.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;


namespace PacketParser.TransferLayer.Waiters.Accounting.Placement
{
    public class HallWaiter : WaiterBase
    {
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get
            {
                // True once this class or the base has been disposed; being declared with new, it
                // is not seen through a WaiterBase reference.
                return _isDisposed || base.IsDisposed;
            }
        }
        /// <summary>
        /// Timeout defaults to 300000 ms, five minutes, and is handed to the base with the class
        /// name.
        /// </summary>
        public HallWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(HallWaiter))
        {
            try
            {
                context.Hall.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// No await occurs, so the handler completes synchronously before returning its task.
        /// </summary>
        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Checking Any first means a batch of only other Guids sets nothing. For {A, B}
                // and EntityGuid A, the A entry is set. Duplicate A entries make SingleOrDefault
                // throw, and the catch logs it.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Set ahead of unsubscribing so repeated Dispose calls stop at the guard.
                _isDisposed = true;
                Instance.Hall.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
