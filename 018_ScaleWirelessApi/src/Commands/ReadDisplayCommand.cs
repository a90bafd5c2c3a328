/*
 * Builds the I100 request with A0 for a scale; the expected reply stops after D, and the numeric
 * base argument is 2000 rather than the usual 1000.
 */
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadDisplayCommand : ScaleCommand
    {
        public ReadDisplayCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            CommandBody = $"S{scaleNumber},I100,A0,D0,";
            ResponseBody = $"S{scaleNumber},I100,A0,D";
        }
    }
}
