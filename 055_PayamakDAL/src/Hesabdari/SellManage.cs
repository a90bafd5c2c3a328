/*
 * Holds static placeholder tokens for a sales summary message. Each getter passes a bracketed
 * Persian label through Text.FixString and trims it on each read.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace PayamakDAL.Hesabdari
{
    public class SellManage
    {
        /// <summary>
        /// These getters return only the token text, not the current date, time or any totals. The
        /// values that replace them are supplied elsewhere.
        /// </summary>
        public static string DateNow { get => Text.FixString("[تاریخ روز]").Trim(); }
        public static string TimeNow { get => Text.FixString("[زمان ارسال]").Trim(); }
        public static string SumSell { get => Text.FixString("[جمع فروش]").Trim(); }
        public static string SumDiscount { get => Text.FixString("[جمع تخفیفات]").Trim(); }
        public static string SumNaghdi { get => Text.FixString("[جمع دریافتی نقدی]").Trim(); }
        public static string SumBank { get => Text.FixString("[جمع دریافتی بانک]").Trim(); }
        public static string ContCheck { get => Text.FixString("[تعداد چک های دریافتی]").Trim(); }
        public static string SumCheck { get => Text.FixString("[جمع چک های دریافتی]").Trim(); }
    }
}
