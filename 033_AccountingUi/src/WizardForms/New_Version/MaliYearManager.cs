/*
 * Switches the running context to the connection string of a selected SqlMaliYears entry.
 * SelectMaliYearAsync disposes the caller's cache, checks the SQL Server version, stores the new
 * connection string and proves it opens. It then starts logging and reporting and, when an
 * IMaliYear is supplied, runs its InitAsync. Failures are collected into the returned
 * ReturnedSaveFuncInfo rather than thrown.
 */
using AccountingDal.SqlServerMaliYearClass;
using AccountingDal.Interfaces;
using JallaLio;
using JallaLio.AssistanceClasses;
using EntityCache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.Settings.Version;
using PrintV6;

namespace AccountingUi.WizardForms.New_Version
{
    public static class MaliYearManager
    {
        public static async Task<ReturnedSaveFuncInfo> SelectMaliYearAsync(MaliYearManagerConfig config,CancellationToken token)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            CacheContext secondContext = null;
            try
            {
                // The source is read from the caller's cache before that cache is disposed. When no
                // cache comes back, the source falls back to default(ENSource).
                var secondContextType = ClsCache.GetCache(config?.ContextGuid)?.Source ?? default(ENSource);

                ClsCache.GetCache(config?.ContextGuid)?.Dispose();
                var contextGuid = Guid.NewGuid();
                secondContext = new CacheContext(contextGuid.ToString());
                // Checked only after the old cache is disposed; the exception is caught below and
                // returned as an error.
                if (string.IsNullOrEmpty(config?.SelectedMaliYear?.ConnectionString))
                    throw new NullReferenceException("connection string is null!!");


                // The version result is only recorded here; the connection string is still stored
                // and tested before that error stops the method.
                returnedSaveFuncInfo.AddReturnedValue(await SqlServerValidation.IsSqlVersionBiggerOrEqualThan2016Async(BackupSettingsRepo.GetInstance(config.ContextGuid), config.SelectedMaliYear.ConnectionString));

                APPSettings.SetSQLConnectionString(config.ContextGuid, secondContextType, config.SelectedMaliYear.ConnectionString);
                // Clearing the pools stops later opens from reusing connections made with the
                // previous string. The open and close then throw if the new database is
                // unreachable.
                SqlConnection.ClearAllPools();
                var sqlConnection = new SqlConnection(config.SelectedMaliYear.ConnectionString);
                sqlConnection.Open();
                sqlConnection.Close();
                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;
                var exeVarsion = VersionManagment.ExeVersion;
                await LoggerInitializer.InitAsync(config.ContextGuid, config.SelectedMaliYear.TypeApp, exeVarsion, config.Owner);
                ReportGenerator.InitAsync(config.Owner);
                // Without an IMaliYear, only logging and reports are set up.
                if (config.Instance == null)
                    return returnedSaveFuncInfo;
                var ddd = new InitializerObject
                {
                    ConnectionString = config.SelectedMaliYear.ConnectionString,
                    ContextGuid = config.ContextGuid,
                    ContextGuidVersion5  = config.ContextGuidVersion5,
                    ExeVersion = exeVarsion,
                    MaliYear = config.SelectedMaliYear,
                    Owner = config.Owner
                };
                returnedSaveFuncInfo.AddReturnedValue(await config.Instance.InitAsync(ddd, token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                returnedSaveFuncInfo.AddReturnedValue(exception);
            }
            finally
            {
                // Also runs on the early returns; any recorded error, including a failed
                // InitAsync, disposes the cache for config.ContextGuid again.
                if (returnedSaveFuncInfo.HasError)
                {
                    ClsCache.GetCache(config.ContextGuid)?.Dispose();
                    var contextGuid = Guid.NewGuid();
                    secondContext = new CacheContext(contextGuid.ToString());
                }
            }

            return returnedSaveFuncInfo;
        }
    }

    /// <summary>
    /// SelectedMaliYear must carry a non-empty connection string; Instance may be null.
    /// </summary>
    public class MaliYearManagerConfig
    {
        public string ContextGuid { get; set; }
        public string ContextGuidVersion5 { get; set; }
        public SqlMaliYears SelectedMaliYear { get; set; }
        public LkUiFactory Owner { get; set; }
        public IMaliYear Instance { get; set; }
    }
}
