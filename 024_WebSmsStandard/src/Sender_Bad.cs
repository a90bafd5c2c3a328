/*
 * Keeps a list of numbers tied to a sender and a date. SaveListAsync inserts every number in one
 * transaction with the shared sender and date, and GetListAsync reads all stored rows back into
 * objects. Both log failures instead of throwing.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WebSmsStandard
{
    public class Sender_Bad
    {
        /// <summary>
        /// The defaults keep a new instance free of nulls before it is filled from a row.
        /// </summary>
        public int ID { get; set; } = 0;
        public System.DateTime DateM { get; set; } = DateTime.Now;
        public string sender { get; set; } = "";
        public string Number { get; set; } = "";
        public Sender_Bad()
        {

        }

        /// <summary>
        /// All rows commit together or none do. If the third insert fails, the first two are rolled
        /// back and the exception is rethrown to the outer handler, which logs it and returns
        /// false. An empty list commits an empty transaction and returns true.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> SaveListAsync(List<string> List, string Sender, System.DateTime DateM)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlTransaction tr = cn.BeginTransaction())
                        {

                            using (SqlCommand cmd = new SqlCommand("sp_Sender_Bad_Insert", cn, tr))
                            {
                                cmd.CommandType = CommandType.StoredProcedure;
                                // Sender and date are bound once and shared by every row; only
                                // @Number is replaced on each pass.
                                cmd.Parameters.AddWithValue("@DateM", DateM);
                                cmd.Parameters.AddWithValue("@Sender", Sender);
                                cmd.Parameters.Add("@Number", SqlDbType.Char);
                                try
                                {
                                    foreach (string item in List)
                                    {
                                        cmd.Parameters["@Number"].Value = item;
                                        // Each ExecuteScalar runs on the transaction given to the
                                        // command, and its result is not used.
                                        cmd.ExecuteScalar();
                                    }
                                    tr.Commit();
                                    cn.Close();
                                    return true;
                                }
                                catch
                                {

                                    tr.Rollback();
                                    throw;
                                }
                            }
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

        /// <summary>
        /// The command keeps the default text type, and SQL Server runs a bare procedure name as a
        /// procedure call when it is the first statement of a batch. Rows are read by position as
        /// ID, number, date and sender. A NULL in any of them throws and is logged, and the rows
        /// read so far are returned.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<Sender_Bad>> GetListAsync()
        {
            List<Sender_Bad> Ret = new List<Sender_Bad>();
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlCommand cmd = new SqlCommand("[sp_Sender_Bad_SelectAll]", cn))
                        {
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync())
                                {
                                    Sender_Bad item = new Sender_Bad();
                                    item.ID = dr.GetInt32(0);
                                    item.Number = dr.GetString(1);
                                    item.DateM = dr.GetDateTime(2);
                                    item.sender = dr.GetString(3);
                                    Ret.Add(item);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }
                return Ret;
            }
        }
    }
}
