/*
 * Product technical entry holding a code, name, short type and ProductGuid, with Status starting
 * true.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting
{
    public class PrdTechnical : IPrdTechnical
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public short TechnicalType { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
