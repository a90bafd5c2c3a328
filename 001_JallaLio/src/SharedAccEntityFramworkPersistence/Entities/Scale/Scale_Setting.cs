/*
 * Maps one name-value setting of a user for the scale, keyed by its own Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    /// <summary>
    /// One named scale setting (Name, Val) of a user (UserGuid).
    /// </summary>
    [Table("Scale_Setting")]
    public class Scale_Setting : IScale_Setting
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Name is capped at 250 characters, while Val has no limit.
        /// </summary>
        [MaxLength(250)]
        public string Name { get; set; }
        public string Val { get; set; }
        public Guid UserGuid { get; set; }
    }
}
