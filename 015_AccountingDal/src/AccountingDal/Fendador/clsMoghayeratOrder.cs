/*
 * Runs the MoghayeratOrder resource query and maps each row to an item carrying a factor's Guid,
 * Id2, type and date, a Tafsil Guid and name, a product Tafsil Guid and name, a total and a
 * SanadNo. Error handling differs from the sibling classes. LoadData logs and swallows a bad
 * column, so the row is still added half filled. GetAllAsync logs and rethrows, so a connection or
 * query failure reaches the caller instead of producing an empty list.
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
    ///  ایجاد فاکتور های مغایر مجهول الحساب خرید
    /// </summary>
    public class clsMoghayeratOrder : IHasContext
    {


        #region
        #region Constructor
        public string ContextGuid { get; private set; }
        /// <summary>
        /// There is no try here, but LoadData catches its own errors, so construction does not
        /// throw on a bad column.
        /// </summary>
        public clsMoghayeratOrder(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }
        #endregion
        #region Functions
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Guid"] != DBNull.Value) Guid = (Guid)dr["Guid"];
                // Id2 and SanadNo are unboxed to int, so those columns must be int. A bigint Id2
                // would throw and be logged by the catch below; Guid stays set while FactorType
                // and every later field stay default.
                if (dr["Id2"] != DBNull.Value) Id2 = (int)dr["Id2"];
                if (dr["FactorType"] != DBNull.Value) FactorType = (PacketParser.Entities.Document)dr["FactorType"];
                if (dr["Date"] != DBNull.Value) DateM = (DateTime)dr["Date"];
                if (dr["TafsilGuid"] != DBNull.Value) TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["TafsilName"] != DBNull.Value) TafsilName = dr["TafsilName"].ToString();
                if (dr["ProductTafsilGuid"] != DBNull.Value) ProductTafsilGuid = (Guid)dr["ProductTafsilGuid"];
                if (dr["ProductTafsilName"] != DBNull.Value) ProductTafsilName = dr["ProductTafsilName"].ToString();
                // The query's TotalSum column fills the property named Sum.
                if (dr["TotalSum"] != DBNull.Value) Sum = (decimal)dr["TotalSum"];
                if (dr["SanadNo"] != DBNull.Value) SanadNo = (int)dr["SanadNo"];
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }

        }
        #endregion
        #endregion
        #region Properties

        /// <summary>
        /// گوید فاکتور
        /// </summary>
        public Guid Guid { get; set; }

        public int Id2 { get; set; }

        /// <summary>
        /// نوع فاکتور
        /// </summary>
        public PacketParser.Entities.Document FactorType { get; set; }
        public string FactorTypeStr => Utilities.GetDisplay(FactorType);

        /// <summary>
        /// تاریخ
        /// </summary>
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        /// <summary>
        /// گوید طرف
        /// </summary>
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// نام طرف
        /// </summary>
        public string TafsilName { get; set; }

        /// <summary>
        /// گوید کالای مجهول الحساب
        /// </summary>
        public Guid ProductTafsilGuid { get; set; }

        /// <summary>
        /// نام کالای مجهول الحساب
        /// </summary>
        public string ProductTafsilName { get; set; }

        /// <summary>
        /// جمع
        /// </summary>
        public decimal Sum { get; set; }

        /// <summary>
        /// شماره سند
        /// </summary>
        public int SanadNo { get; set; }
        #endregion

        #region Methods
        public static async Task<List<clsMoghayeratOrder>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            try
            {
                var list = new List<clsMoghayeratOrder>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.MoghayeratOrder, cn))
                    {

                        // The token is observed only while the connection opens; the row reads
                        // below do not receive it.
                        await cn.OpenAsync(token);

                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync())
                        {
                            list.Add(new clsMoghayeratOrder(contextGuid, dr));
                        }

                        // The list is returned from inside the using blocks, so the command and
                        // connection are disposed as the method exits.
                        return list;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so callers must handle it themselves; no
                // partial list comes back on failure.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
