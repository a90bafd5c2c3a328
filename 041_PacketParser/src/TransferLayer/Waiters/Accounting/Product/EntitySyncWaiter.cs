/*
 * Ties one record's Guid to the WebEntitySync save event. The constructor subscribes, the handler
 * completes the base Waiter with the matching response, and WaitForSaveResponse passes the kept
 * caller name to the base wait. Dispose detaches the handler before disposing the base.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace PacketParser.TransferLayer.Waiters.Accounting.Product
{
    /// <summary>
    /// Waits for the server's save response for one record (by Guid) sent through
    /// WebContextHolder.WebEntitySync; the base class holds the timeout and the caller name.
    /// </summary>
    public class EntitySyncWaiter : WaiterBase
    {
        private bool _isDisposed;
        private readonly string _description;

        public EntitySyncWaiter(WebContextHolder instance, Guid guid, CancellationToken token, int timeOut = 300000, string caller = nameof(EntitySyncWaiter))
            : base(instance, guid, token, timeOut, caller)
        {
            // Stored so the parameterless WaitForSaveResponse uses the same name the base
            // received.
            _description = caller;
            try
            {
                instance.WebEntitySync.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                // Logged only; the waiter then receives nothing from this event.
                ex.StartLog();
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Responses for other records share the event and are ignored.
                var response = e?.SaveResponses?.FirstOrDefault(x => x.Guid == EntityGuid);
                // The first response with this Guid wins if several share it. Null args or a null
                // list complete nothing.
                if (response != null)
                    Waiter.TrySetResult(response);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return Task.CompletedTask;
        }

        public Task<ReturnedSaveFuncInfoWithValue<SaveResponse>> WaitForSaveResponse()
        {
            return WaitForSaveResponse(_description);
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                // Set before unsubscribing, so later calls return without touching the event or
                // the base again.
                _isDisposed = true;
                Instance.WebEntitySync.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
