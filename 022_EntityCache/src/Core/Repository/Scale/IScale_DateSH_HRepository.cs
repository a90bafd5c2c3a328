using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_DateSH_HBusiness records, served by the database repository and by
    /// the cache repository over it.
    /// </summary>
    public interface IScale_DateSH_HRepository : IRepository<Scale_DateSH_HBusiness>
    {
    }
}
