/*
 * Entity for the Scale_Message_ReadSale table implementing IScale_Message_ReadSale, keyed by Guid.
 * It carries ScaleGuid and MemoryGuid plus Count, DateM and a short Priority, with no string
 * columns and so no length limits.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Message_ReadSale")]
    public class Scale_Message_ReadSale : IScale_Message_ReadSale
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public Guid MemoryGuid { get; set; }
        public int Count { get; set; }
        public DateTime DateM { get; set; }
        public short Priority { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Dates older than 20 years before now are raised to that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
