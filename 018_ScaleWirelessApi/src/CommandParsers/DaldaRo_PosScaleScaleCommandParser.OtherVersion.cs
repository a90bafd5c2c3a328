/*
 * Turns text arriving on a scale connection into weight events. Each Received call appends its
 * chunk to a shared buffer under a one-slot semaphore. It then pulls readings out of the buffer
 * with a regular expression and raises NewWeight for each one on a background task. The buffer is
 * also emptied on disconnect and by a loop that runs every minute until disposal. Dispose unhooks
 * the connection handlers and drops the subscribers.
 */
using System;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.Scale;
using System.Threading;
using System.Text.RegularExpressions;
using PacketParser.Scale.EventArguments;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace ScaleWirelessApi.CommandParsers
{
    /// <summary>
    /// Parses DaldaRo POS scale text into weight events, collecting partial reads in a buffer
    /// until a full reading such as " 12.345kg" or "-01.500KG" appears.
    /// </summary>
    public class DaldaRo_PosScaleScaleCommandParser : IScalePacketParser, INpDisposable
    {
        private bool _isDisposed;

        public IScaleConnection Connection { get; private set; }
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;
        public bool IsDisposed { get => _isDisposed; }

        /// <summary>
        /// Lets only one Received handler run at a time, so appending chunks and pulling readings
        /// out of the shared buffer do not interleave.
        /// </summary>
        private SemaphoreSlim _recivedSemaphore = new SemaphoreSlim(1);
        private string buffer;
        /// <summary>
        /// Matches a space or minus, exactly two digits, a dot, exactly three digits and kg in any
        /// letter case, so a reading written as " 1.5kg" does not match.
        /// </summary>
        private Regex readWeightRegex = new Regex(@"[- ]{1}[0-9]{2}[\.][0-9]{3}[kK]{1}[gG]{1}");
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        private readonly ILogger logger;
        private MicroScaleInfo _scale;

        public DaldaRo_PosScaleScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            Connection = connection;
            this.logger = logger;
            this._scale = microScaleInfo;

            Connection.Received += Connection_Received;
            Connection.Disconnected += Connection_Disconnected;
            Task.Run(ResetBufferAsync);
        }

        private async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    // Empties the buffer once a minute whatever it holds, so a reading split
                    // across two chunks is lost if a clear falls between them. The loop ends at
                    // the first check after Dispose.
                    if (!string.IsNullOrEmpty(buffer))
                        buffer = "";
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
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
            // Checked before taking the semaphore, since Dispose disposes it and sets it to null.
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(DaldaRo_PosScaleScaleCommandParser));

            bool semaphoreHasBeenTaken = false;
            try
            {
                await _recivedSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                bool trid = false;
                buffer += e.Data;
                logger.Verbose("buffer: {buffer}", buffer);
                do
                {
                    Console.WriteLine("DaldaRo_PosScale data received: " + buffer);
                    Match match = readWeightRegex.Match(buffer);

                    // string.Replace removes every copy of the matched text, so two identical
                    // readings in one buffer produce only one event.
                    if (!string.IsNullOrEmpty(match.Value))
                        buffer = buffer.Replace(match.Value, "");

                    // With no NewWeight subscriber the first reading is still removed, but the
                    // loop stops and later readings stay in the buffer. For example, "
                    // 12.345kg-01.500KG" first yields " 12.345kg", which is lowercased and
                    // stripped of "kg" to " 12.345" before ParseToDecimal. The next pass yields
                    // "-01.500KG".
                    if (match.Success && NewWeight != null)
                    {
                        WeightEventArgs weightEventArgs = new WeightEventArgs(_scale.WeightZarib, PacketParser.Utilities.ParseToDecimal(match.Value.ToLower().Replace("\n", "").Replace("\n", "").Replace("kg", ""), 0, 4), null, null, _scale, DateTime.Now);
                        // Not awaited, so handlers run in the background and may still be running
                        // after the semaphore is released.
                        Task.Run(() => PacketParser.Utilities.RaiseEvent(NewWeight, this, weightEventArgs));
                        trid = true;
                    }
                    else
                        trid = false;
                } while (trid);

                if (_lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
                {
                    _lastResetBufferTime = DateTime.Now;
                    buffer = "";
                }
            }
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
            }
            finally
            {
                // Release is skipped after Dispose because the semaphore has then been disposed
                // and set to null.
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

                _recivedSemaphore?.Dispose();
                _recivedSemaphore = null;
            }
            catch (Exception x)
            {
                WebErrorLog.Instance.StartLog(x);
            }
        }
    }
}
