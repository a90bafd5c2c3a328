/*
 * Reads and saves WebNotification records with static methods over SQL Server stored procedures.
 * Both lookups, by id and by department, map each row through the reader overload of LoadData,
 * while Save writes a list with one reused command. Every method runs inside a JaegerMonitor scope
 * and logs exceptions through WebErrorLog. Both LoadData overloads rethrow the exception, while
 * Save and GetAll swallow it and report false or the rows gathered so far.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSNotification
    {
        /// <summary>
        /// Fetches one notification by id through sp_Web_Notificatin_SelectRow, returning null when
        /// no row matches.
        /// </summary>
        public static WebNotification LoadData(System.Guid ID)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebNotification ret = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Notificatin_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("ID", ID);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    throw;
                }
            }

        }
        /// <summary>
        /// Maps the current row. DepID, UserID and AppID are optional and keep their defaults when
        /// NULL, while ID, DateM and Action are cast directly and throw on NULL. The casts unbox,
        /// so the columns must hold exactly Guid, Int16, Int32 and DateTime values. Title, Message
        /// and both params become "" for NULL, since DBNull.ToString() is empty.
        /// </summary>
        public static WebNotification LoadData(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                WebNotification ret = new WebNotification();
                try
                {
                    object obj = null;
                    ret.Id = (Guid)dr["ID"];
                    obj = dr["DepID"];
                    if (obj != null && obj != DBNull.Value)
                        ret.DepId = (Int16)obj;
                    obj = dr["UserID"];
                    if (obj != null && obj != DBNull.Value)
                        ret.UserId = (Int16)obj;
                    obj = dr["AppID"];
                    if (obj != null && obj != DBNull.Value)
                        ret.AppId = (Int32)obj;
                    ret.Title = dr["Title"].ToString();
                    ret.Message = dr["Message"].ToString();
                    ret.Param1 = dr["Param1"].ToString();
                    ret.Param2 = dr["Param2"].ToString();
                    ret.DateM = (DateTime)dr["DateM"];
                    ret.Action = (Int16) dr["Action"];
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Saves each item in list order on one open connection. The first failure stops the loop
        /// and returns false after logging; items already written stay saved, as no transaction
        /// wraps the loop. An empty list returns true without executing anything.
        /// </summary>
        public static bool Save(List<WebNotification> lst)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Notificatin_Save", cn) { CommandType = CommandType.StoredProcedure };
                        cn.Open();
                        foreach (WebNotification item in lst)
                        {
                            // Without this clear, each item would add a second set of same-named
                            // parameters to the reused command.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@ID", item.Id);
                            cmd.Parameters.AddWithValue("@DepID", item.DepId);
                            cmd.Parameters.AddWithValue("@UserID", item.UserId);
                            cmd.Parameters.AddWithValue("@AppID", item.AppId);
                            cmd.Parameters.AddWithValue("@Title", item.Title);
                            cmd.Parameters.AddWithValue("@Message", item.Message);
                            cmd.Parameters.AddWithValue("@Action", item.Action);
                            cmd.Parameters.AddWithValue("@Param1", item.Param1);
                            cmd.Parameters.AddWithValue("@Param2", item.Param2);
                            cmd.Parameters.AddWithValue("@DateM", item.DateM);
                            cmd.Parameters.AddWithValue("@DateSH", item.DateSh);
                            cmd.ExecuteNonQuery();
                        }
                        cn.Close();
                    }
                    return true;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return false;
                }
            }

        }
        /// <summary>
        /// Lists the notifications of a department. On an exception the error is logged and the
        /// rows read before it are returned, so a failure looks like a shorter or empty list.
        /// </summary>
        public static List<WebNotification> GetAll(Int16 DepID)
        {
            using (new JaegerMonitor())
            {
                List<WebNotification> ret = new List<WebNotification>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Web_Notificatin_SelectALLByDepID]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@DepID", DepID);
                            cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                    ret.Add(LoadData(dr));
                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);

                }
                return ret;
            }

        }
    }
}
