using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Sums of the general (kol) accounts with codes CodeFrom..CodeTo between two dates; a null date leaves that end open.
    /// </summary>
    public class SumKolFilter
    {
        public int CodeFrom { get; set; }
        public int CodeTo { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }
}
