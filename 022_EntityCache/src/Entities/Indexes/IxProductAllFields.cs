/*
 * Pairs an int WordId with an EntityGuid; the unique composite index "pk" lets each pair appear
 * only once.
 */
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Indexes
{
    public class IxProductAllFields : IIndexEntity
    {
        [Indexed(Name = "pk", Order = 1, Unique = true)]
        public int WordId { get; set; }

        [Indexed(Name = "pk", Order = 2, Unique = true)]
        public Guid EntityGuid { get; set; }
    }
}
