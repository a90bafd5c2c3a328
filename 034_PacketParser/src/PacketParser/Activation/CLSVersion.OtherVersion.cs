/*
 * Reads, replaces and writes rows of a Version table through SQL Server stored procedures and one
 * plain delete statement. Each public method opens its own connection from
 * ConnectionString.LocalConnection. Rows read by LoadDataAsync and ListAllAsync are turned into
 * Version objects by the shared LoadData helper. The save paths all end in one private overload
 * that runs the save procedure on a connection it is handed, so the list overload can write many
 * versions over a single open connection. Failures are logged through WebErrorLog and rethrown, so
 * callers still see them.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Families;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Version = PacketParser.Entities.Department.Version;

namespace PacketParser.Activation
{
    /// <summary>
    /// Static data access with no fields of its own; the connection string is read again on each
    /// call.
    /// </summary>
    public class CLSVersion
    {
        #region LoadDataAsync
        /// <summary>
        /// Returns the first matching row, or a new empty Version when the procedure yields no row,
        /// so a missing code does not come back as null.
        /// </summary>
        public static async Task<Version> LoadDataAsync(string Code, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("LoadDataAsync", 60_000);
            Version version;
            try
            {
                version = new Version();
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                using SqlCommand cmd = new SqlCommand("[sp_Version_SelectRow]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Code", Code);
                // Opening uses its own 60 000 ms timeout token instead of the caller's token, so
                // cancelling token does not interrupt connecting; only executing and reading
                // honour it.
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                using SqlDataReader dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                // Only one row is read; any further rows from the procedure are ignored.
                if (await dr.ReadAsync(token).ConfigureAwait(false))
                    version = LoadData(dr);
                dr.Close();
                cn.Close();
                return version;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region ListAllAsync
        /// <summary>
        /// Collects every row in the order the reader yields them; an empty result gives an empty
        /// list, not null.
        /// </summary>
        public static async Task<List<Version>> ListAllAsync(CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("ListAllAsync", 60_000);
            List<Version> list;
            try
            {
                list = new List<Version>();
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                using SqlCommand cmd = new SqlCommand("[sp_Version_SelectAll]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                using SqlDataReader dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    list.Add(LoadData(dr));
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return list;
        }
        #endregion

        #region LoadData
        /// <summary>
        /// Maps the current row, so the caller must already have advanced the reader with
        /// ReadAsync. A DBNull in PublishDateM makes the cast throw, which is logged and rethrown,
        /// while DBNull in a string column becomes an empty string through ToString. PublishDateSH
        /// is not read, so it keeps its default.
        /// </summary>
        private static Version LoadData(SqlDataReader dr)
        {
            try
            {
                return new Version()
                {
                    Code = dr["Code"].ToString(),
                    Description = dr["Description"].ToString(),
                    DescriptionURL = dr["DescriptionURL"].ToString(),
                    FilePath = dr["FilePath"].ToString(),
                    PublishDateM = (DateTime)dr["PublishDateM"],
                    StrVersion = dr["Version"].ToString(),
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region DeleteAllAsync
        /// <summary>
        /// Deletes every row of the Version table with no filter; returns true on success and
        /// throws rather than returning false on failure.
        /// </summary>
        public static async Task<bool> DeleteAllAsync(CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("DeleteAllAsync", 60_000);
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                using SqlCommand cmd = new SqlCommand("delete from Version", cn);
                cmd.CommandType = CommandType.Text;
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region SaveAsync
        /// <summary>
        /// Saves each version in list order over one shared connection, adding each per-item result
        /// to ret. The first failing item stops the loop and the exception propagates, so later
        /// items are not saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(List<Version> versions, CancellationToken token = new CancellationToken())
        {
            using JaegerMonitor monitor = new JaegerMonitor("SaveAsync", 60_000);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret = new ReturnedSaveFuncInfo();

                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                foreach (var item in versions)
                    ret.AddReturnedValue(await SaveAsync(item, cn, token).ConfigureAwait(false));
                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            return ret;
        }
        #region SaveAsync On Spesific DB
        /// <summary>
        /// Single-item save against LocalConnection; because the property is read at call time, a
        /// changed LocalConnection applies to later calls.
        /// </summary>
        public static Task<bool> SaveAsync(Version version, CancellationToken token) => SaveAsync(version, ConnectionString.LocalConnection, token);
        /// <summary>
        /// Opens a separate connection for one version, drops the per-item result and returns true
        /// once the procedure completes.
        /// </summary>
        private static async Task<bool> SaveAsync(Version version, string connectionString, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("SaveAsync", 60_000);
            try
            {
                using SqlConnection cn = new SqlConnection(connectionString);
                await cn.OpenAsync(new CancellationTokenSource(60_000).Token).ConfigureAwait(false);
                await SaveAsync(version, cn, token).ConfigureAwait(false);
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Sends every Version field, including PublishDateSH, which LoadData never fills, to the
        /// save procedure. The caller must pass a connection that is already open, and it keeps
        /// ownership of cn and closes it afterwards.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(Version version, SqlConnection cn, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using SqlCommand cmd = new SqlCommand("[sp_Version_Save]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Code", version.Code);
                cmd.Parameters.AddWithValue("@PublishDateM", version.PublishDateM);
                cmd.Parameters.AddWithValue("@PublishDateSH", version.PublishDateSH);
                cmd.Parameters.AddWithValue("@Version", version.StrVersion);
                cmd.Parameters.AddWithValue("@FilePath", version.FilePath);
                cmd.Parameters.AddWithValue("@Description", version.Description);
                cmd.Parameters.AddWithValue("@DescriptionURL", version.DescriptionURL);
                await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            return ret;
        }
        #endregion
    }
}
