using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// An account (moein/tafsil) offered for paying the fare of an order, with its display order.
    /// </summary>
    public class WebFareOrderCredit : Serializable<WebFareOrderCredit>, IFareOrderCredit
    {
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public bool Status { get; set; } = true;
        public int ViewOrder { get; set; }
        public string TafsilName { get; set; }
        public long TafsilCode { get; set; }
        public string MoeinName { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
    }
}
