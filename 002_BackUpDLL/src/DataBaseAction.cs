using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using BackUpDLL.Assistance;
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using Serilog;

namespace BackUpDLL
{
    /// <summary>
    /// Database helpers of the backup library (one shared instance). Only what the callers in this
    /// assembly use; it is JallaLio's BaseDataBaseAction with these (the login casts it to that).
    /// </summary>
    public class DataBaseAction : BaseDataBaseAction
    {
        public static DataBaseAction Instance { get; } = new DataBaseAction();

        /// <summary>
        /// The sign-in mode a connection string asks for: Windows when it uses integrated security or
        /// names no user, SQL Server when it carries a user name. An unreadable string counts as Windows.
        /// </summary>
        public Task<EnSqlAuthenticationMode> GetSqlAuthenticationModeAsync(string connectionString)
        {
            var mode = EnSqlAuthenticationMode.WindowsAuthentication;
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString ?? "");
                if (!builder.IntegratedSecurity && !string.IsNullOrWhiteSpace(builder.UserID))
                    mode = EnSqlAuthenticationMode.SqlServerAuthentication;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.FromResult(mode);
        }

        /// <summary>
        /// Puts the database in single-user mode (open transactions of other users are rolled back)
        /// or back in multi-user mode. An empty name or connection string does nothing; a failure is
        /// logged and returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDatabaseUserModeAsync(string dbName, string connectionString, DatabaseUserMode mode)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(dbName) || string.IsNullOrEmpty(connectionString)) return ret;
                var sql = mode == DatabaseUserMode.Single
                    ? "ALTER DATABASE [DBName] SET SINGLE_USER WITH ROLLBACK IMMEDIATE"
                    : "ALTER DATABASE [DBName] SET MULTI_USER";
                using var cn = new SqlConnection(connectionString);
                // A database name cannot be a parameter: it goes inside brackets with ']' doubled.
                using var cmd = new SqlCommand(sql.Replace("DBName", dbName.Replace("]", "]]")), cn);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Backs up the database of config.ConnectionString to a .bak in the temp folder, packs it
        /// into config.Path (GZip for BackUpMethod.GZip, otherwise a zip archive; with no path, into
        /// a Backup folder under config.StartUpPath), removes the .bak and returns the packed file's
        /// path as the value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> BackupDbAsync(BackUpConfig config, ISettingRepo repo, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<string>();
            string bakFile = null;
            try
            {
                if (config == null || string.IsNullOrEmpty(config.ConnectionString))
                {
                    ret.AddReturnedValue(ReturnedState.Error, "رشته اتصال به پایگاه داده خالی است");
                    return ret;
                }
                var dbName = GetDbName(config.ConnectionString);
                if (string.IsNullOrEmpty(dbName))
                {
                    ret.AddReturnedValue(ReturnedState.Error, "نام پایگاه داده مشخص نیست");
                    return ret;
                }
                var target = config.Path;
                if (string.IsNullOrWhiteSpace(target))
                    target = Path.Combine(config.StartUpPath ?? AppDomain.CurrentDomain.BaseDirectory, "Backup",
                        $"{dbName}_{DateTime.Now:yyyyMMdd_HHmmss}.NP");
                var dir = Path.GetDirectoryName(Path.GetFullPath(target));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);

                bakFile = Path.Combine(Path.GetTempPath(), $"{dbName}_{Guid.NewGuid():N}.bak");
                using (var cn = new SqlConnection(config.ConnectionString))
                using (var cmd = new SqlCommand("BACKUP DATABASE [DBName] TO DISK = @path WITH INIT, COPY_ONLY".Replace("DBName", dbName.Replace("]", "]]")), cn))
                {
                    cmd.Parameters.AddWithValue("@path", bakFile);
                    cmd.CommandTimeout = 0;
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                }

                using (var output = File.Create(target))
                {
                    if (config.CompressMethod == BackUpMethod.GZip)
                    {
                        using var gzip = new GZipStream(output, CompressionLevel.Optimal);
                        using var input = File.OpenRead(bakFile);
                        await input.CopyToAsync(gzip, 81920, token);
                    }
                    else
                    {
                        using var zip = new ZipArchive(output, ZipArchiveMode.Create);
                        var entry = zip.CreateEntry(dbName + ".bak", CompressionLevel.Optimal);
                        using var entryStream = entry.Open();
                        using var input = File.OpenRead(bakFile);
                        await input.CopyToAsync(entryStream, 81920, token);
                    }
                }
                ret.value = target;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    if (bakFile != null && File.Exists(bakFile)) File.Delete(bakFile);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            return ret;
        }
        /// <summary>
        /// Restores the database of connectionString from path: a file packed by BackupDbAsync (GZip
        /// or zip) or a plain .bak. With backUpFirst an existing database is first backed up into a
        /// Backup folder under startUpPath (a failed backup stops the restore). The database is put
        /// in single-user mode for the restore and back in multi-user mode after it; its files are
        /// moved onto those of the database it replaces (or the server's default folders). The
        /// outcome is written to the restored database's backup log under source.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReStoreDbAsync(ISettingRepo repo, string startUpPath, string connectionString,
            string path, bool backUpFirst = true, ENSource source = ENSource.UiProgram, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            string bakFile = null;
            var dbName = "";
            string master = null;
            var singleUser = false;
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                    return ret.AddReturnedValue(ReturnedState.Error, "رشته اتصال به پایگاه داده خالی است");
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return ret.AddReturnedValue(ReturnedState.Error, "فایل پشتیبان یافت نشد");
                if (!new FilePermissionsUtility().HasAccess(path, System.Security.AccessControl.FileSystemRights.Read))
                    return ret.AddReturnedValue(ReturnedState.Error, "دسترسی خواندن فایل پشتیبان وجود ندارد");
                dbName = GetDbName(connectionString);
                if (string.IsNullOrEmpty(dbName))
                    return ret.AddReturnedValue(ReturnedState.Error, "نام پایگاه داده مشخص نیست");
                master = new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" }.ConnectionString;
                var exists = !(await IsExistDatabaseAsync(dbName, master)).HasError;

                if (backUpFirst && exists)
                {
                    var backUp = await BackupDbAsync(new BackUpConfig(null)
                    { ConnectionString = connectionString, StartUpPath = startUpPath, Source = source }, repo, token);
                    if (backUp.HasError) return ret.AddReturnedValue(backUp);
                }

                bakFile = await UnpackBackUpAsync(path, token);

                // Where the backup's files go: onto the files of the database replaced, else the
                // server's default folders under the database's name.
                string dataPath = null, logPath = null;
                using (var cn = new SqlConnection(master))
                {
                    await cn.OpenAsync(token);
                    if (exists)
                    {
                        using var cmd = new SqlCommand("SELECT type, physical_name FROM sys.master_files WHERE database_id = DB_ID(@db) ORDER BY file_id", cn);
                        cmd.Parameters.AddWithValue("@db", dbName);
                        using var dr = await cmd.ExecuteReaderAsync(token);
                        while (await dr.ReadAsync(token))
                        {
                            if (Convert.ToInt32(dr[0]) == 0 && dataPath == null) dataPath = dr.GetString(1);
                            else if (Convert.ToInt32(dr[0]) == 1 && logPath == null) logPath = dr.GetString(1);
                        }
                    }
                    if (dataPath == null || logPath == null)
                    {
                        using var cmd = new SqlCommand("SELECT CAST(SERVERPROPERTY('InstanceDefaultDataPath') AS nvarchar(4000)), CAST(SERVERPROPERTY('InstanceDefaultLogPath') AS nvarchar(4000))", cn);
                        using var dr = await cmd.ExecuteReaderAsync(token);
                        if (await dr.ReadAsync(token))
                        {
                            if (dataPath == null && !dr.IsDBNull(0)) dataPath = Path.Combine(dr.GetString(0), dbName + ".mdf");
                            if (logPath == null && !dr.IsDBNull(1)) logPath = Path.Combine(dr.GetString(1), dbName + "_log.ldf");
                        }
                    }
                }

                var moves = new System.Collections.Generic.List<(string logical, string physical)>();
                using (var cn = new SqlConnection(master))
                using (var cmd = new SqlCommand("RESTORE FILELISTONLY FROM DISK = @path", cn))
                {
                    cmd.Parameters.AddWithValue("@path", bakFile);
                    cmd.CommandTimeout = 0;
                    await cn.OpenAsync(token);
                    using var dr = await cmd.ExecuteReaderAsync(token);
                    int data = 0, log = 0;
                    while (await dr.ReadAsync(token))
                    {
                        var logical = dr["LogicalName"].ToString();
                        var type = dr["Type"].ToString();
                        if (type == "D" && dataPath != null)
                            moves.Add((logical, data++ == 0 ? dataPath : Path.Combine(Path.GetDirectoryName(dataPath) ?? "", $"{dbName}_{data}.ndf")));
                        else if (type == "L" && logPath != null)
                            moves.Add((logical, log++ == 0 ? logPath : Path.Combine(Path.GetDirectoryName(logPath) ?? "", $"{dbName}_log{log}.ldf")));
                    }
                }

                if (exists)
                {
                    var mode = await SetDatabaseUserModeAsync(dbName, master, DatabaseUserMode.Single);
                    if (mode.HasError) return ret.AddReturnedValue(mode);
                    singleUser = true;
                }

                using (var cn = new SqlConnection(master))
                using (var cmd = new SqlCommand("", cn))
                {
                    // A database name cannot be a parameter: it goes inside brackets with ']' doubled.
                    var sql = "RESTORE DATABASE [" + dbName.Replace("]", "]]") + "] FROM DISK = @path WITH REPLACE";
                    for (var i = 0; i < moves.Count; i++)
                    {
                        sql += $", MOVE @l{i} TO @p{i}";
                        cmd.Parameters.AddWithValue("@l" + i, moves[i].logical);
                        cmd.Parameters.AddWithValue("@p" + i, moves[i].physical);
                    }
                    cmd.CommandText = sql;
                    cmd.Parameters.AddWithValue("@path", bakFile);
                    cmd.CommandTimeout = 0;
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (singleUser)
                    ret.AddReturnedValue(await SetDatabaseUserModeAsync(dbName, master, DatabaseUserMode.Multiple));
                try
                {
                    if (bakFile != null && bakFile != path && File.Exists(bakFile)) File.Delete(bakFile);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            if (!ret.HasError)
            {
                await SqlBackUpLogMaster.InitAsync(repo, connectionString, Guid.NewGuid(), source, EnBackUpType.Restore, null, null);
                await SqlBackUpLogMaster.SaveAsync(repo, EnBackUpStatus.Success, "بازیابی پشتیبان", "", path, connectionString);
            }
            return ret;
        }

        /// <summary>
        /// The .bak inside a file packed by BackupDbAsync, written to the temp folder: GZip by its
        /// magic bytes, a zip archive by its own (its first .bak entry, else its first entry). Any
        /// other file is taken as a plain .bak and its own path is returned.
        /// </summary>
        private static async Task<string> UnpackBackUpAsync(string path, CancellationToken token)
        {
            var head = new byte[4];
            using (var f = File.OpenRead(path))
                _ = await f.ReadAsync(head, 0, head.Length, token);
            var gzip = head[0] == 0x1F && head[1] == 0x8B;
            var zip = head[0] == 0x50 && head[1] == 0x4B && head[2] == 0x03 && head[3] == 0x04;
            if (!gzip && !zip) return path;

            var bakFile = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.bak");
            using var output = File.Create(bakFile);
            if (gzip)
            {
                using var input = new GZipStream(File.OpenRead(path), CompressionMode.Decompress);
                await input.CopyToAsync(output, 81920, token);
            }
            else
            {
                using var archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read);
                ZipArchiveEntry entry = null;
                foreach (var e in archive.Entries)
                    if (entry == null || (e.FullName.EndsWith(".bak", StringComparison.OrdinalIgnoreCase) && !entry.FullName.EndsWith(".bak", StringComparison.OrdinalIgnoreCase)))
                        entry = e;
                if (entry == null) throw new InvalidDataException("فایل پشتیبان خالی است");
                using var input = entry.Open();
                await input.CopyToAsync(output, 81920, token);
            }
            return bakFile;
        }
    }
}
