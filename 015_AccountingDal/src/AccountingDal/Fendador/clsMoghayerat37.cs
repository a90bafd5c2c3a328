/*
 * Runs the Moghayerat37 resource query and maps each row to an object pairing two Sanad entries.
 * Each side has its own type, Tafsil Guid and Tafsil name, and the pair shares one date, Id2 and
 * Price. GetAllAsync opens a connection for contextGuid and creates one object per row. The
 * constructor stores the context and calls LoadData; LoadData logs and rethrows a mapping error,
 * and the constructor logs and swallows it, so the row is still added. The display strings are
 * recomputed from the stored types and date on each read.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    /// <summary>
    /// اختلاف معکوس سند
    /// </summary>
    public class clsMoghayerat37 : IHasContext
    {

        public Guid SanadGuid1 { get; set; }
        public PacketParser.Entities.Document SanadType1 { get; set; }

        public string SanadType1ForDisplay => Utilities.GetDisplay(SanadType1);
        public Guid TafsilGuid1 { get; set; }
        public Guid TafsilGuid2 { get; set; }
        public PacketParser.Entities.Document SanadType2 { get; set; }

        public string SanadType2ForDisplay => Utilities.GetDisplay(SanadType2);
        public string TafsilName1 { get; set; }
        public string TafsilName2 { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
        public int Id2 { get; set; }
        public decimal Price { get; set; }
        public string ContextGuid { get; private set; }

        #region 
        /// <summary>
        /// Because this catch swallows the exception that LoadData rethrows, the caller cannot tell
        /// a fully loaded item from a partly loaded one. For example, if SanadType2 fails to cast,
        /// SanadGuid1, SanadType1 and both Tafsil Guids are set, while the names, date, Price and
        /// Id2 stay default.
        /// </summary>
        public clsMoghayerat37(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Methods
        public static async Task<List<clsMoghayerat37>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            var list = new List<clsMoghayerat37>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat37, cn))
                    {
                        // Only this open call observes the token; once the connection is open, the
                        // reader and the row loop run to completion.
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(new clsMoghayerat37(contextGuid, dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller receives whatever rows were
                // added before the failure.
                Serilog.Log.Error(ex, "");
            }

            return list;
        }
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["SanadGuid1"] != DBNull.Value) SanadGuid1 = (Guid)dr["SanadGuid1"];
                // This is a direct unboxing to Document, as with SanadType2 below, so both type
                // columns must come back in Document's underlying integral type.
                if (dr["SanadType1"] != DBNull.Value) SanadType1 = (PacketParser.Entities.Document)dr["SanadType1"];
                if (dr["TafsilGuid1"] != DBNull.Value) TafsilGuid1 = (Guid)dr["TafsilGuid1"];
                if (dr["TafsilGuid2"] != DBNull.Value) TafsilGuid2 = (Guid)dr["TafsilGuid2"];
                if (dr["SanadType2"] != DBNull.Value) SanadType2 = (PacketParser.Entities.Document)dr["SanadType2"];
                if (dr["TafsilName1"] != DBNull.Value) TafsilName1 = dr["TafsilName1"].ToString();
                if (dr["TafsilName2"] != DBNull.Value) TafsilName2 = dr["TafsilName2"].ToString();
                if (dr["Date"] != DBNull.Value) DateM = (DateTime)dr["Date"];
                if (dr["Price"] != DBNull.Value) Price = (decimal)dr["Price"];
                if (dr["Id2"] != DBNull.Value) Id2 = (int)dr["Id2"];
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
