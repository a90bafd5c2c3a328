/*
 * Reads date values from two SQL scalar functions, dbo.Eftetahie and dbo.SanadLast30, and saves a
 * date to the local setting Sys_Eftetahie_def. Read failures are logged and replaced by a fallback
 * date instead of being thrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Settings.ApllicationSettings.Sanad
{
    public class CLSSanad : IHasContext
    {
        public CLSSanad(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }

        public DateTime GetEftetahieDate()
        {
            // This is the fallback when the query fails: the current time. A SQL NULL result also
            // ends here, because Convert.ToDateTime throws on DBNull.
            DateTime dt = DateTime.Now;

            try
            {
                using SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("Select dbo.Eftetahie()", cn);
                cn.Open();
                dt = Convert.ToDateTime(cmd.ExecuteScalar());
                cn.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }

            return dt;
        }

        public async Task<ReturnedSaveFuncInfo> SetEftetahieDate(DateTime value)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Writes year/month/day without zero padding plus a fixed time of 00:00:01, so
                // month 3, day 5 ends in "/3/5 00:00:01"; the time of day in value is dropped.
                ret.AddReturnedValue(await EntityCache.Business.LocalSettingBusiness.SaveAsync(ContextGuid, "Sys_Eftetahie_def", value.Date.Year.ToString() + "/" + value.Date.Month.ToString() + "/" + value.Date.Day.ToString() + " 00:00:01", true, 10));
            }
            catch (Exception ex)
            {
                // Errors are returned inside ReturnedSaveFuncInfo rather than thrown, so callers
                // must inspect the result.
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex,"");
            }
            return ret;
        }

        public static DateTime GetLastSanadDate(string contextGuid)
        {
            // Unlike GetEftetahieDate, the fallback here is DateTime.MinValue.
            DateTime dt = DateTime.MinValue;

            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    SqlCommand cmd = new SqlCommand("Select dbo.SanadLast30()", cn);
                    cn.Open();
                    dt = Convert.ToDateTime(cmd.ExecuteScalar());
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
            }

            return dt;
        }


    }
}
