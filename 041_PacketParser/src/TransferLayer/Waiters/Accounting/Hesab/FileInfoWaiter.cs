/*
 * Waits for one entity's save response raised by Instance.WebFileInfo. The constructor attaches a
 * handler that forwards the response matching EntityGuid to the inherited Waiter. Dispose removes
 * that handler once and then calls the base Dispose. Until Dispose runs, the source keeps a
 * reference to the waiter through the handler.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities.Interfaces;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class FileInfoWaiter : WaiterBase, INpDisposable
    {
        bool _isDisposed;

        public FileInfoWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) :
            base(context, guid, token, timeOutMiliSeconds, nameof(FileInfoWaiter))
        {
            try
            {
                // If subscribing throws, the exception is logged and construction still completes,
                // but this waiter never hears from WebFileInfo.
                Instance.WebFileInfo.OnSaveResponse += Instance_OnSaveResponse;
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
                // The Any check means a batch for other entities does nothing; a batch with two
                // matching Guids makes SingleOrDefault throw, which is caught and logged.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public new void Dispose()
        {
            Dispose(true);
        }
        public override void  Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                // Marking disposed first stops a second call from unsubscribing or disposing the
                // base twice, even after an exception.
                _isDisposed = true;

                Instance.WebFileInfo.OnSaveResponse -= Instance_OnSaveResponse;

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public bool IsDisposed => _isDisposed;
    }
}
