using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
	public class SanadFilter
	{
		public string Description { get; set; } = "";

		//شماره سند
		public long NumberFrom { get; set; }

		public long NumberTo { get; set; }
		/// <summary>
		/// Null by default and separate from the NumberFrom and NumberTo range.
		/// </summary>
		public List<int> NumberList { get; set; }

		//مبلغ سند
		public decimal SumFrom { get; set; }

		public decimal SumTo { get; set; }

		//شرح ردیف ها
		public string RowDescription { get; set; } = "";

		//بدهکار	معیار و تطبیق
		public decimal DebitFrom { get; set; }

		public decimal DebitTo { get; set; }

		//بستانکار	معیار و تطبیق
		public decimal CreditFrom { get; set; }

		public decimal CreditTo { get; set; }

		//تنظیم کننده سند
		public Guid? CashierGuid { get; set; }

		//تفصیل
		public Guid? TafsilGuid { get; set; }

		public Guid? MoeinGuid { get; set; }

		//بازه زمانی سند
		public DateTime? DateFrom { get; set; }

		public DateTime? DateTo { get; set; }

		/// <summary>
		/// Non-nullable and defaults to true, so this criterion always applies.
		/// </summary>
		public bool Status { get; set; } = true;

		public SanadSt? SanadStatus { get; set; }

		/// <summary>
		/// The code ranges are non-nullable and default to 0 at both ends.
		/// </summary>
		public long TafsilCodeFrom { get; set; }

		public long TafsilCodeTo { get; set; }

		public long MoeinCodeFrom { get; set; }

		public long MoeinCodeTo { get; set; }

		public bool IsSelective { get; set; }

		public Document? SanadType { get; set; }

		/// <summary>Voucher status report (SanadStatusReport) the vouchers stand in; null or 0 is any.</summary>
		public int? StatusId { get; set; }

		/// <summary>Kinds of voucher to keep; null or empty keeps every kind.</summary>
		public List<SanadType> SanadTypeList { get; set; }
	}
}
