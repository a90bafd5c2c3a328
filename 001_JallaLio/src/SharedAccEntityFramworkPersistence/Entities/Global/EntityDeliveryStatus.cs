using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Global
{
    /// <summary>
    /// Marks an entity (EntityGuid of the part EntityPart, in the temp set or not) for delivery;
    /// the key is (EntityPart, IsTemp, EntityGuid) (Global_ModelContext).
    /// </summary>
    [Table("Global_EntityDeliveryStatus")]
    public class EntityDeliveryStatus
    {
        public EntityPart EntityPart { get; set; }
        public bool IsTemp { get; set; }
        public Guid EntityGuid { get; set; }
    }
}
