/*
 * Builds the I10 request for one memory address of a scale, passing the bypass flag on to
 * ComputerModeCommand.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ClearMemoryCommand : ComputerModeCommand
    {
        #region Constants
        public const int MinimumAddress = 0;
        public const int MaximumAddress = 6000;
        #endregion
        public ClearMemoryCommand(int scaleNumber, uint memoryToClear, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false) : base(scaleNumber, parser, connectionLock, 1000, bypassComputerMode, logger)
        {
            // With an unsigned index only the upper bound can reject: 6000 passes, 6001 throws.
            if (memoryToClear < 0 || memoryToClear > MaximumAddress)
                throw new ArgumentException($"Memory index must be between {MinimumAddress} and {MaximumAddress}");
            CommandBody = $"S{scaleNumber},I10,A{memoryToClear},D0,";
            // The expected reply echoes scale number, I10 and D0 but has no A field.
            ResponseBody = $"S{scaleNumber},I10,D0,";
        }
    }
}
