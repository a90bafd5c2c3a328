/*
 * Maps an Adv_VisitorCity row linking a Visitor to a City, carrying both the Guid keys and the
 * matching navigations. Modified starts at the local creation time. Status is not stored, so its
 * value is lost after a save and reload.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_VisitorCity")]
    public class VisitorCity : IVisitorCity
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        [NotMapped]
        public bool Status { get; set; }
        [Required]
        public Guid VisitorGuid { get; set; }
        [Required]
        public Guid CityGuid { get; set; }
        public City City { get; set; }
        public Visitor Visitor { get; set; }
        [Required]
        public DateTime Modified { get; set; } = DateTime.Now;
    }
}
