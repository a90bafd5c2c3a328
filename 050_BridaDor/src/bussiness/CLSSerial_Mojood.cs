/*
 * Reads and saves a department's serial rows, each holding a serial, a code, a date range, SMS
 * settings and a present flag. The two public GetAll overloads select rows by mobile number or by
 * a modification date, and each maps rows through the static LoadData(reader). Save writes a list
 * row by row over one connection, reusing a single command. These public methods log errors but do
 * not rethrow them: GetAll returns null and Save returns false, so callers must check the return
 * value rather than catch.
 */
namespace BridaDor.bussiness
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;

    using WebHesabDAL;

    using System;
    using System.Collections.Generic;

    public class CLSSerial_Mojood
    {
        #region Methods

        /// <summary>
        /// This runs sp_Web_Serial_Mojood_SelectRow for one serial and passes the first row, if
        /// there is one, to LoadData(reader). Errors are logged and not rethrown.
        /// </summary>
        private void LoadData(short DepID, string Serial)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Serial_Mojood_SelectRow", cn);
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cmd.Parameters.AddWithValue("@Serial", Serial);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The if reads at most one row, even when the procedure returns more.
                            if (dr.Read())
                                LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// A null return means an error occurred. An empty list means no rows matched the mobile
        /// number.
        /// </summary>
        public static List<WebSerialMojood> GetAll(short DepID, string Mob)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebSerialMojood> lst = new List<WebSerialMojood>();
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Serial_Mojood_SelectRows_Mob", cn);
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cmd.Parameters.AddWithValue("@Mob", Mob);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                lst.Add(LoadData(dr));
                            dr.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Because LoadData rethrows, one unreadable row turns the whole result into
                    // null.
                    return null;
                }
            }
        }

        public static List<WebSerialMojood> GetAll(short DepID, DateTime DateModified)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebSerialMojood> lst = new List<WebSerialMojood>();
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Serial_Mojood_SelectRows", cn);
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cmd.Parameters.AddWithValue("@Modified", DateModified);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                lst.Add(LoadData(dr));
                            dr.Close();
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
        /// This is shared by both GetAll overloads. It rethrows after logging, so those callers log
        /// the error a second time and return null.
        /// </summary>
        private static WebSerialMojood LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebSerialMojood item = new WebSerialMojood();
                    object obj = null;
                    item.Description = dr["Description"].ToString();
                    // A NULL ENDDate leaves EndDate at its default. Otherwise the text is parsed
                    // under the current culture.
                    if (dr["ENDDate"].ToString() != System.DBNull.Value.ToString()) item.EndDate = DateTime.Parse(dr["ENDDate"].ToString());
                    item.GNCode = dr["GNCode"].ToString();
                    // ISMojod and SMS are cast directly, so a NULL in either column throws.
                    item.IsMojod = (bool)dr["ISMojod"];

                    // PRDID is read leniently. For a NULL the indexer gives DBNull, whose text
                    // does not parse, so TryParse leaves 0. For example, 42 yields 42 and NULL
                    // yields 0.
                    int intPrdId = 0;
                    obj = dr["PRDID"];
                    if (obj != null) int.TryParse(obj.ToString(), out intPrdId);
                    item.PrdId = intPrdId;
                    item.Serial = dr["Serial"].ToString();
                    item.SMS = (bool)dr["SMS"];
                    item.SMSMob = dr["SMSMob"].ToString();
                    if (dr["StartDate"].ToString() != System.DBNull.Value.ToString()) item.StartDate = DateTime.Parse(dr["StartDate"].ToString());

                    return item;
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Every item uses one open connection, and no transaction is applied. If the third of five
        /// items fails, the first two stay saved and the method returns false. An empty list opens
        /// the connection, runs nothing and returns true.
        /// </summary>
        public static bool Save(short DepId, List<WebSerialMojood> lst)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {

                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Serial_Mojood_Save", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        foreach (WebSerialMojood item in lst)
                        {
                            // AddWithValue appends parameters, so clearing them first keeps each
                            // call to just the current item's values. Without the clear, the
                            // second item would send duplicate parameter names.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DepID", DepId);
                            cmd.Parameters.AddWithValue("@Serial", item.Serial);
                            cmd.Parameters.AddWithValue("@GNCode", item.GNCode);
                            cmd.Parameters.AddWithValue("@StartDate", item.StartDate);
                            cmd.Parameters.AddWithValue("@EndDate", item.EndDate);
                            cmd.Parameters.AddWithValue("@SMS", item.SMS);
                            cmd.Parameters.AddWithValue("@SMSMob", item.SMSMob);
                            cmd.Parameters.AddWithValue("@Description", item.Description);
                            cmd.Parameters.AddWithValue("@ISMojod", item.IsMojod);
                            cmd.Parameters.AddWithValue("@PRDID", item.PrdId);

                            cmd.ExecuteNonQuery();
                        }

                    }
                    return true;
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        #endregion
    }
}
