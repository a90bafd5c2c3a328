using System;
using PacketParser.Entities;

namespace EntityCache.Filters
{
		/// <summary>
		/// فیلتر قابل اعمال برای فاکتور های فروش و پیش فاکتور فروش
		/// </summary>
		public class OrderFilter
	{
		#region PropertyDeclaration
		/// <summary>
		/// Not nullable, so the document type is always part of the filter.
		/// </summary>
		public Document FactorType { get; set; }

		/// <summary>
		/// تفصیل
		/// </summary>
		public Guid? TafsilGuid { get; set; }

		/// <summary>
		/// حساب
		/// </summary>
		public Guid? MoeinGuid { get; set; }

		/// <summary>
		/// مبلغ از 
		/// </summary>
		public decimal? SumFrom { get; set; }

		/// <summary>
		/// مبلغ تا
		/// </summary>
		public decimal? SumTo { get; set; }

		/// <summary>
		/// تاریخ وارد شده
		/// </summary>
		public DateTime? DateFrom { get; set; }

		/// <summary>
		/// تا تاریخ
		/// </summary>
		public DateTime? DateTo { get; set; }

		/// <summary>
		/// ارسال شده؟
		/// </summary>
		public bool? IsSent { get; set; }

		/// <summary>
		/// تخفیف از 
		/// </summary>
		public decimal? DiscountFrom { get; set; }

		/// <summary>
		/// تخفیف  تا
		/// </summary>
		public decimal? DiscountTo { get; set; }

		/// <summary>
		/// کارمزد از 
		/// </summary>
		public decimal? FareFrom { get; set; }

		/// <summary>
		/// کارمزد تا
		/// </summary>
		public decimal? FareTo { get; set; }

		/// <summary>
		/// قیمت ویزیتوری از 
		/// </summary>
		public decimal? VisitorPriceFrom { get; set; }

		/// <summary>
		/// قیمت ویزیتوری تا
		/// </summary>
		public decimal? VisitorPriceTo { get; set; }

		/// <summary>
		/// مالیات از 
		/// </summary>
		public decimal? TaxFrom { get; set; }

		/// <summary>
		/// مالیات تا
		/// </summary>
		public decimal? TaxTo { get; set; }

		/// <summary>
		/// پیش نویس؟
		/// </summary>
		public bool? IsTemp { get; set; }

		/// <summary>
		/// وضعیت
		/// </summary>
		public bool? Status { get; set; }

		/// <summary>
		/// Nullable, so null leaves this criterion out.
		/// </summary>
		public bool? IsLast30 { get; set; }

		/// <summary>
		/// بازاریاب 
		/// </summary>
		public Guid? VisitorTafsilGuid { get; set; }

		/// <summary>
		/// صندوقدار
		/// </summary>
		public Guid? CashierGuid { get; set; }

		/// <summary>
		/// توضیحات
		/// </summary>
		public string Description { get; set; } = "";

		/// <summary>
		/// مرجع
		/// </summary>
		public string Search { get; set; } = "";

		/// <summary>
		/// شماره ها
		/// </summary>
		public string Numbers { get; set; } = "";

		/// <summary>
		/// از شماره سند
		/// </summary>
		public decimal? Id2From { get; set; }

		/// <summary>
		/// تا شماره سند
		/// </summary>
		public decimal? Id2To { get; set; }

		/// <summary>
		/// Customer group filter; null means no group filter.
		/// </summary>
		public Guid? CustomerGroupGuid { get; set; }
		#endregion

	}
}
