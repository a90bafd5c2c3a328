namespace JallaLio.AssistanceClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using PacketParser;
    using BusinessLayer = PacketParser.BusinessLayer;
    using DalInterfaces = PacketParser.DalInterfaces;
    using Entities = PacketParser.Entities;

    public class RunScript
    {
        private static List<string> _lstDatabaseNamesThanDropNonDboExecutes = new List<string>();
        public void ResetInitializeList()
        {
            _initializedList = new HashSet<string>();
        }


        public static RunScript Instance { get; } = new RunScript();
        private static HashSet<string> _initializedList = new();
        internal async Task<BusinessLayer.ReturnedSaveFuncInfo> ExecuteSqlLogScripts(DalInterfaces.ISettingRepo repo, Entities.ENSource source, string connectionString)
        {
            BusinessLayer.ReturnedSaveFuncInfo res = new();
            try
            {
                System.Data.SqlClient.SqlConnectionStringBuilder b = new(connectionString);
                var dbName = b.InitialCatalog;

                //execute sql logs

                res.AddReturnedValue((await this.RunAsync(repo, "SqlBackUpScripts", repo != null, source, Properties.Resources.SqlBackUpScripts, connectionString, timeOut: 30).ConfigureAwait(false)));
            }
            catch (Exception exception)
            {
                Entities.WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            return res;
        }
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> RunSqlScriptsAsync(DalInterfaces.ISettingRepo repo, string connectionString, Entities.ENSource source)
        {
            BusinessLayer.ReturnedSaveFuncInfo ret = new();
            try
            {
                if (_initializedList.Contains(connectionString))
                    return ret;//last tieme executed before


                ret.AddReturnedValue(await ExecuteSqlLogScripts(repo, source, connectionString).ConfigureAwait(false));

                var sqlQueries = await SqlQuery.GetAllAsync(connectionString, source, "").ConfigureAwait(false);
                foreach (var q in sqlQueries)
                    ret.AddReturnedValue(await this.RunAsync(repo, $"CustomQuery_{q.Guid}", checkCrcBeforeExecution: false, source, q.Query, connectionString, timeOut: 30).ConfigureAwait(false));
                if (ret.HasError == false)
                    _initializedList.Add(connectionString);
            }
            catch (Exception exp)
            {
                Entities.WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> RunAsync(DalInterfaces.ISettingRepo repo, string scriptTitle, bool checkCrcBeforeExecution, Entities.ENSource source, string? script, string connectionString, int timeOut = 30, CancellationToken token = new())
        {
            if (checkCrcBeforeExecution && repo == null)
                throw new ArgumentNullException(nameof(repo));
            BusinessLayer.ReturnedSaveFuncInfo ret = new();
            if (string.IsNullOrEmpty(script))
                return ret;
            using var monitor = new Entities.JaegerMonitor();
            var scriptCrc = Utilities.CalcCrc(script);
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            Entities.RunScriptInformation? jsonData = null;
            var key = "RunScript_" + scriptTitle;
            try
            {
                bool scriptExecuteShouldBeRun = true;

                try
                {
                    if (checkCrcBeforeExecution)
                    {
                        var tmp = await repo.GetValueAsync(connectionString, key, token).ConfigureAwait(false);
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            jsonData = tmp.FromJson<Entities.RunScriptInformation>();
                            if (jsonData.LastSuccessExcecutionWasSuccess != null)
                            {
                                if (jsonData.LastSuccessExcecutionWasSuccess.Value && jsonData.Crc == scriptCrc)
                                {
                                    scriptExecuteShouldBeRun = false;//this query is executed before so there is no need to execute magain
                                    return ret;
                                }
                            }
                        }
                    }
                    if (jsonData == null)
                        jsonData = new();
                    using var cn = new System.Data.SqlClient.SqlConnection(connectionString);

                    CancellationTokenSource tokenSource2 = new CancellationTokenSource(timeOut * 1000);
                    CancellationToken ct = tokenSource2.Token;


                    await cn.OpenAsync(ct).ConfigureAwait(false);


                    ret.AddReturnedValue((await this.RunAsync(repo, scriptTitle, checkCrcBeforeExecution, source, script, cn, connectionString, null, timeOut).ConfigureAwait(false)));

                    cn.Close();
                }
                catch (Exception ex)
                {
                    Entities.WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (sw.ElapsedMilliseconds > 30000)
                        ret.AddWarning(Utilities.GetTranslate("اجرای اسکریپت") + "  (" + scriptTitle + ")  " + Utilities.GetTranslate("به میزان") + " " + $" {sw.ElapsedMilliseconds}(ms)" + " " + Utilities.GetTranslate(" طول کشید."));

                    if (scriptExecuteShouldBeRun && checkCrcBeforeExecution)
                    {
                        if (jsonData == null)
                            jsonData = new();
                        jsonData.Crc = scriptCrc;
                        jsonData.LastExcecutionDuration = sw.ElapsedMilliseconds;
                        jsonData.LastExcecutionError = ret.ErrorMessage;
                        jsonData.LastSuccessExcecutionWasSuccess = ret.HasError == false;
                        SafeTask.Run(() => repo.SaveSettingAsync(connectionString, key, jsonData.ToStringJson(false), token));
                    }
                }

                return ret;
            }
            finally { }
        }
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> RunAsync(DalInterfaces.ISettingRepo repo, string scriptTitle, bool checkCrcBeforeExecution, Entities.ENSource source, string? script, System.Data.SqlClient.SqlConnection cn, string connectionString, System.Data.SqlClient.SqlTransaction transaction = null, int timeOut = 30, CancellationToken token = new())
        {
            BusinessLayer.ReturnedSaveFuncInfo ret = new();
            if (string.IsNullOrEmpty(script))
                return ret;
            var scriptCrc = Utilities.CalcCrc(script);
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            using var monitor = new Entities.JaegerMonitor();
            try
            {
                var key = "RunScript_" + scriptTitle;
                Entities.RunScriptInformation? jsonData = null;
                bool scriptExecuteShouldBeRun = true;

                try
                {
                    if (checkCrcBeforeExecution)
                    {
                        var tmp = await repo.GetValueAsync(connectionString, key, token).ConfigureAwait(false);
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            jsonData = tmp.FromJson<Entities.RunScriptInformation>();
                            if (jsonData.LastSuccessExcecutionWasSuccess != null)
                            {
                                if (jsonData.LastSuccessExcecutionWasSuccess.Value && jsonData.Crc == scriptCrc)
                                {
                                    scriptExecuteShouldBeRun = false;//this query is executed before so there is no need to execute magain
                                    return ret;
                                }
                            }
                        }
                    }
                    if (jsonData == null)
                        jsonData = new();

                    //to clear non dbo stored procedures
                    SafeTask.Run(() => this.DropNonDboStoredProcedures(connectionString, token));

                    if (string.IsNullOrEmpty(script))
                        return ret;

                    // Split on lines holding only GO, in any case, with optional spaces or tabs around it.
                    var commands = System.Text.RegularExpressions.Regex.Split(script, @"^[ \t]*go[ \t]*\r?$",
                            System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                        .Where(q => !string.IsNullOrWhiteSpace(q)).ToArray();
                    using (System.Data.SqlClient.SqlCommand cmd = new("", cn) { CommandType = System.Data.CommandType.Text, CommandTimeout = timeOut })
                    {
                        if (transaction != null)
                            cmd.Transaction = transaction;

                        foreach (var item in commands)
                        {
                            ret.AddReturnedValue(await this.ExecuteAsync(source, item, cmd, Guid.NewGuid(), connectionString, token).ConfigureAwait(false));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Entities.WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (sw.ElapsedMilliseconds > 30000)
                        ret.AddWarning($"اجرای اسکریپت ({scriptTitle}) به میزان {sw.ElapsedMilliseconds}(ms) طول کشید.");

                    if (scriptExecuteShouldBeRun)
                    {
                        {
                            if (jsonData == null)
                                jsonData = new();
                            jsonData.Crc = scriptCrc;
                            jsonData.LastExcecutionDuration = sw.ElapsedMilliseconds;
                            jsonData.LastExcecutionError = ret.ErrorMessage;
                            jsonData.LastSuccessExcecutionWasSuccess = ret.HasError == false;
                            if (checkCrcBeforeExecution)
                                SafeTask.Run(() => repo.SaveSettingAsync(connectionString, key, jsonData.ToStringJson(false), token));
                        }
                    }
                }
                return ret;
            }
            finally { }
        }

        private async Task<BusinessLayer.ReturnedSaveFuncInfo> ExecuteAsync(Entities.ENSource source, string item, System.Data.SqlClient.SqlCommand cmd, Guid guid, string connectionString, CancellationToken token)
        {
            using var monitor = new Entities.JaegerMonitor();
            BusinessLayer.ReturnedSaveFuncInfo ret = new();
            try
            {
                cmd.CommandText = item;
                if (cmd.Connection.State != System.Data.ConnectionState.Open)
                    await cmd.Connection.OpenAsync(token).ConfigureAwait(false);
                await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await this.RemoveDependenciesAsync(ex, cmd, token).ConfigureAwait(false);
                SafeTask.Run(() => this.LogMessageAsync(ex, item, cmd.CommandTimeout, source, guid, token));
                Entities.WebErrorLog.Instance.StartLog(ex, "error in command " + item);
                ret.AddReturnedValue(Entities.ReturnedState.Error, ex.Message + "\r\nQuery:" + item);
            }
            return new BusinessLayer.ReturnedSaveFuncInfo();
        }



        private async Task DropNonDboStoredProcedures(string connectionString, CancellationToken token)
        {
            try
            {
                System.Data.SqlClient.SqlConnectionStringBuilder b = new(connectionString);
                var dbName = b.InitialCatalog;
                if (_lstDatabaseNamesThanDropNonDboExecutes.Contains(dbName.FixString()))
                    return;
                _lstDatabaseNamesThanDropNonDboExecutes.Add(dbName.FixString());
                string strSql_ToFindSQLCommands = @"select 'drop procedure [' + SPECIFIC_SCHEMA + '].[' + SPECIFIC_NAME + ']' from[" + dbName.Replace("]", "]]") + "].information_schema.routines where SPECIFIC_SCHEMA<>'dbo' and routine_type = 'PROCEDURE'";

                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    List<string> lstDropCommands = new();
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSql_ToFindSQLCommands, cn) { CommandType = System.Data.CommandType.Text })
                    {
                        CancellationTokenSource tokenSource2 = new CancellationTokenSource(60 * 1000);
                        CancellationToken ct = tokenSource2.Token;
                        await cn.OpenAsync(ct).ConfigureAwait(false);
                        using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                            {
                                if (dr[0].ToString() != System.DBNull.Value.ToString() && !string.IsNullOrEmpty(dr[0].ToString()))
                                    lstDropCommands.Add(dr[0].ToString());
                            }
                            dr.Close();


                            if (lstDropCommands != null && lstDropCommands.Any())
                            {
                                foreach (string item in lstDropCommands)
                                {
                                    cmd.CommandText = item;
                                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                                }
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }

            }
            catch (Exception ex)
            { Entities.WebErrorLog.Instance.StartLog(ex, MaskPassword(connectionString)); }

        }

        private static string MaskPassword(string connectionString)
        {
            if (connectionString == null)
                return "null";
            try
            {
                System.Data.SqlClient.SqlConnectionStringBuilder b = new(connectionString);
                if (!string.IsNullOrEmpty(b.Password))
                    b.Password = "*****";
                return b.ConnectionString;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private async Task RemoveDependenciesAsync(Exception exception, System.Data.SqlClient.SqlCommand cmd, CancellationToken token)
        {
            if (exception.Message.ToLower().Contains("The statistics".ToLower()) && exception.Message.ToLower().Contains("is dependent on column".ToLower()))
            {
                try
                {
                    var statisticName = exception.Message.Split("'".ToCharArray())[1];
                    cmd.CommandText = "SELECT 'DROP STATISTICS' " +
                                                      " + QUOTENAME(SCHEMA_NAME(t.schema_id)) + '.' + QUOTENAME(t.name) + '.' + QUOTENAME(st.name) AS sql" +
                                                      " FROM sys.stats AS st" +
                                                      " INNER JOIN sys.tables AS t ON st.object_id = t.object_id" +
                                                      " WHERE QUOTENAME(st.name) ='[" + statisticName.Replace("'", "''") + "]'";
                    using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            var dropProcedure = dr[0].ToString();
                            dr.Close();
                            cmd.CommandText = dropProcedure;
                            await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Entities.WebErrorLog.Instance.StartLog(ex);
                }

            }
        }
        private Task LogMessageAsync(Exception execption, string item, int timeOut, Entities.ENSource source, Guid guid, CancellationToken token)
        {
            try
            {
                if (timeOut < 3)
                    return Task.CompletedTask;
                System.Text.StringBuilder stringBuilder = new(1000 * 100);
                stringBuilder.AppendLine("Source: #" + source.GetDisplay().Replace(" ", "_"));
                stringBuilder.AppendLine($"TimeOut: #T{timeOut}");
                stringBuilder.AppendLine("exception:" + execption.Message);
                if (!string.IsNullOrEmpty(execption?.InnerException?.Message))
                    stringBuilder.AppendLine("❗\uFE0FinnerException:" + (execption.InnerException?.Message ?? "null"));
                if (!string.IsNullOrEmpty(execption?.InnerException?.InnerException?.Message))
                    stringBuilder.AppendLine("‼\uFE0FinnerException2:" + (execption.InnerException?.InnerException?.Message ?? "null"));
                stringBuilder.AppendLine("Query:" + item);
                Entities.WebTelegramMessage.Get_QueryTimedOut_bot().Sent2web(stringBuilder.ToString(), guid);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
    }
}
