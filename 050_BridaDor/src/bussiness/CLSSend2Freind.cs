/*
 * Stores and lists "send to friend" records for a department. Save(item, DepId) opens its own
 * connection and hands it to Save(cn, item, DepId), which runs sp_Web_Send2Freind_Save on a
 * connection that must already be open. GetAll reads the first N rows for a department with text
 * SQL and maps each row through the private LoadData. Each method logs any exception through
 * WebErrorLog and rethrows it.
 */
namespace BridaDor.bussiness
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;

    using WebHesabDAL;

    using System;
    using System.Collections.Generic;

    public class CLSSend2Freind
    {
        #region Methods

        /// <summary>
        /// Gender and SMSST are cast to short, SMSID to long and Type and CustomerID to int, so the
        /// column types must match exactly. A NULL in any of them throws. Text columns go through
        /// ToString, so NULL text does not throw.
        /// </summary>
        private static WebSend2Friend LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebSend2Friend item = new WebSend2Friend();

                    item.Name=dr["Name"].ToString();
                    item.Family=dr["Family"].ToString();
                    item.Gender=(short)dr["Gender"];
                    item.Message=dr["Message"].ToString();
                    item.Type=(int)dr["Type"];
                    item.Mob=dr["Mobile"].ToString();
                    item.CustomerId=(int)dr["CustomerID"];
                    item.Email=dr["Email"].ToString();
                    item.Ip=dr["IP"].ToString();
                    item.DateM=(System.DateTime)dr["DateM"];
                    item.SmsSt=(short)dr["SMSST"];
                    item.SmsId=(long)dr["SMSID"];
                    item.Guid = (Guid)dr["Guid"];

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
        /// This overload owns the connection: it opens the connection before delegating and
        /// disposes it when the call returns or throws.
        /// </summary>
        public static bool Save(WebSend2Friend item, short DepId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    bool ret = false;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        ret = Save(cn, item, DepId);
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The connection must already be open, because this overload never opens it. The caller
        /// owns the connection and disposes it. No transaction is attached to the command.
        /// </summary>
        public static bool Save(System.Data.SqlClient.SqlConnection cn,WebSend2Friend item, short DepId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", cn);
                    cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Send2Freind_Save", cn); 
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("Name", item.Name);
                    cmd.Parameters.AddWithValue("Family", item.Family);
                    cmd.Parameters.AddWithValue("Gender", item.Gender);
                    cmd.Parameters.AddWithValue("Message", item.Message);
                    cmd.Parameters.AddWithValue("Type", item.Type);
                    cmd.Parameters.AddWithValue("CustomerID", item.CustomerId);
                    cmd.Parameters.AddWithValue("Mobile", item.Mob);
                    cmd.Parameters.AddWithValue("Email", item.Email);
                    cmd.Parameters.AddWithValue("IP", item.Ip);
                    cmd.Parameters.AddWithValue("DateM", item.DateM);
                    // DateSh is sent to the procedure, but LoadData never reads it back.
                    cmd.Parameters.AddWithValue("DateSH", item.DateSh);
                    cmd.Parameters.AddWithValue("SMSID", item.SmsId);
                    cmd.Parameters.AddWithValue("SMSST", item.SmsSt);
                    cmd.Parameters.AddWithValue("DepID", DepId);
                    cmd.Parameters.AddWithValue("Guid", item.Guid);

                    cmd.ExecuteNonQuery();  
                    // This returns true only after the procedure ran. Any failure is rethrown, so
                    // callers never receive false.
                    return true;
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        #endregion
        
        
        public static  List<WebSend2Friend> GetAll(short top, int DepartmentID)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebSend2Friend> list = new List<WebSend2Friend>();
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {

                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select top " + top.ToString() + " * from [Web_Send2Freind] where DepID=@DepID", cn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                list.Add(LoadData(dr));
                            dr.Close();
                        }
                    }
                    return list;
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
