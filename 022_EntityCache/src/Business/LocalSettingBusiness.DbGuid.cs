using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class LocalSettingBusiness
    {
        /// <summary>
        /// The database guid stored under "DbGuid"; Guid.Empty when it is missing or unreadable.
        /// </summary>
        public static async Task<Guid> GetDbGuidAsync(string context, CancellationToken cancellationToken = default, string tranName = "")
        {
            var repo = ClsCache.GetCache(context)?.CacheRepository?.ILocalSetting;
            if (repo == null)
                return Guid.Empty;
            var value = await repo.GetAsync("DbGuid", cancellationToken, tranName);
            return Guid.TryParse(value, out var guid) ? guid : Guid.Empty;
        }
    }
}
