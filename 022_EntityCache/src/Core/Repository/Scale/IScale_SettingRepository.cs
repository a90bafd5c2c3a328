using EntityCache.Business.Scale;

namespace EntityCache.Core.Repository.Scale
{
    /// <summary>
    /// Guid-keyed store of Scale_SettingBusiness records, served by the database repository.
    /// </summary>
    public interface IScale_SettingRepository : IRepository<Scale_SettingBusiness>
    {
    }
}
