/*
 * Ties one note's Guid to the Note save event. The constructor subscribes, the handler completes
 * the base Waiter with the matching response, and WaitForSaveResponse waits under this class's
 * name. Dispose(bool) detaches the handler and then disposes the base.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace PacketParser.TransferLayer.Waiters.Accounting.Note
{
    /// <summary>
    /// Waits for the server's save response for one note (by Guid) sent through
    /// WebContextHolder.Note; the base class holds the timeout and the caller name.
    /// </summary>
    public class NoteWaiter : WaiterBase
    {
        private bool _isDisposed;

        public NoteWaiter(WebContextHolder instance, Guid guid, CancellationToken token, int timeOut = 300000)
            : base(instance, guid, token, timeOut, nameof(NoteWaiter))
        {
            try
            {
                instance.Note.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                // A failed subscription is only logged; no save response then arrives through this
                // event.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Responses for other notes share the event and are ignored.
                var response = e?.SaveResponses?.FirstOrDefault(x => x.Guid == EntityGuid);
                // Of several responses with this Guid, the first is used. Null args or a null list
                // complete nothing.
                if (response != null)
                    Waiter.TrySetResult(response);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        public Task<ReturnedSaveFuncInfoWithValue<SaveResponse>> WaitForSaveResponse()
        {
            // The name is fixed here, unlike the waiters that keep a caller name.
            return WaitForSaveResponse(nameof(NoteWaiter));
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                // Set first, so repeated calls unsubscribe and dispose the base only once.
                _isDisposed = true;
                Instance.Note.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
