using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    /// <summary>
    /// One key/value row of the local settings store (LocalSettingPersistenceRepository), and the
    /// static readers that look a setting up through the cache's ILocalSetting repository.
    /// </summary>
    public partial class LocalSettingBusiness : IHasContext
    {
        public LocalSettingBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
