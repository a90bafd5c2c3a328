/*
 * Holds WordId–EntityGuid pairs under a unique index "pk" built on WordId first and EntityGuid
 * second.
 */
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Indexes
{
    public class IxProductT5Field : IIndexEntity
    {
        [Indexed(Name = "pk", Order = 1, Unique = true)]
        public int WordId { get; set; }

        [Indexed(Name = "pk", Order = 2, Unique = true)]
        public Guid EntityGuid { get; set; }
    }
}
