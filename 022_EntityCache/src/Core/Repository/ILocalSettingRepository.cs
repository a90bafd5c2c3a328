/*
 * Extends the INoGuidRepository contract for LocalSettingBusiness with name-keyed save, removal
 * and lookup. The value is passed and returned as a plain string rather than a
 * LocalSettingBusiness. Get is the blocking twin of GetAsync.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;

namespace EntityCache.Core.Repository
{
    public interface ILocalSettingRepository  : INoGuidRepository<LocalSettingBusiness>
    {
        Task<ReturnedSaveFuncInfo> RemoveAsync(string name, short tryCount, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, short tryCount, CancellationToken token, string tranName);
        Task<string> GetAsync(string name, CancellationToken token, string tranName);

        string Get(string name, CancellationToken token, string tranName);
    }
}
