/*
 * Counts detail rows with AsType 50 in three ways and returns the counts together: all such rows
 * in Acc_SanadDet, those whose AsGuid matches no Guid in Acc_Sanad, and all such rows in
 * Acc_ViewSanadDetail. Each private counter opens its own connection and runs one query, and
 * GetAsync awaits them one after another. Unlike the list loaders in this folder, every failure
 * here is logged and rethrown, so a caller never receives a partly filled result.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class clsMoghayerat26
    {
        public int SanadDetWithoutMasterCount { get; set; }
        public int SanadDetCount { get; set; }
        public int ViewSanadDetailCount { get; set; }

        /// <summary>
        /// Counts type-50 detail rows whose AsGuid is not among the Guid values of Acc_Sanad.
        /// </summary>
        static async Task<int> GetSanadDetailWithoutMasterAsync(string contextGuid)
        {
            try
            {
                int res = 0;
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("select Count(*) from Acc_SanadDet where AsType=50 and AsGuid not in (select Guid from Acc_Sanad)", cn))
                    {
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        // COUNT(*) yields one row of SQL int, which GetInt32 reads; res stays 0
                        // only if no row comes back.
                        if (await dr.ReadAsync()) { res = dr.GetInt32(0); }
                        cn.Close();
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        static async Task<int> GetSanadDetailCountAsync(string contextGuid)
        {
            try
            {
                int res = 0;
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("select count(*) from Acc_SanadDet where AsType=50", cn))
                    {
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        if (await dr.ReadAsync()) { res = dr.GetInt32(0); }
                        cn.Close();
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Same count over Acc_ViewSanadDetail, so comparing it with SanadDetCount shows whether
        /// the view holds as many type-50 rows as the base table.
        /// </summary>
        static async Task<int> GetViewSanadDetailCountAsync(string contextGuid)
        {
            try
            {
                int res = 0;
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("select count(*) from Acc_ViewSanadDetail where AsType=50", cn))
                    {
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        if (await dr.ReadAsync()) { res = dr.GetInt32(0); }
                        cn.Close();
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        public static async Task<clsMoghayerat26> GetAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            try
            {
                // The initializer's awaits run in the order written, one query at a time. If any
                // of them throws, the remaining queries do not run and no object is returned.
                return new clsMoghayerat26
                {
                    SanadDetCount = await GetSanadDetailCountAsync(contextGuid),
                    SanadDetWithoutMasterCount = await GetSanadDetailWithoutMasterAsync(contextGuid),
                    ViewSanadDetailCount = await GetViewSanadDetailCountAsync(contextGuid)
                };
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
