/*
 * Records a notification row for a department, with a packet type and action, through a stored
 * procedure and opens a fresh connection on each call. The enum values are sent by name via
 * ToString, not as numbers. Any failure is logged through WebErrorLog and swallowed, so callers
 * get no signal that the row was not written.
 */
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.Assistance
{
    public class Notification2SignalR
    {
        public static void Insert(short depId, PacketType type, PacketAction action)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("Sp_Notification2SignalR_Insert", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@PacketType", type.ToString());
                        cmd.Parameters.AddWithValue("@Action", action.ToString());
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
    }
}
