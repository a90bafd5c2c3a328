/*
 * Reads the accounting-entry rows of Acc_ViewSanadDetail whose SanadNo is zero or below and turns
 * each distinct row into an object. GetAllAsync opens a connection for the given context, runs the
 * query and builds one object per row through the constructor, which copies the columns. DateSh
 * and TypeName are computed from Date and AsType.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Moghayerat23
{
    public class clsMoghayerat23
    {
        public DateTime Date { get; set; }
        public string DateSh
        {
            get
            {

                // Recomputed from Date on every read; a row with a null DateM leaves Date at
                // DateTime.MinValue.
                return Calendar.MiladiToShamsi(Date);
            }
        }
        public string Description { get; set; }
        public Guid AsGuid { get; set; }
        public PacketParser.Entities.Document AsType { get; set; }
        public string TypeName
        {
            get
            {
                return Utilities.GetDisplay(AsType);
            }
        }
        public int SanadNo { get; set; }
        public clsMoghayerat23(SqlDataReader dr)
        {
            LoadData(dr);
        }

        void LoadData(SqlDataReader dr)
        {
            try
            {
                // A column is copied only when it is not DBNull, so null columns keep defaults:
                // MinValue, null, Guid.Empty, 0. If a cast fails, the error is logged and later
                // fields stay unset.
                if (dr["DateM"] != DBNull.Value) { Date = (DateTime)dr["DateM"]; }
                if (dr["Description"] != DBNull.Value) { Description = dr["Description"].ToString(); }
                if (dr["AsGuid"] != DBNull.Value) { AsGuid = (Guid)dr["AsGuid"]; }
                // AsType is converted to text and parsed as a short before being cast to Document.
                if (dr["AsType"] != DBNull.Value) { AsType = (Document)Utilities.ParseToShort(dr["AsType"].ToString(), 0); }
                if (dr["SanadNo"] != DBNull.Value) { SanadNo = (int)dr["SanadNo"]; }
            }
            catch (Exception e)
            {

                Log.Error(e, "");
            }
        }

        public static async Task<List<clsMoghayerat23>> GetAllAsync(string contextGuid)

        {
      using var monitor = new JaegerMonitor("GetAllAsync");
List<clsMoghayerat23> source = new List<clsMoghayerat23>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // Grouping by every selected column returns each distinct combination once.
                    using (SqlCommand cmd = new SqlCommand($"select AsGuid, AsType, DateM , Description, SanadNo from Acc_ViewSanadDetail where SanadNO<=0 group by AsGuid, AsType, DateM , Description, SanadNo", cn))
                    {
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync())
                        {
                            source.Add(new clsMoghayerat23(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex)
            {


                // Errors are logged, not rethrown, so callers get the rows read so far, possibly
                // none.
                Log.Error(ex, "");
            }
            return source;

        }

    }
}
