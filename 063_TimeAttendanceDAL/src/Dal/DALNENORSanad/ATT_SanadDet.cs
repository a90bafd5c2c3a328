/*
 * Holds one row of a sanad as stored in SQL Server: a SanadID, Debit and Credit amounts, CodeMoein
 * and CodeTafsil codes and two texts. A row is built either from values or from a SqlDataReader
 * row, and stored procedures save it, delete it or read it. GetAllAsync opens its own connection
 * and builds each row through the reader constructor and LoadData. SaveAsync and
 * DeleteBySanadIdAsync instead run on a transaction the caller owns, so commit and rollback stay
 * with the caller. No method throws: errors go to WebErrorLog, writes then return false, and reads
 * return what was loaded so far.
 */
namespace TimeAttendanceDAL.Dal.DALNENORSanad
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Threading;
    using System.Threading.Tasks;
    using PacketParser;
    using PacketParser.Entities;
    using SmartAssembly.Attributes;
    using TimeAttendanceDAL.Utility;

    [DoNotPruneType]
    [Serializable]
    public class ATT_SanadDet
    {
        /// <summary>
        /// Rounds both amounts through RoundPrice with argument 1 before storing them. ID stays 0,
        /// because only LoadData sets it. MergeWithOther is kept in memory only: SaveAsync does not
        /// send it and LoadData does not read it.
        /// </summary>
        public ATT_SanadDet(int sanadId, decimal debit, decimal credit, long codeMoein, long codeTafsil,
            string description, string titleTafsil, bool mergeWithOther)
        {
            SanadId = sanadId;
            Debit = TimeAttendanceDAL.Utility.Utility.RoundPrice(debit, 1);
            Credit = TimeAttendanceDAL.Utility.Utility.RoundPrice(credit, 1);
            CodeMoein = codeMoein;
            CodeTafsil = codeTafsil;
            Description = description;
            TitleTafsil = titleTafsil;
            MergeWithOther = mergeWithOther;
        }
        /// <summary>
        /// Reads the reader's current row, so the caller must already have advanced it with Read or
        /// ReadAsync.
        /// </summary>
        public ATT_SanadDet(SqlDataReader dr)
        {
            LoadData(dr);
        }
        /// <summary>
        /// Filled only from the Id column. After SaveAsync it keeps its old value, because the
        /// insert does not read back the new key.
        /// </summary>
        public int ID { get; private set; }
        public int SanadId { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public long CodeMoein { get; set; }
        public long CodeTafsil { get; set; }
        public string Description { get; set; } = "";
        public string TitleTafsil { get; set; } = "";
        public bool MergeWithOther { get; set; }

        /// <summary>
        /// Reads each column by name. A column whose text equals that of DBNull is skipped, so a
        /// NULL keeps the property's default (0 or ""). Id, SanadID, Debit and Credit are cast
        /// directly and must come back as exactly int or decimal. CodeMoein and CodeTafsil go
        /// through text, so either int or bigint columns parse.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    ID = (int)dr["Id"];
                if (dr["SanadID"].ToString() != DBNull.Value.ToString())
                    SanadId = (int)dr["SanadID"];
                if (dr["Debit"].ToString() != DBNull.Value.ToString())
                    Debit = (decimal)dr["Debit"];
                if (dr["Credit"].ToString() != DBNull.Value.ToString())
                    Credit = (decimal)dr["Credit"];
                if (dr["CodeMoein"].ToString() != DBNull.Value.ToString())
                    CodeMoein = Int64.Parse(dr["CodeMoein"].ToString());
                if (dr["CodeTafsil"].ToString() != DBNull.Value.ToString())
                    CodeTafsil = Int64.Parse(dr["CodeTafsil"].ToString());
                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    Description = (dr["Description"].ToString());
                if (dr["TitleTafsil"].ToString() != DBNull.Value.ToString())
                    TitleTafsil = (dr["TitleTafsil"].ToString());
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Inserts this row through sp_ATT_SanadDet_Insert on the transaction's own connection. It
        /// returns true only after the command has run, and false after any logged error, including
        /// cancellation through the token.
        /// </summary>
        public async Task<bool> SaveAsync(SqlTransaction tr, CancellationToken token)
        {
            try
            {
                var cmd = tr.Connection.CreateCommand();
                // SqlClient requires the command's Transaction to match the connection's open
                // transaction; without this line the execute throws.
                cmd.Transaction = tr;
                cmd.CommandText = "[dbo].[sp_ATT_SanadDet_Insert]";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("SanadID", SanadId);
                cmd.Parameters.AddWithValue("Debit", Debit);
                cmd.Parameters.AddWithValue("Credit", Credit);
                cmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
                cmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
                // Only the two text parameters pass through Text.FixString; the numbers are sent
                // as stored in the properties.
                cmd.Parameters.AddWithValue("Description", Text.FixString(Description));
                cmd.Parameters.AddWithValue("TitleTafsil", Text.FixString(TitleTafsil));
                await cmd.ExecuteNonQueryAsync(token);
                return true;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return false;
            }
        }
        /// <summary>
        /// Deletes every row with the given SanadID inside the caller's transaction. It returns
        /// true even when no row matched, and false only after a logged error.
        /// </summary>
        public static async Task<bool> DeleteBySanadIdAsync(int sanadId, SqlTransaction tr, CancellationToken token)
        {
            try
            {
                var cmd = tr.Connection.CreateCommand();
                cmd.Transaction = tr;
                cmd.CommandText = "[dbo].[sp_ATT_SanadDet_DeleteRowBYSanadID]";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("SanadID", sanadId);
                await cmd.ExecuteNonQueryAsync(token);
                return true;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns all rows of one SanadID, read on a new connection built from contextGuid. The
        /// using declaration disposes the connection when the try block ends, even after an error.
        /// </summary>
        public static async Task<List<ATT_SanadDet>> GetAllAsync(string contextGuid, int sanadId, CancellationToken token)
        {
            List<ATT_SanadDet> ret = new List<ATT_SanadDet>();
            try
            {
                using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("sp_ATT_SanadDet_SelectRowBySanadID", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("SanadID", sanadId);
                await cn.OpenAsync(token);
                // The command runs synchronously, while each row is fetched with ReadAsync so the
                // token can stop the loop.
                SqlDataReader dr = cmd.ExecuteReader();
                while (await dr.ReadAsync(token))
                    ret.Add(new ATT_SanadDet(dr));
                cn.Close();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

            // After an error this is the list collected up to that point, which looks the same as
            // a complete result.
            return ret;
        }


    }
}
