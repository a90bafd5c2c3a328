/*
 * Entity for the Scale_ScaleWeight table implementing IScale_ScaleWeight, keyed by Guid and tied
 * to a scale by ScaleGuid. UnitPrice, Weight and Totalprice are each stored twice, as a decimal
 * and as a text column of up to 250 characters. Nothing here keeps the two forms in step.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_ScaleWeight")]
    public class Scale_ScaleWeight : IScale_ScaleWeight
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public DateTime Date { get; set; }
        public decimal UnitPrice { get; set; }
        [MaxLength(250)]
        public string UnitPriceText { get; set; }
        public decimal Weight { get; set; }
        [MaxLength(250)]
        public string WeightText { get; set; }
        public decimal Totalprice { get; set; }
        [MaxLength(250)]
        public string TotalPriceText { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Dates before now minus 20 years are raised to that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
