/*
 * Writes one 13-digit EAN-13 barcode into a memory slot on the scale with I5, inside a
 * computer-mode session from ComputerModeCommand, with a 5000 ms timeout. The constructor checks
 * the address range, the length, the digit-only rule and the check digit, and throws
 * ArgumentException on the first failure.
 */
using Serilog;
using PacketParser;
using PacketParser.Scale;
using System;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands
{
    public class WriteBarcodeMemoryCommand : ComputerModeCommand
    {
        public const int MinimumAddress = 0;

        /// <summary>
        /// Slots run from 0 to 6000 inclusive, unlike PLU memory, which starts at 1.
        /// </summary>
        public const int MaximumAddress = 6000;

        public const int BarcodeLength = 13;

        public WriteBarcodeMemoryCommand(int scaleNumber, uint memoryIndex, string barcode, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false)
            : base(scaleNumber, parser, connectionLock, 5000, bypassComputerMode, logger)
        {
            if (memoryIndex < MinimumAddress || memoryIndex > MaximumAddress)
            {
                throw new ArgumentException(string.Format("Memory address must be between {0} and {1}", MinimumAddress, MaximumAddress));
            }

            // Null and empty are rejected by the length check, so Substring below always has a
            // thirteenth character.
            if (string.IsNullOrEmpty(barcode) || barcode.Length != BarcodeLength)
            {
                throw new ArgumentException(string.Format("Barcode must be {0} characters", BarcodeLength));
            }

            foreach (var item in barcode)
            {
                if (!Char.IsDigit(item))
                {
                    throw new ArgumentException("All barcode characters are digits");
                }
            }

            var barcodeChecksum = Utilities.Checksum_EAN13Barcode(barcode);

            // The helper's result is compared as text to the thirteenth character, so it must
            // render as that single digit; "4006381333931" passes only if the helper returns 1.
            if (barcodeChecksum.ToString() != barcode.Substring(12, 1))
            {
                throw new ArgumentException("Barcode checksum is not correct");
            }

            // Memory 20 on scale 1 with that barcode gives "S1,I5,A20,D4006381333931,".
            CommandBody = string.Format("S{0},I5,A{1},D{2},", scaleNumber, memoryIndex, barcode);
            // The reply carries no address, so any reply from this scale containing I5 and D0
            // completes the write.
            ResponseBody = string.Format("S{0},I5,D0,", scaleNumber);
        }
    }
}
