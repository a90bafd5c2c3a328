/*
 * Holds taraz-hesab report criteria as pairs of bounds for dates and for kol, moein and tafsil
 * codes, plus referenced ids and a column count.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class TarazHesabFilter
    {
        public TarazType Type { get; set; }

        /// <summary>
        /// Date1 and Date2 are non-nullable, so an unset bound reads DateTime.MinValue.
        /// </summary>
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }

        public int KolCode1 { get; set; }
        public int KolCode2 { get; set; }

        public long MoeinCode1 { get; set; }
        public long MoeinCode2 { get; set; }

        public long TafsilCode1 { get; set; }
        public long TafsilCode2 { get; set; }

        public int SanadNumberRefrencedId { get; set; }
        public int SanadTypesRefrencedId { get; set; }

        // The report's columns (2, 4, 6 or 8) as the trial-balance filter's column box gives them; 0: not chosen.
        public short ColumnCount { get; set; }
    }
}
