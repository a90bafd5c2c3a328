/*
 * Reads and writes rows of the bank account type table through stored procedures, following the
 * same load, save and delete pattern as Bank but filling an instance in place instead of returning
 * a new one. GetAsync creates an instance and fills it through LoadDataAsync, and SelectAllAsync
 * fills one per row through the reader constructor; both paths end in LoadData. SaveAsync and
 * DeleteAsync open a connection for the instance's ContextGuid on each call, and every method logs
 * and rethrows its exceptions.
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
    public class BankHesabType
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Stays 0 until LoadData reads a row or SaveAsync stores the key returned by an insert.
        /// </summary>
        public Int16 ID { get; private set; } = 0;
        public string Name { get; set; } = "";
        public string Desc { get; set; } = "";
        public bool ST { get; set; } = true;
        public bool Check { get; set; } = false;

        public BankHesabType(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Always returns an instance. When no row matches, the boolean from LoadDataAsync is
        /// ignored and the object keeps ID 0, so calling SaveAsync on it inserts a new row instead
        /// of updating.
        /// </summary>
        public static async Task<BankHesabType> GetAsync(string contextGuid, Int16 ID,
                                                         CancellationToken token)
        {
            try
            {
                BankHesabType ret = new BankHesabType(contextGuid);
                await ret.LoadDataAsync(ID, token);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Used by SelectAllAsync for each row; the reader must already be positioned on a row.
        /// </summary>
        public BankHesabType(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }

        /// <summary>
        /// Returns true only when a row was found and copied into this instance.
        /// </summary>
        private async Task<bool> LoadDataAsync(Int16 pID, CancellationToken token)
        {
            try
            {
                bool result = false;
                using SqlConnection cn =
                    new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid));
                using SqlCommand cmd = new SqlCommand("sp_BankHesabType_SelectRow", cn);
                cmd.Parameters.AddWithValue("Id", pID);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                SqlDataReader dr = cmd.ExecuteReader();
                if (await dr.ReadAsync(token))
                {
                    LoadData(dr);
                    result = true;
                }

                cn.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies Id, Name, St and Desc into this instance and skips columns that hold database
        /// nulls. Id must be a smallint and St a bit for the unboxing casts to succeed. Check is
        /// not read here.
        /// </summary>
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    ID = (Int16)dr["Id"];
                if (dr["Name"].ToString() != DBNull.Value.ToString())
                    Name = dr["Name"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString())
                    ST = (bool)dr["St"];
                if (dr["Desc"].ToString() != DBNull.Value.ToString())
                    Desc = dr["Desc"].ToString();
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Uses the same branch as Bank.SaveAsync: an ID of zero or less inserts and stores the
        /// returned key, and anything else updates the row with that Id.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("", cn)
                       { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Name", Text.FixString(Name));
                    // St is sent as the text of the boolean, True or False, rather than as a bit
                    // value, so the conversion happens on the server side.
                    cmd.Parameters.AddWithValue("St", ST.ToString());
                    cmd.Parameters.AddWithValue("Desc", Text.FixString(Desc));
                    await cn.OpenAsync(token);
                    if (ID <= 0)
                    {
                        cmd.CommandText = "dbo.sp_BankHesabType_Insert";
                        object retval = await cmd.ExecuteScalarAsync(token);
                        // A null result leaves ID at 0. A key outside the Int16 range makes
                        // Convert.ToInt16 throw OverflowException.
                        if (retval != null)
                            ID = Convert.ToInt16(retval.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "dbo.sp_BankHesabType_Update";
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

        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_BankHesabType_DeleteRow]", cn)
                       { CommandType = CommandType.StoredProcedure })
                {
                    // An unsaved instance sends Id 0.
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
        /// Lists all account types. When extItem is anything but the empty string, null included, a
        /// placeholder whose Name is extItem is put first.
        /// </summary>
        public static async Task<List<BankHesabType>> SelectAllAsync(string contextGuid,
                                                                     string extItem = "",
                                                                     CancellationToken
                                                                         token =
                                                                             default)
        {
            List<BankHesabType> ret = new List<BankHesabType>();

            if (extItem != "")
            {
                BankHesabType cls = new BankHesabType(contextGuid);
                cls.Name = extItem;
                ret.Add(cls);
            }

            try
            {
                using (SqlConnection cn =
                       new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd =
                       new SqlCommand("[sp_BankHesabType_SelectAll]", cn)
                       { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                            ret.Add(new BankHesabType(contextGuid, dr));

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
