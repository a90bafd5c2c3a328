/*
 * Reads the text stream of a scale connection and splits it into two kinds of frames: packets
 * wrapped in "@" and "$", and weight frames such as "W12.5$". The constructor hooks the
 * connection's Received and Disconnected events and starts a background loop that clears the
 * shared buffer about every minute. Each Received chunk is added to the buffer, and frames are
 * pulled out one at a time. A packet raises NewMessage and, when its text has the receipt layout,
 * NewFactor; a weight frame raises NewWeight and NewMessage. Dispose stops the loop, detaches from
 * the connection and drops all event handlers.
 */
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
    public class CalmeniaScaleCommandParser : IScalePacketParser, INpDisposable
    {
        public IScaleConnection Connection { get; private set; }
        public bool IsDisposed { get { return _isDisposed; } }

        #region Fields

        private bool _isDisposed;
        private string buffer;
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        private readonly ILogger logger;
        private Regex packetRegex = new Regex(@"\@(.*?)\$");
        /// <summary>
        /// One "w" or "W", up to ten digits, an optional point, up to ten more digits and a closing
        /// "$".
        /// </summary>
        private Regex weightRegex = new Regex(@"[wW]{1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}\$");
        private MicroScaleInfo _scale;
        /// <summary>
        /// Header fields, then totals fields, then any number of item rows, each part ending in a
        /// comma and split by carriage returns; named groups label the header and total fields.
        /// </summary>
        private Regex receiptRegex = new Regex("((?<address>.*),(?<time>[0-9]{4,4}),(?<date>[:0-9]{6,6}),(?<scaleId>.*),(?<kiosk>.*),(?<factorId>.*),)\r((?<totalPrice>.*),(?<rowCount>.*),(.*),(.*),(.*),(.*),)\r(?<row>(.*),(.*),(.*),(.*),(.*),\r*){0,}");

        #endregion

        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;

        #region Constructor

        public CalmeniaScaleCommandParser(IScaleConnection connection, ILogger logger,
             MicroScaleInfo microScaleInfo)
        {
            this.Connection = connection;
            this.logger = logger;
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;
            _scale = microScaleInfo;
            Task.Run(ResetBufferAsync);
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
                    await Task.Delay(60000);
                }
            }
        }

        private Task Connection_Disconnected(object arg1, DisconnectEventArgs arg2)
        {
            buffer = "";
            return Task.CompletedTask;
        }
        #endregion
        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            // Data that arrives after Dispose is ignored.
            if (IsDisposed) return Task.CompletedTask;

            var statisfied = true;
            buffer += e.Data;
            logger.Verbose("buffer: {buffer}", buffer);
            do
            {
                // Checked on each pass, so a Dispose during a long buffer stops the scan.
                if (IsDisposed) return Task.CompletedTask;
                var match = packetRegex.Match(buffer);
                // Packets are looked for before weight frames, so a weight frame inside "@...$" is
                // handled as a packet.
                if (match.Success)
                {
                    buffer = buffer.Replace(match.Value, "");
                    if (NewMessage != null)
                    {
                        // Handlers get only the inner text, without "@" and "$"; the returned task
                        // is not awaited.
                        NewMessage(this, new PacketEventArgs() { MessageBody = match.Groups[1].Value });
                        logger.Debug("Invoked parser's new message");
                    }

                    // The receipt pattern runs on the full match including "@" and "$", and
                    // FactorModel is built from the matched text only.
                    var matchFactor = receiptRegex.Match(match.Value);
                    if (matchFactor.Success && NewFactor != null)
                    {
                        FactorModel factor = new FactorModel(matchFactor.Value);
                        NewFactor(this, new FactorEventArgs() { Factor = factor });
                    }
                }
                else
                {
                    match = weightRegex.Match(buffer);
                    if (match.Success)
                    {
                        if (NewWeight != null)
                        {
                            // Example: "W12.5$" is lowered to "w12.5$", "w" and "$" are removed,
                            // and "12.5" is passed to Utilities.ParseToDecimal.
                            NewWeight(this, new WeightEventArgs(Utilities.ParseToDecimal(match.Value.ToLower().Replace("w", "").Replace("$", ""), 0M, 4), null, null, _scale, DateTime.Now));
                        }
                        buffer = buffer.Replace(match.Value, "");
                        if (NewMessage != null)
                        {
                            // Unlike packets, the whole weight frame, letter and "$" included, is
                            // sent as the message body.
                            NewMessage(this, new PacketEventArgs() { MessageBody = match.Value });
                            logger.Debug("Invoked parser's new message");
                        }
                    }
                    else
                    {
                        // No frame of either kind is left, so the loop ends and any partial text
                        // waits for the next read.
                        statisfied = false;
                    }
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

                // Clearing the events drops this parser's references to every subscriber.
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
