/*
 * Maps the Acc_Product table: a product row with identity, text, pricing, size and stock columns,
 * plus navigation collections to the many tables that reference it. Pricing is stored as flat
 * numbered columns: Buy1 to Buy3 and BuyLast, BPercent1 to BPercent4, and eight sell tiers, each
 * spread over Sell, SellQt, SellKasr and SellSood columns. No link between these columns is
 * enforced here. Three optional V2Guid to V4Guid references with matching V2Qt to V4Qt quantities
 * sit beside the required GuidVahed. The class carries no logic of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Entities.Accounting.Tolid;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_Product")]
public class Product : IProduct, IProductCompact
{
    #region database properties

    /// <summary>
    /// Guid is the key; Code and IdProduct are ordinary columns, and no uniqueness is declared on
    /// them in this class.
    /// </summary>
    [Key]      public Guid Guid { get; set; }
    public DateTime Modified { get; set; }

    [StringLength(100)]
    public bool AutoSellSt { get; set; }

    public decimal BPercent1 { get; set; }

    public decimal BPercent2 { get; set; }

    public decimal BPercent3 { get; set; }

    public decimal BPercent4 { get; set; }

    public decimal Buy1 { get; set; }

    public decimal Buy2 { get; set; }

    public decimal Buy3 { get; set; }

    public decimal BuyLast { get; set; }

    public long Code { get; set; }

    [NotMapped]
    public bool IsDisposed { get; private set; }

    public DateTime CreateDate { get; set; }

    [Required]
    public string Description { get; set; }

    public decimal DiscountPercent { get; set; }

    public string FullContent { get; set; }

    public decimal Height { get; set; }

    /// <summary>
    /// Limits the column to 200 characters and, together with [Required], makes it non-nullable.
    /// </summary>
    [Required]
    [MaxLength(200)]
    public string IdProduct { get; set; }

    public bool IsTax { get; set; }

    public string Tags { get; set; }

    public EnProductType Type { get; set; }

    public bool IsSerial { get; set; }

    /// <summary>
    /// KardexPrice is stored as given; this class does not compute it from the Kardexes collection.
    /// </summary>
    public decimal KardexPrice { get; set; }

    public string Keywords { get; set; }

    public string MetaDesc { get; set; }

    public ProductMojodiSt Mojodi { get; set; }

    [Required]
    public string Name { get; set; }

    public string OtherPics { get; set; }

    [Required]
    public string Pic { get; set; }

    public string QuickText { get; set; }

    public bool ScaleSt { get; set; }

    public decimal Score { get; set; }

    /// <summary>
    /// Sell1 through Sell8 pair by number with SellNQt, SellKasrN and SellSoodN, so adding a tier
    /// means adding all four columns.
    /// </summary>
    public decimal Sell1 { get; set; }

    public decimal Sell1Qt { get; set; }

    public decimal Sell2 { get; set; }

    public decimal Sell2Qt { get; set; }

    public decimal Sell3 { get; set; }

    public decimal Sell3Qt { get; set; }

    public decimal Sell4 { get; set; }

    public decimal Sell4Qt { get; set; }

    public decimal Sell5 { get; set; }

    public decimal Sell5Qt { get; set; }

    public decimal Sell6 { get; set; }

    public decimal Sell6Qt { get; set; }

    public decimal Sell7 { get; set; }

    public decimal Sell7Qt { get; set; }

    public decimal Sell8 { get; set; }

    public decimal Sell8Qt { get; set; }

    public decimal SellKasr1 { get; set; }

    public decimal SellKasr2 { get; set; }

    public decimal SellKasr3 { get; set; }

    public decimal SellKasr4 { get; set; }

    public decimal SellKasr5 { get; set; }

    public decimal SellKasr6 { get; set; }

    public decimal SellKasr7 { get; set; }

    public decimal SellKasr8 { get; set; }

    public decimal SellSood1 { get; set; }

    public decimal SellSood2 { get; set; }

    public decimal SellSood3 { get; set; }

    public decimal SellSood4 { get; set; }

    public decimal SellSood5 { get; set; }

    public decimal SellSood6 { get; set; }

    public decimal SellSood7 { get; set; }

    public decimal SellSood8 { get; set; }

    public bool Special { get; set; }

    public bool Status { get; set; }

    /// <summary>
    /// T1 to T8 are required, so each must hold a string, even an empty one, before the row can be
    /// saved.
    /// </summary>
    [Required]
    public string T1 { get; set; }

    [Required]
    public string T2 { get; set; }

    [Required]
    public string T3 { get; set; }

    [Required]
    public string T4 { get; set; }

    [Required]
    public string T5 { get; set; }

    [Required]
    public string T6 { get; set; }

    [Required]
    public string T7 { get; set; }

    [Required]
    public string T8 { get; set; }

    /// <summary>
    /// V2Qt, V3Qt and V4Qt are plain decimals while V2Guid to V4Guid are nullable, so a quantity
    /// can be stored for a slot with no Guid set.
    /// </summary>
    public decimal V2Qt { get; set; }

    public decimal V3Qt { get; set; }

    public decimal V4Qt { get; set; }

    [NotMapped]
    public string VahedName { get; }

    public PayementType PayementType { get; set; }

    /// <summary>
    /// Sku and Slug are each limited to 100 characters and non-nullable.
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
    /// GuidGroup and GuidVahed are non-nullable, unlike MasterGuid and TolidFormulaGuid below,
    /// which may be null.
    /// </summary>
    public Guid GuidGroup { get; set; }

    public Guid GuidVahed { get; set; }
    public Guid? V2Guid { get; set; }

    public Guid? V3Guid { get; set; }
    public Guid? V4Guid { get; set; }

    [Required]
    public string ImageList { get; set; }

    /// <summary>
    /// This is the same delivery column group as on Pardakht, ProductGroup and ProductVahed.
    /// </summary>
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    /// <summary>
    /// OrderPoint, Length and RegularPrice are plain decimals with no range checks, so zero or
    /// negative values are kept as set.
    /// </summary>
    public decimal OrderPoint { get; set; }
    public Guid? MasterGuid { get; set; }
    public Guid? TolidFormulaGuid { get; set; }
    /// <summary>
    /// Version is a plain int column; no concurrency token attribute is set on it in this class.
    /// </summary>
    public int Version { get; set; }
    public DateTime? SendToServerDate { get; set; }
    public decimal Length { get; set; }
    public decimal RegularPrice { get; set; }
    public EnProductIndex IndexingType { get; set; }
    public EnProductKind Kind { get; set; }

    #endregion

    #region navigation

    /// <summary>
    /// Only this navigation is virtual, so only it can be overridden by a lazy-loading proxy if one
    /// is in use; the others are null! placeholders that stay null until loaded or assigned.
    /// </summary>
    public virtual ICollection<ProductAttributeRelation> ProductAttributeRelations { get; set; }
    public ICollection<DepEnteghalDet> DepEnteghalDets { get; set; } = null!;
    public ICollection<PrdAnbarRelation> PrdAnbarRelations { get; set; } = null!;
    public ICollection<JallaLio.Entities.Details.OrderDetail> OrderDetails { get; set; } = null!;
    public ICollection<Resid> Resid { get; set; } = null!;
    public ICollection<Barcode> Barcodes { get; set; } = null!;
    public ICollection<GardeshTafsil> GardeshTafsils { get; set; } = null!;
    public ICollection<Kardex> Kardexes { get; set; } = null!;
    public ICollection<TolidExport> TolidExport { get; set; } = null!;
    public ICollection<TolidFormulaExport> TolidFormulaExport { get; set; } = null!;
    public ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; } = null!;
    public ICollection<PrdTechnical> Technicals { get; set; } = null!;
    public ICollection<PrdAnbarGardaniDet> AnbarGardani { get; set; } = null!;
    public ICollection<TolidMavad> TolidMavad { get; set; } = null!;
    public ICollection<TolidSummaryDetail> TolidSummaryDetail { get; set; } = null!;
    public ICollection<ViewSanadDetailCover> ViewSanadDetailCover { get; set; } = null!;
    public TolidFormula TolidFormulaItem { get; set; } = null!;
    public ICollection<ProductPriceUpdate> Updates { get; set; } = null!;
    public ICollection<PrdSerial> Serials { get; set; } = null!;
    public ICollection<ProductDecimalRelation> ProductPrices { get; set; } = null!;
    public ICollection<ProductGroupRelation> ProductGroupRelations { get; set; } = null!;
    public ICollection<LastPrice> LastPrice { get; set; } = null!;
    public ICollection<ServiceReceiptDetailRelation> ServiceRecieptDetail { get; set; } = null!;
    public ICollection<ProductCouponRelation> ProductCouponRelation { get; set; } = null!;
    /// <summary>
    /// ProductVahed and ProductGroup each declare a Products collection of this type.
    /// </summary>
    public ProductVahed VahedItem { get; set; } = null!;
    public ProductGroup GroupItem { get; set; } = null!;

    #endregion
}
