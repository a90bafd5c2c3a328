/*
 * Holds static placeholder tokens for an instalment message template. Each getter fixes and trims
 * its bracketed label on every read.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace PayamakDAL.Hesabdari
{
    public class GhestM
    {
        public static string Pardazande { get => Text.FixString("[پردازنده]").Trim(); }
        public static string Count { get => Text.FixString("[تعداد]").Trim(); }
        public static string GhestNO { get => Text.FixString("[شماره قسط]").Trim(); }
        /// <summary>
        /// GhestSH uses the same bracketed labels for instalment number, date and price.
        /// </summary>
        public static string GhestDate { get => Text.FixString("[تاریخ قسط]").Trim(); }
        public static string GhestPrice { get => Text.FixString("[مبلغ قسط]").Trim(); }
    }
}
