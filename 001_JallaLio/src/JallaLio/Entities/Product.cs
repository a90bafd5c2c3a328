/*
 * Maps the Acc_Product table: catalogue text, pricing percentages, physical size, stock and tax
 * settings, delivery-tracking fields and a large set of navigation collections into stock,
 * production, pricing and accounting tables. Required and MaxLength attributes set which columns
 * are non-nullable and how long the string columns can be. Most navigations are virtual, so EF
 * Core lazy-loading proxies can fill them when they are enabled. The last few are plain properties
 * that load only through Include or explicit loading.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Details;
using JallaLio.Entities.Global;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Tax;

namespace JallaLio.Entities
{
    [Table("Acc_Product")]
    public partial class Product : IProduct, IDeliverableEntity
    {
        /// <summary>
        /// Guid is the primary key, so each product's identity is a caller-assigned or generated
        /// Guid rather than Code.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        [StringLength(100)]
        public bool AutoSellSt { get; set; }
        public decimal BPercent1 { get; set; }
        public decimal BPercent2 { get; set; }
        public decimal BPercent3 { get; set; }
        public decimal BPercent4 { get; set; }
        public long Code { get; set; }
        /// <summary>
        /// NotMapped keeps this flag out of the table, and the private setter means only the class
        /// itself can change it.
        /// </summary>
        [NotMapped]
        public bool IsDisposed { get; private set; }
        public DateTime CreateDate { get; set; }
        [Required]
        public string Description { get; set; }
        public decimal DiscountPercent { get; set; }

        public string FullContent { get; set; }
        public decimal Height { get; set; }
        /// <summary>
        /// IdProduct must be present and is limited to 200 characters, both checked by EF Core
        /// validation and enforced by the column definition.
        /// </summary>
        [Required]
        [MaxLength(200)]
        public string IdProduct { get; set; }
        public bool IsTax { get; set; }

        public string Tags { get; set; }
        public EnProductType Type { get; set; }
        public bool IsSerial { get; set; }

        public decimal KardexPrice { get; set; }
        public string Keywords { get; set; }

        public string MetaDesc { get; set; }

        /// <summary>
        /// Stored as the enum's underlying value, like the other enum-typed properties of this
        /// class.
        /// </summary>
        public ProductMojodiSt Mojodi { get; set; }
        
        [Required]
        public string Name { get; set; }

        public string OtherPics { get; set; }
        

        [Required]
        public string Pic { get; set; }

        public string QuickText { get; set; }
        
        public bool ScaleSt { get; set; }

        public decimal Score { get; set; }

        public bool Special { get; set; } 

        public bool Status { get; set; }

        public decimal V2Qt { get; set; }
        public decimal V3Qt { get; set; }
        public decimal V4Qt { get; set; }

        /// <summary>
        /// Getter-only and NotMapped: it can be assigned only in a constructor and is never read
        /// from or written to the table.
        /// </summary>
        [NotMapped]
        public string VahedName { get; }

        public PayementType PayementType { get; set; }
        /// <summary>
        /// Sku and Slug are both required and capped at 100 characters.
        /// </summary>
        [MaxLength(100)]
        [Required]
        public string Sku { get; set; }
        [MaxLength(100)]
        [Required]
        public string Slug { get; set; }

        public decimal Width { get; set; }
        public decimal Weight { get; set; }

        /// <summary>
        /// GuidVahed is a non-nullable Guid, so it always holds a value (Guid.Empty when unset),
        /// while V2Guid to V4Guid may be null.
        /// </summary>
        public Guid GuidVahed { get; set; }
        public Guid? V2Guid { get; set; }
        public Guid? V3Guid { get; set; }
        public Guid? V4Guid { get; set; }

        /// <summary>
        /// Required, so an empty string is accepted but null is not.
        /// </summary>
        [Required]
        public string ImageList { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; } 
        /// <summary>
        /// The explicit zero only restates the default for decimal.
        /// </summary>
        public decimal OrderPoint { get; set; } = 0;
        public Guid? MasterGuid { get; set; }
        public Guid? TolidFormulaGuid { get; set; }
        public int Version { get; set; }
        public DateTime? SendToServerDate { get; set; }
        public decimal Length { get; set; }
        public EnProductIndex IndexingType { get; set; }

        /// <summary>
        /// Virtual so a lazy-loading proxy can override it; the same applies to every virtual
        /// collection below.
        /// </summary>
        public virtual ICollection<ProductAttributeRelation> ProductAttributeRelations { get; set; }
        public EnProductKind Kind { get; set; }
        public bool IsDependentOnCurrency { get; set; }
        public Guid? TaxGuid { get; set; } 


        public virtual ICollection<DepEnteghalDet> DepEnteghalDets { get; set; }
        public virtual ICollection<PrdAnbarRelation> PrdAnbarRelations { get; set; }
        /// <summary>
        /// Both discount bounds are nullable, so either end of the range can be left open.
        /// </summary>
        public DateTime? DiscountStartDate { get; set; }
        public DateTime? DiscountEndDate { get; set; }
        public decimal DiscountPrice { get; set; }
        

        public virtual ICollection<OrderDetail> OrderDetails { get; set; }
        public string DecimalMetaData { get; set; }
        /// <summary>
        /// MappId is optional but capped at 500 characters.
        /// </summary>
        [MaxLength(500)]
        public string MappId { get; set; }
        [Required]
        public string NameForDisplay { get; set; }
        /// <summary>
        /// Nullable, so a product can have no default variable.
        /// </summary>
        public Guid? DefaultVariable { get; set; }



        #region Navigation


        /// <summary>
        /// Each virtual navigation here is loaded on first access only when lazy-loading proxies
        /// are configured; otherwise it stays null until included.
        /// </summary>
        public virtual ICollection<Resid> Resid { get; set; }
        public virtual ICollection<PrdTechnical> Technicals { get; set; }
        public virtual ICollection<Barcode> Barcodes { get; set; }
        public virtual ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        public virtual ICollection<Kardex> Kardexes { get; set; }
        public virtual ICollection<TolidExport> TolidExport { get; set; }
        public virtual ICollection<TolidFormulaExport> TolidFormulaExport { get; set; }
        public virtual ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; }
        public virtual ICollection<PrdAnbarGardaniDet> AnbarGardani { get; set; }
        public virtual ICollection<TolidMavad> TolidMavad { get; set; }
        public virtual ICollection<TolidSummaryDetail> TolidSummaryDetail { get; set; }

        // Navigation properties
        public virtual ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad.ViewSanadDetailCover> ViewSanadDetailCover { get; set; }
        public virtual TolidFormula TolidFormulaItem { get; set; }
        public virtual ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductPriceUpdate> Updates { get; set; }
        public virtual ICollection<LastPrice> LastPrice { get; set; }
        public virtual ICollection<PrdSerial> Serials { get; set; }
        public virtual ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductDecimalRelation> ProductPrices { get; set; }
        public virtual ICollection<Accounting.Selection.ProductGroupRelation> ProductGroupRelations { get; set; }
        public virtual ICollection<ServiceReceiptDetailRelation> ServiceRecieptDetail { get; set; }
        public virtual ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass.OrderDetailCouponCalculation> OrderDetailCouponCalculation { get; set; }
        public virtual ICollection<DepotReceiptDetail> DepotReceiptDetail { get; set; }

        /// <summary>
        /// These last four navigations are not virtual, so even with proxies enabled they load only
        /// through Include or explicit loading.
        /// </summary>
        public ICollection<TempBarcodePrint> TempBarcodePrint { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation> ProductPriceRelation { get; set; }

        /// <summary>
        /// Pairs with ProductVahed.Products, which gives each product one VahedItem reference and
        /// each ProductVahed many products.
        /// </summary>
        public ProductVahed VahedItem { get; set; }
        public TaxClass TaxItem { get; set; }

        #endregion
    }
}
