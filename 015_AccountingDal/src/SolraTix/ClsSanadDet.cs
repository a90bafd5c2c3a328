/*
 * Holds one document detail line and writes it with sp_SanadDet_WebSave on the caller's
 * transaction. Save sends every property except ServerPC_ID and turns unset dates into NULL. It
 * stores the procedure's scalar result back into ServerPC_ID, so that value only has meaning after
 * a successful Save.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SolraTix
{
    /// <summary>
    /// Instances are plain property holders; callers fill them in and then call Save with an open
    /// transaction.
    /// </summary>
    public class ClsSanadDet
    {
        public Int32 ID { get; set; }
        public Int32 SanadID { get; set; }
        /// <summary>
        /// This value is not sent to the procedure; Save overwrites it with the int that the
        /// procedure returns.
        /// </summary>
        public Int32 ServerPC_ID { get; set; }
        public Int16 SanadType { get; set; }
        public Decimal Debit { get; set; }
        public Decimal Credit { get; set; }

        public Int32 DebitID { get; set; }
        public Int32 CreditID { get; set; }
        /// <summary>
        /// RSTR1 to RSTR10, RInt1, RInt2 and the two RDate fields are passed to the procedure
        /// unchanged, except for the date NULL rule.
        /// </summary>
        public String RSTR1 { get; set; }
        public String RSTR2 { get; set; }
        public String RSTR3 { get; set; }
        public String RSTR4 { get; set; }
        public String RSTR5 { get; set; }
        public String RSTR6 { get; set; }
        public String RSTR7 { get; set; }
        public String RSTR8 { get; set; }
        public String RSTR9 { get; set; }
        public String RSTR10 { get; set; }
        public String Description { get; set; }
        public Int32 RInt1 { get; set; }
        public Int32 RInt2 { get; set; }

        /// <summary>
        /// DateTime properties default to DateTime.MinValue when unset, and that value is sent to
        /// SQL as NULL.
        /// </summary>
        public DateTime RDate1 { get; set; }
        /// <summary>
        /// Follows the same MinValue-to-NULL rule as RDate1.
        /// </summary>
        public DateTime RDate2 { get; set; }

        /// <summary>
        /// Returns true on success. Failures throw instead of returning false, so callers never
        /// receive false.
        /// </summary>
        public Boolean Save(SqlTransaction tr)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using SqlCommand cmd = new SqlCommand("sp_SanadDet_WebSave", tr.Connection, tr);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID", this.ID);
                cmd.Parameters.AddWithValue("@SanadID", this.SanadID);
                cmd.Parameters.AddWithValue("@SanadType", this.SanadType);
                cmd.Parameters.AddWithValue("@Debit", this.Debit);
                cmd.Parameters.AddWithValue("@Credit", this.Credit);
                cmd.Parameters.AddWithValue("@DebitID", this.DebitID);
                cmd.Parameters.AddWithValue("@CreditID", this.CreditID);
                cmd.Parameters.AddWithValue("@Description", this.Description);
                cmd.Parameters.AddWithValue("@RSTR1", this.RSTR1);
                cmd.Parameters.AddWithValue("@RSTR2", this.RSTR2);
                cmd.Parameters.AddWithValue("@RSTR3", this.RSTR3);
                cmd.Parameters.AddWithValue("@RSTR4", this.RSTR4);
                cmd.Parameters.AddWithValue("@RSTR5", this.RSTR5);
                cmd.Parameters.AddWithValue("@RSTR6", this.RSTR6);
cmd.Parameters.AddWithValue("@RSTR7", this.RSTR7);
                cmd.Parameters.AddWithValue("@RSTR8", this.RSTR8);
                cmd.Parameters.AddWithValue("@RSTR9", this.RSTR9);
                cmd.Parameters.AddWithValue("@RSTR10", this.RSTR10);
              
                cmd.Parameters.AddWithValue("@RInt1", this.RInt1);
                cmd.Parameters.AddWithValue("@RInt2", this.RInt2);
                // A default or unset DateTime equals DateTime.MinValue and is sent as DBNull; any
                // other date is sent as it is.
                cmd.Parameters.AddWithValue("@RDate1", this.RDate1 == DateTime.MinValue ? (object)DBNull.Value : this.RDate1);
                cmd.Parameters.AddWithValue("@RDate2", this.RDate2 == DateTime.MinValue ? (object)DBNull.Value : this.RDate2);
                // ExecuteScalar returns the first column of the first row. The cast throws if that
                // value is not an Int32 or if no row comes back.
                this.ServerPC_ID = (Int32)cmd.ExecuteScalar();
               
                return true;
            }
            catch (Exception ex)
            {
                // Logs through Serilog and rethrows so the caller can roll back.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
