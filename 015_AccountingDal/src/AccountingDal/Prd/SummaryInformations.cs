/*
 * Loads per-product summary figures (total amount, count and last document Guid for back-sell,
 * sell, buy and back-buy) from a stored procedure into public properties. Each constructor first
 * stores the context value, then calls LoadData, which builds a connection from ContextGuid,
 * passes the product Guid and a party Guid (Guid.Empty when none is given), and hands the first
 * result row to the reader overload that copies columns into properties. Every stage runs inside a
 * JaegerMonitor scope and sends caught exceptions to WebErrorLog instead of rethrowing, so callers
 * get an object whose unassigned properties keep their defaults.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.Data.SqlClient;
using System.Data;
using PacketParser;
using PacketParser.Entities;

namespace AccountingDal.Prd
{
    public class SummaryInformations : IHasContext
    {
        /// <summary>
        /// Passed to every JaegerMonitor and error-log call so entries from this class share one
        /// source identifier.
        /// </summary>
        private const string JaegerFileName = "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingDal\\Prd\\SummaryInformations.cs";

        #region Properties

        public decimal TotalSumBackSellOfProduct { get; set; }
        public double CountOfBackSell { get; set; }
        public Guid LastBackSellGuid { get; set; }

        public decimal TotalSumSellOfProduct { get; set; }
        public double CountOfSell { get; set; }
        public Guid LastSellGuid { get; set; }

        public decimal TotalSumBuyOfProduct { get; set; }
        public double CountOfBuy { get; set; }
        public Guid LastBuyGuid { get; set; }

        public decimal TotalSumBackBuyOfProduct { get; set; }
        public decimal CountOfBackBuy { get; set; }
        public Guid LastBackBuyGuid { get; set; }


        #endregion

        #region Constractor
        public SummaryInformations(string contextGuid, Guid productGuid)
        {
            using (new JaegerMonitor(".ctor", JaegerFileName, 60000))
            {
                try
                {
                    // Must be set before LoadData, because the connection string is derived from
                    // ContextGuid; with it unset the connection cannot be built and the error is
                    // only logged.
                    ContextGuid = contextGuid;
                    LoadData(productGuid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", JaegerFileName, 41);
                }
            }
        }

        /// <summary>
        /// Same as the product-only constructor but passes a real party Guid to the procedure
        /// instead of Guid.Empty.
        /// </summary>
        public SummaryInformations(string contextGuid, Guid productGuid, Guid tafsilGuid)
        {
            using (new JaegerMonitor(".ctor", JaegerFileName, 60000))
            {
                try
                {
                    ContextGuid = contextGuid;
                    LoadData(productGuid, tafsilGuid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", JaegerFileName, 55);
                }
            }
        }

        #endregion

        #region Methods

        private void LoadData(Guid productGuid, Guid tafsilGuid)
        {
            using (new JaegerMonitor("LoadData", JaegerFileName, 60000))
            {
                try
                {
                    using SqlConnection cnn = new SqlConnection(ContextGuid.GetSqlConnectionString());

                    SqlCommand cmd = new SqlCommand("[SP_GetSummaryInformation_PRDCustomer]", cnn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.Add("@PRDGuid", SqlDbType.UniqueIdentifier).Value = productGuid;
                    cmd.Parameters.Add("@TafsilGuid", SqlDbType.UniqueIdentifier).Value = tafsilGuid;

                    cnn.Open();

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read; with no rows the properties are left as they
                        // were, which is zero or Guid.Empty on a new instance but the previous
                        // figures when LoadData is called again.
                        if (reader.Read())
                        {
                            LoadData(reader);
                        }

                        reader.Close();
                        cnn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadData", JaegerFileName, 79);
                }
            }
        }

        /// <summary>
        /// Public, so an existing instance can be reloaded for another product; it always sends
        /// Guid.Empty as the party filter.
        /// </summary>
        public void LoadData(Guid productGuid)
        {
            using (new JaegerMonitor("LoadData", JaegerFileName, 60000))
            {
                try
                {
                    using SqlConnection cnn = new SqlConnection(ContextGuid.GetSqlConnectionString());

                    SqlCommand cmd = new SqlCommand("[SP_GetSummaryInformation_PRDCUSTOMER]", cnn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.Add("@PRDGuid", SqlDbType.UniqueIdentifier).Value = productGuid;
                    // Guid.Empty keeps the parameter list identical to the two-argument overload,
                    // so one procedure signature serves both.
                    cmd.Parameters.Add("@TafsilGuid", SqlDbType.UniqueIdentifier).Value = Guid.Empty;

                    cnn.Open();

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            LoadData(reader);
                        }

                        reader.Close();
                        cnn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadData", JaegerFileName, 101);
                }
            }
        }

        /// <summary>
        /// Assumes the reader is already positioned on a row; the callers guarantee this by calling
        /// it only after Read returns true.
        /// </summary>
        private void LoadData(SqlDataReader reader)
        {
            using (new JaegerMonitor("LoadData", JaegerFileName, 60000))
            {
                try
                {
                    // Direct casts require each column to be non-null and of exactly the cast
                    // type; a DBNull or other type throws InvalidCastException, which is caught
                    // below, so every property after the failing one stays unassigned (e.g. a null
                    // CountOfSell leaves the sell, buy and back-buy fields untouched).
                    TotalSumBackSellOfProduct = (decimal)reader["TotalSumBackSellOfProduct"];
                    CountOfBackSell = (double)reader["CountOfBackSell"];
                    LastBackSellGuid = (Guid)reader["LastBackSellGuid"];

                    TotalSumSellOfProduct = (decimal)reader["TotalSumSellOfProduct"];
                    CountOfSell = (double)reader["CountOfSell"];
                    LastSellGuid = (Guid)reader["LastSellGuid"];

                    TotalSumBuyOfProduct = (decimal)reader["TotalSumBuyOfProduct"];
                    CountOfBuy = (double)reader["CountOfBuy"];
                    LastBuyGuid = (Guid)reader["LastBuyGuid"];

                    TotalSumBackBuyOfProduct = (decimal)reader["TotalSumBackBuyOfProduct"];
                    // The cast here is decimal while the other counts use double, so this column
                    // must come back with a decimal SQL type for the read to succeed.
                    CountOfBackBuy = (decimal)reader["CountOfBackBuy"];
                    LastBackBuyGuid = (Guid)reader["LastBackBuyGuid"];
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadData", JaegerFileName, 131);
                }
            }
        }

        #endregion

        #region IHasContext Members

        /// <summary>
        /// Supplies the connection string through GetSqlConnectionString for both database
        /// overloads of LoadData.
        /// </summary>
        public string ContextGuid { get; set; }

        #endregion
    }
}
