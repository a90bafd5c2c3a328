/*
 * Defines the placeholder tokens that GhestMItem.MessageCalced replaces. The Pardazande token
 * becomes the item's FullName, Count becomes its Count, and the others become its number, date and
 * price. Every property recomputes Text.FixString(...).Trim() on each access instead of caching.
 */
using System;

namespace PacketParser.Payamak.Setting
{
    public class GhestM
    {
        public static string Pardazande
        {
            get
            {
                return Text.FixString("[پردازنده]").Trim();
            }
        }
        public static string Count
        {
            get
            {
                return Text.FixString("[تعداد]").Trim();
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
