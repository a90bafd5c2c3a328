/*
 * Saves one batch of numbers that share a data value, a date and a total, and reads all such rows
 * back. SaveListAsync inserts each number under one transaction. GetList reads synchronously and
 * maps rows by position.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WebSmsStandard
{
    public class Senders
    {
        public System.DateTime DateM { get; set; }
        public string Data { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Total is passed in by the caller and stored unchanged on each row; it is not computed
        /// from the list.
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// Any failing insert rolls back the whole batch and is rethrown, then logged by the outer
        /// handler and turned into false, so nothing is partly saved. A list of 0 items still
        /// commits and returns true.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> SaveListAsync(List<string> List, string Data, System.DateTime DateM, int Total)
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

                            using (SqlCommand cmd = new SqlCommand("sp_Senders_Insert", cn, tr))
                            {
                                cmd.CommandType = CommandType.StoredProcedure;
                                try
                                {
                                    cmd.Parameters.Clear();
                                    // @DateM, @Data and @Total keep the same value for every row;
                                    // @Number is the only value replaced per item.
                                    cmd.Parameters.AddWithValue("@DateM", DateM);
                                    cmd.Parameters.AddWithValue("@Data", Data);
                                    cmd.Parameters.AddWithValue("@Total", Total);
                                    cmd.Parameters.Add("@Number", SqlDbType.Char);

                                    foreach (string item in List)
                                    {
                                        cmd.Parameters["@Number"].Value = item;
                                        cmd.ExecuteScalar();
                                    }
                                    tr.Commit();
                                    // The using block would also close the connection; the
                                    // explicit call ends it before returning.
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
        /// Unlike the other readers, this one blocks on Open and Read. With the default text
        /// command type, the bracketed name runs as a procedure call. Column 0 is the number and
        /// column 3 the total, so the procedure's column order must match. A NULL in any read
        /// column throws and is logged, and the rows gathered so far are returned.
        /// </summary>
        public static List<Senders> GetList()
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                List<Senders> Ret = new List<Senders>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        using (SqlCommand cmd = new SqlCommand("[sp_Senders_SelectAll]", cn))
                        {
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    Senders item = new Senders();
                                    item.Number = dr.GetString(0);
                                    item.Data = dr.GetString(1);
                                    item.DateM = dr.GetDateTime(2);
                                    item.Total = dr.GetInt32(3);
                                    Ret.Add(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }

                return Ret;
            }
        }
    }
}
