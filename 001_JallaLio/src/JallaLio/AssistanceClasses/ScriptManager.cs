/*
 * Runs a fixed sequence of embedded accounting SQL scripts against one database and collects each
 * script's outcome into a single result. Every call uses the same context's backup settings and
 * connection string, and a fourth script runs only when that context's cache reports full-text
 * search as enabled.
 */
namespace JallaLio.AssistanceClasses
{
    using System;
    using System.Threading.Tasks;
    using BusinessLayer = PacketParser.BusinessLayer;
    using Entities = PacketParser.Entities;

    public class ScriptManager
    {
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> RunAccountingScriptAsync(string contextGuid, string connectionString)
        {
            // Outcomes accumulate here, so a failure reported by one script does not stop the ones
            // after it.
            BusinessLayer.ReturnedSaveFuncInfo res = new();
            try
            {
                // Each script is awaited before the next starts, so they run in this order with
                // CRC checking off.
                res.AddReturnedValue((await AssistanceClasses.RunScript.Instance.RunAsync(AssistanceClasses.BackupSettingsRepo.GetInstance(contextGuid), "acc_Acc_sp", checkCrcBeforeExecution: false, Entities.ENSource.ACC, Properties.Resources.Acc_sp, connectionString).ConfigureAwait(false)));
                res.AddReturnedValue((await AssistanceClasses.RunScript.Instance.RunAsync(AssistanceClasses.BackupSettingsRepo.GetInstance(contextGuid), "acc_FixAccountingData", checkCrcBeforeExecution: false, Entities.ENSource.ACC, Properties.Resources.FixAccountingData, connectionString).ConfigureAwait(false)));
                res.AddReturnedValue((await AssistanceClasses.RunScript.Instance.RunAsync(AssistanceClasses.BackupSettingsRepo.GetInstance(contextGuid), "acc_DropConstraintForClientsOfAccounting", checkCrcBeforeExecution: false, Entities.ENSource.ACC, Properties.Resources.DropConstraintForClientsOfAccounting, connectionString).ConfigureAwait(false)));

                if (EntityCache.ClsCache.GetCache(contextGuid).FullTextSearchState == true)
                {
                    res.AddReturnedValue((await AssistanceClasses.RunScript.Instance.RunAsync(AssistanceClasses.BackupSettingsRepo.GetInstance(contextGuid), "FileInfo_sp", checkCrcBeforeExecution: false, Entities.ENSource.ACC, Properties.Resources.FileInfo_sp, connectionString).ConfigureAwait(false)));
                }
            }
            catch (Exception exp)
            {
                // A thrown exception skips the remaining scripts and is logged, then added to the
                // result instead of being rethrown.
                Entities.WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            return res;
        }
    }
}
