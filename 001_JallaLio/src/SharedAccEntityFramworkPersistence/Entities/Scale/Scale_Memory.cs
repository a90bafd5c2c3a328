/*
 * Entity for the Scale_Memory table that implements IScale_Memory. Guid is the primary key, each
 * other public property maps to a column by name, and MemoryName is capped at 250 characters.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Memory")]
    public class Scale_Memory : IScale_Memory
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public int MyProperty { get; set; }
        public Guid ProductGuid { get; set; }
        public Int16 MemoryNumber { get; set; }
        [MaxLength(250)]
        public string MemoryName { get; set; }
        public decimal MemoryPrice { get; set; }
        public DateTime Date { get; set; }
        public bool Taeed { get; set; }
        public Boolean Vazni { get; set; }
        public decimal TotalQT { get; set; }
        public decimal TotalPrice { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Any value earlier than the current local time minus 20 years, such as an unset
            // DateTime.MinValue, is replaced by that bound. Later values are stored unchanged.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
        public string Description { get; set; }
    }
}
