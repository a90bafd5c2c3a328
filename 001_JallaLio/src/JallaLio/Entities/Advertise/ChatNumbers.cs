using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    /// <summary>
    /// A phone number gathered from an ad site's chat (Adv_ChatNumbers), with the city and
    /// category of the ad and whether it was used.
    /// </summary>
    [Table("Adv_ChatNumbers")]
    public class ChatNumbers : IChatNumber
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Number { get; set; }
        public DateTime DateM { get; set; }
        public string City { get; set; }
        public string Category { get; set; }
        public bool IsUsed { get; set; }
        [NotMapped]
        public bool Status { get; set; } = true;
    }
}
