/*
 * Reads and writes the DBRefVer setting, which records a database's refresh version. When the
 * context's cache is initialized it goes through LocalSettingBusiness; otherwise it reaches the
 * database directly through LocalSettingPersistenceRepository. DbRefreshVerAsync reads the version
 * from a bare connection string and tells a database with no settings table apart from one that
 * has the table but no version.
 */
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Entities;
using JallaLio.Persistence.Repositories;
using EntityCache;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using System;
using System.Threading.Tasks;
using Serilog;
using Log = Serilog.Log;
using Exception = System.Exception;

namespace AccountingDal.Settings.Refresh
{
    public class CLSRefresh
    {


        public static async Task<string> GetDbRefreshVerAsync(string contextGuid, string connectionString)
        {
            string version = "";

            try
            {
                // version is still empty at this point, so this branch always runs.
                if (string.IsNullOrEmpty(version))
                {
                    version = ClsCache.GetCache(contextGuid)?.Initialized == true ? LocalSettingBusiness.Get(contextGuid, "DBRefVer") : await LocalSettingPersistenceRepository.GetValueAsync(contextGuid, connectionString, "DBRefVer");
                }

            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return version;
        }



        public static async Task<ReturnedSaveFuncInfo> SetDbRefreshVerAsync(string contextGuid, string value)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (ClsCache.GetCache(contextGuid)?.Initialized == true)
                {
                    ret.AddReturnedValue(await LocalSettingBusiness.SaveAsync(contextGuid, "DBRefVer", value, true));
                    return ret;
                }
                // Without an initialized cache, the value is saved directly using the connection
                // string that the context resolves to.
                ret.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, PacketParser.Extensions.GetSqlConnectionString(contextGuid), "DBRefVer", value, "", ""));
            }
            catch (Exception exc)
            {
                ret.AddReturnedValue(exc);
                Log.Error(exc, "");
            }

            return ret;
        }

        public static async Task<VersionModel> DbRefreshVerAsync(string connectionString)
        {
            VersionModel res = null;
            try
            {
                // The repository is built from the connection string alone, with the global cache
                // setting, not from a context GUID.
                var repo = new LocalSettingPersistenceRepository(contextHolder: new ContextHolder(EnCacheConfig.Global, connectionString, new WebContextHolder()));
                
                    res = await repo.GetDbRefreshVerAsync(connectionString);

                    var tbls = await SqlServerTableInformation.GetAllAsync(connectionString, "Acc_LocalSetting");
                    repo.Dispose();

                    // If the table exists but no version was read, an empty VersionModel is
                    // returned. Null therefore means the table is missing or the read failed.
                    if (res == null && tbls.Count > 0)
                    {
                        res = new VersionModel();
                    }


                
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return res;
        }
    }
}
