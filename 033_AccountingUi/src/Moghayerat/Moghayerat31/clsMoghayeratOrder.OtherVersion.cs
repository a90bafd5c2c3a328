/*
 * Reads the rows of the query stored in Resources.MoghayeratOrder into clsMoghayeratOrder objects,
 * one object per row. GetAllAsync opens a connection for the given context, runs the query and
 * passes the reader, positioned on each row in turn, to the constructor. The constructor records
 * the context and copies that row's columns into the properties through LoadData. FactorTypeStr
 * and DateSh are not stored; they are worked out from FactorType and DateM on every read.
 */
using AccountingDal.Properties;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;


namespace AccountingUi.Moghayerat.Moghayerat31
{
    public class clsMoghayeratOrder : PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public Document FactorType { get; set; }
        /// <summary>
        /// Takes the display name of the FactorType enum value, then translates it.
        /// </summary>
        public string FactorTypeStr => PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(FactorType));
        public DateTime DateM { get; set; }
        /// <summary>
        /// If the Date column was null, DateM stays default(DateTime), and that value is what gets
        /// converted here.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public Guid ProductTafsilGuid { get; set; }
        public string ProductTafsilName { get; set; }
        public decimal Sum { get; set; }
        public int SanadNo { get; set; }
        public string ContextGuid { get; private set; }
        /// <summary>
        /// The reader must already sit on a row, which GetAllAsync guarantees by calling ReadAsync
        /// first.
        /// </summary>
        public clsMoghayeratOrder(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }
        private void LoadData(SqlDataReader dr)
        {
            try
            {


                // Null columns leave their defaults, such as Guid.Empty, 0 or null. Casts are
                // direct, so a column of another type throws; the error is logged, the later
                // fields stay default, and the object is still returned.
                if (dr["Guid"] != DBNull.Value) { Guid = (Guid)dr["Guid"]; }
                if (dr["Id2"] != DBNull.Value) { Id2 = (int)dr["Id2"]; }
                if (dr["FactorType"] != DBNull.Value) { FactorType = (Document)dr["FactorType"]; }
                if (dr["Date"] != DBNull.Value) { DateM = (DateTime)dr["Date"]; }
                if (dr["TafsilGuid"] != DBNull.Value) { TafsilGuid = (Guid)dr["TafsilGuid"]; }
                if (dr["TafsilName"] != DBNull.Value) { TafsilName = dr["TafsilName"].ToString(); }
                if (dr["ProductTafsilGuid"] != DBNull.Value) { ProductTafsilGuid = (Guid)dr["ProductTafsilGuid"]; }
                if (dr["ProductTafsilName"] != DBNull.Value) { ProductTafsilName = dr["ProductTafsilName"].ToString(); }
                if (dr["TotalSum"] != DBNull.Value) { Sum = (decimal)dr["TotalSum"]; }
                if (dr["SanadNo"] != DBNull.Value) { SanadNo = (int)dr["SanadNo"]; }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        public static async Task<List<clsMoghayeratOrder>> GetAllAsync(string contextGuid)
        {
            try
            {
                List<clsMoghayeratOrder> _temp = new List<clsMoghayeratOrder>();
                // The connection string is derived from the context guid, so each context reads
                // its own database.
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand(Resources.MoghayeratOrder, cn) { CommandTimeout = 300 })
                {
                    await cn.OpenAsync().ConfigureAwait(false);
                    SqlDataReader dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false);
                    while (await dr.ReadAsync().ConfigureAwait(false))
                    {
                        _temp.Add(new clsMoghayeratOrder(contextGuid, dr));
                    }
                    return _temp;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Any failure yields null, while a query with no rows yields an empty list, so
                // callers must handle both.
                return null;
            }

        }
    }
}
