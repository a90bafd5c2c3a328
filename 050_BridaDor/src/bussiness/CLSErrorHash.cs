/*
 * Looks up the numeric Id of an error-hash row by its hash bytes through a stored procedure.
 * Constructing with a byte array runs the query at once on a new connection, and if a row is found
 * its Id column is copied into Id. If no row matches or the query fails, Id stays 0; failures are
 * also logged.
 */
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using static WebHesabDAL.ClsConnection;

namespace BridaDor.bussiness
{
    /// <summary>
    /// جزئیات هر نوع پیام خطا به ازای هر هشدار
    /// </summary>
    public class CLSErrorHash
    {
        public int Id { get; set; } = 0;

        public byte[] HashData { get; set; } = null;

        public CLSErrorHash()
        { }

        public CLSErrorHash(byte[] HashData)
        {
            LoadData(HashData);
        }

        private void LoadData(byte[] hashData)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (var cn = new SqlConnection(ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_ErrorHash_SelectByHashId", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@hashData", hashData);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            // Only the first matching row is used.
                            if (dr.Read())
                                LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        private void LoadData(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The column name comes from nameof(Id), so renaming the property changes
                    // which column is read. A failed read or cast is logged and leaves Id
                    // unchanged.
                    Id = (int)dr[nameof(Id)];
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
    }
}
