/*
 * Reads and writes application version records in SQL Server through stored procedures, mapping
 * each result row to a Version with the shared LoadData helper. Every public method opens its own
 * connection with a 60-second open deadline, logs exceptions through Serilog and returns a
 * fallback value (an empty Version, a partial list, false or a ReturnedSaveFuncInfo holding the
 * error) instead of throwing. All saves end in the private Save(Version, SqlConnection), which
 * runs sp_Version_Save on a connection that is already open. The list overload reuses one
 * connection for all items, while the single-item overload also starts a background write to the
 * remote database when one is set.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Activation
{
    using Version = PacketParser.Entities.Department.Version;

    public class CLSVersion
    {
        /// <summary>
        /// Returns a default Version both when no row matches Code and when any step fails, so
        /// callers cannot tell the two apart; only the first row returned is read.
        /// </summary>
        public static async Task<Version> LoadDataAsync(string Code)
        {
            using var monitor = new JaegerMonitor();
            var version = new Version();
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                using (SqlCommand cmd = new SqlCommand("[sp_Version_SelectRow]", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Code", Code);
                    // The token cancels only the open attempt, after 60 seconds; the reader call
                    // that follows takes no token and runs under the command's own timeout.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    if (await dr.ReadAsync())
                    {
                        version = LoadData(dr);
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return version;
            }

            return version;
        }

        /// <summary>
        /// Rows read before an error are kept, because the catch only logs and the partial list is
        /// still returned, so an empty list can mean either no rows or an early failure.
        /// </summary>
        public static async Task<List<Version>> ListAllAsync()
        {
            using var monitor = new JaegerMonitor();
            var list = new List<Version>();
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                using (SqlCommand cmd = new SqlCommand("[sp_Version_SelectAll]", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    while (await dr.ReadAsync())
                    {
                        // Every row goes through LoadData, so a row that fails to map adds an
                        // empty Version instead of ending the loop.
                        list.Add(LoadData(dr));
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return list;
        }

        /// <summary>
        /// Maps the current reader row; a missing column or a DBNull in PublishDateM makes the cast
        /// throw, and the whole row then comes back as an empty Version rather than partly filled,
        /// while DBNull in the text columns becomes an empty string through ToString.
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
                    PublishDateSH = dr["PublishDateSH"].ToString(),
                    StrVersion = dr["Version"].ToString()
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new Version();
            }
        }

        /// <summary>
        /// Removes every row of the Version table with a plain text command; the query itself runs
        /// synchronously on the calling thread after the asynchronous open.
        /// </summary>
        public static async Task<bool> DeleteAllAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                using SqlCommand cmd = new SqlCommand("delete from Version", cn);
                cmd.CommandType = CommandType.Text;
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                cmd.ExecuteNonQuery();

                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Blocks the calling thread on the asynchronous save by reading Result.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(List<Version> versions)
        {
            return SaveAsync(versions).Result;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveAsync(List<Version> versions)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using SqlConnection cn = new SqlConnection(ConnectionString.LocalConnection);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                // Each item's failure is caught inside Save and recorded into ret, so one bad row
                // does not stop the loop; only a failure to open the connection reaches the outer
                // catch.
                foreach (var version in versions)
                {
                    ret.AddReturnedValue(Save(version, cn));
                }

                cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        public static async Task<bool> SaveAsync(Version version)
        {
            if (!string.IsNullOrEmpty(ConnectionString.RemoteConnection))
            {
                // The remote write is started on the thread pool and not awaited, so the returned
                // bool reflects only the local write and remote errors never reach the caller.
                Task.Run(() =>
                {
                    return SaveAsync(version, ConnectionString.RemoteConnection);
                });
            }

            return await SaveAsync(version, ConnectionString.LocalConnection);
        }

        /// <summary>
        /// Synchronous wrapper that blocks on the per-connection asynchronous save.
        /// </summary>
        private static bool Save(Version version, string connectionString)
        {
            return SaveAsync(version, connectionString).Result;
        }

        private static async Task<bool> SaveAsync(Version version, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using SqlConnection cn = new SqlConnection(connectionString);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                // Save catches its own errors and its result is discarded here, so true means the
                // connection opened, not that sp_Version_Save succeeded.
                Save(version, cn);

                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Expects cn to be open already; all seven Version fields are passed to sp_Version_Save,
        /// and an error is returned inside the result instead of being thrown.
        /// </summary>
        private static ReturnedSaveFuncInfo Save(Version version, SqlConnection cn)
        {
            var ret = new ReturnedSaveFuncInfo();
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
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }
    }
}
