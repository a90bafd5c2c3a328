/*
 * Builds the in-memory cache for one database context, or returns the cache already registered
 * under the context's guid. On a first build, GetCache takes these steps in order: it checks the
 * connection and creates the database if it is missing, runs the global scripts, and refuses an
 * executable older than the version stored in the database. It then migrates the schema when the
 * executable is newer, builds one ContextHolder per config, and creates the ClsCache. After that
 * it runs the CRC-guarded SQL scripts, inserts default data and calls the aggregator's after-init
 * hook. Versions and the resource CRC are kept as local settings under the keys "AccExeVersion",
 * "AccCacheVersion", "ResourceCrc" and "Version_<version>". Each step reports errors through
 * ReturnedSaveFunc results instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.AssistanceClasses;
using JallaLio.Fendador;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using ClientHub;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using Microsoft.EntityFrameworkCore;
using Ninject;
using Ninject.Modules;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using Serilog;
using Serilog.Events;

namespace JallaLio
{
    public class Cache : CacheBase
    {
        /// <summary>
        /// Created once when the type is first used. Every caller goes through Instance, so they
        /// all share one object.
        /// </summary>
        private static Cache cache = new Cache();

        public static Cache Instance => cache;

        /// <summary>
        /// Returns the ClsCache for contextGuid and builds it on first use. Errors from any stage
        /// are collected in the result rather than thrown. The finally block always runs the
        /// background follow-ups, even when the cache already existed and no build work was done.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> GetCache(IEnumerable<EnCacheConfig> configs, string contextGuid, string connectionString, string sqliteDbPath, string imagePath,
            int cachingTimeSeconds, ENSource source, IUserInterfaceAggregator uiAggregator)
        {
            using var jaeger = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            var totalSw = Stopwatch.StartNew();
            var sw = Stopwatch.StartNew();
            // Collects a timing line for each stage. The whole buffer is written to the console
            // once, in the finally block.
            var sb = new StringBuilder(100000);
            // A stage marker, not a flag. It moves through 0, 1, 2, 4, 10, 15 and 16 and is logged
            // with any exception, so the log shows the last stage that was reached.
            var isFirst = 0;
            try
            {
                try
                {
                    // A null or empty config list becomes Attendance, Accounting, Global. The
                    // order matters: it sets the order of ContextHolder creation and of migration
                    // checks, and the version lookups use FirstOrDefault, which gives Attendance.
                    if (configs?.Any() != true)
                    {
                        configs = new List<EnCacheConfig>
                        {
                            EnCacheConfig.Attendance,
                            EnCacheConfig.Accounting,
                            EnCacheConfig.Global,
                        };
                    }

                    // When a cache for this guid already exists, the whole initialization block is
                    // skipped and that cache is returned as it is.
                    ret.value = ClsCache.GetCache(contextGuid);
                    if (ret.value == null)
                    {
                        sb.AppendLine("first initiazlization. Guid:" + contextGuid);

                        // The version of the executing assembly, not the entry assembly, is the
                        // one later compared with and saved as the cache version. The entry
                        // assembly's folder is used only for ConnectionLogger.
                        var exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        var entryAssembly = Assembly.GetEntryAssembly()?.Location;
                        FileInfo file = null;
                        file = new FileInfo(entryAssembly);

                        ConnectionLogger.Init(exeVersion, source, 0, file.DirectoryName);
                        // A default TransferDefault is installed only when an aggregator is given
                        // and it has none yet, so a value the caller set is kept.
                        if (uiAggregator != null && uiAggregator.TransferDefault == null)
                        {
                            uiAggregator.TransferDefault = new TransferDefault(false)
                            {
                                Hesabs = true, //محاسبات
                            };
                        }

                        isFirst = 1;
                        sb.AppendLine("Checking SqlConnection. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();
                        // On failure, CheckConnectionString also tries to create the database. Its
                        // result goes into res, not ret, so only the retry decides whether the
                        // build stops.
                        var res = await CheckConnectionString(contextGuid, connectionString).ConfigureAwait(false);
                        sb.AppendLine("checkConnectionHas been finished. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();
                        if (res.HasError)
                        {
                            // Waits 15000 ms after a failed first check and then checks again. For
                            // example, if the first open fails, the database is created, and the
                            // second open succeeds, then ret carries no error and the build
                            // continues.
                            await Task.Delay(15000).ConfigureAwait(false);
                            ret.AddReturnedValue(await CheckConnectionString(contextGuid, connectionString).ConfigureAwait(false));
                            // This entry is logged whenever the first check failed, whatever the
                            // outcome of the retry. The connection string is masked by
                            // HidePassword.
                            WebErrorLog.Instance.StartLog("create cache has error of coonection string not valid, second try has " +
                                                          $"error:{ret.HasError} " +
                                                          "errorIs:" + ret.GetErrorMessage() +
                                                          "ConnectionString:" + HidePassword(connectionString));
                        }

                        // Stops with an exception if the retried connection check failed. The
                        // catch below turns it into an error result logged with marker 1.
                        ret.throwExceptionIfError();
                        isFirst = 2;
                        var set = new NinjectSettings
                        {
                            LoadExtensions = false,
                        };

                        // DI.Kernel is static, so the Ninject kernel is built once per process, by
                        // the first context to initialize. Later contexts reuse it.
                        if (DI.Kernel == null)
                        {
                            DI.Kernel = new NinjectLoggerKernel(set, SignalrNinjectModule.Instance);
                        }

                        isFirst = 4;
                        // The global scripts run here, before the cache exists, with the CRC check
                        // turned off, so they run on every first build. The later RunScripts call
                        // receives the full config list and can run Global_sp again unless the
                        // stored CRC matches.
                        if (configs.Contains(EnCacheConfig.Global))
                        {
                            sb.AppendLine("Start running GlobalScripts... " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");

                            ret.AddReturnedValue(await RunScripts(contextGuid, source, new List<EnCacheConfig>{EnCacheConfig.Global}, connectionString, false).ConfigureAwait(false));

                            sb.AppendLine("GlobalScripts fished. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                            sw = Stopwatch.StartNew();
                        }

                        var lkSerial = await uiAggregator.GetLkSerialAsync(contextGuid).ConfigureAwait(false);

                        sb.AppendLine($"checking exe version... {sw.ElapsedMilliseconds:N0}(ms)");
                        // The executable version here comes from the aggregator, not from the
                        // assembly version read above. CheckExeVersionAsync adds an error when
                        // this executable is older than the version stored in the database.
                        ret.AddReturnedValue(await CheckExeVersionAsync(contextGuid, connectionString, uiAggregator?.ExeVersion, configs, source, lkSerial).ConfigureAwait(false));
                        sb.AppendLine("Check exe Version has been finishe. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();
                        sb.AppendLine($"checking cache version... {sw.ElapsedMilliseconds:N0}(ms)");

                        // Throwing here, before CheckCacheVersionAsync, means an executable that
                        // is too old never reaches the schema migration.
                        ret.throwExceptionIfError();
                        // The bool value is true only when this executable is newer than the
                        // stored cache version and the schema step finished without error. It
                        // decides further down whether default data is inserted.
                        var cacheVersion = await CheckCacheVersionAsync(contextGuid, connectionString, exeVersion, configs, uiAggregator.DbMigrator, source).ConfigureAwait(false);
                        ret.AddReturnedValue(cacheVersion);

                        if (ret.HasError)
                        {
                            // Returns the result without throwing. The finally block still runs,
                            // and because of the error it clears the stored cache version.
                            return ret;
                        }

                        sb.AppendLine("Check cache Version has been finishe. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();
                        isFirst = 10;

                        // One WebContextHolder per guid is shared by every ContextHolder and by
                        // the persistence aggregator, so all of them work within the same web
                        // context.
                        var webContextHolder = WebContextHolder.GetWebContextHolder(contextGuid);
                        var contexts = new List<IDatabaseManager>();
                        foreach (var item in configs)
                        {
                            sb.AppendLine(string.Format("initializing cache context({0})... {1:N0}(ms)", item, sw.ElapsedMilliseconds));
                            contexts.Add(new ContextHolder(item, connectionString, webContextHolder));
                            sb.AppendLine(string.Format("context({0}) has been initialized. {1:N0}(ms)", item, sw.ElapsedMilliseconds));
                            sw = Stopwatch.StartNew();
                        }

                        isFirst = 15;
                        sb.AppendLine($"getting cache... {sw.ElapsedMilliseconds:N0}(ms)");
                        // The timing buffer is passed in so that ClsCache can append its own stage
                        // timings to the same console dump.
                        ret.value = await ClsCache.GetCacheAsync(sb, imagePath, cachingTimeSeconds, source, uiAggregator.ImageResizer,
                                uiAggregator.GetPersistenceAggregator(connectionString, webContextHolder, contexts), contexts, DI.Kernel, uiAggregator.SendData2Server, uiAggregator.MasterSendData2Server,
                                uiAggregator.Notification).ConfigureAwait(false);
                        sb.AppendLine("cache has been created. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();

                        ret.throwExceptionIfError();

                        await BaseDataBaseAction.Instance.GetFullSearchTextStateAsync(contextGuid, connectionString).ConfigureAwait(false);
                        sb.AppendLine($"starting runScripts... {sw.ElapsedMilliseconds:N0}(ms)");
                        // Runs with the CRC check on, now that the cache and its local-setting
                        // repository exist. If the CRC of the resources for these configs matches
                        // "ResourceCrc", every script is skipped.
                        ret.AddReturnedValue(await this.RunScripts(contextGuid, source, configs, connectionString, true).ConfigureAwait(false));
                        sb.AppendLine("runScrips has been finished. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();
                        ret.throwExceptionIfError();

                        isFirst = 16;
                        sb.AppendLine("adding default values... " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        // The Fendador default data is inserted only when CheckCacheVersionAsync
                        // reported true, that is, after the stored cache version was found older
                        // than the executable. Global defaults are inserted on every first build
                        // that includes Global.
                        if (cacheVersion.value)
                        {
                            ret.AddReturnedValue(await AddDefaults.InsertDefaultDataAsync(EnSystem.Fendador, source, webContextHolder.Guid, uiAggregator.TransferDefault, "").ConfigureAwait(false));
                        }

                        if (configs.Contains(EnCacheConfig.Global))
                        {
                            ret.AddReturnedValue(await AddDefaults.InsertDefaultGlobalDataAsync(contextGuid).ConfigureAwait(false));
                        }

                        ret.throwExceptionIfError();
                        sb.AppendLine("default values has been finished. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();

                        sb.AppendLine("starting RunSqlScriptsAsync... " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        // RunSqlScriptsAsync runs only after the defaults are in place, and only
                        // if neither default insert reported an error.
                        ret.AddReturnedValue(await RunScript.Instance.RunSqlScriptsAsync(BackupSettingsRepo.GetInstance(contextGuid), connectionString, source).ConfigureAwait(false));

                        sb.AppendLine("RunSqlScriptsAsync has been finished. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                        sw = Stopwatch.StartNew();
                        sb.AppendLine("AfterCacheInitialized... " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");

                        // This is the last step of a successful build. The aggregator's hook runs
                        // after all scripts and defaults.
                        await uiAggregator.AfterCacheInitialized().ConfigureAwait(false);
                        sb.AppendLine("AfterCacheInitialized has been finished. " + sw.ElapsedMilliseconds.ToString("N0") + "(ms)");
                    }
                }
                catch (Exception exp)
                {
                    // Any failure inside the build ends here. The isFirst value is logged to show
                    // the stage, and the exception is added to the result.
                    WebErrorLog.Instance.StartLog(exp, "Line:" + isFirst);
                    ret.AddReturnedValue(exp);
                }
            }
            finally
            {
                // After any failure, the "AccCacheVersion" setting is overwritten with an empty
                // string. This discards a version that CheckCacheVersionAsync may have saved
                // during this run.
                if (ret.HasError)
                {
                    ret.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccCacheVersion", "").ConfigureAwait(false));
                }

                System.Console.WriteLine("_____________________________________\r\n" +
                                         $"Cache.GetCache totalTime:{totalSw.ElapsedMilliseconds:N0}(ms)\r\n" +
                                         $"hasError:{ret.HasError}\r\n" +
                                         $"sb:{sb}\r\n" +
                                         "_____________________________________\r\n");

                // Refreshing the full-text index is started without waiting for it. It is skipped
                // after an error and for the two clear-cache sources.
                if (!ret.HasError && source is not ENSource.ClearCacheUi and not ENSource.ClearCacheService)
                {
                    SafeTask.Run(() => ClsCache.GetCache(contextGuid).BusinessAggregator.FullTextWordsBusiness.UpdateFullTextSearchIndex());
                }

                // Pulling all data from the server runs in the background. It is skipped after an
                // error and for the test source.
                if (!ret.HasError && source is not ENSource.TestUnite)
                {
                    SafeTask.Run(() => { ClsCache.GetCache(contextGuid).BusinessAggregator.Post.GetAllDataFromServerAsync(source); });
                }

                // The StimulQuery truncation is started on every call, including failed ones and
                // calls that found an existing cache.
                SafeTask.Run(() => { EntityCache.Business.Global.StimulQueryBusiness.TruncateAsync(contextGuid); });
            }

            return ret;
        }

        /// <summary>
        /// Returns true when the executable is newer than the stored cache version and the schema
        /// step succeeded. Returns false with no error when the two versions are equal, or when the
        /// executable is older; the older case is blocked earlier by CheckExeVersionAsync. After
        /// migrations have actually run, it saves the executable version as the new
        /// "AccCacheVersion".
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckCacheVersionAsync(string contextGuid, string connectionString, string exeVersion,
            IEnumerable<EnCacheConfig> configs, IDbMigrator migrator, ENSource source, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                res.value = false;
                // The repository's ContextHolder uses the first config and a fresh
                // WebContextHolder, not the per-guid one, because this runs before any cache
                // exists.
                var versionModel = await new LocalSettingPersistenceRepository(new ContextHolder(configs.FirstOrDefault(), connectionString, new WebContextHolder()))
                    .GetCacheVersionAsync(connectionString, token).ConfigureAwait(false);
                // When no version record exists, a new VersionModel's Version is used instead, so
                // a missing setting still gets converted and compared.
                var dbVersion = (versionModel ?? new VersionModel()).Version;
                // Both versions are turned into longs with the same converter and flag, so they
                // are compared as numbers and not as strings.
                var currVersion = exeVersion.VersionStringToLong(true);
                var cacheVersion = dbVersion.VersionStringToLong(true);
                if (currVersion < cacheVersion)
                {
                    //In this case it means that user has been installed an older version
                    return res;
                }

                if (currVersion == cacheVersion)
                {
                    return res;
                }

                // Reached only when the executable's number is greater than the stored one. A
                // failed schema update returns at once, with value still false.
                var ret = await UpdateDatabaseSchemaAsync(contextGuid, connectionString, configs, migrator, source, token).ConfigureAwait(false);
                res.AddReturnedValue(ret);
                if (res.HasError)
                {
                    return res;
                }

                // The version is saved only when migrations were really applied. If there was
                // nothing pending, the stored cache version stays as it was.
                if (ret.value)
                {
                    res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccCacheVersion", exeVersion).ConfigureAwait(false));
                }

                // Set to true even when no migration was pending, as long as the schema step
                // reported no error. GetCache then inserts default data.
                res.value = true;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }

            return res;
        }


        /// <summary>
        /// Blocks an executable that is older than the one last recorded in the database by
        /// returning an error with a user message. It also records newer executables under
        /// "AccExeVersion". The line variable is logged with any exception to show which step
        /// failed.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfo> CheckExeVersionAsync(
           string contextGuid, string connectionString, string exeVersion, IEnumerable<EnCacheConfig> configs,
           ENSource source, long lkSerial, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                //in case of before setting installation it returns before
                var tables = await SqlServerTableInformation.GetAllAsync(connectionString, token, new[] {"Acc_LocalSetting"}).ConfigureAwait(false);
                line = 1;
                // With no Acc_LocalSetting table there is nothing to compare, so no error is
                // returned and initialization goes on to create the schema.
                if (tables?.Any() != true)
                {
                    return res;
                }

                line = 2;
                var repo = new LocalSettingPersistenceRepository(new ContextHolder(configs.FirstOrDefault(), connectionString, new WebContextHolder()));
                line = 3;
                // A missing record falls back to a new VersionModel, so the conversion below still
                // gets a version value.
                var versionModel = await repo.GetExeVersionAsync(connectionString, token).ConfigureAwait(false) ?? new VersionModel();

                line = 4;
                var cacheVersion = versionModel.Version.VersionStringToLong(true);

                line = 5;
                if (exeVersion.VersionStringToLong(true) < cacheVersion)
                {
                    line = 6;
                    // Builds a translated message that holds this executable's version number, the
                    // version number stored in the database, and the download URL from the brand
                    // resources.
                    var stringMessage = PacketParser.Utilities.GetTranslate("کاربر گرامی نسخه نرم افزار") + "  " + PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(source)) +
                                        " " + PacketParser.Utilities.GetTranslate(" شما") + " " + string.Format(" {0}", exeVersion?.VersionStringToLong(true))
                                        + PacketParser.Utilities.GetTranslate(" میباشد که قادر به باز کردن بانک اطلاعاتی با نسخه")
                                        + " " + string.Format(" {0}", cacheVersion) + "  " +
                                        "نمیباشد.\r\n" + PacketParser.Utilities.GetTranslate("لطفا آخرین نسخه نرم افزار را از آدرس ذیل دانلود کنید.") +
                                        "\r\n " + PacketParser.ResourceManagement.TextBrandResourceManagement?.Url1;

                    // The error added here makes GetCache throw at its exe-version check, before
                    // any schema work.
                    res.AddError(EnSystem.Draladex, stringMessage);
                    return res;
                }

                line = 7;
                //تطابق پیدا کرده است ورژن جاری
                if (exeVersion.VersionStringToLong(true) == cacheVersion)
                {
                    return res;
                }

                line = 8;
                // Saved only when this executable is newer, so this path only ever raises the
                // recorded executable version.
                res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccExeVersion", exeVersion).ConfigureAwait(false));

                if (lkSerial > 0)
                {
                    // Usage is reported only when the license serial is positive. The report runs
                    // in the background and is not awaited, so it cannot delay or fail
                    // initialization.
                    SafeTask.Run(() => SendVersionUsageToServerAsync(contextGuid, connectionString, lkSerial, source, exeVersion, token));
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, $"#Line_{line}");
                res.AddReturnedValue(exp);
            }

            return res;
        }


        /// <summary>
        /// Reports each version at most once per database. It marks "Version_&lt;version&gt;" as
        /// true only after the server call succeeds, so a failed send is tried again on a later
        /// newer-version start. Exceptions are logged and swallowed, because the caller does not
        /// await this method.
        /// </summary>
        private async Task SendVersionUsageToServerAsync(string contextGuid, string connectionString, long lkSerial, ENSource source, string version, CancellationToken token)
        {
            try
            {
                var key = "Version_" + version;
                if ((await LocalSettingPersistenceRepository.GetValueAsync(contextGuid, connectionString, key, token).ConfigureAwait(false))?.ParseToBoolean() == true)
                {
                    return;
                }

                if ((await WebVersionUsages.SendAsync(lkSerial, source, version).ConfigureAwait(false)).HasError == false)
                {
                    await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, key, true.ToString()).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Migrates the schema when any config has pending migrations, and returns true only if
        /// migrations were applied. The database option calls and the DropReportGenerator script
        /// run whenever the pending check succeeds, even when nothing is pending.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateDatabaseSchemaAsync(
                     string contextGuid, string connectionString, IEnumerable<EnCacheConfig> configs, IDbMigrator migrator,
                     ENSource source,
                     CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                // 10 × 60000 = 600000. This value is passed to every model context used for the
                // pending check and the migration.
                var timeout = 10 * 60000;
                var isUpdateSchema = false;
                var res = await HasPendingMigration(configs, connectionString, timeout, token).ConfigureAwait(false);

                ret.AddReturnedValue(res);
                if (ret.HasError)
                {
                    return ret;
                }

                var isMigrationAllowed = true;
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);

                // Runs before the migration decision, so the numeric round-abort, compatibility
                // level 150 and scalar UDF inlining settings are applied on every newer-version
                // start.
                await BaseDataBaseAction.Instance.SetNumericRoundAbortAsync(dbname, connectionString).ConfigureAwait(false);

                await BaseDataBaseAction.Instance.ChangeCompatibilityLevelAsync(dbname, 150, connectionString).ConfigureAwait(false);

                await BaseDataBaseAction.Instance.SetScalarUdfInliningAsync(connectionString).ConfigureAwait(false);

                if (res.value)
                {
                    if (isMigrationAllowed)
                    {
                        ret.AddReturnedValue(await UpdateMigrationsAsync(configs, connectionString, timeout, token).ConfigureAwait(false));

                        isUpdateSchema = true;
                    }
                }

                // A failed migration returns here, before isUpdateSchema reaches the result, so
                // value stays false.
                if (ret.HasError)
                {
                    return ret;
                }

                // The script is run with the name "acc_DropReportGenerator" and a final argument
                // of 30. It runs only after migrations, if any, have succeeded.
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropReportGenerator", true,
                                                source, Properties.Resources.DropReportGenerator, connectionString, 30)
                                            .ConfigureAwait(false));

                ret.value = isUpdateSchema;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        /// <summary>
        /// Runs the embedded SQL scripts for each config given. With isCheckCrc set and a cached
        /// local-setting repository, it first compares a CRC of the resources with the stored
        /// "ResourceCrc" and skips everything when they match. The CRC is saved only after a run
        /// with no errors, so a failed run repeats on the next start.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfo> RunScripts(string contextGuid, ENSource source, IEnumerable<EnCacheConfig> configs,
            string connectionString, bool isCheckCrc = false, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                string tempcon = "";
                long crc = 0;
                var localSettingRepo = ClsCache.GetCache(contextGuid)?.CacheRepository?.ILocalSetting;
                // If no cache exists yet for this guid, the CRC comparison is skipped and crc
                // stays 0, and 0 is the value saved at the end when isCheckCrc is set.
                if (isCheckCrc && localSettingRepo != null)
                {
                    // Stored CRC "ResourceCrc", read through LocalSettingBusiness with an empty
                    // tempcon.
                    var crcFromDb = (await LocalSettingBusiness.GetAsync(contextGuid,"ResourceCrc", true, token, tempcon).ConfigureAwait(false)).ParseToLong();
                    var crcReturn = ResourceComparison.CheckCrc(configs, source);
                    ret.AddReturnedValue(crcReturn);

                    if (ret.HasError)
                    {
                        return ret;
                    }

                    crc = crcReturn.value;
                    if (crcFromDb == crc)
                    {
                        return ret;
                    }
                }

                using var cn = new SqlConnection(connectionString);
                // Opens and closes a connection with a 60000 ms cancellation before any script
                // runs. An unreachable server throws here and is caught below, so none of the
                // scripts are attempted.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                cn.Close();
                // The script groups run in a fixed order, Accounting, Advertise, Global and then
                // Attendance, whatever order the configs come in.
                if (configs.Any(x=>x == EnCacheConfig.Accounting))
                {
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Acc_sp", false, source, Properties.Resources.Acc_sp,
                        connectionString).ConfigureAwait(false));
                    
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FixAccountingData", false, source, Properties.Resources.FixAccountingData,
                        connectionString).ConfigureAwait(false));

                    // The UI and the other sources get different constraint scripts.
                    // FendadorFuctions_Baje runs only for sources other than the UI.
                    if(source == ENSource.Ui)
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropConstraintForClientsOfAccounting", false, source, Properties.Resources.DropConstraintForClientsOfAccounting,
                            connectionString).ConfigureAwait(false));
                    }
                    else
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FendadorFuctions_Baje", false, source, Properties.Resources.FendadorFuctions_Baje,
                            connectionString).ConfigureAwait(false));

                        //این شرط باعث می شود فقط سرور خطاها را بگیردو رابط کاربری نتواند در اسکپ یک تراکنش ثبت نماید.
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropConstraintForClientsOfSignalR", false, source, Properties.Resources.DropConstraintForClientsOfSignalR,
                            connectionString).ConfigureAwait(false));
                    }
                }

                if (configs.Any(x => x == EnCacheConfig.Advertise))
                {
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Advertise_sp", false, source, Properties.Resources.Advertise_sp,
                        connectionString).ConfigureAwait(false));
                }

                if (configs.Any(x => x == EnCacheConfig.Global))
                {
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Global_sp", false, source, Properties.Resources.Global_sp,
                        connectionString).ConfigureAwait(false));
                    // FileInfo_sp runs only when the full-text search state is exactly true. A
                    // false result skips it, and so does a null one.
                    var isFullSearch = await BaseDataBaseAction.Instance.GetFullSearchTextStateAsync(contextGuid, connectionString).ConfigureAwait(false);
                    if (isFullSearch == true)
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "FileInfo_sp", false, source, Properties.Resources.FileInfo_sp,
                            connectionString).ConfigureAwait(false));
                    }
                }

                if (configs.Any(x => x == EnCacheConfig.Attendance))
                {
                    ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Attendance_sp", false, source, Properties.Resources.Attendance_sp,
                        connectionString).ConfigureAwait(false));
                }

                // The CRC is saved only when the check was requested and every script reported
                // success.
                if (isCheckCrc && !ret.HasError)
                {
                    await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "ResourceCrc", crc.ToString()).ConfigureAwait(false);
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        /// <summary>
        /// Checks that a connection can be opened. On failure it logs the masked connection string
        /// and tries to create the database. The returned result keeps the original open error even
        /// when creation succeeds, so callers still see a failure and must check again.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfo> CheckConnectionString(string contextGuid, string con,
            CancellationToken token = default)
        {
            using var jaeger = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using var cn = new SqlConnection(con);
                // The connection is closed at once. Opening it is the whole test.
                await cn.OpenAsync(token).ConfigureAwait(false);
                cn.Close();
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.Instance.StartLog(e, "ConnectionString:" + HidePassword(con));
                ret.AddReturnedValue(await CreateDatabaseAsync(contextGuid, con, token).ConfigureAwait(false));
            }

            return ret;
        }

        /// <summary>
        /// Creates the database named in the connection string, through BaseDataBaseAction. It
        /// passes on only the ReturnedSaveFuncInfo part of that call's result. The token is not
        /// passed on.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfo> CreateDatabaseAsync(string contextGuid, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue((await BaseDataBaseAction.Instance.CreateDataBaseAsync(
                    BackupSettingsRepo.GetInstance(contextGuid), BaseDataBaseAction.Instance.GetDbName(connectionString), connectionString).ConfigureAwait(false)).ReturnedSaveFuncInfo);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "connectionString:" + HidePassword(connectionString));
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        /// <summary>
        /// Applies Entity Framework Core migrations for each config. Global is migrated first,
        /// before the loop, whatever its position in the list. The loop then skips it, so it is
        /// migrated only once.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfo> UpdateMigrationsAsync(IEnumerable<EnCacheConfig> configs, string connectionString, int timeout, 
            CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var sw = Stopwatch.StartNew();
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                if (configs?.Any(x => x == EnCacheConfig.Global) == true)
                {
                    await new Global_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                }

                // The other contexts are migrated in config order. A config value without a case
                // throws NotImplementedException, which is logged with marker 25 and becomes an
                // error result.
                foreach (var item in configs)
                {
                    switch (item)
                    {
                        case EnCacheConfig.Accounting:
                            line = 10;
                            await new Acc_ModelContext(connectionString, "",timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Advertise:
                            line = 20;
                            await new Adv_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Attendance:
                            line = 20;
                            await new Att_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Department:
                            line = 20;
                            await new Dpt_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Global:
                            break;
                        default:
                            line = 25;
                            throw new NotImplementedException();
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }

            sw.Stop();
            return ret;
        }

        /// <summary>
        /// Returns true as soon as any config's context reports a pending migration, and does not
        /// check the rest. It returns false when none does. Each context is disposed right after
        /// its query. An unsupported config value becomes an error result through the catch.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfoWithValue<bool>> HasPendingMigration(IEnumerable<EnCacheConfig> configs, string connectionString,
            int timeout, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            var line = 0;
            try
            {
                line = 1;
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);
                line = 2;
                // Applies the same round-abort and compatibility-level settings as
                // UpdateDatabaseSchemaAsync, before any context queries the migration history.
                await BaseDataBaseAction.Instance.SetNumericRoundAbortAsync(dbname, connectionString).ConfigureAwait(false);
                line = 3;
                await BaseDataBaseAction.Instance.ChangeCompatibilityLevelAsync(dbname, 150, connectionString).ConfigureAwait(false);
                line = 5;
                // For example, with the default order Attendance, Accounting, Global, Attendance
                // is checked first. If it has a pending migration, true is returned without
                // querying Accounting or Global.
                IEnumerable<string> pendingMigrations = new List<string>();
                foreach (var item in configs)
                {
                    switch (item)
                    {
                        case EnCacheConfig.Accounting:
                            line = 10;
                            var accContext = new Acc_ModelContext(connectionString, "",timeout);
                            pendingMigrations = await accContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                            await accContext.DisposeAsync().ConfigureAwait(false);

                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Global:
                            line = 15;
                            // The Global, Advertise, Attendance and Department contexts are built
                            // here with only the connection string. Only the Accounting context
                            // receives the timeout in this method.
                            var globalContext = new Global_ModelContext(connectionString);
                            pendingMigrations = await globalContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                            await globalContext.DisposeAsync().ConfigureAwait(false);
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Advertise:
                            line = 20;
                            var advertiseContext = new Adv_ModelContext(connectionString);
                            pendingMigrations = await advertiseContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                            await advertiseContext.DisposeAsync().ConfigureAwait(false);
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Attendance:
                            line = 20;
                            var attendanceContext = new Att_ModelContext(connectionString);
                            pendingMigrations = await attendanceContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                            await attendanceContext.DisposeAsync().ConfigureAwait(false);

                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Department:
                            line = 20;
                            var dptContext = new Dpt_ModelContext(connectionString);
                            pendingMigrations = await dptContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                            await dptContext.DisposeAsync().ConfigureAwait(false);

                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        default:
                            line = 25;
                            throw new NotImplementedException();
                    }
                }

                line = 30;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        /// <summary>
        /// Returns the connection string with any password replaced by "*****", for use in log
        /// entries. When the string cannot be parsed, it returns an empty string and not the raw
        /// input.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                // A password that is empty or missing is left as it is, so the rebuilt string
                // shows no placeholder in that case.
                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }

                return builder.ConnectionString;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
