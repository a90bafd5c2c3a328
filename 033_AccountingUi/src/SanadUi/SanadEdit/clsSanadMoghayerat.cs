/*
 * Reads the rows of sp_Fix_SanadLevel into objects that the grid binds to. GetAllAsync opens the
 * connection, runs the procedure and builds one instance per row through the constructor. The
 * constructor copies each non-null column into its property, and DateSh is derived from DateM
 * whenever it is read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.SanadUi.SanadEdit
{
    public class clsSanadMoghayerat
    {
        public int SanadId { get; set; }
        public EnSanadType SanadType { get; set; }
        public int SanadNo { get; set; }
        public long CodeKol { get; set; }
        public DateTime DateM { get; set; }

        public string DateSh
        {
            get { return Calendar.MiladiToShamsi(DateM); }
        }

        public string KolName { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The reader must already sit on a row, as it does inside the loop in GetAllAsync; the
        /// constructor reads that row only and never advances the reader.
        /// </summary>
        public clsSanadMoghayerat(System.Data.SqlClient.SqlDataReader dr)
        {
            LoadData(dr);
        }

        /// <summary>
        /// تابع بارگذاری داده ها
        /// </summary>
        /// <param name="dr">داده های بازگشتی</param>
        private void LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            // Column names differ from the property names: IDSanad feeds SanadId, Code feeds
            // CodeKol, Date feeds DateM and Name feeds KolName. Code is unboxed as long, so it
            // must come back as bigint. A failed cast is logged, and every property after it keeps
            // its default.
            try
            {
                if (dr["IDSanad"] != DBNull.Value)
                {
                    SanadId = (int)dr["IDSanad"];
                }
                if (dr["SanadType"] != DBNull.Value)
                {
                    SanadType = (EnSanadType)dr["SanadType"];
                }
                if (dr["Code"] != DBNull.Value)
                {
                    CodeKol = (long)dr["Code"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    SanadNo = (int)dr["SanadNo"];
                }
                if (dr["Date"] != DBNull.Value)
                {
                    DateM = (DateTime)dr["Date"];
                }
                if (dr["Name"] != DBNull.Value)
                {
                    KolName = dr["Name"].ToString();
                }
                if (dr["Description"] != DBNull.Value)
                {
                    Description = dr["Description"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// تابع بازگشت تمام داده ها
        /// </summary>
        /// <returns>ليست تمام داده ها</returns>
        public static async Task<List<clsSanadMoghayerat>> GetAllAsync(string contextGuid)
        {
            // Errors are logged and not rethrown, so a failed query returns whatever rows were
            // read before the failure, often none. Callers cannot tell a failure from an empty
            // result.
            var list = new List<clsSanadMoghayerat>();
            try
            {
                using (var cn = new System.Data.SqlClient.SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand("[sp_Fix_SanadLevel]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            // Rows are fetched with the synchronous Read, even though the open and
                            // execute steps before it are awaited.
                            while (dr.Read())
                            {
                                list.Add(new clsSanadMoghayerat(dr));
                            }
                            // The connection is closed while the reader is still open; the
                            // reader's using block disposes the reader afterward.
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return list;
        }
    }
}
