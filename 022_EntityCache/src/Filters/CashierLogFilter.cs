/*
 * Criteria holder in which every property is nullable except Description, which starts as an empty
 * string rather than null.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Filters
{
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
