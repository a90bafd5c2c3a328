using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Depot receipts and remittances of one kind.
    /// </summary>
    public class DepotReceiptFilter
    {
        public EnDepotReceiptType Type { get; set; }
        // What the depot receipt filter window narrows the list by (null: no narrowing).
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        /// <summary>true: only temporary (unconfirmed) ones; false: only confirmed ones.</summary>
        public bool? IsTemp { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
    }
}
