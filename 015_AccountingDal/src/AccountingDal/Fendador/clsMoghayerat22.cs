/*
 * Loads the rows of the Moghayerat22 resource script into clsMoghayerat22 objects, each carrying
 * the source named in the row's Type column, a voucher number and a variance. Moghayerat22Model is
 * a separate debit/credit holder keyed by document Guid and type.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class clsMoghayerat22
    {
        public string TableName { get; set; }
        public int SanadNo { get; set; }
        public decimal Variance { get; set; }

        #region Constructor
        public clsMoghayerat22(SqlDataReader dr)
        {
            LoadData(dr);
        }
        #endregion

        #region LoadData
        /// <summary>
        /// SANADNO is unboxed, so it must come back as SQL int; Variance goes through its text
        /// form. A failure leaves later fields at their defaults, but the row is still added.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Type"] != DBNull.Value) { this.TableName = dr["Type"].ToString(); }
                if (dr["SANADNO"] != DBNull.Value) { this.SanadNo = (int)dr["SANADNO"]; }
                if (dr["Variance"] != DBNull.Value) { this.Variance = Utilities.ParseToDecimal(dr["Variance"].ToString()); }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        public new static async Task<List<clsMoghayerat22>> GetAllAsync(string contextGuid)
        {
            using (new JaegerMonitor())
            {
                List<clsMoghayerat22> moghayerat22Lst = new List<clsMoghayerat22>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    {
                        // No CommandTimeout is set, so the SqlCommand default of 30 seconds
                        // applies.
                        using (SqlCommand cmd = new SqlCommand(Properties.Resources.Moghayerat22, cn))
                        {
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync()) { moghayerat22Lst.Add(new clsMoghayerat22(dr)); }
                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed. The returned list holds the rows read
                    // before the failure, or none if the connection never opened.
                    Serilog.Log.Error(ex, "");
                }

                return moghayerat22Lst;
            }
        }
    }

    public class Moghayerat22Model
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
    }
}
