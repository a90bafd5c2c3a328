/*
 * Maps an Adv_VisitorAdv row that links a visitor Guid to an advertisement Guid. No navigation
 * properties are declared, so only the raw keys connect it. Modified starts at creation time, and
 * Status is not stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_VisitorAdv")]
    public class VisitorAdv : IVisitorAdv
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        [NotMapped]
        public bool Status { get; set; }
        [Required]
        public Guid VisitorGuid { get; set; }
        [Required]
        public Guid AdvGuid { get; set; }
        [Required]
        public DateTime Modified { get; set; } = DateTime.Now;
    }
}
