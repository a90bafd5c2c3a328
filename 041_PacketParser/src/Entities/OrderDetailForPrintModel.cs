/*
 * Holds one printed order row and derives its totals and display strings on every read. The stored
 * Quantity, Price and Discount feed RowSum and DiscountPercent. Those in turn feed the display
 * strings, the Has flags and the visitor percentages, so changing any of the three inputs changes
 * all of them. Tax, cost, visitor and fee amounts are only stored and are not reconciled with the
 * derived values.
 */
using System;

namespace PacketParser.Entities
{
	public class OrderDetailForPrintModel
	{
		public string CodeProduct { get; set; }
		public string Vahed { get; set; }
		public decimal TaxPercent { get; set; }
		public decimal AvarezPercent { get; set; }
		public int Ordinal { get; set; }
		public string ProductName { get; set; }
		public Guid ProductGuid { get; set; }
		public decimal Quantity { get; set; }
		public decimal Price { get; set; }
		public decimal? Price2 { get; set; }
		public string Description { get; set; }
		public decimal Discount { get; set; }
		public decimal? V2Qt { get; set; }
		/// <summary>
		/// The gross amount is floored before the discount is taken off. For example, Quantity 3
		/// and Price 10.5 give 31.5, which floors to 31, and Discount 2 then leaves 29.
		/// </summary>
		public decimal RowSum { get => Math.Floor(Quantity * Price) - Discount; }
		public decimal RowSumWithoutDiscount { get => Math.Floor(Quantity * Price); }
		public string Serial { get; set; }
		/// <summary>
		/// After formatting through Utilities.NpToString, every '.' is replaced with '/', the same
		/// substitution the percentage strings below use.
		/// </summary>
		public string PriceForDisplay { get => Utilities.NpToString(Price).Replace(".", "/"); }
		/// <summary>
		/// Shows the computed DiscountPercent, not the stored Discount amount; decimal.ToString
		/// follows the current culture before the '.' replacement.
		/// </summary>
		public string DiscountForDisplay { get => "%" + DiscountPercent.ToString().Replace(".", "/"); }
		public string TaxForDisplay { get => "%" + TaxPercent.ToString().Replace(".", "/"); }
		public string AvarezForDisplay { get => "%" + AvarezPercent.ToString().Replace(".", "/"); }
		public string RowSumForDisplay { get => Utilities.NpToString(RowSum).Replace(".", "/"); }
		/// <summary>
		/// Tests the derived percentage, so a nonzero Discount on a row whose gross is zero or
		/// negative still reports no discount.
		/// </summary>
		public bool HasDiscount { get => DiscountPercent != 0; }
		public bool HasAvarez { get => AvarezPercent != 0; }
		public bool HasTax { get => TaxPercent != 0; }
		public bool HasDescription { get => !string.IsNullOrEmpty(Description); }
		public decimal V2Price { get; set; }
		public decimal VisitorPrice1 { get; set; }
		public decimal VisitorPrice2 { get; set; }
		public decimal VisitorPrice3 { get; set; }
		public decimal VisitorPrice4 { get; set; }
		public decimal TotalVisitorPrice { get; set; }
		public decimal TotalHazinePrice { get; set; }
		public decimal Tax { get; set; }
		public decimal Avarez { get; set; }
		public decimal Hazine1Price { get; set; }
		public decimal Hazine2Price { get; set; }
		public decimal Hazine3Price { get; set; }
		public decimal Hazine4Price { get; set; }
		public decimal Hazine5Price { get; set; }
		public decimal DecimalQt { get; set; }
		public decimal DecimalPrice { get; set; }
		public decimal DecimalSum { get; set; }
		/// <summary>
		/// Unlike RowSum, this product is neither floored nor reduced by a discount.
		/// </summary>
		public decimal DecimalRowSum { get => DecimalPrice * DecimalQt; }
		public Guid? PriceTypeGuid { get; set; }
		public Guid DepotGuid { get; set; }
		/// <summary>
		/// Returns 0 when the gross is zero or negative, which also avoids a division by zero.
		/// Otherwise the discount share of the gross is rounded to three decimals; for example,
		/// Quantity 2, Price 50 and Discount 15 give 15.000.
		/// </summary>
		public decimal DiscountPercent { get => (Quantity * Price) > 0 ? Math.Round(((Discount / (Quantity * Price)) * 100M), 3) : 0; }
		/// <summary>
		/// Each visitor amount is a share of the discounted RowSum, rounded to three decimals and
		/// then narrowed to float. For example, VisitorPrice1 5 against RowSum 29 gives 17.241, and
		/// a RowSum of zero or less gives 0.
		/// </summary>
		public float VisitorPrice1Percent { get => RowSum > 0 ? (float)Math.Round((VisitorPrice1 / RowSum) * 100M, 3) : 0; }
		public float VisitorPrice2Percent { get => RowSum > 0 ? (float)Math.Round((VisitorPrice2 / RowSum) * 100M, 3) : 0; }
		public float VisitorPrice3Percent { get => RowSum > 0 ? (float)Math.Round((VisitorPrice3 / RowSum) * 100M, 3) : 0; }
		public float VisitorPrice4Percent { get => RowSum > 0 ? (float)Math.Round((VisitorPrice4 / RowSum) * 100M, 3) : 0; }
		public Guid? VGuid { get; set; }
		public Guid? DecimalGuid { get; set; }
		public Guid Guid { get; set; }
		public DateTime Modified { get; set; }
		public bool Status { get; set; }
		public string DiscountPercentString { get; set; }
		public Guid? DicountCouponDetailGuid { get; set; }
		public Guid? ReferenceGuid { get; set; }
		public decimal FeePrice { get; set; }
		public decimal ProfitPrice { get; set; }
		public Guid? GrouppingGuid { get; set; }
		public decimal GoldPrice { get; set; }
		public decimal DecimalTotalPrice { get; set; }
		public decimal TotalTaxPrice { get; set; }
		public decimal MetaSellPrice { get; set; }
		public bool IsTaxImpactOnCost { get; set; }
		public Guid? ProductTafsilGuid { get; set; }
		public decimal CostPrice { get; set; }
		public decimal TotalCostPrice { get; set; }
		public string SteppedDiscount { get; set; }
	}
}
