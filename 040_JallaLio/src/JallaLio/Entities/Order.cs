/*
 * Maps one order header row in Acc_Order. It holds totals, discounts, tax, fee and expense
 * amounts, and account references as Guid pairs with matching navigation properties. It also holds
 * customer contact fields, delivery and print tracking, and collections of detail rows, receipts,
 * bills, reservations and tax-send logs. Date, DateSabt and Modified clamp their input: any value
 * more than twenty years before the current local time is replaced by the current time, which
 * turns an unset default DateTime into now. TotalBarcode hands the order's Id2, Sum and Date,
 * along with the caller's formatting values, to a BarcodeCreator and returns its result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;

namespace JallaLio.Entities
{
    [Table("Acc_Order")]
    public class Order : Serializable<Order>, IOrder
    {

        /// <summary>
        /// The key is not generated here. A new Order has Guid.Empty until the caller assigns one.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }

        public Guid TafsilGuid { get; set; }

        public Guid MoeinGuid { get; set; }

        public decimal AfterAccount { get; set; }

        public Guid? AghsatGuid { get; set; }

        /// <summary>
        /// The new modifier hides the base member, and [NotMapped] keeps it out of the table.
        /// Reading it just forwards to the IsDisposed of Serializable&lt;Order&gt;, and it has no
        /// setter.
        /// </summary>
        [NotMapped]
        public new bool IsDisposed { get => base.IsDisposed; }

        public string AndroidIme { get; set; }

        public long AndroidImeLong { get; set; }

        /// <summary>
        /// B1 to B4 each pair an amount with an optional tafsil Guid and an optional moein Guid.
        /// The B1TafsilItem to B4MoeinItem navigation properties below carry the same numbering.
        /// </summary>
        public Guid? B1TafsilGuid { get; set; }
        public Guid? B2TafsilGuid { get; set; }
        public Guid? B3TafsilGuid { get; set; }
        public Guid? B4TafsilGuid { get; set; }
        public Guid? B1MoeinGuid { get; set; }
        public Guid? B2MoeinGuid { get; set; }
        public Guid? B3MoeinGuid { get; set; }
        public Guid? B4MoeinGuid { get; set; }
        public decimal B1 { get; set; }
        public decimal B2 { get; set; }
        public decimal B3 { get; set; }
        public decimal B4 { get; set; }

        public string BarnameNo { get; set; }

        public string BazaryabFullName { get; set; }

        public decimal BeforeAccount { get; set; }

        public string CpuSerial { get; set; }

        public string CustomerFullName { get; set; }

        /// <summary>
        /// Until the setter runs, this backing field holds default(DateTime), so a freshly
        /// constructed Order reads the minimum DateTime from Date.
        /// </summary>
        private DateTime _date;
        public DateTime Date
        {
            get => _date;
            set
            {
                // The threshold is recomputed from DateTime.Now on every set, and the comparison
                // is strict. A value 25 years old is earlier than the threshold and becomes the
                // current time; a value 19 years old is kept as given. Assigning default(DateTime)
                // therefore stores now, not the minimum date.
                var dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
                _date = dt;
            }
        }

        private DateTime _dateSabt;
        public DateTime DateSabt
        {
            get => _dateSabt;
            set
            {
                // Same twenty-year clamp as Date, applied to DateSabt.
                var dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
                _dateSabt = dt;
            }
        }

        /// <summary>
        /// A null Description fails validation and cannot go into the non-nullable column.
        /// </summary>
        [Required]
        public string Description { get; set; }

        public decimal Discount { get; set; }

        public decimal DiscountRows { get; set; }

        public Document FactorType { get; set; }

        public short DailyFactorNo { get; set; }

        /// <summary>
        /// Expense slots 1 to 5 each have an optional tafsil Guid, an optional moein Guid and a
        /// TotalHazine amount.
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
        /// TotalHazine is stored on its own, next to TotalHazine1 to TotalHazine5. Nothing in this
        /// class sums the slots into it, so callers keep the figures consistent.
        /// </summary>
        public decimal TotalHazine { get; set; }
        public decimal TotalHazine1 { get; set; }
        public decimal TotalHazine2 { get; set; }
        public decimal TotalHazine3 { get; set; }
        public decimal TotalHazine4 { get; set; }
        public decimal TotalHazine5 { get; set; }


        public string HddSerial { get; set; }

        public int Id2 { get; set; }

        public string Ip { get; set; }

        public decimal Keraye { get; set; }

        public Guid? FareMoeinGuid { get; set; }

        public Guid? FareTafsilGuid { get; set; }

        public string LkSerial { get; set; }

        public Guid? PardakhtGuid { get; set; }

        public decimal PardakhtSum { get; set; }

        public short PrintCount { get; set; }

        public DateTime? PrintDate { get; set; }

        public Guid? ReceptionGuid { get; set; }

        public decimal ReceptionSum { get; set; }

        public int SanadNo { get; set; }
        [NotMapped]
        public int SanadNumber { get; }

        public SanadSt SanadSt { get; set; }

        public Guid ProductMoeinGuid { get; set; }

        public Guid? ProductTafsilGuid { get; set; }

        public decimal Sum { get; set; }

        public decimal SumKala { get; set; }

        public int TasvieDay { get; set; }

        public decimal Avarez { get; set; }

        public Guid? AvarezTafsilGuid { get; set; }

        public Guid? AvarezMoeinGuid { get; set; }

        public decimal Tax { get; set; }

        public Guid? TaxTafsilGuid { get; set; }

        public Guid? TaxMoeinGuid { get; set; }

        public decimal TotalBazaryab { get; set; }

        public decimal TotalDiscount { get; set; }

        public decimal TotalSum { get; set; }

        public Guid UserAccGuid { get; set; }

        public short UserAccId { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public Guid? DeliveryGuid { get; set; }

        private DateTime _modified;
        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Same clamp as Date. Setting Modified to a very old or default value stamps it
                // with the current local time instead.
                var dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
                _modified = dt;
            }
        }

        public EnPriceType PriceType { get; set; }

     

        /// <summary>
        /// New orders start with Status true.
        /// </summary>
        public bool Status { get; set; } = true;

 

        public bool IsTemp { get; set; }

        public string HostRefrenced { get; set; }

        public string CustName { get; set; }

        public string CustFamily { get; set; }

        public string CustMobile { get; set; }

        public string CustAddress { get; set; }

        public string CustZipCode { get; set; }

        public string CustTell { get; set; }
        public PaymentMethod PaymentMethod { get; set; }

        public string SellerFactorNo { get; set; }

        /// <summary>
        /// The nullable bool gives three stored states: null, true and false.
        /// </summary>
        public bool? DeliveryStatus { get; set; }

        public ENSource Source { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? TransferDate { get; set; }

        public Guid DiscountMoeinGuid { get; set; }

        public Guid? DiscountTafsilGuid { get; set; }

        public int AttachmentNo { get; set; }

        public short StatusId { get; set; }
        public Guid? IntroductionMethodGuid { get; set; }
        // Columns 001's migrations add to Acc_Order (ServiceMoeinGuid/SumService, PriceTypeGuid, TaxImpact,
        // CashBackCouponGuid, IsCashBackProgressed, ValidityDate); DateUtc takes getdate() as its default.
        public Guid? ServiceMoeinGuid { get; set; }
        /// <summary>
        /// decimal(18, 3) gives fifteen integer digits and three fractional digits for SumService,
        /// and TaxImpact below uses the same column type.
        /// </summary>
        [Column(TypeName = "decimal(18, 3)")]
        public decimal SumService { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal TaxImpact { get; set; }
        public Guid? CashBackCouponGuid { get; set; }
        public bool IsCashBackProgressed { get; set; }
        /// <summary>
        /// The column type is datetime, not datetime2, so SQL Server rejects values before 1753 and
        /// stores times at about 3.33 ms precision. ValidityDate gets no clamp like Date does.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? ValidityDate { get; set; }
        public DateTime? DateUtc { get; set; }

        public string MetaData { get; set; }
        public bool SanadAffective { get; set; }
        public bool KardexAffective { get; set; }
        //ماليات
        // 001's Remove_Tax_Fields_from_Order drops these columns; the tax state is read from TaxOrderLog.
        [NotMapped]
        public EnTaxResult TaxResult { get; set; }
        [MaxLength(200)]
        [NotMapped]
        public string TaxRefrenceNumber { get; set; }
        [MaxLength(200)]
        [NotMapped]
        public string TaxResultErrorCode { get; set; }
        [NotMapped]
        public string TaxResultMessage { get; set; }
        [NotMapped]
        public DateTime? TaxSendDate { get; set; }
        [MaxLength(200)]
        [NotMapped]
        public string TaxUid { get; set; }
        [MaxLength(50)]
        [NotMapped]
        public string TaxOrderId { get; set; }
        /// <summary>
        /// The two Tasvie dates are nullable and set directly, with no clamp.
        /// </summary>
        public DateTime? TasvieDate { get; set; }
        public DateTime? TasvieDateMoaser { get; set; }

        /// <summary>
        /// These are navigation properties. They stay null unless the query includes them or lazy
        /// loading fills them, even when the matching Guid columns above hold values.
        /// </summary>
        public Tafsil TafsilItem { get; set; }
        public Moein MoeinItem { get; set; }
        public Tafsil B1TafsilItem { get; set; }
        public Tafsil B2TafsilItem { get; set; }
        public Tafsil B3TafsilItem { get; set; }
        public Tafsil B4TafsilItem { get; set; }
        public Moein B1MoeinItem { get; set; }
        public Moein B2MoeinItem { get; set; }
        public Moein B3MoeinItem { get; set; }
        public Moein B4MoeinItem { get; set; }
        public Tafsil Hazine1TafsilItem { get; set; }
        public Tafsil Hazine2TafsilItem { get; set; }
        public Tafsil Hazine3TafsilItem { get; set; }
        public Tafsil Hazine4TafsilItem { get; set; }
        public Moein Hazine1MoeinItem { get; set; }
        public Moein Hazine2MoeinItem { get; set; }
        public Moein Hazine3MoeinItem { get; set; }
        public Moein Hazine4MoeinItem { get; set; }
        public Tafsil TaxTafsilItem { get; set; }
        public Moein TaxMoeinItem { get; set; }
        public Tafsil AvarezTafsilItem { get; set; }
        public Moein AvarezMoeinItem { get; set; }
        public Tafsil FareTafsilItem { get; set; }
        public Moein FareMoeinItem { get; set; }
        public Cashier CashierItem { get; set; }
        public Pardakht PardakhtItem { get; set; }
        public Reception ReceptionItem { get; set; }
        public Moein ProductMoeinItem { get; set; }
        public Tafsil ProductTafsilItem { get; set; }
        public Moein DiscountMoeinItem { get; set; }
        public Tafsil DiscountTafsilItem { get; set; }
        public Moein ServiceMoeinItem { get; set; }
        public SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon.CouponDiscount CouponDiscount { get; set; }
        /// <summary>
        /// These collections have no initializer. A new Order has null collections, so a caller
        /// adding detail rows or logs must assign a collection first.
        /// </summary>
        public ICollection<OpenInvoiceOrderRelation> OrderRelation { get; set; }
        // The tax-office send log of this order (Add_TaxOrderLog; TaxOrderLog.OrderGuid/OrderItem).
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass.TaxOrderLog> TaxOrderLog { get; set; }
        public ICollection<PlacementOrderRelation> PlacementOrderRelation { get; set; }
        public ICollection<SanadStatusLog> OrderStatusLog { get; set; }
        public ICollection<OrderDetail> OrderDetailItem { get; set; }
        public ICollection<LotteryScore> LotteryScores { get; set; }
        public ICollection<Receipt> Receipts { get; set; }
        public ICollection<TempBill> TempBills { get; set; }
        public ICollection<Resid> Resid { get; set; }
        public ICollection<BillDetail> BillDetail { get; set; }
        // Relations 001's model maps on Order (reservations, depot receipts, price level by PriceTypeGuid).
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass.Reservation> Reservation { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass.ReservationDetail> ReservationDetail { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceipt> DepotReceipts { get; set; }
        public SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceLevel ProductPriceLevel { get; set; }

        /// <summary>
        /// Builds a BarcodeCreator from format, Contorol, ZaribRial, cashierCode and this order's
        /// Id2, Sum and Date, with zero in its fourth and ninth arguments. It returns
        /// BarcodeCreator.TotalBarcode().
        /// </summary>
        public string TotalBarcode(bool BarcodeTotalEnable, string format, string Contorol, double ZaribRial, string cashierCode, string tranName)
        {
            // The order's Sum, not TotalSum, reaches the barcode, and Date arrives already clamped
            // by its setter.
            var bp = new BarcodeCreator(format, Contorol, ZaribRial, 0, Id2, Sum, Date, cashierCode, 0);
            return bp.TotalBarcode();
        }
    }
}
