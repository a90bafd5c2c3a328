/*
 * Entity for the Scale_PrdGroup table implementing IScale_PrdGroup, keyed by Guid. It has a Name
 * limited to 250 characters and a Description with no MaxLength.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_PrdGroup")]
    public class Scale_PrdGroup : IScale_PrdGroup
    {
        [Key]
        public Guid Guid { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Any value earlier than now minus 20 years is stored as that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
        public string Description { get; set; }
    }
}
