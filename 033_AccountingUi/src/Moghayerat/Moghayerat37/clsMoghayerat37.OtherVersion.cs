/*
 * Reads the rows of a SQL query held in the Resources string Moghayerat37 into a list of
 * clsMoghayerat37 objects, one per row. GetAllAsync opens a connection built from the context's
 * connection string, runs the query with a 300-second timeout and builds one object per row. Each
 * object's constructor stores the context and then calls LoadData, which copies each non-null
 * column into a property. NULL columns leave their property at its default value.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser;
using PacketParser.Entities;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using AccountingDal.Class1;
using PacketParser.Entities.DTO.Account;
using PacketParser.ClientServerTypes;
using SmartAssembly.Attributes;
using System.Data.SqlClient;
using AccountingDal.Properties;
using PacketParser.Entities.DTO.Moghayerat;

namespace AccountingUi.Moghayerat.Moghayerat37
{
    [DoNotObfuscate]
    public class clsMoghayerat37 : PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid SanadGuid1 { get; set; }
        public Document SanadType1 { get; set; }
        public string SanadType1ForDisplay => PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(SanadType1));
        public Guid TafsilGuid1 { get; set; }
        public Guid TafsilGuid2 { get; set; }
        public Document SanadType2 { get; set; }
        public string SanadType2ForDisplay => PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(SanadType2));
        public string TafsilName1 { get; set; }
        public string TafsilName2 { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed on every read from DateM. If the Date column was NULL, DateM stays
        /// default(DateTime) and that default is what gets converted.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);
        public int Id2 { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Set in the constructor before LoadData runs, and never changed afterwards.
        /// </summary>
        public string ContextGuid { get; private set; }

        public clsMoghayerat37(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                // If LoadData throws, the catch below only logs it. The object is still returned
                // and added to the list, with only the properties read before the failing column.
                LoadData(dr);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public static async Task<List<clsMoghayerat37>> GetAllAsync(string contextGuid)
        {
            var list = new List<clsMoghayerat37>();
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand(Resources.Moghayerat37, cn) { CommandTimeout = 300 })
                {
                    await cn.OpenAsync().ConfigureAwait(false);
                    using (var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (await dr.ReadAsync().ConfigureAwait(false))
                            list.Add(new clsMoghayerat37(contextGuid, dr));
                        // Reader and connection are also disposed by the using blocks, so these
                        // explicit closes only end them earlier.
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            // Reached after an error too: the catch logs it and the rows already read are
            // returned, so a failure gives a partial or empty list rather than an exception.
            return list;
        }
        #region Members

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // Casts here unbox, so each column's SQL type must match exactly, for example int
                // for Id2 and decimal for Price. A missing column name or a mismatched type
                // throws.
                if (dr["SanadGuid1"] != DBNull.Value)
                    SanadGuid1 = (Guid)dr["SanadGuid1"];

                if (dr["SanadType1"] != DBNull.Value)
                    SanadType1 = (Document)dr["SanadType1"];

                if (dr["TafsilGuid1"] != DBNull.Value)
                    TafsilGuid1 = (Guid)dr["TafsilGuid1"];

                if (dr["TafsilGuid2"] != DBNull.Value)
                    TafsilGuid2 = (Guid)dr["TafsilGuid2"];

                if (dr["SanadType2"] != DBNull.Value)
                    SanadType2 = (Document)dr["SanadType2"];

                if (dr["TafsilName1"] != DBNull.Value)
                    TafsilName1 = dr["TafsilName1"].ToString();

                if (dr["TafsilName2"] != DBNull.Value)
                    TafsilName2 = dr["TafsilName2"].ToString();

                if (dr["Date"] != DBNull.Value)
                    DateM = (DateTime)dr["Date"];

                if (dr["Price"] != DBNull.Value)
                    Price = (decimal)dr["Price"];

                if (dr["Id2"] != DBNull.Value)
                    Id2 = (int)dr["Id2"];

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Rethrown so the constructor sees it. The constructor logs it a second time and
                // then swallows it.
                throw;
            }
        }
        #endregion

    }
}
