/*
 * Pairs a WordId with an EntityGuid. The unique pk index over WordId, then EntityGuid, stores each
 * pair once and stands in place of a primary key.
 */
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Indexes
{
    public class IxCustomerAllFields: IIndexEntity
    {
        [Indexed("pk", 1, Unique = true)]
        public int WordId { set; get; }

        [Indexed("pk", 2, Unique = true)]
        public Guid EntityGuid { set; get; }
    }
}
