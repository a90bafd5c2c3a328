/*
 * Builds one I202 request for a block of receipts and expects one regex-matched reply per receipt.
 * The A field names the last address of the block and D holds length minus one, e.g. start 10 with
 * length 4 sends A13,D3.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadReceiptBatchCommand : ScaleCommand
    {
        #region Constants
        public const int MinimumAddress = 0;
        public const int MaximumAddress = 2047;
        #endregion

        public ReadReceiptBatchCommand(int scaleNumber, uint startIndex, uint length, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber,
            parser, connectionLock, Math.Min(60000, Math.Max(1000, Convert.ToInt32(length) * 400)), logger)
        {
            // With an unsigned start only the upper bound can reject: 2047 passes, 2048 throws.
            if (startIndex < 0 || startIndex > MaximumAddress)
                throw new ArgumentException($"Start address must be between {MinimumAddress} and {MaximumAddress}");
            if (length > MaximumAddress + 1)
                throw new ArgumentException($"Length can not be more than addresses");
            if (length == 0)
                throw new ArgumentException($"Length can not be 0");
            // Start plus length minus one must not exceed 2047, e.g. start 2040 with length 8 passes.
            if (startIndex + length - 1 > MaximumAddress)
                throw new ArgumentException($"End address can not be more than {MaximumAddress}");
            //Its in reverse order and the last one comes at start
            CommandBody = $"S{scaleNumber},I202,A{startIndex + length - 1},D{length - 1},";
            ResponseBody = "((?<address>.*),(?<time>.*),(?<date>.*),(?<scaleId>.*),(?<kiosk>.*),(?<factorId>.*),)\r((?<totalPrice>.*),(?<rowCount>.*),(.*),(.*),(.*),(.*),)\r(?<row>(.*),(.*),(.*),(.*),(.*),\r*){0,}";
            ResponseBodyIsRegex = true;
            // One reply is expected per receipt, e.g. length 4 sets this to 4.
            IntendedResponseCount = (int)length;
        }
    }
}
