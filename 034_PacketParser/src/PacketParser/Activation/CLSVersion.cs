/*
 * Reads, replaces and writes rows of the Version table through stored procedures and one text
 * command, logging caught exceptions to Serilog instead of throwing. Each public method opens its
 * own SqlConnection from ConnectionString.LocalConnection inside a JaegerMonitor scope. It then
 * hands reader rows to the private mapper, or passes the open connection to the private Save that
 * runs sp_Version_Save. Failures come back as an empty Version, a partial list, false, or error
 * entries in ReturnedSaveFuncInfo, so callers must check results rather than catch.
 */
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Activation
{
    using Version = PacketParser.Entities.Department.Version;

    public class CLSVersion
    {

        /// <summary>
        /// Looks up one version by Code and maps only the first row returned. With no row or on any
        /// exception the caller gets the freshly constructed empty Version, never null, so test a
        /// field such as Code to detect a miss.
        /// </summary>
        public static async Task<Version> LoadDataAsync(string Code)
        {
            using var monitor = new JaegerMonitor(nameof(LoadDataAsync));
            var version = new Version();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                using (var cmd = new SqlCommand("[sp_Version_SelectRow]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("@Code", Code);

                    // The token cancels after 60000 ms and bounds only the open; the reader call
                    // takes no token and relies on the command's CommandTimeout.
                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        if (await dr.ReadAsync())
                            version = LoadData(dr);
                        dr.Close();
                        cn.Close();
                    }
                }
                return version;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return version;
            }
        }

        /// <summary>
        /// Returns one entry per row of sp_Version_SelectAll. Because the catch falls through to
        /// the return, a failure mid-read yields the rows already added, and a row that fails
        /// mapping still appears as an empty Version.
        /// </summary>
        public static async Task<List<Version>> ListAllAsync()
        {
            using var monitor = new JaegerMonitor(nameof(ListAllAsync));
            var lstVersions = new List<Version>();

            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {

                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);

                    using (var cmd = new SqlCommand("[sp_Version_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                lstVersions.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return lstVersions;
        }

        /// <summary>
        /// Blocking twin of LoadDataAsync with the same miss and failure results; its open has no
        /// token and uses only the connection string's timeout.
        /// </summary>
        [Obsolete("just for old soap apis")]
        public static Version LoadData(string Code)
        {
            using var monitor = new JaegerMonitor(nameof(LoadData));


            var version = new Version();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_Version_SelectRow]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {

                        cmd.Parameters.AddWithValue("@Code", Code);
                        cn.Open();

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                version = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                }

                return version;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return version;
            }
        }

        /// <summary>
        /// Maps the current row by column name. PublishDateM is a direct cast, so a NULL there
        /// throws InvalidCastException and the catch returns an empty Version, losing the other
        /// fields of that row.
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
                Serilog.Log.Error(ex, "");
                return new Version();
            }
        }

        /// <summary>
        /// Removes every row of Version with a plain text command, returning true on completion or
        /// false after logging; the delete runs synchronously after the asynchronous open.
        /// </summary>
        public static async Task<bool> DeleteAllAsync()
        {
            using var monitor = new JaegerMonitor(nameof(DeleteAllAsync));
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                using (var cmd = new SqlCommand("delete from Version", cn) { CommandType = System.Data.CommandType.Text })
                {

                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);

                    cmd.ExecuteNonQuery();
                    cn.Close();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Saves each version in order over one shared open connection. Save catches its own errors
        /// and returns them in its own info, so a bad item does not stop the loop; each per-item
        /// result is added to ret tagged Successful. Only failures outside Save, such as the open
        /// or a null list, add the exception to ret directly.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(List<Version> versions)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);

                await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);

                foreach (var version in versions)
                    ret.AddReturnedValue(Save(version, cn), ReturnedState.Successful);

                cn.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public static async Task<bool> SaveAsync(Version version)
        {
            return await SaveAsync(version, ConnectionString.LocalConnection);
        }

        /// <summary>
        /// Result is true whenever the open succeeds, because Save logs and returns its own errors
        /// instead of throwing and that return value is not inspected here; false means the
        /// connection step failed.
        /// </summary>
        private static async Task<bool> SaveAsync(Version version, string connectionString)
        {
            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {

                    await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);

                    Save(version, cn);

                    cn.Close();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Runs sp_Version_Save on a connection the caller has already opened and still owns; it
        /// neither opens nor closes it, and reports errors through the returned info rather than
        /// throwing.
        /// </summary>
        private static ReturnedSaveFuncInfo Save(Version version, SqlConnection cn)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                using (var cmd = new SqlCommand("[sp_Version_Save]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("@Code", version.Code);
                    cmd.Parameters.AddWithValue("@PublishDateM", version.PublishDateM);
                    cmd.Parameters.AddWithValue("@PublishDateSH", version.PublishDateSH);
                    cmd.Parameters.AddWithValue("@Version", version.StrVersion);
                    cmd.Parameters.AddWithValue("@FilePath", version.FilePath);
                    cmd.Parameters.AddWithValue("@Description", version.Description);
                    cmd.Parameters.AddWithValue("@DescriptionURL", version.DescriptionURL);

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
