/*
 * Listens on the Placement source for the save response with this waiter's EntityGuid. The
 * constructor subscribes on the given context. The handler hands the single matching response to
 * Waiter and ignores the rest. Dispose runs once, removing the handler through Instance before
 * disposing the base.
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
    public class PlacmentWaiter : WaiterBase
    {
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get
            {
                // Either flag counts, so a base already disposed makes Dispose below a no-op.
                return _isDisposed || base.IsDisposed;
            }
        }
        /// <summary>
        /// The five-minute default, 300000 ms, goes to the base. A subscription failure is logged
        /// and the object is still constructed.
        /// </summary>
        public PlacmentWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(PlacmentWaiter))
        {
            try
            {
                context.Placement.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Contains no await, so the handler finishes synchronously.
        /// </summary>
        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // If the batch holds {A, B} and EntityGuid is B, B's response becomes the result.
                // No match leaves Waiter unset. Two B entries make SingleOrDefault throw, which is
                // logged.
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
                // Recorded before the unsubscribe so a second call returns at the check above.
                _isDisposed = true;
                Instance.Placement.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
