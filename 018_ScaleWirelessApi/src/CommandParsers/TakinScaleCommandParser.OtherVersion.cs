/*
 * Reassembles weight readings from text that a scale sends in pieces and raises them as weight
 * events for one scale. Each received chunk is appended to a shared buffer under a one-slot
 * semaphore. Every complete "wn...kg" frame is then cut out, parsed and raised on the thread pool.
 * The buffer is also emptied once a minute by a background loop, by the handler every ten minutes,
 * and on disconnect, so leftover text is discarded periodically. Dispose stops this work and
 * disposes the semaphore.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
namespace ScaleWirelessApi.CommandParsers
{
    public class TakinScaleCommandParser : IScalePacketParser
    {
        private bool _isDisposed;
        private string buffer;
        /// <summary>
        /// Lets only one Received call run at a time, so appends to the buffer and cuts from it are
        /// not interleaved between concurrent deliveries.
        /// </summary>
        private SemaphoreSlim _recivedSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Matches wn in any case, an optional minus, digits with an optional decimal point, then
        /// kg, with any surrounding CR or LF; for example WN-1.25KG.
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex readWeightRegex = new System.Text.RegularExpressions.Regex(@"[\r\n]*[wW]{1}[nN]{1}[-]{0,1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}[kK]{1}[gG]{1}[\r\n]*");
        private readonly ILogger logger;
        private PacketParser.Scale.MicroScaleInfo _scale;
        /// <summary>
        /// Set a month back so the first received chunk already passes the ten-minute check and
        /// empties the buffer after processing.
        /// </summary>
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);

        #region Events
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;

        public IScaleConnection Connection { get; private set; }
        #endregion

        public bool IsDisposed { get => _isDisposed; }

        public TakinScaleCommandParser(IScaleConnection connection, ILogger logger, PacketParser.Scale.MicroScaleInfo microScaleInfo)
        {
            Connection = connection;
            this.logger = logger;
            _scale = microScaleInfo;
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;
            Task.Run(this.ResetBufferAsync);
        }
        private async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    if (!string.IsNullOrEmpty(buffer))
                    {
                        buffer = "";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                finally
                {
                    await Task.Delay(60 * 1000);
                }
            }
        }

        /// <summary>
        /// Drops any half-received frame so it is not joined to data from the next connection.
        /// </summary>
        private Task Connection_Disconnected(Object sender, DisconnectEventArgs e)
        {
            this.buffer = "";
            return Task.CompletedTask;
        }

        private async Task Connection_Received(Object sender, ReadEventArgs e)
        {
            // Thrown before the try block, so this exception reaches whoever raised Received
            // instead of being logged here.
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(nameof(TakinScaleCommandParser));
            }
            bool semaphoreHasBeenTaken = false;
            try
            {
                await this._recivedSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                bool sendAgain = false;
                this.buffer += e.Data;
                logger.Verbose("buffer: {buffer}", this.buffer);
                // Repeats while a frame is found and a handler is attached, so a chunk carrying
                // several frames raises one event per distinct frame. Identical frames are removed
                // together by Replace and raise a single event.
                do
                {
                    System.Console.WriteLine("takin data received: " + this.buffer);
                    var matched = readWeightRegex.Match(this.buffer);
                    if (!string.IsNullOrEmpty(matched.Value))
                    {
                        this.buffer = this.buffer.Replace(matched.Value, "");
                    }
                    if (matched.Success && NewWeight != null)
                    {
                        // For WN-1.25KG, the lowered text loses wn and kg, which leaves -1.25 to
                        // be parsed with scaleValue 4.
                        var ea = new WeightEventArgs((PacketParser.Utilities.ParseToDecimal(matched.Value.ToLower().Replace("wn", "").Replace("\n", "").Replace("\n", "").Replace("kg", ""), scaleValue: 4)), scale: this._scale, date: DateTime.Now);
                        // Handlers run on the thread pool and are not awaited, so the semaphore is
                        // released without waiting for them and events may finish out of order.
                        var task = Task.Run(() => PacketParser.Utilities.RaiseEvent(NewWeight, this, ea));
                        sendAgain = true;
                    }
                    else
                    {
                        sendAgain = false;
                    }
                } while (sendAgain);
                // Empties the buffer at most once per ten minutes, which discards any trailing
                // partial frame present at that moment.
                if (DateTime.Now.Subtract(_lastResetBufferTime).TotalMinutes > 10)
                {
                    _lastResetBufferTime = DateTime.Now;
                    buffer = "";
                }

            }
            catch (ObjectDisposedException ex)
            {
                Log.Error(ex, "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Skips the release after Dispose, because Dispose disposes the semaphore and sets
                // the field to null.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _recivedSemaphore.Release();
                }
            }
        }

        public virtual void Dispose()
        {
            try
            {
                if (this._isDisposed) { return; }

                // Set first so the background loop stops after its current delay and any later
                // Received call throws.
                this._isDisposed = true;
                buffer = null;

                NewFactor = null;
                NewWeight = null;
                NewMessage = null;
                if (this.Connection != null)
                {
                    this.Connection.Received -= Connection_Received;
                    this.Connection.Disconnected -= Connection_Disconnected;
                }
                _recivedSemaphore?.Dispose();
                _recivedSemaphore = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
