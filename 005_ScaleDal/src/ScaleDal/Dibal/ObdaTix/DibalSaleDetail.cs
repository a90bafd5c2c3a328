/*
 * Reads unread sale rows from the Dibal database into DibalSaleDetail objects. GetAllUnReadAsync
 * runs the sp_DibalSale_SelectUnreadItems procedure and passes each row to ReadFactorAsync.
 * ReadFactorAsync copies the columns and stamps the object with the connection string it was read
 * through. Any exception in either method is logged and rethrown.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace ScaleDal.Dibal.ObdaTix
{
    /// <summary>
    /// One sale row as returned by the unread-items procedure, including the scale's IP address and
    /// memory number from the same row.
    /// </summary>
    public class DibalSaleDetail
    {
        public long ID { get; set; }
        public string TotalBytes { get; set; }
        public DateTime Saat { get; set; }
        public string ScaleDate { get; set; }
        public byte ScaleNo { get; set; }
        public int RecieptNo { get; set; }
        public double Amount { get; set; }
        public double OrderTotalSum { get; set; }
        public bool Off { get; set; }
        public string Clientkey { get; set; }

        /// <summary>
        /// Set only by ReadFactorAsync, to the Dibal connection string the row was read through.
        /// </summary>
        public string ConnectionString { get; private set; }
        public double Price { get; set; }
        public double RowSum { get; set; }
        public string ScaleIp { get; set; }
        public int MemNo { get; set; }

        /// <summary>
        /// Returns every row the procedure yields, in reader order; an empty result gives an empty
        /// list, not null.
        /// </summary>
        internal static async Task<List<DibalSaleDetail>> GetAllUnReadAsync(string dibalSqlConnectionString, string scaleConnectionString)
        {
            try
            {
                var list = new List<DibalSaleDetail>();
                using (SqlConnection cn = new SqlConnection(dibalSqlConnectionString))
                using (SqlCommand cmd = new SqlCommand("[sp_DibalSale_SelectUnreadItems]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        // Each row is converted while the reader is still open, since
                        // ReadFactorAsync reads from the reader's current row.
                        while (await dr.ReadAsync())
                        {
                            list.Add(await ReadFactorAsync(dibalSqlConnectionString, scaleConnectionString, dr));
                        }
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Maps the reader's current row, and NULL columns leave defaults. Non-string columns are
        /// unboxed directly, so ID must be bigint, ScaleNo tinyint, RecieptNo and MemNo int, Amount
        /// and the price columns float, and Off bit; otherwise an InvalidCastException is logged
        /// and rethrown.
        /// </summary>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
        internal static async Task<DibalSaleDetail> ReadFactorAsync(string connectionstring, string scaleConnectionString, SqlDataReader cd)
        {
            try
            {
                var it = new DibalSaleDetail();
                if (cd["ID"] != DBNull.Value)
                {
                    it.ID = (long)cd["ID"];
                }
                if (cd["TotalBytes"] != DBNull.Value)
                {
                    it.TotalBytes = cd["TotalBytes"].ToString();
                }
                if (cd["Saat"] != DBNull.Value)
                {
                    it.Saat = (DateTime)cd["Saat"];
                }
                // ScaleDate keeps the ToString text of the column value, whatever its SQL type.
                if (cd["ScaleDate"] != DBNull.Value)
                {
                    it.ScaleDate = cd["ScaleDate"].ToString();
                }
                if (cd["ScaleNo"] != DBNull.Value)
                {
                    it.ScaleNo = (byte)cd["ScaleNo"];
                }
                if (cd["RecieptNo"] != DBNull.Value)
                {
                    it.RecieptNo = (int)cd["RecieptNo"];
                }
                if (cd["Amount"] != DBNull.Value)
                {
                    it.Amount = (double)cd["Amount"];
                }
                // Column names differ from property names here: FinalPrice fills OrderTotalSum,
                // RowPrice fills RowSum, and IpAddress below fills ScaleIp.
                if (cd["FinalPrice"] != DBNull.Value)
                {
                    it.OrderTotalSum = (double)cd["FinalPrice"];
                }
                if (cd["Off"] != DBNull.Value)
                {
                    it.Off = (bool)cd["Off"];
                }
                if (cd["ClientKey"] != DBNull.Value)
                {
                    it.Clientkey = cd["ClientKey"].ToString();
                }
                if (cd["Price"] != DBNull.Value)
                {
                    it.Price = (double)cd["Price"];
                }
                if (cd["RowPrice"] != DBNull.Value)
                {
                    it.RowSum = (double)cd["RowPrice"];
                }
                if (cd["IpAddress"] != DBNull.Value)
                {
                    it.ScaleIp = cd["IpAddress"].ToString();
                }
                if (cd["MemNo"] != DBNull.Value)
                {
                    it.MemNo = (int)cd["MemNo"];
                }
                // Set after all columns are mapped, so each returned object records which Dibal
                // database it was read from.
                it.ConnectionString = connectionstring;
                return it;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
