/*
 * Reads the rows of a SQL query stored in resources into clsMoghayerat22 objects, taking the Type,
 * SANADNO and Variance columns. GetAllAsync opens a connection built from the context string, runs
 * the query and builds one object per row, logging any error. Moghayerat22Model is a separate data
 * holder that the loader does not use.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using AccountingDal.Properties;
using Serilog;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.Moghayerat22
{
    public class clsMoghayerat22
    {
        public string TableName { get; set; }
        public int SanadNo { get; set; }
        public decimal Variance { get; set; }
        public clsMoghayerat22(SqlDataReader dr)
        {
            LoadData(dr);
        }
        /// <summary>
        /// Each column is checked for DBNull, so a null value leaves its property at the default
        /// (null, 0 or 0m); a cast or parse exception is logged and the partly filled object is
        /// still kept.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Type"] != DBNull.Value)
                    this.TableName = dr["Type"].ToString();

                if (dr["SANADNO"] != DBNull.Value)
                    this.SanadNo = (int)dr["SANADNO"];

                if (dr["Variance"] != DBNull.Value)
                    this.Variance = Utilities.ParseToDecimal(dr["Variance"].ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }
        public static async Task<List<clsMoghayerat22>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor("GetAllAsync");
            var result = new List<clsMoghayerat22>();
            try
            {
                using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new SqlCommand(Resources.Moghayerat22, cn);
                await cn.OpenAsync(token);
                var dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    result.Add(new clsMoghayerat22(dr));
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            // After a failure, this returns the rows added so far, possibly none, so callers
            // cannot tell an error from an empty result.
            return result;
        }
    }

    public class Moghayerat22Model
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
    }
}
