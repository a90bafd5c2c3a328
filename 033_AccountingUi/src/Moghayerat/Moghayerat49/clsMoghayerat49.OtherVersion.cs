/*
 * Loads cheque and payment rows from a SQL query stored as a resource and turns each row into an
 * object whose date fields are also exposed as converted strings. GetAllAsync opens a connection
 * for the given context, runs the query and builds one object per row through the constructor,
 * which stores the context and calls LoadData. LoadData copies each non-null column into its
 * property. When LoadData throws, the error is logged twice and swallowed by the constructor, so
 * the object is still added with only the fields read so far.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using AccountingDal.Properties;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Moghayerat.Moghayerat49
{
    public class clsMoghayerat49 : IHasContext
    {
        public Guid ChequeGuid { get; set; }

        public Guid? AsGuid { get; set; }
        public string ChequeNumber { get; set; }
        public DateTime ChequeDateM { get; set; }
        /// <summary>
        /// Computed on every read rather than stored; when the ChequeDate column was null this
        /// converts DateTime.MinValue.
        /// </summary>
        public string ChequeDateSh => Calendar.MiladiToCalture(ChequeDateM);
        public decimal Price { get; set; }
        public string BankName { get; set; }
        public string TafsilName { get; set; }
        public int PardakhtNumber { get; set; }
        public DateTime? PardakhtDateM { get; set; }
        public string PardakhtDateSh => Calendar.MiladiToCalture(PardakhtDateM);
        public string ContextGuid { get; private set; }

        /// <summary>
        /// The reader must already be positioned on a row, as it is inside the ReadAsync loop,
        /// because LoadData reads the current row's columns by name.
        /// </summary>
        public clsMoghayerat49(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public static async System.Threading.Tasks.Task<List<clsMoghayerat49>> GetAllAsync(string contextGuid)
        {
            List<clsMoghayerat49> list = new List<clsMoghayerat49>();
            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand(Resources.Moghayerat49, cn))
                {
                    // Gives the query up to 300 seconds instead of the 30-second SqlCommand
                    // default.
                    cmd.CommandTimeout = 300;
                    await cn.OpenAsync().ConfigureAwait(false);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (await dr.ReadAsync().ConfigureAwait(false))
                        {
                            // The same reader is reused for every row, so each object copies its
                            // values during construction before the next ReadAsync moves on.
                            list.Add(new clsMoghayerat49(contextGuid, dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
            // On any failure this returns the rows collected so far, possibly an empty list, but
            // never null.
            return list;
        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // Null columns are skipped and keep their defaults: Guid.Empty, null, 0 or
                // DateTime.MinValue.
                if (dr["ChequeGuid"] != DBNull.Value)
                {
                    ChequeGuid = (Guid)dr["ChequeGuid"];
                }
                if (dr["AsGuid"] != DBNull.Value)
                {
                    AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["ChequeNumber"] != DBNull.Value)
                {
                    ChequeNumber = dr["ChequeNumber"].ToString();
                }
                if (dr["ChequeDate"] != DBNull.Value)
                {
                    ChequeDateM = (DateTime)dr["ChequeDate"];
                }
                if (dr["Price"] != DBNull.Value)
                {
                    Price = (decimal)dr["Price"];
                }
                if (dr["BankName"] != DBNull.Value)
                {
                    BankName = dr["BankName"].ToString();
                }
                if (dr["PardakhtTafsilName"] != DBNull.Value)
                {
                    TafsilName = dr["PardakhtTafsilName"].ToString();
                }
                // The unboxing cast needs the column to be a SQL int; a bigint or decimal column
                // throws InvalidCastException here.
                if (dr["PardakhtId2"] != DBNull.Value)
                {
                    PardakhtNumber = (int)dr["PardakhtId2"];
                }
                if (dr["PardakhtDate"] != DBNull.Value)
                {
                    PardakhtDateM = (DateTime)dr["PardakhtDate"];
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // Rethrown to the constructor, which logs the exception a second time and does not
                // propagate it.
                throw;
            }
        }
    }
}
