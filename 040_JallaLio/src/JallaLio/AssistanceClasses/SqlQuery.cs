/*
 * Keeps named SQL queries in the database, each with a title and query text under a Guid.
 * Instances come either from the first constructor, which records the connection and source and
 * starts the setup scripts, or from a reader row through the second. SaveAsync inserts or updates
 * depending on whether the Guid is still empty, and DeleteAsync removes the row by Guid. The
 * static GetAllAsync and GetAsync read rows back, GetAllAsync with an in-memory title search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Database;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;

namespace JallaLio.AssistanceClasses
{
    public class SqlQuery
    {
        #region Properties

        public Guid Guid { get; set; }
        public string Title { get; set; }
        public string Query { get; set; }
        /// <summary>
        /// No database call in this class reads or writes this value; it only holds state for
        /// whoever uses the object.
        /// </summary>
        public bool IsChecked { get; set; }

        string _connectionString;
        ENSource _source;

        #endregion


        public SqlQuery(ISettingRepo repo, string connectionString, ENSource source)
        {
            this._source = source;
            this._connectionString = connectionString;
            RunScript.Instance.RunSqlScriptsAsync(repo, connectionString, this._source);
        }
        public SqlQuery(SqlDataReader dr, string connectionString, ENSource source)
        {
            this.LoadData(dr, connectionString, source);
        }

        /// <summary>
        /// The connection string and source are stored before any column is read, so they are set
        /// even when a column read fails. A DBNull column leaves its property at its default; the
        /// key column is read as GUID here.
        /// </summary>
        private void LoadData(SqlDataReader dr, string connectionString, ENSource source)
        {
            try
            {
                this._connectionString = connectionString;
                this._source = source;
                if (dr["Title"] != DBNull.Value)
                {
                    this.Title = dr["Title"].ToString();
                }
                if (dr["Query"] != DBNull.Value)
                {
                    this.Query = dr["Query"].ToString();
                }
                if (dr["GUID"] != DBNull.Value)
                {
                    this.Guid = (Guid)dr["GUID"];
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Captured before the branch below overwrites Guid, because after that the object can
            // no longer tell an insert from an update.
            var wasNew = this.Guid == Guid.Empty;
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand("", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Title", this.Title ?? "");
                    cmd.Parameters.AddWithValue("@Query", this.Query ?? "");
                    // An empty Guid marks an unsaved query and selects the insert procedure. Any
                    // other value selects the update procedure; both receive the same @guid
                    // parameter.
                    if (this.Guid == Guid.Empty)
                    {
                        // The new Guid is set before the call; if the insert fails it is cleared
                        // again, so a later save retries the insert.
                        this.Guid = Guid.NewGuid();
                        cmd.CommandText = @"sp_SqlExecuteQuery_Inset";
                    }
                    else
                    {
                        cmd.CommandText = @"sp_SqlExecuteQuery_Update";
                    }
                    cmd.Parameters.AddWithValue("@guid", Guid);
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }

            }
            catch (Exception ex)
            {
                if (wasNew) this.Guid = Guid.Empty;
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

        #region Static Method

        /// <summary>
        /// Runs the log scripts, reads every saved query, then narrows the list by title. The
        /// search is split on spaces and punctuation, and every piece must occur in the title,
        /// ignoring case. For example, "daily backup" keeps only titles containing both "daily" and
        /// "backup". On an exception the list is returned as it stood at that point.
        /// </summary>
        public static async Task<List<SqlQuery>> GetAllAsync(string connectionString, ENSource source, string search = "")
        {
            List<SqlQuery> ret = new List<SqlQuery>();
            try
            {
                await RunScript.Instance.ExecuteSqlLogScripts(null, source, connectionString);
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlCommand cmd = new SqlCommand(@"[sp_SqlExecuteQuery_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                ret.Add(new SqlQuery(dr, connectionString, source));
                            }
                            dr.Close();
                            cn.Close();
                            foreach (var item in PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                            {
                                // Each pass filters the previous result, so every piece of the
                                // search must match the same title.
                                ret = ret.Where(q => { return q.Title.ToLower().Contains(item.ToLower()); }).ToList();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Runs the setup scripts, then reads one query by Guid. Unlike
        /// SqlBackUpLogMaster.GetLastAsync, this returns null both when no row matches and when
        /// reading fails.
        /// </summary>
        public static async Task<SqlQuery> GetAsync(ISettingRepo repo, Guid guid, string connectionString, ENSource source)
        {
            SqlQuery ret = null;
            try
            {
                await RunScript.Instance.RunSqlScriptsAsync(repo, connectionString, source);


                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    SqlCommand cmd = new SqlCommand(@"[sp_SqlExecuteQuery_SelectRow]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@guid", guid);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        if (await dr.ReadAsync())
                        {
                            ret = new SqlQuery(dr, connectionString, source);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// Deletes the row whose Guid matches this object and leaves the object's Guid unchanged
        /// afterwards. Errors are logged and returned in the result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    SqlCommand cmd = new SqlCommand(@"[sp_SqlExecuteQuery_DeleteRow]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@guid", this.Guid);
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }
        #endregion
    }
}
