/*
 * Row for revaluing one product: the last kardex price and quantity set against a new price. Both
 * totals are rounded to DigitForRound decimals, which is fixed at construction.
 */
using PacketParser.Entities;
using Newtonsoft.Json;
using System;

namespace PacketParser.BusinessLayer.Models.Evaluation
{
    public class EvaluationDetailModel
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
        [JsonIgnore]
        public decimal LastTotalPrice => Math.Round(LastKardexPrice * LastQuantity, DigitForRound);
        public decimal NewPrice { get; set; }
        [JsonIgnore]
        public decimal NewTotalPrice => Math.Round(NewPrice * LastQuantity, DigitForRound);
        [JsonIgnore]
        public short DigitForRound { get; }

        /// <summary>
        /// DigitForRound has no setter, so the rounding precision cannot change after this.
        /// Math.Round needs it to be between 0 and 28, or it throws.
        /// </summary>
        public EvaluationDetailModel(short digitForRound)
        {
            DigitForRound = digitForRound;
        }
    }
}
