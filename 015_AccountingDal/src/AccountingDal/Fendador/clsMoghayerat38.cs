/*
 * Runs the Moghayerat38 resource query and maps each row to one Sanad item with its type, Tafsil
 * Guid and name, date, Id2, Price and TotalPriceAttachment. GetAllAsync opens a connection for
 * contextGuid and builds one object per row through the constructor, which stores the context and
 * then calls LoadData. LoadData logs and rethrows a mapping error, and the constructor logs and
 * stops it, so every row read becomes an item, complete or not.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    /// <summary>
    /// اقلام سند بدون پیوست
    /// </summary>
    public class clsMoghayerat38 : IHasContext
    {

        public Guid SanadGuid { get; set; }
        public PacketParser.Entities.Document SanadType { get; set; }

        public string SanadTypeForDisplay => Utilities.GetDisplay(SanadType);
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
        public int Id2 { get; set; }
        public decimal Price { get; set; }
        public decimal TotalPriceAttachment { get; set; }
        public string ContextGuid { get; private set; }

        #region
        /// <summary>
        /// The context is stored before LoadData runs, so even a row whose columns fail to map
        /// keeps ContextGuid. The exception from LoadData is logged here and goes no further, and
        /// the object is still returned to GetAllAsync.
        /// </summary>
        public clsMoghayerat38(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The using blocks dispose the connection, command and reader even when reading fails; a
        /// failure is logged and the partial list is returned.
        /// </summary>
        public static async Task<List<clsMoghayerat38>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            var list = new List<clsMoghayerat38>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat38, cn))
                    {
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(new clsMoghayerat38(contextGuid, dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return list;
        }
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["SanadGuid"] != DBNull.Value) SanadGuid = (Guid)dr["SanadGuid"];
                if (dr["SanadType"] != DBNull.Value) SanadType = (PacketParser.Entities.Document)dr["SanadType"];
                if (dr["TafsilGuid"] != DBNull.Value) TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["TafsilName"] != DBNull.Value) TafsilName = dr["TafsilName"].ToString();
                if (dr["Date"] != DBNull.Value) DateM = (DateTime)dr["Date"];
                if (dr["Price"] != DBNull.Value) Price = (decimal)dr["Price"];
                // Decimal casts unbox, so Price and TotalPriceAttachment must arrive as decimal
                // values; a float column would throw and leave Id2 unread.
                if (dr["TotalPriceAttachment"] != DBNull.Value) TotalPriceAttachment = (decimal)dr["TotalPriceAttachment"];
                if (dr["Id2"] != DBNull.Value) Id2 = (int)dr["Id2"];
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
