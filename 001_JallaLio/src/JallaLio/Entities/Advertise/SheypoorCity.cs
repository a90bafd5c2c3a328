/*
 * Maps an Adv_SheypoorCities row holding only a city name of at most 200 characters. Status is not
 * stored and, with no setter or initializer, always reads false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_SheypoorCities")]
    public class SheypoorCity : ISheypoorCity
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; }
        [MaxLength(200)]
        public string CityName { get; set; }
    }
}
