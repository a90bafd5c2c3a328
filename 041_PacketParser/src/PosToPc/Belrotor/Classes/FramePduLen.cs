/*
 * Byte widths of the outer frame's parts; TransactionMessage.Build adds them up to size the length
 * field and the LRC range.
 */
using System;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    class FramePduLen
    {

        public static int Footer = 1;
        public static int Header = 1;
        public static int Length = 3;
        public static int Version = 3;
        public static int Sync = 1;
        public static int Lrc = 1;
        public static int PacketType = 1;

    }
}
