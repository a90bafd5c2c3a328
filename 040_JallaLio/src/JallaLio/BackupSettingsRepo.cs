/*
 * Stores and reads settings for one context by passing each call to
 * LocalSettingPersistenceRepository, along with the context id given when the instance was built.
 * The constructor is private, so instances come only from GetInstance. GetInstance keeps them in a
 * static dictionary keyed by context id, so they last for the life of the process.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.DalInterfaces;
using PacketParser.Enums;
using JallaLio.Persistence.Repositories;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;

namespace JallaLio;

public class BackupSettingsRepo : ISettingRepo, IHasContext
{
    public string ContextGuid { get; private set; }

    private BackupSettingsRepo(string contextGuid)
    {
        ContextGuid = contextGuid;
    }
    static ConcurrentDictionary<string, ISettingRepo> _dic = new ConcurrentDictionary<string, ISettingRepo>();
    /// <summary>
    /// Returns the cached repository for the context id if there is one. Otherwise it builds a new
    /// one and tries to store it, returning that new instance whether or not the add succeeds.
    /// </summary>
    public static ISettingRepo GetInstance(string contextGuid)
    {
        if (_dic.TryGetValue(contextGuid, out var res))
            return res;

        res = new BackupSettingsRepo(contextGuid);
        _dic.TryAdd(contextGuid, res);
        return res;
    }
    public Task<string> GetValueAsync(string connectionString, string key, CancellationToken token)
    {
        return LocalSettingPersistenceRepository.GetValueAsync(ContextGuid  ,connectionString, key, token);
    }

    public Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString, string key, string value, CancellationToken token)
    {
        // Passes empty strings for the two arguments between the value and the token.
        return LocalSettingPersistenceRepository.SaveAsync(ContextGuid , connectionString, key, value, "", "", token);
    }
}
