/*
 * Reads the BaseYearSalary.txt script from the application's startup folder and, when it has text,
 * runs it through RunScript against the connection string derived from contextGuid. Any exception
 * is added as an error to the returned result and logged, so callers check the result rather than
 * catch.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Database
{
    public class BaseYearSalary
    {
        public static async Task<ReturnedSaveFuncInfo> InsertAsync(string contextGuid, CancellationToken token = default)
        {
            var funcres = new ReturnedSaveFuncInfo();
            try
            {
                // A missing or unreadable file throws here and ends in the catch below, becoming
                // an error entry in the result.
                var content = File.ReadAllText(Path.Combine(System.Windows.Forms.Application.StartupPath, "BaseYearSalary.txt"));

                // An empty file skips execution, and the newly created result is returned
                // unchanged.
                if (content!=null&&content.Length>0)
                {
                    SqlConnection cnTaz = new SqlConnection(contextGuid.GetSqlConnectionString());
                    await cnTaz.OpenAsync(token);
                    // The script text is passed directly, with CRC checking before execution
                    // turned off; the run's result replaces the empty one created above.
                    funcres = await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "BaseYearSalary.txt",
                        checkCrcBeforeExecution: false, ENSource.TimeAttendance, script: content,
                        contextGuid.GetSqlConnectionString(), 30, token: new CancellationToken());
                    cnTaz.Close();
                    
                }
                content = null;
                
            }
            catch (Exception e)
            {
                funcres.AddError(e.Message);
                WebErrorLog.ErrorLogInstance.StartLog(e);

            }

            return funcres;
        }
    }
}
