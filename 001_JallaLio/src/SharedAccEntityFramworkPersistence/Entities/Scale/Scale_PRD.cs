/*
 * Entity for the Scale_PRD table implementing IScale_PRD, keyed by Guid. It repeats the memory
 * fields of Scale_Memory (MemoryNumber, MemoryName, MemoryPrice, Vazni, TotalQT, TotalPrice,
 * ProductGuid) without a ScaleGuid or Date column.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_PRD")]
    public class Scale_PRD : IScale_PRD
    {
        [Key]
        public Guid Guid { get; set; }
        public Int16 MemoryNumber { get; set; }
        [MaxLength(250)]
        public string MemoryName { get; set; }
        public decimal MemoryPrice { get; set; }
        public Boolean Vazni { get; set; }
        public decimal TotalQT { get; set; }
        public decimal TotalPrice { get; set; }
        public Guid ProductGuid { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Clamps dates before now minus 20 years up to that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
