/*
 * Runs the SQL text kept in the Moghayerat36 resource and turns each result row into an object.
 * Each object holds a document's Guid, Tafsil, date, total, type, customer name and the
 * SanadAffective and KardexAffective flags. GetAllAsync opens a connection for contextGuid and
 * calls the constructor for every row; the constructor stores the context and delegates column
 * copying to LoadData. LoadData logs and rethrows, and the constructor logs and swallows, so a bad
 * row still joins the list with only the fields read before the failure. Every item keeps
 * ContextGuid through IHasContext.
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
    /// ایجاد فاکتور مجهول الحسابهای فروش
    /// </summary>
    public class clsMoghayerat36 : IHasContext
    {

        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
        public decimal TotalSum { get; set; }
        public PacketParser.Entities.Document FactorType { get; set; }

        public string FactorTypeForDisplay => Utilities.GetDisplay(FactorType);
        public int Id2 { get; set; }
        public string CustomerName { get; set; }
        public bool SanadAffective { get; set; }
        public bool KardexAffective { get; set; }
        public string ContextGuid { get; private set; }

        #region 
        public clsMoghayerat36(string contextGuid, SqlDataReader dr)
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
        public static async Task<List<clsMoghayerat36>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            var list = new List<clsMoghayerat36>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat36, cn))
                    {
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(new clsMoghayerat36(contextGuid, dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while opening or reading is logged and the rows already added are
                // returned, so an empty list can mean either no rows or an early error.
                Serilog.Log.Error(ex, "");
            }

            return list;
        }
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // Columns are read by name, so the resource query must return exactly these
                // aliases, including Date for DateM and CustomerFullName for CustomerName. A
                // missing column makes the indexer throw.
                if (dr["Guid"] != DBNull.Value) Guid = (Guid)dr["Guid"];
                if (dr["TafsilGuid"] != DBNull.Value) TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["Date"] != DBNull.Value) DateM = (DateTime)dr["Date"];
                if (dr["TotalSum"] != DBNull.Value) TotalSum = (decimal)dr["TotalSum"];
                // This cast unboxes, so the column's stored type must match Document's underlying
                // type exactly. Otherwise InvalidCastException is thrown before Id2, CustomerName
                // and the two flags are read.
                if (dr["FactorType"] != DBNull.Value) FactorType = (PacketParser.Entities.Document)dr["FactorType"];
                if (dr["Id2"] != DBNull.Value) Id2 = (int)dr["Id2"];
                if (dr["CustomerFullName"] != DBNull.Value) CustomerName = dr["CustomerFullName"].ToString();
                if (dr["SanadAffective"] != DBNull.Value) SanadAffective = (bool)dr["SanadAffective"];
                if (dr["KardexAffective"] != DBNull.Value) KardexAffective = (bool)dr["KardexAffective"];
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
