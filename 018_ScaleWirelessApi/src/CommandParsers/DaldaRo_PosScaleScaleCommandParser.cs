/*
 * Parses readings made of a minus sign or space, two digits, a dot, three digits and "kg" from one
 * scale connection and raises each one as a NewWeight event. Each received chunk is appended to a
 * shared buffer under a one-slot semaphore, so overlapping Received callbacks are handled one at a
 * time. The matched text is removed from the buffer before its event is raised on the thread pool.
 * The constructor starts a loop that empties the buffer every minute, and a disconnect empties it
 * at once. Dispose clears the events and the buffer, detaches from the connection and disposes the
 * semaphore.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;

namespace ScaleWirelessApi.CommandParsers
{
    public class DaldaRo_PosScaleScaleCommandParser : IScalePacketParser
    {
        private bool _isDisposed=false;
        private string buffer;
        public IScaleConnection Connection { get; private set; }
        /// <summary>
        /// With an initial count of one, the semaphore lets only one Connection_Received body run
        /// at a time.
        /// </summary>
        private SemaphoreSlim _recivedSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Accepts " 12.345kg" or "-01.500KG" but not " 1.5kg", because exactly two integer digits
        /// and three decimals are required.
        /// </summary>
        private Regex readWeightRegex = new Regex("[- ]{1}[0-9]{2}[\\.][0-9]{3}[kK]{1}[gG]{1}");
        private readonly ILogger logger;
        private MicroScaleInfo _scale;
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        public DaldaRo_PosScaleScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            Connection = connection;
            this.logger = logger;
            _scale = microScaleInfo;
            Connection.Received += Connection_Received;
            Connection.Disconnected += Connection_Disconnected;
            Task.Run(ResetBufferAsync);
        }
        public bool IsDisposed => _isDisposed;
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
                    await Task.Delay(60000);
                }
            }
        }
        private Task Connection_Disconnected(object sender, DisconnectEventArgs e)
        {
            buffer = "";
            return Task.CompletedTask;
        }
        private async Task Connection_Received(object sender, ReadEventArgs e)
        {
            // This check sits outside the try, so after disposal the exception reaches whoever
            // raised Received and the disposed semaphore is never touched.
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(DaldaRo_PosScaleScaleCommandParser));
            // This flag ensures Release runs only when WaitAsync actually completed.
            bool semaphoreHasBeenTaken = false;
            try
            {
                // Without the semaphore, two chunks handled at once could each append to and trim
                // the buffer and lose text.
                await _recivedSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                bool finished = false;
                buffer += e.Data;
                logger.Verbose("buffer: {buffer}", buffer);
                do
                {
                    Console.WriteLine("DaldaRo_PosScale data received: " + buffer);
                    var match = readWeightRegex.Match(buffer);
                    if (!string.IsNullOrEmpty(match.Value))
                    {
                        buffer = buffer.Replace(match.Value, "");
                    }
                    if (match.Success && NewWeight != null)
                    {
                        // ToLower turns "KG" into "kg" so one Replace strips either case;
                        // "-01.500KG" becomes "-01.500" before ParseToDecimal.
                        var ea = new WeightEventArgs(_scale.WeightZarib, match.Value.ToLower()
                            .Replace("\n", "")
                            .Replace("\n", "")
                            .Replace("kg", "")
                            .ParseToDecimal(),scale:_scale, DateTime.Now);
                        // The args are built first and handed to RaiseEvent on the thread pool
                        // without awaiting, so the semaphore is released without waiting for
                        // subscribers.
                        _=Task.Run(async () => { await RaiseEvent(NewWeight, this, ea); });
                        finished = true;
                    }
                    else
                    {
                        // A failed match, or no subscriber, ends the loop; after each raised
                        // reading the buffer is searched again.
                        finished = false;
                    }
                }
                while (finished);
                if (this._lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
                {
                    _lastResetBufferTime = DateTime.Now;
                    buffer = "";
                }
            }
            catch (Exception ex)
            {

                // Errors are logged and not rethrown, so the connection's caller does not see
                // parse failures.
                Log.Error(ex, "");
            }
            finally
            {
                // After Dispose the semaphore field is null, so Release is skipped rather than
                // called on it.
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _recivedSemaphore.Release();
            }
        }
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                // The flag is set first, so later Received calls throw and the reset loop ends at
                // its next check.
                _isDisposed = true;
                buffer = null;
                NewFactor = null;
                NewWeight = null;
                NewMessage = null;
                if (Connection != null)
                {
                    Connection.Received -= Connection_Received;
                    Connection.Disconnected -= Connection_Disconnected;

                }
                // The null-conditional call lets this line run even when the field is already
                // null.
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
