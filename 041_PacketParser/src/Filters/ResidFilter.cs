using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Receipts; a null member or an empty status list leaves its criterion unset.
    /// </summary>
    public class ResidFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public Guid? GroupGuid { get; set; }
        public List<int> SelectedStatus { get; set; }
        /// <summary>
        /// Live (true) or removed (false) documents; live by default.
        /// </summary>
        public bool Status { get; set; } = true;
    }
}
