/*
 * Flat read row that pairs one attribute value with its attribute's name and order, plus a checked
 * flag. GetMasterAsync loads the attribute itself by MasterGuid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.ProductAttrebutes;

public class ProductAttributeValueReportBusiness
{
    #region Props

    public Guid ValueGuid { get; set; }

    public Guid MasterGuid { get; set; }

    public string Value { get; set; }

    public string AttributeName { get; set; }

    public bool IsChecked { get; set; }

    /// <summary>
    /// An attribute name "Color" and a value "Red" give "Color - Red"; a null part concatenates as
    /// empty text.
    /// </summary>
    public string NameForDisplay => AttributeName + " - " + Value;

    // The names the product variation code reads the same row under.
    public Guid AttributeValueGuid => ValueGuid;
    public Guid GroupGuid => MasterGuid;
    public string Name => Value;
    /// <summary>Display order of the row's attribute (the attribute's Ordinal).</summary>
    public short Ordinal { get; set; }

    public string ContextGuid { get; set; }

    #endregion Props

    #region Functions

    public ProductAttributeValueReportBusiness(string contextGuid)
    {
        this.ContextGuid = contextGuid;
    }

    /// <summary>
    /// Each call goes back to ProductAttributeBusiness.GetAsync; the result is not kept.
    /// </summary>
    public Task<ProductAttributeBusiness> GetMasterAsync(CancellationToken token = default, string tranName = "")
    {
        return ProductAttributeBusiness.GetAsync(this.ContextGuid, this.MasterGuid, token, tranName);
    }

    #endregion Functions
}
