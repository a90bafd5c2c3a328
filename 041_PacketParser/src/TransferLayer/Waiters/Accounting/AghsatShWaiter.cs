/*
 * Completes a pending save wait for one entity Guid when the WebAghsatShakhsi save event reports a
 * matching response, in addition to the delivery-read matching that WaiterBase already does. The
 * constructor subscribes to the event, and the handler hands the first matching response to the
 * shared TaskCompletionSource. Dispose unsubscribes, then lets the base cancel any still-pending
 * wait and drop its own subscription.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting;

public class AghsatShWaiter : WaiterBase, INpDisposable
{
    private bool _isDisposed;
    public AghsatShWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, "AghsatShWaiter")
    {
        try
        {
            Instance.WebAghsatShakhsi.OnSaveResponse += Instance_OnSaveResponse;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    private async Task Instance_OnSaveResponse(object sender, EventArgs.SaveResponseEventArgs e)
    {
        try
        {
            // If two responses carry the same Guid, SingleOrDefault throws; the exception is
            // logged and the wait stays pending.
            if (e.SaveResponses.SingleOrDefault(p => p.Guid == EntityGuid) != null)
            {
                Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    public void Dispose()
    {
        Dispose(true);
    }

    public override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            Instance.WebAghsatShakhsi.OnSaveResponse -= Instance_OnSaveResponse;
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public bool IsDisposed => _isDisposed;
}
