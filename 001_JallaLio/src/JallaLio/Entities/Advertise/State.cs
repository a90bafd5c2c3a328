/*
 * Maps an Adv_State row with a required state name and the City rows under it through Cities.
 * Modified is set to the local time when the object is created. Status is not stored and never
 * set, so it reads false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_State")]
    public class State : IState
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        [NotMapped]
        public bool Status { get; }
        [Required]
        public string StateName { get; set; }
        [Required]
        public DateTime Modified { get; set; } = DateTime.Now;
        public ICollection<City> Cities { get; set; }
    }
}
