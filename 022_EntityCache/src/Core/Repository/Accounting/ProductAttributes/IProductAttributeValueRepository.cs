using EntityCache.Business.Accounting.ProductAttrebutes;

namespace EntityCache.Core.Repository.Accounting.ProductAttributes
{
    /// <summary>
    /// The values of a product attribute: saved, removed and loaded by the attribute's Guid.
    /// </summary>
    public interface IProductAttributeValueRepository : IPersistenceMasterRepository<ProductAttributeValueBusiness>
    {
    }
}
