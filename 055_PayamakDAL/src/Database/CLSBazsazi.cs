/*
 * Makes sure a database exists and then builds its schema and data. When the saved connection
 * string fails its test, it creates a database named "Payamak"; if that name is taken, it tries
 * numbered names and saves the connection string of the first one it creates.
 * InternalRunScript.RunAsync then runs the setup scripts, unless an earlier step has already
 * recorded an error.
 */
using JallaLio.AssistanceClasses;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace PayamakDAL.Database
{
    public class CLSBazsazi
    {
        public static async Task<ReturnedSaveFuncInfo> BazsaziAsync(string contextGuid, bool checkCrcFroExecution = true)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A database is created only when the current connection string fails its test;
                // otherwise the scripts run against the existing database.
                if (!await ClsConnection.TestConnecttionStringAsync())
                {
                    var res = await BaseDataBaseAction.Instance.CreateDataBaseAsync(clsRunScriptRepo.GetInstance(contextGuid), "Payamak");
                    // An Unknown status returns at once with the creation result, so no scripts
                    // run.
                    if (res.Status == EnCreateDataBase.Unknown)
                    {
                        ret.AddReturnedValue(res.ReturnedSaveFuncInfo);
                        return ret;
                    }
                    else if (res.Status == EnCreateDataBase.DatabaseExists)
                    {
                        // Tries Payamak_0 through Payamak_19 in order (20 names) and stops at the
                        // first Success. If none succeed, res holds the Payamak_19 result.
                        for (int i = 0; i < 20; i++)
                        {
                            res = await BaseDataBaseAction.Instance.CreateDataBaseAsync(clsRunScriptRepo.GetInstance(contextGuid), $"Payamak_{i}");
                            if (res.Status == EnCreateDataBase.Success)
                            {
                                await ClsConnection.SetConnectionStringAsync(contextGuid, res.ConnectionString).ConfigureAwait(false);
                                break;
                            }
                        }
                    };
                    // Adds the result of the last creation attempt, so its errors stop the script
                    // run below.
                    ret.AddReturnedValue(res.ReturnedSaveFuncInfo);
                }
                if (!ret.HasError)
                {
                    ret.AddReturnedValue(await InternalRunScript.RunAsync(contextGuid, checkCrcFroExecution).ConfigureAwait(false));
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the result rather than rethrown, so
                // callers must check HasError.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
