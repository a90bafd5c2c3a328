/*
 * Looks up and registers label-printer workstations by IP and port in SQL Server. GetIdAsync
 * returns the id that a stored procedure yields for an address, and SaveAsync inserts the
 * instance's Ip and Port through another procedure.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using PacketParser;
using System.Data.SqlClient;
using System.Data;

namespace ScaleDal.Radin_Label_Printer
{
    public class Radin_Label_Printer_WorkStations
    {
        public int Id { get; private set; }

        public string Ip { get; set; }
        public int Port { get; set; }

        /// <summary>
        /// Returns 0 when the procedure gives no row or a DBNull first value, since DBNull's
        /// ToString is empty. Otherwise the scalar's text is parsed by Utilities.ParseToInt. The
        /// Plu send path passes a 0 result on unchanged as its scale id.
        /// </summary>
        public async static Task<int> GetIdAsync(string ip, int port, string connectionString)
        {
            try
            {
                int id = 0;
                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_Scale_LablePrinter_Select", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IP", ip);
                cmd.Parameters.AddWithValue("@Port", port);

                await cn.OpenAsync();
                var q = await cmd.ExecuteScalarAsync();
                if (q != null && !string.IsNullOrEmpty(q.ToString()))
                {
                    id = Utilities.ParseToInt(q.ToString()!);
                }
                cn.Close();

                return id;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Writes Ip and Port as currently set; Id is neither read nor updated by this call.
        /// </summary>
        public async Task SaveAsync(string connectionString)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_WorkstationNode_Insert", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Ip", Ip);
                cmd.Parameters.AddWithValue("@Port", Port);

                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
