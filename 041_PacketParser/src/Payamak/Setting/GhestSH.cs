/*
 * Provides the four placeholder tokens read by GhestShItem.MessageCalced; the recipient token
 * Girande takes the item's FullName. The number, date and price tokens are the same literals as in
 * GhestM.
 */
using System;

namespace PacketParser.Payamak.Setting
{
    public class GhestSH
    {
        public static string Girande
        {
            get
            {
                return Text.FixString("[گیرنده]").Trim();
            }
        }
        public static string GhestNO
        {
            get
            {
                return Text.FixString("[شماره قسط]").Trim();
            }
        }
        public static string GhestDate
        {
            get
            {
                return Text.FixString("[تاریخ قسط]").Trim();
            }
        }
        public static string GhestPrice
        {
            get
            {
                return Text.FixString("[مبلغ قسط]").Trim();
            }
        }
    }
}
