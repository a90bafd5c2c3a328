/*
 * Uses the same request and reply pattern as the ping command: a bare asterisk, answered by w or
 * W, digits with an optional dot and a trailing dollar sign. The numeric base argument is 2000
 * instead of 1000.
 */
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    /// <summary>
    /// Command to read the displayed weight
    /// </summary>
    public class ReadWeightForSerialByRequestCommand : ScaleCommand
    {
        public ReadWeightForSerialByRequestCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            CommandBody = "*";
            ResponseBodyIsRegex = true;
            ResponseBody = "[wW]{1}[0-9]{0,10}[\\.]{0,1}[0-9]{0,10}\\$";
        }
    }
}
