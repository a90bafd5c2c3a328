/*
 * Builds one detail row from the current record of a SqlDataReader: the constructor calls
 * LoadData, which copies each named column into a property only when it is not DBNull, so null
 * columns keep defaults (0 for numbers, null for strings). Decimal columns pass through their
 * string form into Utilities.ParseToDecimal. An exception while reading is logged through Serilog
 * and not rethrown.
 */
using PacketParser;
using System;
using System.Data.SqlClient;

namespace AccountingUi.Moghayerat.Moghayerat21
{

    public class clsMoghayerat21Details
    {
        public int VSanadDetail_SanadNo { get; set; }

        public int ViewWeb_SanadNo { get; set; }

        public string HesabName { get; set; }

        public decimal Moghayerat { get; set; }

        public decimal GardeshSum { get; set; }

        public decimal AggregateSum { get; set; }

        public string SanadRowDescription { get; set; }

        /// <summary>
        /// The reader must already be positioned on a row; this constructor never calls Read.
        /// </summary>
        public clsMoghayerat21Details(SqlDataReader dr)
        {
            LoadData(dr);
        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["VSanad_SanadNo"] != DBNull.Value)
                {
                    // The direct cast needs a SQL int column; another type throws, jumping to the
                    // catch and skipping every later column.
                    VSanadDetail_SanadNo = (int)dr["VSanad_SanadNo"];
                }
                if (dr["View_SanadNo"] != DBNull.Value)
                {
                    ViewWeb_SanadNo = (int)dr["View_SanadNo"];
                }

                if (dr["AggregateSum"] != DBNull.Value)
                {
                    AggregateSum = Utilities.ParseToDecimal(dr["AggregateSum"].ToString());
                }
                if (dr["GardeshSum"] != DBNull.Value)
                {
                    GardeshSum = Utilities.ParseToDecimal(dr["GardeshSum"].ToString());
                }

                if (dr["Moghayerat"] != DBNull.Value)
                {
                    Moghayerat = Utilities.ParseToDecimal(dr["Moghayerat"].ToString());
                }
                if (dr["SanadRowDescription"] != DBNull.Value)
                {
                    SanadRowDescription = dr["SanadRowDescription"].ToString();
                }
                if (dr["HesabName"] != DBNull.Value)
                {
                    HesabName = dr["HesabName"].ToString();
                }
            }
            catch (Exception ex)
            {
                // The caller gets no exception and keeps an object holding only the columns read
                // before the failure.
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
