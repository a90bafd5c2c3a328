/*
 * Completes a pending wait when a save response for one entity arrives from the AghsatMGroup
 * source on Instance. The constructor subscribes the handler. The handler looks through each batch
 * for the response whose Guid equals EntityGuid and gives it to Waiter. Dispose removes the
 * subscription and then disposes the base. Handler runs share one semaphore held by this object.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class AghsatMGroupWaiter : WaiterBase
    {
        /// <summary>
        /// Only this flag backs IsDisposed here; base disposal state is not consulted.
        /// </summary>
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get
            {
                 return _isDisposed ;
            }
        }
        /// <summary>
        /// Lets at most ten handler runs proceed at once; the eleventh waits asynchronously until
        /// one releases.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(10);
        public AghsatMGroupWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(AghsatMGroupWaiter))
        {
            try
            {
                Instance.AghsatMGroup.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            // Tracks acquisition so the finally block releases only a slot that was actually
            // taken.
            bool _semaphoreHasBeenTaken = false;
            try
            {
                // If the connection's token is cancelled during the wait, the exception is logged
                // below and the flag stays false.
                await _semaphore.WaitAsync(cancellationToken: e.Connection.cancellationToken).ConfigureAwait(false);
                _semaphoreHasBeenTaken = true;
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
                return;

            }
            catch (Exception ex)
            {
                ex.StartLog();
                return;
            }
            finally { if (_semaphoreHasBeenTaken) { _semaphore?.Release(); } }
        }
        public override void Dispose()
        {
            Dispose(disposing: true);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                // The flag is set before unsubscribing, so a repeat call returns early even if a
                // later step threw.
                _isDisposed = true;
                Instance.AghsatMGroup.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
    }
}
