/*
 * Lists nine placeholder tokens as static properties, each built on every access by passing a
 * bracketed literal through Text.FixString and Trim. FullName, Date and Account share their
 * literals with Reception. Serial and Garanti share theirs with Serial.SerialNumber and
 * Serial.GNCode, so a template written for one set matches the same text in the other. Nothing is
 * cached, so each read repeats the normalisation.
 */
using System;
using System.Dynamic;

namespace PacketParser.Payamak.Setting
{
    public class Sell
    {
        public static string FullName
        {
            get
            {
                return Text.FixString("[نام مشتری]").Trim();
            }
        }
        public static string Number
        {
            get
            {
                return Text.FixString("[شماره]").Trim();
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
        public static string AghlamSum
        {
            get
            {
                return Text.FixString("[جمع اقلام]").Trim();
            }
        }
        public static string Discount
        {
            get
            {
                return Text.FixString("[تخفیف]").Trim();
            }
        }
        public static string Pardakht
        {
            get
            {
                return Text.FixString("[قابل پرداخت]").Trim();
            }
        }
        public static string Serial
        {
            get
            {
                return Text.FixString("[سریال]").Trim();
            }
        }
        public static string Garanti
        {
            get
            {
                return Text.FixString("[کد گارانتی]").Trim();
            }
        }
    }
}
