/*
 * Entity for the Scale_MemoryHistory table implementing IScale_MemoryHistory, keyed by Guid.
 * ScaleName, ProductCode, BarCode and ProductName are each limited to 250 characters, and
 * MemoryNumber is an Int32 here.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_MemoryHistory")]
    public class Scale_MemoryHistory : IScale_MemoryHistory
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        [MaxLength(250)]
        public string ScaleName { get; set; }
        [MaxLength(250)]
        public string ProductCode { get; set; }
        [MaxLength(250)]
        public string BarCode { get; set; }
        [MaxLength(250)]
        public string ProductName { get; set; }
        public Int32 MemoryNumber { get; set; }
        public DateTime Date { get; set; }
        public Boolean Vazni { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Backing field for Modified; it holds default(DateTime) until the setter first runs.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Clamps to now minus 20 years: for example, a year-0001 value becomes that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
