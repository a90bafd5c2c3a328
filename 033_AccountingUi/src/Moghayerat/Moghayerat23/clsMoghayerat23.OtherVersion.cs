/*
 * Reads the distinct document rows with a SanadNo of zero or less from Acc_ViewSanadDetail and
 * turns each into an object. GetAllAsync opens a connection for the given context, runs the
 * grouped query, and passes the reader to the constructor for each row. The constructor copies
 * only the non-null columns. Errors in either step are logged and swallowed, so callers get a
 * partial or empty list rather than an exception.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Moghayerat23
{
    public class clsMoghayerat23
    {
        public DateTime Date { get; set; }
        /// <summary>
        /// When DateM was null, Date keeps default(DateTime), and that value is what gets converted
        /// here.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(Date);
        public string Description { get; set; }
        public Guid AsGuid { get; set; }
        public Entities.Document AsType { get; set; }
        public string TypeName => Utilities.GetDisplay(AsType).GetTranslate();

        public int SanadNo { get; set; }
        public clsMoghayerat23(System.Data.SqlClient.SqlDataReader dr)
        {
            LoadData(dr);

        }
        private void LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            try
            {
                if (dr["DateM"] != DBNull.Value)
                {
                    this.Date = (DateTime)dr["DateM"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    this.Description = dr["Description"].ToString();
                }
                if (dr["AsGuid"] != DBNull.Value)
                {
                    this.AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // The value goes through its string form and a short before the enum cast, so
                    // the cast does not depend on the column's exact numeric type.
                    this.AsType = (Entities.Document)Utilities.ParseToShort(dr["AsType"].ToString());

                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    // The direct unboxing cast needs an int column, and any other type throws.
                    // SanadNo is read last, so the fields before it are already set.
                    this.SanadNo = (int)dr["SanadNo"];

                }
            }
            catch (Exception ex)
            {
                // The half-filled object is still returned to the caller and added to the list.
                WebErrorLog.Instance.StartLog(ex);

            }
        }

        public static async Task<List<clsMoghayerat23>> GetAllAsync(string contextGuid)
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetAllAsync");
            List<clsMoghayerat23> list = new List<clsMoghayerat23>();
            try
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // GROUP BY over every selected column collapses the detail lines into one row
                    // per document.
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select AsGuid, AsType, DateM , Description, SanadNo from Acc_ViewSanadDetail where SanadNO<=0 group by AsGuid, AsType, DateM , Description, SanadNo", cn);
                    cmd.CommandTimeout = 300;
                    using (cmd)
                    {
                        await cn.OpenAsync().ConfigureAwait(false);
                        var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false);
               
                        while (await dr.ReadAsync().ConfigureAwait(false))
                        {
                            list.Add(new clsMoghayerat23(dr));
                        }
                        dr.Close();
                        cn.Close();

                      
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure partway through reading returns the rows collected up to that point.
                WebErrorLog.Instance.StartLog(ex);

            }
            return list;
        }
    }
}
