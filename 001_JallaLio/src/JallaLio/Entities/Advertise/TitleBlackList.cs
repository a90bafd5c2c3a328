/*
 * Maps an Adv_TitleBlackList row holding a required Words string. A new instance starts with
 * Modified at the local creation time and Status true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_TitleBlackList")]
    public class TitleBlackList : ITitleBlackList
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        /// <summary>
        /// Kept as one string; this class does not split it into separate words.
        /// </summary>
        [Required]
        public string Words { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
    }
}
