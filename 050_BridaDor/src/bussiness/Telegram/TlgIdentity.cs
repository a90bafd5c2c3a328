/*
 * Links a mobile number to a Telegram id, stored in the Telegram database through stored
 * procedures. The mobile-only constructor loads the matching row straight away, while the
 * two-value constructor builds an instance in memory for Save. Both database paths log exceptions
 * instead of throwing them. On failure, LoadData leaves the properties unchanged and Save returns
 * false.
 */
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness.Telegram
{
    public class TlgIdentity
    {
        /// <summary>
        /// Stays 0 when no row matches the mobile, and Save treats 0 as "not set".
        /// </summary>
        public long TelegramId { get; set; } = 0;
        public long Mobile { get; set; } = 0;
        //-----------------------
        public TlgIdentity(long mobile)
        {
            Mobile = mobile;
            // If no row is found or the query fails, Mobile keeps the argument and TelegramId
            // stays 0. The caller can only tell this by checking TelegramId.
            LoadData(mobile);
        }
        //-----------------------

        private void LoadData(long mobile)
        {

            using (JaegerMonitor jm = new JaegerMonitor())
            {
                // Progress marker written into the error log, so a logged failure shows the last
                // step reached.
                int line = 0;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.TelegramConnection))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_TlgIdentitys_SelectRow]", cn);
                        line = 3;
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("@Mobile", mobile);

                        line = 5;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first returned row is read; any further rows are ignored.
                            if (dr.Read())
                            {
                                // The casts need non-null bigint columns; a DBNull here throws,
                                // and the catch below logs it.
                                Mobile = (long)dr["Mobile"];
                                TelegramId = (long)dr["TelegramId"];
                            }
                            dr.Close();
                            cn.Close();
                            line = 6;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line: {line}");
                }
            }
        }
        //---------------------------------------*********-----------------------------------
        public TlgIdentity() { }

        /// <summary>
        /// Performs no database access; pair it with Save to store the link.
        /// </summary>
        public TlgIdentity(long telegramId, long mobile)
        {
            this.TelegramId = telegramId;
            this.Mobile = mobile;
        }

        public bool Save()
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.TelegramConnection))
                    {
                        line = 1;
                        // Saving needs both values. For example, new TlgIdentity(0, 5).Save()
                        // returns false without opening a connection.
                        if (TelegramId == 0 || Mobile == 0)
                            return false;
                        line = 2;
                        SqlCommand cmd = new SqlCommand("[sp_TlgIdentitys_Save]", cn);
                        line = 3;
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("@TelegramId", TelegramId);
                        cmd.Parameters.AddWithValue("@Mobile", Mobile);

                        line = 5;
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        line = 6;
                    }
                    // True means only that the procedure ran without an exception; affected rows
                    // are not checked.
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line={line}");
                }
                // Reached only after an exception has been logged.
                return false;
            }
        }
    }
}
