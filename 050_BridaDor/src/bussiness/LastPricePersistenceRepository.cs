using System;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// The customers' last prices of a department (Web_LastPrice), with the one member the department class calls:
    /// a deleted department's rows go, as CLSPrdVahed deletes its own.
    /// </summary>
    public class LastPricePersistenceRepository
    {
        public bool DeleteByDepId(short depId)
        {
            using (new JaegerMonitor("DeleteByDepId"))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("delete from Web_LastPrice where DepID=@DepID", cn) { CommandType = CommandType.Text };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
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

        public static LastPricePersistenceRepository LastPriceInstance { get; } = new LastPricePersistenceRepository();
    }
}
