/*
 * Holds one named access group whose permissions are stored in the database as an encrypted JSON
 * blob, and reads, saves and deletes groups through stored procedures. On save, Permisions is
 * serialized to JSON, encrypted with the instance pass phrase and sent as bytes. On load, LoadData
 * reverses this through DecryptPermission for each row read. Each instance carries a ContextGuid
 * and copies it into every group it builds. DeleteAsync picks its connection string from that
 * ContextGuid, while the other queries use ClsConnection.connectionString.
 */
using PacketParser.Attendance.Access;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.User
{
    public class UserAccessGroup
    {
        public int Id { get; set; } = 0;
        /// <summary>
        /// A new instance gets a fresh Guid, and Id stays 0 until a save or load sets it.
        /// </summary>
        public Guid Guid { get; set; } = System.Guid.NewGuid();
        public string Name { get; set; } = "";
        /// <summary>
        /// Stays null unless set or loaded with a non-empty column, and is passed to
        /// EncryptPermissions as it is.
        /// </summary>
        public AccessLevelClass Permisions { get; set; }
        /// <summary>
        /// The same value is used to encrypt in EncryptPermissions and to decrypt in
        /// DecryptPermission.
        /// </summary>
        private readonly string _passPhrase = "PASSPHRASE_PLACEHOLDER";
        
        public UserAccessGroup(string contextGuid)
        {
            // A null context is rejected here because every group built by GetAsync and LoadData
            // copies this value.
            ContextGuid = contextGuid ?? throw new ArgumentNullException(nameof(contextGuid));
        }
        /// <summary>
        /// Turns the stored bytes into UTF-8 text, decrypts it, then deserializes the JSON. Null
        /// input, a failed step (which is logged) or a null result all give an empty
        /// AccessLevelClass, so this never returns null.
        /// </summary>
        private AccessLevelClass DecryptPermission(byte[] groupPermissionJson)
        {
            try
            {
                if (groupPermissionJson != null)
                {
                    string strJson = Encoding.UTF8.GetString(groupPermissionJson);
                    strJson = PacketParser.Encryption.DecryptString(strJson, _passPhrase);
                    var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<AccessLevelClass>(strJson);
                    if (ret != null)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return new AccessLevelClass();
        }
        /// <summary>
        /// Does the reverse of DecryptPermission, turning JSON into an encrypted string and then
        /// into ASCII bytes. On any exception the error is logged and an empty array is returned.
        /// </summary>
        private byte[] EncryptPermissions(AccessLevelClass permisions)
        {
            try
            {
                string strJson = Newtonsoft.Json.JsonConvert.SerializeObject(permisions);
                strJson = PacketParser.Encryption.EncryptData(strJson, _passPhrase);
                var encoding = new System.Text.ASCIIEncoding();
                byte[] groupPermission = encoding.GetBytes(strJson);
                return groupPermission;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return Array.Empty<byte>();
        }
        /// <summary>
        /// Sends Guid, Name and the encrypted permissions to the save procedure. Errors are logged
        /// and rethrown, so a normal return is always true.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(ClsConnection.connectionString))
                {
                    using var cmd = new SqlCommand("sp_UserAccessGroup_Save", cn)
                    { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Guid", Guid);
                    cmd.Parameters.AddWithValue("@Name", Name);
                    cmd.Parameters.AddWithValue("GroupPermissionJson", EncryptPermissions(Permisions));
                    await cn.OpenAsync(token);
                    // ExecuteScalarAsync returns the first value the procedure selects, if any;
                    // Id is updated only when that value is an integer key.
                    var obj = await cmd.ExecuteScalarAsync(token);
                    // For example, a scalar of 42 sets Id to 42.
                    if (int.TryParse(obj?.ToString(), out var newId))
                        Id = newId;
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
        /// Removes the row matching this instance's Guid. Unlike SaveAsync it does not rethrow:
        /// errors are logged and false is returned.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(ContextGuid)))
                {
                    using var cmd = new SqlCommand("sp_UserAccessGroup_delete", cn)
                    { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Guid", Guid);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }
        /// <summary>
        /// Looks up by the guid argument, not this instance's Guid. With no row the result is a new
        /// group with default values and a fresh Guid. Null comes back only after a logged
        /// exception.
        /// </summary>
        public async Task<UserAccessGroup> GetAsync(Guid guid, CancellationToken token)
        {
            try
            {
                UserAccessGroup ret = new UserAccessGroup(ContextGuid);
                using (var cn = new SqlConnection(ClsConnection.connectionString))
                {
                    using var cmd = new SqlCommand("sp_UserAccessGroup_select", cn)
                    { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Guid", guid);
                    await cn.OpenAsync(token);
                    SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    if (await dr.ReadAsync(token))
                        ret = LoadData(dr);
                    dr.Close();
                    cn.Close();
                    return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }
        public async Task<List<UserAccessGroup>> GetAllAsync(CancellationToken token)
        {
            try
            {
                List<UserAccessGroup> userAccessList = new List<UserAccessGroup>();
                using (var cn = new SqlConnection(ClsConnection.connectionString))
                {
                    using var cmd = new SqlCommand("sp_UserAccessGroup_select", cn)
                    { CommandType = CommandType.StoredProcedure };
                    await cn.OpenAsync(token);
                    SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token))
                        userAccessList.Add(LoadData(dr));
                    dr.Close();
                    cn.Close();
                    return userAccessList;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Columns holding DBNull leave the new group's defaults in place.
        /// </summary>
        private UserAccessGroup LoadData(SqlDataReader dr)
        {
            try
            {
                UserAccessGroup g = new UserAccessGroup(ContextGuid);
                if (dr["Id"] != DBNull.Value)
                    g.Id = (int)dr["Id"];
                if (dr["Guid"] != DBNull.Value)
                    g.Guid = (Guid)dr["Guid"];
                if (dr["Name"] != DBNull.Value)
                    g.Name = dr["Name"].ToString();
                // The column is tested through its text form against DBNull's, then cast to byte[]
                // for DecryptPermission.
                if (dr["GroupPermissionJson"].ToString() != DBNull.Value.ToString())
                    g.Permisions = DecryptPermission((byte[])dr["GroupPermissionJson"]);
                return g;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Excluded from JSON and set only by the constructor.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public string ContextGuid { get; }
    }
}
