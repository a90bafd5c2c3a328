/*
 * Turns the text stream of one scale connection into packets: received text is appended to a
 * buffer, and each span from an @ to the next $ is cut out and raised through NewMessage with the
 * delimiters stripped. A packet that also matches the receipt pattern is parsed into a FactorModel
 * and raised through NewFactor. The buffer is reset when the connection disconnects, so a partial
 * packet is not joined to later data.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Entities;
using Serilog;

namespace ScaleWirelessApi
{
    public class ScalePacketParser : IScalePacketParser
    {
        private string buffer;

        public IScaleConnection Connection { get; private set; }
        public event EventHandler<PacketEventArgs> NewMessage;
        public event EventHandler<FactorEventArgs> NewFactor;

        private readonly ILogger logger;

        public ScalePacketParser(IScaleConnection connection, ILogger logger)
        {
            this.Connection = connection;
            this.logger = logger;
            this.Connection.Received += Connection_Received;
            this.Connection.Disconnected += Connection_Disconnected;

        }

        private Task Connection_Disconnected(object arg1, DisconnectEventArgs arg2)
        {
            buffer = "";
            return Task.CompletedTask;
        }

        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            bool stopLooking = true;
            buffer += e.Data;
            logger.Verbose("buffer: {buffer}", buffer);
            while (stopLooking)
            {
                var regexResult = packetRegex.Match(buffer);
                if (regexResult.Success)
                {
                    buffer = buffer.Replace(regexResult.Value, "");
                    if (NewMessage != null)
                    {
                        NewMessage.Invoke(this, new PacketEventArgs { MessageBody = regexResult.Groups[1].Value });
                        logger.Debug("Invoked parser's new message");
                    }
                    var factor = receiptRegex.Match(regexResult.Value);
                    if (factor.Success && NewFactor != null)
                    {
                        var factorModel = new FactorModel(factor.Value);
                        NewFactor.Invoke(this, new FactorEventArgs() { Factor = factorModel });
                    }
                }
                else
                {
                    stopLooking = false;
                }
            }


            return Task.CompletedTask;
        }

        /// <summary>
        /// The lazy group stops at the first $ after an @; because . does not match a line feed, a
        /// packet containing \n is not matched.
        /// </summary>
        private Regex packetRegex = new Regex(@"\@(.*?)\$");

        /// <summary>
        /// Applied to the whole packet, delimiters included: a header ending in a carriage return
        /// with a four-digit time and a six-character date, a totals line, then any number of
        /// five-field rows.
        /// </summary>
        private Regex receiptRegex = new Regex(@"((?<address>.*),(?<time>[0-9]{4,4}),(?<date>[:0-9]{6,6}),(?<scaleId>.*),(?<kiosk>.*),(?<factorId>.*),)\r" +
                                               @"((?<totalPrice>.*),(?<rowCount>.*),(.*),(.*),(.*),(.*),)\r" +
                                               @"(?<row>(.*),(.*),(.*),(.*),(.*),\r*){0,}");
    }
}
