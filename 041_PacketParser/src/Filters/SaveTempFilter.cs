using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Saved drafts; a null member or a number of 0 leaves its criterion unset.
    /// </summary>
    public class SaveTempFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int Id2From { get; set; }
        public int Id2To { get; set; }
        public bool? Status { get; set; }
    }
}
