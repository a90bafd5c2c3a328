/*
 * Maps an Adv_Owner row: a name and a family name of at most 50 characters each, tied to a Visitor
 * through VisitorGuid and the Visitor navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_Owner")]
    public class Owner : IOwner
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [MaxLength(50)]
        [Required]
        public string Name { get; set; }
        [MaxLength(50)]
        [Required]
        public string Family { get; set; }
        public Guid VisitorGuid { get; set; }
        /// <summary>
        /// A bool always holds true or false, so [Required] here never rejects a value.
        /// </summary>
        [Required]
        public bool Status { get; set; }
        public Visitor Visitor { get; set; }
    }
}
