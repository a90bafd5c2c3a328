/*
 * Runs the sp_Refresh_ResendData stored procedure with no parameters and reports only whether it
 * completed without error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PacketParser.Entities;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class RefreshData
    {
        public static bool sp_Refresh_ResendData()
        {
            using var l4 = new JaegerMonitor();
            try
            {
                // The using blocks dispose the command and connection on return, including the
                // return on success; no timeout is set, so SqlCommand's default applies.
                using (var con = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("sp_Refresh_ResendData", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (SqlException ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

    }
}
