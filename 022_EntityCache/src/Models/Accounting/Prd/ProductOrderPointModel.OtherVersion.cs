/*
 * Carries one product row joined with its group, unit and depot, its three buy and eight sell
 * price tiers, the T1 to T8 text fields, picture and size, plus the depot's order point and
 * current amount. The two ForDisplay properties hold no state of their own; they format OrderPoint
 * and Amount on every read, so they always match the stored numbers.
 */
using System;
using PacketParser;

namespace EntityCache.Models.Accounting.Prd
{
    public class ProductOrderPointModel
    {
        public Guid ProductGuid { get; set; }
        public string IdProduct { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public decimal Buy1 { get; set; }
        public decimal Buy2 { get; set; }
        public decimal Buy3 { get; set; }
        public decimal Sell1 { get; set; }
        public decimal Sell2 { get; set; }
        public decimal Sell3 { get; set; }
        public decimal Sell4 { get; set; }
        public decimal Sell5 { get; set; }
        public decimal Sell6 { get; set; }
        public decimal Sell7 { get; set; }
        public decimal Sell8 { get; set; }
        public string Pic { get; set; }
        public DateTime Modified { get; set; }
        public decimal Height { get; set; }
        public decimal Width { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public string T3 { get; set; }
        public string T4 { get; set; }
        public string T5 { get; set; }
        public string T6 { get; set; }
        public string T7 { get; set; }
        public string T8 { get; set; }
        public Guid GroupGuid { get; set; }
        public string GroupName { get; set; }
        public Guid VahedGuid { get; set; }
        public string VahedName { get; set; }
        public Guid DepotGuid { get; set; }
        public string DepotName { get; set; }
        public string DepotDescription { get; set; }
        /// <summary>
        /// Plain decimal, set by whoever fills the row; OrderPointFroDisplay below is derived from
        /// it.
        /// </summary>
        public decimal OrderPoint { get; set; }
        /// <summary>
        /// Computed on each read from OrderPoint through a ToString overload that takes an int (3),
        /// so it needs no separate update when OrderPoint changes.
        /// </summary>
        public string OrderPointFroDisplay => OrderPoint.ToString(3);
        public bool ProductStatus { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Same pattern as OrderPointFroDisplay, applied to Amount with the same argument 3.
        /// </summary>
        public string AmountForDisplay => Amount.ToString(3);
    }
}
