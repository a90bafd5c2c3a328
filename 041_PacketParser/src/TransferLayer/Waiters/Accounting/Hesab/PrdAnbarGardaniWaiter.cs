using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab;

/// <summary>
/// Waits for the save reply of one stock count (anbar gardani) sheet, matched by identifier.
/// The sheet sends itself and then awaits this reply before storing the result.
/// </summary>
public class PrdAnbarGardaniWaiter : WaiterBase, INpDisposable
{
    private bool _isDisposed;
    public PrdAnbarGardaniWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, "PrdAnbarGardaniWaiter")
    {
        try
        {
            Instance.WebPrdAnbarGardani.OnSaveResponse += Instance_OnSaveResponse;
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

            // Unsubscribes before the base disposal cancels the task. Otherwise a late reply could
            // still reach a disposed waiter.
            Instance.WebPrdAnbarGardani.OnSaveResponse -= Instance_OnSaveResponse;
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public bool IsDisposed => _isDisposed;
}
