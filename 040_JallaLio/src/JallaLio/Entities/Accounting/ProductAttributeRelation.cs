/*
 * Maps an Acc_ProductAttributeRelation row that joins one Product to one ProductAttributeValue.
 * The row keeps both Guids, optional MetaData and virtual references to each side.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_ProductAttributeRelation")]
public class ProductAttributeRelation : IProductAttributeRelation
{
    /// <summary>
    /// No property carries [Key], so the key of this join row is not declared in the class itself.
    /// </summary>
    public Guid ProductGuid { get; set; }

    public Guid AttributeValueGuid { get; set; }

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion

    #region Navigation

    public virtual Product Product { get; set; } = null!;

    public virtual ProductAttributeValue ProductAttributeValue { get; set; } = null!;


    #endregion
}
