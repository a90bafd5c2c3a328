/*
 * Keeps file metadata rows in SQL Server, through stored procedures, and the matching physical
 * files under folders that Negasht resolves from a part and a department id. Saves write the row
 * first and then the bytes on disk. Uploads arrive as chunk files in the Temp part: CommitAsync
 * joins them, checks the result against a CRC32, saves it under the target part and then removes
 * the chunk rows and files. Every row read goes through the reader-based LoadDataAsync, which maps
 * the columns and attaches the file's URL. Two endless background loops, UpdateAllFilesCrcAsync
 * and DeleteTempsAsync, recompute CRCs from disk and purge old temp files. Several methods retry
 * by calling themselves with a smaller counter after a one-second pause, and many report failures
 * through WebErrorLog and result objects instead of throwing.
 */
using Force.Crc32;
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection.Dal;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;
using ReturnedSaveFuncInfo = PacketParser.BusinessLayer.ReturnedSaveFuncInfo;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Callers reach the shared object through FileInfoInstance. The interface members written with
    /// the Server.Core.IDalFileInfo prefix are explicit implementations, so they can be called only
    /// through an IDalFileInfo reference, not through a CLSFileInfo variable.
    /// </summary>
    public class CLSFileInfo : Server.Core.IDalFileInfo
    {
        #region CLSINstance
        /// <summary>
        /// Holder for the single instance. Because the field lives in a nested type, the instance
        /// is created on first use of FileInfoInstance rather than whenever CLSFileInfo itself is
        /// touched.
        /// </summary>
        private class NestedFileInfo
        {
            /// <summary>
            /// An explicit static constructor stops the type from being marked beforefieldinit, so
            /// the field initializer runs exactly when NestedFileInfo is first accessed. The
            /// runtime runs a type initializer once, so every caller gets the same CLSFileInfo.
            /// </summary>
            static NestedFileInfo()
            {
            }

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles",
                Justification = "<Pending>")]
            internal static readonly CLSFileInfo FileInfoInstance = new CLSFileInfo();
        }
        public static CLSFileInfo FileInfoInstance => NestedFileInfo.FileInfoInstance;
        #endregion           

        /// <summary>
        /// Maps the current row of an already positioned reader into a WebFileInfo and computes its
        /// URL. GetAllTempsAsync, both single-row loaders and every list query share this mapping,
        /// so a column change here affects all of them.
        /// </summary>
        async Task<WebFileInfo> LoadDataAsync(System.Data.SqlClient.SqlDataReader dr, bool loadFileContents)
        {
            WebFileInfo ret = new WebFileInfo();
            try
            {
                // This is the only path that returns null. When a column fails to convert, the
                // method still returns the partly filled object.
                if (dr == null)
                    return null;

                // The direct casts need exact SQL types: smallint for DepId and part, bigint for
                // FileLen, datetime for Modified and uniqueidentifier for guid. A NULL or
                // differently typed value throws InvalidCastException, which the catch below
                // absorbs, leaving the later properties at their defaults.
                ret.DepId = (short)dr["DepId"];
                if (dr["Status"] != DBNull.Value)
                    ret.Status = (bool)dr["Status"];

                ret.FileName = dr["FileName"].ToString();
                ret.FileLen = (long)dr["FileLen"];
                ret.Modified = (DateTime)dr["Modified"];
                ret.Part = (FileManagement_Parts)(short)dr["part"];
                ret.FileVersion = dr["FileVersion"].ToString();
                ret.DepId = (short)dr["DepId"];
                // The SqlDataReader indexer looks a name up case-sensitively first and then
                // case-insensitively, so "Crc" and "CRC" reach the same column.
                if (dr["Crc"] != DBNull.Value)
                    ret.Crc = (long)dr["CRC"];

                ret.Crc = ret.Crc;
                ret.Guid = (Guid)dr["guid"];
                ret.SubDirectory = dr["SubDirectory"].ToString();
                if (dr["CompressMode"] != DBNull.Value)
                    ret.CompressMode = (ENCompressedMode)(short)dr["CompressMode"];

                // The content blob is copied only on request, so the listing and CRC queries that
                // pass false do not pull every file's bytes into memory.
                if (loadFileContents && dr["FileContent"] != DBNull.Value)
                    ret.FileContent = (byte[])dr["FileContent"];

                if (dr["EntityGuid"] != DBNull.Value)
                    ret.EntityGuid = (Guid)dr["EntityGuid"];

                var retfullpath = ret;
                // The URL is built from part, department and file name. FullPath and Url end up
                // holding the same string.
                retfullpath.FullPath = await Negasht.GetUrlAsync(ret.Part, ret.DepId, ret.FileName);
                ret.Url = ret.FullPath;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ee)
            {
                // After the error is handed to WebErrorLog, the partly filled object is still
                // returned, so a caller's list can contain a row whose later fields are defaults.
                WebErrorLog.ErrorLogInstance.StartLog(ee, "");
            }

            return ret;
        }

        private static bool running;
        /// <summary>
        /// Endless worker. It takes rows from GetAllRandomCrcZeroAsync, recomputes each file's
        /// CRC32 from disk through UpdateCrc_, and starts over. It is meant to be started once and
        /// awaited or left running; the method returns only when an exception escapes the inner
        /// block.
        /// </summary>
        public async Task UpdateAllFilesCrcAsync()
        {
            try
            {
                while (true)
                {
                    List<WebFileInfo>? lst;
                    try
                    {
                        // GetAllRandomCrcZeroAsync returns null on a query failure, so an empty
                        // list and a failed query both lead to the same five-minute wait.
                        lst = await GetAllRandomCrcZeroAsync();
                        if (!(lst?.Any() ?? false))
                        {
                            // 300000 ms is five minutes. The continue restarts the while(true)
                            // loop rather than ending it.
                            await Task.Delay(300000);
                            continue;
                        }

                        // Runs at most 11 CRC updates at once. When the 11th task is added, Count
                        // becomes 11, which is more than 10, so the loop waits for any one task to
                        // finish and drops it, going back to 10 before the next file is started.
                        List<Task> ts = new List<Task>();
                        foreach (var file in lst)
                        {
                            // UpdateCrc_ catches its own exceptions, so a failing file does not
                            // fault its task or stop WhenAny and WhenAll.
                            ts.Add(Task.Run(async () => { await UpdateCrc_(file); }));
                            if (ts.Count > 10)
                            {
                                var tss = ts;
                                var t = await Task.WhenAny(ts);
                                tss.Remove(t);
                            }
                        }
                        // Waits for the up to 11 tasks still running before the next batch is
                        // fetched, so two batches never overlap.
                        await Task.WhenAll(ts);
                    }
                    finally
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // Reaching this handler ends the worker; nothing here restarts it.
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            finally
            {
                running = false;
            }

        }

        /// <summary>
        /// Reads the file that the row's Url points to, stores its CRC32 through SaveAsync, and
        /// removes rows that still have no CRC when their path ends in .tmp.
        /// </summary>
        async Task UpdateCrc_(WebFileInfo file)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                var line = 0;
                try
                {
                    // The disk path is derived back from the Url that LoadDataAsync built, not
                    // from SubDirectory.
                    var path = await Negasht.WindowsPathAsync(file.Url);
                    // The whole file is read into memory. The uint checksum fits in the long Crc.
                    // If the file is missing, Crc keeps the value read from the row.
                    if (System.IO.File.Exists(path))
                        file.Crc = Crc32Algorithm.Compute(System.IO.File.ReadAllBytes(path));

                    // SaveAsync is given ENSource.serverHasItem, which is not ENSource.local, so
                    // the item's ServerStatus becomes sendFromServer. FileContent was not loaded,
                    // so SaveAsync writes only the row and does not rewrite the file.
                    if (file.Crc > 0)
                    {
                        await SaveAsync(file.DepId, ENSource.serverHasItem, file);
                    }
                    else
                    {
                        // The call passes one argument, so it binds to the guid-based DeleteAsync:
                        // C# prefers the overload that needs no default parameter. That overload
                        // deletes the row and then any file at the part, subdirectory and
                        // file-name path.
                        if (path.ToLower().EndsWith(".tmp"))
                            await DeleteAsync(file);
                    }
                }
                catch (Exception eee)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(eee, string.Format("Line:{0}", line));
                }
            }
            finally { }
        }
        /// <summary>
        /// Purges temp-part rows and files older than 30 days in batches of up to 500, with a
        /// one-minute pause before each batch and a one-second pause between files. Results and
        /// exceptions from every deletion are collected into one ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteTempsAsync()
        {
            ReturnedSaveFuncInfo ret = new();
            List<WebFileInfo>? lst = null;
            do
            {
                try
                {
                    // 60000 ms is one minute, and it is taken before every batch, the first
                    // included.
                    await Task.Delay(60000);
                    // The cutoff is local time minus 30 days. The batch holds at most 500 rows,
                    // and GetAllTempsAsync gets 10 retries.
                    lst = await GetAllTempsAsync(DateTime.Now.AddDays(-30), 500, 10);
                    if (!(lst?.Any() ?? false))
                    {
                        // 3600000 ms is one hour. In a do-while, continue jumps to the loop
                        // condition, and an empty or null list makes that condition false, so an
                        // empty batch ends the method after the hour.
                        await Task.Delay(3600000);
                        continue;
                    }

                    foreach (var file in lst)
                    {
                        // Guards against deleting a file outside the Temp part. The exception is
                        // caught below and abandons the rest of this batch, but lst still holds
                        // rows, so the loop fetches another batch.
                        if (file.Part != FileManagement_Parts.Temp)
                            throw new Exception("Delete wrong file " + file.ToString(false));

                        // Single-argument call, so it binds to the guid-based DeleteAsync, which
                        // deletes the row first and then the file. Each result is merged into ret.
                        ret.AddReturnedValue(await DeleteAsync(file));
                        await Task.Delay(1000);
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                }
            } while ((lst?.Any() ?? false));

            return ret;
        }
        /// <summary>
        /// Loads Temp rows modified before the given time, up to topCount, without file contents. A
        /// failed query is retried tryCount times, one second apart, and null is returned when
        /// every attempt fails.
        /// </summary>
        async Task<List<WebFileInfo>?> GetAllTempsAsync(DateTime Modified, int topCount = 500, short tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            List<WebFileInfo>? lst = new List<WebFileInfo>();
            try
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectTemps", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Modified", Modified);
                    cmd.Parameters.AddWithValue("@TopCount", topCount);

                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Both names refer to the same list object, so rows added here appear
                            // in the returned lst.
                            var tempList = lst;
                            var temp = await LoadDataAsync(dr, false);
                            tempList.Add(temp);
                        }

                        dr.Close();
                        cn.Close();
                    }

                }
                return lst;
            }
            catch (Exception e)
            {
                // Each retry recurses with a fresh list, so a partly read first attempt is
                // discarded. With the default tryCount of 10 there are up to 11 attempts and ten
                // one-second pauses.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await GetAllTempsAsync(Modified, topCount, (short)(tryCount - 1));
                }
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }


        }
        /// <summary>
        /// Finds one row by department, part, file name and subdirectory. Returns null when nothing
        /// matches or when the query fails, so callers cannot tell those two cases apart.
        /// </summary>
        public async Task<WebFileInfo> LoadDataAsync(short DepId, bool loadFileContents, FileManagement_Parts Part, string FileName, string SubDirectory)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            WebFileInfo ret = null;
            try
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectRowByFileName", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@Part", (short)Part);
                    cmd.Parameters.AddWithValue("@FileName", FileName);
                    cmd.Parameters.AddWithValue("@SubDirectory", SubDirectory);


                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first matching row is mapped; any further rows are ignored.
                        if (dr.Read())
                            ret = await LoadDataAsync(dr, loadFileContents);
                        dr.Close();
                        cn.Close();
                    }

                }
                return ret;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }
        /// <summary>
        /// Finds one row by department and file guid. Returns null when no row matches and also
        /// after a logged failure.
        /// </summary>
        public async Task<WebFileInfo> GetAsync(short DepId, Guid guid, bool loadFileContents)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                WebFileInfo ret = null;
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectRowByFileGuid", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@Guid", guid);

                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                            ret = await LoadDataAsync(dr, loadFileContents);
                        dr.Close();
                        cn.Close();
                    }

                }
                return ret;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }
        /// <summary>
        /// Validates the item, writes its metadata row through sp_Web_FileInfo_SaveData and, when
        /// it is active and carries content, writes the bytes under the part folder plus the
        /// optional SubDirectory. The returned SaveResponse reports success with the item's guid,
        /// or failure with a message.
        /// </summary>
        public async Task<SaveResponse> SaveAsync(short DepId, ENSource source, WebFileInfo item, short tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            var ret = new SaveResponse();
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                // The URL is computed for the given department, not item.DepId, and stored in
                // LocalFullPath.
                item.LocalFullPath = await Negasht.GetUrlAsync(item.Part, DepId, item.FileName);
                // CheckVlidationAsync fills ret itself on failure, so ret can be returned as it
                // is.
                result = await CheckVlidationAsync(item, ret);
                if (result.HasError)
                    return ret;

                // The path checks apply only when a file will be written. Each check resolves the
                // combined path and rejects it if it leaves its base folder; for example, a
                // SubDirectory of "..\other" fails the first check.
                if (item.Status && item.FileContent != null)
                {
                    var baseDir = await Negasht.WindowsPathAsync(item.Part, DepId);
                    var targetDir = String.IsNullOrEmpty(item.SubDirectory) ? baseDir : Path.Combine(baseDir, item.SubDirectory);
                    if (!IsInsideFolder(baseDir, targetDir) || !IsInsideFolder(targetDir, Path.Combine(targetDir, item.FileName)))
                    {
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.Message = "Invalid file path";
                        ret.SaveResultStatus = false;
                        ret.Shortmessage = "Invalid file path";
                        return ret;
                    }
                }

                // The status is set on the caller's object, so callers such as UpdateCrc_ see it
                // changed after the call.
                if (source == ENSource.local)
                    item.ServerStatus = ServerStatusForClient.recivedFromClient;
                else
                    item.ServerStatus = ServerStatusForClient.sendFromServer;
                // The row is written before any bytes reach disk. If the file write below throws,
                // the retry in the catch calls the stored procedure again with the same guid.
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_FileInfo_SaveData]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@FileName", item.FileName);
                    cmd.Parameters.AddWithValue("@part", (short)item.Part);
                    cmd.Parameters.AddWithValue("@FileLen", item.FileLen);
                    cmd.Parameters.AddWithValue("@CRC", item.Crc);
                    // The same checksum is sent under both parameter names.
                    cmd.Parameters.AddWithValue("@CRC32", item.Crc);
                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    cmd.Parameters.AddWithValue("@FileVer", item.FileVersion);
                    cmd.Parameters.AddWithValue("@Status", item.Status);
                    cmd.Parameters.AddWithValue("@SubDirectory", item.SubDirectory);
                    // When content is null, or the part is IconBin, @FileContent is left out of
                    // the call entirely.
                    if (item.FileContent != null && item.Part != FileManagement_Parts.IconBin)
                        cmd.Parameters.AddWithValue("@FileContent", item.FileContent);
                    cmd.Parameters.AddWithValue("@CompressMode", item.CompressMode);
                    cmd.Parameters.AddWithValue("@EntityGuid", item.EntityGuid);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }

                // Creates the part folder and then the subfolder if needed, and replaces any
                // existing file of the same name with the item's bytes.
                if (item.Status && item.FileContent != null)
                {
                    var dir = await Negasht.WindowsPathAsync(item.Part, DepId);
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);

                    if (!String.IsNullOrEmpty(item.SubDirectory))
                        dir = Path.Combine(dir, item.SubDirectory);

                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);

                    var FullPath = Path.Combine(dir, item.FileName);
                    if (File.Exists(FullPath))
                        File.Delete(FullPath);
                    File.WriteAllBytes(FullPath, item.FileContent);
                }


                // HostRefrenced is ClsConnection.HostPrefix followed by the guid text.
                ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                ret.ReferencedId = 0;
                ret.Guid = item.Guid;
                ret.Date = DateTime.Now;
                ret.SaveResultStatus = true;

            }
            catch (Exception e)
            {
                // Any exception, from path resolution, the database or disk, reruns the whole
                // method. With the default tryCount of 10, an error that persists leads to 11
                // attempts and ten one-second pauses before a failed response carrying the
                // exception message is returned.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveAsync(DepId, source, item, (short)(tryCount - 1));
                }
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.Guid = item.Guid;
                ret.Date = DateTime.Now;
                ret.Message = e.Message;
                ret.SaveResultStatus = false;
                ret.Shortmessage = e.Message;
            }

            return ret;
        }
        /// <summary>
        /// Applies the save rules to item. When a rule fails, it also fills the caller's
        /// SaveResponse with the guid, the time, the message and SaveResultStatus false.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> CheckVlidationAsync(WebFileInfo item, SaveResponse ret)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Only active items that carry content are measured. For example, a
                // 12,000,000-byte FileContent exceeds the 10,000,000-byte limit and adds the size
                // error; a row saved without content always passes.
                if (item.Status && item.FileContent != null &&
                    item.FileContent!.Length > 10000000)
                {
                    res.AddError("حجم فایل بیشتر از حد مجاز می باشد");
                }



                return res;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                res.AddError(e.Message);
                return res;
            }
            finally
            {
                // Runs for both the normal and the exception return, so ret is filled whichever
                // path set the error.
                if (res.HasError)
                {
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = res.ErrorMessage;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = res.ErrorMessage;
                }
            }

        }

        /// <summary>
        /// Deletes by department, part, file name and subdirectory: the physical file first, then
        /// the row. Callers reach this overload only by passing trycCount explicitly, because a
        /// one-argument call binds to the guid overload.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(WebFileInfo FileInfo, short trycCount = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // A null input gives back an empty result with no error.
                if (FileInfo == null)
                {
                    return ret;
                }


                // The physical path is part folder, then SubDirectory if present, then FileName,
                // the same layout SaveAsync writes.
                var LocalFullPath = await Negasht.WindowsPathAsync(FileInfo.Part, FileInfo.DepId);
                if (!String.IsNullOrEmpty(FileInfo.SubDirectory))
                    LocalFullPath = Path.Combine(LocalFullPath, FileInfo.SubDirectory);
                var PathWithFile = Path.Combine(LocalFullPath, FileInfo.FileName);
                if (File.Exists(PathWithFile))
                    File.Delete(PathWithFile);
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_DeleteRowbyFileName", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", FileInfo.DepId);
                    cmd.Parameters.AddWithValue("@Part", (short)FileInfo.Part);
                    cmd.Parameters.AddWithValue("@FileName", FileInfo.FileName);
                    cmd.Parameters.AddWithValue("@SubDirectory", FileInfo.SubDirectory);

                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }

            }
            catch (Exception e)
            {
                // A retry deletes the file again if it still exists and reruns the stored
                // procedure. After the last attempt, the parameters are passed to WebErrorLog and
                // the exception is recorded in the result.
                if (trycCount > 0)
                {
                    await Task.Delay(1000);
                    return await DeleteAsync(FileInfo, (short)(trycCount - 1));
                }
                // -1 stands in for department and part when FileInfo is null, so formatting the
                // message does not throw.
                WebErrorLog.ErrorLogInstance.StartLog(e, string.Format(
                    "exec sp_Web_FileInfo_DeleteRowbyFileName @DepId={0},@Part={1},@FileName:{2},@SubDirectory:{3}",
                    FileInfo?.DepId ?? (short)-1, ((short?)FileInfo?.Part) ?? (short)-1, FileInfo?.FileName, FileInfo?.SubDirectory));
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// Deletes by department and guid: the row first, then any file at the part, subdirectory
        /// and file-name path. There is no retry. A missing input, a department of 0 or less, or an
        /// empty guid returns an error result without touching anything.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(WebFileInfo fileinfo)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (fileinfo == null || fileinfo?.DepId <= 0 || fileinfo?.Guid == Guid.Empty)
                {
                    return ret.AddError("fileinfo == null || fileinfo?.DepId <= 0 || fileinfo?.Guid == Guid.Empty");
                }



                // Because the row goes first, a failure while deleting the file leaves the file on
                // disk with no row.
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_DeleteRowbyFileGuid", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", fileinfo.DepId);
                    cmd.Parameters.AddWithValue("@Guid", fileinfo.Guid);

                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }

                var LocalFullPath = await Negasht.WindowsPathAsync(fileinfo.Part, fileinfo.DepId);
                if (!String.IsNullOrEmpty(fileinfo.SubDirectory))
                    LocalFullPath = Path.Combine(LocalFullPath, fileinfo.SubDirectory);
                var PathWithFile = Path.Combine(LocalFullPath, fileinfo.FileName);
                if (File.Exists(PathWithFile))
                    File.Delete(PathWithFile);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // The exception is recorded together with the equivalent stored-procedure call
                // text, with -1 or an empty guid where fileinfo is null.
                ret.AddReturnedValue(e, String.Format("exec sp_Web_FileInfo_DeleteRowbyFileGuid {0},'{1}'", fileinfo?.DepId ?? -1, fileinfo?.Guid ?? Guid.Empty));
            }

            return ret;
        }

        /// <summary>
        /// Lists a department's rows for one part. With removedNotExists set, a row whose file is
        /// missing on disk is deleted and left out of the result.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetAllAsync(short depId, FileManagement_Parts part, CancellationToken cancellationToken, bool loadFileContents, bool removedNotExists = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            List<WebFileInfo>? list = new List<WebFileInfo>();
            try
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectRowByPart", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", depId);
                    cmd.Parameters.AddWithValue("@Part", (short)part);

                    // A cancellation seen by the explicit checks returns null, while an
                    // OperationCanceledException thrown by OpenAsync, ExecuteReaderAsync or
                    // ReadAsync is caught below and returns the rows read so far.
                    await cn.OpenAsync(cancellationToken);
                    if (cancellationToken.IsCancellationRequested)
                        return null;
                    using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken))
                    {
                        while (await dr.ReadAsync(cancellationToken))
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return null;
                            }

                            var temp = await LoadDataAsync(dr, loadFileContents);

                            // The path check uses depId, not the row's DepId, plus SubDirectory,
                            // with null treated as empty.
                            if (removedNotExists)
                            {
                                var LocalFullPath = Path.Combine((await Negasht.WindowsPathAsync(temp.Part, depId)), temp.SubDirectory ?? "", temp.FileName);
                                if (!File.Exists(LocalFullPath))
                                {
                                    // Binds to the guid-based DeleteAsync. Its result is ignored,
                                    // so a failed row deletion still drops the row from this list.
                                    await DeleteAsync(temp);
                                    WebErrorLog.Instance.StartLog("phisycal File not exists:" + LocalFullPath + "\r\nGuid:" + temp.FileName + "\r\nUser:" + WebTelegramMessage.UserInfo);
                                    continue;
                                }
                            }
                            list.Add(temp);
                        }

                        dr.Close();
                        cn.Close();
                    }

                }
                return list;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            // Reached after a cancellation exception or a logged error, returning whatever rows
            // were already added.
            return list;
        }
        /// <summary>
        /// Loads a batch of rows from sp_Web_FileInfo_Random1000RowsSelectCrcZero without contents,
        /// for UpdateAllFilesCrcAsync. Returns null on failure.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetAllRandomCrcZeroAsync()
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            // line records how far the method got, and the catch reports it with the exception.
            var line = 0;
            try
            {
                line = 1;
                var list = new List<WebFileInfo>();
                line = 2;
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    line = 3;
                    var cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_Random1000RowsSelectCrcZero", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    line = 4;
                    cn.Open();
                    line = 5;
                    using (var dr = cmd.ExecuteReader())
                    {
                        line = 6;
                        while (dr.Read())
                            list.Add(await LoadDataAsync(dr, false));

                        line = 10;
                        dr.Close();
                        cn.Close();
                        line = 11;
                    }

                }
                line = 15;
                if (list?.Count > 0)
                {
                    foreach (var itm in list)
                    {
                        if (itm == null)
                            continue;
                    }
                }
                line = 20;

                return list;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, string.Format("Line:{0}", line));
                return null;
            }

        }
        /// <summary>
        /// Loads every row of a department. Unlike the other list loaders, a failure is passed to
        /// WebErrorLog and then rethrown.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetAll(short DepId, bool loadFileContents)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                List<WebFileInfo>? list = new List<WebFileInfo>();
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectRow", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);

                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            list.Add(await LoadDataAsync(dr, loadFileContents));
                        dr.Close();
                        cn.Close();
                    }

                }
                return list;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }

        }
        /// <summary>
        /// Lists one part across all departments, reporting failure inside the result instead of
        /// returning null or throwing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>?>> GetAllByPart(FileManagement_Parts Part, CancellationToken Token, bool loadFileContents)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebFileInfo>?>();

            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                List<WebFileInfo>? list = new List<WebFileInfo>();
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelecAllDepRowByPart", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@Part", (short)Part);

                        // The token is not passed to OpenAsync, so cancellation is observed only
                        // while the command runs and rows are read.
                        await cn.OpenAsync();

                        using (var dr = await cmd.ExecuteReaderAsync(Token))
                        {
                            while (await dr.ReadAsync(Token))
                            {
                                list.Add(await LoadDataAsync(dr, loadFileContents));
                            }

                            // value is assigned only after the reader is exhausted, so a cancelled
                            // or failed read leaves it unset.
                            ret.value = list;
                            cn.Close();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded as a specific token error so callers can tell it apart
                // from other failures.
                ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }


            return ret;
        }
        /// <summary>
        /// Queries every requested update source plus HamiarUpdate concurrently and merges the
        /// results, keeping one entry per file name.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetAllAsync(short DepId, List<InternetUpdate> internetUpdates, CancellationToken cancellationToken, bool loadFileContents)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                List<WebFileInfo> ret = new List<WebFileInfo>();
                // This adds to the caller's list. Each call appends another HamiarUpdate entry,
                // and that part is then queried as many times as entries exist.
                internetUpdates.Add(new InternetUpdate() { Source = FileManagement_Parts.HamiarUpdate, Version = "0" });

                List<Task<List<WebFileInfo>?>> ts = new List<Task<List<WebFileInfo>?>>();
                foreach (var itm in internetUpdates)
                    ts.Add(GetAllAsync(DepId, itm.Source, cancellationToken, loadFileContents));

                await Task.WhenAll(ts);
                // A source query that was cancelled through its explicit check returns null, and
                // AddRange(null) throws ArgumentNullException, so the whole method then returns
                // null.
                foreach (var t in ts)
                    ret.AddRange(await t);


                // Tasks are awaited in list order, so the first source wins a duplicate. For
                // example, if "a.dll" is found in the first requested source and in HamiarUpdate,
                // only the first source's row is kept. Names are compared case-sensitively.
                ret = ret.GroupBy(g => g.FileName).Select(s => s.FirstOrDefault()).ToList();
                return ret;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        #region inerface IhalStorageFileInfo
        /// <summary>
        /// Explicit interface member that forwards to FileCreateAsync with its arguments in that
        /// method's order.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<string>> Server.Core.IDalFileInfo.FileCreateAsync(FileManagement_Parts Part, ENSource source, string FileName, byte[] Content, short DepId, short tryCount)
        {
            return await FileCreateAsync(Part, FileName, Content, DepId, source, tryCount);
        }
        /// <summary>
        /// Removes each listed file through FileDeleteAsync, marks it inactive and returns the
        /// processed items.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>> DeleteFromServerAsync(List<WebFileInfo> lst, short DepId, short tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>();
            ret.value = new List<WebFileInfo>();
            try
            {
                foreach (var v in lst)
                {
                    // FileDeleteAsync rethrows errors other than IOException, and the catch below
                    // then returns the files handled so far along with the error.
                    await FileDeleteAsync(v, DepId);
                    v.Status = false;
                    ret.value.Add(v);
                }

                return ret;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
                return ret;
            }
        }

        /// <summary>
        /// Lists a department's rows through sp_Web_FileInfo_SelectRowByModified, by modification
        /// time and source. The token is checked before each row and returns null once cancelled.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetAllAsync(short DepId, ENSource Source, DateTime Modified, CancellationToken cancellationToken, bool loadFileContents)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                List<WebFileInfo>? list = new List<WebFileInfo>();
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectRowByModified", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@Modified", Modified);
                    cmd.Parameters.AddWithValue("@Source", (short)Source);


                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return null;
                            }

                            list.Add(await LoadDataAsync(dr, loadFileContents));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }
        /// <summary>
        /// Joins uploaded chunk files from the department's Temp folder in PartNames order, checks
        /// the CRC32 when one is given, writes the file under its part and SubDirectory, saves its
        /// row, then deletes the chunks. Returns the saved item, or null when a path check fails, a
        /// chunk is missing or every retry fails.
        /// </summary>
        public async Task<WebFileInfo?> CommitAsync(FileCommitRequestEventArgs e, int tryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // Cancellation is checked once, at the start of each attempt.
                e?.Connection?.cancellationToken.ThrowIfCancellationRequested();

                var fileNameFullPath = $"{e.Connection.DepId}/{e.FileName}/{(short)e.FilePart}/{e.Crc}";
                List<byte> arrBytes = new();
                var windowsPath = await Negasht.WindowsPathAsync(FileManagement_Parts.Temp, e.Connection.DepId);
                var PathWithFile = "";

                // Chunk names come from the request, so each one must resolve inside the Temp
                // folder and exist. Any failure returns null at once, without retrying.
                foreach (var v in e.PartNames)
                {
                    PathWithFile = System.IO.Path.Combine(windowsPath, v);
                    if (!IsInsideFolder(windowsPath, PathWithFile))
                        return null;
                    if (!System.IO.File.Exists(PathWithFile))
                        return null;
                    arrBytes.AddRange(System.IO.File.ReadAllBytes(PathWithFile));
                }

                // partPath keeps the part root so the SubDirectory can be checked against it.
                windowsPath = await Negasht.WindowsPathAsync(e.FilePart, e.Connection.DepId);
                var partPath = windowsPath;

                if (!System.IO.Directory.Exists(windowsPath))
                    System.IO.Directory.CreateDirectory(windowsPath);

                if (!String.IsNullOrEmpty(e.SubDirectory))
                    windowsPath = System.IO.Path.Combine(windowsPath, e.SubDirectory);

                if (!IsInsideFolder(partPath, windowsPath))
                    return null;

                if (!System.IO.Directory.Exists(windowsPath))
                    System.IO.Directory.CreateDirectory(windowsPath);


                PathWithFile = System.IO.Path.Combine(windowsPath, e.FileName);
                if (!IsInsideFolder(windowsPath, PathWithFile))
                    return null;
                // A CRC of 0 skips the comparison. Otherwise a mismatch throws, the catch below
                // retries, and each retry reads the chunks again, so a persistent mismatch ends in
                // null after the retries.
                var checkCrc = Crc32Algorithm.Compute(arrBytes.ToArray());
                if (e.Crc != checkCrc && e.Crc != 0)
                    throw new Exception(String.Format("Error File CRC not math//e.Crc:{0}//Calcedcrc:{1}//FileName:{2}//depId:{3}", e?.Crc ?? -1, checkCrc, e?.FileName ?? "null", e?.Connection?.DepId ?? -1));
                // Any existing file of the same name is replaced.
                if (System.IO.File.Exists(PathWithFile))
                    System.IO.File.Delete(PathWithFile);
                System.IO.File.WriteAllBytes(PathWithFile, arrBytes.ToArray());


                await Task.Delay(500);
                // FileVersion comes from the written file's version resource; a file without one
                // gives null.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(PathWithFile);
                // The new guid is stored on the request, so retries and the saved row reuse the
                // same value.
                if (e.FileGuid == Guid.Empty)
                    e.FileGuid = Guid.NewGuid();
                // FileLen is the assembled byte count. FileContent holds the bytes again, so
                // SaveAsync writes the same file a second time under Part and SubDirectory.
                var fileinfo = new WebFileInfo()
                {
                    Crc = checkCrc,
                    LocalFullPath = PathWithFile,
                    Guid = e.FileGuid,
                    FileName = e.FileName,
                    Modified = DateTime.Now,
                    FileVersion = fileVersion.FileVersion,
                    FileLen = arrBytes.Count,
                    FileContent = arrBytes.ToArray(),
                    Part = e.FilePart,
                    SubDirectory = e.SubDirectory,
                    FullPath = await Negasht.GetUrlAsync(e.FilePart, e.Connection.DepId, e.FileName),
                    Url = await Negasht.GetUrlAsync(e.FilePart, e.Connection.DepId, e.FileName)
                };


                // Sends the connection's Source, so ServerStatus follows the local or non-local
                // rule in SaveAsync. The returned SaveResponse is not checked.
                await SaveAsync(e.Connection.DepId, e.Connection.Source, fileinfo);


                foreach (var v in e.PartNames)
                {
                    // Chunk rows are looked up in the Temp part with an empty subdirectory. A
                    // chunk without a row yields null, and the guid-based DeleteAsync then returns
                    // an error result instead of throwing, so its file stays on disk.
                    var tempFile = await LoadDataAsync(e.Connection.DepId, false, FileManagement_Parts.Temp, v, "");
                    await DeleteAsync(tempFile);
                }
                UpdateModifiedEntity(e);
                return fileinfo;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed to the caller instead of being retried.
                throw;
            }
            catch (Exception ex)
            {
                // Each retry reruns the whole commit. With the default tryCount of 10, a
                // persistent error gives 11 attempts and ten one-second pauses before null is
                // returned.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    var tempFile = await CommitAsync(e, (tryCount - 1));
                    return tempFile;
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and accepts path only if it equals the base folder
        /// or lies below it, ignoring case. For example, with base C:\data\5, both
        /// C:\data\5\..\6\a.txt and C:\data\55\a.txt are rejected. The separator appended to root
        /// is what excludes the second one.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // An empty argument is treated as the current directory. Trailing separators are
            // trimmed so that C:\data\5\ and C:\data\5 compare equal.
            var root = Path.GetFullPath(String.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var full = Path.GetFullPath(String.IsNullOrEmpty(path) ? "." : path)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(full, root, StringComparison.OrdinalIgnoreCase) ||
                   full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// After a commit, tells the database through sp_UpdateEntityModifiedInFileCommit that the
        /// entity owning the file changed. This happens only when an entity guid is given and the
        /// part is Bank, Anbar, Employee or CustomerTafsil.
        /// </summary>
        private void UpdateModifiedEntity(FileCommitRequestEventArgs entity)
        {
            try
            {
                if (entity.EntityGuid == Guid.Empty)
                    return;

                if (entity.FilePart != FileManagement_Parts.Bank &&
                    entity.FilePart != FileManagement_Parts.Anbar &&
                    entity.FilePart != FileManagement_Parts.Employee &&
                    entity.FilePart != FileManagement_Parts.CustomerTafsil)
                    return;

                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_UpdateEntityModifiedInFileCommit", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@FilePart", entity.FilePart);
                    cmd.Parameters.AddWithValue("@EntityGuid", entity.EntityGuid);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are passed to WebErrorLog and not rethrown, so a failure here does not
                // fail the commit that called it.
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        /// <summary>
        /// Writes bytes directly into the part folder under FileName, records the file's row
        /// through SaveAsync and returns the URL built from the full path. Errors are reported in
        /// the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> FileCreateAsync(FileManagement_Parts PartID, string FileName, byte[] FileBytes, short DPTID, ENSource source, short TryCount = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // line and userDesc collect progress and path details for the error messages below.
            var line = 0;

            var userDesc = "";
            var ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                line = 1;

                var windowsDir = await Negasht.WindowsPathAsync(PartID, DPTID);
                userDesc += "windowsDir:" + windowsDir + "//FileName:" + FileName;

                line = 2;
                // Only the part folder and the file name are combined; no subdirectory is used.
                var FullPath = Path.Combine(windowsDir, FileName);
                userDesc += "//FullPath:" + FullPath;

                line = 3;
                if (File.Exists(FullPath))
                {
                    line = 4;
                    File.Delete(FullPath);
                }

                line = 5;
                // The write happens only if the delete above left no file. Otherwise the error
                // branch reports it without writing.
                if (!File.Exists(FullPath))
                {

                    line = 60;
                    userDesc +=
                        string.Format("//FullPath:{0}//FileBytesLen:{1}", FullPath, FileBytes?.Length ?? -1);
                    // A null FileBytes throws ArgumentNullException here, which is handled by the
                    // general catch, not the IOException retry.
                    File.WriteAllBytes(FullPath, FileBytes);


                    long crc = Crc32Algorithm.Compute(FileBytes);
                    line = 10;
                    // Only Crc, Part, FileLen and FileName are set before the row is saved. No
                    // content is passed, so SaveAsync does not write the file again.
                    WebFileInfo file = new WebFileInfo()
                    {
                        Crc = crc,
                        Part = PartID,
                        FileLen = FileBytes.Length,
                        FileName = FileName,
                    };

                    line = 15;
                    await SaveAsync(DPTID, source, file);

                    line = 16;
                    ret.value = await PacketParser.Negasht.GetUrlAsync(FullPath);
                }
                else
                    ret.AddError("File not exists(" + FullPath + ")", "FileCreateAsync");
            }
            catch (IOException ioe)
            {
                // Only IOException is retried. With the default TryCount of 10 that gives up to 11
                // attempts one second apart, after which a plain "IOException" error is returned.
                if (TryCount > 0)
                {
                    await Task.Delay(1000);
                    return await FileCreateAsync(PartID, FileName, FileBytes, DPTID, source, (short)(TryCount - 1));
                }
                else
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ioe, string.Format("Line:{0}//IOException//{1}", line, userDesc));
                    ret.AddError("IOException", "FileCreateAsync");
                }
            }
            catch (OperationCanceledException cce)
            {
                // Cancellation is recorded in the result instead of being thrown.
                ret.AddReturnedValue(cce);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, String.Format("line:{0}//Exception//{1}", line, userDesc));
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Removes a file that sits directly in the part folder, then its row through the
        /// guid-based DeleteAsync. Nothing is done when the file is not there.
        /// </summary>
        public async Task FileDeleteAsync(WebFileInfo fileinfo, short DPTID, short TryCount = 2)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // The path ignores SubDirectory, so only files at the top of the part folder are
                // found.
                var windowsDir = await Negasht.WindowsPathAsync(fileinfo.Part, DPTID);
                var FullPath = Path.Combine(windowsDir, fileinfo.FileName);
                if (File.Exists(FullPath))
                {
                    // Errors from both the file delete and the row delete are swallowed here, so
                    // none of them reach the retry or the log below.
                    try
                    {
                        File.Delete(FullPath);
                        await DeleteAsync(fileinfo);
                    }
                    catch
                    {
                    }
                }
            }
            catch (IOException ioe)
            {
                // An IOException from resolving the folder is retried up to TryCount times, with a
                // default of two, one second apart.
                if (TryCount > 0)
                {
                    await Task.Delay(1000);
                    await FileDeleteAsync(fileinfo, DPTID, (short)(TryCount - 1));
                }

                WebErrorLog.ErrorLogInstance.StartLog(ioe);
            }
            catch (OperationCanceledException cce)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }
        /// <summary>
        /// Deletes a department's whole folder tree. The department folder is taken to be the
        /// parent of its IndexHtml folder.
        /// </summary>
        public async Task DeleteFullPhysicalFileOnDep(short DPTID, short TryCount = 2)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(await Negasht.WindowsPathAsync(FileManagement_Parts.IndexHtml, DPTID));
                DirectoryInfo dirForDelete = (dirInfo.Parent);
                // The parent's name must equal the department id text. For example, for department
                // 17 an IndexHtml folder at X\17\Y passes, because the parent name "17" equals
                // DPTID.ToString(); any other layout throws before anything is deleted.
                if (dirForDelete.Name != DPTID.ToString())
                    throw new Exception("directory is not valid!");

                // The true argument deletes every file and subfolder inside as well.
                dirForDelete.Delete(true);
            }
            catch (IOException ioe)
            {
                if (TryCount > 0)
                {
                    await Task.Delay(1000);
                    await DeleteFullPhysicalFileOnDep(DPTID, (short)(TryCount - 1));
                }

                WebErrorLog.ErrorLogInstance.StartLog(ioe);
            }
            catch (OperationCanceledException cce)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }



        public static void SendNotification(short DepartmentId, PacketParser.Entities.PacketType Type,
            PacketParser.Entities.PacketAction action, List<int> ids, List<Guid> guids)
        {

        }

        /// <summary>
        /// Explicit interface member that widens the short retry count to int and forwards to
        /// CommitAsync.
        /// </summary>
        Task<WebFileInfo?> Server.Core.IDalFileInfo.CommitAsync(FileCommitRequestEventArgs e, short tryCount)
        {
            return CommitAsync(e, tryCount);
        }

        #region inerface IhalStorageFileInfo

        /// <summary>
        /// Lists a customer's picture rows for a department through
        /// sp_Web_FileInfo_SelectCustomerPics, by modification time. Returns null on cancellation
        /// or failure.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetCustomerPicsAsync(short DepId, Guid CustomerTafsilGuid, DateTime Modified, CancellationToken cancellationToken, bool loadFileContents)
        {
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                List<WebFileInfo>? list = new List<WebFileInfo>();
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_FileInfo_SelectCustomerPics", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@Modified", Modified);
                    cmd.Parameters.AddWithValue("@CustomerGuid", CustomerTafsilGuid);


                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return null;
                            }

                            list.Add(await LoadDataAsync(dr, loadFileContents));
                        }
                        dr.Close();
                        cn.Close();
                    }

                }
                return list;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// Saves a list one item at a time, in order, and collects each SaveResponse. A null source
        /// is sent as ENSource.Unknown.
        /// </summary>
        async Task<List<SaveResponse>> Server.Core.IDalFileInfo.SaveAsync(short DepId, List<WebFileInfo> lst, ENSource? source, CancellationToken token, short tryCount)
        {
            try
            {
                List<SaveResponse> ret = new();

                if (lst?.Count > 0)
                {
                    foreach (var item in lst)
                    {
                        // Cancellation throws here, and the catch below turns it into a null
                        // result, so the responses for items already saved are not returned.
                        token.ThrowIfCancellationRequested();
                        ret.Add(await SaveAsync(DepId, source ?? ENSource.Unknown, item, tryCount));
                    }
                }

                return ret;
            }
            catch (Exception e)
            {
                // This member reports errors through Serilog rather than WebErrorLog.
                Log.Error(e,"");
                return null;
            }
        }

        #endregion


        /// <summary>
        /// Copies an existing file into the department's Temp folder under a new guid name and
        /// returns the copy's URL, so the file can be fetched through a fresh address. Returns null
        /// when the source file does not exist.
        /// </summary>
        public async Task<string?> GenerateNewLinkAsync(short depId, FileManagement_Parts Part, string fileName, short tryCount = 10)
        {
            try
            {
                // fileName now holds the URL, and the disk path is derived back from it.
                fileName = await Negasht.GetUrlAsync(Part, depId, fileName);
                var path = await Negasht.WindowsPathAsync(fileName);
                if (!File.Exists(path))
                    return null;

                var newPath = await Negasht.WindowsPathAsync(FileManagement_Parts.Temp, depId);
                if (!Directory.Exists(newPath))
                    Directory.CreateDirectory(newPath);

                FileInfo fileInfo = new FileInfo(path);
                // The new name keeps the source extension; for example, report.pdf is copied as
                // the new guid text followed by ".pdf".
                var name = Guid.NewGuid().ToString();
                name += fileInfo.Extension;
                string newFileName = Path.Combine(newPath, name);

                if (!File.Exists(path))
                    return "";
                // Only the file is copied; no row is written for the copy.
                File.Copy(path, newFileName);
                return await Negasht.GetUrlAsync(newFileName);
            }
            catch (Exception e)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await GenerateNewLinkAsync(depId, Part, fileName, (short)(tryCount - 1));
                }

                WebErrorLog.ErrorLogInstance.StartLog(e, string.Format("depId:{0}.Part:{1}.fileName:{2}", depId, Part, fileName));
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Lists a department's rows for one hash id and partition id through
        /// sp_Web_FileInfo_SelectByPartition. Cancellation is checked once, before the query runs.
        /// </summary>
        public async Task<List<WebFileInfo>?> GetAllAsync(short DepId, long HashId, int Partition, CancellationToken cancellationToken, bool loadFileContents)
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetAll(short DepId, int HashId, int partitionId, CancellationToken cancellationToken = new CancellationToken())");

            try
            {
                List<WebFileInfo>? list = new List<WebFileInfo>();
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_FileInfo_SelectByPartition]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    if (cancellationToken.IsCancellationRequested)
                        return null;

                    cmd.Parameters.AddWithValue("@hashId", HashId);
                    cmd.Parameters.AddWithValue("@DepId", DepId);
                    cmd.Parameters.AddWithValue("@PartitionId", Partition);

                    cn.Open();
                    using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var temp = await LoadDataAsync(dr, loadFileContents);
                            // LoadDataAsync returns null only for a null reader, so this check
                            // guards the list against such rows.
                            if (temp != null)
                                list.Add(temp);
                        }
                        
                        cn.Close();
                    }
                }
                return list;
            }
            catch (OperationCanceledException oce)
            {
                // Cancellation exceptions are passed on; other failures are logged with the
                // department id and give null.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, string.Format("depId:{0}", DepId));
                return null;
            }
        }

        /// <summary>
        /// Deletes every row of a department through sp_WebFileInfo_DeleteByDep; files on disk are
        /// not touched. Returns true on success, and on failure passes the error to WebErrorLog and
        /// rethrows.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (var cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_WebFileInfo_DeleteByDep", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the partition ids for a department and hash id, read from the first column of
        /// each row. Cancellation is checked before each row and rethrown.
        /// </summary>
        public List<int>? GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<int>? list = new List<int>();
                using (var cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new System.Data.SqlClient.SqlCommand("[sp_WebFileInfo_SelectPartitions]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@hashId", hashId);

                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // NULL values are skipped. Other values are converted through their
                            // text with Utilities.ParseToInt, which is given 0 as its second
                            // argument.
                            if (dr[0] != DBNull.Value)
                                list.Add(PacketParser.Utilities.ParseToInt(dr[0].ToString(), 0));
                        }
                        cn.Close();
                    }

                }
                return list;
            }
            catch (OperationCanceledException oce)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }        
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<int>> global::Server.Core.IDalFileInfo.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<int>>(GetPartitions(DepId, hashId, cancellationToken));
        // A product's (or a product group's) pictures: the files of that part whose entity is the product.
        async Task<List<WebFileInfo>?> global::Server.Core.IDalFileInfo.GetProductPicsAsync(short DepId, Guid productGuid, CancellationToken cancellationToken, bool loadFileContents)
            => (await GetAllAsync(DepId, FileManagement_Parts.PicPrd, cancellationToken, loadFileContents))?.FindAll(f => f?.EntityGuid == productGuid);
        /// <summary>
        /// The filtering happens in memory after the whole PicPrdGroup part is loaded for the
        /// department, so passing loadFileContents as true reads every group picture's bytes, not
        /// only the matching ones.
        /// </summary>
        async Task<List<WebFileInfo>?> global::Server.Core.IDalFileInfo.GetProductGroupPicsAsync(short DepId, Guid productGuid, CancellationToken cancellationToken, bool loadFileContents)
            => (await GetAllAsync(DepId, FileManagement_Parts.PicPrdGroup, cancellationToken, loadFileContents))?.FindAll(f => f?.EntityGuid == productGuid);
        // This class gives each file its Url as it reads the row (LoadDataAsync), so no stored Url waits to be filled.
        Task global::Server.Core.IDalFileInfo.FillUrlAsync() => Task.CompletedTask;
        // A message's attachment: written under its part and saved as a file of the department; its address, for clients that
        // download it (null where it could not be written).
        async Task<string?> global::Server.Core.IDalFileInfo.SavePhysicalFileForNewClientsAsync(short depId, WebFileInfo item)
            => (await FileCreateAsync(item.Part, item.FileName, item.FileContent, depId, ENSource.Unknown)).value;
    }

}
