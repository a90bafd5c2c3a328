/*
 * Waits for the save response of one entity, picked by its Guid, from the OnSaveResponse event of
 * Instance.WebAghsatAshkhas. The constructor subscribes a handler, the handler passes the matching
 * response to the Waiter inherited from WaiterBase, and Dispose removes the handler before handing
 * over to the base Dispose.
 */
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class AghsatMWaiter : WaiterBase
    {
        private bool _isDisposed = false;
        public AghsatMWaiter(Entities.WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(AghsatMWaiter))
        {
            try
            {
                // A failed subscription is only logged, so the object is still built but this
                // handler never runs.
                Instance.WebAghsatAshkhas.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // A batch may hold responses for other entities. SingleOrDefault throws if two
                // entries share this Guid, and the catch below logs that.
                if (e.SaveResponses.Any(x => x.Guid == this.EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == this.EntityGuid));
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public new void Dispose() => Dispose(true);

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebAghsatAshkhas.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public new bool IsDisposed => _isDisposed;
    }
}
