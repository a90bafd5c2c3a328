using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using PacketParser;
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Database
{
    /// <summary>
    /// The rebuild of the open year's database (the fiscal-year window after an upgrade, the main window's rebuild
    /// button): the connection pools are dropped and the database's scripts run through JallaLio's RunScript, as
    /// the accounting program's rebuild runs them. With all, the scripts already run in this session run again. The
    /// value is the context's cache, which the rebuild leaves open.
    /// </summary>
    public static class Bazsazi
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> BazsaziDb(string contextGuid, bool all, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache> { value = ClsCache.GetCache(contextGuid) };
            try
            {
                SqlConnection.ClearAllPools();
                if (all)
                    RunScript.Instance.ResetInitializeList();
                ret.AddReturnedValue(await RunScript.Instance.RunSqlScriptsAsync(BackupSettingsRepo.GetInstance(contextGuid),
                    contextGuid.GetSqlConnectionString(), ENSource.Hozor));
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }
}
