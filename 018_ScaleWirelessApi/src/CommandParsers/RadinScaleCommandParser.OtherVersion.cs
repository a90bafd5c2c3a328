/*
 * Turns text arriving on a scale connection into weight events for one scale. The constructor
 * subscribes to the connection's Received and Disconnected events and starts a background loop.
 * Each received chunk is scanned on its own for its first run of digits, which is raised through
 * NewWeight in thousandths. Dispose sets the disposed flag, which ends the background loop, then
 * drops the event subscribers and unsubscribes from the connection.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace ScaleWirelessApi.CommandParsers
{
    public class RadinScaleCommandParser : PacketParser.Scale.IScalePacketParser
    {
        private bool _isdDisposed;

        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;

        public IScaleConnection Connection { get; private set; }

        private string buffer = "";
        private readonly System.Text.RegularExpressions.Regex readWeightRegex = new System.Text.RegularExpressions.Regex(@"[0-9]{1,10}");
        private readonly ILogger logger;
        private PacketParser.Scale.MicroScaleInfo _scale;
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);

        public RadinScaleCommandParser(IScaleConnection connection, ILogger logger, PacketParser.Scale.MicroScaleInfo microScaleInfo)
        {
            Connection = connection;
            this.logger = logger;
            _scale = microScaleInfo;
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;

            // Runs unawaited on the thread pool and keeps looping until Dispose sets the flag.
            Task.Run(this.ResetBufferAsync);
        }

        public bool IsDisposed { get => _isdDisposed; }

        /// <summary>
        /// Clears the buffer field once a minute. The flag is checked only after each 60 second
        /// delay, so one more pass may run after disposal.
        /// </summary>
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

        private Task Connection_Disconnected(Object sender, DisconnectEventArgs e)
        {
            return Task.CompletedTask;
        }

        private Task Connection_Received(Object sender, ReadEventArgs e)
        {
            var dataStr = e.Data;
            logger.Verbose("buffer: {buffer}", dataStr);

            // Finds the first run of one to ten digits in this chunk only, so digits split across
            // two chunks are read as two separate values.
            var matched = readWeightRegex.Match(dataStr);
            if (!string.IsNullOrEmpty(matched.Value))
            {
                // Removes every occurrence of the matched digits from the local copy of the chunk,
                // not from the buffer field.
                dataStr = dataStr.Replace(matched.Value, "");
            }
            // Nothing is parsed while no handler is attached, so readings that arrive before
            // anyone subscribes are lost.
            if (matched.Success && NewWeight != null)
            {
                var weightStr = PacketParser.Text.SplitString(matched.Value, " ")
                                .Where(p => !string.IsNullOrEmpty(p?.Trim())).LastOrDefault();
                if (!string.IsNullOrEmpty(weightStr))
                {
                    // The parsed number is divided by 1000, so a parse result of 12500 becomes
                    // 12.5. The handler is invoked directly and its returned task is not awaited.
                    NewWeight(this, new WeightEventArgs((PacketParser.Utilities.ParseToDecimal(weightStr, 0, 0)) / 1000, scale: this._scale, date: DateTime.Now));
                }
            }


            if (_lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
            {
                _lastResetBufferTime = DateTime.Now;
                dataStr = "";
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Repeat calls return at once, and any failure while unsubscribing is logged rather than
        /// rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isdDisposed)
                {
                    return;
                }
                _isdDisposed = true;
                NewFactor = null;
                NewMessage = null;
                NewWeight = null;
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
