/*
 * Runs embedded SQL script resources against a database through JallaLio's RunScript, tagging
 * every call with ScaleDalScripts and ENSource.DogCMS. Each entry point merges every script's
 * outcome into one ReturnedSaveFuncInfo. An exception thrown by a run is logged and added to the
 * result, and no later script in that entry point runs. StartFendadorAsync is the full sequence:
 * schema scripts, version stamp, stored queries, then a final script that runs only if nothing
 * failed. The Sadr, Radin and Dibal variants run fixed scripts with a null settings repository.
 */
using System;
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using ScaleDal_CSharp.Properties;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    public class RunScript
    {
        /// <summary>
        /// Shared instance for the instance methods; StartDibalFendadorAsync is static and does not
        /// need it.
        /// </summary>
        public static RunScript Instance { get; } = new RunScript();

        public async Task<ReturnedSaveFuncInfo> StartFendadorAsync(string version, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                CLSSettings settingRepo = new CLSSettings();
                // Tables, functions, views and stored procedures run in this order. Each result is
                // merged into ret, so a script that reports an error does not stop the next one.
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(settingRepo, "ScaleDalScripts", false, ENSource.DogCMS,
                    Resources.FendadorTables, connectionString));
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(settingRepo, "ScaleDalScripts", false, ENSource.DogCMS,
                    Resources.FendadorFunctions, connectionString));
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(settingRepo, "ScaleDalScripts", false, ENSource.DogCMS,
                    Resources.FendadorViews, connectionString));
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(settingRepo, "ScaleDalScripts", false, ENSource.DogCMS,
                    Resources.FendadorStoredProcedures, connectionString));

                // The application version is stored only when one is given; a null or empty
                // version skips this step.
                if (!string.IsNullOrEmpty(version))
                {
                    CLSSettings.SetApplicationExeVersion(version, connectionString);
                }

                // Queries stored in the database for the DogCMS source are fetched, and each one
                // is run as its own script after the resource scripts.
                var x = await SqlQuery.GetAllAsync(connectionString, ENSource.DogCMS, "");
                foreach (var qq in x)
                {
                    ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(settingRepo, "ScaleDalScripts", false, ENSource.DogCMS,
                        qq.Query, connectionString));
                }

                // HasError reflects every result merged so far, so FendadorAfterSuccess runs only
                // if all earlier scripts and queries succeeded.
                if (!ret.HasError)
                {
                    ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(settingRepo, "ScaleDalScripts", false, ENSource.DogCMS,
                        Resources.FendadorAfterSuccess, connectionString));
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> StartSadrFendadorAsync(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Sadr tables run before the Sadr stored procedures, with no settings repository.
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync((ISettingRepo)null, "ScaleDalScripts", false, ENSource.DogCMS, Resources.SadrTables,
                    connectionString));
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync((ISettingRepo)null, "ScaleDalScripts", false, ENSource.DogCMS,
                    Resources.SadrStoredProcedure, connectionString));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }

            return ret;
        }



        /// <summary>
        /// The Radin scales' own database (the label printers' order tables, or the plain scales').
        /// </summary>
        public Task<ReturnedSaveFuncInfo> StartRadin_LablePrinter_FendadorAsync(string connectionString)
            => RunRadinScriptAsync(Resources.Radin_Label_Printer_Scripts, connectionString);

        /// <summary>
        /// Same as the label printer variant, but runs the RadinScripts resource.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> StartRadin_noLablePrinter_FendadorAsync(string connectionString)
            => RunRadinScriptAsync(Resources.RadinScripts, connectionString);

        /// <summary>
        /// Shared body of both Radin entry points: one script and one result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RunRadinScriptAsync(string script, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync((ISettingRepo)null, "ScaleDalScripts", false, ENSource.DogCMS,
                    script, connectionString));
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> StartDibalFendadorAsync(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync((ISettingRepo)null, "ScaleDalScripts", false, ENSource.DogCMS,
                    Resources.DibalSqlScript, connectionString));

            }
            catch (System.Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }

            return ret;
        }
    }
}
