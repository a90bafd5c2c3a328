/*
 * Reads the rows of one SQL query into objects for display, one object per row. GetAllAsync opens
 * a connection built from the context guid, runs the query text held in resources, and creates an
 * object from each row. The constructor stores the context and copies the columns through
 * LoadData. Failures are logged and do not propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Properties;
using JallaLio;
using FormCustom;
using PacketParser;
using static PacketParser.Calendar;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using static PacketParser.Extensions;
namespace AccountingUi.Moghayerat.Moghayerat36
{
    public class clsMoghayerat36 : IHasContext
    {
        public Guid Guid { get; set; }
        public Guid TafsilGuid { get; set; }
        public DateTime DateM { get; set; } 
        /// <summary>
        /// Converted again on every read; a null Date column leaves DateM at default(DateTime),
        /// which still gets converted.
        /// </summary>
        public string DateSh => MiladiToShamsi(DateM);
        public decimal TotalSum { get; set; }
        public Document FactorType { get; set; }
        public string FactorTypeForDisplay => FactorType.GetDisplay();
        public int Id2 { get; set; }
        public string CustomerName { get; set; }
        public bool SanadAffective { get; set; }
        public bool KardexAffective { get; set; }
        public string ContextGuid { get; private set; }

        /// <summary>
        /// LoadData rethrows, but this catch absorbs it, so a row with a bad column still yields an
        /// object with the fields set before the failure.
        /// </summary>
        public clsMoghayerat36(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// The list fills row by row, so after an exception the rows read before it are still
        /// returned, possibly none.
        /// </summary>
        public static async Task<List<clsMoghayerat36>> GetAllAsync(string contextGuid)
        {
            var list = new List<clsMoghayerat36>();
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand(Resources.Moghayerat36, cn))
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(new clsMoghayerat36(contextGuid,dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

            }

            return list;
        }
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // A DBNull column is skipped, leaving its property at its default value, such as
                // Guid.Empty, 0, false or null.
                if (dr["Guid"] != DBNull.Value) Guid = (Guid)dr["Guid"];
                if (dr["TafsilGuid"] != DBNull.Value) TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["Date"] != DBNull.Value) DateM = (DateTime)dr["Date"];
                if (dr["TotalSum"] != DBNull.Value) TotalSum = (decimal)dr["TotalSum"];
                // The integer is cast straight to the enum, so a value matching no member is kept
                // as-is.
                if (dr["FactorType"] != DBNull.Value) FactorType = (Document)(int)dr["FactorType"];
                if (dr["Id2"] != DBNull.Value) Id2 = (int)dr["Id2"];
                if (dr["CustomerFullName"] != DBNull.Value) CustomerName = dr["CustomerFullName"].ToString();
                if (dr["SanadAffective"] != DBNull.Value)
                    SanadAffective = (bool)dr["SanadAffective"];
                if (dr["KardexAffective"] != DBNull.Value)
                    KardexAffective = (bool)dr["KardexAffective"];
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Rethrown so the constructor's catch logs it as well.
                throw;
            }


        }
    }
}
