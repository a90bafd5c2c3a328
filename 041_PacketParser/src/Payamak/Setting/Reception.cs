/*
 * Exposes four bracketed placeholder tokens as static properties, each normalised through
 * Text.FixString and trimmed on every read. The name, date and account tokens use the same
 * literals as the matching Sell properties.
 */
using System;
using System.Dynamic;

namespace PacketParser.Payamak.Setting
{
    public class Reception
    {
        public static string FullName
        {
            get
            {
                return Text.FixString("[نام مشتری]").Trim();
            }
        }
        public static string Date
        {
            get
            {
                return Text.FixString("[تاریخ]").Trim();
            }
        }
        public static string Account
        {
            get
            {
                return Text.FixString("[حساب فعلی]").Trim();
            }
        }
        public static string Price
        {
            get
            {
                return Text.FixString("[مبلغ]").Trim();
            }
        }
    }

}
