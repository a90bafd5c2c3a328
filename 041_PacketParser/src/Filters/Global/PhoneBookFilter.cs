using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters.Global
{
    /// <summary>
    /// Phone book entries; a null member leaves its criterion unset.
    /// </summary>
    public class PhoneBookFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool? Status { get; set; }
    }
}
