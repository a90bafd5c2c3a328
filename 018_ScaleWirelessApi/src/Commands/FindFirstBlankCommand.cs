/*
 * Builds the I11 request starting at a given address of a scale, expecting the reply to echo the
 * request text exactly. The numeric base argument is 5000, larger than the 1000 used by the
 * single-address memory commands.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class FindFirstBlankCommand : ComputerModeCommand
    {
        #region Constants
        public const int MinimumAddress = 0;
        public const int MaximumAddress = 6000;
        #endregion
        public FindFirstBlankCommand(int scaleNumber, int startIndex, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false) : base(scaleNumber, parser, connectionLock, 5000, bypassComputerMode, logger)
        {
            // The index is signed, so both checks can fire: -1 and 6001 throw, 0 and 6000 pass.
            if (startIndex < 0 || startIndex > MaximumAddress)
                throw new ArgumentException($"Memory index must be greater than {MinimumAddress} and less than {MaximumAddress}");
            CommandBody = $"S{scaleNumber},I11,A{startIndex},D0,";
            ResponseBody = $"S{scaleNumber},I11,A{startIndex},D0,";
        }
    }
}
