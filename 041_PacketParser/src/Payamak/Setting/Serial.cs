/*
 * Provides four placeholder tokens, each produced on demand by Text.FixString and Trim of a
 * bracketed literal. GNCode and SerialNumber use the same literals as Sell.Garanti and
 * Sell.Serial.
 */
using System;

namespace PacketParser.Payamak.Setting
{
    public class Serial
    {
        public static string Pardazande
        {
            get
            {
                return Text.FixString("[طرف حساب]").Trim();
            }
        }
        public static string GNCode
        {
            get
            {
                return Text.FixString("[کد گارانتی]").Trim();
            }
        }
        public static string GNDate
        {
            get
            {
                return Text.FixString("[تاریخ اتمام گارانتی]").Trim();
            }
        }
        public static string SerialNumber
        {
            get
            {
                return Text.FixString("[سریال]").Trim();
            }
        }
    }
}
