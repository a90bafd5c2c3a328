using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_SellDetailBusiness records, served by the database repository.
    /// </summary>
    public interface IScale_SellDetailRepository : IRepository<Scale_SellDetailBusiness>
    {
    }
}
