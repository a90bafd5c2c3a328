/*
 * Turns the text stream of a scale connection into weight readings. The constructor hooks the
 * connection's Received and Disconnected events and starts a background loop. Each Received chunk
 * is added to a shared string buffer, which is scanned again and again for complete weight frames;
 * each frame found is cut out and raised as NewWeight. The buffer is wiped on disconnect and by
 * the background loop about once a minute, so a partial frame left there can be lost. Dispose sets
 * the flag that ends that loop and detaches from the connection.
 */
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
    public class CalbevanScaleCommandParser : IScalePacketParser, INpDisposable
    {
        public bool IsDisposed { get { return _isDisposed; } }

        #region Fields

        private bool _isDisposed;
        /// <summary>
        /// Matches one sign, up to ten digits, an optional point, up to ten more digits, then two
        /// letters from w and n; for example "+12.50wn" inside "xx+12.50wnyy".
        /// </summary>
        private Regex readWeightRegex = new Regex(@"[+-]{1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}[wn]{2}");
        private string buffer;
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        private readonly ILogger logger;
        private MicroScaleInfo _scale;
        public IScaleConnection Connection { get; private set; }

        #endregion

        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;

        #region Constructor

        public CalbevanScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            this.Connection = connection;
            this.logger = logger;
            this._scale = microScaleInfo;
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;
            // Runs without being awaited and keeps going until IsDisposed turns true.
            Task.Run(ResetBufferAsync);
        }
        #endregion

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
                    // The wait sits in finally, so the loop still pauses a minute after a failure;
                    // after Dispose the loop only ends at its next check, up to a minute later.
                    await Task.Delay(60000);
                }
            }
        }

        private Task Connection_Disconnected(object sender, DisconnectEventArgs e)
        {
            buffer = "";
            return Task.CompletedTask;
        }

        private Task Connection_Received(object sender, ReadEventArgs e)
        {

            var statisfied = true;
            // A frame split across two reads is joined here before matching.
            buffer += e.Data;
            logger.Verbose("buffer: {buffer}", buffer);
            do
            {
                var match = readWeightRegex.Match(buffer);
                if (!string.IsNullOrEmpty(match.Value))
                {
                    // Replace removes every copy of the matched text from the buffer, not only the
                    // first, so identical frames read together give one event.
                    buffer = buffer.Replace(match.Value, "");
                }
                if (match.Success && NewWeight != null)
                {
                    // Example: "+12.50wn" is lowered, "wn" is removed, and "+12.50" goes to
                    // Utilities.ParseToDecimal; the handler's returned task is not awaited.
                    NewWeight(this, new WeightEventArgs(Utilities.ParseToDecimal(match.Value.ToLower().Replace("wn", "").Replace("ww", ""), 0M, 4), null, null, _scale, DateTime.Now));
                }
                else
                {
                    // Ends the loop when no frame is left, or when no handler is attached; in that
                    // case the frame has still been removed.
                    statisfied = false;
                }
            }
            while (statisfied);

            if (_lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
            {
                _lastResetBufferTime = DateTime.Now;
                buffer = "";
            }
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                if (this.Connection != null)
                {
                    this.Connection.Received -= Connection_Received;
                    this.Connection.Disconnected -= Connection_Disconnected;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
