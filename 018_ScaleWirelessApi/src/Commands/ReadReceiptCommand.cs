/*
 * Builds the I200 request for one receipt address, 0 to 2047, of a scale and sets the same reply
 * regex as the batch and last-unfetched receipt commands.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadReceiptCommand : ScaleCommand
    {
        #region Constants
        public const int MinimumAddress = 0;
        public const int MaximumAddress = 2047;
        #endregion
        public ReadReceiptCommand(int scaleNumber, uint receiptIndex, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            // With an unsigned index only the upper bound can reject: 2048 throws.
            if (receiptIndex < 0 || receiptIndex > MaximumAddress)
                throw new ArgumentException($"Receipt address must be between {MinimumAddress} and {MaximumAddress}");
            CommandBody = $"S{scaleNumber},I200,A{receiptIndex},D0,";
            // Captures address, time, date, scaleId, kiosk and factorId, then totalPrice and
            // rowCount, then any number of five-field rows.
            ResponseBody = "((?<address>.*),(?<time>.*),(?<date>.*),(?<scaleId>.*),(?<kiosk>.*),(?<factorId>.*),)\r((?<totalPrice>.*),(?<rowCount>.*),(.*),(.*),(.*),(.*),)\r(?<row>(.*),(.*),(.*),(.*),(.*),\r*){0,}";
            ResponseBodyIsRegex = true;
        }
    }
}
