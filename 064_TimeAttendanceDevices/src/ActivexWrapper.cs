using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace TimeAttendanceDevices;
public class ActivexWrapper : IDisposable
{
    private Thread? _uiThread;
    private ActivexFormHidden? _form;

    public ActivexWrapper(int deviceNum, int password, string ip, int port)
    {
        try
        {
            // Start the UI thread
            _uiThread = new Thread(() =>
            {
                // Initialize the form
                _form = new ActivexFormHidden(deviceNum, password, ip, port);
                // Create the window handle on this thread so Invoke can reach it later
                _ = _form.Handle;

                // Run the message loop
                Application.Run(); // This will run the message pump
            });

            // The ActiveX control needs a single-threaded apartment, and this must be set before
            // Start.
            _uiThread.SetApartmentState(ApartmentState.STA); // Set the UI thread to STA
            _uiThread.Start();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task<bool> Connect()
    {
        try
        {
            // The form is created on the UI thread after Start returns, so _form may still be null
            // here; the delays give it time, and if it is still null after six seconds Connect
            // returns false.
            await Task.Delay(1000);
            if (_form == null)
                await Task.Delay(5000);
            return _form?.Connect() ?? false;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

        return false;
    }

    public void Dispose()
    {
        try
        {
            // Close and ExitThread must run on the form's own thread, so they are marshalled
            // there; ExitThread ends Application.Run, which lets Join below return.
            _form?.Invoke(new Action(() =>
            {
                _form.Close();
                Application.ExitThread();
            }));
            _uiThread?.Join();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
}
