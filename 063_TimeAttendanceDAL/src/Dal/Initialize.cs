/*
 * Downloads the tax table from a web API, saves each row as a Salary TaxTable through one SQL
 * connection for the given context, then sets the settings flag IsTaxTableUpdated and saves the
 * settings. API failures return early inside ReturnedSaveFuncInfo without touching the database.
 * Exceptions are logged and rethrown, not turned into returned errors.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using System.Net;
using TBitmap = System.Drawing.Bitmap;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendanceDAL.Dal
{
    public class  Initialize 
    {
        #region Static

        public static async Task<ReturnedSaveFuncInfo> UpdateSomeDataAsync(string contextGuid,CancellationToken token)
        {
            ReturnedSaveFuncInfo returnedFunc = new ReturnedSaveFuncInfo();
            try
            {

                #region UpdateTaxTable

                Logger.AttLogger.LoggerUi.Information("WebTaxTable.GetFromApi is working");
                var webTaxTableResponse = await WebTaxTable.GetFromApi(default);
                // An errored response or a null value is merged into the result as it stands, and
                // the method stops before any database work.
                if (webTaxTableResponse.HasError || webTaxTableResponse.value == null)
                {
                    returnedFunc.AddReturnedValue(webTaxTableResponse);
                    return returnedFunc;
                }

                // For a non-OK status, the status code is recorded. The description becomes an
                // Application error only when it is non-empty, so a blank description leaves just
                // the status code.
                if (webTaxTableResponse.value.HttpClietnStatusCode != HttpStatusCode.OK)
                {
                    returnedFunc.AddReturnedHttpStatusCode(webTaxTableResponse.value.HttpClietnStatusCode);

                    if (!string.IsNullOrEmpty(webTaxTableResponse.value.Description))
                        returnedFunc.AddError(EnSystem.Application, webTaxTableResponse.value.Description);

                    return returnedFunc;
                }
                Logger.AttLogger.LoggerUi.Information("WebTaxTable.GetFromApi is ok");

                var webTaxTables = webTaxTableResponse.value.Data;
                // With null or empty Data nothing is saved and the flag stays false, so the method
                // returns a result with no errors.
                if(webTaxTables != null && webTaxTables.Count > 0) 
                {
                    Logger.AttLogger.LoggerUi.Information("save TaxTable is working");

                    using (SqlConnection sqlConnection = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                    {
                        await sqlConnection.OpenAsync(token);

                        // Select is lazy, so each TaxTable is built only as the loop below reaches
                        // it, each carrying contextGuid.
                        var taxTables = webTaxTables.Select(taxTable=> new TimeAttendanceDAL.Dal.Salary.TaxTable(contextGuid) 
                        { 
                            StartDateM = taxTable.StartDateM ,
                            EndDateM = taxTable.EndDateM ,
                            Year = taxTable.Year ,
                            FromPrice = taxTable.FromPrice,
                            ToPrice = taxTable.ToPrice,
                            TaxPercentage = taxTable.TaxPercentage,
                            InitialValue = taxTable.InitialValue,
                            Description = taxTable.Description
                        });

                        // Rows are saved one at a time on the shared open connection with no
                        // transaction around the loop. If a save throws partway, the earlier rows
                        // stay saved and the flag below is not set.
                        foreach (var taxTable in taxTables)
                            await taxTable.SaveAsync(sqlConnection, token);

                        sqlConnection.Close();
                        Logger.AttLogger.LoggerUi.Information("save TaxTable is ok");

                        Logger.AttLogger.LoggerUi.Information("TimeAttendanceSettings save field IsTaxTableUpdated is working");
                        // Settings are loaded only after every row is saved, so the flag marks a
                        // complete save.
                        TimeAttendanceDAL.Settings.TimeAttendanceSettings time_attendance_settings = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                        //next time dont update tax table
                        time_attendance_settings.UpdateDetails.IsTaxTableUpdated = true;
                        
                        await time_attendance_settings.SaveAsync(contextGuid, token);

                        Logger.AttLogger.LoggerUi.Information("TimeAttendanceSettings save field IsTaxTableUpdated is ok");
                    }

                }
                #endregion
            }
            catch (Exception dd)
            {
                // The exception is logged and then rethrown, so the caller sees it instead of a
                // returned error.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(dd);
                throw;
            }

            return returnedFunc;
        }


        #endregion


    }
}
