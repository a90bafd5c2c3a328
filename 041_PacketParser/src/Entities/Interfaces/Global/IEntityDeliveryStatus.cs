using System;

namespace PacketParser.Entities.Interfaces.Global 
{
    /// <summary>
    /// Delivery state of one entity: which part it is, its Guid, and an IsTemp flag.
    /// </summary>
    public interface IEntityDeliveryStatus
    {
        EntityPart EntityPart { get; set; }
        bool IsTemp { get; set; }
        Guid EntityGuid { get; set; }
    }
}
