/*
 * Builds the I102 request with A3 for a scale; the expected reply text stops after A3, unlike the
 * enable and disable commands whose reply includes D0.
 */
namespace ScaleWirelessApi.Commands
{
    using PacketParser.Scale;
    using Core;
    using Serilog;
    using System.Threading;

    public class ReadAccessPasswordCommand : ScaleCommand
    {
        public ReadAccessPasswordCommand(int scaleNumber, IScalePacketParser parser,SemaphoreSlim connectionLock,
            ILogger logger) : base(scaleNumber,parser,connectionLock,1000, logger)
        {
            CommandBody = $"S{scaleNumber},I102,A3,D0,";
            ResponseBody = $"S{scaleNumber},I102,A3";
        }
    }
}
