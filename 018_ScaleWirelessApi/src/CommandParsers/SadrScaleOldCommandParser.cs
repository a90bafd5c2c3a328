/*
 * Adds no handler of its own, so each received chunk is only forwarded unchanged as NewMessage by
 * the base, and Buffer is cleared by the base on disconnect and every minute.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Text.RegularExpressions;

namespace ScaleWirelessApi.CommandParsers
{
    public class SadrScaleOldCommandParser : SadrScaleBaseCommandParser
    {
        private Regex readWeightRegex = new Regex("[0-9]{16,100}");
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        public SadrScaleOldCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo) : base(connection, logger, microScaleInfo)
        {
            
        }
    }
}
