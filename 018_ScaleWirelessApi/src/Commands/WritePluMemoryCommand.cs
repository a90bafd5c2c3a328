/*
 * Writes one PLU record into a scale memory slot with I7, inside a computer-mode session from
 * ComputerModeCommand, with a 2000 ms timeout. The constructor checks the slot range and runs
 * PluMemoryValidator before it builds the body.
 */
using Serilog;
using PacketParser;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using ScaleWirelessApi.Commands.Core;
using ScaleWirelessApi.Validator;
using System;
using System.Threading;

namespace ScaleWirelessApi.Commands
{
    public class WritePluMemoryCommand : ComputerModeCommand
    {
        /// <summary>
        /// Slot 0 is outside the allowed range here, though barcode memory accepts it.
        /// </summary>
        public const int MinimumAddress = 1;

        public const int MaximumAddress = 6000;

        public WritePluMemoryCommand(int scaleNumber, uint memoryIndex, PluWritableMemory memory, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false)
            : base(scaleNumber, parser, connectionLock, 2000, bypassComputerMode, logger)
        {
            if (memoryIndex < MinimumAddress || memoryIndex > MaximumAddress)
            {
                throw new ArgumentException(string.Format("Memory index must be between {0} and {1}", MinimumAddress, MaximumAddress));
            }

            var validator = new PluMemoryValidator();
            var validation = validator.Validate(memory);
            if (!validation.value)
            {
                // A failed validation throws AggregateException carrying the validator's
                // ErrorMessage.
                throw new AggregateException(validation.ErrorMessage);
            }

            // Fields go in bracketed order price, name, type as int, product code, barcode; scale
            // 2, slot 15, price 1200, name X, type 1, code 77 and barcode B give
            // "S2,I7,A15,D[1200][X][1][77][B],".
            CommandBody = string.Format("S{0},I7,A{1},D[{2}][{3}][{4}][{5}][{6}],", scaleNumber, memoryIndex, memory.Price, memory.Name, (int)memory.Type, memory.ProductCode, memory.Barcode);
            // ComputerModeCommand matches by substring, so any message containing "S2,I255,D0,"
            // completes the write; it carries no slot number.
            ResponseBody = string.Format("S{0},I255,D0,", scaleNumber);
        }
    }
}
