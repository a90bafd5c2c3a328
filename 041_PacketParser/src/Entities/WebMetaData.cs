using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A key and value attached to one record (EntityGuid) of a given kind (EntityType).
    /// </summary>
    public class WebMetaData : WebMetaData_Base, IMetaData
    {
        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
    }
}
