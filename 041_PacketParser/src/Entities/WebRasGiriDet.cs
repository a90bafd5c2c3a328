using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One amount with its date in a due-date averaging (ras giri).
    /// </summary>
    public class WebRasGiriDet : Serializable<WebRasGiriDet>, IRasGiriDet
    {
        public decimal Price { get; set; }
        public decimal Enheraf { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
