/*
 * Holds summary totals for one kind of document, each paired with a read-only string for display.
 * Money figures are shown with the "N0" format, which gives thousands separators and no decimals.
 * Nullable figures show as "0" when unset. BazaryabSum and SumHazine are computed from their parts
 * on every read instead of being stored.
 */
using System;
using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.BusinessLayer.Models
{
    public class KardexSumModel
    {
        public Document SanadType { get; set; }
        public decimal RowDiscount { get; set; }
        /// <summary>
        /// "N0" rounds to whole units using the current culture's group separator, so 1234567.6
        /// shows as 1,234,568 under a culture that groups with commas.
        /// </summary>
        public string RowDiscountForDisplay { get { return RowDiscount.ToString("N0"); } }
        public decimal? SumOfRowSumExcept_TaxAvarez { get; set; }
        /// <summary>
        /// GetValueOrDefault turns a null sum into 0, so the display shows "0" rather than an empty
        /// string.
        /// </summary>
        public string SumOfRowSumExcept_TaxAvarezForDisplay { get { return SumOfRowSumExcept_TaxAvarez.GetValueOrDefault().ToString("N0"); } }
        public float SumQuantity { get; set; }
        /// <summary>
        /// No number format is applied here; the float's default ToString text has each occurrence
        /// of Text.DecimalPoint replaced by a slash, so any fractional digits stay as ToString
        /// produced them.
        /// </summary>
        public string SumQuantityForDisplay { get { return SumQuantity.ToString().Replace(Text.DecimalPoint, "/"); } }
        //All Bazaryab
        public decimal Bazaryab1Sum { get; set; }
        public string Bazaryab1SumForDisplay { get { return Bazaryab1Sum.ToString("N0"); } }
        public decimal Bazaryab2Sum { get; set; }
        public string Bazaryab2SumForDisplay { get { return Bazaryab2Sum.ToString("N0"); } }
        public decimal Bazaryab3Sum { get; set; }
        public string Bazaryab3SumForDisplay { get { return Bazaryab3Sum.ToString("N0"); } }
        public decimal Bazaryab4Sum { get; set; }
        public string Bazaryab4SumForDisplay { get { return Bazaryab4Sum.ToString("N0"); } }
        /// <summary>
        /// BazaryabSum is read-only and recomputed on every read: with parts 100, 200, 0 and 50 it
        /// returns 350.
        /// </summary>
        public decimal BazaryabSum { get { return Bazaryab1Sum + Bazaryab2Sum + Bazaryab3Sum + Bazaryab4Sum; } }
        public string BazaryabSumForDisplay { get { return BazaryabSum.ToString("N0"); } }
        //All Hazine
        public decimal? SumHazine1 { get; set; }
        public string SumHazine1ForDisplay { get { return SumHazine1.GetValueOrDefault().ToString("N0"); } }
        public decimal SumHazine2 { get; set; }
        public string SumHazine2ForDisplay { get { return SumHazine2.ToString("N0"); } }
        public decimal SumHazine3 { get; set; }
        public string SumHazine3ForDisplay { get { return SumHazine3.ToString("N0"); } }
        public decimal SumHazine4 { get; set; }
        public string SumHazine4ForDisplay { get { return SumHazine4.ToString("N0"); } }
        public decimal SumHazine5 { get; set; }
        public string SumHazine5ForDisplay { get { return SumHazine5.ToString("N0"); } }
        /// <summary>
        /// A null SumHazine1 counts as 0, so with null, 10, 20, 0 and 5 the total is 35.
        /// </summary>
        public decimal SumHazine { get { return (SumHazine1.GetValueOrDefault()) + SumHazine2 + SumHazine3 + SumHazine4 + SumHazine5; } }
        public string SumHazineForDisplay { get { return SumHazine.ToString("N0"); } }

        public decimal? TotalSood { get; set; }
        /// <summary>
        /// An unset TotalSood displays as "0", the same as a real zero.
        /// </summary>
        public string TotalSoodForDisplay { get { return TotalSood.GetValueOrDefault().ToString("N0"); } }

        public decimal TaxSum { get; set; }
        public string TaxSumForDisplay { get { return TaxSum.ToString("N0"); } }

        public decimal? AvarezSum { get; set; }
        /// <summary>
        /// An unset AvarezSum also displays as "0".
        /// </summary>
        public string AvarezSumForDisplay { get { return AvarezSum.GetValueOrDefault().ToString("N0"); } }

        /// <summary>
        /// CountOfOrders has no display counterpart.
        /// </summary>
        public int CountOfOrders { get; set; }
    }
}
