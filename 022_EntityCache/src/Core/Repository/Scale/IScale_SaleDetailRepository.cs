using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_SaleDetailBusiness records, served by the database repository and by
    /// the cache repository over it.
    /// </summary>
    public interface IScale_SaleDetailRepository : IRepository<Scale_SaleDetailBusiness>
    {
    }
}
