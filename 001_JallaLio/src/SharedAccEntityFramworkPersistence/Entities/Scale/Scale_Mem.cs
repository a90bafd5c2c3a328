/*
 * Entity Framework entity for the Scale_Mem table that ties a memory number on a scale (ScaleGuid)
 * to a product (ProductGuid). It keeps the values as held on the scale (PriceOnScale, CodeOnScale,
 * NameScale) beside the product's own Name, Price and BarCode. It also stores the ISSaved and
 * Vazni flags and a Date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Mem")]
    public class Scale_Mem : IScale_Mem
    {
        #region Parameters Table of Mem

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public int MemoryNumber { get; set; }
        public DateTime Date { get; set; }
        public bool ISSaved { get; set; }
        public decimal PriceOnScale { get; set; }
        /// <summary>
        /// The string columns CodeOnScale, NameScale, BarCode and Name are each limited to 250
        /// characters.
        /// </summary>
        [MaxLength(250)]
        public string CodeOnScale { get; set; }
        [MaxLength(250)]
        public string NameScale { get; set; }
        [MaxLength(250)]
        public string BarCode { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        public decimal Price { get; set; }
        public bool Vazni { get; set; }

        #endregion
        #region IHasModified

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // A Modified older than now minus twenty years is replaced by that bound.
                var ret = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = ret;
            }
        }

        public bool Status { get; set; }

        #endregion
    }
}
