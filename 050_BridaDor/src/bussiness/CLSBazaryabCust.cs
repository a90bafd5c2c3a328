/*
 * Reads and deletes the per-department rows of Web_BazaryabCust, mapping each row read to a
 * WebBazaryabCust through LoadData. getall opens its own connection and returns up to a given
 * number of rows. Of the two deletes, one works on a connection the caller supplies and the other
 * opens its own.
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
    public class CLSBazaryabCust
    {
        /// <summary>
        /// Casts ID, BazarYabID, CustID and MantagheID straight to int, so each column must hold a
        /// non-null int. Any other value throws InvalidCastException, which is logged and rethrown.
        /// Description takes ToString of its column.
        /// </summary>
        static WebBazaryabCust LoadData(SqlDataReader dr)
        {
            try
            {
                WebBazaryabCust item = new WebBazaryabCust();
                try
                {
                    item.ID = (int)dr["ID"];
                    item.BazaryabID = (int)dr["BazarYabID"];
                    item.CustID = (int)dr["CustID"];
                    item.MantagheID = (int)dr["MantagheID"];
                    item.Description = dr["Description"].ToString();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }

                return item;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs on the caller's connection, which must already be open; the method neither opens
        /// nor closes it. Errors are logged and rethrown.
        /// </summary>
        public static bool DeleteByDeparmentID(int DepartmentID, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                SqlCommand cmd = new SqlCommand("Delete Web_BazaryabCust where DepID=@DepID", cn);
                cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        public static List<WebBazaryabCust> getall(short top, int DepartmentID)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var list = new List<WebBazaryabCust>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand(string.Empty, cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                    cmd.CommandText = @"select top " + top.ToString() + " * from [Web_BazaryabCust] where DepID=@DepID";
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            list.Add(LoadData(dr));
                        cmd.Connection.Close();
                        return list;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Opens its own connection. Unlike the other methods here, any failure returns false and
        /// is neither logged nor rethrown.
        /// </summary>
        public static bool DeleteByDepID(short DepID)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("delete from Web_BazaryabCust where DepID=@DepID", cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.AddWithValue("@DepID", DepID);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool Save(List<WebBazaryabCust> lst, short depId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return true;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

    }
}
