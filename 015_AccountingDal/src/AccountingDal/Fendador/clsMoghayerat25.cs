/*
 * Runs the Moghayerat25 resource script and maps each row to a clsMoghayerat25. Each object pairs
 * the voucher number from the row's ChequeSanadNo column with the one in its ViewSanadNo column,
 * along with the row's date, number and Guid. Errors are logged, and the rows read so far are
 * returned.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class clsMoghayerat25
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public int Number { get; set; }
        /// <summary>
        /// Filled from the ChequeSanadNo column, not from a column of its own name.
        /// </summary>
        public int OperationSanadNo { get; set; }
        public int ViewSanadNo { get; set; }

        #region Constructor
        public clsMoghayerat25(SqlDataReader dr)
        {
            LoadData(dr);
        }
        #endregion

        #region LoadData
        private void LoadData(SqlDataReader dr)
        {
            try
            {

                if (dr["DateM"] != DBNull.Value) { this.DateM = (DateTime)dr["DateM"]; }
                // ChequeSanadNo and ViewSanadNo are unboxed and must arrive as SQL int; Number is
                // instead parsed from its text with Utilities.ParseToInt.
                if (dr["ChequeSanadNo"] != DBNull.Value) { this.OperationSanadNo = (int)dr["ChequeSanadNo"]; }
                if (dr["Number"] != DBNull.Value) { this.Number = Utilities.ParseToInt(dr["Number"].ToString()); }
                if (dr["Guid"] != DBNull.Value) { this.Guid = (Guid)dr["Guid"]; }
                if (dr["ViewSanadNo"] != DBNull.Value) { this.ViewSanadNo = (int)dr["ViewSanadNo"]; }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        public new static async Task<List<clsMoghayerat25>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                List<clsMoghayerat25> lst = new List<clsMoghayerat25>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    {
                        using (SqlCommand cmd = new SqlCommand(Properties.Resources.Moghayerat25, cn))
                        {
                            // The token only cancels opening the connection.
                            await cn.OpenAsync(token);
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync()) { lst.Add(new clsMoghayerat25(dr)); }
                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, not rethrown; the returned list holds whatever rows were
                    // read first.
                    Serilog.Log.Error(ex, "");
                }

                return lst;
            }
        }
    }
}
