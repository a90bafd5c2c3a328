using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A named account type with its code.
    /// </summary>
    public class WebHesabType : Serializable<WebHesabType>, IHesabType
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;
        public int Code { get; set; }
    }
}
