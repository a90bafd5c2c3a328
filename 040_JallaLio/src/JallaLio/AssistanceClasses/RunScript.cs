/*
 * Runs SQL Server scripts as batches split on GO lines, and keeps a per-title record (script CRC,
 * duration, error, success flag) through ISettingRepo under the key "RunScript_" plus the title.
 * When CRC checking is on, a script whose last run succeeded with the same CRC is skipped.
 * RunSqlScriptsAsync is the per-database entry: it sets the recovery mode, runs the backup scripts
 * and then the stored custom queries, and caches the connection string once the whole run is
 * error-free. Batch failures are collected into ReturnedSaveFuncInfo rather than thrown. On the
 * first run per catalog, procedures outside the dbo schema are dropped in the background.
 */
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.AssistanceClasses
{
    /// <summary>
    /// Script runner whose cache state lives in static fields, so every instance shares it.
    /// </summary>
    public class RunScript
    {
        public static RunScript Instance { get; } = new RunScript();

        /// <summary>
        /// Catalog names, normalised by FixString, for which the non-dbo procedure drop has already
        /// started; kept for the life of the process.
        /// </summary>
        private static List<string> _lstDatabaseNamesThanDropNonDboExecutes = new List<string>();
        /// <summary>
        /// Connection strings whose full script run finished without error; RunSqlScriptsAsync
        /// returns at once for these.
        /// </summary>
        private static HashSet<string> _initializedList = new HashSet<string>();

        /// <summary>
        /// A fresh set makes every connection string run its scripts again on the next
        /// RunSqlScriptsAsync call.
        /// </summary>
        public void ResetInitializeList()
        {
            _initializedList = new HashSet<string>();
        }

        /// <summary>
        /// Sets the recovery mode of the database named by Initial Catalog, then runs the embedded
        /// SqlBackUpScripts resource. The CRC check is on only when a repo is given, so without one
        /// the backup scripts run on every call. Any exception, including one from an unparseable
        /// connection string, is returned in the result.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> ExecuteSqlLogScripts(ISettingRepo repo, ENSource source, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var initialCatalog = "";
                initialCatalog = new SqlConnectionStringBuilder(connectionString).InitialCatalog;

                await BaseDataBaseAction.Instance.SetRecoveryModeAsync(initialCatalog, connectionString);

                res.AddReturnedValue(await RunAsync(repo, "SqlBackUpScripts", repo != null, source, Properties.Resources.SqlBackUpScripts, connectionString));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> RunSqlScriptsAsync(ISettingRepo repo, string connectionString, ENSource source)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The key is the exact connection string text, so two strings that differ only in
                // formatting are cached separately.
                if (_initializedList.Contains(connectionString))
                {
                    return ret;
                }

                // An error here does not stop the custom queries, but it keeps this connection
                // string out of the cache.
                ret.AddReturnedValue(await ExecuteSqlLogScripts(repo, source, connectionString));

                var allScriptes = await SqlQuery.GetAllAsync(connectionString, source);
                foreach (var item in allScriptes)
                {
                    // Each custom query is titled by its Guid and runs without a CRC check, so it
                    // runs every time the cache misses.
                    ret.AddReturnedValue(await RunAsync(repo, $"CustomQuery_{item.Guid}", false, source, item.Query, connectionString));
                }

                // Only an error-free run is cached; after any failure the next call repeats every
                // script.
                if (!ret.HasError)
                {
                    _initializedList.Add(connectionString);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Opens its own connection and hands it to the connection overload. A null or empty script
        /// returns an empty result without touching the repo. With checkCrcBeforeExecution true,
        /// the stored record is read first and the script is skipped when it matches.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RunAsync(ISettingRepo repo, string scriptTitle, bool checkCrcBeforeExecution, ENSource source, string script, string connectionString, int timeOut = 30, CancellationToken token = default)
        {
            if (checkCrcBeforeExecution && repo == null)
            {
                throw new ArgumentNullException(nameof(repo));
            }

            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(script))
            {
                return ret;
            }

            using var monitor = new JaegerMonitor();
            // Any change to the script text changes this CRC and forces a re-run despite an
            // earlier success.
            long scriptCrc = script.CalcCrc();

            var sw = Stopwatch.StartNew();
            RunScriptInformation jsonData = null;
            var key = "RunScript_" + scriptTitle;
            bool scriptExecuteShouldBeRun = true;


            #region GetJsonInfo

            try
            {
                if (checkCrcBeforeExecution)
                {
                    var result = await repo.GetValueAsync(connectionString, key, token);
                    if (!string.IsNullOrEmpty(result))
                    {
                        jsonData = result.FromJson<RunScriptInformation>();
                        // A stored {Crc = X, LastSuccessExcecutionWasSuccess = true} with an
                        // unchanged script whose CRC is X returns at once. A false or null flag,
                        // or a different CRC, lets the script run.
                        if (jsonData.LastSuccessExcecutionWasSuccess != null)
                        {
                            if (jsonData.LastSuccessExcecutionWasSuccess == true && jsonData.Crc == scriptCrc)
                            {
                                scriptExecuteShouldBeRun = false;
                                // The finally block still runs, but the cleared flag stops the
                                // record from being rewritten.
                                return ret;
                            }
                        }
                    }
                }

                if (jsonData == null)
                {
                    jsonData = new RunScriptInformation();
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                // Opening is limited to 60 seconds by its own token, separate from the caller's
                // token.
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token);

                // The inner call gets the same flag and repo, so it reads and writes the same
                // settings key again.
                ret.AddReturnedValue(await RunAsync(repo, scriptTitle, checkCrcBeforeExecution, source, script, cn, connectionString, null, timeOut));
                cn.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The stopwatch starts before the repo read, so the time in this warning includes
                // that lookup as well as the batches.
                if (sw.ElapsedMilliseconds > 30_000)
                {
                    ret.AddWarning($"اجرای اسکریپت ({scriptTitle}) به میزان {sw.ElapsedMilliseconds}(ms) طول کشید.");
                }

                // The save runs in the background and is not awaited, so the method returns before
                // the record is written and a failed save is not in the result.
                if (scriptExecuteShouldBeRun && checkCrcBeforeExecution)
                {
                    jsonData ??= new RunScriptInformation();
                    jsonData.Crc = scriptCrc;
                    jsonData.LastExcecutionDuration = sw.ElapsedMilliseconds;
                    jsonData.LastExcecutionError = ret.ErrorMessage;
                    jsonData.LastSuccessExcecutionWasSuccess = ret.HasError == false;

                    Task.Run(() => repo.SaveSettingAsync(connectionString, key, jsonData.ToStringJson(false), token));
                }
            }

            #endregion GetJsonInfo

            return ret;
        }

        /// <summary>
        /// Runs the script on the caller's connection and optional transaction, with the same CRC
        /// skip as the other overload. Batches run in order on one command; a failing batch is
        /// recorded and the later batches still run, because ExecuteAsync catches command errors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RunAsync(ISettingRepo repo, string scriptTitle, bool checkCrcBeforeExecution, ENSource source, string script, SqlConnection cn, string connectionString, SqlTransaction transaction = null, int timeOut = 30, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(script))
            {
                return ret;
            }

            long scriptCrc = script.CalcCrc();

            var sw = Stopwatch.StartNew();
            using var monitor = new JaegerMonitor();
            var key = "RunScript_" + scriptTitle;
            bool scriptExecuteShouldBeRun = true;
            RunScriptInformation jsonData = null;

            #region GetJsonInfo

            try
            {
                if (checkCrcBeforeExecution)
                {
                    var result = await repo.GetValueAsync(connectionString, key, token);
                    if (!string.IsNullOrEmpty(result))
                    {
                        jsonData = result.FromJson<RunScriptInformation>();
                        if (jsonData.LastSuccessExcecutionWasSuccess != null)
                        {
                            if (jsonData.LastSuccessExcecutionWasSuccess == true && jsonData.Crc == scriptCrc)
                            {
                                scriptExecuteShouldBeRun = false;
                                return ret;
                            }
                        }
                    }
                }

                if (jsonData == null)
                {
                    jsonData = new RunScriptInformation();
                }

                // Not awaited and uses a separate connection, so it can overlap with the batches
                // below.
                _ = Task.Run(() => DropNonDboStoredProcedures(connectionString, token));

                if (string.IsNullOrEmpty(script))
                {
                    return ret;
                }

                // The text is split on lines holding only GO, in any case, with optional spaces or
                // tabs around it. For example, "A\ngo\nB" gives the batches "A" and "B";
                // blank pieces are dropped.
                var sqlBatchQueries = Regex.Split(script, @"^[ \t]*go[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase)
                    .Where(q => !string.IsNullOrWhiteSpace(q)).ToArray();

                // One command is reused for every batch; CommandTimeout is in seconds and defaults
                // to 30.
                using var cmd = new SqlCommand("", cn) { CommandType = CommandType.Text, CommandTimeout = timeOut };
                if (transaction != null)
                {
                    cmd.Transaction = transaction;
                }

                foreach (var sqlQuery in sqlBatchQueries)
                {
                    // Each batch gets a new Guid, which is passed on to the failure report.
                    ret.AddReturnedValue(await ExecuteAsync(source, sqlQuery, cmd, Guid.NewGuid(), connectionString, token));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (sw.ElapsedMilliseconds > 30_000)
                {
                    ret.AddWarning($"اجرای اسکریپت ({scriptTitle}) به میزان {sw.ElapsedMilliseconds}(ms) طول کشید.");
                }

                // The record is filled whenever the script went ahead, but it is persisted only
                // when CRC checking is on.
                if (scriptExecuteShouldBeRun)
                {
                    jsonData ??= new RunScriptInformation();
                    jsonData.Crc = scriptCrc;
                    jsonData.LastExcecutionDuration = sw.ElapsedMilliseconds;
                    jsonData.LastExcecutionError = ret.ErrorMessage;
                    jsonData.LastSuccessExcecutionWasSuccess = ret.HasError == false;
                    if (checkCrcBeforeExecution)
                    {
                        Task.Run(() => repo.SaveSettingAsync(connectionString, key, jsonData.ToStringJson(false), token));
                    }
                }
            }

            #endregion GetJsonInfo

            return ret;
        }

        /// <summary>
        /// Runs one batch, opening the connection first if it is closed. On failure it tries the
        /// statistics cleanup on the same command, starts a background report and writes the web
        /// error log. It returns an Error state holding the message and query text instead of
        /// rethrowing.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ExecuteAsync(ENSource source, string item, SqlCommand cmd, Guid guid, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();

            try
            {
                // The shared command is overwritten per batch, so its previous text is lost here.
                cmd.CommandText = item;

                if (cmd.Connection.State != ConnectionState.Open)
                {
                    await cmd.Connection.OpenAsync(token).ConfigureAwait(false);
                }
                await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                await RemoveDependenciesAsync(ex, cmd);
                _ = Task.Run(() => LogMessageAsync(ex, item, cmd.CommandTimeout, source, guid, token));
                WebErrorLog.ErrorLogInstance.StartLog(ex, "error in command " + item);
                ret.AddReturnedValue(ReturnedState.Error, ex.Message + "\r\nQuery:" + item);
            }
            return ret;
        }

        /// <summary>
        /// Marks the catalog before any database work, so the drop is attempted at most once per
        /// catalog per process, even if it fails. It reads information_schema.routines for
        /// procedures whose schema is not dbo, builds a DROP PROCEDURE statement for each, and runs
        /// them in turn. Errors are logged with the password masked.
        /// </summary>
        private async Task DropNonDboStoredProcedures(string connectionString, CancellationToken token)
        {
            try
            {
                var initialCatalog = new SqlConnectionStringBuilder(connectionString).InitialCatalog;
                if (_lstDatabaseNamesThanDropNonDboExecutes.Contains(initialCatalog.FixString()))
                {
                    return;
                }
                _lstDatabaseNamesThanDropNonDboExecutes.Add(initialCatalog.FixString());

                // Doubling "]" keeps the catalog name inside its bracket quoting; for example, a]b
                // becomes [a]]b].
                var sql = "select 'drop procedure [' + SPECIFIC_SCHEMA + '].[' + SPECIFIC_NAME + ']' from[" + initialCatalog.Replace("]", "]]") + "].information_schema.routines where SPECIFIC_SCHEMA<>'dbo' and routine_type = 'PROCEDURE'";

                using SqlConnection cn = new SqlConnection(connectionString);
                List<string> lstDropCommands = new List<string>();

                using var cmd = new SqlCommand(sql, cn) { CommandType = CommandType.Text };
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token);
                using var dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    // DBNull's ToString is the empty string, so both checks only skip null or
                    // empty rows.
                    if (dr[0].ToString() != DBNull.Value.ToString() && !string.IsNullOrEmpty(dr[0].ToString()))
                    {
                        lstDropCommands.Add(dr[0].ToString());
                    }
                }
                // The reader must be closed before the same command runs the drops on this
                // connection.
                dr.Close();

                if (lstDropCommands != null && lstDropCommands.Any())
                {
                    foreach (var item in lstDropCommands)
                    {
                        cmd.CommandText = item;
                        await cmd.ExecuteNonQueryAsync();
                    }
                }
                dr.Close();
                cn.Close();
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, HidePassword(connectionString));
            }
        }

        /// <summary>
        /// Returns the connection string with a non-empty Password replaced by "****"; it returns
        /// "null" for null input and a placeholder text when the builder cannot parse the string.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            if (connectionString == null)
            {
                return "null";
            }

            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "****";
                }
                return builder.ConnectionString;
            }
            catch (System.Exception)
            {
                return "<invalid connection string>";
            }
        }

        /// <summary>
        /// Acts only when the message contains both "The statistics" and "is dependent on column",
        /// compared case-insensitively. It looks the named statistics up in sys.stats joined to
        /// sys.tables and drops the first match through the same command. The failed batch is not
        /// rerun here, and cleanup errors are only logged.
        /// </summary>
        private async Task RemoveDependenciesAsync(System.Exception exception, SqlCommand cmd)
        {
            if (exception.Message.ToLower().Contains("The statistics".ToLower()) && exception.Message.ToLower().Contains("is dependent on column".ToLower()))
            {
                try
                {
                    // For "The statistics 'st1' is dependent on column 'c'.", splitting on quotes
                    // gives "The statistics ", "st1", …, so index 1 yields st1.
                    string potentialStasticName = exception.Message.Split("'".ToCharArray())[1];
                    // QUOTENAME(st.name) is compared with the name wrapped in brackets, for
                    // example [st1].
                    cmd.CommandText = "SELECT 'DROP STATISTICS'  + QUOTENAME(SCHEMA_NAME(t.schema_id)) + '.' + QUOTENAME(t.name) + '.' + QUOTENAME(st.name) AS sql FROM sys.stats AS st INNER JOIN sys.tables AS t ON st.object_id = t.object_id WHERE QUOTENAME(st.name) ='[" + potentialStasticName + "]'";
                    using var dr = await cmd.ExecuteReaderAsync();
                    // Only the first returned row is used.
                    if (await dr.ReadAsync())
                    {
                        var sqlExecution = dr[0].ToString();
                        dr.Close();
                        cmd.CommandText = sqlExecution;
                        await cmd.ExecuteNonQueryAsync();
                    }
                }
                catch (System.Exception ex2)
                {
                    Serilog.Log.Error(ex2, "");
                }
            }
        }

        /// <summary>
        /// Skips reporting when the command timeout is under 3 seconds. Otherwise it builds a
        /// message with the source display name (spaces turned into underscores), the timeout, the
        /// exception message, up to two levels of inner messages, and the query. It sends this
        /// through the QueryTimedOut bot with the batch Guid. The work is synchronous and it
        /// returns a completed task; errors are only logged.
        /// </summary>
        private Task LogMessageAsync(System.Exception execption, string item, int timeOut, ENSource source, Guid guid, CancellationToken token)
        {
            try
            {
                if (timeOut < 3)
                {
                    return Task.CompletedTask;
                }

                var text = new StringBuilder();
                text.AppendLine($"Source: #{source.GetDisplay().Replace(" ", "_")}");
                text.AppendLine($"TimeOut: #T{timeOut}");
                text.AppendLine($"exception:{execption.Message}");
                if (!string.IsNullOrEmpty(execption?.InnerException?.Message))
                {
                    text.AppendLine($"❗️innerException:{execption.InnerException?.Message ?? "null"}");
                }
                if (!string.IsNullOrEmpty(execption?.InnerException?.InnerException?.Message))
                {
                    text.AppendLine($"‼️innerException2:{execption.InnerException?.InnerException?.Message ?? "null"}");
                }
                text.AppendLine($"Query:{item}");
                WebTelegramMessage.Get_QueryTimedOut_bot().Sent2web(text.ToString(), guid);
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
    }
}
