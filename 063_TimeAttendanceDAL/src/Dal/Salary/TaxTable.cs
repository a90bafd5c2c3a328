/*
 * Maps one row of a yearly tax table: a salary range, a tax percentage and an initial value, plus
 * a start and end date. Static loaders run stored procedures by id, by year and salary, or by
 * year. Each one fills objects through LoadData from a SqlDataReader. SaveAsync chooses between
 * insert and update from Id, and DeleteAsync removes the row by Id. ContextGuid picks the
 * connection string for every database call, so it must be set before any of them.
 */
using Newtonsoft.Json;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Utility;
using static PacketParser.Entities.WebErrorLog;

namespace TimeAttendanceDAL.Dal.Salary
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class TaxTable
    {
        public string ContextGuid { get; set; }

        public int Id { get; set; }
        public DateTime StartDateM { get; set; }
        public DateTime EndDateM { get; set; }

        [JsonIgnore]
        public string StartDateCalture { get { return Calendar.MiladiToCalture(StartDateM); } }

        [JsonIgnore]
        public string EndDateCalture { get { return Calendar.MiladiToCalture(EndDateM); } }

        public short Year { get; set; }
        public decimal FromPrice { get; set; }
        public decimal ToPrice { get; set; }
        public decimal TaxPercentage { get; set; }
        public decimal InitialValue { get; set; }
        public string Description { get; set; } = "";

        /// <summary>
        /// Fills defaults for a new entry: it starts today, ends at the date Utilities.GotoEndYear
        /// gives for today, and Year is parsed from the first four characters of today's converted
        /// date. A failure here is logged rather than thrown, so the object is still built,
        /// possibly with only some defaults set.
        /// </summary>
        public TaxTable(string contextGuid)
        {

            ContextGuid = contextGuid;

            try
            {
                StartDateM = DateTime.Now;
                EndDateM = Utilities.GotoEndYear(DateTime.Now);
                // If the conversion yields null, the ?. passes null to short.Parse. short.Parse
                // then throws, and the catch below logs it.
                Year = short.Parse(Calendar.MiladiToCalture(DateTime.Now)?.Substring(0, 4));
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        public static async Task<TaxTable> GetAsync(string contextGuid, int id, CancellationToken token)
        {

            // Uses the parameterless constructor, so the date and year defaults of the other
            // constructor are not applied. If no row matches, the caller gets this object with Id
            // 0, not null.
            var ret = new TaxTable { ContextGuid = contextGuid };

            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(ret.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("sp_TaxTable_SelectRow", cn))
                {
                    cmd.Parameters.AddWithValue("Id", id);
                    cmd.CommandType = CommandType.StoredProcedure;

                    await cn.OpenAsync(token);

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                        {
                            ret.LoadData(dr);
                        }
                        cn.Close();
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Looks up the tax table row for a year and a salary amount; the stored procedure chooses
        /// the matching row. As with the id lookup, no match returns an empty object with Id 0.
        /// </summary>
        public static async Task<TaxTable> GetAsync(string contextGuid, short year, decimal salary, CancellationToken token)
        {
            var ret = new TaxTable();
            ret.ContextGuid = contextGuid;

            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(ret.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("sp_TaxTable_SelectOnSalary", cn))
                {
                    cmd.Parameters.AddWithValue("year", year);
                    // The salary is rounded with Utility.RoundPrice before being sent, so the
                    // lookup uses the rounded amount, not the caller's exact value.
                    salary = Utility.Utility.RoundPrice(salary, 1);
                    cmd.Parameters.AddWithValue("salary", salary);
                    cmd.CommandType = CommandType.StoredProcedure;

                    await cn.OpenAsync(token);


                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                        {
                            ret.LoadData(dr);
                        }
                        cn.Close();
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds an entry from the reader's current row. The caller must already have advanced the
        /// reader with Read or ReadAsync.
        /// </summary>
        public TaxTable(string contextGuid, SqlDataReader dr)
        {

            ContextGuid = contextGuid;
            LoadData(dr);
        }


        /// <summary>
        /// Leaves every property at its type default and Description at "". The static loaders rely
        /// on this.
        /// </summary>
        public TaxTable() { }


        /// <summary>
        /// Copies each column into its property. A column whose text form matches DBNull's is
        /// skipped and the property keeps its value. The casts need the exact SQL types: int for
        /// Id, smallint for Year and decimal for the amounts. A failed cast is logged and stops the
        /// copy, so columns before it stay assigned.
        /// </summary>
        void LoadData(SqlDataReader dr)
        {
            try
            {

                if (dr["Id"].ToString() != DBNull.Value.ToString()) Id = (int)dr["Id"];
                if (dr["StartDateM"].ToString() != DBNull.Value.ToString()) StartDateM = (DateTime)dr["StartDateM"];
                if (dr["EndDateM"].ToString() != DBNull.Value.ToString()) EndDateM = (DateTime)dr["EndDateM"];
                if (dr["Year"].ToString() != DBNull.Value.ToString()) Year = (Int16)dr["Year"];
                if (dr["FromPrice"].ToString() != DBNull.Value.ToString()) FromPrice = (decimal)dr["FromPrice"];
                if (dr["ToPrice"].ToString() != DBNull.Value.ToString()) ToPrice = (decimal)dr["ToPrice"];
                if (dr["TaxPercentage"].ToString() != DBNull.Value.ToString()) TaxPercentage = (decimal)dr["TaxPercentage"];
                if (dr["InitialValue"].ToString() != DBNull.Value.ToString()) InitialValue = (decimal)dr["InitialValue"];
                if (dr["Description"].ToString() != DBNull.Value.ToString()) Description = dr["Description"].ToString();

            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Inserts when Id is zero or negative, otherwise updates. When pcn is given, the caller
        /// owns it: it must already be open, and this method neither opens nor closes it. Without
        /// pcn, the method opens and closes its own connection. Errors are logged and rethrown, so
        /// a return value is always true.
        /// </summary>
        public async Task<bool> SaveAsync(SqlConnection pcn = null, CancellationToken token = default)
        {

            try
            {


                SqlConnection cn = pcn ?? new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid));
                // The command text is empty at first. The eight shared parameters are added before
                // the procedure is chosen, so insert and update both receive them.
                using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("StartDateM", StartDateM);
                    cmd.Parameters.AddWithValue("EndDateM", EndDateM);
                    cmd.Parameters.AddWithValue("Year", Year);
                    cmd.Parameters.AddWithValue("FromPrice", FromPrice);
                    cmd.Parameters.AddWithValue("ToPrice", ToPrice);
                    cmd.Parameters.AddWithValue("TaxPercentage", TaxPercentage);
                    cmd.Parameters.AddWithValue("InitialValue", InitialValue);
                    cmd.Parameters.AddWithValue("Description", Description);


                    if (pcn == null)
                        await cn.OpenAsync(token);

                    if (Id <= 0)
                    {
                        cmd.CommandText = "dbo.sp_TaxTable_Insert";


                        // The insert returns the new key as a scalar. Storing it in Id makes a
                        // later SaveAsync on the same object run an update instead of a second
                        // insert.
                        object retval = await cmd.ExecuteScalarAsync(token);
                        if (retval != null)
                            Id = Convert.ToInt16(retval.ToString());

                        // Builds a description of the saved values with translated labels. Amounts
                        // use the "N0" format: digits grouped, no decimals.
                        string Desc = " [ افزودن جدول مالیاتی] : " + Description + " [سال عملکرد] : " + Year.ToString() + " [تاریخ اجراء از] : " + Calendar.MiladiToCalture(StartDateM) + " [ToDate] : " + Calendar.MiladiToCalture(EndDateM)
                            + " [بازه مبلغ از] : " + FromPrice.ToString("N0") + " [ToPrice] : " + ToPrice.ToString("N0") + " [و در صد] " + TaxPercentage.ToString() + " [و مبلغ پیش فرض] " + InitialValue.ToString("N0");
                    }
                    else
                    {
                        cmd.CommandText = "dbo.sp_TaxTable_Update";
                        // Only the update procedure receives Id.
                        cmd.Parameters.AddWithValue("Id", Id);

                        await cmd.ExecuteNonQueryAsync(token);

                        string Desc = "  [ویرایش جدول مالیاتی] : " + Description + " [سال عملکرد] : " + Year.ToString() + " [تاریخ اجراء از] : " + Calendar.MiladiToCalture(StartDateM) + " [ToDate] : " + Calendar.MiladiToCalture(EndDateM)
                             + " [بازه مبلغ از] : " + FromPrice.ToString("N0") + " [ToPrice] : " + ToPrice.ToString("N0") + " [و در صد] " + TaxPercentage.ToString() + " [و مبلغ پیش فرض] " + InitialValue.ToString("N0");
                    }

                    // Closes the connection only when this method opened it.
                    if (pcn == null)
                        cn.Close();
                }
                return true;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Deletes the row whose key equals Id, on a connection of its own. The description built
        /// afterwards reads the values the object still holds.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token = default)
        {

            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_TaxTable_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", Id);

                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();

                    string Desc = "  [حذف جدول مالیاتی] : " + Description + " [سال عملکرد] : " + Year.ToString() + " [تاریخ اجراء از]: " + Calendar.MiladiToCalture(StartDateM) + " [ToDate] : " + Calendar.MiladiToCalture(EndDateM)
                           + " [بازه مبلغ از] : " + FromPrice.ToString("N0") + " [ToPrice]: " + ToPrice.ToString("N0") + " [و در صد] " + TaxPercentage.ToString() + " [و مبلغ پیش فرض] " + InitialValue.ToString("N0");
                    return true;
                }
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Returns every row for the given year, each built by the reader constructor, or an empty
        /// list when none match.
        /// </summary>
        public static async Task<List<TaxTable>> GetAllAsync(string contextGuid, short year, CancellationToken token)
        {
            List<TaxTable> ret = new List<TaxTable>();


            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand("[sp_TaxTable_SelectAll]", cn))
                {

                    cmd.Parameters.AddWithValue("year", year);

                    cmd.CommandType = CommandType.StoredProcedure;

                    await cn.OpenAsync(token);

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token)) ret.Add(new TaxTable(contextGuid, dr));
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Returns the scalar from sp_TaxTable_IsExistTable for the year, converted to Int16.
        /// </summary>
        public static async Task<Int16> RecordCountAsync(string contextGuid, short year, CancellationToken token)
        {

            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand("[sp_TaxTable_IsExistTable]", cn) { CommandType = CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("year", year);
                    await cn.OpenAsync(token);

                    object retval = await cmd.ExecuteScalarAsync(token);
                    // A null scalar means no result set value, so execution falls through to
                    // return 0.
                    if (retval != null)
                        return Convert.ToInt16(retval.ToString());

                    cn.Close();
                }

            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
            return 0;
        }

    }

}
