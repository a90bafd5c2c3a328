/*
 * Builds the I206 request for a scale and expects a multi-line receipt reply matched as a regex.
 */
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadLastUnfetchedReceiptCommand : ScaleCommand
    {
        public ReadLastUnfetchedReceiptCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            CommandBody = $"S{scaleNumber},I206,A0,D0,";
            // Header line of six named fields, then totalPrice, rowCount and four unnamed fields,
            // then zero or more five-field rows, lines split by carriage returns.
            ResponseBody = "((?<address>.*),(?<time>.*),(?<date>.*),(?<scaleId>.*),(?<kiosk>.*),(?<factorId>.*),)\r((?<totalPrice>.*),(?<rowCount>.*),(.*),(.*),(.*),(.*),)\r(?<row>(.*),(.*),(.*),(.*),(.*),\r*){0,}";
            ResponseBodyIsRegex = true;
        }
    }
}
