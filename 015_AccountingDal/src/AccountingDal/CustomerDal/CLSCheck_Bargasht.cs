/*
 * Loads the Bargashti, Bargasht_PasShode, SarresidNashode and ReceptionCheck counts and sums for
 * one customer at construction. The constructor stores the context and customer Guid.
 * LoadData(Guid) then runs sp_CUSTOMERS_CheckBargasht with that Guid as @tafsilGuid, and
 * LoadData(SqlDataReader) copies one row into the read-only properties. A failure at any step is
 * logged and leaves the remaining properties at zero, so a failed load looks like a customer with
 * nothing recorded.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccountingDal.CustomerDal
{
    public class CLSCheck_Bargasht : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get ; set ; }
        public System.Guid CustgGuid { get; private set; } = System.Guid.Empty;
        public CLSCheck_Bargasht(string contextGuid, Guid CustomerID)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                // ContextGuid must be set before LoadData runs, because LoadData builds its
                // connection string from it.
                ContextGuid = contextGuid;
                CustgGuid = CustomerID;
                LoadData(CustomerID);
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void LoadData(Guid tafsilGuid)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                using SqlConnection cn1 = new(ContextGuid.GetSqlConnectionString());
                SqlCommand cmd1 = new("sp_CUSTOMERS_CheckBargasht", cn1);
                cmd1.Parameters.AddWithValue("@tafsilGuid", tafsilGuid);
                cmd1.CommandType = CommandType.StoredProcedure;
                cn1.Open();
                using SqlDataReader dr1 = cmd1.ExecuteReader();
                // Only the first row is read. If there is no row, every property stays zero.
                if (dr1.Read())
                {
                    LoadData(dr1);
                }

                dr1.Close();
                cn1.Close();
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void LoadData(SqlDataReader dr)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                if (dr["Bargashti_Count"] != DBNull.Value)
                {
                    // The column must come back as int: it is unboxed to int and then narrowed to
                    // short.
                    Bargashti_Count = (short)(int)dr["Bargashti_Count"];
                }

                if (dr["Bargashti_Sum"] != DBNull.Value)
                {
                    Bargashti_Price = (decimal)dr["Bargashti_Sum"];
                }

                if (dr["BargashtiPasShode_Count"] != DBNull.Value)
                {
                    Bargasht_PasShode_Count = (short)(int)dr["BargashtiPasShode_Count"];
                }

                if (dr["BargashtiPasShode_Sum"] != DBNull.Value)
                {
                    Bargasht_PasShode_Price = (decimal)dr["BargashtiPasShode_Sum"];
                }

                if (dr["SarresidNashode_Count"] != DBNull.Value)
                {
                    SarresidNashode_Count = (short)(int)dr["SarresidNashode_Count"];
                }

                if (dr["SarresidNashode_Sum"] != DBNull.Value)
                {
                    SarresidNashode_Price = (decimal)dr["SarresidNashode_Sum"];
                }

                if (dr["ReceptionCheck_Price"] != DBNull.Value)
                {
                    ReceptionCheck_Price = (decimal)dr["ReceptionCheck_Price"];
                }

                if (dr["ReceptionCheck_Count"] != DBNull.Value)
                {
                    // Unlike the other counts, this one goes through its string form and
                    // ParseToShort, so it does not need a specific SQL column type.
                    ReceptionCheck_Count = PacketParser.Utilities.ParseToShort(dr["ReceptionCheck_Count"].ToString());
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Private setters: only LoadData sets these, so each instance reflects the database as it
        /// was at construction.
        /// </summary>
        public decimal Bargasht_PasShode_Price { get; private set; }
        public short Bargasht_PasShode_Count { get; private set; }
        public decimal Bargashti_Price { get; private set; }
        public short Bargashti_Count { get; private set; }
        public decimal SarresidNashode_Price { get; private set; }
        public short SarresidNashode_Count { get; private set; }
        public decimal ReceptionCheck_Price { get; private set; }
        public short ReceptionCheck_Count { get; private set; }
    }
}
