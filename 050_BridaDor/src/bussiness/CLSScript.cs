/*
 * Reads and writes per-department script (command) rows through stored procedures, turning each
 * reader row into a WebScript. Save inserts a row and writes the new id back onto the item.
 * Execute records an execution description and status for an id. SelectAll reads up to Top rows
 * and maps each one through LoadData. Every method runs inside a JaegerMonitor scope and, on any
 * exception, logs it through WebErrorLog and rethrows, so callers still see the failure.
 */
namespace BridaDor.bussiness
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;

    using WebHesabDAL;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The class has no instance state, only static methods, so the Serializable mark carries no
    /// data of its own.
    /// </summary>
    [Serializable]
    public class CLSScript
    {
        #region Methods

        /// <summary>
        /// نمونه ای از داده ها را بازگشت می دهد
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static WebScript LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebScript item= new WebScript();

                    item.Id = (int)dr["ID"];
                    item.Script = dr["Script"].ToString();
                    item.NextTime = (DateTime)dr["NextTime"];
                    item.Status = (bool)dr["ST"];
                    item.DateM = (DateTime)dr["DateM"];
                    // ExecTime may be NULL. Its text is compared with the DBNull text, so a NULL
                    // leaves the property at its default. Otherwise the text is turned back into a
                    // DateTime with DateTime.Parse under the current culture.
                    if (dr["ExecTime"].ToString()!= System.DBNull.Value.ToString()) item.ExecTime = DateTime.Parse(dr["ExecTime"].ToString());
                    item.Description = dr["Description"].ToString();
                    item.ExecDesc = dr["ExecDesc"].ToString();
                    item.ExecSt = (int)dr["ExecST"];
                    item.Guid = (Guid)dr["Guid"];
                    return item;
                }
                catch (Exception ex)
                {
                    
                    // The exception is logged here, and then the bare throw rethrows it with its
                    // original stack trace.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }                
            }
        }

        /// <summary>
        /// یک فرمان جدید برای اجرا به سی شارپ ارسال می کند
        /// </summary>
        /// <param name="DepId"></param>
        /// <param name="item">Serialize یک فرمان</param>
        /// <returns></returns>
        public static int Save(short DepId,  WebScript item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_Scripts_InsertSerializedData]", cn);
                        cmd.Parameters.AddWithValue("Script", item.Script);
                        cmd.Parameters.AddWithValue("DepID", DepId);
                        cmd.Parameters.AddWithValue("desc", item.Description);
                        cmd.Parameters.AddWithValue("Guid", item.Guid);
                        // The item's own ToString(false) text is stored next to the separate
                        // Script and desc columns.
                        cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        cn.Open();
                        // ExecuteScalar returns the first column of the first row, so the
                        // procedure must select the new id as an int. A NULL or non-int result
                        // makes the cast throw, and that exception is logged and rethrown.
                        item.Id = (int)cmd.ExecuteScalar();
                    }
                    // The same id is also left on the caller's item, so the object passed in is
                    // updated.
                    return item.Id;
                }
                catch (Exception ex)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }                
            }
        }

        /// <summary>
        /// عملیات جار بودن یک فرمان
        /// </summary>
        /// <param name="Id">فرمان مورد نظر</param>
        public static bool Execute(int Id, short DepId, string ExeDesc, int ExeST)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Scripts_Execute", cn);
                        cmd.Parameters.AddWithValue("ExecDesc", ExeDesc);
                        cmd.Parameters.AddWithValue("ExecST", ExeST);
                        cmd.Parameters.AddWithValue("depId", DepId);
                        cmd.Parameters.AddWithValue("Id", Id);

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        cn.Open();
                        cmd.ExecuteNonQuery();
                    }
                    // This returns true only when the procedure ran without error. Failures throw
                    // instead of returning false.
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
        /// لیستی از فرمان ها را بازگشت می دهد
        /// </summary>
        /// <param name="DepID">کد فروشگاه</param>
        /// <param name="Top">تعداد رکورد مورد انتظار</param>
        /// <returns></returns>
        public static List<WebScript> SelectAll(short DepID, short Top)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebScript> lst = new List<WebScript>();

                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Scripts_SelectAll", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cmd.Parameters.AddWithValue("@top", Top);

                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Each row is mapped through LoadData. One bad row aborts the loop and
                            // the exception reaches the catch below, so no partial list is
                            // returned.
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
                    throw;
                }
            }
        }

        #endregion
    }
}
