/*
 * Runs administrative commands against SQL Server through ADO.NET: creating a database, checking
 * whether one exists, reading the server version, recovery model and full-text state, and changing
 * database options. Each method opens its own SqlConnection and allows 60 seconds for the open.
 * Most methods catch exceptions, log them through Serilog and return a neutral value (0, null,
 * None or an empty string) instead of throwing. CreateDataBaseAsync validates its inputs, checks
 * existence through the shared Instance against master, picks a file layout, requires SQL Server
 * 2016 or newer, and only then runs CREATE DATABASE. The class keeps no state apart from the
 * static Instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using Serilog;

namespace JallaLio.AssistanceClasses
{
    public  class BaseDataBaseAction
    {
        /// <summary>
        /// Uses the server connection string from Settings; the three-argument overload does the
        /// work and sets the result.
        /// </summary>
        public Task<CreateDatabaseResult> CreateDataBaseAsync(ISettingRepo repo, string dbName)
        {
            return CreateDataBaseAsync(repo, dbName, Settings.ServerConnectionsString);
        }

        public async Task SetScalarUdfInliningAsync(string connectionString)
        {
            try
            {
                // A null or empty connection string returns quietly. The setting applies to
                // whichever database the connection string names, because a database-scoped
                // configuration acts on the current database.
                if (string.IsNullOrEmpty(connectionString)) return;
                using SqlConnection cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("ALTER DATABASE SCOPED CONFIGURATION SET TSQL_SCALAR_UDF_INLINING = OFF", cn);
                // The token only limits opening to 60 seconds; the command runs without it.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Returns the server's major version as parsed by SqlVersion, or 0 when the property is
        /// NULL or any step throws. With saveLog true, each outcome is also recorded through
        /// SqlBackUpLogMaster with status Success or Error.
        /// </summary>
        public async Task<int> GetDataBaseVersionAsync(ISettingRepo repo, string connctionString,bool saveLog)

        {
            try
            {
                string version = "";
                using SqlConnection cn = new SqlConnection(connctionString);
                using SqlCommand cmd = new SqlCommand("Select SERVERPROPERTY('ProductVersion')", cn);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                var dr = await cmd.ExecuteReaderAsync();
                if (await dr.ReadAsync())
                {
                    if (dr[0] != DBNull.Value)
                    {
                        version = dr[0].ToString();
                    }
                }
                dr.Close();
                cn.Close();
                // A NULL ProductVersion leaves version empty, so 0 is returned before any success
                // record is written.
                if (string.IsNullOrEmpty(version)) return 0;
                SqlVersion v = new SqlVersion(version);
                int ver = v.SqlServerVersion;
                if (saveLog)
                {
                    await SqlBackUpLogMaster.SaveAsync(repo, EnBackUpStatus.Success, "دریافت نسخه دیتابیس",
                        ":نسخه دیتابیس " + v.Name, "", connctionString);
                }
                return ver;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                if (saveLog)
                {
                    await SqlBackUpLogMaster.SaveAsync(repo, EnBackUpStatus.Error, "خطا در دریافت نسخه دیتابیس",
                        e.Message, "", connctionString);
                }
                return 0;
            }

        }
       
        public async Task<CreateDatabaseResult> CreateDataBaseAsync(ISettingRepo repo, string dbName, string serverConnectionString)
        {
            // Status and ReturnedSaveFuncInfo together report the outcome; ConnectionString is set
            // only on success.
            CreateDatabaseResult ret = new CreateDatabaseResult();

            if (string.IsNullOrEmpty(dbName))
            {
                ret.Status = EnCreateDataBase.databaseNameEmpty;
                ret.ReturnedSaveFuncInfo.AddReturnedValue(ReturnedState.Error, "نام بانک اطلاعاتی خالی است.");

                return ret;
            }

            if (string.IsNullOrEmpty(serverConnectionString))
            {
                ret.Status = EnCreateDataBase.serverConnectionStringError;
                ret.ReturnedSaveFuncInfo.AddReturnedValue(ReturnedState.Error, "رشته اتصال به سرور خالی است.");
                return ret;

            }

            try
            {
                // Existence is checked, and the database created, while connected to master,
                // whatever catalog the caller's string names.
                var cbs = new SqlConnectionStringBuilder(serverConnectionString) { InitialCatalog = "master" };
                var rs = await BaseDataBaseAction.Instance.IsExistDatabaseAsync(dbName, cbs.ConnectionString);
                // IsExistDatabaseAsync reports no error only when the name is found, so no error
                // here means the database already exists. A check that throws also carries an
                // error, so creation still goes ahead.
                if (!rs.HasError)
                {
                    ret.ReturnedSaveFuncInfo.AddReturnedValue(ReturnedState.Error, $"بانک اطلاعاتی با نام {dbName} \r\nدر سرویس {serverConnectionString}\r\n در حال حاضر وجود دارد.");
                    ret.Status = EnCreateDataBase.DatabaseExists;
                    return ret;

                }
                using SqlConnection cn = new SqlConnection(cbs.ConnectionString);
                var cmd = new SqlCommand("", cn) { CommandType = CommandType.Text };
                // With no entry assembly location, dbPath stays empty and the plain CREATE
                // DATABASE form is used.
                var path = Assembly.GetEntryAssembly()?.Location;
                string dbPath = "";
                if (!string.IsNullOrEmpty(path))
                {
                    var a = new FileInfo(path);
                    dbPath = Path.Combine(a.DirectoryName ?? throw new InvalidOperationException(), "DataBase");
                }
               
                var isDefault = await Settings.SetDestinationFolderAsync(cn.ConnectionString);
                // Explicit file placement in a DataBase folder beside the executable is used only
                // when SetDestinationFolderAsync returns true and that folder path is known.
                if (isDefault && !string.IsNullOrEmpty(dbPath))
                {
                    // Fixed sizes: 10 MB initial data and log files, data growing by 10 MB and the
                    // log by 10%.
                    cmd.CommandText = "CREATE DATABASE [DBName] ON  PRIMARY ( NAME = N'DBName',FILENAME = N'DBPath\\DBName.mdf', SIZE = 10240KB , FILEGROWTH = 10240KB )LOG ON ( NAME = N'DBName_log',FILENAME = N'DBPath\\DBName_log.ldf',SIZE=10240KB,FILEGROWTH=10%)";
                    // The bracketed identifier is replaced first, so the next Replace only reaches
                    // the quoted literals. For dbName a]b'c this gives [a]]b'c] as the identifier
                    // and N'a]b''c' inside NAME and FILENAME.
                    cmd.CommandText = cmd.CommandText.Replace("[DBName]", "[" + dbName.Replace("]", "]]") + "]");
                    cmd.CommandText = cmd.CommandText.Replace("DBName", dbName.Replace("'", "''"));
                    cmd.CommandText = cmd.CommandText.Replace("DBPath", dbPath.Replace("'", "''"));
                }
                else
                {
                    cmd.CommandText = "CREATE DATABASE [DBName]";
                    cmd.CommandText = cmd.CommandText.Replace("DBName", dbName.Replace("]", "]]"));
                }



                // The check runs before the connection is opened; a null result counts as passing.
                ReturnedSaveFuncInfo m = await SqlServerValidation.IsSqlVersionBiggerOrEqualThan2016Async(repo, cn.ConnectionString);
                if (m is { HasError: true })
                {
                    ret.Status = EnCreateDataBase.SqlServerIsOld;
                    ret.ReturnedSaveFuncInfo.AddError(m.ErrorMessage);

                    return ret;
                }

                // For example, Initial Catalog=master becomes Initial Catalog=Shop when dbName is
                // Shop.
                var constr = cn.ConnectionString.Replace("master", dbName);


                // The connection is opened only here, after all checks have passed.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
                ret.ConnectionString = constr;
                ret.Status = EnCreateDataBase.Success;

            }
            catch (Exception x)
            {
                // A server error saying the database already exists maps to DatabaseExists without
                // a log entry. Other errors are logged with the password masked, and in both cases
                // the exception is added to the result.
                if (x.Message.ToLower().Contains("because it already exists".ToLower()))
                {
                    ret.Status = EnCreateDataBase.DatabaseExists;
                }
                else
                {
                    Log.Error(x, "dbName:" + dbName + "//ServerCn:" + HidePassword(serverConnectionString));
                }
                ret.ReturnedSaveFuncInfo.AddReturnedValue(x);
            }

            return ret;

        }
        /// <summary>
        /// Returns a result without an error when sys.databases holds the name. If the name is
        /// absent, the result carries an EnSystem.Null error. If the query throws, the result
        /// carries the exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> IsExistDatabaseAsync(string dbName, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                using SqlConnection cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("SELECT case when exists (select 1 from sys.Databases where Name = @DbName) then 1 else 0 end as DbExists", cn);
                // The name is passed as a parameter here, so it needs no escaping.
                cmd.Parameters.AddWithValue("@DbName", dbName);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                // The CASE expression makes the scalar either 0 or 1.
                var rs = int.Parse(cmd.ExecuteScalar().ToString());
                cn.Close();
                if (rs <= 0)
                {
                    ret.AddError(EnSystem.Null, $"database({dbName}) does not exists on Server({connectionString})");
                }
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                Log.Error($"dbname={dbName},connectionString={HidePassword(connectionString)}, ex={e}");
            }

            return ret;
        }

        /// <summary>
        /// Returns the Initial Catalog of the string. Null or empty input gives an empty string,
        /// and an unparsable string gives an empty string after logging.
        /// </summary>
        public string GetDbName(string connectionString)
        {
            string name = "";
            try
            {
                if (string.IsNullOrEmpty(connectionString)) return name;
                var b = new SqlConnectionStringBuilder(connectionString);

                return b.InitialCatalog;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return name;
        }
        public async Task SetRecoveryModeAsync(string dbName, string connectionString)
        {
            try
            {
                if (string.IsNullOrEmpty(dbName) || string.IsNullOrEmpty(connectionString)) return;
                using SqlConnection cn = new SqlConnection(connectionString);
                // Database names can't be parameters, so the name is bracketed with each ]
                // doubled; x]y becomes [x]]y].
                var cmd = new SqlCommand("ALTER DATABASE [DBName] SET RECOVERY SIMPLE", cn);
                cmd.CommandText = cmd.CommandText.Replace("DBName", dbName.Replace("]", "]]"));
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public async Task ChangeCompatibilityLevelAsync(string dbName, int compatibilityLevel, string connectionString)
        {
            try
            {
                if (string.IsNullOrEmpty(dbName) || string.IsNullOrEmpty(connectionString)) return;
                using SqlConnection cn = new SqlConnection(connectionString);
                // compatibilityLevel is an int, so the concatenation can only add digits and a
                // possible minus sign.
                var cmd = new SqlCommand("ALTER DATABASE [DBName] SET COMPATIBILITY_LEVEL = " + compatibilityLevel, cn);
                cmd.CommandText = cmd.CommandText.Replace("DBName", dbName.Replace("]", "]]"));
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task SetNumericRoundAbortAsync(string dbName, string connectionString)
        {
            try
            {
                if (string.IsNullOrEmpty(dbName) || string.IsNullOrEmpty(connectionString)) return;
                using SqlConnection cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("ALTER DATABASE [DBName] SET NUMERIC_ROUNDABORT OFF", cn);
                // Same escaping as SetRecoveryModeAsync; failures are logged and swallowed.
                cmd.CommandText = cmd.CommandText.Replace("DBName", dbName.Replace("]", "]]"));
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// Whether the server has full-text search installed; the answer is kept on the context's cache
        /// (ClsCache.FullTextSearchState) when that cache exists. Null when the server cannot be asked.
        /// </summary>
        public async Task<bool?> GetFullSearchTextStateAsync(string contextGuid, string connectionString)
        {
            bool? state = null;
            try
            {
                if (string.IsNullOrEmpty(connectionString)) return null;
                using SqlConnection cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("SELECT CAST(FULLTEXTSERVICEPROPERTY('IsFullTextInstalled') AS int)", cn);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                state = Convert.ToInt32(await cmd.ExecuteScalarAsync()) == 1;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // The cache is updated even when the query failed, so a failure stores null there.
            var cache = EntityCache.ClsCache.GetCache(contextGuid);
            if (cache != null) cache.FullTextSearchState = state;
            return state;
        }
        /// <summary>
        /// The recovery model of the connection string's database, read from sys.databases; None when
        /// it cannot be read (no database name, server unreachable, unknown model).
        /// </summary>
        public async Task<EnRecoveryMode> GetRecoveryModeAsync(string connectionString, CancellationToken token = default)
        {
            var mode = EnRecoveryMode.None;
            try
            {
                var dbName = GetDbName(connectionString);
                if (string.IsNullOrEmpty(dbName)) return mode;
                using SqlConnection cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("SELECT recovery_model_desc FROM sys.databases WHERE name = @DbName", cn);
                cmd.Parameters.AddWithValue("@DbName", dbName);
                // The token covers both the open and the query; cancellation is caught without
                // logging and returns None, while other errors are logged.
                await cn.OpenAsync(token);
                // A missing row gives null, which Convert.ToString turns into an empty string, so
                // no case matches and None is returned. ToUpperInvariant makes the match
                // case-insensitive.
                switch (Convert.ToString(await cmd.ExecuteScalarAsync(token))?.ToUpperInvariant())
                {
                    case "SIMPLE": mode = EnRecoveryMode.Simple; break;
                    case "FULL": mode = EnRecoveryMode.Full; break;
                    case "BULK_LOGGED": mode = EnRecoveryMode.BulkLogged; break;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return mode;
        }
        /// <summary>
        /// Shared instance; CreateDataBaseAsync uses it for its existence check.
        /// </summary>
        public static BaseDataBaseAction Instance { get; } = new BaseDataBaseAction();

        /// <summary>
        /// Masks a non-empty Password for logging; Server=.;Password=x becomes
        /// Server=.;Password=***. An unparsable string yields an empty string, so this never throws
        /// into a log call.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            try
            {
                var b = new SqlConnectionStringBuilder(connectionString);
                if (!string.IsNullOrEmpty(b.Password)) b.Password = "***";
                return b.ConnectionString;
            }
            catch
            {
                return "";
            }
        }
    }
}
