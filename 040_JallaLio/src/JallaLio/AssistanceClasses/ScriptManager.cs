/*
 * Runs three embedded accounting scripts in a fixed order against one connection string through
 * RunScript.RunAsync, with the CRC check off, so all three run on every call. Each result is
 * merged into one ReturnedSaveFuncInfo.
 */
using PacketParser.BusinessLayer;
using System;
using System.Threading.Tasks;

namespace JallaLio.AssistanceClasses
{
    public class ScriptManager
    {
        /// <summary>
        /// Batch errors come back in the results, so a failing script does not stop the later ones;
        /// only thrown exceptions end the sequence early.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RunAccountingScriptAsync(string contextGuid, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Acc_sp", false, PacketParser.Entities.ENSource.BackgroundServices, Properties.Resources.Acc_sp, connectionString));
                res.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FixAccountingData", false, PacketParser.Entities.ENSource.BackgroundServices, Properties.Resources.FixAccountingData, connectionString));
                res.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropConstraintForClientsOfAccounting", false, PacketParser.Entities.ENSource.BackgroundServices, Properties.Resources.DropConstraintForClientsOfAccounting, connectionString));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
