using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// Joins an entity of the accounting program (its Guid) to its id in the web shop, with the CRC of the
    /// fields last sent, so an unchanged entity is not sent again.
    /// </summary>
    public class WebWooMapping : IWooMapping
    {
        public int DepId { get; set; }
        public WooEntityType WooEntityType { get; set; }
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public long Crc { get; set; }
        public long CrcProcessFields { get; set; }
        public string MetaData { get; set; }
    }
}
