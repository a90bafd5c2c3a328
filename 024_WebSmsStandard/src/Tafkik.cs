/*
 * Stores phone numbers with a priority through sp_Phone_Tafkik_Insert and reads a batch of strings
 * back through sp_Phone_Tafkik_GetNext. Neither method throws: failures are logged to WebErrorLog
 * and reported through the return value.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace WebSmsStandard
{
    public class Tafkik
    {
        /// <summary>
        /// Returns true once every entry is inserted, including for an empty list, and false if an
        /// exception was logged. Rows written before a failure stay, since no transaction is used.
        /// </summary>
        public static bool Save(List<string> List, short Priority)
        {
            using (JaegerMonitor _watchDog = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Phone_Tafkik_Insert", cn))
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            // @Phone is declared once as Char and only its value changes per
                            // entry, so every row reuses one command and the same priority.
                            cmd.Parameters.Add("@Phone", System.Data.SqlDbType.Char);
                            cmd.Parameters.AddWithValue("@Priority", Priority);
                            cn.Open();
                            foreach (var item in List)
                            {
                                cmd.Parameters["@Phone"].Value = item;
                                cmd.ExecuteNonQuery();
                            }
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first column of each row. On failure the list holds whatever was read before
        /// the error, possibly nothing.
        /// </summary>
        public static async Task<List<string>> GetListAsync()
        {
            using (JaegerMonitor _watchDog = new JaegerMonitor())
            {
                
                List<string> columnData = new List<string>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);                        
                        using (SqlCommand cmd = new SqlCommand("sp_Phone_Tafkik_GetNext", cn))
                        {
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                // GetString needs a non-null string column; anything else throws
                                // and stops reading at that row.
                                while (await dr.ReadAsync())
                                    columnData.Add(dr.GetString(0));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
                return columnData;
            }
        }
    }
}
