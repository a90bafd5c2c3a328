/*
 * Mutable record describing an Aghsat group: a tafsil account and HesabType, price, count, profit
 * percent, first date and RasGiriType, with optional group and debit moein references.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Records.Aghsat
{
    public record AghsatMGroupRecord
    {
        public Guid TafsilGuid { get; set; }
        public HesabType HesabType { get; set; }
        public decimal Price { get; set; }
        public int Count { get; set; }
        public string Description { get; set; }
        public DateTime FirstDate { get; set; }
        public EnRasGiriType RasGiriType { get; set; }
        public Guid? GroupGuid { get; set; }
        public decimal ProfitPercent { get; set; }
        public Guid? DebitMoeinGuid { get; set; }

        /// <summary>
        /// Count starts at 1 and FirstDate at the local clock time of construction, so an object
        /// initializer setting neither keeps these values.
        /// </summary>
        public AghsatMGroupRecord()
        {
            Count = 1;
            FirstDate = DateTime.Now;
        }
    }
}
