using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Per-day totals of one kind of receivable or payable (Type) between two dates; a null date leaves that end open.
    /// </summary>
    public class BedehiTalabReportFilter
    {
        public EnBedehiTalabType Type { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        /// <summary>
        /// Most rows to return; zero returns all.
        /// </summary>
        public int Count { get; set; }
    }
}
