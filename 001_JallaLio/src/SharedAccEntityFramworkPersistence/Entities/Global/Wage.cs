using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global
{
    /// <summary>
    /// A fee: PriceOrPercent reads as an amount or a percent by CalculationMethod and applies to
    /// transactions between MinTransaction and MaxTransaction. ServerGuid is unique (see Global_ModelContext).
    /// </summary>
    [Table("Global_Wage")]
    public class Wage : IWage
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        [MaxLength(200)]
        public string Name { get; set; }
        public EnWageType Type { get; set; }
        public EnWageCalculationMethod CalculationMethod { get; set; }
        public decimal PriceOrPercent { get; set; }
        public decimal MinTransaction { get; set; }
        public decimal MaxTransaction { get; set; }
        public EnKhazaneMaster MasterType { get; set; }
        public Guid? ServerGuid { get; set; }
    }
}
