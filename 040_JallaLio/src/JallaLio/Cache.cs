/*
 * Builds the entity cache for one context guid, preparing its SQL Server database first. GetCache
 * returns a cache already registered for the guid; otherwise it checks the connection (creating
 * the database if opening fails), runs the Global scripts, and compares the running exe version
 * and the stored cache version with the versions kept in local settings. When the cache version is
 * behind, it migrates the schema, then builds one ContextHolder per config, creates the cache and
 * runs the CRC-gated SQL resource scripts, default data and extra scripts. The helpers collect
 * errors in ReturnedSaveFuncInfo results, which GetCache merges with AddReturnedValue, and
 * exceptions are logged and folded into those results. The local settings "AccCacheVersion",
 * "AccExeVersion" and "ResourceCrc" carry state from one start to the next.
 */
using JallaLio.AssistanceClasses;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Ninject;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using PacketParser.ResourceManagement;
using Serilog;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace JallaLio
{
    /// <summary>
    /// CacheBase implementation whose overrides supply the database checks, migrations and script
    /// runs that GetCache chains together; callers normally go through the shared Instance.
    /// </summary>
    public class Cache : CacheBase
    {
        /// <summary>
        /// Created when the type initializes; Instance always returns this same object, although
        /// the public constructor still allows other instances.
        /// </summary>
        private static Cache cache = new Cache();
        public static Cache Instance { get => cache; }
        public Cache() : base()
        {

        }
        /// <summary>
        /// Either returns the cache already registered for contextGuid, or prepares the database
        /// and builds a new cache. configs selects which model contexts, migrations and resource
        /// scripts apply, and uiAggregator supplies the migrator, image resizer, persistence
        /// aggregator and server callbacks. The outcome is reported through ret rather than thrown,
        /// and the finally block always logs timings and may clear the stored cache version.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<EntityCache.ClsCache>> GetCache(IEnumerable<EnCacheConfig> configs, string contextGuid, string connectionString, string sqliteDbPath, string imagePath, int cachingTimeSeconds, ENSource source, EntityCache.Interfaces.Sync.IUserInterfaceAggregator uiAggregator)
        {
            using JaegerMonitor monitor = new("GetCache");
            var ret = new ReturnedSaveFuncInfoWithValue<EntityCache.ClsCache>();
            // Progress marker (0, 1, 2, 10, 15, 16) written to the error log by the catch, showing
            // which stage failed.
            var line = 0;
            // sw is restarted after each step so every sb entry shows that step's own time;
            // swTotal covers the whole call and is printed in the finally block.
            Stopwatch sw = Stopwatch.StartNew(), swTotal = Stopwatch.StartNew();
            StringBuilder sb = new();
            try
            {
                try
                {
                    // Fast path: a cache already built for this guid is returned unchanged, and
                    // none of the database checks run again.
                    ret.value = EntityCache.ClsCache.GetCache(contextGuid);
                    if (ret.value != null)
                    {
                        return ret;
                    }

                    sb.AppendLine($"first initiazlization. Guid:{contextGuid}");
                    FileInfo file = null;
                    // The logger gets the executing assembly's version and the folder of the entry
                    // assembly; the same exeVersion is later compared with the stored cache
                    // version.
                    var path = Assembly.GetEntryAssembly()?.Location;
                    var exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    file = new FileInfo(path);
                    ConnectionLogger.Init(exeVersion, source, 0, file.DirectoryName);
                    if (uiAggregator != null)
                    {
                        // A default TransferDefault is only filled in when the caller supplied
                        // none; it is used later by InsertDefaultDataAsync.
                        if (uiAggregator.TransferDefault == null)
                            uiAggregator.TransferDefault = new PacketParser.DefaultsCoding.TransferDefault(false) { Hesabs = true };
                    }

                    line = 1;
                    sb.AppendLine($"Checking SqlConnection. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // When the open fails, CheckConnectionString also tries to create the
                    // database, and its result carries the open error even if creation succeeds.
                    var checkSql = await CheckConnectionString(contextGuid, connectionString);
                    sb.AppendLine($"checkConnectionHas been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();
                    // After a failure, the code waits 15 seconds and checks once more. Only the
                    // second result goes into ret, so a successful retry lets initialization
                    // continue. The Log.Error entry is written either way, with the password
                    // masked.
                    if (checkSql.HasError)
                    {
                        await Task.Delay(15000);
                        ret.AddReturnedValue(await CheckConnectionString(contextGuid, connectionString));
                        Log.Error($"create cache has error of coonection string not valid, second try has " +
                            $"error:{ret.HasError} " +
                            $"errorIs:{ret.GetErrorMessage()}" +
                            $"ConnectionString:{MaskConnectionString(connectionString)}");
                    }

                    ret.throwExceptionIfError();

                    line = 2;
                    // Global scripts run before the version checks with isCheckCrc false, so the
                    // stored ResourceCrc is not consulted for this pass.
                    if (configs.Contains(EnCacheConfig.Global))
                    {
                        sb.AppendLine($"Start running GlobalScripts... {sw.ElapsedMilliseconds:N0}(ms)");
                        ret.AddReturnedValue(await RunScripts(contextGuid, source, new List<EnCacheConfig> { EnCacheConfig.Global }, connectionString, false));
                        sb.AppendLine($"GlobalScripts fished. {sw.ElapsedMilliseconds:N0}(ms)");
                        sw = Stopwatch.StartNew();
                    }

                    sb.AppendLine($"checking exe version... {sw.ElapsedMilliseconds:N0}(ms)");
                    // With no aggregator, the exe version passed is null and lkSerial falls back
                    // to 0.
                    ret.AddReturnedValue(await CheckExeVersionAsync(contextGuid, connectionString, uiAggregator?.ExeVersion, configs, source, uiAggregator?.LkSerial ?? 0));
                    sb.AppendLine($"Check exe Version has been finishe. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    sb.AppendLine($"checking cache version... {sw.ElapsedMilliseconds:N0}(ms)");
                    ret.throwExceptionIfError();

                    // The value is true when the migration path ran (the exe version is newer than
                    // the stored cache version and the schema update returned no error). It later
                    // decides whether default data is inserted.
                    var hasPendingMigrationRet = await CheckCacheVersionAsync(contextGuid: contextGuid, connectionString: connectionString, exeVersion: exeVersion, configs: configs, uiAggregator.DbMigrator, source);
                    ret.AddReturnedValue(hasPendingMigrationRet);
                    // Returning here still runs the finally block, which clears the stored cache
                    // version because ret has an error.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    sb.AppendLine($"Check cache Version has been finishe. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    line = 10;
                    // One web context holder per guid is shared by every ContextHolder built below
                    // and by the persistence aggregator.
                    var holder = WebContextHolder.GetWebContextHolder(contextGuid);
                    var holders = new List<EntityCache.Core.IDatabaseManager>();
                    // Holders are added in the same order as configs.
                    foreach (var config in configs)
                    {
                        sb.AppendLine($"initializing cache context({config})... {sw.ElapsedMilliseconds:N0}(ms)");
                        holders.Add(new ContextHolder(config, connectionString, holder));
                        sb.AppendLine($"context({config}) has been initialized. {sw.ElapsedMilliseconds:N0}(ms)");
                        sw = Stopwatch.StartNew();
                    }

                    var settings = new NinjectSettings { LoadExtensions = false };
                    // The DI kernel is process-wide and created only once, with extension loading
                    // switched off; later caches reuse it.
                    if (EntityCache.DI.Kernel == null)
                        EntityCache.DI.Kernel = new ClientHub.NinjectLoggerKernel(settings, SignalrNinjectModule.Instance);

                    line = 15;
                    sb.AppendLine($"getting cache... {sw.ElapsedMilliseconds:N0}(ms)");
                    // sb is passed in so the cache build can append its own timing lines to the
                    // same report.
                    ret.value = await EntityCache.ClsCache.GetCacheAsync(sb, imagePath, cachingTimeSeconds,
                        source,
                        uiAggregator.ImageResizer,
                        uiAggregator.GetPersistenceAggregator(connectionString, holder, holders),
                        holders, EntityCache.DI.Kernel,
                        uiAggregator.SendData2Server,
                        uiAggregator.MasterSendData2Server,
                        uiAggregator.Notification);
                    sb.AppendLine($"cache has been created. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    ret.throwExceptionIfError();
                    sb.AppendLine($"starting runScripts... {sw.ElapsedMilliseconds:N0}(ms)");
                    // Second script pass, with CRC checking on. The cache now exists, so the
                    // scripts are skipped when the stored ResourceCrc matches the CRC of the
                    // current resources.
                    ret.AddReturnedValue(await RunScripts(contextGuid, source, configs, connectionString, true));
                    sb.AppendLine($"runScrips has been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    ret.throwExceptionIfError();
                    line = 16;

                    sb.AppendLine($"adding default values... {sw.ElapsedMilliseconds:N0}(ms)");
                    // Default data is inserted only after the migration path has run, not on
                    // ordinary starts where the versions already match.
                    if (hasPendingMigrationRet.value)
                    {
                        ret.AddReturnedValue(await JallaLio.Fendador.AddDefaults.InsertDefaultDataAsync(EnSystem.Global, source, holder.Guid, uiAggregator.TransferDefault));
                    }

                    ret.throwExceptionIfError();
                    sb.AppendLine($"default values has been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    sb.AppendLine($"starting RunSqlScriptsAsync... {sw.ElapsedMilliseconds:N0}(ms)");
                    // No checkpoint follows this call, so errors it adds to ret do not keep
                    // AfterCacheInitialized from running.
                    ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunSqlScriptsAsync(BackupSettingsRepo.GetInstance(contextGuid), connectionString, source));
                    sb.AppendLine($"RunSqlScriptsAsync has been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                    sw = Stopwatch.StartNew();

                    sb.AppendLine($"AfterCacheInitialized... {sw.ElapsedMilliseconds:N0}(ms)");
                    await uiAggregator.AfterCacheInitialized();
                    sb.AppendLine($"AfterCacheInitialized has been finished. {sw.ElapsedMilliseconds:N0}(ms)");
                }
                catch (Exception ex)
                {
                    // Any exception, including those from the throwExceptionIfError checkpoints,
                    // ends the sequence here and is logged with the last progress marker.
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }
            }
            finally
            {
                // On failure, the stored AccCacheVersion is saved empty, and the result of that
                // save is merged into ret as well.
                if (ret.HasError)
                {
                    ret.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccCacheVersion", "", "", ""));
                }

                // The timing report goes to the console on every call, whether it succeeded,
                // failed or took the fast path.
                Console.WriteLine($"_____________________________________\r\n" +
                    $"Cache.GetCache totalTime:{swTotal.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"hasError:{ret.HasError}\r\n" +
                    $"sb:{sb}\r\n" +
                    $"_____________________________________\r\n");

                // Not awaited: after a successful build, the full-text index is refreshed on the
                // thread pool for every source except WebApplication. Failures there do not reach
                // ret.
                if (!ret.HasError && source != ENSource.WebApplication)
                {
                    Task.Run(() => EntityCache.ClsCache.GetCache(contextGuid).BusinessAggregator
                        .FullTextWordsBusiness.UpdateFullTextSearchIndex());
                }
            }

            return ret;
        }
        /// <summary>
        /// Compares the running exe version with the stored cache version after converting both
        /// with VersionStringToLong. If the exe is older or equal, value stays false and nothing
        /// changes. If it is newer, the schema is updated, and value becomes true once that returns
        /// no error. AccCacheVersion is saved only when migrations were actually applied, so when
        /// none were pending the stored version stays behind and the same path runs on the next
        /// start.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckCacheVersionAsync(string contextGuid, string connectionString, string exeVersion, IEnumerable<EnCacheConfig> configs, IDbMigrator migrator, ENSource source, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<bool> res = new();
            try
            {
                res.value = false;
                // The repository is built for the first config (the enum default when configs is
                // empty) with a fresh web context holder. A missing stored version is replaced by
                // an empty VersionModel.
                var cacheVersion = new LocalSettingPersistenceRepository(new ContextHolder(configs.FirstOrDefault(), connectionString, new())).GetCacheVersion(connectionString, token);
                var cacheVersionLocalSetting = cacheVersion ?? new VersionModel();
                var cacheVersionLocalSettingLong = Utilities.VersionStringToLong(cacheVersionLocalSetting.Version);
                if (Utilities.VersionStringToLong(exeVersion) < cacheVersionLocalSettingLong)
                {
                    return res;
                }

                if (Utilities.VersionStringToLong(exeVersion) == cacheVersionLocalSettingLong)
                {
                    return res;
                }

                var increasedVersion = await UpdateDatabaseSchemaAsync(contextGuid, connectionString, configs, migrator, source, token);
                res.AddReturnedValue(increasedVersion);
                if (res.HasError)
                {
                    return res;
                }

                if (increasedVersion.value)
                {
                    res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccCacheVersion", exeVersion, "", "", token));
                }

                res.value = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Guards against opening a database written by a newer exe. If the stored AccExeVersion is
        /// higher than the running version, an error with a user message is returned. If the two
        /// are equal, nothing happens. If the running version is higher, it is saved as the new
        /// AccExeVersion and the usage is reported.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfo> CheckExeVersionAsync(string contextGuid, string connectionString, string exeVersion, IEnumerable<EnCacheConfig> configs, ENSource source, long lkSerial, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new();
            var line = 0;
            try
            {
                // A database without an Acc_LocalSetting table has no stored version yet, so the
                // check passes without error.
                var list = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "Acc_LocalSetting" });
                line = 1;
                if (list == null || !list.Any())
                {
                    return res;
                }

                line = 2;
                var prs = new LocalSettingPersistenceRepository(new ContextHolder(configs.FirstOrDefault(), connectionString, new()));
                line = 3;
                var exeVersionLocalSetting = prs.GetExeVersion(connectionString, token) ?? new();
                line = 4;
                var exeVersionLocalSettingLong = Utilities.VersionStringToLong(exeVersionLocalSetting.Version);
                line = 5;
                if (Utilities.VersionStringToLong(exeVersion) < exeVersionLocalSettingLong)
                {
                    line = 6;
                    var source1 = Utilities.GetDisplay(source);
                    // exeVersion can be null when the caller has no aggregator; the message then
                    // shows an empty version number.
                    long? exeVersionLong1 = exeVersion != null ? Utilities.VersionStringToLong(exeVersion) : null;
                    // The message names the source's display text, the running and stored version
                    // numbers, and the download URL from the brand resources.
                    var msg = $"کاربر گرامی نسخه نرم افزار {source1} شما {exeVersionLong1} میباشد که قادر به باز کردن بانک اطلاعاتی با نسخه {exeVersionLocalSettingLong} نمیباشد.\r\n" +
                   $" لطفا آخرین نسخه نرم افزار را از آدرس ذیل دانلود کنید. \r\n {TextBrandResourceManagement.Instance?.Url1}";
                    res.AddError(EnSystem.Global, msg);
                    return res;
                }

                line = 7;
                if (Utilities.VersionStringToLong(exeVersion) == exeVersionLocalSettingLong)
                {
                    return res;
                }

                line = 8;
                // The save result is merged into res, so a failed save is reported to GetCache.
                res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccExeVersion", exeVersion, "", "", token));
                // Not awaited; the usage report's outcome never reaches res.
                Task.Run(() => WebVersionUsages.SendAsync(lkSerial, source, exeVersion));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Brings the schema up to date. It checks for pending migrations, applies database-level
        /// options, migrates when needed, then runs the DropReportGenerator script. value is true
        /// only when migrations were applied without error; every early return leaves it false.
        /// </summary>
        protected override async Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateDatabaseSchemaAsync(string contextGuid, string connectionString, IEnumerable<EnCacheConfig> configs, IDbMigrator migrator, ENSource source, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                // The same timeout is handed to HasPendingMigration and to every migration
                // context.
                var timeout = 600000;
                bool isUpdateSchema = false;
                var hasPendingMigrationRet = await HasPendingMigration(configs, connectionString, timeout, token);
                ret.AddReturnedValue(hasPendingMigrationRet);
                if (ret.HasError)
                {
                    return ret;
                }

                var isMigrationAllowed = true;

                // These three database options are applied on every call that reaches here, even
                // when no migration is pending. 150 is the SQL Server 2019 compatibility level.
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);
                await BaseDataBaseAction.Instance.SetNumericRoundAbortAsync(dbname, connectionString);
                await BaseDataBaseAction.Instance.ChangeCompatibilityLevelAsync(dbname, 150, connectionString);
                await BaseDataBaseAction.Instance.SetScalarUdfInliningAsync(connectionString);
                if (hasPendingMigrationRet.value)
                {
                    if (isMigrationAllowed)
                    {
                        ret.AddReturnedValue(await UpdateMigrationsAsync(configs, connectionString, timeout, token));
                        // This is set even if UpdateMigrationsAsync reported an error, but the
                        // HasError return below then leaves value false.
                        isUpdateSchema = true;
                    }
                }

                if (ret.HasError)
                {
                    return ret;
                }

                // Runs after any migration, on every schema update, with the same trailing
                // argument of 30 used for each script in this class.
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropReportGenerator", true, source, JallaLio.Properties.Resources.DropReportGenerator, connectionString, 30));

                ret.value = isUpdateSchema;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Runs the stored-procedure resource scripts for the selected configs. With isCheckCrc set
        /// and a cache already holding local settings, the current resource CRC is compared with
        /// the stored ResourceCrc, and all scripts are skipped when they match. When isCheckCrc is
        /// set but no cache exists yet, crc stays 0, the scripts run, and "0" is saved as the new
        /// ResourceCrc.
        /// </summary>
        protected async override Task<ReturnedSaveFuncInfo> RunScripts(string contextGuid, ENSource source, IEnumerable<EnCacheConfig> configs, string connectionString, bool isCheckCrc, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                long crc = 0;
                var cache = EntityCache.ClsCache.GetCache(contextGuid);
                var localSetting = cache?.CacheRepository?.ILocalSetting;
                if (isCheckCrc && localSetting != null)
                {
                    var ts = EntityCache.Business.LocalSettingBusiness.Get(contextGuid, "ResourceCrc", token);
                    var crcOld = Utilities.ParseToLong(ts);
                    // The new CRC depends on both configs and source, so a change to either makes
                    // the scripts run again.
                    var crcRet = ResourceComparison.CheckCrc(configs, source);
                    ret.AddReturnedValue(crcRet);
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    crc = crcRet.value;
                    if (crcOld == crc)
                    {
                        return ret;
                    }
                }

                using (SqlConnection cn = new(connectionString))
                {
                    // Opening once with a 60000 ms cancellation fails fast on an unreachable
                    // server before any script runs; the connection is closed straight away
                    // because each script call receives the connection string rather than this
                    // connection.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    cn.Close();

                    // Each config is tested on its own, so scripts always run in the order Acc,
                    // Adv, Global, Att regardless of the order of configs. Dpt has no scripts. An
                    // error result from one script does not stop the later ones.
                    if (configs.Any(x => x == EnCacheConfig.Acc))
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Acc_sp", false, source, JallaLio.Properties.Resources.Acc_sp, connectionString, 30));
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FixAccountingData", false, source, JallaLio.Properties.Resources.FixAccountingData, connectionString, 30));
                        // The Accounting source drops the constraints for accounting clients;
                        // every other source gets the Fendador functions and drops the SignalR
                        // client constraints instead.
                        if (source == ENSource.Accounting)
                            ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropConstraintForClientsOfAccounting", false, source, JallaLio.Properties.Resources.DropConstraintForClientsOfAccounting, connectionString, 30));
                        else
                        {
                            ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_FendadorFuctions_Baje", false, source, JallaLio.Properties.Resources.FendadorFuctions_Baje, connectionString, 30));
                            ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropConstraintForClientsOfSignalR", false, source, JallaLio.Properties.Resources.DropConstraintForClientsOfSignalR, connectionString, 30));
                        }
                    }

                    if (configs.Any(x => x == EnCacheConfig.Adv))
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Advertise_sp", false, source, JallaLio.Properties.Resources.Advertise_sp, connectionString, 30));
                    }

                    if (configs.Any(x => x == EnCacheConfig.Global))
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Global_sp", false, source, JallaLio.Properties.Resources.Global_sp, connectionString, 30));
                    }

                    if (configs.Any(x => x == EnCacheConfig.Att))
                    {
                        ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_Attendance_sp", false, source, JallaLio.Properties.Resources.Attendance_sp, connectionString, 30));
                    }

                    // The new CRC is stored only when every script succeeded, so a failed run is
                    // retried on the next start. The save result itself is not merged into ret.
                    if (isCheckCrc && !ret.HasError)
                    {
                        await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "ResourceCrc", crc.ToString(), "", "", token);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Returns the folder that holds the entry assembly.
        /// </summary>
        string GetAppPath()
        {
            var assemb = new FileInfo(Assembly.GetEntryAssembly()?.Location);
            return assemb.DirectoryName;
        }

        /// <summary>
        /// Hides password values before a connection string is logged. Matching is case-insensitive
        /// and covers both "password" and "pwd", up to the next semicolon. For example,
        /// "Server=s;Pwd = abc;Database=d" becomes "Server=s;Pwd=***;Database=d". Null or empty
        /// input is returned unchanged.
        /// </summary>
        private static string MaskConnectionString(string con)
        {
            if (string.IsNullOrEmpty(con))
                return con;
            return Regex.Replace(con, @"(?i)\b(password|pwd)\s*=\s*[^;]*", "$1=***");
        }

        /// <summary>
        /// Checks reachability by opening and closing a connection. On failure it logs the masked
        /// string, records the exception and then tries to create the database, adding that result
        /// as well. A failed open therefore always leaves an error in ret, even when creation
        /// succeeds.
        /// </summary>
        protected async override Task<ReturnedSaveFuncInfo> CheckConnectionString(string contextGuid, string con, CancellationToken token = default)
        {
            using JaegerMonitor monitor = new("CheckConnectionString");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new(con))
                {
                    await cn.OpenAsync(token);
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "ConnectionString:" + MaskConnectionString(con));
                ret.AddReturnedValue(await CreateDatabaseAsync(contextGuid, con, token));
            }

            return ret;
        }

        /// <summary>
        /// Creates the database named in the connection string, using the backup settings
        /// registered for the guid; the inner ReturnedSaveFuncInfo is merged into ret.
        /// </summary>
        protected async override Task<ReturnedSaveFuncInfo> CreateDatabaseAsync(string contextGuid, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var res = await JallaLio.AssistanceClasses.BaseDataBaseAction.Instance
                    .CreateDataBaseAsync(BackupSettingsRepo.GetInstance(contextGuid), JallaLio.AssistanceClasses.BaseDataBaseAction.Instance.GetDbName(connectionString), connectionString);
                ret.AddReturnedValue(res.ReturnedSaveFuncInfo);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "connectionString:" + MaskConnectionString(connectionString));
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Applies pending EF Core migrations for each config in the order given, each through its
        /// own model context with the given timeout. An unsupported config throws
        /// NotSupportedException. The first failure is logged with its marker and stops the
        /// remaining configs.
        /// </summary>
        protected async override Task<ReturnedSaveFuncInfo> UpdateMigrationsAsync(IEnumerable<EnCacheConfig> configs, string connectionString, int timeout, CancellationToken token)
        {
            using JaegerMonitor monitor = new("UpdateMigrationsAsync");
            Stopwatch sw = Stopwatch.StartNew();
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                foreach (var config in configs)
                {
                    switch (config)
                    {
                        case EnCacheConfig.Acc:
                            line = 10;
                            await new Acc_ModelContext(connectionString, "", timeout).Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Global:
                            line = 15;
                            await new Global_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Adv:
                            line = 20;
                            await new Adv_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Att:
                            line = 20;
                            await new Att_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Dpt:
                            line = 20;
                            await new Dpt_ModelContext(connectionString, "", "", timeout).Database.MigrateAsync(token);
                            break;
                        default:
                            line = 25;
                            throw new NotSupportedException();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }

            sw.Stop();
            return ret;
        }
        /// <summary>
        /// First sets the numeric-round-abort option and compatibility level 150 on the database.
        /// It then asks each config's context for pending migrations, disposing the context before
        /// deciding, and returns true at the first config that has any. value stays false when none
        /// do or configs is empty. Only the Acc context receives the timeout. An unsupported config
        /// is reached only if every earlier config had nothing pending; it is then logged and
        /// returned as an error.
        /// </summary>
        protected async override Task<ReturnedSaveFuncInfoWithValue<bool>> HasPendingMigration(IEnumerable<EnCacheConfig> configs, string connectionString, int timeout, CancellationToken token)
        {
            using JaegerMonitor monitor = new("HasPendingMigration");
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            int line = 0;
            try
            {
                line = 1;
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);
                line = 2;
                await BaseDataBaseAction.Instance.SetNumericRoundAbortAsync(dbname, connectionString);
                line = 3;
                await BaseDataBaseAction.Instance.ChangeCompatibilityLevelAsync(dbname, 150, connectionString);
                line = 5;
                IEnumerable<string> pendingMigrations = new List<string>();
                foreach (var config in configs)
                {
                    switch (config)
                    {
                        case EnCacheConfig.Acc:
                            line = 10;
                            var accContext = new Acc_ModelContext(connectionString, "", timeout);
                            pendingMigrations = await accContext.Database.GetPendingMigrationsAsync(token);
                            await accContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Global:
                            line = 15;
                            var globalContext = new Global_ModelContext(connectionString);
                            pendingMigrations = await globalContext.Database.GetPendingMigrationsAsync(token);
                            await globalContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Adv:
                            line = 20;
                            var advertiseContext = new Adv_ModelContext(connectionString);
                            pendingMigrations = await advertiseContext.Database.GetPendingMigrationsAsync(token);
                            await advertiseContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Att:
                            line = 20;
                            var attendanceContext = new Att_ModelContext(connectionString);
                            pendingMigrations = await attendanceContext.Database.GetPendingMigrationsAsync(token);
                            await attendanceContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        case EnCacheConfig.Dpt:
                            line = 20;
                            var dptContext = new Dpt_ModelContext(connectionString);
                            pendingMigrations = await dptContext.Database.GetPendingMigrationsAsync(token);
                            await dptContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }

                            break;
                        default:
                            line = 25;
                            throw new NotSupportedException();
                    }
                }

                line = 30;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }
}
