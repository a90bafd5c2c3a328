/*
 * Reads the rows returned by the SQL text stored in the resource Moghayerat37 and turns each one
 * into a clsMoghayerat37 object. GetAllAsync opens a connection for the given context, runs the
 * query and builds one object per row. The constructor records the context and calls LoadData to
 * copy the current reader row into the properties. LoadData logs and rethrows errors, the
 * constructor logs them and still returns the object, and GetAllAsync logs any remaining failure
 * and returns the rows collected so far.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using AccountingDal.Properties;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using static PacketParser.Calendar;

namespace AccountingUi.Moghayerat.Moghayerat37
{
    public class clsMoghayerat37 : IHasContext
    {
        #region Properties

        public Guid SanadGuid1 { get; set; }
        public Document SanadType1 { get; set; }
        /// <summary>
        /// Computed from SanadType1 on each read, so when the column was NULL it shows the display
        /// of Document's default value.
        /// </summary>
        public string SanadType1ForDisplay => SanadType1.GetDisplay();
        public Guid TafsilGuid1 { get; set; }
        public Guid TafsilGuid2 { get; set; }
        public Document SanadType2 { get; set; }
        public string SanadType2ForDisplay => SanadType2.GetDisplay();
        public string TafsilName1 { get; set; }
        public string TafsilName2 { get; set; }
        public DateTime DateM { get; set; }       
        /// <summary>
        /// Recomputed from DateM on every read; if the Date column was NULL, DateM.MinValue is what
        /// gets converted.
        /// </summary>
        public string DateSh => MiladiToShamsi(DateM);       
        public int Id2 { get; set; }
        public decimal Price { get; set; }

        /// <summary>
        /// Set only by the constructor and passed on as the context used to build connection
        /// strings.
        /// </summary>
        public string ContextGuid { get; private set; }

        #endregion

        /// <summary>
        /// A row that fails to load is logged here rather than thrown, so GetAllAsync still adds an
        /// object holding only the fields read before the failure.
        /// </summary>
        public clsMoghayerat37(string contextGuid, SqlDataReader dr)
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

        #region GetList

        /// <summary>
        /// Never throws for a failing query or connection; the error is logged and an empty or
        /// partial list is returned.
        /// </summary>
        public static async Task<List<clsMoghayerat37>> GetAllAsync(string contextGuid)
        {
            var lst = new List<clsMoghayerat37>();
            try
            {
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand(Resources.Moghayerat37, cn);
                await cn.OpenAsync();
                using var dr = await cmd.ExecuteReaderAsync();
                while (await dr.ReadAsync())
                {
                    // The constructor reads the row synchronously, so it must finish before the
                    // next ReadAsync advances the reader.
                    lst.Add(new clsMoghayerat37(contextGuid, dr));
                }

                dr.Close();
                cn.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return lst;
        }
        #endregion
        #region Load Method

        /// <summary>
        /// A NULL column leaves its property at the default (Guid.Empty, 0, null,
        /// DateTime.MinValue). The casts unbox directly, so each column's SQL type must match
        /// exactly: Id2 must be int, Price decimal, and the SanadType columns must hold Document's
        /// underlying type.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["SanadGuid1"] != DBNull.Value)
                {
                    SanadGuid1 = (Guid)dr["SanadGuid1"];
                }

                if (dr["SanadType1"] != DBNull.Value)
                {
                    SanadType1 = (Document)dr["SanadType1"];
                }

                if (dr["TafsilGuid1"] != DBNull.Value)
                {
                    TafsilGuid1 = (Guid)dr["TafsilGuid1"];
                }

                if (dr["TafsilGuid2"] != DBNull.Value)
                {
                    TafsilGuid2 = (Guid)dr["TafsilGuid2"];
                }

                if (dr["SanadType2"] != DBNull.Value)
                {
                    SanadType2 = (Document)dr["SanadType2"];
                }

                if (dr["TafsilName1"] != DBNull.Value)
                {
                    TafsilName1 = dr["TafsilName1"].ToString();
                }

                if (dr["TafsilName2"] != DBNull.Value)
                {
                    TafsilName2 = dr["TafsilName2"].ToString();
                }

                if (dr["Date"] != DBNull.Value)
                {                    
                    DateM = (DateTime)dr["Date"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    Price = (decimal)dr["Price"];
                }

                if (dr["Id2"] != DBNull.Value)
                {
                   Id2 = (int)dr["Id2"];
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Rethrown so the constructor's catch logs the same exception a second time.
                throw;
            }
        }

        #endregion


    }
}
