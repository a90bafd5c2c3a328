/*
 * Reads the rows returned by the sp_HardwareCodeCus_NotDefine stored procedure for the given
 * personnel ids and turns each row into an object holding PersonNO. GetAllAsync opens a connection
 * from the context key and sends the ids as one comma-separated string. Any failure is logged and
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Data.SqlClient;
using PacketParser;
using System.Collections.Generic;
using System.Threading;
using Serilog;

namespace TimeAttendanceDAL.View.Taradod
{
    public class HardWareCodeNotAssigned
    {
        /// <summary>
        /// اشخاص فعال بدون کد رایانه‌ای
        /// </summary>
        public int PersonNO { get; set; }

        public HardWareCodeNotAssigned(SqlDataReader dr)
        {
            // A DBNull PersonNO leaves the property at 0; a non-null value must be an int,
            // otherwise the cast throws.
            if (dr["PersonNO"].ToString() != DBNull.Value.ToString()) PersonNO = (int)dr["PersonNO"];
        }


        public static async Task<List<HardWareCodeNotAssigned>> GetAllAsync(string contextGuid, List<int> logOnPersonelIds, CancellationToken token)
        {
            try
            {
                var ret = new List<HardWareCodeNotAssigned>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_HardwareCodeCus_NotDefine", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // The ids go as one comma-separated string, so [5, 9] becomes "5,9".
                    cmd.Parameters.AddWithValue("@LogonPersonelIDs", string.Join(",", logOnPersonelIds));

                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Rows are added in the order the procedure returns them; the token is
                        // checked when opening, when executing and on each read.
                        while (await dr.ReadAsync(token))
                            ret.Add(new HardWareCodeNotAssigned(dr));
                        cn.Close();
                        dr.Close();
                        return ret;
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
