/*
 * Stores one salary amount per pair of year and group, keyed by nYear and GroupId instead of a
 * generated ID. GetAsync and GetAllAsync fill instances through LoadData. SaveAsync hands the key
 * and Price to a single save procedure with no insert-or-update choice on the client side, and
 * DeleteAsync removes the row for the current key. GetPriceSanavatAsync is static and needs no
 * instance: it turns two dates and a prior count into a year number, then asks the database for
 * the amount for that year and group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    [Serializable]
    [DoNotPruneType]
    public class BaseYearsSalary
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// nYear and GroupId together identify the row for GetAsync, SaveAsync and DeleteAsync.
        /// Both must come back from the database as smallint for the casts in LoadData to succeed.
        /// </summary>
        public Int16 nYear { get; set; } = 0;
        public Int16 GroupId { get; set; } = 0;
        public decimal Price { get; set; }
        /// <summary>
        /// Only read from the database: SaveAsync does not send it, and it stays null when the
        /// column is null.
        /// </summary>
        public string Name { get; set; }

        public BaseYearsSalary(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Returns an instance even when no row matches. In that case nYear and GroupId remain 0
        /// instead of taking pYear and pGroup, so a DeleteAsync on the result targets year 0, group
        /// 0.
        /// </summary>
        public static async Task<BaseYearsSalary> GetAsync(string contextGuid, Int16 pYear, Int16 pGroup,
                                               CancellationToken token)
        {
            try
            {
                BaseYearsSalary ret = new BaseYearsSalary(contextGuid);
                await ret.LoadDataAsync(pYear, pGroup, token);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public BaseYearsSalary(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }

        private async Task<bool> LoadDataAsync(Int16 pYear,Int16 pGroup, CancellationToken token)
        {
            try
            {
                bool result = false;
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("sp_BaseYearsSalary_SelectRow", cn))
                {
                    cmd.Parameters.AddWithValue("nYear", pYear);
                    cmd.Parameters.AddWithValue("GroupId", pGroup);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                        {
                            LoadData(dr);
                            result = true;
                        }

                        cn.Close();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Price unboxes straight to decimal, so the column must be a decimal or money type. Any
        /// other type throws InvalidCastException, which is logged and rethrown.
        /// </summary>
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["nYear"].ToString() != DBNull.Value.ToString())
                    nYear = (Int16)dr["nYear"];
                if (dr["GroupId"].ToString() != DBNull.Value.ToString())
                    GroupId = (Int16)dr["GroupId"];
                if (dr["Price"].ToString() != DBNull.Value.ToString())
                    Price = (decimal)dr["Price"];
                if (dr["Name"].ToString() != DBNull.Value.ToString())
                    Name = dr["Name"].ToString();
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Sends only the key and Price, leaving the choice between insert and update to
        /// sp_BaseYearsSalary_Save. The method returns true whenever no exception occurs.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token)
        {
            try
            {
                using SqlConnection cn =
                    new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid));
                using SqlCommand cmd = new SqlCommand("", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("nYear", nYear);
                cmd.Parameters.AddWithValue("GroupId", GroupId );
                cmd.Parameters.AddWithValue("Price", Price);
                await cn.OpenAsync(token);
                cmd.CommandText = "dbo.sp_BaseYearsSalary_Save";
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using SqlConnection cn =
                    new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid));
                using SqlCommand cmd = new SqlCommand("[dbo].[sp_BaseYearsSalary_DeleteRow]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("nYear", nYear);
                cmd.Parameters.AddWithValue("GroupId", GroupId);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Unlike the lists in Bank and BankHesabType, this takes no extItem, so the result holds
        /// only database rows, in the order the procedure returns them.
        /// </summary>
        public static async Task<List< BaseYearsSalary>> GetAllAsync(string contextGuid, CancellationToken token)
        {
            List< BaseYearsSalary> ret = new List< BaseYearsSalary>();
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd =
                       new SqlCommand("[sp_BaseYearsSalary_SelectAll]", cn)
                       { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                            ret.Add(new BaseYearsSalary(contextGuid, dr));

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Returns 0 when the procedure gives no value, or a value whose text is empty. Otherwise
        /// the scalar is parsed from its text into decimal.
        /// </summary>
        public static async Task< decimal> GetPriceSanavatAsync(string contextGuid, DateTime startDateMGharardad,
            DateTime currentDate,
            Int32 groupid, Int32 psanavat, CancellationToken token)
        {
            try
            {
                decimal xsum = 0;
                // The day difference is divided by 30 and added to psanavat, so psanavat counts
                // the same 30-day units. The total is then divided by 12 and truncated toward
                // zero. Example: psanavat 18 with currentDate 365 days after startDateMGharardad
                // gives 365/30 = 12.17, plus 18 = 30.17, divided by 12 = 2.51, so nYear is 2. A
                // currentDate 45 days before the start with psanavat 0 gives -1.5/12 = -0.125,
                // which truncates to 0.
                Int32 nYear = (Int32)((psanavat + (currentDate - startDateMGharardad).TotalDays / 30) / 12);
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd =
                       new SqlCommand("[sp_BaseYearsSalary_GetSanavatAmount]", cn)
                           { CommandType = CommandType.StoredProcedure })
                {
                    // The computed nYear and groupid are both sent as Int32, even though the
                    // stored rows use smallint keys.
                    cmd.Parameters.AddWithValue("nYear", nYear);
                    cmd.Parameters.AddWithValue("GroupId", groupid);
                    await cn.OpenAsync(token);
                    object retval = await cmd.ExecuteScalarAsync(token);
                    if (retval != null && retval.ToString() != "")
                        xsum = Convert.ToDecimal(retval.ToString());
                    cn.Close();
                    return xsum;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
