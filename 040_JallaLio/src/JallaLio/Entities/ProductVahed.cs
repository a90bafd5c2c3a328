/*
 * Maps the Acc_ProductVahed table: a named record with Description, Status, the shared delivery
 * columns, a DecimalSales flag and an optional TaxUnitGuid. It also carries collections of the
 * rows that refer to it, including Product through its Products collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_ProductVahed")]
public class ProductVahed : IPrdVahed
{
    #region database properties

    /// <summary>
    /// Both strings are [Required], so they map to non-nullable columns and must be set, even to an
    /// empty string, before saving.
    /// </summary>
    [Required]            public string Description { get; set; }

    [Required]            public string Name { get; set; }

    public bool Status { get; set; }

    [Key]          public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    public bool DecimalSales { get; set; }
    /// <summary>
    /// Nullable, so a record can be saved with no TaxUnitGuid.
    /// </summary>
    public Guid? TaxUnitGuid { get; set; }
    #endregion
    #region navigation

    /// <summary>
    /// All navigation collections are null at runtime until loaded or assigned; null! only silences
    /// the compiler warning.
    /// </summary>
    public ICollection<DepEnteghalDet> DepEnteghalDets { get; set; } = null!;
    public ICollection<OrderDetail> OrderDetailItem { get; set; } = null!;
    public ICollection<GardeshTafsil> GardeshTafsils { get; set; } = null!;
    public ICollection<TolidExport> TolidExport { get; set; } = null!;
    public ICollection<TolidFormulaExport> TolidFormulaExport { get; set; } = null!;
    public ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; } = null!;
    public ICollection<TolidMavad> TolidMavad { get; set; } = null!;
    public ICollection<Product> Products { get; set; } = null!;
    public ICollection<ViewSanadDetailCover> ViewSanadDetailCover { get; set; } = null!;

    #endregion
}
