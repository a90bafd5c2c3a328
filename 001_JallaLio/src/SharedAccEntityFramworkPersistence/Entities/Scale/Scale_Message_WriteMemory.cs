/*
 * Entity for the Scale_Message_WriteMemory table implementing IScale_Message_WriteMemory, keyed by
 * Guid and tied to a scale by ScaleGuid. Besides Code, Barcode, Name, UnitPrice and Vazni, it
 * holds TryCount, MaxTryCount and NextTry as shorts and four Parametr columns, each string limited
 * to 250 characters.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Message_WriteMemory")]
    public class Scale_Message_WriteMemory : IScale_Message_WriteMemory
    {
        [Key]
        public Guid Guid { get; set; }
        [MaxLength(250)]
        public string Code { get; set; }
        [MaxLength(250)]
        public string Barcode { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        public decimal UnitPrice { get; set; }
        public DateTime DateM { get; set; }
        public DateTime Expiredate { get; set; }
        public short ST { get; set; }
        public bool Vazni { get; set; }
        public short NextTry { get; set; }
        public Guid ScaleGuid { get; set; }
        /// <summary>
        /// TryCount and MaxTryCount are short, so each holds at most 32767.
        /// </summary>
        public short TryCount { get; set; }
        public short MaxTryCount { get; set; }
        [MaxLength(250)]
        public string Parametr1 { get; set; }
        [MaxLength(250)]
        public string Parametr2 { get; set; }
        [MaxLength(250)]
        public string Parametr3 { get; set; }
        [MaxLength(250)]
        public string Parametr4 { get; set; }
        /// <summary>
        /// MemoryNumber is int here, while Scale_Memory stores it as Int16.
        /// </summary>
        public int MemoryNumber { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Values before now minus 20 years are stored as that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
