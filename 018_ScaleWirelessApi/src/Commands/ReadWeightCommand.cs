/*
 * Builds an I108 read-weight request for the given type, with a 2000 ms timeout; sending and
 * matching come from ScaleCommand.
 */
using Serilog;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands
{
    public class ReadWeightCommand : ScaleCommand
    {
        public ReadWeightCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, EnReadWeightType type)
            : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            // The type is cast to short; scale 1 with a type whose value is 2 gives
            // "S1,I108,A2,D0,".
            CommandBody = string.Format("S{0},I108,A{1},D0,", scaleNumber, (short)type);
            ResponseBody = string.Format("S{0},I108,A{1},D", scaleNumber, (short)type);
        }
    }
}
