/*
 * Maps one detail row of Acc_RasGiriDet under a RasGiri master.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    [Table("Acc_RasGiriDet")]
    public class RasGiriDet : IRasGiriDet
    {

        [Key]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public decimal Price { get; set; }
        public decimal Enheraf { get; set; }
        [Required]
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; }
        /// <summary>
        /// The name follows EF Core's navigation-plus-key convention for Master, making it the
        /// foreign key; being non-nullable, every row needs a master.
        /// </summary>
        public Guid MasterGuid { get; set; }
        public RasGiri Master { get; set; }
    }
}
