/*
 * Holds static placeholder tokens for a cheque message template. Each getter passes a bracketed
 * Persian label through Text.FixString and trims it, again on every read.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace PayamakDAL.Hesabdari
{
    public class CheckSH
    {
        public static string FullName { get => Text.FixString("[نام گیرنده]").Trim(); }
        public static string CheckNO { get => Text.FixString("[شماره چک]").Trim(); }
        public static string CheckDate { get => Text.FixString("[تاریخ چک]").Trim(); }
        public static string CheckPrice { get => Text.FixString("[مبلغ چک]").Trim(); }
        public static string BankName { get => Text.FixString("[نام بانک]").Trim(); }
    }
}
