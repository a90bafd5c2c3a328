/*
 * Lists every row of Acc_ViewSanadDetail whose voucher number is zero or negative, mapping each to
 * a clsMoghayerat23 with its date, description, document reference, debit, credit and number. The
 * Shamsi date and the document type name are computed on each read from the stored values.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class clsMoghayerat23
    {
        public DateTime Date { get; set; }
        /// <summary>
        /// If DateM was null, Date stays DateTime.MinValue, and that is the value converted.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(Date);
        public string Description { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public string TypeName => AsType.GetDisplay();
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNo { get; set; }

        #region Constructor
        public clsMoghayerat23(SqlDataReader dr)
        {
            LoadData(dr);
        }
        #endregion

        #region LoadData
        private void LoadData(SqlDataReader dr)
        {
            try
            {

                if (dr["DateM"] != DBNull.Value) { this.Date = (DateTime)dr["DateM"]; }
                if (dr["Description"] != DBNull.Value) { this.Description = dr["Description"].ToString(); }
                if (dr["AsGuid"] != DBNull.Value) { this.AsGuid = (Guid)dr["AsGuid"]; }
                // AsType passes through its text form and Utilities.ParseToShort before the cast
                // to Document. Debit, Credit and SanadNo are unboxed instead, so they must arrive
                // as SQL decimal and int.
                if (dr["AsType"] != DBNull.Value) { this.AsType = (Document)Utilities.ParseToShort(dr["AsType"].ToString()); }
                if (dr["Debit"] != DBNull.Value) { this.Debit = (decimal)dr["Debit"]; }
                if (dr["Credit"] != DBNull.Value) { this.Credit = (decimal)dr["Credit"]; }
                if (dr["SanadNo"] != DBNull.Value) { this.SanadNo = (int)dr["SanadNo"]; }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        public new static async Task<List<clsMoghayerat23>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                List<clsMoghayerat23> lst = new List<clsMoghayerat23>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    {
                        // select * returns more columns than LoadData reads; it picks only the
                        // named ones. Extra columns are ignored, while a renamed column throws
                        // inside LoadData.
                        using (SqlCommand cmd = new SqlCommand("select * from Acc_ViewSanadDetail where SanadNO<=0", cn))
                        {
                            // The token is passed only to OpenAsync; once the connection is open,
                            // reading runs to the end.
                            await cn.OpenAsync(token);
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync()) { lst.Add(new clsMoghayerat23(dr)); }
                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, and the rows read so far are returned.
                    Serilog.Log.Error(ex, "");
                }

                return lst;
            }
        }
    }
}
