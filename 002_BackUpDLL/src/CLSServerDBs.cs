using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using Serilog;

namespace BackUpDLL
{
    /// <summary>
    /// A database of a SQL Server instance, and the listing of them that the connection-string step
    /// of the login shows to pick from (it leaves out the system databases itself).
    /// </summary>
    public class CLSServerDBs
    {
        public string Name { get; set; }

        /// <summary>
        /// The databases of the server the connection string points at, by name. A failure (server
        /// not reached, no rights) is logged and returned as the error, with an empty list.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<CLSServerDBs>>> GetAllAsync(string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<CLSServerDBs>> { value = new List<CLSServerDBs>() };
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("SELECT name FROM sys.databases ORDER BY name", cn))
                {
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                        while (await dr.ReadAsync(token))
                            ret.value.Add(new CLSServerDBs { Name = dr.GetString(0) });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
