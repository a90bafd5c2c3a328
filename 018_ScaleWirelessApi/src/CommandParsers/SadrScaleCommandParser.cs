/*
 * Turns raw text from a scale connection into weight events. Incoming data is appended to a string
 * buffer, and runs of 16 or more digits are cut out as frames and decoded into a current weight
 * that is raised through NewWeight. The buffer is shared by three paths: the Received handler, the
 * Disconnected handler and a background loop started in the constructor that empties it every
 * minute until the parser is disposed. The Received handler also empties the buffer after parsing
 * whenever more than ten minutes have passed since it last did so. Dispose detaches the handlers
 * and clears the event subscribers.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
    public class SadrScaleCommandParser : IScalePacketParser
    {
        private bool _isDisposed;
        public IScaleConnection Connection { get; private set; }
        private string buffer;
        #region logging
        private readonly ILogger logger;
        #endregion logging
        private MicroScaleInfo _scale;
        /// <summary>
        /// Greedy, so digit frames that arrive with no separator between them are matched as one
        /// longer run of up to 100 digits.
        /// </summary>
        Regex readWeightRegex = new Regex("[0-9]{16,100}");

        /// <summary>
        /// Set a month in the past so that the first Received call clears the buffer once it has
        /// finished parsing.
        /// </summary>
        DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        public event Func<object, PacketParser.Scale.EventArguments.FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketParser.Scale.EventArguments.PacketEventArgs, Task> NewMessage;
        public event Func<object, PacketParser.Scale.EventArguments.WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;

        public SadrScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {

            Connection = connection;
            this.logger = logger;
            _scale = microScaleInfo;
            //attach an event
            Connection.Received += Connection_Received;
            Connection.Disconnected += Connection_Disconnected;
            // Not awaited; the loop stops only after Dispose sets the flag and the current
            // 60-second delay has ended.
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

        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            var breakWhile = false;
            buffer = buffer + e.Data;
            logger.Verbose("buffer: {buffer}", buffer);
            // The loop runs while frames are found, so every frame in the buffer is taken.
            do
            {
                var match = readWeightRegex.Match(buffer);
                if (!string.IsNullOrEmpty(match.Value))
                {
                    // Replace removes every copy of the matched text anywhere in the buffer, not
                    // just the first one.
                    buffer = buffer.Replace(match.Value, "");
                }

                // With no subscriber the frame has still been removed, but the loop ends here, so
                // any later frames stay in the buffer.
                if (match.Success && NewWeight != null)
                {
                    decimal wt = 0;
                    if (match.Value.ToLower().Contains("wn"))
                    {
                        wt = PacketParser.Utilities.ParseToDecimal(match.Value.ToLower().Replace("wn", "").Replace("ww", ""), 0, 4);
                        NewWeight(this, new WeightEventArgs(wt, null, null, _scale, DateTime.Now));
                    }
                    else
                    {
                        // In a 16-digit frame, indexes 0–5 hold the tare position, 6–10 the
                        // current weight and 11–15 the peak weight.
                        var closestTarePosition = PacketParser.Utilities.ParseToDecimal(match.Value.Substring(0, 6), 0, 0);
                        // The parsed five digits are divided by 1000, so the event carries the
                        // weight scaled down by a thousand.
                        var currectWeight = PacketParser.Utilities.ParseToDecimal(match.Value.Substring(6, 5), 0, 0) / 1000;
                        var peakWeight = PacketParser.Utilities.ParseToDecimal(match.Value.Substring(11, 5), 0, 0);
                        NewWeight(this, new WeightEventArgs(currectWeight, null, null, _scale, DateTime.Now));
                    }
                    // Keeps looping so that another frame already in the buffer is decoded in the
                    // same call.
                    breakWhile = true;
                }
                else
                {
                    breakWhile = false;
                }
            } while (breakWhile);
            // Clears data left over after parsing, such as partial frames, at most once every ten
            // minutes.
            if (DateTime.Now.Subtract(_lastResetBufferTime).TotalMinutes > 10)
            {
                _lastResetBufferTime = DateTime.Now;
                buffer = "";
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// The _isDisposed flag makes repeat calls do nothing. Setting it also ends the background
        /// reset loop.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                if (Connection != null)
                {
                    Connection.Received -= Connection_Received;
                    Connection.Disconnected -= Connection_Disconnected;
                }

                NewFactor = null;
                NewMessage = null;
                NewWeight = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
