/*
 * Turns a depot save response into the result of a pending wait. The constructor subscribes to
 * WebDepot.OnSaveResponse. Each batch is searched for the entry with this waiter's EntityGuid,
 * which is then handed to Waiter. Dispose unsubscribes before the base class disposes its own
 * state.
 */
using System;
using System.Linq;
using System.Threading;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Setting;
using System.Threading.Tasks;
using PacketParser.EventArgs;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab;

public class DepotWaiter : WaiterBase, INpDisposable
{
    private bool _isDisposed;

    public DepotWaiter(WebContextHolder context, Guid guid, CancellationToken token,
        int timeOutMiliSeconds = (int)WaiterTimer.Minutely * 5) :
        base(context, guid, token, timeOutMiliSeconds, nameof(DepotWaiter))
    {
        try
        {
            // Subscription errors are logged only, leaving the waiter without any way to receive a
            // depot response.
            Instance.WebDepot.OnSaveResponse += Instance_OnSaveResponse;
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
            // When several entries carry the same Guid, SingleOrDefault throws; the exception is
            // logged and Waiter stays incomplete for that batch.
            if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #region IDisposable Support

    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// As an override, this is also the code run when WaiterBase's Dispose(bool) is invoked on this
    /// object.
    /// </summary>
    public override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;
            // Flag first, so any later Dispose call exits before touching the event or the base
            // again.
            _isDisposed = true;
            Instance.WebDepot.OnSaveResponse -= Instance_OnSaveResponse;

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public bool IsDisposed => _isDisposed;

    #endregion
}
