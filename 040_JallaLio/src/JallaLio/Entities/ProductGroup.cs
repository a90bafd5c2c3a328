/*
 * Maps the Acc_ProductGroup table: a product group with naming, HTML text, code and level columns,
 * an optional ParentGuid, and the shared delivery columns. Modified raises values older than
 * twenty years to that floor. Navigation collections link the group to its products, relations,
 * selected details and placements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Selection;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_ProductGroup")]
public class ProductGroup : Serializable<IPrdGroup>, IPrdGroup
{
    #region database properties

    [NotMapped]
    private DateTime _modified;

    [Key]      public Guid Guid { get; set; }
    /// <summary>
    /// Level, Code and FullCode are independent columns; this class does not derive FullCode from
    /// Code or Level, or check Level against ParentGuid.
    /// </summary>
    public int Level { get; set; }

    [Required]
    public string Slug { get; set; }

    public long Code { get; set; }

    [Required]
    public string Description { get; set; }

    public long FullCode { get; set; }

    public string HtmlFull { get; set; }

    public string HtmlQuick { get; set; }

    [Required]
    public string Name { get; set; }

    [Required]
    public string Pic { get; set; }

    public bool Special { get; set; }

    public bool Status { get; set; }

    public string TechInfoData { get; set; }

    #endregion

    #region distributedData

    public DateTime Modified
    {
        get => _modified;
        // For example, DateTime.MinValue becomes now minus twenty years, while a date from last
        // month is kept unchanged.
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    public EnProductType Type { get; set; }
    /// <summary>
    /// Nullable, so a group may have no parent.
    /// </summary>
    public Guid? ParentGuid { get; set; }

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }

    #endregion

    #region navigation

    public ICollection<Product> Products { get; set; }
    /// <summary>
    /// These start null; Products has no initializer and is also null until loaded or assigned.
    /// </summary>
    public ICollection<ProductGroupRelation> ProductGroupRelations { get; set; } = null!;
    public ICollection<ProductGroupSelectedDetails> ProductGroupSelectedDetails { get; set; } = null!;
    public ICollection<Placement> Placements { get; set; } = null!;

    #endregion
}
