/*
 * Entity for the Scale_PrdVahed table implementing IScale_PrdVahed. It has the same shape as
 * Scale_PrdGroup: a Guid key, a 250-character Name, Status, Modified and an unbounded Description.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_PrdVahed")]
    public class Scale_PrdVahed : IScale_PrdVahed
    {
        [Key]
        public Guid Guid { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        public Boolean Status { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Raises dates older than 20 years before now to that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public string Description { get; set; }
    }
}
