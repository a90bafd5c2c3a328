using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A wage (fee) rule of a cash desk: fixed price or percent between a minimum and a maximum.
    /// </summary>
    public class WebWage : Serializable<WebWage>, IWage
    {
        public string Name { get; set; }
        public EnWageType Type { get; set; }
        public EnWageCalculationMethod CalculationMethod { get; set; }
        public decimal PriceOrPercent { get; set; }
        public decimal MinTransaction { get; set; }
        public decimal MaxTransaction { get; set; }
        public EnKhazaneMaster MasterType { get; set; }
        public Guid? ServerGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
