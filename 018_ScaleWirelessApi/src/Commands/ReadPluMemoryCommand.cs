/*
 * Builds the I8 request for one memory address of a scale, passing the bypass flag on to
 * ComputerModeCommand.
 */
using System;
using System.Threading;

using PacketParser.Scale;

using ScaleWirelessApi.Commands.Core;

using Serilog;

namespace ScaleWirelessApi.Commands
{
    public class ReadPluMemoryCommand : ComputerModeCommand
    {
        #region Constants

        public const int MinimumAddress = 1;
        public const int MaximumAddress = 6000;
        #endregion
        public ReadPluMemoryCommand(int scaleNumber, uint memoryIndex, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger,  bool bypassComputerMode = false) : base(scaleNumber, parser, connectionLock, 1000, bypassComputerMode, logger)
        {
            // Address 0 is rejected here, unlike the barcode read; 1 through 6000 pass.
            if (memoryIndex < 1 || memoryIndex > MaximumAddress)
                throw new ArgumentException($"Memory index must be between {MinimumAddress} and {MaximumAddress}");
            CommandBody = $"S{scaleNumber},I8,A{memoryIndex},D0,";
            // The reply text stops after D, leaving out the data value that the request sends as
            // D0.
            ResponseBody = $"S{scaleNumber},I8,A{memoryIndex},D";
        }
    }
}
