/*
 * Opens one SQL Server connection and runs six embedded SQL scripts through the shared RunScript
 * runner in a fixed order: tables, views, stored procedures, functions, inserted data, then SMS
 * status data. Every call gets the same open connection, the connection string, a distinct
 * "payamak_" name, ENSource.PayamakDAL and the caller's CRC flag. All results go into one
 * ReturnedSaveFuncInfo. Nothing checks HasError between calls, so a script that returns errors
 * does not stop the ones after it. Only an exception ends the sequence early.
 */
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.Properties;
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL.Database
{
    public class InternalRunScript : RunScript
    {
        public static async Task<ReturnedSaveFuncInfo> RunAsync(string contextGuid, bool checkCrcBeforeExecution)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                // The open is cancelled if it takes longer than 60000 ms (60 seconds). The
                // resulting exception reaches the catch block below.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                {
                    var script = Resources.Create_Tables;
                    // Each block reads one script from the resources and passes it with its name
                    // to the runner. The inner braces only keep each `script` variable local to
                    // its block.
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), $"payamak_Create_Tables", checkCrcBeforeExecution, ENSource.PayamakDAL, script, cn, ClsConnection.ConnectionString));
                }
                {
                    var script = Resources.Create_Views;
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), $"payamak_Create_Views", checkCrcBeforeExecution, ENSource.PayamakDAL, script, cn, ClsConnection.ConnectionString));
                }
                {
                    var script = Resources.Create_StoresProcedures;
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), $"payamak_Create_StoresProcedures", checkCrcBeforeExecution, ENSource.PayamakDAL, script, cn, ClsConnection.ConnectionString));
                }
                {
                    var script = Resources.Create_Functions;
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), $"payamak_Create_Functions", checkCrcBeforeExecution, ENSource.PayamakDAL, script, cn, ClsConnection.ConnectionString));
                }
                {
                    var script = Resources.Insert_Database_Data;
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), $"payamak_Insert_Database_Data", checkCrcBeforeExecution, ENSource.PayamakDAL, script, cn, ClsConnection.ConnectionString));
                }
                {
                    var script = Resources.SMSStatuse;
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(clsRunScriptRepo.GetInstance(contextGuid), $"payamak_SMSStatuse", checkCrcBeforeExecution, ENSource.PayamakDAL, script, cn, ClsConnection.ConnectionString));
                }
                // Reached only after all six runner calls have returned.
                cn.Close();
            }
            catch (Exception ex)
            {
                // Logs the exception and adds it to the result instead of rethrowing it.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
