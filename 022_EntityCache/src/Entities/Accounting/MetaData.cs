/*
 * Stores one text Value under a Key for an entity and has no primary key. Rows are told apart by
 * EntityGuid, EntityType and Key together. Value stays a string whatever DataType holds.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class MetaData : IMetaData
    {
        /// <summary>
        /// Both attributes build a unique index over the same three columns in this order.
        /// Inserting a second row with an equal EntityGuid, EntityType and Key fails.
        /// </summary>
        [Indexed("pk", 1, Unique = true), Unique(Name = "pk1", Order = 1, Unique = true)]
        public Guid EntityGuid { get; set; }

        [Indexed("pk", 2, Unique = true), Unique(Name = "pk1", Order = 2, Unique = true)]
        public EntityPart EntityType { get; set; }

        [Indexed("pk", 3, Unique = true), Unique(Name = "pk1", Order = 3, Unique = true)]
        public string Key { get; set; }
        public string Value { get; set; }
        public EnDataType DataType { get; set; }
    }
}
