/*
 * Keeps one settings repository per context key and routes setting reads and writes to
 * LocalSettingPersistenceRepository. GetInstance is the only way to get an instance, because the
 * constructor is private. Instances are cached in a static concurrent dictionary shared by all
 * callers. Each read or write passes the instance's ContextGuid along with the caller's connection
 * string and key.
 */
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.AssistanceClasses
{
    public class BackupSettingsRepo : ISettingRepo, IHasContext
    {
        private BackupSettingsRepo(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; private set; }

        /// <summary>
        /// Returns the cached instance when the key is already present. Otherwise it creates one
        /// and offers it to the cache with TryAdd. After the first successful add, later lookups
        /// return that stored instance.
        /// </summary>
        public static ISettingRepo GetInstance(string contextGuid)
        {
            if (_dic.TryGetValue(contextGuid, out var repo)) return repo;

            repo = new BackupSettingsRepo(contextGuid);

            _dic.TryAdd(contextGuid, repo);

            return repo;
        }

        static ConcurrentDictionary<string, ISettingRepo> _dic = new ConcurrentDictionary<string, ISettingRepo>();



        public Task<string> GetValueAsync(string connectionString, string key, CancellationToken token)
        {
            return
            JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.
            GetValueAsync(ContextGuid, connectionString, key, token);
        }

        public Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString, string key, string value, CancellationToken token)
        {
            return
            JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.
            SaveAsync(ContextGuid, connectionString, key, value,"","", token);
        }
    }
}
