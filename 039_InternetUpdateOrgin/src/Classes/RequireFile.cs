/*
 * Models one file the updater must fetch from the server and carries it from a server listing to
 * an installed or replaced file on disk. GetRequireFilesAsync builds a static shared list once,
 * under a semaphore. The UI then reads that list through Files and the Count properties and calls
 * DownloadAsync on each item. DownloadAsync rejects paths outside the startup folder, sends .ttf
 * files to font registration, and sends every other file to a version, size and CRC check followed
 * by download, replacement and timed retries. Each status change is reported by raising OnUpdate
 * or OnUpdateUi on the lazily created RequireFileInstance, passing the changed item, so listeners
 * subscribe there rather than on each file.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Internet_UpdateOrgin.Classes
{
    public class RequireFile
    {
        /// <summary>
        /// Static, with a count of one: it serializes the building of the shared list in
        /// GetRequireFilesAsync, and the Files getter only passes through it to wait for a build in
        /// progress.
        /// </summary>
        static SemaphoreSlim _GetFilesLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Server description of the file; it is null only on the instance made by the
        /// parameterless constructor, which serves as the event source.
        /// </summary>
        WebFileInfo fileInfo;
        EnDownloadStatus downloadSt;

        #region Properties

        /// <summary>
        /// Raised on RequireFileInstance with the file whose status changed as the second argument;
        /// handlers run through RaiseEvent and are not awaited.
        /// </summary>
        public event Func<object, RequireFile, Task> OnUpdate;
        /// <summary>
        /// Raised with true on RequireFileInstance after a font install or after a replace attempt,
        /// so listeners can refresh the view.
        /// </summary>
        public event Func<object, bool, Task> OnUpdateUi;

        public string NameForDisplay
        {
            get
            {
                var name = fileInfo?.FileName ?? "";

                // Names over 20 characters are cut to 17 characters plus "...", which keeps the
                // result at 20; a 25-character name shows its first 17 characters.
                if (name.Length > 20)
                {
                    return string.Concat(name.Substring(0, 17), "...");
                }

                return name;
            }
        }
        public string FullFileName
        {
            get
            {
                return fileInfo?.FileName ?? "";
            }
        }
        public string Version { get; set; }
        public string Description { get; set; }
        public string Message
        {
            get
            {
                // Persian status text for the UI; failed, and any status without its own case such
                // as ErrorWrite, append Description.
                switch (DownloadSt)
                {
                    case EnDownloadStatus.none:
                        return "نامشخص";
                    case EnDownloadStatus.success:
                        return "با موفقیت دانلود شد";
                    case EnDownloadStatus.isUpdate:
                        return "بروز است";
                    case EnDownloadStatus.failed:
                        return string.Concat("با شکست مواجه شد ", Description);

                    case EnDownloadStatus.PendingDownload:
                        return "در حال دانلود";
                    default:
                        return string.Concat("وضعیت تعریف نشده! ", Description);
                }
            }
        }
        public Bitmap Status
        {
            get
            {
                // ErrorWrite and other unlisted statuses fall to default and show the pending
                // icon.
                switch (this.DownloadSt)
                {
                    case EnDownloadStatus.success:
                    case EnDownloadStatus.isUpdate:
                        return Properties.Resources.ok;
                    case EnDownloadStatus.failed:
                        return Properties.Resources.error;
                    case EnDownloadStatus.none:
                    case EnDownloadStatus.PendingDownload:
                    default:
                        return Properties.Resources.pending;
                }
            }
        }
        public EnDownloadStatus DownloadSt
        {
            get { return downloadSt; }
            set
            {
                downloadSt = value;
            }
        }
        /// <summary>
        /// Returns a new Guid on every read, so ordering by it yields a different random order each
        /// time Files is read.
        /// </summary>
        public Guid Order
        {
            get
            {
                return Guid.NewGuid();
            }
        }
        public static List<RequireFile> Files
        {
            get
            {
                try
                {
                    // When nothing is loaded yet, taking the lock and releasing it at once makes
                    // this read wait for a GetRequireFilesAsync that is currently building the
                    // list.
                    if (files == null || !files.Any())
                    {
                        try
                        {
                            _GetFilesLock.Wait();
                        }
                        finally
                        {
                            _GetFilesLock.Release();
                        }
                    }

                    // Returns a new list on each read, or null if none is loaded, so adding or
                    // removing items on the result leaves the shared list unchanged; the items
                    // themselves are shared.
                    return files?.OrderBy(p => p.Order)?.ToList();
                }
                catch (Exception ex)
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            set
            {
                files = value;
            }
        }
        static List<RequireFile> files;
        public bool Running { get; private set; }

        /// <summary>
        /// Each of these counts reads Files and so pays for a new shuffled copy on every call.
        /// </summary>
        public static int Count
        {
            get
            {
                return Files?.Count ?? 0;
            }
        }
        /// <summary>
        /// Here success and isUpdate both count, while CountDownloaded below counts only success.
        /// </summary>
        public static int CountSuccess
        {
            get
            {
                return Files?
                    .Count(p => p.DownloadSt == EnDownloadStatus.success ||
                    p.DownloadSt == EnDownloadStatus.isUpdate) ?? 0;
            }
        }
        public static int CountNone
        {
            get
            {
                return Files?.Count(p => p.DownloadSt == EnDownloadStatus.none) ?? 0;
            }
        }
        public static int CountFailed
        {
            get
            {
                return Files?.Count(p => p.DownloadSt == EnDownloadStatus.failed) ?? 0;
            }
        }
        public static int CountPendingDownload
        {
            get
            {
                return Files?.Count(p => p.DownloadSt == EnDownloadStatus.PendingDownload) ?? 0;
            }
        }
        public static int CountDownloaded
        {
            get
            {
                return Files?.Count(p => p.DownloadSt == EnDownloadStatus.success) ?? 0;
            }
        }

        #endregion

        #region ctor
        public RequireFile()
        {

        }
        /// <summary>
        /// fileInfo must not be null; the status starts as none until DownloadAsync decides it.
        /// </summary>
        public RequireFile(WebFileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
            this.Version = fileInfo.FileVersion;
            downloadSt = EnDownloadStatus.none;
        }
        #endregion

        #region static methods
        /// <summary>
        /// Lazily created shared instance: the nested class's static constructor delays creation
        /// until first access. The instance exists to hold and send the OnUpdate and OnUpdateUi
        /// events.
        /// </summary>
        public static RequireFile RequireFileInstance
        {
            get
            {
                return Nested.instance;
            }
        }
        private class Nested
        {
            static Nested()
            { }

            internal static readonly RequireFile instance = new RequireFile();
        }
        #endregion


        public static async Task<List<RequireFile>> GetRequireFilesAsync(List<InternetUpdate> updates)
        {
            await _GetFilesLock.WaitAsync();
            try
            {
                // Only the first successful build does any work; later calls return the cached
                // list itself, not a copy.
                if (files != null && files.Any()) return files;

                // The list is replaced before the server call, so if the call fails it stays empty
                // and the next call tries again.
                files = new List<RequireFile>();
                var res = await InternetUpdate.GetFromApi(updates);
                if (res == null || res.ResponseStatus != EnWebResult.OK)
                {
                    _ = Program.ShowMessage("خطا در دریافت اطلاعات از سرور", MessageBoxIcon.Hand);
                    // Returns null after showing the error; the finally block still releases the
                    // lock.
                    return null;
                }
                foreach (var item in res.Data)
                {
                    files.Add(new RequireFile(item));
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and the method goes on to return whatever was added so far,
                // read through Files as a shuffled copy.
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {

                _GetFilesLock.Release();
            }

            return Files;
        }

        public async Task DownloadAsync(int retryCount = 10)
        {
            try
            {
                // Nothing in this class clears Running, so a second call on the same instance
                // returns at once and each instance runs at most one download.
                if (Running) return;
                this.Running = true;
                // Names that resolve outside the startup folder are reported as failed without
                // touching the disk.
                if (!IsInsideStartupPath(fileInfo.FileName))
                {
                    this.Description = "مسیر فایل نامعتبر است";
                    this.DownloadSt = EnDownloadStatus.failed;
                    if (RequireFileInstance.OnUpdate != null)
                        _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);
                    return;
                }
                FileInfo file = new FileInfo(fileInfo.FileName);
                // The extension comparison is case-sensitive, so only a lower-case .ttf goes to
                // font installation.
                if (file.Extension == ".ttf")
                {
                    await InstallFontsAsync(retryCount);
                    return;
                }
                else
                {
                    await UpdateWithRetryAsync(retryCount);
                }
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Resolves fileName against the startup folder and checks that the result stays inside it.
        /// With a base of C:\App\, "Reports\a.dll" passes, while "..\a.dll" resolves to C:\a.dll
        /// and fails. The appended separator also stops C:\App2\a.dll from matching C:\App.
        /// </summary>
        private static bool IsInsideStartupPath(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName)) return false;
            var basePath = Path.GetFullPath(Application.StartupPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Registers a font the machine lacks: a font that already exists is reported as isUpdate,
        /// otherwise the file is downloaded with its CRC and the result is passed to RegisterFont.
        /// retryCount is not used here, and any failure is reported once as failed with the
        /// exception text.
        /// </summary>
        private async Task InstallFontsAsync(int retryCount)
        {
            try
            {

                if (InstallFont.IsFontExists(fileInfo.FileName))
                {
                    this.Description = "فونت موجود است";
                    this.DownloadSt = EnDownloadStatus.isUpdate;
                    if (RequireFileInstance.OnUpdate != null)
                        _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);
                    return;
                }
                // Sets the backing field directly, so no event announces the pending state.
                this.downloadSt = EnDownloadStatus.PendingDownload;

                InstallFont.RegisterFont(await DownloadUtilities.DownloadFile(fileInfo.FullPath, fileInfo.Crc), fileInfo.FileName);

                this.Description = "فونت نصب شد";
                this.DownloadSt = EnDownloadStatus.success;
                if (RequireFileInstance.OnUpdate != null)
                    _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);
                
                if (RequireFileInstance.OnUpdateUi != null)
                    _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdateUi, RequireFileInstance, true);

            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                this.Description = ex.Message;
                this.DownloadSt = EnDownloadStatus.failed;
                if (RequireFileInstance.OnUpdate != null)
                    _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);
            }
        }
        /// <summary>
        /// Decides whether the local file is current; if it is not, the method downloads the file,
        /// shows any processes locking it and replaces it, retrying after exceptions. The variable
        /// line records the last step reached, so the error log shows where an exception came from.
        /// </summary>
        private async Task UpdateWithRetryAsync(int retryCount)
        {
            int line = 0;
            try
            {
                line = 1;                
                int localSize = DownloadUtilities.GetLocalFileSize(fileInfo);
                line = 2;
                var localVersion = fileInfo.FileName.LocalFileVersionInt();
                line = 3;
                var remoteVersion = PacketParser.Utilities.VersionStringToLong(fileInfo.FileVersion);
                line = 4;
                var localCrc = DownloadUtilities.GetLocalFileCrc(fileInfo.FileName);
                line = 5;
                _ = Logger.LoggerInstance.SaveLog($"fileInfo.FileName:{fileInfo.FileName}//localSize:{localSize}//localVersion:{localVersion}//remoteVersion:{remoteVersion}//localCrc:{localCrc}" +
                    $"//Data:{Json.ToStringJson(fileInfo, true)}");

                line = 6;
                // When CheckStimulVersion is false, the up-to-date test is skipped and the file is
                // always downloaded.
                if (this.CheckStimulVersion(localVersion))
                {
                    // The file counts as current when the local version is higher than the
                    // server's, or when the CRCs match and either the server gave no length (zero
                    // or less) or the sizes match. With equal CRCs, a server length of 0 and a
                    // lower local version, the file still counts as current.
                    if (localVersion > remoteVersion || ((fileInfo.FileLen <= 0 || localSize == fileInfo.FileLen) && fileInfo.Crc == localCrc))
                    {
                        line = 7;
                        this.Description = "فایل بروز است";
                        line = 8;
                        this.DownloadSt = EnDownloadStatus.isUpdate;
                        line = 9;
                        if (RequireFileInstance.OnUpdate != null)
                            _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);
                        line = 10;
                        return;
                    }
                }

                line = 11;
                this.downloadSt = EnDownloadStatus.PendingDownload;
                line = 12;
                // Downloads to a temporary file, passing the expected CRC; the returned name is
                // what ReplaceFileAsync later moves into place.
                string tempfileName = await DownloadUtilities.DownloadFile(fileInfo.FullPath, fileInfo.Crc);
                line = 13;
                List<Process> lockers = LockUtilities.FindLockers(Path.Combine(Application.StartupPath, fileInfo.FileName));
                line = 14;
                // Processes holding the target are listed in a modal dialog; ShowDialog blocks
                // this method until the user closes it, and replacement is attempted afterwards
                // regardless.
                if (lockers != null && lockers.Any())
                {
                    line = 15;
                    new FrmShowLockers(fileInfo.FileName, lockers).ShowDialog();
                    line = 16;
                }

                line = 17;
                var result = await DownloadUtilities.ReplaceFileAsync(tempfileName, fileInfo.FileName);
                line = 18;
                // A write failure becomes ErrorWrite and is not retried; only exceptions lead to
                // the retry path.
                if (result.HasError)
                {
                    line = 19;
                    this.Description = "خطا در نوشتن محتوا " + result.ErrorMessage;
                    line = 20;
                    this.DownloadSt = EnDownloadStatus.ErrorWrite;
                    line = 21;
                }
                else
                {
                    line = 22;
                    this.Description = "برروز شد";
                    line = 23;
                    this.DownloadSt = EnDownloadStatus.success;
                    line = 24;
                }
                line = 25;
                if (RequireFileInstance.OnUpdate != null)
                    _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);
                line = 26;
                if (RequireFileInstance.OnUpdateUi != null)
                    _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdateUi, RequireFileInstance, true);
                line = 27;
            }
            catch (Exception ex)
            {
                string additional = "FileInfo:" + this.fileInfo?.ToString(true);
                // Common network, timeout and access-denied messages, compared case-insensitively,
                // are not logged on each attempt; all other messages are.
                if (ex.Message.ToLower() != "The remote name could not be resolved".ToLower() &&
                    ex.Message.ToLower() != "An exception occurred during a WebClient request".ToLower() &&
                    !ex.Message.ToLower().Contains("Access to the path ".ToLower()) &&
                    ex.Message.ToLower() != "operation has timed out".ToLower())
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(ex, $"xxxx//Line:{line}//Desc:{additional}");
                }
                this.DownloadSt = EnDownloadStatus.failed;

                // Description shows the remaining retries, for example "10/ message" on the first
                // failure with the default count; listeners see failed between attempts.
                this.Description = $"{retryCount}/ {ex.Message}";
                this.DownloadSt = EnDownloadStatus.failed;
                if (RequireFileInstance.OnUpdate != null)
                    _ = PacketParser.Utilities.RaiseEvent(RequireFileInstance.OnUpdate, RequireFileInstance, this);

                // Waits 10 seconds and calls itself with one fewer retry. With the default of 10
                // this gives up to 11 attempts and 100 seconds of waiting, and the final failure
                // is always logged once the count reaches 0.
                if (retryCount > 0)
                {
                    await Task.Delay(10000);
                    retryCount--;
                    await UpdateWithRetryAsync(retryCount);
                }
                else
                {
                    _ = WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//Desc:{additional}");
                }
            }
        }



        /// <summary>
        /// Returns true for files whose names do not start with the prefix checked here and for
        /// files of the Stimulsoft2018 part. For other matching files it returns false when any of
        /// three local executables is below its threshold (a missing one reads as 0). When all
        /// three pass, it throws, and the catch logs that and returns false, so for those files the
        /// up-to-date test is never used.
        /// </summary>
        private bool CheckStimulVersion(decimal localVersion)
        {
            try
            {
                if (!FullFileName.ToLower().StartsWith("stimulsoft")) return true;

                if (fileInfo.Part == FileManagement_Parts.Stimulsoft2018) return true;

                var telvebex = Utilities.LocalFileVersionInt("DaldaRo.exe");
                if (telvebex < 50500000) return false;

                var hozor = Utilities.LocalFileVersionInt("Hozor.exe");
                if (hozor < 60005000) return false;

                var client = Utilities.LocalFileVersionInt("TelvebexClient.exe");
                if (client < 50200000) return false;

                throw new Exception("ورژن برنامه و استیمول تشخیص داده نشد");
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
    }
}
