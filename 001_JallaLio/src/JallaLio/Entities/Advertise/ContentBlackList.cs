/*
 * Maps the Adv_ContentBlackList table: each row holds a Words text, keyed by a Guid and stamped
 * with Modified.
 */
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
    /// Words an ad text must not hold (Adv_ContentBlackList).
    /// </summary>
    [Table("Adv_ContentBlackList")]
    public class ContentBlackList : IContentBlackList
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Words { get; set; }
        /// <summary>
        /// Status has no column, and every new instance starts as true.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; } = true;
    }
}
