/*
 * Loads, saves and deletes error-state definitions. Each definition has an id, a name, a
 * description, a status, an optional icon index and a list of the state ids it may move to. The
 * next-state list is stored as one comma-separated string: Save joins it, and the private
 * LoadData(SqlDataReader) splits it back into shorts. States can be read for one department or for
 * all departments, and Save writes a whole list for a department over one connection. Failures are
 * logged through WebErrorLog; after that, Save returns false, the readers return null and Delete
 * rethrows.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class ClsErrorState
    {
        /// <summary>
        /// Maps one row by ordinal, so the select procedures must return id, an unread column,
        /// name, description, status, icon index and next states in that order. The id is read as a
        /// 16-bit value.
        /// </summary>
        private static WebErrorState LoadData(SqlDataReader dr)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    WebErrorState e = new WebErrorState();
                    e.Id = dr.GetInt16(0);
                    
                    e.Name = dr.GetString(2);
                    e.Description = dr.GetString(3);
                    e.Status = dr.GetBoolean(4);
                    // A NULL icon index or NULL next states leave those properties at their
                    // defaults.
                    if (dr[5] != DBNull.Value)
                        e.IconIndex = dr.GetInt16(5);
                    if (dr[6] != DBNull.Value)
                    {
                        // Empty pieces are dropped, so "1,3," becomes [1, 3] and an empty string
                        // gives an empty list. A non-numeric piece makes short.Parse throw, which
                        // is logged and rethrown and ends the whole read.
                        var nextStates = dr.GetString(6).Split(',').Where(w => w != "").ToList();
                        e.NextStates = nextStates != null ? nextStates.Select(short.Parse).ToList() : null;


                    }
                    return e;

                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
       
      
        /// <summary>
        /// Sends one save call per item on a connection opened once, with no transaction. If an
        /// item fails, the items before it stay written, the rest are skipped and false is
        /// returned. An empty list returns true without making any call.
        /// </summary>
        public static bool Save(List<WebErrorState> lst, short DepId)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {


                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {

                        con.Open();

                        foreach (var item in lst)
                        {
                            SqlCommand cmd = new SqlCommand("sp_Web_ErrorState_Save", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Id", item.Id );
                            cmd.Parameters.AddWithValue("@DepId", DepId);
                            cmd.Parameters.AddWithValue("@Name", item.Name);
                            cmd.Parameters.AddWithValue("@Description", item.Description);
                            cmd.Parameters.AddWithValue("@Status", item.Status);
                            cmd.Parameters.AddWithValue("@IconIndex", item.IconIndex);
                            // NextStates are joined with commas, the format LoadData splits; for
                            // example, [1, 3] is sent as "1,3".
                            cmd.Parameters.AddWithValue("@NextState", string.Join(",", item.NextStates));

                            cmd.ExecuteNonQuery();

                        }
                        con.Close();

                    }


                    return true;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex); return false;
                }
            }
        }
        /// <summary>
        /// Returns the states of one department, or an empty list when it has none. It returns null
        /// when the read fails, including a failure inside the row mapper, which rethrows.
        /// </summary>
        public static List<WebErrorState> LoadData(short DepId)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    List<WebErrorState> lst = new List<WebErrorState>();
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {

                        SqlCommand cmd = new SqlCommand("sp_Web_ErrorState_GetByDepId", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        con.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                lst.Add(LoadData(dr));
                            dr.Close();
                            con.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Works like the department overload but returns the states of every department, with the
        /// same empty-list and null results.
        /// </summary>
        public static List<WebErrorState> LoadData()
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    List<WebErrorState> lst = new List<WebErrorState>();
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {

                        SqlCommand cmd = new SqlCommand("sp_Web_ErrorState_GetAll", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        con.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                lst.Add(LoadData(dr));

                            dr.Close();
                            con.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns true only when the procedure reports at least one affected row, so deleting an
        /// id that matches nothing gives false rather than an error. A null item throws when its Id
        /// is read.
        /// </summary>
        public static bool Delete(WebErrorState item)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    List<WebErrorState> lst = new List<WebErrorState>();
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {

                        // Only the item's id is passed to the procedure.
                        SqlCommand cmd = new SqlCommand("sp_Web_ErrorState_Delete", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        con.Open();
                        var affected = cmd.ExecuteNonQuery();
                        con.Close();
                        return affected > 0;


                    }
                }
                catch (Exception ex)
                {
                    // The exception is written to the console and to the log, then rethrown to the
                    // caller.
                    Console.WriteLine(ex);

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
    }
}
