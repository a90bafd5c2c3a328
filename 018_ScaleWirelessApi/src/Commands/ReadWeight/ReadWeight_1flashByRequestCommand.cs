/*
 * Asks a scale for its weight by sending a bare "*" and recognises the reply with a regex, with a
 * 2000 ms timeout.
 */
using Serilog;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands.ReadWeight
{
    public class ReadWeight_1flashByRequestCommand : ScaleCommand
    {
        public ReadWeight_1flashByRequestCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
            : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            // The body carries no scale number, unlike the I-coded commands.
            CommandBody = "*";
            ResponseBodyIsRegex = true;
            // Matches w or W, up to ten digits, an optional dot, up to ten digits and a literal $;
            // "w12.5$" matches.
            ResponseBody = "[wW]{1}[0-9]{0,10}[\\.]{0,1}[0-9]{0,10}\\$";
        }
    }
}
