using System;
using PacketParser.Entities;

namespace EntityCache.Filters
{
	/// <summary>
	/// Voucher search criteria.
	/// </summary>
	public class SanadFilter
	{
		/// <summary>
		/// از شماره
		/// </summary>
		public long NumberFrom { get; set; }

		/// <summary>
		/// تا شماره
		/// </summary>
		public long NumberTo { get; set; }

		/// <summary>
		/// "شرح سند"
		/// </summary>
		public string Description { get; set; } = "";

		/// <summary>
		/// "شرح ردیف"
		/// </summary>
		public string RowDescription { get; set; } = "";

		/// <summary>
		/// Amount bounds are non-nullable, so all default to 0.
		/// </summary>
		public decimal SumFrom { get; set; }

		public decimal SumTo { get; set; }

		public decimal DebitFrom { get; set; }

		public decimal DebitTo { get; set; }

		public decimal CreditFrom { get; set; }

		public decimal CreditTo { get; set; }

		/// <summary>
		/// Null means any cashier.
		/// </summary>
		public Guid? CashierGuid { get; set; } = null;
		public Guid? TafsilGuid { get; set; }

		public Guid? MoeinGuid { get; set; } = null;

		public DateTime? DateFrom { get; set; }

		public DateTime? DateTo { get; set; }

		/// <summary>
		/// "شماره های انتخاب شده"
		/// </summary>
		public string Numbers { get; set; } = "";

		/// <summary>
		/// فقط تایید شده
		/// </summary>
		public bool Status { get; set; } = true;

		/// <summary>
		/// Null means any status.
		/// </summary>
		public SanadSt? SanadStatus { get; set; } = null;
		//ایدی تفصیل فیلتر
		public long TafsilCodeFrom { get; set; } = 0;
		/// <summary>
		/// Code bounds default to 0.
		/// </summary>
		public long TafsilCodeTo { get; set; } = 0;
		//ایدی  مویین فیلتر
		public long MoeinCodeFrom { get; set; } = 0;
		public long MoeinCodeTo { get; set; } = 0;

		public bool IsSelective { get; set; }
	    /// <summary>
	    /// Null means any voucher type.
	    /// </summary>
	    public Document? SanadType { get; set; } = null;
	}
}
