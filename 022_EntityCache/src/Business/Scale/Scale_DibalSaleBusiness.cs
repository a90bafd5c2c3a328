/*
 * Property holder for one sale record from a scale. It keeps the Raw text with its RawDate and
 * RawTime pieces beside a DateTime Date and a Parsed flag. Nothing here converts between them or
 * sets Parsed.
 */
using PacketParser.Entities.Interfaces.Scale;
using System;

namespace EntityCache.Business.Scale
{
	public class Scale_DibalSaleBusiness : IScale_DibalSale, PacketParser.Entities.Interfaces.IHasContext
	{
		public Scale_DibalSaleBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
		#region
		public Guid Guid { get; set; }
		public string Raw { get; set; }
		public DateTime Date { get; set; }
		public string RawDate { get; set; }
		public string RawTime { get; set; }
		/// <summary>
		/// Most line values come in pairs suffixed 1 and 2 (amount, price, discount, weight, code,
		/// VAT and operation type). Each amount has a separate short sign field rather than a
		/// signed value.
		/// </summary>
		public decimal Amount1 { get; set; }
		public decimal Amount2 { get; set; }
		public decimal Price1 { get; set; }
		public decimal Price2 { get; set; }
		public decimal Discount1 { get; set; }
		public decimal Discount2 { get; set; }
		public short AmountSign1 { get; set; }
		public short AmountSign2 { get; set; }
		public short AnimalLink1 { get; set; }
		public short AnimalLink2 { get; set; }
		public short AnimalNumber1 { get; set; }
		public short AnimalNumber2 { get; set; }
		public int ClientKey { get; set; }
		public short FactorNumber { get; set; }
		public short OperationType1 { get; set; }
		public short OperationType2 { get; set; }
		public bool Parsed { get; set; }
		public short Rounding { get; set; }
		public short RoundingSign { get; set; }
		public short SectionMessageNumber { get; set; }
		public short SectionNumber { get; set; }
		public int Seller { get; set; }
		public short TotalDiscount { get; set; }
		/// <summary>
		/// Totals are shorts while the per-line prices and amounts are decimals, so totals carry no
		/// fractional part.
		/// </summary>
		public short TotalSum { get; set; }
		public short TotalSumSign { get; set; }
		public short VatType1 { get; set; }
		public short VatType2 { get; set; }
		public decimal Weight1 { get; set; }
		public decimal Weight2 { get; set; }
		public string Key { get; set; }
		public string Key2 { get; set; }
		public short Group { get; set; }
		public int Code1 { get; set; }
		public int Code2 { get; set; }
		#endregion
		#region IHasContext
		public string ContextGuid { get; set; }
		#endregion
		#region IHasModified
		public DateTime Modified { get; set; }
		#endregion
		#region IHasStatus
		public bool Status { get; set; }
		#endregion
	}
}
