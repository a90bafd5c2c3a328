/*
 * Defines eight placeholder tokens as static properties, each computed on every read as
 * Text.FixString of a bracketed literal, then trimmed. Trim strips only outer whitespace, so the
 * brackets stay part of each token. A template must therefore include the brackets for a match.
 */
using System;
using System.Dynamic;

namespace PacketParser.Payamak.Setting
{
    public class SellManage
    {
        public static string DateNow
        {
            get
            {
                return Text.FixString("[تاریخ روز]").Trim();
            }
        }
        public static string TimeNow
        {
            get
            {
                return Text.FixString("[زمان ارسال]").Trim();
            }
        }
        public static string SumSell
        {
            get
            {
                return Text.FixString("[جمع فروش]").Trim();
            }
        }
        public static string SumDiscount
        {
            get
            {
                return Text.FixString("[جمع تخفیفات]").Trim();
            }
        }
        public static string SumNaghdi
        {
            get
            {
                return Text.FixString("[جمع دریافتی نقدی]").Trim();
            }
        }
        public static string SumBank
        {
            get
            {
                return Text.FixString("[جمع دریافتی بانک]").Trim();
            }
        }
        public static string ContCheck
        {
            get
            {
                return Text.FixString("[تعداد چک های دریافتی]").Trim();
            }
        }
        public static string SumCheck
        {
            get
            {
                return Text.FixString("[جمع چک های دریافتی]").Trim();
            }
        }
    }

}
