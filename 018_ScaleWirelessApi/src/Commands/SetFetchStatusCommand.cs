/*
 * Sets the status of one receipt on a scale with I204, putting the receipt index in A and the
 * status text in D, with a 1000 ms timeout.
 */
using Serilog;
using PacketParser;
using PacketParser.Scale;
using System;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands
{
    public class SetFetchStatusCommand : ScaleCommand
    {
        /// <summary>
        /// Receipt addresses run from 0 to 2047 inclusive.
        /// </summary>
        public const int MaximumAddress = 2047;
        public const int MinimumAddress = 0;

        public SetFetchStatusCommand(int scaleNumber, uint receiptIndex, string status, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
            : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            // An index of 2048 or higher throws before any body is built.
            if (receiptIndex < MinimumAddress || receiptIndex > MaximumAddress)
            {
                throw new ArgumentException(string.Format("Receipt address must be between {0} and {1}", MinimumAddress, MaximumAddress));
            }

            // Status is inserted as given after D; scale 4, receipt 10 and status "1" give
            // "S4,I204,A10,D1,".
            CommandBody = string.Format("S{0},I204,A{1},D{2},", scaleNumber, receiptIndex, status);
            // The reply pattern stops after the address and ignores the data that follows.
            ResponseBody = string.Format("S{0},I204,A{1}", scaleNumber, receiptIndex);
        }
    }
}
