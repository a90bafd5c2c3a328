/*
 * Reads file-code records, each made of an ID and a Name, through two stored procedures: one
 * fetches a single row by ID and the other fetches the whole table. Both public readers open their
 * own connection and map each row through the private LoadData(SqlDataReader). They differ on
 * failure: LoadData(int) logs the error and returns null, while getall logs it and rethrows.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSFileCode
    {
        /// <summary>
        /// Returns null both when no row matches ID and when the query fails, so a null result does
        /// not say which of the two happened.
        /// </summary>
        public static WebFileCode LoadData(int ID)
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    WebFileCode _webFileCode = null;
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_FileCode_SelectRow]", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("ID", ID);
                        con.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first row is read, and any further rows the procedure
                            // returns are ignored.
                            if (dr.Read())
                            {
                                _webFileCode = LoadData(dr);
                            }
                            dr.Close();
                            con.Close();
                        }
                    }
                    return _webFileCode;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Reads ID and Name by column name; Name goes through ToString, so a NULL Name becomes an
        /// empty string. A failed read is logged but not rethrown, and the object is returned with
        /// whatever fields were set before the failure, for example an ID with a null Name.
        /// </summary>
        private static WebFileCode LoadData(SqlDataReader dr)
        {
            using (var watcher = new JaegerMonitor())
            {
                WebFileCode _webFileCode = new WebFileCode();
                try
                {

                    _webFileCode.ID = (int)dr["ID"];
                    _webFileCode.Name = dr["Name"].ToString();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                }
                return _webFileCode;
            }
        }

        /// <summary>
        /// Returns an empty list when the table has no rows; a failure is logged and rethrown.
        /// </summary>
        public static List<WebFileCode> getall()
        {
            using (var watcher = new JaegerMonitor())
            {
                try
                {
                    List<WebFileCode> lst = new List<WebFileCode>();
                    using (SqlConnection con = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_FileCode_SelectAll", con);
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
                    throw;
                }
            }
        }
    }
}
