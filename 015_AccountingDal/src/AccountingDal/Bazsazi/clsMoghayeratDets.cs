/*
 * Finds and corrects Moghayerat amounts for accounts and products through stored procedures.
 * GetAllMoghayeratAsync runs sp_GlobalCheckAllHesab and turns each row into an instance with
 * LoadData. A caller can pass one instance to FixData_MoghayeratAsync, which uses its Guids to
 * call FixData_HesabAsync, FixData_ProductAsync or both inside one transaction. FixAsync runs
 * SP_Fix on its own. Read errors are only logged, while the fix methods also return them in a
 * ReturnedSaveFuncInfo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Bazsazi
{
    /// <summary>
    /// Each instance is one result row; the static methods open their own connections from the
    /// given connection string and share no state.
    /// </summary>
    public class clsMoghayeratDets
    {
        public static async Task<List<clsMoghayeratDets>> GetAllMoghayeratAsync(string connectionString)
        {
            // If an exception is thrown mid-read, the rows read so far are still returned, so an
            // empty list can mean either no rows or a failure before the first row.
            List<clsMoghayeratDets> DTL = new();
            try
            {
                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd = new("sp_GlobalCheckAllHesab", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync();
                    SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    while (await dr.ReadAsync())
                    {
                        DTL.Add(LoadData(dr));
                    }

                    dr.Close();
                    cn.Close();
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return DTL;
        }
        /// <summary>
        /// Each column is copied only when it is not DBNull, so missing values stay as null Guids,
        /// a null Name or zero Moghayerat. If a cast throws, the fields set before it keep their
        /// values, and the partly filled object is still returned and added to the list.
        /// </summary>
        private static clsMoghayeratDets LoadData(SqlDataReader dr)
        {
            clsMoghayeratDets R = new();
            try
            {
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    R.MoeinGuid = (Guid)dr["MoeinGuid"];
                }

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    R.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["ProductGuid"] != DBNull.Value)
                {
                    R.ProductGuid = (Guid)dr["ProductGuid"];
                }

                if (dr["DepotGuid"] != DBNull.Value)
                {
                    R.DepotGuid = (Guid)dr["DepotGuid"];
                }

                if (dr["Name"] != DBNull.Value)
                {
                    R.Name = dr["Name"].ToString();
                }

                if (dr["MOGHAYERAT"] != DBNull.Value)
                {
                    R.Moghayerat = (decimal)dr["MOGHAYERAT"];
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return R;
        }

        /// <summary>
        /// Runs SP_Fix with no parameters; res stays empty on success and holds the exception on
        /// failure.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixAsync(string connectionString )
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd = new("SP_Fix", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }

            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }

            return res;
        }
        /// <summary>
        /// Both helpers share one connection under tr. The account call runs when MoeinGuid or
        /// TafsilGuid has a value, and the product call needs both ProductGuid and DepotGuid. For
        /// example, with MoeinGuid and ProductGuid set but DepotGuid null, only
        /// sp_Acc_Moein_Tafsil_Credit runs.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixData_MoghayeratAsync(clsMoghayeratDets item, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new(connectionString))
                {
                    await cn.OpenAsync();

                    using (SqlTransaction tr = cn.BeginTransaction())
                    {
                        if (item.MoeinGuid.HasValue || item.TafsilGuid.HasValue)
                        {
                            res.AddReturnedValue(await FixData_HesabAsync(item.MoeinGuid, item.TafsilGuid, item.Moghayerat, tr));
                        }


                        if (item.ProductGuid.HasValue)
                        {
                            if (item.DepotGuid.HasValue)
                            {
                                res.AddReturnedValue(await FixData_ProductAsync(item.Moghayerat, item.DepotGuid.Value, item.ProductGuid.Value, tr));
                            }
                        }

                        // The helpers catch their own exceptions and add them to res, so Commit is
                        // reached even when one of their commands failed; exceptions from
                        // BeginTransaction or Commit go to the outer catch.
                        tr.Commit();
                    }
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        private static async Task<ReturnedSaveFuncInfo> FixData_HesabAsync(Guid? moeinGuid, Guid? tafsilGuid, decimal price, SqlTransaction tr)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlCommand cmd = new("sp_Acc_Moein_Tafsil_Credit", tr.Connection, tr) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@MoeinGuid", moeinGuid);
                    cmd.Parameters.AddWithValue("@TafsilGuid", tafsilGuid);
                    cmd.Parameters.AddWithValue("@Price", price);
                    await cmd.ExecuteNonQueryAsync();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Same pattern on the product side, keyed by depot and product Guids.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> FixData_ProductAsync(decimal price, Guid depotGuid, Guid prdGuid, SqlTransaction tr)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlCommand cmd = new("sp_FixMoghayerat_Product", tr.Connection, tr) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Price", price);
                    cmd.Parameters.AddWithValue("@DepotGuid", depotGuid);
                    cmd.Parameters.AddWithValue("@PrdGuid", prdGuid);
                    await cmd.ExecuteNonQueryAsync();
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public Guid? MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? ProductGuid { get; set; }
        public Guid? DepotGuid { get; set; }
        public string Name { get; set; }
        public decimal Moghayerat { get; set; }
    }
}
