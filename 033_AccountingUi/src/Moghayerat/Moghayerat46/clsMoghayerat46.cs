/*
 * Loads rows from a stored SQL query into a list of row objects for display. GetAllAsync opens a
 * connection from the context string, runs the query text held in a resource, and builds one
 * object per row through the constructor, which copies the columns in LoadData. Load errors are
 * logged rather than thrown, so callers get whatever rows were gathered, possibly none. The Shamsi
 * date strings and the display text are computed from the stored values on every read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;

namespace AccountingUi.Moghayerat.Moghayerat46
{
    public class clsMoghayerat46
    {
        public Guid AsGuid { get; set; }
        public PacketParser.Entities.Document AsType { get; set; }
        public string AsTypeForDisplay => PacketParser.Utilities.GetDisplay(AsType);
        public int Id2 { get; set; }
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public long TafsilCode { get; set; }
        public string Description { get; set; }
        public DateTime DueDateM { get; set; }
        /// <summary>
        /// Also computed when the column was null, from the default DateTime.MinValue that DueDateM
        /// then keeps.
        /// </summary>
        public string DueDateSh => PacketParser.Calendar.MiladiToShamsi(DueDateM);
        public DateTime DateM { get; set; }
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public decimal Price { get; set; }
        public clsMoghayerat46(SqlDataReader dr)
        {
            LoadData(dr);
        }
        public static async Task<List<clsMoghayerat46>> GetAllAsync(string contextGuid)
        {
            var list = new List<clsMoghayerat46>();
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat46, cn))
                {
                    await cn.OpenAsync();
                    var dr = await cmd.ExecuteReaderAsync();
                    while (await dr.ReadAsync())
                    {
                        list.Add(new clsMoghayerat46(dr));
                    }

                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                // Open, query and read failures all land here, and the list built so far is still
                // returned.
                Serilog.Log.Error(ex, "");
            }
            return list;
        }
        private void LoadData(SqlDataReader dr)
        {
            // Null columns leave their property at its type default. A failed cast skips the
            // remaining columns, yet GetAllAsync still adds the partly filled object.
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    AsGuid = (Guid)dr["Guid"];
                if (dr["Id2"] != DBNull.Value)
                    Id2 = (int)dr["Id2"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["Name"] != DBNull.Value)
                    TafsilName = dr["Name"].ToString();
                if (dr["Code"] != DBNull.Value)
                    TafsilCode = (Int64)dr["Code"];
                if (dr["Description"] != DBNull.Value)
                    Description = dr["Description"].ToString();
                if (dr["DateSarResid"] != DBNull.Value)
                    DueDateM = (DateTime)dr["DateSarResid"];
                if (dr["DateM"] != DBNull.Value)
                    DateM = (DateTime)dr["DateM"];
                if (dr["UserGuid"] != DBNull.Value)
                    CashierGuid = (Guid)dr["UserGuid"];
                if (dr["CashierName"] != DBNull.Value)
                    CashierName = dr["CashierName"].ToString();
                if (dr["Price"] != DBNull.Value)
                    Price = (decimal)dr["Price"];
                if (dr["Document"] != DBNull.Value)
                    AsType = (PacketParser.Entities.Document)(short)(int)dr["Document"];

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
