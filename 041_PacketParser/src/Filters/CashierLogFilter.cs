using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Cashier log rows; a null or empty member leaves its criterion unset.
    /// </summary>
    public class CashierLogFilter
    {
        public Guid? SanadGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public Document? SanadType { get; set; }
        public string Description { get; set; } = "";
    }
}
