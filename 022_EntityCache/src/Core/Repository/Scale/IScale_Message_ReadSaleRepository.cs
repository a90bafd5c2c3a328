using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_Message_ReadSaleBusiness records, served by the database repository and by
    /// the cache repository over it.
    /// </summary>
    public interface IScale_Message_ReadSaleRepository : IRepository<Scale_Message_ReadSaleBusiness>
    {
    }
}
