/*
 * Criteria holder that pairs Key and Value strings, both starting empty, with a nullable entity
 * Guid, EntityPart and EnDataType.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Filters
{
   public  class MetaDataFilter
    {
            public string Key { get; set; } = "";
            public string Value { get; set; } = "";
            public Guid? EntityGuid { get; set; }
            public EntityPart? EntityType { get; set; }
            public EnDataType? DataType { get; set; }
    }
}
