using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_ScaleWeightBusiness records, served by the database repository and by
    /// the cache repository over it.
    /// </summary>
    public interface IScale_ScaleWeightRepository : IRepository<Scale_ScaleWeightBusiness>
    {
    }
}
