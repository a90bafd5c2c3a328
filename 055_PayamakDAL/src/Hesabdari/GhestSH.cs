/*
 * Holds instalment placeholder tokens as fixed, trimmed bracketed labels. Unlike GhestM, it has a
 * recipient token and no count or processor token.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace PayamakDAL.Hesabdari
{
    public class GhestSH
    {
        public static string Girande { get => Text.FixString("[گیرنده]").Trim(); }
        public static string GhestNO { get => Text.FixString("[شماره قسط]").Trim(); }
        public static string GhestDate { get => Text.FixString("[تاریخ قسط]").Trim(); }
        public static string GhestPrice { get => Text.FixString("[مبلغ قسط]").Trim(); }
    }
}
