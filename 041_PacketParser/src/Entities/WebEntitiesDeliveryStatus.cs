using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// One row of the delivery status of an entity (sp_EntitiesDeliveryStatus_Save): the entity's Guid and part in
    /// a department, and the hash of the client that sent it, so the row is not sent back to that client.
    /// </summary>
    public class WebEntitiesDeliveryStatus
    {
        public Guid Guid { get; set; }
        public short DepId { get; set; }
        public EntityPart EntityPart { get; set; }
        public long SenderHashId { get; set; }
    }
}
