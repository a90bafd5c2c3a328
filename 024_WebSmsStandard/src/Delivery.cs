/*
 * Pushes a batch of delivery states into the database. SaveAsync opens one connection, prepares
 * one stored-procedure command and reruns it for every item with new values. Any exception is
 * logged and the result is reported as a bool.
 */
using System.Threading;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WebSmsStandard
{
    public class Delivery
    {
        public short DeliveryST { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// No transaction wraps the loop, so if the third item fails, the first two stay written
        /// and the method still returns false. An empty list returns true. A null list throws
        /// inside foreach, is logged, and gives false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> SaveAsync(List<Delivery> List)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_SMSOutBox_Delivery]", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;

                            cmd.Parameters.Add("@ID", SqlDbType.Int);
                            cmd.Parameters.Add("@Delivery", SqlDbType.SmallInt);
                            await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                            foreach (Delivery dele in List)
                            {
                                cmd.Parameters["@ID"].Value = dele.ID;
                                cmd.Parameters["@Delivery"].Value = dele.DeliveryST;

                                cmd.ExecuteNonQuery();
                            }

                            cn.Close();
                            return true;
                        }
                    }
                }
                catch (System.Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }

                return false;
            }
        }
    }
}
