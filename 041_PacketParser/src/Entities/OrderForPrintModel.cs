/*
 * Holds one order header for printing, mixing stored amounts, account and tafsil identifiers,
 * device and delivery details with a few values derived on read. Sum, TotalSum and TotalBazaryab
 * recompute from their stored parts each time, so they cannot be assigned directly. The same holds
 * for the time, calendar date, UTC date and delivery-status text. The stored TotalDiscount,
 * TotalHazine and per-cost totals are not checked against these derived figures.
 */
using System;

namespace PacketParser.Entities
{
	public class OrderForPrintModel
	{
		public string HostRefrenced { get; set; }
		public Guid ProductMoeinGuid { get; set; }
		public int AttachmentNo { get; set; }
		public Guid? IntroductionMethodGuid { get; set; }
		public Guid UserAccGuid { get; set; }
		public short StatusId { get; set; }
		public int Id2 { get; set; }
		public DateTime DateM { get; set; }
		/// <summary>
		/// The colons are escaped so they print literally, and TimeSpan's hh gives hours 0 to 23,
		/// so the result is always 24-hour.
		/// </summary>
		public string Time { get => DateM.TimeOfDay.ToString(@"hh\:mm\:ss"); }
		public decimal Discount { get; set; }
		public string Description { get; set; }
		public decimal Keraye { get; set; }
		public Guid? PriceTypeGuid { get; set; }
		public Guid Guid { get; set; }
		public Guid? ReceptionGuid { get; set; }
		public Guid? AghsatGuid { get; set; }
		public int SanadNo { get; set; }
		public string BarnameNo { get; set; }
		public short PrintCount { get; set; }
		public DateTime? PrintDate { get; set; }
		/// <summary>
		/// Sums the four B amounts; their tafsil and moein identifiers further down are kept
		/// separately.
		/// </summary>
		public decimal TotalBazaryab { get => B1 + B2 + B3 + B4; }
		public string BazaryabFullName { get; set; }
		public string CustomerFullName { get; set; }
		public decimal SumKala { get; set; }
		public decimal SumService { get; set; }
		/// <summary>
		/// SumService plays no part here. For example, SumKala 1000, Discount 100 and Keraye 50
		/// give 950.
		/// </summary>
		public decimal Sum { get => SumKala - Discount + Keraye; }
		/// <summary>
		/// Builds on Sum, so with Sum 950, Avarez 20 and Tax 30 the result is 1000.
		/// </summary>
		public decimal TotalSum { get => Sum + Avarez + Tax; }
		public decimal B1 { get; set; }
		public decimal B2 { get; set; }
		public decimal B3 { get; set; }
		public decimal B4 { get; set; }
		/// <summary>
		/// Recomputed through Calendar.MiladiToCalture on every read, so it follows later changes
		/// to DateM.
		/// </summary>
		public string DateSh { get => Calendar.MiladiToCalture(DateM); }
		public DateTime Modified { get; set; }
		public bool Status { get; set; }
		public decimal Tax { get; set; }
		public decimal TaxImpact { get; set; }
		public Guid? TaxTafsilGuid { get; set; }
		public Guid? TaxMoeinGuid { get; set; }
		public decimal Avarez { get; set; }
		public string LkSerial { get; set; }
		public string HddSerial { get; set; }
		public Guid TafsilGuid { get; set; }
		public string CpuSerial { get; set; }
		public DateTime DateSabt { get; set; }
		public long AndroidImeLong { get; set; }
		public string AndroidIme { get; set; }
		public string Ip { get; set; }
		public short DailyFactorNo { get; set; }
		public decimal TotalHazine1 { get; set; }
		public decimal TotalHazine2 { get; set; }
		public decimal TotalHazine3 { get; set; }
		public decimal TotalHazine4 { get; set; }
		public decimal TotalHazine5 { get; set; }
		public decimal TotalHazine { get; set; }
		public decimal TotalDiscount { get; set; }
		public Guid? PardakhtGuid { get; set; }
		public decimal PardakhtSum { get; set; }
		public decimal ReceptionSum { get; set; }
		public decimal BeforeAccount { get; set; }
		public decimal AfterAccount { get; set; }
		public DateTime? DeliveryDate { get; set; }
		public int DeliveryId { get; set; }
		public bool? DeliveryStatus { get; set; }
		/// <summary>
		/// Maps the three states of DeliveryStatus to fixed labels: null gives the first, true the
		/// second and false the third.
		/// </summary>
		public string DeliveryStatusFa { get => !DeliveryStatus.HasValue ? "ارسال شده" : DeliveryStatus.Value ? "تحویل شده" : "خطا در تحویل"; }
		public string DeliveryMessage { get; set; }
		public string DeliveryShortMessage { get; set; }
		public bool IsTemp { get; set; }
		public Guid? FareTafsilGuid { get; set; }
		public Guid? FareMoeinGuid { get; set; }
		public Guid? B1TafsilGuid { get; set; }
		public Guid? B2TafsilGuid { get; set; }
		public Guid? B3TafsilGuid { get; set; }
		public Guid? B4TafsilGuid { get; set; }
		public Guid? B1MoeinGuid { get; set; }
		public Guid? B2MoeinGuid { get; set; }
		public Guid? B3MoeinGuid { get; set; }
		public Guid? B4MoeinGuid { get; set; }
		public string CustName { get; set; }
		public string CustFamily { get; set; }
		public string CustMobile { get; set; }
		public string CustAddress { get; set; }
		public string CustZipCode { get; set; }
		public string CustTell { get; set; }
		public Guid? HazineTafsilGuid1 { get; set; }
		public Guid? HazineTafsilGuid2 { get; set; }
		public Guid? HazineTafsilGuid3 { get; set; }
		public Guid? HazineTafsilGuid4 { get; set; }
		public Guid? HazineTafsilGuid5 { get; set; }
		public Guid? HazineMoeinGuid1 { get; set; }
		public Guid? HazineMoeinGuid2 { get; set; }
		public Guid? HazineMoeinGuid3 { get; set; }
		public Guid? HazineMoeinGuid4 { get; set; }
		public Guid? HazineMoeinGuid5 { get; set; }
		public Guid? AvarezTafsilGuid { get; set; }
		public Guid? AvarezMoeinGuid { get; set; }
		public Guid MoeinGuid { get; set; }
		public string SellerFactorNo { get; set; }
		public Guid DiscountMoeinGuid { get; set; }
		public Guid? DiscountTafsilGuid { get; set; }
		/// <summary>
		/// DateTime.ToUniversalTime treats a DateM of Unspecified kind as local time. Although the
		/// type is nullable, this property always returns a value.
		/// </summary>
		public DateTime? DateUtc { get => DateM.ToUniversalTime(); }
		public bool? SanadAffective { get; set; }
		public bool? KardexAffective { get; set; }
		public DateTime? TasvieDate { get; set; }
		public DateTime? TasvieDateMoaser { get; set; }
		public Guid? CashBackCouponGuid { get; set; }
		public bool IsCashBackProgressed { get; set; }
		public Guid? ServiceMoeinGuid { get; set; }
		public DateTime? ValidityDate { get; set; }
	}
}
