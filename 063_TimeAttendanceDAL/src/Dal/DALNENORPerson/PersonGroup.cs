/*
 * Holds one person-group row and reads and writes it through stored procedures on the SQL Server
 * database chosen by the context GUID. New groups start as empty instances, while loaded groups
 * are filled from a data reader by LoadData. SaveAsync then inserts or updates depending on
 * whether Id is already positive. Static helpers fetch one group, list all groups with an optional
 * leading synthetic entry, and count active persons in a group. Every method opens and closes its
 * own connection. Errors are logged and rethrown everywhere except SelectAllAsync, which returns
 * null instead.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SmartAssembly.Attributes;
using PacketParser.Entities;
using System.Threading;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [DoNotPruneType]
    public class PersonGroup
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Zero marks an unsaved group. SaveAsync inserts whenever Id is not above zero and stores
        /// the returned key here. Only code in this class can set it.
        /// </summary>
        public short Id { get; private set; } = 0;
        public int ParentId { get; set; } = 0;
        public short SubGroups { get; set; } = 0;
        public short Level { get; set; } = 0;
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public bool St { get; set; } = true;
        public bool Check { get; set; } = false;

        public PersonGroup(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Used while reading result sets, so each row becomes a fully loaded instance.
        /// </summary>
        private PersonGroup(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }

        /// <summary>
        /// Never returns null. When no row matches, the returned group keeps its defaults,
        /// including Id 0, so callers detect "not found" by checking Id.
        /// </summary>
        public static async Task<PersonGroup> GetAsync(string contextGuid, short pId, System.Threading.CancellationToken token)
        {
            try
            {
                var ret = new PersonGroup(contextGuid);
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("sp_PersonGroup_SelectRow", cn))
                {
                    cmd.Parameters.AddWithValue("Id", pId);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                            ret.LoadData(dr);
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Each column is copied only when its text differs from DBNull's text; for a null column
        /// the property keeps its default. The casts are exact unboxing, so Id, SubGroups and Level
        /// must come back as smallint, ParentID as int and St as bit. Any other type throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    Id = (short)dr["Id"];
                if (dr["ParentID"].ToString() != DBNull.Value.ToString())
                    ParentId = (int)dr["ParentID"];
                if (dr["SubGroups"].ToString() != DBNull.Value.ToString())
                    SubGroups = (short)dr["SubGroups"];
                if (dr["Level"].ToString() != DBNull.Value.ToString())
                    Level = (short)dr["Level"];
                if (dr["Code"].ToString() != DBNull.Value.ToString())
                    Code = dr["Code"].ToString();
                if (dr["Name"].ToString() != DBNull.Value.ToString())
                    Name = dr["Name"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString())
                    St = (bool)dr["St"];
                return true;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Either returns true or throws; it never returns false.
        /// </summary>
        public async Task<bool> SaveAsync(System.Threading.CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("ParentID", ParentId);
                    cmd.Parameters.AddWithValue("SubGroups", SubGroups);
                    cmd.Parameters.AddWithValue("Level", Level);
                    cmd.Parameters.AddWithValue("Code", Text.FixString(Code));
                    cmd.Parameters.AddWithValue("Name", Text.FixString(Name));
                    // St is sent as the text True or False, not as a bit parameter.
                    cmd.Parameters.AddWithValue("St", St.ToString());
                    await cn.OpenAsync(token);
                    if (!(Id > 0))
                    {
                        cmd.CommandText = "[dbo].[sp_PersonGroup_Insert]";
                        // The first scalar result of the insert procedure becomes the new key. A
                        // null result leaves Id unchanged, and Convert.ToInt16 throws for any
                        // value above 32767.
                        var retval = await cmd.ExecuteScalarAsync(token);
                        if (retval != null) Id = Convert.ToInt16(retval.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "[dbo].[sp_PersonGroup_Update]";
                        // Only the update procedure receives Id.
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cmd.ExecuteNonQueryAsync(token);
                    }
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// With containsAllGroups, a synthetic entry with Id -1 and a fixed name comes first, and
        /// each real name gets a leading space. A cancellation returns whatever was read so far,
        /// while any other error is logged and yields null, so callers must handle both cases.
        /// </summary>
        public static async Task<List<PersonGroup>> SelectAllAsync(string contextGuid, bool containsAllGroups, System.Threading.CancellationToken token)
        {
            var ret = new List<PersonGroup>();
            try
            {
                if (containsAllGroups)
                {
                    var cls = new PersonGroup(contextGuid) { Name = "[کلیه گروه ها]", Id = -1 };
                    ret.Add(cls);
                }
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[sp_PersonGroup_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            var item = new PersonGroup(contextGuid, dr);
                            if (containsAllGroups)
                                item.Name = " " + item.Name;
                            ret.Add(item);
                        }
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return null;
            }
            return ret;
        }

        public static async Task<int> CountGroupIDAsync(string contextGuid, short ID, System.Threading.CancellationToken token)
        {

            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("select isnull((Select Count(*) from Person where [GroupID]=@Id and [St]='True'),0)", cn))
                {
                    // Multiplies the command's default timeout by 100. With the standard 30-second
                    // default, that is 3,000 seconds.
                    cmd.CommandTimeout *= 100;
                    cmd.Parameters.Add("@Id", SqlDbType.Int).Value = ID;
                    await cn.OpenAsync(token);
                    // The scalar result is turned into text and parsed back, so the count is
                    // returned as an int.
                    var ret = (await cmd.ExecuteScalarAsync(token)).ToString();
                    cn.Close();
                    return int.Parse(ret);
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }

    }
}
