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
    }
}
