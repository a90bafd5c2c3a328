/*
 * Builds a single I9 request that covers a run of consecutive addresses of a scale, validating the
 * whole run against addresses 1 to 6000 before the command text is set.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadPluMemoryBatchCommand : ComputerModeCommand
    {
        #region Constants
        public const int MinimumAddress = 1;
        public const int MaximumAddress = 6000;
        #endregion
        public ReadPluMemoryBatchCommand(int scaleNumber, uint startIndex, uint length, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false) : base(scaleNumber,
            parser, connectionLock, Math.Min(120000, Math.Max(1000, Convert.ToInt32(length) * 400)), bypassComputerMode, logger)
        {
            if (startIndex < 1 || startIndex > MaximumAddress)
                throw new ArgumentException($"Start address must be between {MinimumAddress} and {MaximumAddress}");
            if (length > MaximumAddress + 1)
                throw new ArgumentException($"Length can not be more than addresses");
            if (length == 0)
                throw new ArgumentException($"Zero length is not valid");
            // The last address read (start plus length minus one) must not exceed 6000, e.g. start
            // 5990 with length 11 passes but length 12 fails.
            if (startIndex + length - 1 > MaximumAddress)
                throw new ArgumentException($"End address must be less than {MaximumAddress}");
            // D carries length minus one, so reading 3 addresses from address 10 of scale 1 sends
            // "S1,I9,A10,D2,".
            CommandBody = $"S{scaleNumber},I9,A{startIndex},D{length - 1},";
            ResponseBody = $"S{scaleNumber},I9,A{startIndex},D";
        }
    }
}
