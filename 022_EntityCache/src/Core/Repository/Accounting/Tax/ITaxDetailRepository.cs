using EntityCache.Business.Accounting.Tax;

namespace EntityCache.Core.Repository.Accounting.Tax
{
    /// <summary>
    /// Detail rows of a tax class, saved, read and removed by their tax class's Guid.
    /// </summary>
    public interface ITaxDetailRepository : IPersistenceMasterRepository<TaxDetailBusiness>
    {
    }
}
