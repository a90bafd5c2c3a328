/*
 * Compares account totals from two sources of voucher details and reports where they disagree.
 * GetAllAsync runs the Moghayerat21 resource script, which returns one row per account with a
 * total from each side and their difference. CheckVSanadDetailAsync and CheckViewWebAsync each sum
 * debit minus credit over one view. HasMoghayeratAsync chains these three checks into a yes/no
 * answer. GetAllDetailsAsync drills into a single account through a stored procedure chosen by the
 * account's level. Each method opens its own connection from the context Guid, and no state is
 * shared between calls.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    /// <summary>
    /// Each instance holds one account row: the voucher-detail total, the web-view total and their
    /// difference as the script computes it; the class never subtracts them itself.
    /// </summary>
    public class clsMoghayerat21
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public ENHesabLevel Level { get; set; }
        /// <summary>
        /// Computed on every read; if the Level column was null, Level keeps the enum's default
        /// zero value.
        /// </summary>
        public string LevelString => Level.GetDisplay();
        public decimal VSanadDetailAccount { get; set; }
        public decimal ViewWebAccount { get; set; }
        public decimal Moghayerat { get; set; }


        #region Constructor
        public clsMoghayerat21(SqlDataReader dr)
        {
            LoadData(dr);
        }
        #endregion

        #region LoadData
        /// <summary>
        /// Columns are read by name in the order written. A missing column or a type mismatch
        /// throws inside the try, is logged, and leaves that field and every later one at its
        /// default, but the row is still added to the caller's list.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Guid"] != DBNull.Value) { this.Guid = (Guid)dr["Guid"]; }
                if (dr["Name"] != DBNull.Value) { this.Name = dr["Name"].ToString(); }
                // VSanadAccount is unboxed directly, so it must arrive as a SQL decimal or money
                // value; Account and Moghayerat instead pass through their text form into
                // Utilities.ParseToDecimal.
                if (dr["VSanadAccount"] != DBNull.Value) { this.VSanadDetailAccount = (decimal)dr["VSanadAccount"]; }
                if (dr["Account"] != DBNull.Value) { this.ViewWebAccount = Utilities.ParseToDecimal(dr["Account"].ToString()); }
                if (dr["Moghayerat"] != DBNull.Value) { this.Moghayerat = Utilities.ParseToDecimal(dr["Moghayerat"].ToString()); }
                // Level must arrive as an int. It is unboxed as int, narrowed to Int16, then cast
                // to the enum; for example, a stored 2 becomes (short)2 and then the enum member
                // with value 2.
                if (dr["Level"] != DBNull.Value) { this.Level = (ENHesabLevel)(Int16)(int)dr["Level"]; }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        /// <summary>
        /// Runs the Moghayerat21 resource script and returns only accounts whose difference is
        /// non-zero, sorted by level. On any error the failure is logged and rethrown, so a
        /// partial list is never returned.
        /// </summary>
        public static async Task<List<clsMoghayerat21>> GetAllAsync(string contextGuid)
        {
            var res = new List<clsMoghayerat21>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // For SqlCommand, CommandTimeout is in seconds, so the script gets far longer
                    // than the 30-second default used by the two sum queries.
                    using (SqlCommand cmd = new SqlCommand(Properties.Resources.Moghayerat21, cn) { CommandTimeout = 300000})
                    {
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync()) { res.Add(new clsMoghayerat21(dr)); }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            // Filtering happens only after all rows are read. OrderBy is stable, so rows at the
            // same level keep the script's order; for example, (Level 2, 5), (Level 1, 0), (Level
            // 1, -3) come back as (Level 1, -3), (Level 2, 5).
            return res
                ?.Where(q => q.Moghayerat != decimal.Zero)
                ?.OrderBy(q => q.Level)
                ?.ToList();
        }

        public static async Task<decimal> CheckVSanadDetailAsync(string contextGuid)
        {
            decimal res = 0;
            try
            {

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // The sum is zero only when total debits equal total credits across the whole
                    // view.
                    using (SqlCommand cmd = new SqlCommand("select sum(debit-credit) from Acc_ViewSanadDetail", cn))
                    {
                        await cn.OpenAsync();
                        var temp = await cmd.ExecuteScalarAsync();
                        // Math.Round with no mode uses banker's rounding to a whole number: 0.4
                        // and 0.5 both become 0 while 1.5 becomes 2. A fractional imbalance below
                        // one half therefore reads as no difference. Any query error is logged and
                        // the method returns 0.
                        if (temp != null) { res = Math.Round(Utilities.ParseToDecimal(temp.ToString()), 0); }
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return res;
        }
        public static async Task<decimal> CheckViewWebAsync(string contextGuid)
        {
            decimal res = 0;
            try
            {

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // Same sum and rounding as CheckVSanadDetailAsync, taken over the web view
                    // instead.
                    using (SqlCommand cmd = new SqlCommand("select sum(debit-credit) from VSanadDet_Web", cn))
                    {
                        await cn.OpenAsync();
                        var temp = await cmd.ExecuteScalarAsync();
                        if (temp != null) { res = Math.Round(Utilities.ParseToDecimal(temp.ToString()), 0); }
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return res;
        }

        /// <summary>
        /// Checks are ordered cheapest first: the two single-sum queries run before the long
        /// per-account script, and the first non-zero result ends the check. Errors inside the two
        /// sum checks are already swallowed there, so a failed sum query reads as zero and does not
        /// by itself report a mismatch. A failed per-account script is logged and rethrown.
        /// </summary>
        public static async Task<bool> HasMoghayeratAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            // The monitor is disposed when the using block exits, including on the early returns
            // and on a rethrown error.
            using (new JaegerMonitor())
            {
                try
                {
                    if (await CheckViewWebAsync(contextGuid) != decimal.Zero) { return true; }
                    if (await CheckVSanadDetailAsync(contextGuid) != decimal.Zero) { return true; }

                    var moghayerat21 = await GetAllAsync(contextGuid);
                    if (moghayerat21?.Any() == true) { return true; }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }

                return false;
            }
        }

        public static async Task<List<clsMoghayerat21Details>> GetAllDetailsAsync(string contextGuid, ENHesabLevel level, Guid hesabGuid)
        {
            var res = new List<clsMoghayerat21Details>();
            try
            {
                var prc = "sp_Moghayerat21_MoeinDetails";
                if (level == ENHesabLevel.Tafsil) { prc = "sp_Moghayerat21_TafsilDetails"; }
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(prc, cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Guid", hesabGuid);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync()) { res.Add(new clsMoghayerat21Details(dr)); }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike GetAllAsync, errors are not rethrown here. The caller gets whatever rows
                // were read before the failure, filtered below, possibly an empty list.
                Serilog.Log.Error(ex, "");
            }

            return res?.Where(q => q.Moghayerat != decimal.Zero)?.ToList();
        }
    }

    /// <summary>
    /// One detail row behind an account's difference, carrying a voucher number from each side plus
    /// the sums and the difference as the procedure computes them.
    /// </summary>
    public class clsMoghayerat21Details
    {
        public int VSanadDetail_SanadNo { get; set; }
        public int ViewWeb_SanadNo { get; set; }
        public string HesabName { get; set; }
        public decimal Moghayerat { get; set; }
        public decimal GardeshSum { get; set; }
        public decimal AggregateSum { get; set; }
        public string SanadRowDescription { get; set; }

        #region Constructor
        public clsMoghayerat21Details(SqlDataReader dr)
        {
            LoadData(dr);
        }
        #endregion

        #region LoadData
        /// <summary>
        /// Follows the same per-column pattern as clsMoghayerat21. Both voucher numbers must arrive
        /// as SQL int, the sums are parsed from text, and a failure leaves later fields at their
        /// defaults.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["VSanad_SanadNo"] != DBNull.Value) { this.VSanadDetail_SanadNo = (int)dr["VSanad_SanadNo"]; }
                if (dr["View_SanadNo"] != DBNull.Value) { this.ViewWeb_SanadNo = (int)dr["View_SanadNo"]; }
                if (dr["AggregateSum"] != DBNull.Value) { this.AggregateSum = Utilities.ParseToDecimal(dr["AggregateSum"].ToString()); }
                if (dr["GardeshSum"] != DBNull.Value) { this.GardeshSum = Utilities.ParseToDecimal(dr["GardeshSum"].ToString()); }
                if (dr["Moghayerat"] != DBNull.Value) { this.Moghayerat = Utilities.ParseToDecimal(dr["Moghayerat"].ToString()); }
                if (dr["SanadRowDescription"] != DBNull.Value) { this.SanadRowDescription = dr["SanadRowDescription"].ToString(); }
                if (dr["HesabName"] != DBNull.Value) { this.HesabName = dr["HesabName"].ToString(); }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion
    }

    /// <summary>
    /// Plain holder pairing debit and credit totals from the voucher side and the web side for one
    /// document, keyed by AsGuid and AsType.
    /// </summary>
    public class Moghayerat21Model
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal VSanadDebit { get; set; }
        public decimal VSanadCredit { get; set; }
        public decimal VWebDebit { get; set; }
        public decimal VWebCredit { get; set; }
    }
}
