/*
 * Configures a scale command that sends "*" and treats the reply as a regex pattern for a weight
 * reading.
 */
namespace ScaleWirelessApi.Commands
{
    using PacketParser.Scale;
    using ScaleWirelessApi.Commands.Core;
    using Serilog;
    using System.Threading;

    public class ReadWeightByRequestCommand : ScaleCommand
    {
        public ReadWeightByRequestCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            this.CommandBody = "*";
            this.ResponseBodyIsRegex = true;
            // Matches one "w" or "W", up to ten digits, an optional dot, more digits, then a
            // literal "$", e.g. "W12.5$".
            this.ResponseBody = @"[wW]{1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}\$";
        }
    }
}
