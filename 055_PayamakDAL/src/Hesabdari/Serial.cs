/*
 * Holds static placeholder tokens for a serial or warranty message, each a fixed and trimmed
 * bracketed label.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace PayamakDAL.Hesabdari
{
    public class Serial
    {
        /// <summary>
        /// This token's label differs from GhestM.Pardazande, even though the property name is the
        /// same.
        /// </summary>
        public static string Pardazande { get => Text.FixString("[طرف حساب]").Trim(); }
        public static string GNCode { get => Text.FixString("[کد گارانتی]").Trim(); }
        public static string GNDate { get => Text.FixString("[تاریخ اتمام گارانتی]").Trim(); }
        public static string SerialNumber { get => Text.FixString("[سریال]").Trim(); }
    }
}
