/*
 * Builds or fetches the cache for one context guid: an existing ClsCache is returned at once,
 * otherwise a fixed sequence runs. That sequence checks the connection, sets up the shared Ninject
 * kernel, runs global scripts, runs the exe and cache version checks, creates a context holder per
 * config, builds the cache, then runs scripts, default data, SQL scripts and a post-initialization
 * hook. Each stage merges its result into one ReturnedSaveFuncInfoWithValue, and
 * throwExceptionIfError between stages turns accumulated errors into an exception that is logged
 * with the stage breadcrumb and timing text. The migration helpers map each EnCacheConfig to its
 * EF Core context, and UpdateDatabaseSchemaAsync chains the pending-migration check with the
 * migration itself.
 */
using JallaLio.AssistanceClasses;
using JallaLio.Fendador;
using JallaLio.Model;
using JallaLio.Persistence;
using JallaLio.Persistence.Repositories;
using JallaLio.Properties;
using ClientHub;
using EntityCache;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;
using Microsoft.EntityFrameworkCore;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio
{
    /// <summary>
    /// Derived classes supply the abstract connection, version and script hooks; GetCache calls
    /// them in a fixed order and stops at the first stage whose merged result has an error.
    /// </summary>
    public abstract class CacheBase : IDisposable
    {
        /// <summary>
        /// Callers must check HasError on the result: value is only set by the fast path or by
        /// ClsCache.GetCacheAsync, so a failure before cache construction returns a null value with
        /// errors attached.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> GetCache(IEnumerable<EnCacheConfig> configs, string contextGuid, string connectionString, string imagePath, int cachingTimeSeconds, ENSource source, IUserInterfaceAggregator uiAggregator, CancellationToken token)
        {
            using JaegerMonitor monitor = new("GetCache");
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            // Breadcrumb updated before each stage so the error log shows the last stage reached;
            // for example a logged value of 151 means the failure happened inside
            // ClsCache.GetCacheAsync.
            int line = 0;
            // sw runs for the whole call and is reported in the finally block, while sw2 is
            // restarted after stages so log entries show per-stage durations.
            Stopwatch sw = Stopwatch.StartNew();
            Stopwatch sw2 = Stopwatch.StartNew();
            // Collects the stage-by-stage timing log; it is passed into ClsCache.GetCacheAsync as
            // well, and appears in both the error log and the console summary.
            StringBuilder sb = new(100000);

            try
            {
                try
                {
                    // Fast path: when a cache already exists for contextGuid, no checks run and it
                    // is returned immediately, though the finally block still prints its summary.
                    ret.value = EntityCache.ClsCache.GetCache(contextGuid);
                    if (ret.value != null)
                    {
                        return ret;
                    }

                    sb.AppendLine($"first initiazlization. Guid:{contextGuid}");

                    #region connectionLogger 
                    string exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    // ConnectionLogger.Init needs the application folder, so a missing value is
                    // recorded as an error and throwExceptionIfError raises it into the catch
                    // below.
                    if (string.IsNullOrEmpty(uiAggregator.AppPathFolder))
                    {
                        ret.AddError($"AppPathFolder is null or empty", $"{nameof(GetCache)}");
                        ret.throwExceptionIfError($"{nameof(GetCache)}");
                    }
                    ConnectionLogger.Init(exeVersion, source, 0, uiAggregator.AppPathFolder);
                    #endregion
                    #region transferDefault
                    // A default TransferDefault is created only when the caller supplied none; the
                    // same object is later handed to InsertDefaultDataAsync.
                    if (uiAggregator.TransferDefault == null)
                        uiAggregator.TransferDefault = new TransferDefault(false) { Hesabs = true };
                    #endregion

                    line = 1;
                    sb.AppendLine($"Checking SqlConnection. {sw2.ElapsedMilliseconds:N0}(ms)");
                    sw2 = Stopwatch.StartNew();
                    var checkConnection = await CheckConnectionString(contextGuid, connectionString, token).ConfigureAwait(false);
                    sb.AppendLine($"checkConnectionHas been finished. {sw2.ElapsedMilliseconds:N0}(ms)");
                    sw2 = Stopwatch.StartNew();
                    // On a failed first check the method waits 15 seconds and tries once more, and
                    // only the retry's result is merged into ret, so a successful retry lets
                    // initialization continue while a failed one stops at the next
                    // throwExceptionIfError.
                    if (checkConnection.HasError)
                    {
                        await Task.Delay(15000).ConfigureAwait(false);
                        ret.AddReturnedValue(await CheckConnectionString(contextGuid, connectionString, token).ConfigureAwait(false));
                        PacketParser.Entities.WebErrorLog.Instance.StartLog($"create cache has error of coonection string not valid, second try has " +
                            $"error:{ret.HasError} errorIs:{ret.GetErrorMessage()}",
                            "", "GetCache");
                    }


                    ret.throwExceptionIfError($"{nameof(GetCache)}");

                    line = 2;
                    var settings = new NinjectSettings { LoadExtensions = false };
                    // The kernel is a static shared by every context: it is created only on the
                    // first initialization and reused afterwards, then passed into
                    // ClsCache.GetCacheAsync.
                    if (EntityCache.DI.Kernel == null)
                        EntityCache.DI.Kernel = new NinjectLoggerKernel(settings, SignalrNinjectModule.Instance);

                    line = 4;
                    // Global scripts run before the version checks with isCheckCrc false, and the
                    // full config list, Global included if present, runs again after the cache is
                    // built with isCheckCrc true.
                    if (configs.Contains(EnCacheConfig.Global))
                    {
                        sb.AppendLine($"Start running GlobalScripts... {sw2.ElapsedMilliseconds:N0}(ms)");
                        ret.AddReturnedValue(await RunScripts(contextGuid, source, new List<EnCacheConfig> { EnCacheConfig.Global }, connectionString, false, token).ConfigureAwait(false));
                        sb.AppendLine($"GlobalScripts fished. {sw2.ElapsedMilliseconds:N0}(ms)");
                        sw2 = Stopwatch.StartNew();
                    }

                    // The serial is read before the exe version check because CheckExeVersionAsync
                    // takes it as an argument.
                    var lkSerial = await uiAggregator.GetLkSerialAsync(contextGuid).ConfigureAwait(false);
                    sb.AppendLine($"checking exe version... {sw2.ElapsedMilliseconds:N0}(ms)");
                    ret.AddReturnedValue(await CheckExeVersionAsync(contextGuid, connectionString, uiAggregator?.ExeVersion, configs, source, lkSerial, token).ConfigureAwait(false));
                    sb.AppendLine($"Check exe Version has been finishe. {sw2.ElapsedMilliseconds:N0}(ms)");
                    sw2 = Stopwatch.StartNew();
                    sb.AppendLine($"checking cache version... {sw2.ElapsedMilliseconds:N0}(ms)");
                    ret.throwExceptionIfError($"{nameof(GetCache)}");

                    // The bool value reported by the derived class is kept in isdbMigrated and
                    // later decides whether default data is inserted.
                    ReturnedSaveFuncInfoWithValue<bool> isdbMigrated = await CheckCacheVersionAsync(contextGuid, connectionString, uiAggregator?.ExeVersion, configs, uiAggregator.DbMigrator, source, token).ConfigureAwait(false);
                    ret.AddReturnedValue(isdbMigrated);
                    ret.throwExceptionIfError($"{nameof(GetCache)}");

                    sb.AppendLine($"Check cache Version has been finishe. {sw2.ElapsedMilliseconds:N0}(ms)");

                    sw2 = Stopwatch.StartNew();
                    line = 10;
                    // One holder per guid is shared by every ContextHolder and by the persistence
                    // aggregator built below.
                    var webContextHolder = WebContextHolder.GetWebContextHolder(contextGuid);
                    List<IDatabaseManager> databases = new();
                    // Holders are created in the order of configs, one per entry, so a repeated
                    // config yields a repeated holder.
                    foreach (var item in configs)
                    {
                        sb.AppendLine($"initializing cache context({item})... {sw2.ElapsedMilliseconds:N0}(ms)");
                        databases.Add(new ContextHolder(item, connectionString, webContextHolder));
                        sb.AppendLine($"context({item}) has been initialized. {sw2.ElapsedMilliseconds:N0}(ms)");
                        sw2 = Stopwatch.StartNew();
                    }

                    line = 150;
                    sb.AppendLine($"getting cache... {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 151;
                    // The cache receives sb so its own internal stages append to the same timing
                    // log.
                    ret.value = await EntityCache.ClsCache.GetCacheAsync(sb, imagePath, cachingTimeSeconds, source, uiAggregator.ImageResizer, uiAggregator.GetPersistenceAggregator(connectionString, webContextHolder, databases), databases, EntityCache.DI.Kernel, uiAggregator.SendData2Server, uiAggregator.MasterSendData2Server, uiAggregator.Notification).ConfigureAwait(false);
                    line = 152;
                    sb.AppendLine($"cache has been created. {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 153;
                    sw2 = Stopwatch.StartNew();
                    line = 154;
                    ret.throwExceptionIfError($"{nameof(GetCache)}");
                    line = 155;
                    sb.AppendLine($"starting runScripts... {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 156;
                    // The second script pass covers all configs and only runs after the cache
                    // exists.
                    ret.AddReturnedValue(await RunScripts(contextGuid, source, configs, connectionString, true, token).ConfigureAwait(false));
                    line = 157;
                    sb.AppendLine($"runScrips has been finished. {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 158;
                    sw2 = Stopwatch.StartNew();
                    line = 159;
                    ret.throwExceptionIfError($"{nameof(GetCache)}");
                    line = 160;
                    sb.AppendLine($"adding default values... {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 161;
                    // Defaults are inserted only when the version check reports true; for example,
                    // a database with no pending migrations yields false and this step is skipped.
                    if (isdbMigrated.value)
                    {

                        ret.AddReturnedValue(await AddDefaults.InsertDefaultDataAsync(EnSystem.Acc, source, webContextHolder.Guid, uiAggregator.TransferDefault).ConfigureAwait(false));
                    }
                    line = 162;
                    ret.throwExceptionIfError($"{nameof(GetCache)}");
                    line = 163;
                    sb.AppendLine($"default values has been finished. {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 164;
                    sw2 = Stopwatch.StartNew();

                    line = 165;
                    sb.AppendLine($"starting RunSqlScriptsAsync... {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 166;
                    // Runs on every first initialization regardless of whether a migration
                    // happened.
                    ret.AddReturnedValue(await RunScript.Instance.RunSqlScriptsAsync(BackupSettingsRepo.GetInstance(contextGuid), connectionString, source).ConfigureAwait(false));
                    line = 167;
                    sb.AppendLine($"RunSqlScriptsAsync has been finished. {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 168;
                    sw2 = Stopwatch.StartNew();

                    line = 169;
                    sb.AppendLine($"AfterCacheInitialized... {sw2.ElapsedMilliseconds:N0}(ms)");
                    line = 170;
                    // Hook given to the UI aggregator once the cache, scripts and defaults are in
                    // place.
                    await uiAggregator.AfterCacheInitialized().ConfigureAwait(false);

                    line = 171;
                    sb.AppendLine($"AfterCacheInitialized has been finished. {sw2.ElapsedMilliseconds:N0}(ms)");

                    // The full-text index update runs in the background only when no errors were
                    // collected and the source is not one of the two excluded async sources; it
                    // looks the cache up again by guid and uses CancellationToken.None, so
                    // cancelling the caller's token does not stop it.
                    if (ret.HasError == false && source != ENSource.AccWebAppAsyncServer &&
                        source != ENSource.AccWinApp_For_Javab_Part_Light_Async)
                        SafeTask.Run(() =>
                        {
                            return ClsCache.GetCache(contextGuid).BusinessAggregator.FullTextWordsBusiness.UpdateFullTextSearchIndex(CancellationToken.None);
                        }, 
                        default, $"{nameof(GetCache)}");
                }

                catch (System.OperationCanceledException)
                {
                    // Cancellation is rethrown instead of being turned into an error result; the
                    // finally block still runs before it propagates.
                    throw;
                }
                catch (Exception ex1)
                {
                    // Any other exception is logged with the breadcrumb and the timing text, then
                    // merged into ret, so the method returns normally with HasError set.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex1, $"#Line_{line}\r\n" + $"Sb=>{sb}", $"{nameof(GetCache)}");
                    ret.AddReturnedValue(ex1);
                }
            }
            finally
            {
                // On any collected error, the AccCacheVersion local setting is saved with empty
                // string arguments, and that save's own result is merged into ret too.
                if (ret.HasError)
                {
                    ret.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(contextGuid, connectionString, "AccCacheVersion", "", "", "", token).ConfigureAwait(false));
                }

                // Printed on every call, the fast path included, with total time, error flag and
                // the collected log.
                System.Console.WriteLine($"_____________________________________\r\n" +
                    $"Cache.GetCache totalTime:{sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                    $"hasError:{ret.HasError}\r\n" +
                    $"sb:{sb}\r\n" +
                    $"_____________________________________\r\n");
            }
            return ret;
        }

        /// <summary>
        /// Implementations return through value whether the database was migrated; GetCache uses it
        /// to decide on inserting default data.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfoWithValue<bool>> CheckCacheVersionAsync(string contextGuid, String connectionString, string exeVersion, IEnumerable<EnCacheConfig> configs, IDbMigrator migrator, ENSource source, CancellationToken token);
        /// <summary>
        /// Checks for pending migrations, applies them if any, then runs the DropReportGenerator
        /// script; value is true only when migrations were applied, and any error from the check
        /// returns before migrating.
        /// </summary>
        protected virtual async Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateDatabaseSchemaAsync(string contextGuid, String connectionString, IEnumerable<EnCacheConfig> configs, IDbMigrator migrator, ENSource source, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new();
            try
            {
                // Passed unchanged to every model context built by the check and by the migration.
                var timeout = 600000;
                bool isUpdateSchema = false;
                var hasPendingMigration = await HasPendingMigration(configs, connectionString, timeout, token).ConfigureAwait(false);
                ret.AddReturnedValue(hasPendingMigration);
                if (ret.HasError)
                    return ret;

                // Because isMigrate is a constant true, any pending migration leads straight to
                // UpdateMigrationsAsync.
                const bool isMigrate = true;
                if (hasPendingMigration.value)
                {
                    if (isMigrate)
                    {
                        ret.AddReturnedValue(await UpdateMigrationsAsync(configs, connectionString, timeout, token).ConfigureAwait(false));
                        isUpdateSchema = true;
                    }
                }

                if (ret.HasError)
                    return ret;


                // Runs whenever the check and migration stages produced no error, whether or not
                // migrations were applied, using the script text from the resources.
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid), "acc_DropReportGenerator", false, source, Resources.DropReportGenerator, connectionString, 30, default).ConfigureAwait(false));
                // Example: pending migrations found and applied gives true; nothing pending gives
                // false, even though the script above still ran.
                ret.value = isUpdateSchema;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Prepares the database (numeric round abort, compatibility level), then migrates each
        /// config's context in the order given; an unsupported config throws, is caught and
        /// returned as an error, and contexts already migrated stay migrated.
        /// </summary>
        protected virtual async Task<ReturnedSaveFuncInfo> UpdateMigrationsAsync(IEnumerable<EnCacheConfig> configs, String connectionString, int timeout, CancellationToken token)
        {
            using JaegerMonitor monitor = new("UpdateMigrationsAsync");
            var sw = new Stopwatch();
            sw.Start();
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                line = 1;
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);
                line = 2;
                await BaseDataBaseAction.Instance.SetNumericRoundAbortAsync(dbname, connectionString).ConfigureAwait(false);
                line = 3;
                // Level 150 is set here while HasPendingMigration sets 140, so a check followed by
                // a migration leaves the database at 150.
                await BaseDataBaseAction.Instance.ChangeCompatibilityLevelAsync(dbname, 150, connectionString).ConfigureAwait(false);
                line = 4;
                foreach (var item in configs)
                {
                    switch (item)
                    {
                        case EnCacheConfig.Accounting:
                            line = 10;
                            await new Acc_ModelContext(connectionString, timeout: timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Global:
                            line = 15;
                            await new Global_ModelContext(connectionString, timeout: timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Advertise:
                            line = 20;
                            await new Adv_ModelContext(connectionString, timeout: timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Attendance:
                            line = 20;
                            await new Att_ModelContext(connectionString, timeout: timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        case EnCacheConfig.Department:
                            line = 20;
                            await new Dpt_ModelContext(connectionString, timeout: timeout).Database.MigrateAsync(token).ConfigureAwait(false);
                            break;
                        default:
                            line = 25;
                            throw new NotSupportedException();
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            sw.Stop();
            return ret;
        }

        /// <summary>
        /// Returns true as soon as any config has pending migrations and skips the remaining
        /// configs; returns false when none are pending; an unsupported config ends in an error
        /// result.
        /// </summary>
        protected virtual async Task<ReturnedSaveFuncInfoWithValue<bool>> HasPendingMigration(IEnumerable<EnCacheConfig> configs, String connectionString, int timeout, CancellationToken token)
        {
            using JaegerMonitor monitor = new("HasPendingMigration");
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            int line = 0;
            try
            {
                line = 1;
                var dbname = BaseDataBaseAction.Instance.GetDbName(connectionString);
                line = 2;
                await BaseDataBaseAction.Instance.SetNumericRoundAbortAsync(dbname, connectionString).ConfigureAwait(false);
                line = 3;
                // Sets the compatibility level to 140 before any pending-migration query runs.
                await BaseDataBaseAction.Instance.ChangeCompatibilityLevelAsync(dbname, 140, connectionString).ConfigureAwait(false);
                line = 5;
                // Reused across iterations; each case replaces it with that context's pending list
                // before testing it.
                IEnumerable<string> pendingMigrations = new List<string>();
                foreach (var item in configs)
                {
                    switch (item)
                    {
                        case EnCacheConfig.Accounting:
                            {
                                line = 10;
                                var accContext = new Acc_ModelContext(connectionString, timeout: timeout);
                                pendingMigrations = await accContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                                // The context is disposed before the result is tested, so an early
                                // return does not leave it open.
                                await accContext.DisposeAsync().ConfigureAwait(false);
                                // Example: for configs Global then Accounting, pending Global
                                // migrations return true without querying Accounting.
                                if (pendingMigrations.Any())
                                {
                                    ret.value = true;
                                    return ret;
                                }

                                break;
                            }
                        case EnCacheConfig.Global:
                            {
                                line = 15;
                                var globalContext = new Global_ModelContext(connectionString, timeout: timeout);
                                pendingMigrations = await globalContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                                await globalContext.DisposeAsync().ConfigureAwait(false);
                                if (pendingMigrations.Any())
                                {
                                    ret.value = true;
                                    return ret;
                                }
                                break;
                            }
                        case EnCacheConfig.Advertise:
                            {
                                line = 20;
                                // Unlike the Accounting and Global contexts, this one and the two
                                // below are built without the timeout argument.
                                var advertiseContext = new Adv_ModelContext(connectionString);
                                pendingMigrations = await advertiseContext.Database.GetPendingMigrationsAsync(token).ConfigureAwait(false);
                                await advertiseContext.DisposeAsync().ConfigureAwait(false);
                                if (pendingMigrations.Any())
                                {
                                    ret.value = true;
                                    return ret;
                                }
                                break;
                            }
                        case EnCacheConfig.Attendance:
                            {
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
                            }
                        case EnCacheConfig.Department:
                            {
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
                            }
                        // The thrown exception is caught below, so the caller receives an error
                        // result whose value stays false.
                        default:
                            line = 25;
                            throw new NotSupportedException();
                    }
                }
                line = 30;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #region "Dispose"
        /// <summary>
        /// Publicly settable, so code outside the class can mark the instance disposed.
        /// </summary>
        public bool IsDisposed { get; set; }
        /// <summary>
        /// Only sets the flag; a second call returns early, and overrides can add their own
        /// cleanup.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion


        /// <summary>
        /// GetCache calls this twice: once for Global alone with isCheckCrc false, and once for
        /// every config with isCheckCrc true.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfo> RunScripts(string contextGuid, ENSource source, IEnumerable<EnCacheConfig> configs, string connectionString, bool isCheckCrc, CancellationToken token);
        /// <summary>
        /// Receives the serial fetched from the UI aggregator and the exe version reported by it.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfo> CheckExeVersionAsync(string contextGuid, String connectionString, string exeVersion, IEnumerable<EnCacheConfig> configs, ENSource source, long lkSerial, CancellationToken token);
        /// <summary>
        /// Called at most twice per initialization: once, and once more after the 15-second wait if
        /// the first result had an error.
        /// </summary>
        protected abstract Task<ReturnedSaveFuncInfo> CheckConnectionString(string contextGuid, string con, CancellationToken token = default);
        protected abstract Task<ReturnedSaveFuncInfo> CreateDatabaseAsync(string contextGuid, string connectionString, CancellationToken token);
    }
}
