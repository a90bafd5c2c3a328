using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_Message_WriteMemoryBusiness records, served by the database repository and by
    /// the cache repository over it.
    /// </summary>
    public interface IScale_Message_WriteMemoryRepository : IRepository<Scale_Message_WriteMemoryBusiness>
    {
    }
}
