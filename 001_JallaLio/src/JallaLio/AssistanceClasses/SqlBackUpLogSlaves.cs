/*
 * Holds one detail entry of a backup log, linked to a master entry through MasterGuid, and moves
 * it to and from SQL Server through stored procedures. The reader constructor fills the properties
 * from a data row; SaveAsync inserts the current object, and GetAllAsync builds a list of objects
 * from the rows the select procedure returns for a master Guid. Errors are logged through
 * WebErrorLog. Saving reports them in its result, while loading rethrows them.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.AssistanceClasses
{
    public class SqlBackUpLogSlaves
    {
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public EnBackUpStatus Status { get; set; }
        /// <summary>
        /// Derived from Status on each read and never stored, so it follows any later change to
        /// Status.
        /// </summary>
        public string StatusName { get => (Status.GetDisplay()).GetTranslate(); }
        public string Description { get; set; }
        public string StatusDescription { get; set; }
        public DateTime DateM { get; set; }

        public SqlBackUpLogSlaves(SqlDataReader dr)
        {
            LoadData(dr);
        }
        public SqlBackUpLogSlaves()
        {
        }
        /// <summary>
        /// Each column is copied only when it is not DBNull, so a null column leaves the property
        /// at its default, such as Guid.Empty or DateTime.MinValue. An exception is logged and
        /// swallowed, so the object may be only partly filled, and GetAllAsync still adds it to its
        /// list.
        /// </summary>
        void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Guid"] != DBNull.Value)
                {
                    this.Guid = (Guid)dr["Guid"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    Status = (EnBackUpStatus)dr["Status"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    DateM = (DateTime)dr["DateM"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    Description = dr["Description"].ToString();
                }
                if (dr["MasterGuid"] != DBNull.Value)
                {
                    MasterGuid = (Guid)dr["MasterGuid"];
                }
                // The ShortDescription column fills StatusDescription, which SaveAsync writes back
                // as @shortDesc.
                if (dr["ShortDescription"] != DBNull.Value)
                {
                    StatusDescription = dr["ShortDescription"].ToString();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // A key is assigned before the insert, so the caller can read it after saving.
                    // A second call on the same object sends the same Guid again.
                    if (Guid == System.Guid.Empty)
                    {
                        Guid = System.Guid.NewGuid();
                    }

                    using (SqlCommand cmd = new SqlCommand("sp_SqlBackUp_Log_InsertSlaves", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {

                        cmd.Parameters.AddWithValue("@guid", Guid);
                        cmd.Parameters.AddWithValue("@masterGuid", MasterGuid);
                        cmd.Parameters.AddWithValue("@status", (short)Status);
                        // Null text properties are sent as empty strings, not as database nulls.
                        cmd.Parameters.AddWithValue("@shortDesc", (StatusDescription ?? ""));
                        cmd.Parameters.AddWithValue("@desc", (Description ?? ""));
                        cmd.Parameters.AddWithValue("@date", DateM);

                        // Opening the connection has its own 60-second limit and ignores the
                        // caller's token. The token only governs the command.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Failures are not rethrown, so callers must inspect the returned result to find
                // out whether the insert happened.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public static async Task<List<SqlBackUpLogSlaves>> GetAllAsync(Guid masterGuid, string connectionString, CancellationToken token)
        {
            List<SqlBackUpLogSlaves> ret = new List<SqlBackUpLogSlaves>();

            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // As in SaveAsync, the open has a fixed 60-second limit that is separate from
                    // the token.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);

                    using (SqlCommand cmd = new SqlCommand("[sp_SqlBackUp_Log_SelectAllSlaves]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@guid", masterGuid);

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                            {
                                ret.Add(new SqlBackUpLogSlaves(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Rethrowing after logging gives the caller the exception instead of a partial or
                // empty list.
                throw;
            }
            return ret;
        }
    }

}
