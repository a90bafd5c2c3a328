/*
 * Runs a one-time SQL setup script. If the attendance setting "insertedData" is false, it reads
 * jobs.txt from the application startup folder, runs it through RunScript, then sets the flag to
 * "true" so later calls skip it.
 */
using JallaLio;
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Database
{
    public class InsertMashaghel
    {
        public static async Task<ReturnedSaveFuncInfo> InsertAsync(string contextGuid, CancellationToken token)
        {
            // When the flag is already set, this fresh object is what the method returns.
            ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
            try
            {
                var sql = "";
                var con = new SqlConnection(contextGuid.GetSqlConnectionString());

                var result = await SettingAttendance.GetBoolValueAsync(contextGuid, "insertedData", false, 0, token).ConfigureAwait(false);

                if (!result)
                {
                    sql = File.ReadAllText(Path.Combine(System.Windows.Forms.Application.StartupPath, "jobs.txt"));

                    await con.OpenAsync(token).ConfigureAwait(false);

                    // The script receives default(CancellationToken), so the caller's token cannot
                    // cancel it once started.
                    returned = await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid),
                        "jobs.txt", true, ENSource.TimeAttendance, sql, contextGuid.GetSqlConnectionString(), 30, default(CancellationToken)).ConfigureAwait(false);

                    con.Close();

                    // Reached only if reading and running the script did not throw; otherwise the
                    // flag stays false and the next call retries.
                    await SettingAttendance.SetValueAsync(contextGuid, "insertedData", "true", 0, token).ConfigureAwait(false);
                }

                sql = null;
                con = null;
                return returned;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Rethrows after logging, so callers still see the original exception.
                throw;
            }
        }

    }
}
