/*
 * Waits up to six seconds for the form's window handle, polling every 100 ms, then applies colors
 * through SetUiForTolid, and abandons any earlier call still waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
namespace AccountingUi.factor
{
    public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        public async System.Threading.Tasks.Task ColorTest()
        {
            try
            {
                // Cancelling the previous source ends an earlier call still in its wait loop.
                _changeUiColorToken?.Cancel();
                _changeUiColorToken = new CancellationTokenSource(6000);
                var _cancellationTokenColorTest = _changeUiColorToken.Token;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    // A disposed form or the 6000 ms timeout ends the wait quietly, without
                    // coloring.
                    if (IsDisposed || _cancellationTokenColorTest.IsCancellationRequested)
                    {
                        return;
                    }
                }

                SetUiForTolid(_cancellationTokenColorTest);
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
