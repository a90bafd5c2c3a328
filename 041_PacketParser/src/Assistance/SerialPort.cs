/*
 * Keeps a serial port open, reads incoming text and passes it on to subscribers. The constructor
 * finds the port by name and sets it to 8 data bits, no parity, one stop bit and ASCII. It then
 * opens the port and, by default, starts a background loop. That loop closes the port after 30
 * seconds with no received data and reopens it whenever it is closed. Each DataReceived callback
 * reads what is buffered, cleans it and raises DataRecived. Dispose sets the disposed flag that
 * ends the loop, then releases the port.
 */
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Assistance
{
    public class SerialPort : INpDisposable
    {
        private System.IO.Ports.SerialPort _port;
        /// <summary>
        /// Set while a DataReceived callback is reading. A second callback that arrives meanwhile
        /// returns at once, and its bytes stay in the buffer for a later read.
        /// </summary>
        private bool _Busy = false;
        private DateTime _LastBusyTime = DateTime.Now;
        private bool _isDisposed;
        /// <summary>
        /// Updated on every open and every received event. The keep-alive loop compares it with the
        /// current time to find a silent port.
        /// </summary>
        private DateTime _LastRecivedDate = DateTime.Now;
        /// <summary>
        /// Handlers get the sender and a pair of the receive time and the cleaned text.
        /// </summary>
        public event Func<object, Tuple<DateTime, string>, Task> DataRecived;
        public SerialPort(string portName, int baudRate, bool usePortSemaphoreForKeepIt = true)
        {
            try
            {
                // Takes the system's own spelling of a name that matches case-insensitively. For
                // example, "com3" becomes "COM3" if that port exists; otherwise the given name is
                // kept.
                this.PortName = System.IO.Ports.SerialPort.GetPortNames().FirstOrDefault(p => p.ToLower() == portName.ToLower()) ?? portName;
                this.BaudRate = baudRate;
                // When no such port exists, the constructor returns with _port null. PortOpened
                // then reports false and no keep-alive loop starts.
                if (!System.IO.Ports.SerialPort.GetPortNames().Select(p => p.ToLower()).ToList().ToList().Contains(this.PortName.ToLower()))
                {
                    return;
                }
                this._LastRecivedDate = DateTime.Now;
                _port = new System.IO.Ports.SerialPort();
                _port.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(_port_DataReceived);
                _port.PortName = this.PortName;
                _port.BaudRate = this.BaudRate;
                _port.Encoding = System.Text.Encoding.ASCII;
                _port.Parity = System.IO.Ports.Parity.None;
                _port.StopBits = System.IO.Ports.StopBits.One;
                _port.DataBits = 8;
                _port.ReadTimeout = 5000;
                _port.WriteTimeout = 5000;
                // An open failure here is only logged by OpenPort. The keep-alive loop, when
                // enabled, keeps retrying.
                OpenPort();
                if (usePortSemaphoreForKeepIt)
                {
                    Task.Run(PortSemaphoreAsync);
                }
            }
            catch (Exception ex)
            {
                // Messages containing "is denied", such as a port held by another process, are
                // logged as warnings instead of errors.
                if (ex.Message.ToLower().Contains("is denied".ToLower()))
                {
                    Log.Warning(ex, "");
                }
                else
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Returns true if the port is already open or opens now, and false after logging a failed
        /// open. The result and message are kept in LastPortOpenStatusResult and
        /// LastPortOpenStatusMessage. The disposed and null checks sit outside the try, so those
        /// two cases throw to the caller.
        /// </summary>
        private bool OpenPort()
        {
            if (this.IsDisposed)
            {
                throw new System.ObjectDisposedException("SerialPort");
            }

            if (this._port == null)
            {
                throw new NullReferenceException("_port");
            }
            try
            {
                if (this.PortOpened)
                {
                    return true;
                }
                this._port.Open();
                // Resetting the receive time gives a freshly opened port a full 30 seconds before
                // the keep-alive loop treats it as silent.
                this._LastRecivedDate = DateTime.Now;

                this.LastPortOpenStatusMessage = "success";
                this.LastPortOpenStatusResult = true;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                this.LastPortOpenStatusMessage = ex.Message;
                this.LastPortOpenStatusResult = false;
                return false;
            }
        }
        /// <summary>
        /// Runs about once a second until disposed. For example, with no data for 31 seconds the
        /// port is closed, then reopened in the same pass, which resets the timer. A failed reopen
        /// or any exception adds a 30-second wait.
        /// </summary>
        private async Task PortSemaphoreAsync()
        {
            while (!this.IsDisposed)
            {
                try
                {
                    if (Math.Abs(this._LastRecivedDate.Subtract(DateTime.Now).TotalSeconds) > 30)
                    {
                        this._port.Close();
                    }

                    if (this.PortOpened)
                    {
                        // The finally block still runs on continue, so an open port is checked
                        // again after one second.
                        continue;
                    }

                    if (!this.OpenPort())
                    {
                        await Task.Delay(30 * 1000).ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    await Task.Delay(30 * 1000).ConfigureAwait(false);
                }
                finally
                {
                    await Task.Delay(1000).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Marking disposed first makes repeat calls return at once and lets the background loop
        /// stop at its next check.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                if (_port == null)
                {
                    return;
                }

                _port.DataReceived -= _port_DataReceived;
                if (_port.IsOpen)
                {
                    _port.Close();
                }

                _port?.Dispose();
                _port = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region property
        public string PortName { get; private set; }
        public int BaudRate { get; private set; }
        #endregion property

        /// <summary>
        /// Reads everything buffered but keeps it only when it is not whitespace-only. The receive
        /// time is still refreshed and the event still raised, even with empty text.
        /// </summary>
        private void _port_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                if (_Busy)
                {
                    return;
                }
                _Busy = true;
                string data = "";
                if (_port == null)
                {
                    _Busy = false;
                    return;
                }
                if (!this._port.IsOpen)
                {
                    _Busy = false;
                    return;
                }
                _Busy = true;
                var res = this._port.ReadExisting();
                if (!string.IsNullOrEmpty(res?.Trim()))
                {
                    data += res;
                }
                _Busy = false;

                // ASCII decoding turns bytes it cannot map into '?', so every '?' is removed
                // before Text.FixString.
                data = Text.FixString(data.Replace("?", ""));
                this._LastRecivedDate = DateTime.Now;
                // The returned task is discarded, so this callback does not wait for subscribers.
                _ = Utilities.RaiseEvent(this.DataRecived, this, new Tuple<DateTime, string>(DateTime.Now, data));
            }
            catch (Exception ex)
            {
                _Busy = false;
                Log.Error(ex, "");
            }

        }


        /// <summary>
        /// Clears _Busy and restarts _LastBusyTime when the Seconds part of the time since
        /// _LastBusyTime is above 10.
        /// </summary>
        void CheckBusyReset()
        {
            try
            {
                if (Math.Abs(_LastBusyTime.Subtract(DateTime.Now).Seconds) > 10)
                {
                    _Busy = false;
                    _LastBusyTime = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes synchronously and returns an already-completed task. Null or empty data is
        /// skipped, and write errors, including timeouts after 5000 ms, are logged and not
        /// rethrown.
        /// </summary>
        public Task SendDataAsync(string data, CancellationToken token = default)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                {
                    return Task.CompletedTask;
                }
                this._port.Write(data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// وضعیت اخرین دسترسی به پرت سریال
        /// </summary>
        public bool LastPortOpenStatusResult { get; private set; }

        /// <summary>
        /// اگر وضعیت لست پرت باز ترو باشد مقدار پیام success است
        /// و در صورت فالس بودن وضعیت لست پرت  باز دلیل خطا برگردانده میشود
        /// </summary>
        public string LastPortOpenStatusMessage { get; private set; }

        /// <summary>
        /// False when the port was never created or has been disposed.
        /// </summary>
        public bool PortOpened => this._port?.IsOpen ?? false;

        public bool IsDisposed
        {
            get
            {
                return _isDisposed;
            }
        }
    }
}
