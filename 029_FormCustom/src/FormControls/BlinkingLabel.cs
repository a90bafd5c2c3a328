/*
 * A Label whose background alternates between its starting color and BackColor2 every half second
 * while Blinking is on. Setting Blinking cancels the previous run and creates a token that also
 * cancels itself after 60 seconds. It then waits on a worker thread for a window handle and uses
 * Invoke to start the blink loop or set the steady color on the UI thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace FormCustom.FormControls;

public sealed class BlinkingLabel : Label
{
    public Color BackColor2 { get; set; } = Color.Red;
    private Color BackColor1 { get; set; }

    public bool Blinking
    {
        set
        {
            _tokenSource?.Cancel();
            // Cancelling the old source first keeps two loops from toggling the same label, and
            // the 60000 ms timeout ends each run after a minute even if Blinking is never set
            // false.
            _tokenSource = new CancellationTokenSource(60000);
            var token = _tokenSource.Token;
            if (value)
                Task.Run(async () =>
                {
                    // Invoke needs a window handle, so this polls every 100 ms until one exists or
                    // the label is disposed or cancelled.
                    while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                        await Task.Delay(100);

                    if (!token.IsCancellationRequested && !IsDisposed)
                        Invoke(new Action(() => PerformBlink(token)));
                });
            else
                Task.Run(async () =>
                {
                    while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                        await Task.Delay(100);

                    if (!token.IsCancellationRequested && !IsDisposed)
                        Invoke(new Action(StopBlink));
                });
        }
    }

    /// <summary>
    /// Starts false, so the first tick paints BackColor2 and the next one restores BackColor1.
    /// </summary>
    private bool _isFirstColor = false;
    private bool IsDisposed { get; set; }
    private CancellationTokenSource _tokenSource = new();

    public BlinkingLabel()
    {
        BackColor1 = BackColor;
    }


    protected override void Dispose(bool disposing)
    {
        try
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            _tokenSource?.Cancel();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async void PerformBlink(CancellationToken token)
    {
        try
        {
            while (!token.IsCancellationRequested)
            {
                // The loop is started through Invoke, so each await resumes on the UI thread and
                // the BackColor change is made there.
                await Task.Delay(500);
                if (token.IsCancellationRequested)
                    break;
                BackColor = _isFirstColor ? BackColor1 : BackColor2;
                _isFirstColor = !_isFirstColor;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async void StopBlink()
    {
        try
        {
            BackColor = BackColor2;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
}
