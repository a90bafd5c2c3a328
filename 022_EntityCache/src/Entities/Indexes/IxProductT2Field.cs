/*
 * Same WordId/EntityGuid shape as the other index tables. The unique pk index keeps each pair
 * once, WordId first.
 */
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Indexes
{
    public class IxProductT2Field : IIndexEntity
    {
        [Indexed("pk", 1, Unique = true)]
        public int WordId { set; get; }

        [Indexed("pk", 2, Unique = true)]
        public Guid EntityGuid { set; get; }
    }
}
