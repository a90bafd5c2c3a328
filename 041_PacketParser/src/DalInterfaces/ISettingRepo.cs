/*
 * Repository contract for key/value settings that also extends IHasContext. It reads a value
 * string and saves one, and each call takes the connection string explicitly alongside the key.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System.Threading.Tasks;
using System.Threading;

namespace PacketParser.DalInterfaces
{
    public interface ISettingRepo : IHasContext
    {
        Task<string> GetValueAsync(string connectionString, string key, CancellationToken token);
        Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString, string key, string value, CancellationToken token);
    }
}
