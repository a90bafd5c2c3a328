/*
 * Holds one customer row of a kardex report: the Tafsil identity and group, then four groups of
 * figures named Pre, Between, After and Total. Each group carries Debit, Credit and Sood amounts,
 * Vorod and Khoroj quantities, and buy, sell, BackBuy and BackSell quantities with their sums. The
 * class has only auto-properties with no logic, so every figure is exactly what the code that
 * fills it assigns. Quantities are double and money amounts are decimal, so any code combining the
 * two needs an explicit cast.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class KardexCustomerModel
    {
        //----- pre ------
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// TafsilCode is a long numeric code kept next to the Guid key; nothing here ties the two
        /// together.
        /// </summary>
        public long TafsilCode { get; set; }
        public string TafsilName { get; set; }
        public Guid GroupGuid { get; set; }
        /// <summary>
        /// Pre fields start at zero on a new instance, so a group the producer never sets reads as
        /// zeros rather than as missing.
        /// </summary>
        public decimal PreDebit { get; set; }
        public decimal PreCredit { get; set; }
        public decimal PreSood { get; set; }
        public double PreVorodQt { get; set; }
        public double PreKhorojQt { get; set; }
        public double PreBuyQt { get; set; }
        public decimal PreBuySum { get; set; }
        public double PreSellQt { get; set; }
        public decimal PreSellSum { get; set; }
        public double PreBackBuyQt { get; set; }
        public decimal PreBackBuySum { get; set; }
        public double PreBackSellQt { get; set; }
        public decimal PreBackSellSum { get; set; }
        //----- between ------
        public decimal BetweenDebit { get; set; }
        /// <summary>
        /// The Between group mirrors the Pre group field for field, with the same type for each
        /// field.
        /// </summary>
        public decimal BetweenCredit { get; set; }
        public decimal BetweenSood { get; set; }
        public double BetweenVorodQt { get; set; }
        public double BetweenKhorojQt { get; set; }
        public double BetweenBuyQt { get; set; }
        public decimal BetweenBuySum { get; set; }
        public double BetweenSellQt { get; set; }
        public decimal BetweenSellSum { get; set; }
        public double BetweenBackBuyQt { get; set; }
        public decimal BetweenBackBuySum { get; set; }
        public double BetweenBackSellQt { get; set; }
        public decimal BetweenBackSellSum { get; set; }
        //----- After ------
        public decimal AfterDebit { get; set; }
        /// <summary>
        /// The After group mirrors the Pre and Between groups with the same fields and types.
        /// </summary>
        public decimal AfterCredit { get; set; }
        public decimal AfterSood { get; set; }
        public double AfterVorodQt { get; set; }
        public double AfterKhorojQt { get; set; }
        public double AfterBuyQt { get; set; }
        public decimal AfterBuySum { get; set; }
        public double AfterSellQt { get; set; }
        public decimal AfterSellSum { get; set; }
        public double AfterBackBuyQt { get; set; }
        public decimal AfterBackBuySum { get; set; }
        public double AfterBackSellQt { get; set; }
        public decimal AfterBackSellSum { get; set; }
        //----- Total ------
        public decimal Debit { get; set; }
        /// <summary>
        /// Nothing here derives the Total group from Pre, Between and After, so the producer must
        /// set these fields itself and keep them consistent.
        /// </summary>
        public decimal Credit { get; set; }
        public decimal Sood { get; set; }
        public double VorodQt { get; set; }
        public double KhorojQt { get; set; }
        /// <summary>
        /// RemQt exists only in the Total group and has no Pre, Between or After counterpart.
        /// </summary>
        public double RemQt { get; set; }
        public double BuyQt { get; set; }
        public decimal BuySum { get; set; }
        public double SellQt { get; set; }
        public decimal SellSum { get; set; }
        public double BackBuyQt { get; set; }
        public decimal BackBuySum { get; set; }
        public double BackSellQt { get; set; }
        public decimal BackSellSum { get; set; }
    }
}
