/*
 * Runs at most one backup loop at a time for the database of the context named by contextGuid, and
 * keeps a status that all callers share. StartThreadAsync owns the loop: it re-reads the settings
 * on each pass and hands each backup to TakeOneAsync, which builds the BackUpConfig for
 * DataBaseAction. Abort cancels the current token source. SetStatus is the only place the status
 * changes, and it raises BackupStateChanged only when the value actually differs.
 */
using BackUpDLL;
using BackUpDLL.Assistance;
using EntityCache.Business;
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings;
using Serilog;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace FormCustom.BackUp
{
    /// <summary>
    /// پشتیبان گیری خودکار: one loop per program that backs up the context's database into the
    /// chosen folder every BackupTimeBetween minutes while EnableAutoBackup is on, and tells the
    /// main window of each step through BackupStateChanged and TakeBackup.
    /// </summary>
    public static class AutoBackup
    {
        public enum BKThreadStatus { Stop, Run, Abort, Complete }

        public delegate void BackupStateChangedHandler(BKThreadStatus oldStatus, BKThreadStatus newStatus);

        public static event BackupStateChangedHandler BackupStateChanged;

        /// <summary>Raised with the path of each backup file written.</summary>
        public static event Action<string> TakeBackup;

        /// <summary>
        /// Token source of the loop now running, or null when none runs. Abort swaps it out, so
        /// each source is cancelled at most once.
        /// </summary>
        private static CancellationTokenSource _cts;
        private static BKThreadStatus _status = BKThreadStatus.Stop;

        public static BKThreadStatus Status => _status;

        private static void SetStatus(BKThreadStatus status)
        {
            var old = _status;
            _status = status;
            if (old != status)
                BackupStateChanged?.Invoke(old, status);
        }

        /// <summary>
        /// Starts the loop (a loop already running is aborted first) and returns when it is aborted.
        /// A later start replaces the earlier one.
        /// </summary>
        public static async Task StartThreadAsync(string contextGuid, ENSource source, string path, string version)
        {
            Abort();
            var cts = new CancellationTokenSource();
            // The loop checks its own local source, so a later start that replaces _cts does not
            // make this loop read the new token.
            _cts = cts;
            try
            {
                while (!cts.IsCancellationRequested)
                {
                    // Settings are read on every pass, so a changed interval or switch takes
                    // effect after the current wait.
                    var settings = GetSettings(contextGuid);
                    // The wait comes before the first backup, so nothing is written at start. An
                    // interval that Task.Delay rejects throws; it is logged below and ends the
                    // loop.
                    await Task.Delay(TimeSpan.FromMinutes(settings.BackupTimeBetween), cts.Token);
                    if (!settings.EnableAutoBackup || cts.IsCancellationRequested)
                        continue;
                    await TakeOneAsync(contextGuid, source, path, version, settings, cts.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Any other failure is logged and ends the loop, and nothing here restarts it.
                Log.Error(ex, "");
            }
        }

        private static BackUpSettings GetSettings(string contextGuid)
        {
            try
            {
                return LocalSettingBusiness.GetSetting(contextGuid)?.Others?.BackUpSettings ?? new BackUpSettings();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "");
                return new BackUpSettings();
            }
        }

        private static async Task TakeOneAsync(string contextGuid, ENSource source, string path, string version,
            BackUpSettings settings, CancellationToken token)
        {
            var connectionString = contextGuid.GetSqlConnectionString();
            // With no connection string the pass is skipped and the status is left unchanged.
            if (string.IsNullOrEmpty(connectionString))
                return;
            SetStatus(BKThreadStatus.Run);
            var folder = string.IsNullOrWhiteSpace(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup") : path;
            // The file name carries the local time to the second, as Auto_ then yyyyMMdd_HHmmss
            // then .NP. Compression is Zip when EnableZipBackup is on, and GZip otherwise.
            var config = new BackUpConfig(version)
            {
                StartUpPath = AppDomain.CurrentDomain.BaseDirectory,
                ConnectionString = connectionString,
                Source = source,
                Path = Path.Combine(folder, $"Auto_{DateTime.Now:yyyyMMdd_HHmmss}.NP"),
                CompressMethod = settings.EnableZipBackup ? BackUpMethod.Zip : BackUpMethod.GZip
            };
            var res = await DataBaseAction.Instance.BackupDbAsync(config, BackupSettingsRepo.GetInstance(contextGuid), token);
            // A cancelled backup leaves the status alone, because Abort has already set it to
            // Abort.
            if (token.IsCancellationRequested)
                return;
            if (res.HasError)
            {
                SetStatus(BKThreadStatus.Abort);
                return;
            }
            SetStatus(BKThreadStatus.Complete);
            TakeBackup?.Invoke(res.value);
        }

        /// <summary>Stops the running loop, if any.</summary>
        public static void Abort()
        {
            // Interlocked.Exchange hands the source to one caller only, so a repeated Abort finds
            // null and raises nothing.
            var cts = Interlocked.Exchange(ref _cts, null);
            if (cts == null)
                return;
            cts.Cancel();
            SetStatus(BKThreadStatus.Abort);
        }
    }
}
