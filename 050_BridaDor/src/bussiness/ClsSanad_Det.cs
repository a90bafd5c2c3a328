/*
 * Reads the detail lines of a "Sanad" document, identified by department, id and Document type.
 * getall runs SP_SANADDET_SELECT_BY_ID and maps each row through LoadData, returning null on any
 * error. Save takes a transaction and returns a ReturnedSaveFuncInfo, adding any caught exception
 * to that result instead of throwing. DeleteByDepID reports success as true or false.
 */
namespace BridaDor.bussiness
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;

    using Server.Core;

    using WebHesabDAL;

    using System;
    using System.Collections.Generic;

    public class ClsSanad_Det
    {
        public static WebSanad_Det LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebSanad_Det ret = new WebSanad_Det();

                    ret.SanadDetId = (int)dr["ASANADDETID"];
                    ret.AccId = (int)dr["ACCID"];
                    // AMOUNT must be a float (double) column. Math.Round with no mode rounds
                    // halves to even, so 12.5 becomes 12, 13.5 becomes 14 and 12.6 becomes 13.
                    // Value is therefore always a whole number.
                    ret.Value = Math.Round((double)dr["AMOUNT"]);
                    ret.Comment = dr["ACOMMENT"].ToString();

                    return ret;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        public static ReturnedSaveFuncInfo Save(System.Data.SqlClient.SqlTransaction tr, short DepId, int SanadId, Document SanadType, WebSanad_Det item)
        {
            // The result object is created before the try, so the same instance is returned
            // whether or not an exception was recorded.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // The exception is stored in the result rather than rethrown, so callers must
                    // inspect the returned object to see a failure.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public static List<WebSanad_Det> getall(short DepId, int SanadID, Document SanadType)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<WebSanad_Det> items = new List<WebSanad_Det>();
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("SP_SANADDET_SELECT_BY_ID", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("ASANADID", SanadID);
                        // The Document value is sent as its underlying int.
                        cmd.Parameters.AddWithValue("SANADTYPE", (int)SanadType);
                        cmd.Parameters.AddWithValue("DEPID", DepId);

                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                items.Add(LoadData(dr));
                            }
                            dr.Close();
                        }
                    }
                    return items;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Null marks a failure, including a single bad row from LoadData. An empty
                    // list means the document has no detail lines.
                    return null;
                }
            }
        }

        public static bool DeleteByDepID(short DepID, int SanadId, Document SanadType, System.Data.SqlClient.SqlTransaction tr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                    cmd.Parameters.AddWithValue("DepID", DepID);
                    cmd.Parameters.AddWithValue("SanadId", SanadId);
                    cmd.Parameters.AddWithValue("SanadType", (int)SanadType);
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Any exception is logged and reported as false rather than thrown.
                    return false;
                }
            }
        }
    }
}
