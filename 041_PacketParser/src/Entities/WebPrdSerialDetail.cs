using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One use of a product serial in a document line, in or out.
    /// </summary>
    public class WebPrdSerialDetail : Serializable<WebPrdSerialDetail>, IPrdSerialDetail
    {
        public Guid DetailGuid { get; set; }
        public Document AsType { get; set; }
        public bool IsVorod { get; set; }
        public short Ordinal { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
    }
}
