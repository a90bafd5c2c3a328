/*
 * Builds an I108 command for a chosen read-weight type, with a 2000 ms timeout; sending and reply
 * handling come from ScaleCommand.
 */
using Serilog;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands.ReadWeight
{
    public class ChangeReadWeightSt_2FlashCommand : ScaleCommand
    {
        public ChangeReadWeightSt_2FlashCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, EnReadWeightType type)
            : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            // The enum is cast to short so A is numeric; scale 2 with a type whose value is 0
            // gives "S2,I108,A0,D0,".
            CommandBody = string.Format("S{0},I108,A{1},D0,", scaleNumber, (short)type);
            ResponseBody = string.Format("S{0},I108,A{1},D", scaleNumber, (short)type);
        }
    }
}
