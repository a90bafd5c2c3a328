/*
 * Maps rows of the bank table to Bank objects and back, using stored procedures only. GetAsync and
 * SelectAllAsync read rows and turn each one into a new object through LoadData. SaveAsync and
 * DeleteAsync act on an existing instance. Each call opens its own SqlConnection from the
 * connection string that Extensions.GetSqlConnectionString builds for the ContextGuid, so the
 * context given at construction decides which database every later save or delete reaches. Every
 * method logs a failure through Serilog and rethrows it, so callers still see the original
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    [Serializable]
    [DoNotPruneType]
    public class Bank
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Zero means the object has not been stored yet. Outside LoadData, only SaveAsync can
        /// change it, from the key the insert procedure returns.
        /// </summary>
        public Int16 ID { get; private set; } = 0;
        public string Name { get; set; } = "";
        public string Desc { get; set; } = "";
        public string Code { get; set; } = "";
        public string FullName { get; set; } = "";
        public bool ST { get; set; } = true;

        public string Shobe { get; set; } = "";

        public Bank(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Returns null, not an empty Bank, when the procedure yields no row for the given id. Only
        /// the first row is read if more come back.
        /// </summary>
        public static async Task<Bank> GetAsync(string contextGuid, Int16 id,
                                                CancellationToken token)
        {
            try
            {
                Bank result = null;
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand("sp_Bank_SelectRow", cn))
                {
                    cmd.Parameters.AddWithValue("Id", id);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                            result = LoadData(contextGuid, dr);

                        cn.Close();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // throw; keeps the original stack trace, and the empty message leaves the
                // exception object as the only logged detail.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds a new Bank from the reader's current row, so the caller must already have
        /// advanced the reader with ReadAsync.
        /// </summary>
        private static Bank LoadData(string contextGuid, SqlDataReader dr)
        {
            try
            {
                Bank r = new Bank(contextGuid);
                // A database null in a column makes this test fail, so that property keeps its
                // default from the declarations above.
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    r.ID = (Int16)dr["Id"];
                if (dr["Code"].ToString() != DBNull.Value.ToString())
                    r.Code = dr["Code"].ToString();
                if (dr["Name"].ToString() != DBNull.Value.ToString())
                    r.Name = dr["Name"].ToString();
                if (dr["fullName"].ToString() != DBNull.Value.ToString())
                    r.FullName = dr["fullName"].ToString();
                if (dr["Desc"].ToString() != DBNull.Value.ToString())
                    r.Desc = dr["Desc"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString())
                    r.ST = (bool)dr["St"];
                if (dr["Shobe"].ToString() != DBNull.Value.ToString())
                    r.Shobe = dr["Shobe"].ToString();
                return r;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
        }

        /// <summary>
        /// Inserts when ID is zero or negative and updates otherwise, then returns true. Any
        /// failure is thrown rather than reported as false.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("", cn)
                       { CommandType = CommandType.StoredProcedure })
                {

                    // Both procedures below share these parameters, so the command text is chosen
                    // only after they are added.
                    cmd.Parameters.AddWithValue("Code", Text.FixString(Code));
                    cmd.Parameters.AddWithValue("Name", Text.FixString(Name));
                     cmd.Parameters.AddWithValue("Shobe", Text.FixString(Shobe));
                    cmd.Parameters.AddWithValue("fullName", Text.FixString(FullName));

                    cmd.Parameters.AddWithValue("St", ST);
                    cmd.Parameters.AddWithValue("Desc", Text.FixString(Desc));
                    await cn.OpenAsync(token);
                    if (ID <= 0)
                    {
                        cmd.CommandText = "dbo.sp_Bank_Insert";
                        object retval = await cmd.ExecuteScalarAsync(token);
                        // The returned key is converted through its text into Int16, so a value
                        // above 32767 throws OverflowException. A null result leaves ID at 0, and
                        // a later save would insert again.
                        if (retval != null)
                            ID = Convert.ToInt16(retval.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "dbo.sp_Bank_Update";
                        // Only the update call carries Id, which the insert procedure does not
                        // receive.
                        cmd.Parameters.AddWithValue("Id", ID);
                        await cmd.ExecuteNonQueryAsync(token);
                    }

                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Deletes by the current ID. On an object that was never saved or loaded, that value is 0.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Bank_DeleteRow]", cn)
                       { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", ID);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns every bank row, optionally preceded by one placeholder entry that carries only
        /// extItem as its Name and keeps ID 0.
        /// </summary>
        public static async Task<List<Bank>> SelectAllAsync(string contextGuid,
                                                            string extItem = "",
                                                            CancellationToken
                                                                token = default)
        {
            List<Bank> ret = new List<Bank>();

            // Any value other than the empty string, null included, adds the placeholder, and it
            // always sits at index 0 ahead of the database rows.
            if (extItem != "")
            {
                Bank cls = new Bank(contextGuid);
                cls.Name = extItem;
                ret.Add(cls);
            }

            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd =
                       new SqlCommand("[sp_Bank_SelectAll]", cn)
                       { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                            ret.Add(LoadData(contextGuid, dr));

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }
    }
}
