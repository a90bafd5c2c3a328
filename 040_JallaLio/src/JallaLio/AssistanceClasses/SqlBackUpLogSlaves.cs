/*
 * Stores and reads the detail rows of a backup log, each tied to a master row by MasterGuid.
 * SaveAsync writes a row, and GetAllAsync reads all rows of one master, building one object per
 * reader row with the reader constructor.
 */
using System;
using PacketParser.BusinessLayer;
using System.Threading.Tasks;
using System.Threading;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;

namespace JallaLio.AssistanceClasses
{
    public class SqlBackUpLogSlaves
    {
        #region Properties

        public Guid Guid { get; set; }
        /// <summary>
        /// Guid of the SqlBackUpLogMaster row this detail belongs to; GetAllAsync selects rows by
        /// this value.
        /// </summary>
        public Guid MasterGuid { get; set; }
        public PacketParser.Entities.EnBackUpStatus Status { get; set; }
        public string StatusName
        {
            get { return PacketParser.Utilities.GetDisplay<PacketParser.Entities.EnBackUpStatus>(this.Status); }
        }
        public string Description { get; set; }
        public string StatusDescription { get; set; }
        public DateTime DateM { get; set; }



        #endregion

        #region Cinstructor

        /// <summary>
        /// Reads the reader's current row, so the caller must already have advanced it with Read.
        /// </summary>
        public SqlBackUpLogSlaves(SqlDataReader dr)
        {
            this.LoadData(dr);
        }
        public SqlBackUpLogSlaves()
        {

        }

        /// <summary>
        /// A DBNull column is skipped and its property keeps its default. A missing column or cast
        /// mismatch is logged, and the columns after it are not read, so their properties stay
        /// unset.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Guid"] != DBNull.Value)
                {
                    this.Guid = (Guid)dr["Guid"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    this.Status = (PacketParser.Entities.EnBackUpStatus)dr["Status"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    this.DateM = (DateTime)dr["DateM"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    this.Description = dr["Description"].ToString();
                }
                if (dr["MasterGuid"] != DBNull.Value)
                {
                    this.MasterGuid = (Guid)dr["MasterGuid"];
                }
                if (dr["ShortDescription"] != DBNull.Value)
                {
                    this.StatusDescription = dr["ShortDescription"].ToString();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inserts this row. An empty Guid is replaced with a new one before the insert and stays
        /// on the object even if the insert fails. Null descriptions are sent as empty strings and
        /// Status as short; exceptions are returned in the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    if (this.Guid == Guid.Empty)
                    {
                        this.Guid = Guid.NewGuid();
                    }
                    string sql = "sp_SqlBackUp_Log_InsertSlaves";
                    SqlCommand cmd = new SqlCommand(sql, cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@guid", Guid);
                    cmd.Parameters.AddWithValue("@masterGuid", MasterGuid);
                    cmd.Parameters.AddWithValue("@status", (short)Status);
                    cmd.Parameters.AddWithValue("@shortDesc", StatusDescription ?? "");
                    cmd.Parameters.AddWithValue("@desc", Description ?? "");
                    cmd.Parameters.AddWithValue("@date", DateM);
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion

        #region Static Method

        /// <summary>
        /// Returns every detail row for one master Guid. On failure the error is only logged, and
        /// the rows read up to that point are returned.
        /// </summary>
        public static async Task<List<SqlBackUpLogSlaves>> GetAllAsync(Guid masterGuid, string connectionString)
        {
            List<SqlBackUpLogSlaves> ret = new List<SqlBackUpLogSlaves>();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    SqlCommand cmd = new SqlCommand(@"[sp_SqlBackUp_Log_SelectAllSlaves]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@guid", masterGuid);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            ret.Add(new SqlBackUpLogSlaves(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }
        #endregion
    }
}
