/*
 * Reads the DBRefVer entry of an ApllicationSettings table as a number. Returns 0 when the table
 * is missing or the query fails, and parses the value with 0 as the fallback.
 */
using System;
using PacketParser;
using JallaLio.AssistanceClasses;
using PacketParser.Entities;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Linq;
using Serilog;

namespace AccountingDal.Settings
{
    public class clsSettingsV5
    {
        public static async Task<long> GetVersionFromApplicationSettingAsync(string connectionString)
        {
            long res = 0;
            try
            {

                var tables = await SqlServerTableInformation.GetAllAsync(connectionString, "ApllicationSettings");

                // The table is checked first, so a database without it returns 0 and no SQL error
                // is logged.
                if (tables?.Any() != true)
                {
                    return res;
                }
                {
                    using var cn = new SqlConnection(connectionString);
                    var cmd = new SqlCommand("select Val from ApllicationSettings where [Name] = @name", cn);
                    cmd.Parameters.AddWithValue("@name", "DBRefVer");
                    await cn.OpenAsync();
                    var dr = cmd.ExecuteScalar()?.ToString();
                    cn.Close();
                    res = Utilities.ParseToLong(dr, 0);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return res;
        }
    }
}
