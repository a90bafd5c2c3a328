/*
 * Lists the rows of the View_SanadWithoutDocument view and lets any listed row be deleted through
 * a stored procedure. GetAllAsync builds one instance per row of an open reader. RemoveAsync later
 * uses that instance's AsGuid and AsType as the key, so it acts on a row obtained from
 * GetAllAsync. Listing errors are only logged, while RemoveAsync reports its errors in the
 * ReturnedSaveFuncInfo it returns.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class SanadWithoutDocumentViewModel
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }

        /// <summary>
        /// نوع سند
        /// </summary>
        public string AsTypeString => Utilities.GetDisplay(AsType);
        public DateTime Date { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(Date);
        public string Description { get; set; }
        public int SanadNo { get; set; }


        public SanadWithoutDocumentViewModel(SqlDataReader dr)
        {
            LoadData(dr);
        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["AsGuid"] != DBNull.Value) this.AsGuid = (Guid)dr["AsGuid"];
                // The column is unboxed straight to short, so it must come back as smallint. Any
                // other type throws InvalidCastException, which is logged; AsGuid stays set while
                // AsType, Date, SanadNo and Description keep their defaults.
                if (dr["AsType"] != DBNull.Value) this.AsType = (PacketParser.Entities.Document)(short)dr["AsType"];
                // In this view the date column is named DateM, and it fills the same Date property
                // that DateSh converts.
                if (dr["DateM"] != DBNull.Value) this.Date = (DateTime)dr["DateM"];
                if (dr["SanadNo"] != DBNull.Value) this.SanadNo = (int)dr["SanadNo"];
                if (dr["Description"] != DBNull.Value) this.Description = dr["Description"].ToString();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }


        /// <summary>
        /// The token is passed only to OpenAsync, so it governs opening the connection but not the
        /// query or the row reads.
        /// </summary>
        public static async Task<List<SanadWithoutDocumentViewModel>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            List<SanadWithoutDocumentViewModel> list = new List<SanadWithoutDocumentViewModel>();

            try
            {
                // A failure anywhere inside is logged and the rows collected so far are returned,
                // so an empty list can mean no rows or an early error.
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * From View_SanadWithoutDocument", cn))
                    {
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(new SanadWithoutDocumentViewModel(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }

            return list;
        }


        /// <summary>
        /// Sends this row's AsGuid, and AsType converted back to short to match how it was read, to
        /// sp_VSanadDetail_RemoveRange. On failure the exception is logged and added to the
        /// returned result instead of being thrown, so callers inspect the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_VSanadDetail_RemoveRange", cn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@AsGuid", AsGuid);
                        cmd.Parameters.AddWithValue("@AsType", (short)AsType);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }
    }
}
