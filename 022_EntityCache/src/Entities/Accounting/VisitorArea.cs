/*
 * Internal class for one node of a leveled area tree: Level, an optional ParentGuid, and Code with
 * FullCode as longs. Status always returns false and has no setter.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Entities.Accounting
{
    class VisitorArea : IVisitorArea
    {
        public short Level { get; set; }
        public string Name { get; set; }
        public Guid? ParentGuid { get; set; }
        public string Description { get; set; }
        public long Code { get; set; }
        public long FullCode { get; set; }
        public DateTime Modified { get; set; }

        public bool Status { get { return false; } }
        public Guid Guid { get; set; }
    }
}
