/*
 * Sends a bare asterisk and expects a weight-style reply matched as a regex.
 */
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class PingCommand : ScaleCommand
    {
        public PingCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            CommandBody = "*";
            ResponseBodyIsRegex = true;
            // Matches one w or W, up to ten digits, an optional dot, up to ten digits and a
            // literal dollar sign, e.g. "w12.5$".
            ResponseBody = "[wW]{1}[0-9]{0,10}[\\.]{0,1}[0-9]{0,10}\\$";
        }
    }
}
