/*
 * Holds one order's columns as plain settable properties, for reading in lists and reports; it
 * does no loading or saving itself. The constructor stores only the context key, and every other
 * value is filled in afterwards. Three members add behaviour: setting Tafsil also copies its Guid
 * into TafsilGuid, TafsilName picks a display name from CustomerFullName or the Tafsil record, and
 * TemplateGuid always returns the order's own Guid. AutoTitle turns the action, the factor type
 * and Id2 into a short caption.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business
{
    /// <summary>
    /// Read-side row of a sales/purchase order (factor) for lists and reports: the order's own
    /// columns with its totals and the names of its customer and marketer already worked out.
    /// Changes go through the full OrderBusiness of the same Guid.
    /// </summary>
    public class OrderReportBusiness : IOrder, IHasContext, IEntityAttachment
    {
        /// <summary>
        /// Only ContextGuid is set here, so every other property keeps its type default
        /// (Guid.Empty, null, 0, false, the first enum value) until a caller assigns it.
        /// </summary>
        public OrderReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The setter is public, so the context can be swapped after construction; nothing here
        /// checks that it matches the Tafsil record's context.
        /// </summary>
        public string ContextGuid { get; set; }
        // Members the order repository's mapper and report reader (001) fill.
        private EntityCache.Business.Accounting.TafsilBusiness _tafsil;
        /// <summary>The customer's record; setting it sets TafsilGuid as well.</summary>
        public EntityCache.Business.Accounting.TafsilBusiness Tafsil { get => _tafsil; set { _tafsil = value; if (value != null) TafsilGuid = value.Guid; } }
        public decimal TafsilAccount { get; set; }
        public Guid CustomerGroupGuid { get; set; }
        public decimal AttachmentSum { get; set; }
        public decimal TaxImpact { get; set; }
        public Guid? CashBackCouponGuid { get; set; }
        public bool IsCashBackProgressed { get; set; }
        public Guid? ServiceMoeinGuid { get; set; }
        public DateTime? ValidityDate { get; set; }
        /// <summary>The Guid the user's template lists (UserSettings.Order*TemplateGuidList) hold: the order's own.</summary>
        public Guid TemplateGuid => Guid;
        /// <summary>Set when the order is in the current user's template list of its type.</summary>
        public bool TemplateStatus { get; set; }
        /// <summary>تیک ردیف در فهرست فاکتورها (انتخاب برای چاپ، ابطال، پیوست ...)</summary>
        public bool IsChecked { get; set; }
        /// <summary>اسناد دریافت/پرداختی که به این فاکتور پیوند خورده اند</summary>
        public System.Collections.Generic.List<WebTableRelationShip> LinkedSanad { get; set; }
        /// <summary>
        /// Stored separately from PriceType further down; setting one never changes the other.
        /// </summary>
        public Guid? PriceTypeGuid { get; set; }

        /// <summary>
        /// These tax-submission fields are plain storage with no checks, so a result and its
        /// message or reference number can disagree if they are filled inconsistently.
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
        /// <summary>
        /// DateUtc, Date, DateSabt and DateSh are four separate values, and nothing in this class
        /// converts or syncs one from another.
        /// </summary>
        public DateTime? DateUtc { get; set; }
        public Guid? AghsatGuid { get; set; }
        public string AndroidIme { get; set; }
        public decimal AfterAccount { get; set; }
        public long AndroidImeLong { get; set; }
        public decimal Avarez { get; set; }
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
        public DateTime DateSabt { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Assigning TafsilGuid directly does not touch the Tafsil record. Assigning Tafsil = null
        /// leaves the previous TafsilGuid in place, so the two can drift apart.
        /// </summary>
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// AutoTitle shows this number in its parentheses, not Guid.
        /// </summary>
        public int Id2 { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string HostRefrenced { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// TafsilName falls back to the Tafsil record only when this is null or empty. A value of
        /// only spaces still counts as a name and is returned as it is.
        /// </summary>
        public string CustomerFullName { get; set; }
        /// <summary>The customer's name (the attachment detail shows it as the document's party).</summary>
        public string TafsilName => string.IsNullOrEmpty(CustomerFullName) ? _tafsil?.Name : CustomerFullName;
        /// <summary>
        /// Plain text with no link to Date, so an empty or stale value is not caught here.
        /// </summary>
        public string DateSh { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public string Description { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountRows { get; set; }
        /// <summary>
        /// AutoTitle reads the display name of this value, so an unset order shows the first enum
        /// member's display name.
        /// </summary>
        public Document FactorType { get; set; }
        public short DailyFactorNo { get; set; }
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
        public EnPriceType PriceType { get; set; }
        public short PrintCount { get; set; }
        public DateTime? PrintDate { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public SanadSt SanadSt { get; set; }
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
        public string CustName { get; set; }
        public string CustFamily { get; set; }
        public string CustMobile { get; set; }
        public string CustAddress { get; set; }
        public string CustZipCode { get; set; }
        public string CustTell { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public string SellerFactorNo { get; set; }
        public DateTime? TransferDate { get; set; }
        public Guid ProductMoeinGuid { get; set; }
        public Guid? ProductTafsilGuid { get; set; }
        public Guid DiscountMoeinGuid { get; set; }
        public Guid? DiscountTafsilGuid { get; set; }
        public int AttachmentNo { get; set; }
        public short StatusId { get; set; }
        public Guid? IntroductionMethodGuid { get; set; }
        public DateTime? TasvieDate { get; set; }
        public DateTime? TasvieDateMoaser { get; set; }
        /// <summary>
        /// A plain value; nothing in this class updates it when other properties change.
        /// </summary>
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// TemplateGuid reads this property on every access, so the two are always equal and
        /// changing Guid also changes what the template lists match.
        /// </summary>
        public Guid Guid { get; set; }
        public int SanadNo { get; set; }

        /// <summary>
        /// Builds the action's display name, then the factor type's display name, then Id2 in
        /// parentheses, with single spaces between them. For example, Id2 = 42 gives
        /// "&lt;action&gt; &lt;factor type&gt; (42)". When Id2 is unset, the parentheses hold 0.
        /// </summary>
        public string AutoTitle(ENAction act)
            => $"{act.GetDisplay()} {FactorType.GetDisplay()} ({Id2})";
    }
}
