/*
 * Writes and reads the history of state changes for a record identified by a hash id, using two
 * stored procedures. Save sends one change and takes the department id and hash id as separate
 * arguments rather than from the entity. LoadData(long) reads every row for a hash id and builds
 * each entity with the private LoadData(SqlDataReader), which maps columns partly by name and
 * partly by position. Each method opens its own connection inside a JaegerMonitor using block and
 * logs exceptions through WebErrorLog before handling them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using WebHesabDAL;
using PacketParser.Entities;

namespace BridaDor.bussiness
{
    public class CLSErrorStateChanges
    {
        /// <summary>
        /// Save never returns false: it returns true once the insert has run, and any failure,
        /// including a null entity, is logged and rethrown.
        /// </summary>
        public static bool Save(WebErrorStateChanges errorStateChages,long HashId,short DepId)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_ErrorStateChanges_insert", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepId",DepId);
                        cmd.Parameters.AddWithValue("@DateM", errorStateChages.DateM);
                        cmd.Parameters.AddWithValue("@UserId", errorStateChages.UserId);
                        cmd.Parameters.AddWithValue("@HashId", HashId);
                        cmd.Parameters.AddWithValue("@OldState", errorStateChages.OldState);
                        cmd.Parameters.AddWithValue("@NewState", errorStateChages.NewState);
                        cmd.Parameters.AddWithValue("@Description", errorStateChages.Description);
                        // Priority is cast to short so the parameter is bound as a 16-bit value.
                        cmd.Parameters.AddWithValue("@Priority", (short)errorStateChages.Priority);
                        // A null ReferedUser is sent as DBNull.Value because SqlClient treats a
                        // parameter whose value is null as not supplied.
                        if (errorStateChages.ReferedUser == null)
                            cmd.Parameters.AddWithValue("@ReferedUser", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("@ReferedUser", errorStateChages.ReferedUser);
                        con.Open();
                        cmd.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Maps the current reader row. DateM is read by name, but UserId, OldState, NewState,
        /// Description and ReferedUser are read by ordinals 3, 5, 6, 7 and 8, so this depends on
        /// the column order of the GetByHashId procedure. Any exception is logged and rethrown,
        /// which ends the caller's loop.
        /// </summary>
        private static WebErrorStateChanges LoadData(SqlDataReader dr)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    WebErrorStateChanges webError = new WebErrorStateChanges();
                  
                    webError.DateM = (DateTime)dr["DateM"];
                    webError.UserId = (int)dr.GetInt32(3);
                    webError.OldState = (short)dr.GetInt16(5);
                    webError.NewState = (short)dr.GetInt16(6);
                    webError.Description = dr.GetString(7);
                    // When column 8 is NULL, ReferedUser keeps the value that a new
                    // WebErrorStateChanges gives it.
                    if (dr[8] != DBNull.Value)
                        webError.ReferedUser = (int)dr.GetInt32(8);
                    return webError;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns an empty list when the hash id has no rows but null when anything fails, so
        /// callers must tell the two apart. A single bad row makes the whole call return null.
        /// </summary>
        public static List<WebErrorStateChanges> LoadData(long HashId)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    List<WebErrorStateChanges> lst = new List<WebErrorStateChanges>();
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_ErrorStateChanges_GetByHashId", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@HashId", HashId);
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

    }
}
