using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A group of accounts of one account type, with its code, count and sum.
    /// </summary>
    public class WebHesabGroup : Serializable<WebHesabGroup>, IHesabGroup
    {
        public string Name { get; set; }
        public int Code { get; set; }
        public Guid TypeGuid { get; set; }
        public int Count { get; set; }
        public decimal Sum { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
