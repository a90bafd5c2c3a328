/*
 * Entity for the Scale_SellDetail table implementing IScale_SellDetail, keyed by Guid. It imports
 * only the Scale interface namespace. It records Quantity, UnitPrice and RowSum as decimals and
 * the date both as DateM and as the string DateSH_H, plus generic RInt, RText and RDbl columns.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_SellDetail")]
    public class Scale_SellDetail : IScale_SellDetail
    {
        [Key]
        public Guid Guid { get; set; }
        public int PortNumber { get; set; }
        public Guid ScaleGuid { get; set; }
        public Int32 FactorNumber { get; set; }
        public Int16 MemoryNumber { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public Boolean Type_Weight { get; set; }
        public DateTime DateM { get; set; }
        [MaxLength(250)]
        public string DateSH_H { get; set; }
        public DateTime DateUpdate { get; set; }
        [MaxLength(250)]
        public string ComputerName { get; set; }
        public Boolean IsRead { get; set; }
        public Int16 Ghorfe { get; set; }
        public decimal RowSum { get; set; }
        public int RInt1 { get; set; }
        public int RInt2 { get; set; }
        [MaxLength(250)]
        public string RText1 { get; set; }
        /// <summary>
        /// RText2 is an int column, while RText1 is a string of up to 250 characters.
        /// </summary>
        public int RText2 { get; set; }
        public decimal RDbl1 { get; set; }
        public decimal RDbl2 { get; set; }
        public string IP { get; set; }
        public Guid SC_Guid { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Same clamp as the other entities, written with parentheses: values before now minus
            // 20 years become that bound.
            set => _modified = (value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
