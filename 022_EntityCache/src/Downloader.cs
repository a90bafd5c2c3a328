/*
 * Downloads a file from its URL into a rooted directory, plus an optional sub-directory, with one
 * Downloader kept per context key in a static concurrent map. DownloadAsync takes a semaphore for
 * the file name and validates the target with CheckValidation. It then gets a ".tmp" path from
 * IsDataReadyForDownloadAsync, downloads into it, and calls AfterDownload, which checks the CRC32
 * and moves the temp file onto the final name. If that step reports an error, it asks the
 * department file API for a new link and, on an OK status, downloads and verifies once more.
 * Outcomes are collected in ReturnedSaveFuncInfo objects rather than thrown, and temp files are
 * deleted in the background with retries.
 */
using Force.Crc32;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace EntityCache
{
    public class Downloader
    {

        #region Constructor(s)
        public Downloader(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        #endregion

        #region Property(s)
        public string ContextGuid { get; private set; }
        #endregion

        #region Variable(s)
        /// <summary>
        /// Instances keyed by the context GUID string. GetInstance fills this lazily, and nothing
        /// in this class removes entries.
        /// </summary>
        private static ConcurrentDictionary<string, Downloader> _downloaders = new ConcurrentDictionary<string, Downloader>();
        #endregion

        #region function(s)
        /// <summary>
        /// Returns the stored instance for contextGuid or creates one. If two callers race, TryAdd
        /// lets only one instance in and the following TryGetValue hands that stored instance to
        /// both. A null key makes the dictionary throw, which is logged and turns into a null
        /// return.
        /// </summary>
        public static Downloader GetInstance(string contextGuid)
        {
            try
            {
                if (_downloaders.TryGetValue(contextGuid, out var res))
                {
                    return res;
                }
                else
                {
                    _downloaders.TryAdd(contextGuid.ToString(), new Downloader(contextGuid.ToString()));
                    _downloaders.TryGetValue(contextGuid, out res);
                    return res;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        /// <summary>
        /// Collects every path problem into one result instead of stopping at the first. A relative
        /// directory, a null fileInfo and an empty directory each add their own error. Only when
        /// all three inputs are usable does it resolve the sub-directory and file name and check
        /// that neither escapes the base.
        /// </summary>
        private ReturnedSaveFuncInfo CheckValidation(Business.FileInfoBusiness fileInfo, string directory)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (!Path.IsPathRooted(directory))
                {
                    res.AddReturnedValue(ReturnedState.ERROR,
                        "directory is relative path. directory is:" + directory
                        );
                }
                if (fileInfo == null)
                {
                    res.AddReturnedValue(ReturnedState.ERROR,
                        "fileInfo is null. fileInfo");
                }
                if (string.IsNullOrEmpty(directory))
                {
                    res.AddReturnedValue(ReturnedState.ERROR,
                        "directory is null or empty");
                }
                if (fileInfo != null && !string.IsNullOrEmpty(directory) && Path.IsPathRooted(directory))
                {
                    var targetDirectory = directory;
                    if (!string.IsNullOrEmpty(fileInfo.SubDirectory))
                    {
                        targetDirectory = Path.Combine(directory, fileInfo.SubDirectory);
                    }
                    // Two containment checks: the sub-directory must stay under directory, and the
                    // file name must stay under the sub-directory. For example, SubDirectory
                    // "..\x" under "C:\data" resolves to "C:\x" and fails. An empty FileName skips
                    // the second check.
                    if (!IsInsideDirectory(directory, targetDirectory)
                        || (!string.IsNullOrEmpty(fileInfo.FileName)
                            && !IsInsideDirectory(targetDirectory, Path.Combine(targetDirectory, fileInfo.FileName))))
                    {
                        res.AddReturnedValue(ReturnedState.ERROR,
                            "file path is outside of directory. directory is:" + directory);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Both paths go through GetFullPath, lose any trailing separators and get exactly one
        /// appended, so the prefix test compares whole segments. "C:\data\" does not prefix
        /// "C:\database\", while a path equal to the base counts as inside. The comparison is
        /// ordinal, so letter case must match.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            var basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }
        /// <summary>
        /// Works out the temp download path and notes whether the existing final file already
        /// matches. When a final file exists, a CRC32 match or a newer last-access time than
        /// fileInfo.Modified only adds an information message, and the ".tmp" path is still set as
        /// the value. A missing final file adds a RESTARTME entry.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<string>> IsDataReadyForDownloadAsync(EnSystem system, Business.FileInfoBusiness fileInfo, string directory, CancellationToken token, short tryCount = 10)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var downloadPath = Path.Combine(directory, fileInfo.FileName);
                if (File.Exists(downloadPath))
                {
                    // The existing file is waited on before being read whole. Its unsigned CRC32
                    // is widened to long so it compares with fileInfo.Crc.
                    await FileUtility.Instance.WaitForFileAsync(downloadPath, token, 3000);
                    long crc15 = (long)Crc32Algorithm.Compute(File.ReadAllBytes(downloadPath));
                    if (fileInfo.Crc == crc15)
                    {
                        res.AddInformation(
                            "فایل " + fileInfo.FileName + " به دلیل تطابق Crc دانلود نشد");
                    }
                    else if (fileInfo.Modified < File.GetLastAccessTime(downloadPath))
                    {
                        res.AddInformation(
                            "فایل " + fileInfo.FileName + " به دلیل بروز بودن دانلود نشد");
                    }
                }
                else
                {
                    res.AddReturnedValue(ReturnedState.RESTARTME, downloadPath + " موجود نیست must be downloaded!");
                }
                // The cache for this context decides the source, and both Sefaresh gateway sources
                // get an error for this system instead of a download.
                var cache = ClsCache.GetCache(ContextGuid);
                if (cache.Source == ENSource.SefareshGatewayExtended
                    || cache.Source == ENSource.SefareshGateway)
                {
                    res.AddError(system, "sefareshgitr download is disabled!");
                }
                res.value = downloadPath + ".tmp";
            }
            catch (Exception ex)
            {
                // Any exception, such as a file still locked during the CRC read, triggers a retry
                // after one second. With the default tryCount of 10 this allows 11 attempts, and
                // only the last failure is logged and recorded.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await IsDataReadyForDownloadAsync(system, fileInfo, directory, token, (short)(tryCount - 1));
                }
                else
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
            }
            return res;
        }
        /// <summary>
        /// Verifies the freshly downloaded temp file and promotes it to the final name. The initial
        /// one-second pause gives the writer time to release the file. lineNumber records the last
        /// step reached, so the catch log shows which file operation failed.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> AfterDownload(EnSystem system, Business.FileInfoBusiness fileInfo, string downloadPathTemp, string directory)
        {
            int lineNumber = 0;
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                await Task.Delay(1000);
                lineNumber = 1;
                var downloadPath = Path.Combine(directory, fileInfo.FileName);
                if (!System.IO.File.Exists(downloadPathTemp))
                {
                    res.AddError(system, "111File not exists:" + downloadPathTemp);
                    return res;
                }
                // The extension test only produces a debug log. The second existence check after
                // the short delay applies to every file.
                lineNumber = 2;
                // Every file name that does not end in ".ico.tmp" is only logged here, since
                // bitmap validation is not available; the checks below still apply.
                if (!fileInfo.FileName.ToLower().EndsWith(".ico.tmp"))
                    Log.Debug("bitmap is not valid on mono platform!");
                await Task.Delay(100);
                if (!System.IO.File.Exists(downloadPathTemp))
                {
                    res.AddError(system, "333File not exists:" + downloadPathTemp);
                    return res;
                }
                // A CRC32 mismatch deletes the temp file and reports "crc not matched".
                // DownloadAsync treats an error from this method as its cue to request a new link.
                if (fileInfo.Crc != (long)Crc32Algorithm.Compute(File.ReadAllBytes(downloadPathTemp)))
                {
                    lineNumber = 4;
                    System.IO.File.Delete(downloadPathTemp);
                    lineNumber = 5;
                    res.AddReturnedValue(ReturnedState.ERROR, "crc not matched");
                    lineNumber = 6;
                    return res;
                }
                lineNumber = 7;

                // This File.Move overload throws when the destination exists, so an older final
                // file is deleted first.
                if (System.IO.File.Exists(downloadPath))
                {
                    lineNumber = 8;
                    System.IO.File.Delete(downloadPath);
                    lineNumber = 9;
                }
                lineNumber = 10;
                System.IO.File.Move(downloadPathTemp, downloadPath);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{lineNumber}");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Serialises downloads that share a file name, then validates, prepares directories,
        /// downloads into the temp path and verifies. The monitor scope wraps the whole call and is
        /// disposed on every return path.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DownloadAsync(EnSystem system, EntityCache.Business.FileInfoBusiness fileInfo, string directory, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("DownloadAsync"))
            {
                var lineNumber = 0;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                ReturnedSaveFuncInfoWithValue<string> dataReadyForDownload = new ReturnedSaveFuncInfoWithValue<string>();
                // The semaphore is fetched before the try so the outer finally can dispose it. It
                // is keyed only by FileName, so same-named files in different directories also
                // wait on each other.
                var semaphor = await Locks.LocksInstance.GetSemaphoreAsync(fileInfo.FileName);
                try
                {
                    try
                    {
                        lineNumber = 1;
                        await semaphor.WaitAsync(token);
                        lineNumber = 2;
                        // Validation errors return before any directory is created or any network
                        // call is made.
                        ret.AddReturnedValue(CheckValidation(fileInfo, directory));
                        lineNumber = 3;
                        if (ret.HasError)
                        {
                            return ret;
                        }
                        lineNumber = 4;
                        var downloadResult = new ReturnedSaveFuncInfo();
                        using (WebClient webClient = new WebClient())
                        {
                            lineNumber = 5;
                            // The base directory is created first, then directory is reassigned to
                            // include SubDirectory and that is created too. From here on every
                            // call receives the combined path.
                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }
                            lineNumber = 6;
                            if (!string.IsNullOrEmpty(fileInfo.SubDirectory))
                            {
                                directory = Path.Combine(directory, fileInfo.SubDirectory);
                            }
                            lineNumber = 7;
                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }
                            lineNumber = 8;
                            if (token.IsCancellationRequested)
                            {
                                lineNumber = 9;
                                ret.AddReturnedValue(ReturnedState.ERROR, "canceel!");
                                return ret;
                            }
                            lineNumber = 10;
                            dataReadyForDownload.AddReturnedValue(await IsDataReadyForDownloadAsync(system, fileInfo, directory, token));
                            // Access fixing runs on the returned temp path before the error check
                            // below, so its outcome is merged into ret even when the readiness
                            // step failed.
                            ret.AddReturnedValue(await FileUtility.Instance.FixeFileAccessAsync(dataReadyForDownload.value));
                            lineNumber = 11;
                            // A readiness error, including the gateway-source refusal, or an empty
                            // temp path ends the call and returns those messages.
                            if (dataReadyForDownload.HasError || string.IsNullOrEmpty(dataReadyForDownload.value))
                            {
                                lineNumber = 12;
                                ret.AddReturnedValue(dataReadyForDownload);
                                return ret;
                            }
                            lineNumber = 13;
                            //دانلودس صحیح
                            if (System.IO.File.Exists(dataReadyForDownload.value)) // check downloading file
                            {
                                // A leftover temp file from an earlier attempt is waited on and
                                // deleted, so the download writes a fresh copy. If the wait fails,
                                // the method returns without downloading.
                                ret.AddReturnedValue(await FileUtility.Instance.WaitForFileAsync(dataReadyForDownload.value, token));
                                if (ret.HasError)
                                {
                                    return ret;
                                }
                                System.IO.File.Delete(dataReadyForDownload.value);
                            }

                            // WebClient.DownloadFile is synchronous and blocks this thread. It
                            // does not take the token, so cancellation is only seen at the earlier
                            // checks and awaits.
                            webClient.DownloadFile(fileInfo.Url, dataReadyForDownload.value);
                            lineNumber = 141;
                            downloadResult = await AfterDownload(system, fileInfo, dataReadyForDownload.value, directory);
                            lineNumber = 142;
                            if (downloadResult.HasError)
                            {
                                lineNumber = 143;
                                var departmentLink = HttpHelpers.ApiUrl + "Department/File/";
                                lineNumber = 144;
                                // The failed URL is URL-encoded into the GetNewLink route of the
                                // department file API. An error from that request returns
                                // immediately.
                                var tmp = await HttpHelpers.GetFromApi<string>(departmentLink + "GetNewLink/" + System.Net.WebUtility.UrlEncode(fileInfo.Url), token: token, 3);
                                lineNumber = 145;
                                ret.AddReturnedValue(tmp);
                                if (ret.HasError)
                                {
                                    return ret;
                                }
                                // On an OK status the file is downloaded again from fileInfo.Url
                                // and re-verified. Any other status adds an error carrying the
                                // API's description.
                                if (tmp.value.HttpClietnStatusCode == System.Net.HttpStatusCode.OK)
                                {
                                    lineNumber = 146;
                                    webClient.DownloadFile(fileInfo.Url, dataReadyForDownload.value);
                                    lineNumber = 14;
                                    downloadResult = await AfterDownload(system, fileInfo, dataReadyForDownload.value, directory);
                                }
                                else
                                {
                                    ret.AddError(system, "File download failed for firs try. in second try on GetNewLink error is :" + tmp.value.Description);
                                }
                            }
                            // Merges the last verification result, which is the second one when
                            // the retry ran.
                            ret.AddReturnedValue(downloadResult);
                        }

                    }
                    catch (TimeoutException ex)
                    {
                        // Timeouts, cancellations and web errors are recorded in the result
                        // without logging. Only other exceptions are logged, with the step
                        // reached, the URL and the path.
                        ret.AddReturnedValue(ex);
                    }
                    catch (OperationCanceledException ex)
                    {
                        ret.AddReturnedValue(ex);
                    }
                    catch (WebException ex)
                    {
                        ret.AddReturnedValue(ex);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, $"line:{lineNumber}//fileUrl:{fileInfo?.Url}//filePath:{directory}");
                        ret.AddReturnedValue(ex);
                    }
                    finally
                    {
                        // The temp path is waited on and handed to a background delete only when
                        // the whole call succeeded. The task is not awaited, so DeleteFileAsync's
                        // retries do not delay the result.
                        if (!string.IsNullOrEmpty(dataReadyForDownload?.value) && !ret.HasError)
                        {
                            ret.AddReturnedValue(await FileUtility.Instance.WaitForFileAsync(dataReadyForDownload.value, token));
                            //وقتی دانلود فایل به مشکل خورد برای باز شدن هندل فایل تمپ باید با تاخیر اون رو پاک کرد
                            if (!ret.HasError)
                            {
                                _ = Task.Run(() => DeleteFileAsync(dataReadyForDownload.value));
                            }
                        }
                    }
                    return ret;
                }
                finally
                {
                    // Disposing the semaphore obtained for this file name ends this call's use of
                    // it, even on early returns.
                    semaphor?.Dispose();
                }
            }
        }
        /// <summary>
        /// Deletes the temp file once WaitForFileAsync reports no error; an empty path or missing
        /// file does nothing. On an exception it waits ten seconds and retries up to tryCount more
        /// times. Every failed level logs its exception, including levels that went on to retry.
        /// The attribute makes the debugger treat the method as non-user code.
        /// </summary>
        [DebuggerNonUserCode]
        private async Task DeleteFileAsync(string downloadPathTemp, short tryCount = 10)
        {
            try
            {
                if (!string.IsNullOrEmpty(downloadPathTemp) && System.IO.File.Exists(downloadPathTemp))
                {
                    var tmp = await FileUtility.Instance.WaitForFileAsync(downloadPathTemp, default(CancellationToken));
                    if (!tmp.HasError)
                    {
                        System.IO.File.Delete(downloadPathTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(10000);
                    await DeleteFileAsync(downloadPathTemp, (short)(tryCount - 1));
                }
                Log.Error(ex, "");
            }
        }
        #endregion

    }

}
