/*
 * Sadr parser with no behaviour of its own. The base constructor hooks the connection, so received
 * data is only forwarded raw through NewMessage, and this class raises no weight events.
 */
using PacketParser.EventArgs;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale;
using System;
using System.Text.RegularExpressions;
using Serilog;

namespace ScaleWirelessApi.CommandParsers
{
    public class SadrScaleOldCommandParser : SadrScaleBaseCommandParser
    {
        private Regex readWeightRegex = new Regex(@"[0-9]{16,100}");
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);

        public SadrScaleOldCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo) : base(connection, logger, microScaleInfo)
        {

        }
    }
}
