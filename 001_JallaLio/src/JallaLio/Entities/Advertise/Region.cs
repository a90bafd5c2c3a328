/*
 * Maps an Adv_Region row: a named region under a city (CityGuid) and tagged with an AdvertiseType.
 * Status starts as true on new instances.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_Region")]
    public class Region : IRegion
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid CityGuid { get; set; }
        /// <summary>
        /// Has no length cap or [Required], so the attributes allow null.
        /// </summary>
        public string Name { get; set; }
        public PacketParser.Entities.AdvertiseType Type { get; set; }
        public bool Status { get; set; } = true;
    }
}
