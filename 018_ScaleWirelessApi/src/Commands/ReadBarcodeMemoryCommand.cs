/*
 * Builds the I6 request for one memory address of a scale, passing the bypass flag on to
 * ComputerModeCommand.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadBarcodeMemoryCommand : ComputerModeCommand
    {
        #region Constants
        public const int MinimumAddress = 0;
        public const int MaximumAddress = 6000;
        #endregion
        public ReadBarcodeMemoryCommand(int scaleNumber, uint memoryIndex, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false) : base(scaleNumber, parser, connectionLock, 1000, bypassComputerMode, logger)
        {
            // With an unsigned index only the upper bound can reject: 0 and 6000 pass, 6001
            // throws.
            if (memoryIndex < 0 || memoryIndex > MaximumAddress)
                throw new ArgumentException($"Memory address must be between {MinimumAddress} and {MaximumAddress}");
            CommandBody = $"S{scaleNumber},I6,A{memoryIndex},D0,";
            // The reply text stops after D, leaving out the data value that the request sends as
            // D0.
            ResponseBody = $"S{scaleNumber},I6,A{memoryIndex},D";
        }
    }
}
