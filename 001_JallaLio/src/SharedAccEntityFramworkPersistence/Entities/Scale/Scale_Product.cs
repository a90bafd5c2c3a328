/*
 * Entity for the Scale_Product table implementing IScale_Product, keyed by Guid. GroupGuid and
 * VahedGuid are plain Guid columns with no navigation properties or foreign-key attributes here.
 * Name, Code and Barcode are limited to 250 characters.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Product")]
    public class Scale_Product : IScale_Product
    {
        [Key]
        public Guid Guid { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        [MaxLength(250)]
        public string Code { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid VahedGuid { get; set; }
        public Boolean IsWeight { get; set; }
        public decimal Price { get; set; }
        [MaxLength(250)]
        public string Barcode { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Dates before now minus 20 years become that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
        public string Description { get; set; }
    }
}
