/*
 * Rebuilds the database schema for one context by running six embedded SQL scripts in a fixed
 * order: tables, views, stored procedures, functions, initial data and SMS statuses. Each script
 * goes through the inherited RunAsync with the repository that clsRunScriptRepo keeps for the
 * context guid, and every result is collected into one ReturnedSaveFuncInfo.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDalCore
{
    public class InternalRunScript : JallaLio.AssistanceClasses.RunScript
    {
        public static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RunAsync(string contextGuid, string connectionString, bool checkCrcBeforeExecution)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
            try
            {
                using (SqlConnection cn = new(connectionString))
                {
                    // The connection is opened first under a 60000 ms cancellation token, so an
                    // unreachable server fails here and reaches the catch before any script runs.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                    var q = Properties.Resources.Create_Tables;
                    // Each script gets a fixed name and the same checkCrcBeforeExecution flag. An
                    // exception from any call skips the scripts after it, but results already
                    // added stay in ret.
                    ret.AddReturnedValue(await Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), "payamak_Create_Tables", checkCrcBeforeExecution, PacketParser.Entities.ENSource.DALBankDBSchemaRecovery, q, connectionString, 30, default(CancellationToken)));
                    q = Properties.Resources.Create_Views;
                    ret.AddReturnedValue(await Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), "payamak_Create_Views", checkCrcBeforeExecution, PacketParser.Entities.ENSource.DALBankDBSchemaRecovery, q, connectionString, 30));
                    q = Properties.Resources.Create_StoresProcedures;
                    ret.AddReturnedValue(await Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), "payamak_Create_StoresProcedures", checkCrcBeforeExecution, PacketParser.Entities.ENSource.DALBankDBSchemaRecovery, q, connectionString, 30));
                    q = Properties.Resources.Create_Functions;
                    ret.AddReturnedValue(await Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), "payamak_Create_Functions", checkCrcBeforeExecution, PacketParser.Entities.ENSource.DALBankDBSchemaRecovery, q, connectionString, 30));
                    q = Properties.Resources.Insert_Database_Data;
                    ret.AddReturnedValue(await Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), "payamak_Insert_Database_Data", checkCrcBeforeExecution, PacketParser.Entities.ENSource.DALBankDBSchemaRecovery, q, connectionString, 30));
                    q = Properties.Resources.SMSStatuse;
                    ret.AddReturnedValue(await Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), "payamak_SMSStatuse", checkCrcBeforeExecution, PacketParser.Entities.ENSource.DALBankDBSchemaRecovery, q, connectionString, 30));

                    cn.Close();
                }
            }
            catch (Exception exp)
            {
                SqlConnection.ClearAllPools();
                // The error is logged with the password removed and returned rather than thrown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exp, "====>sqlConnectionString:\r\n" + HidePassword(connectionString));
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        private static string HidePassword(string connectionString)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                builder.Remove("Password");
                return builder.ConnectionString;
            }
            catch
            {
                return "";
            }
        }
    }
}
