/*
 * Builds the I101 request with A0 for a scale; the expected reply text stops after A0, leaving out
 * whatever follows it.
 */
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadRtcCommand : ScaleCommand
    {
        public ReadRtcCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            CommandBody = $"S{scaleNumber},I101,A0,D0,";
            ResponseBody = $"S{scaleNumber},I101,A0";
        }
    }
}
