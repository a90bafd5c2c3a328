/*
 * Gathers order-list search criteria: a document type, date and amount ranges as nullable pairs,
 * linked ids, flags, lists and text. Status starts true, and Search, Numbers, Description and
 * HostRefrences start empty; the lists and SellerOrderNumber start null.
 */
using System;
using System.ComponentModel;
using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.Filters
{
	public class OrderFilter
	{
		/// <summary>
		/// FactorType is not nullable, so a new filter already carries the enum's default value.
		/// </summary>
		public Document FactorType { get; set; }
		public DateTime? DateFrom { get; set; }
		public DateTime? DateTo { get; set; }
		public bool? IsSent { get; set; }
		public Guid? TafsilGuid { get; set; }
		public Guid? MoeinGuid { get; set; }
		public decimal? SumFrom { get; set; }
		public decimal? SumTo { get; set; }
		public decimal? DiscountFrom { get; set; }
		public decimal? DiscountTo { get; set; }
		public decimal? FareFrom { get; set; }
		public decimal? FareTo { get; set; }
		public decimal? VisitorPriceFrom { get; set; }
		public decimal? VisitorPriceTo { get; set; }
		public decimal? TaxFrom { get; set; }
		public decimal? TaxTo { get; set; }
		public bool? IsTemp { get; set; }
		public string Description { get; set; } = "";
		public bool? IsLast30 { get; set; }
		public Guid? VisitorTafsilGuid { get; set; }
		public Guid? CashierGuid { get; set; }
		/// <summary>
		/// The Id2 bounds are decimals here, while KhazaneFilter uses int for its Id2 bounds.
		/// </summary>
		public decimal? Id2From { get; set; }
		public decimal? Id2To { get; set; }
		public Guid? CustomerGroupGuid { get; set; }
		public List<ENSource> Sources { get; set; }
		public List<Guid> SelectedOrdersGuid { get; set; }
		public bool? Status { get; set; } = true;
		public List<ServerStatusForClient> ServerStatuses { get; set; }
		public string Search { get; set; } = "";
		/// <summary>
		/// منظور شماره سند است که در صورت وجود با دکمه جست و جو همه سند ها جست و جو می شود
		/// Numbers:12,32,334
		/// </summary>
		public string Numbers { get; set; } = "";
		public string HostRefrences { get; set; } = "";
		public bool? SanadAffective { get; set; }
		public bool? KardexAffective { get; set; }
		public EnTaxResult? TaxResult { get; set; }
		// Criteria the order list query (JallaLio) reads: 0, null or empty means no condition.
		public short StatusId { get; set; }
		public string SellerOrderNumber { get; set; }
		public List<Guid> AreaGuidList { get; set; }
		/// <summary>
		/// CustomerMobileNumber is a long, so any leading zero in a typed number is not kept.
		/// </summary>
		public long CustomerMobileNumber { get; set; }
	}
}
