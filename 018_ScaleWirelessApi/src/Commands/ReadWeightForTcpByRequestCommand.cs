/*
 * Builds the I100 request with A0 for a scale and matches the reply by regex instead of by fixed
 * text.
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
    public class ReadWeightForTcpByRequestCommand : ScaleCommand
    {
        public ReadWeightForTcpByRequestCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            CommandBody = $"S{scaleNumber},I100,A0,D0,";
            ResponseBodyIsRegex = true;
            // Letters match in either case and the weight group needs a dot, e.g.
            // "S1,I100,A0,D[12.50][0][3]," captures 12.50.
            ResponseBody = "[sS]{1}[0-9]{0,10},[iI]{1}100,[aA]{1}0,[dD]{1}\\[(?<weight>[0-9]*\\.{1}[0-9]*)\\]\\[[0-9]*\\]\\[[0-9]*\\],";
        }
    }
}
