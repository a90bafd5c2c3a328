/*
 * Reads the rows of the SQL query stored in Resources.Moghayerat38 for one context and turns each
 * row into a clsMoghayerat38 record with document, tafsil, date and price fields. GetAllAsync
 * opens a connection for the context, runs the query and builds one object per row. The
 * constructor stores the context guid and then maps the row's columns in LoadData. Errors are
 * logged rather than thrown, so callers get back whatever rows were read before a failure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using AccountingDal.Properties;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Calendar;
using static PacketParser.Utilities;
using static PacketParser.Extensions;

namespace AccountingUi.Moghayerat.Moghayerat38
{
    public class clsMoghayerat38:IHasContext
    {
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public string SanadTypeForDisplay => GetDisplay(SanadType);
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Converts DateM on each read, so a row whose Date was null shows DateTime.MinValue
        /// converted.
        /// </summary>
        public string DateSh => MiladiToShamsi(DateM);
        public int Id2 { get; set; }
        public decimal Price { get; set; }
        public decimal TotalPriceAttachment { get; set; }
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public string ContextGuid { get; private set; }

        public clsMoghayerat38(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);
            }
            catch (Exception ex)
            {
                // A mapping failure is logged here and swallowed, so GetAllAsync still adds the
                // object with the fields set before the bad column.
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<List<clsMoghayerat38>> GetAllAsync(string contextGuid)
        {
            var res = new List<clsMoghayerat38>();
            try
            {
                // The connection string is derived from the context guid, so each context reads
                // its own database.
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand(Resources.Moghayerat38, cn);
                await cn.OpenAsync();
                using var dr = await cmd.ExecuteReaderAsync() as SqlDataReader;
                while (await dr!.ReadAsync())
                {
                    var clsMoghayerat38 = new clsMoghayerat38(contextGuid, dr);
                    res.Add(clsMoghayerat38);
                }

                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            // Empty if opening or executing fails; otherwise holds every row mapped before any
            // exception.
            return res;
        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // A null column leaves its property at the default, such as Guid.Empty, 0 or null.
                // Unboxing casts need the exact column type: a bigint Id2 or a float Price throws
                // InvalidCastException.
                if (dr["SanadGuid"] != DBNull.Value)
                {
                    SanadGuid = (Guid)dr["SanadGuid"];
                }

                if (dr["SanadType"] != DBNull.Value)
                {
                    SanadType = (Document)dr["SanadType"];
                }

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["TafsilName"] != DBNull.Value)
                {
                    TafsilName = dr["TafsilName"].ToString();
                }

                if (dr["Date"] != DBNull.Value)
                {
                    DateM = (DateTime)dr["Date"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    Price = (decimal)dr["Price"];
                }
                if (dr["TotalPriceAttachment"] != DBNull.Value)
                {
                    TotalPriceAttachment = (decimal)dr["TotalPriceAttachment"];
                }
                if (dr["Id2"] != DBNull.Value)
                {
                    Id2 = (int)dr["Id2"];
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Rethrown so the constructor also logs it; each bad row is logged twice.
                throw;
            }
        }
    }
}
