using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_LogBusiness records, served by the database repository.
    /// </summary>
    public interface IScale_LogRepository : IRepository<Scale_LogBusiness>
    {
    }
}
