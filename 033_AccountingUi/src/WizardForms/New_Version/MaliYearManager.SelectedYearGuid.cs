/*
 * Switches the running context to the MaliYear record picked by SelectedMaliYearGuid. It first
 * disposes the context's cache, then loads the record, checks the SQL Server version, stores the
 * record's connection string in the application settings and opens a test connection. Next it sets
 * up the logger and the report generator, and finally hands the record to the caller's IMaliYear.
 * Any error, whether reported by a check or thrown, is collected in the returned
 * ReturnedSaveFuncInfo, and the context's cache is disposed again when ret holds an error.
 */
using AccountingDal.Interfaces;
using AccountingDal.Settings.Version;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi;
using JallaLio;
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Business;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using Microsoft.Data.SqlClient;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.WizardForms.New_Version
{
    public static class MaliYearManager
    {
        public static async Task<ReturnedSaveFuncInfo> SelectMaliYearAsync(MaliYearManagerConfig config, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            CacheContext context = null;
            try
            {
                // The source is read before the old cache is disposed, because
                // SetSQLConnectionString needs it below; if there is no cache entry,
                // default(ENSource) is used.
                var source = ClsCache.GetCache(config.ContextGuid)?.Source ?? default(ENSource);

                ClsCache.GetCache(config.ContextGuid)?.Dispose();
                var guid = System.Guid.NewGuid();
                context = new CacheContext(guid.ToString());

                var selectedMaliYear = SqlListMaliYears.ListMaliYearsInstance
                    .SelectMaliyears(config.SelectedMaliYearGuid);
                // A missing record or an empty connection string throws, and the catch turns that
                // into an error result.
                if (string.IsNullOrEmpty(selectedMaliYear?.ConnectionString))
                    throw new NullReferenceException("connection string is null!!");

                var backUpSettings = BackupSettingsRepo.GetInstance(config.ContextGuid);
                // The version check only adds to ret and does not stop the method here; its error
                // is acted on after the connection string has been stored and the test connection
                // opened.
                ret.AddReturnedValue(await SqlServerValidation.IsSqlVersionBiggerOrEqualThan2016Async(backUpSettings,
                    selectedMaliYear.ConnectionString));
                AccountingDal.Settings.ApllicationSettings.APPSettings.SetSQLConnectionString(config.ContextGuid,
                    source, selectedMaliYear.ConnectionString);

                // Pools are cleared so that the test connection opens fresh against the new
                // string; Open throws if the server cannot be reached, and that exception lands in
                // the catch.
                System.Data.SqlClient.SqlConnection.ClearAllPools();
                var conn = new System.Data.SqlClient.SqlConnection(selectedMaliYear.ConnectionString);
                conn.Open();
                conn.Close();
                if (ret.HasError)
                    return ret;

                var exeVer = VersionManagment.ExeVersion;
                await LoggerInitializer.InitAsync(config.ContextGuid, selectedMaliYear.TypeApp, exeVer, config.Owner);
                ReportGenerator.InitAsync(config.Owner);

                // When Instance is null, the call ends after the logger and report setup and
                // returns whatever ret already holds.
                if (config.Instance == null) return ret;
                var initializerObject = new InitializerObject
                {
                    ConnectionString = selectedMaliYear.ConnectionString,
                    ContextGuid = config.ContextGuid,
                    ContextGuidVersion5 = config.ContextGuidVersion5,
                    ExeVersion = exeVer,
                    MaliYear = selectedMaliYear,
                    Owner = config.Owner
                };
                ret.AddReturnedValue(await config.Instance.InitAsync(initializerObject, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This block runs on success and failure alike, but it clears the cache again only
                // when ret holds an error, whatever step produced it.
                if (ret.HasError)
                {
                    ClsCache.GetCache(config.ContextGuid)?.Dispose();
                    var guid = System.Guid.NewGuid();
                    context = new CacheContext(guid.ToString());
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// Holds the input for SelectMaliYearAsync: ContextGuid keys the cache and settings, Owner is
    /// passed to the logger and report setup, and a null Instance skips the final InitAsync step.
    /// </summary>
    public class MaliYearManagerConfig
    {
        public string ContextGuid { set; get; }
        public string ContextGuidVersion5 { set; get; }
        public System.Guid SelectedMaliYearGuid { set; get; }
        public LkUiFactory Owner { set; get; }
        public IMaliYear Instance { set; get; }
    }
}
