/*
 * Builds a fixed I102 request with A0 for the given scale; the expected reply is the exact request
 * text, and the numeric base argument is 1000.
 */
namespace ScaleWirelessApi.Commands
{
    using PacketParser.Scale;
    using Core;
    using Serilog;
    using System.Threading;

    public class DisableAccessPasswordCommand : ScaleCommand
    {
        public DisableAccessPasswordCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock,
            ILogger logger) : base(scaleNumber,
            parser, connectionLock, 1000, logger)
        {
            CommandBody = $"S{scaleNumber},I102,A0,D0,";
            ResponseBody = $"S{scaleNumber},I102,A0,D0,";
        }
    }
}
