/*
 * Looks up and registers scale workstations by IP and port in the Radin database. GetIdAsync
 * returns the id that sp_WorkstationNode_Select gives for an IP and port, and RadinPlu uses it as
 * @scaleId. SaveAsync inserts the instance's Ip and Port through sp_WorkstationNode_Insert. Both
 * methods log and rethrow database errors.
 */
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;

namespace ScaleDal.Radin
{
    public class RadinWorkStations
    {
        public int Id { private set; get; }
        public string Ip { set; get; }
        public int Port { get; set; }

        /// <summary>
        /// ExecuteScalarAsync yields the first column of the first row: null when there are no
        /// rows, DBNull for a NULL value. DBNull turns into an empty string, so both cases return
        /// 0. Any other value goes through Utilities.ParseToInt.
        /// </summary>
        public static async Task<int> GetIdAsync(string ip, int port, string connectionString)
        {
            try
            {
                int id = 0;
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_WorkstationNode_Select", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@IP", ip);
                        cmd.Parameters.AddWithValue("@Port", port);
                        await cn.OpenAsync();
                        object res = await cmd.ExecuteScalarAsync();
                        if (res != null && !string.IsNullOrEmpty(res.ToString()))
                        {
                            id = Utilities.ParseToInt(res.ToString());
                        }
                        cn.Close();
                        return id;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The instance's Id is not read back after the insert; GetIdAsync fetches it later by IP
        /// and port.
        /// </summary>
        public async Task SaveAsync(string connectionString)
        {
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_WorkstationNode_Insert", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Ip", Ip);
                        cmd.Parameters.AddWithValue("@Port", Port);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
