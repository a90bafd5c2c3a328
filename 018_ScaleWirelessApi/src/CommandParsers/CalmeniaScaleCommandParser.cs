/*
 * Turns the scale connection's raw text stream into events. Each received chunk is appended to a
 * shared buffer. Complete @...$ packets are cut out and raised as NewMessage, and also as
 * NewFactor when the packet fits the receipt layout. Bare w...$ weight readings are raised as
 * NewWeight and NewMessage. A background loop started in the constructor empties the buffer every
 * minute, and a disconnect empties it too. Dispose unhooks the connection handlers and clears all
 * subscribers, and the loop ends after its next delay.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleWirelessApi.CommandParsers
{
    public class CalmeniaScaleCommandParser : IScalePacketParser
    {
        private bool _isDisposed = false;

        public event Func<object, FactorEventArgs, Task> NewFactor;

        public event Func<object, PacketEventArgs, Task> NewMessage;

        public event Func<object, WeightEventArgs, Task> NewWeight;

        public event Func<object, PacketParser.EventArgs.ShowMessageEventArgs, Task> MessageForUser;

        public IScaleConnection Connection { get; private set; }

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Holds received text across chunks, including any trailing partial packet until the rest
        /// arrives; the receive handler, the disconnect handler and the reset loop all write it.
        /// </summary>
        private string buffer;

        private readonly ILogger logger;

        private PacketParser.Scale.MicroScaleInfo _scale;

        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);

        Regex packetRegex = new Regex(@"\@(.*?)\$");

        /// <summary>
        /// A w or W, up to ten digits, an optional dot and up to ten more digits, ending at '$',
        /// for example "w12.50$"; no leading '@' is required.
        /// </summary>
        Regex weightRegex = new Regex(@"[wW]{1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}\$");
        /// <summary>
        /// A header line of address, four-digit time, six-character date, scale id, kiosk and
        /// factor id, a CR, a totals line with price, row count and four more fields, a CR, then
        /// any number of five-field rows.
        /// </summary>
        Regex receiptRegex = new Regex("((?<address>.*),(?<time>[0-9]{4,4}),(?<date>[:0-9]{6,6}),(?<scaleId>.*),(?<kiosk>.*),(?<factorId>.*),)\r((?<totalPrice>.*),(?<rowCount>.*),(.*),(.*),(.*),(.*),)\r(?<row>(.*),(.*),(.*),(.*),(.*),\r*){0,}");
        public CalmeniaScaleCommandParser(IScaleConnection connection,
            ILogger logger,
           
          
            PacketParser.Scale.MicroScaleInfo microScaleInfo)
        {
            this.Connection = connection;
            
            this.logger = logger;
            

            // Parsing starts as soon as the object exists; Dispose removes both handlers again.
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;

            _scale = microScaleInfo;
            
            
            // Runs the reset loop on the thread pool without keeping its task.
            Task.Run(ResetBufferAsync);
        }

        

        /// <summary>
        /// Every 60 seconds clears a non-empty buffer, so a fragment that never completes is
        /// dropped within about a minute, along with whatever partial packet is present at that
        /// moment.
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
                catch (Exception x)
                {
                    Log.Error(x, "");
                }
                finally
                {
                    await Task.Delay(60000);
                }
            }
        }

        private Task Connection_Disconnected(object arg1, PacketParser.Scale.EventArguments.DisconnectEventArgs arg2)
        {
            // Discards any partial packet so text from before the disconnect cannot join text
            // received afterwards.
            buffer = "";
            return Task.CompletedTask;
        }

        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            if (IsDisposed) return Task.CompletedTask;
            var hasMessagesToProcess = true;
            
            buffer += (e.Data);
            logger.Verbose("buffer: {buffer}", buffer);


            

            // Each pass removes one item: @...$ packets are tried first, and weight readings only
            // when no packet is found; the loop ends when neither matches.
            do
            {
                if (IsDisposed) return Task.CompletedTask;
                var match = packetRegex.Match(buffer);
                if (match.Success)
                {
                    // Replace removes every occurrence of the matched text, so an identical packet
                    // repeated in the buffer is consumed now and raised only once.
                    buffer = buffer.Replace(match.Value, "");
                    if (NewMessage != null)
                    {
                        // The handler's returned task is not awaited, so parsing continues as soon
                        // as the handler yields.
                        NewMessage(this, new PacketEventArgs()
                        {
                            MessageBody = match.Groups[1].Value
                        });
                        logger.Debug("Invoked parser's new message");
                    }

                    // The receipt pattern runs on the whole packet, delimiters included, and
                    // FactorModel receives the matched text.
                    var factorMatch = receiptRegex.Match(match.Value);

                    if (factorMatch.Success)
                    {
                        if (NewFactor != null)
                        {


                            var factor = new PacketParser.Scale.Entities.FactorModel(factorMatch.Value);

                            NewFactor(this, new FactorEventArgs()
                            {
                                Factor = factor
                            });
                        }

                    }
                }
                else
                {
                    match = weightRegex.Match(buffer);
                    if (match.Success)
                    {
                        // Example: "W12.5$" is lowercased to "w12.5$", stripped of 'w' and '$' to
                        // "12.5", then converted with ParseToDecimal; the event also carries
                        // _scale.WeightZarib, the scale info and the current time.
                        NewWeight?.Invoke(this, new WeightEventArgs(_scale.WeightZarib, match.Value.ToLower().Replace("w", "").Replace("$", "").ParseToDecimal(),null,null,_scale,DateTime.Now));
                        buffer = buffer.Replace(match.Value, "");
                        if (this.NewMessage != null)
                        {
                            // The raw weight text, '$' included, is also raised as a message so
                            // command handlers can match it.
                            NewMessage(this, new PacketEventArgs()
                            {
                                MessageBody = match.Value
                            });
                            logger.Debug("Invoked parser's new message");
                        }

                        

                    

                    }
                    else
                    {
                        // Whatever remains stays buffered as incomplete input for the next chunk.
                        hasMessagesToProcess = false;
                    }
                }


            } while (hasMessagesToProcess);
            if (_lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
            {
                _lastResetBufferTime = DateTime.Now;
                buffer = "";
            }
            return Task.CompletedTask;

        }

        

        /// <summary>
        /// The flag makes repeated calls return at once; clearing the events drops every
        /// subscriber, and the reset loop sees the flag after its current delay.
        /// </summary>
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

                this.NewFactor = null;
                this.NewMessage = null;
                this.NewWeight = null;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
            }
        }
    }
}
