using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A dashboard card (theme, image, colour, target), as it travels between client and server.
    /// </summary>
    public class WebCard : Serializable<WebCard>, ICard
    {
        public EnCardTheme Theme { get; set; }
        public string ToolTipMessage { get; set; }
        public byte[] Image { get; set; }
        public string BackColor { get; set; }
        public EnCardType Type { get; set; }
        public string Target { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
