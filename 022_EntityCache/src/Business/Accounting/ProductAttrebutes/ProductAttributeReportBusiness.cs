/*
 * Read row for a product attribute: its Guid, name, slug, display order, status and modification
 * time.
 */
using System;
using System.Text.Json.Serialization;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Business.Accounting.ProductAttrebutes;

public class ProductAttributeReportBusiness : IProductAttribute
{
    #region Props
    public Guid Guid { get; set; }

    public string Name { get; set; }

    public string Slug { get; set; }

    public short Ordinal { get; set; }

    public DateTime Modified { get; set; }

    public bool Status { get; set; }

    /// <summary>
    /// System.Text.Json neither writes nor reads IsChecked, so it holds only in-memory state.
    /// </summary>
    [JsonIgnore]
    public bool IsChecked { get; set; }
    #endregion Props

    #region Functions

    public ProductAttributeReportBusiness()
    {
    }

    #endregion Functions
}
