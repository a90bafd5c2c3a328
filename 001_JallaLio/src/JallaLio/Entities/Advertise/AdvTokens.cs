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
    /// The sign-in token of a sim card Number on one ad site (Type) (Adv_Tokens).
    /// </summary>
    [Table("Adv_Tokens")]
    public class AdvTokens : IAdvTokens
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public long Number { get; set; }
        public AdvertiseType Type { get; set; }
        public string Token { get; set; }
        [NotMapped]
        public bool Status { get; set; } = true;
    }
}
