using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Database
{
    /// <summary>
    /// The rebuild of the open year's database (the fiscal-year window after an upgrade, the main window's rebuild
    /// button): the connection pools are dropped and the database's scripts run through JallaLio's RunScript, as
    /// the accounting program's rebuild runs them. With all, the scripts already run in this session run again.
    /// </summary>
    public static class Bazsazi
    {
        public static async Task<ReturnedSaveFuncInfo> BazsaziDb(string contextGuid, bool all, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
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
