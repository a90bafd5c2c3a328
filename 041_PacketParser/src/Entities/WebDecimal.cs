using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A currency or precious metal (decimal unit) with its last price, as it travels between client and server.
    /// </summary>
    public class WebDecimal : Serializable<WebDecimal>, IDecimal
    {
        public string Name { get; set; }
        public string Country { get; set; }
        public string Description { get; set; }
        public string Abstract { get; set; }
        public DateTime LastUpdate { get; set; }
        public decimal LastPrice { get; set; }
        public short IconIndex { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public string Symbol { get; set; }
    }
}
