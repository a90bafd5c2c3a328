/*
 * Pulls weight readings out of the text a scale connection delivers. The constructor attaches to
 * the connection's Received and Disconnected events and starts a background loop that clears the
 * shared buffer roughly each minute. Each Received chunk is added to the buffer. Complete frames
 * are then found, cut out and raised one by one through NewWeight until none remains. Disconnect
 * empties the buffer, and Dispose ends the loop at its next check and detaches from the
 * connection.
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
    /// <summary>
    /// Same weight format as the Calbevan parser: signed digits ending in two of "w"/"n". Dispose also
    /// clears the events.
    /// </summary>
    public class PandScaleCommandParser : IScalePacketParser, INpDisposable
    {
        public bool IsDisposed { get { return _isDisposed; } }

        #region Fields

        private bool _isDisposed;
        /// <summary>
        /// Example match: "-0.750wn"; the sign is required, so an unsigned reading never matches.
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

        public PandScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            this.Connection = connection;
            this.logger = logger;
            this._scale = microScaleInfo;
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;
            // Not awaited; the loop stops only once IsDisposed is true.
            Task.Run(ResetBufferAsync);
        }
        #endregion

        private async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    // Any text still waiting for the rest of its frame is thrown away here.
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
                    // The delay is in finally, so a failure does not make the loop spin.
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
            // Concatenation lets a frame split over two reads be matched once both halves arrive.
            buffer += e.Data;
            logger.Verbose("buffer: {buffer}", buffer);
            do
            {
                var match = readWeightRegex.Match(buffer);
                if (!string.IsNullOrEmpty(match.Value))
                {
                    // Replace removes all copies of the matched text, so two identical readings in
                    // one buffer raise only one event.
                    buffer = buffer.Replace(match.Value, "");
                }
                if (match.Success && NewWeight != null)
                {
                    // Example: "+3.2wn" becomes "+3.2" after lowering and removing "wn", then goes
                    // to Utilities.ParseToDecimal; the handler's task is not awaited.
                    NewWeight(this, new WeightEventArgs(Utilities.ParseToDecimal(match.Value.ToLower().Replace("wn", "").Replace("ww", ""), 0M, 4), null, null, _scale, DateTime.Now));
                }
                else
                {
                    // Reached when no frame remains or nobody listens to NewWeight; the matched
                    // text was removed either way.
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

                // Set before detaching, so a second Dispose call returns at once.
                _isDisposed = true;

                if (this.Connection != null)
                {
                    this.Connection.Received -= Connection_Received;
                    this.Connection.Disconnected -= Connection_Disconnected;
                }

                this.NewFactor = null;
                this.NewMessage = null;
                this.NewWeight = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
