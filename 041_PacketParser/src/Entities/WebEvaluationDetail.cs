/*
 * Holds one product row of an evaluation: product and group identity, the unit, last evaluation
 * date, last price and quantity, and the new price. Display values are computed and left out of
 * JSON.
 */
using Newtonsoft.Json;
using System;

namespace PacketParser.Entities
{
    public class WebEvaluationDetail
    {
        public Guid ProductGuid { get; set; }
        public string ProductName { get; set; }
        public string IdProduct { get; set; }
        public Guid? ProductGroupGuid { get; set; }
        public string ProductGroupName { get; set; }
        public string UnitName { get; set; }
        public DateTime? LastEvaluationDateM { get; set; }
        [JsonIgnore]
        public string LastEvaluationDateSh => Calendar.MiladiToCalture(LastEvaluationDateM);
        public decimal LastKardexPrice { get; set; }
        public decimal LastQuantity { get; set; }
        /// <summary>
        /// Math.Round defaults to rounding halves to even, so 12.3456 × 2 = 24.6912 gives 24.691,
        /// and 1.2345 × 1 gives 1.234.
        /// </summary>
        [JsonIgnore]
        public decimal LastTotalPrice => Math.Round(LastKardexPrice * LastQuantity, 3);
        public decimal NewPrice { get; set; }
    }
}
