using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Tax-office send log of invoices; a null or empty member leaves its criterion unset.
    /// </summary>
    public class TaxOrderLogFilter
    {
        public Guid? OrderGuid { get; set; }
        public string TaxOrderId { get; set; }
        public string TaxRefrencedNumber { get; set; }
    }
}
