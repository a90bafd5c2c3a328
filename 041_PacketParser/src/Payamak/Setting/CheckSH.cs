/*
 * Holds the placeholder tokens used by CheckItemSh.MessageCalced. Each is normalised with
 * Text.FixString and trimmed on every read. The serial, date and price tokens are the same
 * literals as in CheckM; the name token differs, and a bank-name token is added.
 */
using System;

namespace PacketParser.Payamak.Setting
{
    public class CheckSH
    {
        public static string FullName
        {
            get
            {
                return Text.FixString("[نام گیرنده]").Trim();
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
        public static string BankName
        {
            get
            {
                return Text.FixString("[نام بانک]").Trim();
            }
        }
    }
}
