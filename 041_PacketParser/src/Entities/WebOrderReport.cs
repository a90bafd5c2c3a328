/*
 * Holds one order row for reporting through the IOrder contract. The row carries amounts and
 * totals, moein and tafsil guid references, tax submission results, customer contact fields, and
 * delivery and server-sync state. It is a plain property bag. Its only method, AutoTitle, always
 * throws NotSupportedException, so callers that reach it through IOrder must not depend on it.
 */
using System;

namespace PacketParser.Entities
{
    public class WebOrderReport : IOrder
    {
        public Guid? PriceTypeGuid { get; set; }
        /// <summary>
        /// TaxResult, the reference number, error code, message, send date, uid and order id
        /// together describe one tax submission. TaxSendDate is nullable, so a row can have no send
        /// date.
        /// </summary>
        public EnTaxResult TaxResult { get; set; }

        public string TaxRefrenceNumber { get; set; }

        public string TaxResultErrorCode { get; set; }

        public string TaxResultMessage { get; set; }

        public DateTime? TaxSendDate { get; set; }

        public string TaxUid { get; set; }

        public string TaxOrderId { get; set; }

        public decimal SumService { get; set; }

        public bool SanadAffective { get; set; }

        public bool KardexAffective { get; set; }

        public string IntroductionMethodName { get; set; }

        public DateTime? DateUtc { get; set; }

        public Guid? AghsatGuid { get; set; }

        /// <summary>
        /// AndroidIme is kept both as a string and as a long. These are separate properties, and
        /// nothing in this class keeps them in sync.
        /// </summary>
        public string AndroidIme { get; set; }

        public decimal AfterAccount { get; set; }

        public long AndroidImeLong { get; set; }

        public decimal Avarez { get; set; }

        /// <summary>
        /// B1 to B4 are amounts. Each has its own nullable tafsil guid and, further down, a
        /// nullable moein guid with the same number.
        /// </summary>
        public decimal B1 { get; set; }

        public Guid? B1TafsilGuid { get; set; }
        public Guid? B2TafsilGuid { get; set; }
        public Guid? B3TafsilGuid { get; set; }
        public Guid? B4TafsilGuid { get; set; }
        public decimal B2 { get; set; }
        public decimal B3 { get; set; }
        public decimal B4 { get; set; }

        public string BarnameNo { get; set; }

        public decimal BeforeAccount { get; set; }

        public string BazaryabFullName { get; set; }

        public string CpuSerial { get; set; }

        /// <summary>
        /// DateSabt, Date and the nullable DateUtc are three independent values; this class derives
        /// none of them from another.
        /// </summary>
        public DateTime DateSabt { get; set; }
        public DateTime Date { get; set; }

        public Guid TafsilGuid { get; set; }

        public int Id2 { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public string HostRefrenced { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public string CustomerFullName { get; set; }

        public string DateSh { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public string Description { get; set; }

        public decimal Discount { get; set; }
        public decimal DiscountRows { get; set; }

        public Document FactorType { get; set; }
        public short DailyFactorNo { get; set; }
        /// <summary>
        /// The numbered Hazine tafsil and moein guids run from 1 to 5 and are nullable. They line
        /// up by suffix with the five numbered TotalHazine amounts.
        /// </summary>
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
        /// <summary>
        /// Nullable, so it can hold true, false or no status at all.
        /// </summary>
        public bool? DeliveryStatus { get; set; }

        public ENSource Source { get; set; }

        public string HddSerial { get; set; }

        public Guid MoeinGuid { get; set; }
        public bool IsTemp { get; set; }

        public string Ip { get; set; }
        public decimal Keraye { get; set; }

        public Guid? FareMoeinGuid { get; set; }

        public Guid? FareTafsilGuid { get; set; }

        public string LkSerial { get; set; }


        public Guid? PardakhtGuid { get; set; }

        /// <summary>
        /// The row keeps both the PriceType enum value and the optional PriceTypeGuid.
        /// </summary>
        public EnPriceType PriceType { get; set; }

        public short PrintCount { get; set; }

        public DateTime? PrintDate { get; set; }
        public Guid? ReceptionGuid { get; set; }

        public SanadSt SanadSt { get; set; }
        /// <summary>
        /// Sum, SumKala, SumService and TotalSum are stored as given; no property here computes one
        /// from another.
        /// </summary>
        public decimal Sum { get; set; }
        public decimal SumKala { get; set; }

        public int TasvieDay { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalBazaryab { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalHazine { get; set; }


        public decimal TotalHazine1 { get; set; }
        public decimal TotalHazine2 { get; set; }
        public decimal TotalHazine3 { get; set; }
        public decimal TotalHazine4 { get; set; }
        public decimal TotalHazine5 { get; set; }
        public decimal TotalSum { get; set; }
        public Guid UserAccGuid { get; set; }

        public Guid? B1MoeinGuid { get; set; }
        public Guid? B2MoeinGuid { get; set; }
        public Guid? B3MoeinGuid { get; set; }
        public Guid? B4MoeinGuid { get; set; }
        public Guid? AvarezTafsilGuid { get; set; }
        public Guid? AvarezMoeinGuid { get; set; }
        public Guid? TaxTafsilGuid { get; set; }
        public Guid? TaxMoeinGuid { get; set; }
        /// <summary>
        /// Customer contact fields are held as plain strings on the row itself.
        /// </summary>
        public string CustName { set; get; }
        public string CustFamily { set; get; }
        public string CustMobile { set; get; }
        public string CustAddress { set; get; }
        public string CustZipCode { set; get; }
        public string CustTell { set; get; }
        public PaymentMethod PaymentMethod { set; get; }

        /// <summary>
        /// شماره فاکتور در نرم افزار فروشنده
        /// </summary>
        public string SellerFactorNo { set; get; }

        public DateTime? TransferDate { set; get; }
        /// <summary>
        /// The product and discount moein guids are required, while their tafsil guids are
        /// nullable.
        /// </summary>
        public Guid ProductMoeinGuid { set; get; }
        public Guid? ProductTafsilGuid { set; get; }
        public Guid DiscountMoeinGuid { set; get; }
        public Guid? DiscountTafsilGuid { set; get; }
        public int AttachmentNo { get; set; }
        public short StatusId { get; set; }
        public Guid? IntroductionMethodGuid { get; set; }
        public DateTime? TasvieDate { get; set; }
        public DateTime? TasvieDateMoaser { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }

        public int SanadNo { get; set; }

        /// <summary>
        /// Required by IOrder but not supported for this report type. Every call throws
        /// NotSupportedException, whatever act is passed.
        /// </summary>
        public string AutoTitle(ENAction act)
        {
            throw new NotSupportedException();
        }
    }
}
