using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// An entry of a menu, pointing at an item of the kind given by Type, in the order given by Ordinal.
    /// </summary>
    public class WebMenuItem : Serializable<WebMenuItem>, IMenuItem
    {
        public EnMenuItemType Type { get; set; }
        public Guid TypeGuid { get; set; }
        public int Ordinal { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
    }
}
