/*
 * Maps an Acc_ProductAttribute row, a named attribute of at most 500 characters with an Ordinal
 * position and a Status flag. It also carries delivery fields and the ProductAttributeValue
 * entries that belong to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_ProductAttribute")]
public class ProductAttribute : IProductAttribute
{
    [Key] public Guid Guid { get; set; }

    [Required]
    [MaxLength(500)]
    public string Name { get; set; } = null!;

    /// <summary>
    /// Ordinal is a short, so it holds values from -32768 to 32767; nothing here keeps it unique
    /// across attributes.
    /// </summary>
    public short Ordinal { get; set; }

    #region Implementation of IHasModified

    public DateTime Modified { get; set; }

    #endregion

    #region Implementation of IHasStatus

    public bool Status { get; set; }

    #endregion

    #region Implementation of IDeliverableEntity

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }

    public int DeliveryId { get; set; }

    public string? DeliveryMessage { get; set; }

    public string? DeliveryShortMessage { get; set; }

    public string? HostRefrenced { get; set; }

    #endregion

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion

    #region Navigation

    /// <summary>
    /// Virtual so that proxies Entity Framework may generate can override it; the collection is
    /// null on a new instance until it is loaded or assigned.
    /// </summary>
    public virtual ICollection<ProductAttributeValue> ProductAttributeValues { get; set; } = null!;


    #endregion
}
