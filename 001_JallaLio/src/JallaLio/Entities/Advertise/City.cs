/*
 * Maps the Adv_City table to an entity class: a named city linked to a State through StateGuid,
 * with a weight, one flag for each ad site, and the join rows that tie it to visitors.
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
    /// A city of a State (Adv_City), with its weight and the ad sites that know it.
    /// </summary>
    [Table("Adv_City")]
    public class City : ICity
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status has no column, and each new instance starts as true.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; } = true;
        [Required]
        public string CityName { get; set; }
        public Guid StateGuid { get; set; }
        public int Weight { get; set; }
        public bool isDivarCity { get; set; }
        public bool isSheypoorCity { get; set; }
        public bool isNiazKadeCity { get; set; }
        public bool isNiazmandyHaCity { get; set; }
        public State State { get; set; }
        public ICollection<VisitorCity> VisitorCities { get; set; }
    }
}
