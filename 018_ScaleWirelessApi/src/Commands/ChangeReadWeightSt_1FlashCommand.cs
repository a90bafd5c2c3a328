/*
 * Builds an I108 command for a chosen read-weight type, with a 2000 ms timeout; sending and reply
 * handling are left to the ScaleCommand base.
 */
using Serilog;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands
{
    public class ChangeReadWeightSt_1FlashCommand : ScaleCommand
    {
        public ChangeReadWeightSt_1FlashCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, EnReadWeightType type)
            : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            // The enum is cast to short so A carries its number, not its name; scale 3 with a type
            // whose value is 1 gives "S3,I108,A1,D0,".
            CommandBody = string.Format("S{0},I108,A{1},D0,", scaleNumber, (short)type);
            // ResponseBody stops right after D, so it is a prefix of a reply with any data value.
            ResponseBody = string.Format("S{0},I108,A{1},D", scaleNumber, (short)type);
        }
    }
}
