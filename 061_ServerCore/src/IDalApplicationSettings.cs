/*
 * Declares per-department storage of WebApplicationSetting entries: a batch save reporting only a
 * bool, a lookup by Name, and a read by modification time that may return null.
 */
namespace Server.Core
{
    public interface IDalApplicationSettings
    {


        Task<bool> SaveAsync(short DepId, List<WebApplicationSetting> lst, CancellationToken token);
        Task<WebApplicationSetting?> LoadDataAsync(short DepId, string Name);
        Task<List<WebApplicationSetting>?> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken = default);
    }
}
