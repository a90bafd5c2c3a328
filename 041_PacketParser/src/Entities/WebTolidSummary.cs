using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// The header of a production summary of a cashier at a date.
    /// </summary>
    public class WebTolidSummary : Serializable<WebTolidSummary>, ITolidSummary
    {
        public int Id2 { get; set; }
        public string Description { get; set; }
        public Guid CashierGuid { get; set; }
        public DateTime DateM { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
