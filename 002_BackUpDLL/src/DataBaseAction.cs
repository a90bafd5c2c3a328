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
    }
}
