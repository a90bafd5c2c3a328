/*
 * Holds static placeholder tokens for a receipt message: customer name, date, current account and
 * amount. Each is a bracketed label that is fixed and trimmed on every read.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace PayamakDAL.Hesabdari
{
    public class Reception
    {
        public static string FullName { get => Text.FixString("[نام مشتری]").Trim(); }
        public static string Date { get => Text.FixString("[تاریخ]").Trim(); }
        public static string Account { get => Text.FixString("[حساب فعلی]").Trim(); }
        public static string Price { get => Text.FixString("[مبلغ]").Trim(); }
    }
}
