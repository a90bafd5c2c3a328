using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One detail account (HGuid) in a named list of detail accounts.
    /// </summary>
    public class WebTafsilSelectedDetList : Serializable<WebTafsilSelectedDetList>
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid HGuid { get; set; }
        public short HType { get; set; }
        public Guid MasterGuid { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; } = true;
    }
}
