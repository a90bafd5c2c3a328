/*
 * Loads, lists, saves and deletes stored SQL query records through sp_SqlExecuteQuery_* stored
 * procedures. Instances come from the reader constructor, which fills Title, Query and Guid from
 * one row. Instances also come from code that sets them and calls SaveAsync, which inserts or
 * updates depending on whether Guid is empty. The static readers first run setup scripts through
 * RunScript and then query. Save and delete report errors in a ReturnedSaveFuncInfo, while the
 * readers log and rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using static PacketParser.Text;




namespace JallaLio.AssistanceClasses
{
    public class SqlQuery
    {
        private string _connectionString;
        private ENSource _source;

        public Guid Guid { get; set; }
        public string Title { get; set; }
        public string Query { get; set; }
        public bool IsChecked { get; set; }

        /// <summary>
        /// The script run is started without being awaited, so the constructor returns before it
        /// finishes and its exceptions are not observed here.
        /// </summary>
        public SqlQuery(ISettingRepo repo, string connectionString, ENSource source)
        {
            _connectionString = connectionString;
            _source = source;

            _ = RunScript.Instance.RunSqlScriptsAsync(repo, connectionString, _source);
        }

        /// <summary>
        /// Reads only the row the reader is currently positioned on; GetAllAsync and GetAsync
        /// advance the reader.
        /// </summary>
        public SqlQuery(SqlDataReader dr, string connectionString, ENSource source)
        {
            LoadData(dr, connectionString, source);
        }

        private void LoadData(SqlDataReader dr, string connectionString, ENSource source)
        {
            try
            {
                _connectionString = connectionString;
                _source = source;

                // A DBNull column leaves the property at its default: a null string, or Guid.Empty
                // for GUID. A missing column throws, and the exception is logged and swallowed,
                // leaving the object partly loaded.
                if (dr["Title"] != DBNull.Value)
                {
                    Title = dr["Title"].ToString();
                }

                if (dr["Query"] != DBNull.Value)
                {
                    Query = dr["Query"].ToString();
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    Guid = (Guid) dr["GUID"];
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception, "");
            }
        }

        /// <summary>
        /// Uses the connectionString argument, not the one stored by the constructors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString,
            CancellationToken token = default(CancellationToken))
        {
            var ret = new ReturnedSaveFuncInfo();
            // isNew is captured before Guid is assigned below, so the catch block can tell whether
            // this call generated the Guid.
            var isNew = Guid == System.Guid.Empty;
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("", cn) {CommandType = CommandType.StoredProcedure})
                    {
                        cmd.Parameters.AddWithValue("@Title", Title ?? "");
                        cmd.Parameters.AddWithValue("@Query", Query ?? "");


                        // An empty Guid selects insert and gets a fresh value, and anything else
                        // selects update; @guid is added only after this choice, so the insert
                        // receives the new value.
                        if (Guid == System.Guid.Empty)
                        {
                            Guid = System.Guid.NewGuid();
                            cmd.CommandText = @"sp_SqlExecuteQuery_Inset";
                        }
                        else
                        {
                            cmd.CommandText = @"sp_SqlExecuteQuery_Update";
                        }

                        cmd.Parameters.AddWithValue("@guid", Guid);

                        // Opening the connection has its own 60-second limit, independent of
                        // token; token applies only to executing the command.
                        await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Restores Guid.Empty after a failed insert, so a retry inserts again instead of
                // updating a row that may not exist.
                if (isNew) Guid = System.Guid.Empty;
                ret.AddReturnedValue(ex, "");
                WebErrorLog.Instance.StartLog(ex, "");
            }

            return ret;
        }

        public static async Task<List<SqlQuery>> GetAllAsync(string connectionString,
            ENSource source,
            string search = "",
            CancellationToken token = default(CancellationToken))
        {
            var ret = new List<SqlQuery>();
            try
            {
                // Log scripts are awaited before reading, with a null repo argument.
                await RunScript.Instance.ExecuteSqlLogScripts(null, source, connectionString).ConfigureAwait(false);

                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);


                    using (var cmd = new SqlCommand("[sp_SqlExecuteQuery_SelectAll]", cn)
                        {CommandType = CommandType.StoredProcedure})
                    {
                        using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                                ret.Add(new SqlQuery(dr, connectionString, source));


                            dr.Close();
                            cn.Close();


                            // Splits the search text on spaces, slashes, brackets, punctuation,
                            // and Arabic-script question mark and comma.
                            var strArray = PacketParser.Text.SplitString(search,
                                " /\\\r\n\t)(-_=+%$#@*|><,`~\'\".?؟،;:");


                            // Each token narrows the list further, so a title must contain every
                            // token, ignoring case. For example, "sales report" gives two tokens:
                            // "Monthly Sales Report" is kept, and "Sales Summary" is dropped.
                            foreach (var item in strArray)
                                ret = ret.Where(q => q.Title.ToLower().Contains(item.ToLower())).ToList();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging; other errors are logged and then
                // rethrown.
                throw;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception, "");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Returns null when no row matches guid. Unlike the constructor, this method awaits the
        /// setup scripts before querying.
        /// </summary>
        public static async Task<SqlQuery> GetAsync(ISettingRepo repo, Guid guid, string connectionString,
            ENSource source,
            CancellationToken token)
        {
            SqlQuery ret = null;

            try
            {
                await RunScript.Instance.RunSqlScriptsAsync(repo, connectionString, source).ConfigureAwait(false);

                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);


                    using (var cmd = new SqlCommand("[sp_SqlExecuteQuery_SelectRow]", cn)
                        {CommandType = CommandType.StoredProcedure})
                    {
                        cmd.Parameters.AddWithValue("@guid", guid);


                        using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            if (await dr.ReadAsync(token).ConfigureAwait(false))
                                ret = new SqlQuery(dr, connectionString, source);


                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception, "");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Deletes the row matching the current Guid. Guid is left unchanged afterwards, and errors
        /// are returned in the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(string connectionString,
            CancellationToken token = default(CancellationToken))
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);

                    using (var cmd = new SqlCommand("[sp_SqlExecuteQuery_DeleteRow]", cn)
                        {CommandType = CommandType.StoredProcedure})
                    {
                        cmd.Parameters.AddWithValue("@guid", Guid);

                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, "");
                WebErrorLog.Instance.StartLog(ex, "");
            }

            return ret;
        }
    }
}
