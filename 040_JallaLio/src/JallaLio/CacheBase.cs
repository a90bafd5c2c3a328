/*
 * Builds one cache per context GUID through a fixed sequence of startup steps, and returns the
 * existing cache at once if that GUID already has one. GetCache validates the app folder and the
 * connection, runs global scripts, calls the subclass's exe-version and cache-version checks,
 * creates a ContextHolder per config and builds the ClsCache. After that it runs the scripts,
 * inserts default data and SQL scripts, and calls the aggregator's completion hook. Every step
 * adds its outcome to one shared result object, and a single catch logs the step marker and the
 * timing log in the StringBuilder. The migration helpers check each config's EF Core context for
 * pending migrations, apply them, and then run a drop script.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.AssistanceClasses;
using JallaLio.Exceptions;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using EntityCache;
using EntityCache.Caching.CachingMethod;
using EntityCache.Core;
using EntityCache.DataTransferObjects;
using EntityCache.Interfaces.Async;
using EntityCache.Interfaces.Sync;
using EntityCache.QueryOptimizer;
using Microsoft.EntityFrameworkCore;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using JallaLio.Fendador;
using ClientHub;
using Serilog;

namespace JallaLio
{
    /// <summary>
    /// The only state held here is the IsDisposed flag; subclasses supply the abstract checks and
    /// script runners that GetCache calls in a set order.
    /// </summary>
    public abstract class CacheBase : IDisposable
    {
        public bool IsDisposed { get; set; }

        /// <summary>
        /// Dispose can be called more than once: the guard makes later calls return at once, and
        /// the base class does nothing beyond setting the flag.
        /// </summary>
        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
        }

        /// <summary>
        /// Errors do not reach the caller as exceptions: any exception in the sequence is caught
        /// and added to the returned result. The configs sequence is enumerated several times
        /// (Contains, the version checks, the foreach, RunScripts), so it must yield the same items
        /// each time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> GetCache(IEnumerable<EnCacheConfig> configs, string contextGuid,
            string connectionString, string imagePath, int cachingTimeSeconds, ENSource source, 
            IUserInterfaceAggregator uiAggregator,CancellationToken token)
        {
            // The using declaration keeps the monitor alive until the method ends, so it covers
            // the finally block too.
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            // Progress marker written into the error log by the catch block, so the failing step
            // can be found; its values jump (0, 1, 2, 10, 150 to 171) and are not sequential.
            var line = 0;
            // stopWatch times the whole call for the console summary in finally, while
            // _swFuncLocal is restarted after most steps, so each sb entry shows roughly the time
            // spent since the previous restart.
            Stopwatch stopWatch = Stopwatch.StartNew(),_swFuncLocal =
                Stopwatch.StartNew();
            var sb = new StringBuilder();
            try
            {
                // Fast path: a non-null cache for this GUID is returned with no error, but finally
                // still runs and prints the summary.
                ret.value = ClsCache.GetCache(contextGuid);
                if (ret.value != null)
                    return ret;
                sb.AppendLine($"first initiazlization. Guid:{contextGuid}");
                // This is the version of the executing assembly and goes only to ConnectionLogger;
                // the version checks below use uiAggregator.ExeVersion instead.
                var exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // stp 1 
                // start logger.
                if (string.IsNullOrEmpty(uiAggregator.AppPathFolder))
                    ret.AddError("AppPathFolder is null or empty", nameof(GetCache));
                // Checkpoint between steps; the logger below is initialised only after the
                // AppPathFolder test has passed.
                ret.throwExceptionIfError();

                ConnectionLogger.Init(exeVersion, source, 0, uiAggregator.AppPathFolder);
                // TransferDefault is created only when null, with Hesabs set to true; the same
                // object is later handed to InsertDefaultDataAsync.
                uiAggregator.TransferDefault ??= new TransferDefault(false){Hesabs = true};
                // بررسی صحت 
                line = 1;
                sb.AppendLine($"Checking SqlConnection. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                _swFuncLocal = Stopwatch.StartNew();
                // The first check's result is kept apart and is never merged into ret, so a
                // failure here alone does not fail the call.
                var checkConnection = await CheckConnectionString(contextGuid, connectionString, token);
                sb.AppendLine($"checkConnectionHas been finished. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                _swFuncLocal = Stopwatch.StartNew();
                // If the first check fails, the code waits 15 seconds and tries once more; only
                // the retry's result goes into ret, so a successful retry lets startup continue.
                // The Log.Error entry is written whenever the first check failed, and its HasError
                // part reflects the retry.
                if (checkConnection.HasError)
                {
                    await Task.Delay(15000);
                    ret.AddReturnedValue(
                        await CheckConnectionString(contextGuid, connectionString, token));
                    Log.Error("create cache has error of coonection string not valid, second try has " +
                              $"error:{ret.HasError} " +
                              $"errorIs:{ret.GetErrorMessage()}");
                }

                ret.throwExceptionIfError();

                // بروزرسانی داده های پایه دیتابیس
                // لازم است در ابتدای اجرای 
                // وب سرویس یک بار اجرا شود
                // چون در اجرای اولیه استراکچر دیتابیس
                // ساخته شده
                line = 2;
                if (configs.Contains(EnCacheConfig.Global))
                {
                    sb.AppendLine($"Start running GlobalScripts... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                    ret.AddReturnedValue(await RunScripts(contextGuid, source, new List<EnCacheConfig> { EnCacheConfig.Global }, connectionString, false, token));
                    sb.AppendLine($"GlobalScripts fished. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                    _swFuncLocal = Stopwatch.StartNew();
                }
                
                sb.AppendLine($"checking exe version... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                // The exe-version check runs before the cache-version check; LkSerial falls back
                // to 0 when it or the aggregator is null.
                ret.AddReturnedValue(await CheckExeVersionAsync(contextGuid, connectionString, uiAggregator?.ExeVersion, configs, source, uiAggregator?.LkSerial ?? 0, token));
                sb.AppendLine($"Check exe Version has been finishe. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                _swFuncLocal = Stopwatch.StartNew();
                sb.AppendLine($"checking cache version... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                ret.throwExceptionIfError();
                // The result is kept in its own variable because its bool value decides, after the
                // cache is built, whether default data is inserted.
                var checkCacheVersion = await CheckCacheVersionAsync(contextGuid, connectionString, uiAggregator?.ExeVersion,
                    configs, uiAggregator.DbMigrator, source, token);
                ret.AddReturnedValue(checkCacheVersion);
                ret.throwExceptionIfError();
                sb.AppendLine($"Check cache Version has been finishe. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                _swFuncLocal = Stopwatch.StartNew();

                // مقدار دهی اولیه پس از چک کردن دیتابیس
                line = 10;
                // A single web context holder for this GUID is shared by every ContextHolder, by
                // the persistence aggregator, and (through its Guid) by the default-data insert.
                var wcHolder = WebContextHolder.GetWebContextHolder(contextGuid);
                var dbManagers = new List<IDatabaseManager>();
                // Creates one database manager per config, in the order of configs; a repeated
                // config gives a repeated manager.
                foreach (var c in configs)
                {
                    sb.AppendLine($"initializing cache context({c})... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                    dbManagers.Add(new ContextHolder(c, connectionString, wcHolder));
                    sb.AppendLine($"context({c}) has been initialized. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                    _swFuncLocal = Stopwatch.StartNew();
                }

                var settings = new NinjectSettings { LoadExtensions = false };
                // The kernel is created only while DI.Kernel is null, so the first context built
                // in the process creates it and later contexts reuse it.
                DI.Kernel ??=
                    new NinjectLoggerKernel(settings, SignalrNinjectModule.Instance);
                line = 150;
                sb.AppendLine($"getting cache... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 151;
                // The cache receives the same timing log, the shared kernel and the manager list,
                // both directly and wrapped inside the persistence aggregator, plus the
                // aggregator's send and notification members.
                ret.value = await ClsCache.GetCacheAsync(
                    sb,
                    imagePath,
                    cachingTimeSeconds,
                    source,
                    uiAggregator.ImageResizer,
                    uiAggregator.GetPersistenceAggregator(connectionString, wcHolder, dbManagers),
                    dbManagers,
                    DI.Kernel,
                    uiAggregator.SendData2Server,uiAggregator.MasterSendData2Server,uiAggregator.Notification);
                line = 152;
                sb.AppendLine($"cache has been created. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 153;
                _swFuncLocal = Stopwatch.StartNew();
                line = 154;
                ret.throwExceptionIfError();
                line = 155;
                sb.AppendLine($"starting runScripts... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 156;
                // Second script pass, now over every config with isCheckCrc true; it runs only
                // after the cache exists.
                ret.AddReturnedValue(await RunScripts(contextGuid, source,configs, connectionString, true, token));
                line = 157;
                sb.AppendLine($"runScrips has been finished. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 158;
                _swFuncLocal = Stopwatch.StartNew();
                line = 159;
                ret.throwExceptionIfError();
                line = 160;
                sb.AppendLine($"adding default values... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 161;
                // Default data for EnSystem.Hum is inserted only when CheckCacheVersionAsync
                // returned true in its value; when it returned false this step is skipped and the
                // sequence carries on.
                if (checkCacheVersion.value)
                {
                    ret.AddReturnedValue(await AddDefaults
                        .InsertDefaultDataAsync(EnSystem.Hum, source, wcHolder.Guid, uiAggregator.TransferDefault));
                }
                line = 162;
                ret.throwExceptionIfError();
                line = 163;
                sb.AppendLine($"default values has been finished. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 164;
                _swFuncLocal = Stopwatch.StartNew();
                line = 165;
                sb.AppendLine($"starting RunSqlScriptsAsync... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 166;
                // Runs the SQL scripts with the backup settings that belong to this context GUID.
                ret.AddReturnedValue(await RunScript.Instance.RunSqlScriptsAsync(BackupSettingsRepo.GetInstance(contextGuid), connectionString, source));
                line = 167;
                sb.AppendLine($"RunSqlScriptsAsync has been finished. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 168;
                _swFuncLocal = Stopwatch.StartNew();
                line = 169;
                sb.AppendLine($"AfterCacheInitialized... {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
                line = 170;
                // Last step. If it throws, ret.value already holds the built cache, so the caller
                // can get both a non-null cache and HasError true.
                await uiAggregator.AfterCacheInitialized();
                line = 171;
                sb.AppendLine($"AfterCacheInitialized has been finished. {_swFuncLocal.ElapsedMilliseconds:N0}(ms)");
            }
            catch (Exception e)
            {
                // The log entry carries the step marker and the whole timing log up to the
                // failure; the exception is then turned into an error on ret.
                WebErrorLog.ErrorLogInstance.StartLog(e,$"#Line_{line}\r\n" + $"Sb=>{sb}");
                ret.AddReturnedValue(e);
            }

            finally
            {
                // On any error the "AccCacheVersion" local setting for this context is saved as an
                // empty string, and the result of that save is merged into ret as well.
                if (ret.HasError)
                {
                    ret.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString,
                        "AccCacheVersion", ""));
                }

                // The summary is printed on every path, the cached fast path included.
                Console.WriteLine($"_____________________________________\r\n" +
                                  $"Cache.GetCache totalTime:{stopWatch.ElapsedMilliseconds:N0}(ms)\r\n" +
                                  $"hasError:{ret.HasError}\r\n" +
                                  $"sb:{sb}\r\n" +
                                  $"_____________________________________\r\n");
            }

            return ret;
        }
        
        /// <summary>
        /// Result value is true only when migrations were actually applied. The steps run in order:
        /// look for pending migrations, migrate if any are found, then always run the
        /// DropReportGenerator script with a 30-second command timeout. An error in an early step
        /// returns at once with value false, and the script does not run.
        /// </summary>
        protected virtual async Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateDatabaseSchemaAsync(string contextGuid, string connectionString, IEnumerable<EnCacheConfig> configs,IDbMigrator migrator, ENSource source, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                // This timeout is passed to the migration helpers, which hand it to the context
                // constructors.
                var timeout = 600000;
                var isUpdateSchema = false;
                // Errors from the pending-migration check are merged into ret before it is tested,
                // so an error stops the method here.
                var hasPending = await HasPendingMigration(configs, connectionString, timeout, token);
                ret.AddReturnedValue(hasPending);
                if (ret.HasError)
                    return ret;
                
                if (hasPending.value)
                {
                    var r = true;
                    if (r)
                    {
                        ret.AddReturnedValue(
                            await UpdateMigrationsAsync(configs, connectionString, timeout, token));
                        isUpdateSchema = true;
                    }
                }
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(
                    await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(
                        BackupSettingsRepo.GetInstance(contextGuid),
                        "acc_DropReportGenerator", false, source,
                        Properties.Resources.DropReportGenerator, connectionString,
                        commandTimeoutSec: 30));
                // Set only after the script has run, so a script error still returns the
                // isUpdateSchema value reached before it.
                ret.value = isUpdateSchema;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Before migrating, the method sets numeric round abort and compatibility level 150 on the
        /// database whose name is parsed from the connection string. It then migrates each config's
        /// context in order. An unsupported config throws NotSupportedException; that is caught and
        /// recorded, and configs migrated before it stay migrated.
        /// </summary>
        protected virtual async Task<ReturnedSaveFuncInfo> UpdateMigrationsAsync(IEnumerable<EnCacheConfig> configs,
            string connectionString, int timeout,
            CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var sw = new Stopwatch();
            sw.Start();
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                line = 1;
                // The database name comes from the connection string and is used for both
                // server-level setting calls below.
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);

                line = 2;
                await BaseDataBaseAction
                    .Instance.SetNumericRoundAbortAsync(dbname, connectionString);
                
                line = 3;
                await BaseDataBaseAction.Instance
                    .ChangeCompatibilityLevelAsync(dbname, 150,
                        connectionString);
                
                line = 4;
                // Each case builds the config's EF Core context with the given timeout and applies
                // every pending migration with MigrateAsync.
                foreach (var c in configs)
                {
                    switch (c)
                    {
                        case EnCacheConfig.Account:
                            line = 10;
                            await new Acc_ModelContext(connectionString, "", timeout)
                                .Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Global:
                            line = 15;
                            await new Global_ModelContext(connectionString, "", "",
                                    timeout)
                                .Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Advertise:
                            line = 20;
                            await new Adv_ModelContext(connectionString, "","", timeout)
                                .Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Attendance:
                            line = 20;
                            await new Att_ModelContext(connectionString, "", "", timeout)
                                .Database.MigrateAsync(token);
                            break;
                        case EnCacheConfig.Dpt:
                            line = 20;
                            await new Dpt_ModelContext(connectionString, "", "", timeout)
                                .Database.MigrateAsync(token);
                            break;
                        default:
                            line = 25;
                            throw new NotSupportedException(c.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            sw.Stop();
            return ret;
        }
        /// <summary>
        /// Checks configs in order and returns true at the first config that has any pending
        /// migration, without checking the rest. It returns false when none are pending or configs
        /// is empty. As a side effect it also sets numeric round abort and compatibility level 140
        /// on the database.
        /// </summary>
        protected virtual async Task<ReturnedSaveFuncInfoWithValue<bool>> HasPendingMigration(IEnumerable<EnCacheConfig> configs,
            string connectionString, int timeout, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            var line = 0;
            try
            {
                line = 1;
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);
                line = 2;
                await BaseDataBaseAction.Instance
                    .SetNumericRoundAbortAsync(dbname, connectionString);
                line = 3;
                await BaseDataBaseAction.Instance
                    .ChangeCompatibilityLevelAsync(dbname, 140,
                        connectionString);
                
                line = 5;
                // Reassigned for each config; the empty starting list matters only when configs
                // has no items.
                var pendingMigrations = new List<string>() as IEnumerable<string>;
                foreach (var c in configs)
                {
                    switch (c)
                    {
                        case EnCacheConfig.Account:
                            line = 10;
                            // Only the Account context uses the timeout argument; the other cases
                            // below pass a fixed 60000.
                            var accContext = new Acc_ModelContext(connectionString, "", timeout);
                            pendingMigrations = await accContext.Database.GetPendingMigrationsAsync(token);
                            // Each context is disposed right after its query, before the result is
                            // tested.
                            await accContext.DisposeAsync();
                            var m = pendingMigrations.Count();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }
                            break;
                        case EnCacheConfig.Global:
                            line = 15;
                            var globalContext = new Global_ModelContext(connectionString, "", "", 60000);
                            pendingMigrations = await globalContext.Database.GetPendingMigrationsAsync(token);
                            await globalContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }
                            break;
                        case EnCacheConfig.Advertise:
                            line = 20;
                            var advertiseContext = new Adv_ModelContext(connectionString, "", "", 60000);
                            pendingMigrations = await advertiseContext.Database.GetPendingMigrationsAsync(token);
                            await advertiseContext.DisposeAsync();
                            if (pendingMigrations.Any())
                            {
                                ret.value = true;
                                return ret;
                            }
                            break;
                        case EnCacheConfig.Attendance:
                            line = 20;
                            var attendanceContext = new Att_ModelContext(connectionString, "", "", 60000);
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
                            var dptContext = new Dpt_ModelContext(connectionString, "", "", 60000);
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
                            // An unsupported config throws; the catch records it, so the result
                            // has an error and value stays false.
                            throw new NotSupportedException(c.ToString());
                    }
                }

                line = 30;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Its bool value controls whether GetCache inserts default data; its errors stop GetCache
        /// before any context is created.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfoWithValue<bool>> CheckCacheVersionAsync(string contextGuid, string connectionString, string exeVersion,
            IEnumerable<EnCacheConfig> configs, IDbMigrator migrator, ENSource source, CancellationToken token);

        /// <summary>
        /// GetCache calls this after the global scripts and before the cache-version check.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfo> CheckExeVersionAsync(string contextGuid, string connectionString, string exeVersion,
            IEnumerable<EnCacheConfig> configs, ENSource source, long lkSerial, CancellationToken token);

        /// <summary>
        /// GetCache calls this twice: first for Global only without CRC checking, then for all
        /// configs with CRC checking after the cache is built.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfo> RunScripts(string contextGuid, ENSource source, IEnumerable<EnCacheConfig> configs, string connectionString,
            bool isCheckCrc, CancellationToken token);

        /// <summary>
        /// GetCache may call this twice for one context, the second time after a 15-second wait.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfo> CheckConnectionString(string contextGuid, string con, CancellationToken token = default);

        protected abstract Task<ReturnedSaveFuncInfo> CreateDatabaseAsync(string contextGuid, string connectionString, CancellationToken token);
    }
}
