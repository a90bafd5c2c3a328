/*
 * Maps one order line to the Acc_OrderDetail table: the product, quantity, prices, discounts, tax,
 * Avarez, cost, fee and profit amounts, plus the guid columns that point at other rows. Guid
 * columns such as MasterGuid, ProductGuid and DepotGuid sit beside navigation properties
 * (OrderItem, ProductItem, DepotItem and others) through which the data layer can load those rows.
 * Two self-references let a line point at a referenced line and at a group line, each with a
 * reverse collection. The only logic is the Modified setter; everything else is plain storage,
 * with some extras kept as raw text columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

namespace JallaLio.Entities.Details
{
    [Table("Acc_OrderDetail")]
    public class OrderDetail : IOrderDetail, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// When assigned through this setter, any value earlier than twenty years before now, such
        /// as an unset DateTime.MinValue, is replaced by DateTime.Now. Later values pass through
        /// unchanged.
        /// </summary>
        public DateTime Modified
        {
            get => _modified;
            set =>
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        /// <summary>
        /// Has no setter and no initializer, so it always reads false. NotMapped keeps it out of
        /// Acc_OrderDetail.
        /// </summary>
        [NotMapped]
        public bool Status { get; }
        public bool ChangeInQuantity { get; set; }
        public int Ordinal { get; set; }
        public Guid ProductGuid { get; set; }
        /// <summary>
        /// Required marks ProductName, and Description below, as non-null for validation and for
        /// the column definition.
        /// </summary>
        [Required]
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal? Price2 { get; set; }
        public Guid DepotGuid { get; set; }
        [Required]
        public string Description { get; set; }
        public decimal Discount { get; set; }
        public Guid? VGuid { get; set; }
        public decimal? V2Qt { get; set; }
        public decimal V2Price { get; set; }
        public string Serial { get; set; }
        public decimal VisitorPrice1 { get; set; }
        public decimal VisitorPrice2 { get; set; }
        public decimal VisitorPrice3 { get; set; }
        public decimal VisitorPrice4 { get; set; }
        public decimal TotalVisitorPrice { get; set; }
        public decimal TotalHazinePrice { get; set; }
        public decimal Tax { get; set; }
        public decimal Avarez { get; set; }
        public decimal RowSum { get; set; }
        public decimal Hazine1Price { get; set; }
        public decimal Hazine2Price { get; set; }
        public decimal Hazine3Price { get; set; }
        public decimal Hazine4Price { get; set; }
        public decimal Hazine5Price { get; set; }
        public Guid? DecimalGuid { get; set; }
        public decimal DecimalQt { get; set; }
        public decimal DecimalPrice { get; set; }
        public string DecimalName { get; set; }
        public decimal DecimalSum { get; set; }
        public EnPriceType PriceType { get; set; }
        public Guid MasterGuid { get; set; }
        public EntityChangeSt OrderDetState { get; set; }
        /// <summary>
        /// SerialzeData is the stored text column and SerialzedData below is an unmapped object;
        /// nothing in this class converts one into the other, so callers must keep them in step.
        /// </summary>
        public string SerialzeData { get; set; }
        [NotMapped]
        public OrderDetailSerializedData SerialzedData { get;set;}
        public decimal TaxPercent { get; set; }
        public decimal AvarezPercent { get; set; }
        public decimal DiscountPercent { get; set; }
        /// <summary>
        /// The Percent fields hold numbers, while this string form is capped at 50 characters.
        /// </summary>
        [MaxLength(50)]
        public string DiscountPercentString { get; set; }
        public Guid? DicountCouponDetailGuid { get; set; }
        public Guid? ReferenceGuid { get; set; }
        // Columns 001's migrations add to Acc_OrderDetail: Add_Fee_and_Profit_to_OrderDetail, Add_IsTaxImpactOnCost_to_Kardex,
        // Add_CostPrice_to_OrderDetail, Add_SteppedDiscount_to_OrderDetail, Improve_Gift (the gifts as JSON).
        [Column(TypeName = "decimal(18, 3)")]
        public decimal FeePrice { get; set; }
        /// <summary>
        /// Like FeePrice, this column is decimal(18, 3), so only three fractional digits survive
        /// storage: 12.3456 is saved as 12.346.
        /// </summary>
        [Column(TypeName = "decimal(18, 3)")]
        public decimal ProfitPrice { get; set; }
        public bool IsTaxImpactOnCost { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal CostPrice { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal TotalCostPrice { get; set; }
        /// <summary>
        /// SteppedDiscount is kept as unparsed text; this class reads nothing from it.
        /// </summary>
        public string SteppedDiscount { get; set; }
        public string GiftDetailList { get; set; }
        public Order OrderItem { get; set; }
        public Product ProductItem { get; set; }
        public Depot DepotItem { get; set; }
        public ProductVahed VahedItem { get; set; }
        public DecimalEntity DecimalItem { get; set; }
        /// <summary>
        /// Reference is the line that ReferenceGuid names, and ReferenceDetail is the reverse side,
        /// holding the lines that point back at this one.
        /// </summary>
        public OrderDetail Reference { get; set; }
        public CouponDiscountDetail Coupon { get; set; }
        public ICollection<OrderDetail> ReferenceDetail { get; set; }
        // Columns 001's migrations add to Acc_OrderDetail (Add_ProductTafsilGuid_to_OrderDetail, Fix_Barcode,
        // Fix_PriceType_in_OrderDetail) and the relations 001's model maps on them.
        public Guid? ProductTafsilGuid { get; set; }
        /// <summary>
        /// GrouppingGuid is nullable, so a line outside any group carries null. Group and
        /// GrouppedDetail below are the two ends of this self-reference.
        /// </summary>
        public Guid? GrouppingGuid { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public Tafsil ProductTafsilItem { get; set; }
        public OrderDetail Group { get; set; }
        public ICollection<OrderDetail> GrouppedDetail { get; set; }
        public SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceLevel ProductPriceLevel { get; set; }
    }
}
