/*
 * Runs the Moghayerat24 resource script and maps each returned row to a clsMoghayerat24 holding a
 * date, description, number and Guid, with the date also available in Shamsi form. Failures are
 * logged, and the method returns the rows gathered up to that point.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class clsMoghayerat24
    {
        public DateTime Date { get; set; }
        /// <summary>
        /// Computed on each read; an unset Date converts DateTime.MinValue.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(Date);
        public string Description { get; set; }
        public int Number { get; set; }
        public Guid Guid { get; set; }

        #region Constructor
        public clsMoghayerat24(SqlDataReader dr)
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
                // Number is unboxed, so the script must return it as SQL int; clsMoghayerat25
                // parses its same-named column from text instead.
                if (dr["Number"] != DBNull.Value) { this.Number = (int)dr["Number"]; }
                if (dr["Guid"] != DBNull.Value) { this.Guid = (Guid)dr["Guid"]; }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        public new static async Task<List<clsMoghayerat24>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                List<clsMoghayerat24> lst = new List<clsMoghayerat24>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    {
                        using (SqlCommand cmd = new SqlCommand(Properties.Resources.Moghayerat24, cn))
                        {
                            // Only opening the connection observes the token; the command and the
                            // reads run without it.
                            await cn.OpenAsync(token);
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync()) { lst.Add(new clsMoghayerat24(dr)); }
                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged and not rethrown. If this happens before any row is read, the caller
                    // gets an empty list, the same as when the script finds nothing.
                    Serilog.Log.Error(ex, "");
                }

                return lst;
            }
        }
    }
}
