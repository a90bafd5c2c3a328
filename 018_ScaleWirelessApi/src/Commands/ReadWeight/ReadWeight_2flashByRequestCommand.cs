/*
 * Requests a weight reading with I100 A0 and recognises the reply with a regex whose named group
 * captures the weight, with a 2000 ms timeout.
 */
using Serilog;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands.ReadWeight
{
    public class ReadWeight_2flashByRequestCommand : ScaleCommand
    {
        public ReadWeight_2flashByRequestCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
            : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            CommandBody = string.Format("S{0},I100,A0,D0,", scaleNumber);
            ResponseBodyIsRegex = true;
            // "S1,I100,A0,D[12.50][3][0]," matches with weight "12.50"; the weight needs exactly
            // one dot, so "[12]" fails.
            ResponseBody = "[sS]{1}[0-9]{0,10},[iI]{1}100,[aA]{1}0,[dD]{1}\\[(?<weight>[0-9]*\\.{1}[0-9]*)\\]\\[[0-9]*\\]\\[[0-9]*\\],";
        }
    }
}
