/*
 * Supplies the bracketed placeholder tokens that CheckItem.MessageCalced looks for in a template.
 * Each property rebuilds its token through Text.FixString and Trim on every read. That way it
 * matches a template that was also passed through Text.FixString.
 */
using System;

namespace PacketParser.Payamak.Setting
{
    public class CheckM
    {
        public static string FullName
        {
            get
            {
                return Text.FixString("[نام طرف حساب]").Trim();
            }
        }
        public static string CheckNO
        {
            get
            {
                return Text.FixString("[شماره چک]").Trim();
            }
        }
        public static string CheckDate
        {
            get
            {
                return Text.FixString("[تاریخ چک]").Trim();
            }
        }
        public static string CheckPrice
        {
            get
            {
                return Text.FixString("[مبلغ چک]").Trim();
            }
        }
    }
}
