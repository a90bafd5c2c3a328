/*
 * Loads, validates and saves user records through SQL Server stored procedures, and leaves
 * password and permission handling to the UserPermission base. Reads create an instance and fill
 * it through LoadData, which ends by passing the stored password and ID to
 * ConstructUserPermission. SaveAsync encrypts the permissions, then inserts or updates depending
 * on whether ID is set, and keeps any new ID. GetAllAsync creates a default user with code 1 when
 * a completed read finds no rows. MoveSecurityToPermisiionAsync re-saves every user once, guarded
 * by a stored setting value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Dal.User
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class UserAttendance : UserPermission
    {
        /// <summary>
        /// Chooses the database through GetSqlConnectionString in most queries, and JsonIgnore
        /// leaves it out of JSON output.
        /// </summary>
        [JsonIgnore] public string ContextGuid { get; set; }

        /// <summary>
        /// A single static slot shared by the whole process, and nothing in this class assigns it.
        /// </summary>
        public static UserAttendance SelectedUser { get; set; }

        /// <summary>
        /// Zero or less means the record is not stored yet. SaveAsync then inserts instead of
        /// updating, and CheckValidationAsync runs its duplicate-code check. Only LoadData and
        /// SaveAsync assign it.
        /// </summary>
        public short ID { get; private set; }
        public int Code { get; set; }

        public string Name { get; set; } = "";

        public bool ST { get; set; } = true;


        public string OldPassword { get; set; } = "";

        public string Description { get; set; } = "";

        /// <summary>
        /// Returns Guid.Empty when UserGUID is empty or fails to parse, because TryParse leaves its
        /// out value empty on failure. The setter stores the string form.
        /// </summary>
        public Guid Guid
        {
            get
            {
                if (string.IsNullOrEmpty(UserGUID)) return Guid.Empty;

                Guid.TryParse(UserGUID, out var res);
                return res;
            }
            set => UserGUID = value.ToString();
        }

        /// <summary>
        /// Empty means no GUID has been assigned yet, and SaveAsync then generates one and writes
        /// it back here.
        /// </summary>
        public string UserGUID { get; set; } = "";

        public UserAttSetting UserSetting { get; set; } = new UserAttSetting();

        public UserAttendance(string contextGuid) : base(contextGuid)
        {
            ContextGuid = contextGuid;
        }


        /// <summary>
        /// Looks up by the short ID, using ClsConnection.connectionString rather than the context's
        /// connection string. If no row matches, it returns a default instance with ID 0 instead of
        /// null. Errors are logged and rethrown.
        /// </summary>
        public static async Task<UserAttendance> GetAsync(string contextGuid, short pId,
            CancellationToken token = default)
        {
            try
            {
                var ret = new UserAttendance(contextGuid) { ContextGuid = contextGuid };
                using var cn = new SqlConnection(ClsConnection.connectionString);
                using var cmd = new SqlCommand("sp_UserAttendance_SelectRow", cn);
                cmd.Parameters.AddWithValue("Id", pId);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                using var dr = await cmd.ExecuteReaderAsync(token);
                if (await dr.ReadAsync(token))
                    ret.LoadData(dr);
                cn.Close();
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Looks up by code on the context's connection, and callers that pass an int such as Code
        /// reach this overload. When no row matches, ID stays 0, which is how CheckValidationAsync
        /// tells that a code is free.
        /// </summary>
        public static async Task<UserAttendance> GetAsync(string contextGuid, int pCode, CancellationToken token)
        {
            try
            {
                var ret = new UserAttendance(contextGuid) { ContextGuid = contextGuid };
                using var cn =
                    new SqlConnection(ret.ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("sp_UserAttendance_SelectRowCode", cn);
                cmd.Parameters.AddWithValue("Code", pCode);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                using var dr = await cmd.ExecuteReaderAsync(token);
                if (await dr.ReadAsync(token))
                    ret.LoadData(dr);
                cn.Close();
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The caller must already have advanced the reader to the row to load.
        /// </summary>
        public UserAttendance(string contextGuid, SqlDataReader dr) : base(contextGuid)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }


        /// <summary>
        /// A column is copied only when its text differs from DBNull's text, so null columns keep
        /// the property defaults. The casts require an exact column type: smallint for Id, int for
        /// Code and bit for St. Any exception is logged and swallowed, which can leave the object
        /// half loaded.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString()) ID = (short)dr["Id"];
                if (dr["Code"].ToString() != DBNull.Value.ToString()) Code = (int)dr["Code"];
                if (dr["Name"].ToString() != DBNull.Value.ToString()) Name = dr["Name"].ToString();
                if (dr["Password"].ToString() != DBNull.Value.ToString()) OldPassword = dr["Password"].ToString();
                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    Description = dr["Description"].ToString();
                if (dr["St"].ToString() != DBNull.Value.ToString()) ST = (bool)dr["St"];
                if (dr["UserGUID"].ToString() != DBNull.Value.ToString())
                    UserGUID = dr["UserGUID"].ToString();
                if (dr["UserPermissionJson"].ToString() != DBNull.Value.ToString())
                    _userPermissionJson = (byte[])dr["UserPermissionJson"];
                if (dr["UserSetting"].ToString() != DBNull.Value.ToString())
                    UserSetting = JsonConvert.DeserializeObject<UserAttSetting>(dr["UserSetting"].ToString());
                // Must come after ID and OldPassword are filled, because the base builds its
                // permission state from both.
                ConstructUserPermission(OldPassword, ID);
            }
            catch (Exception x)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(x);
            }
        }


        /// <summary>
        /// Collects warnings instead of throwing, and an exception becomes one more warning
        /// carrying its message. The duplicate-code lookup runs only for unsaved records with a
        /// nonzero code. For example, a new user with Code 5, while a stored user with Code 5 has
        /// ID 3, gets the duplicate warning.
        /// </summary>
        [NotNull]
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync([NotNull] string confirmPass, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (ID <= 0)
                {
                    if (Code != 0)
                    {
                        var cls = await GetAsync(ContextGuid, Code, token);
                        if (cls.ID > 0)
                            ret.AddReturnedValue(ReturnedState.Warning, "کد تکراری است.");
                    }
                }


                if (Code == 0) ret.AddReturnedValue(ReturnedState.Warning, "وارد کردن کد کاربر الزامی است.");
                if (Name == "") ret.AddReturnedValue(ReturnedState.Warning, "لطفا نام كاربري را وارد كنيد.");

                // Compares the confirmation against the password the base holds for this ID.
                if (!CheckPassWord(confirmPass))
                    ret.AddReturnedValue(ReturnedState.Warning,
                        "رمز عبور و تکرار آن مطابقت ندارد لطفا دوباره هر دو کادر را وارد کنید.");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ReturnedState.Warning, ex.Message);
            }

            return ret;
        }


        /// <summary>
        /// Returns true on success and logs and rethrows on failure, so callers never see false.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using var cn =
                    new SqlConnection(ContextGuid.GetSqlConnectionString());
                // The command text stays empty until the insert or update branch below picks a
                // procedure, so that both share the parameters added here.
                using var cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("Code", Code);
                cmd.Parameters.AddWithValue("Name", Name.FixString() ?? "");
                cmd.Parameters.AddWithValue("Description", Description.FixString() ?? "");
                cmd.Parameters.AddWithValue("St", ST);
                // Refreshes _userPermissionJson from the current permissions before it is sent.
                ConvertToJsonAndEncrypt();
                cmd.Parameters.AddWithValue("UserPermissionJson", _userPermissionJson);
                // The Password column is always sent as a single space, and OldPassword is
                // overwritten to match.
                OldPassword = " ";
                cmd.Parameters.AddWithValue("Password", OldPassword ?? "");
                // Keeps an existing GUID, or generates one and stores it in UserGUID. A malformed
                // UserGUID makes Guid.Parse throw, and the exception is logged and rethrown.
                var g = Guid.NewGuid();
                if (UserGUID != "") g = Guid.Parse(UserGUID);
                else UserGUID = g.ToString();
                cmd.Parameters.AddWithValue("UserGUID", g);
                cmd.Parameters.AddWithValue("UserSetting", JsonConvert.SerializeObject(UserSetting));


                await cn.OpenAsync(token);

                // The insert procedure's scalar result is converted to short through its text.
                // PermissionUserID is then synced so the base knows the new ID.
                if (ID <= 0)
                {
                    cmd.CommandText = "dbo.sp_UserAttendance_Insert";

                    var retval = await cmd.ExecuteScalarAsync(token);
                    if (retval != null)
                        ID = Convert.ToInt16(retval.ToString());
                    PermissionUserID = ID;
                    cn.Close();
                }
                else
                {
                    cmd.CommandText = "dbo.sp_UserAttendance_Update";
                    // Only the update needs Id, which is why it is added after the shared
                    // parameters.
                    cmd.Parameters.AddWithValue("Id", ID);
                    await cmd.ExecuteNonQueryAsync(token);
                }

                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Reads every row on ClsConnection.connectionString. Cancellation and other errors are
        /// rethrown, and loaded then stays false so the finally block creates no user.
        /// </summary>
        public static async Task<List<UserAttendance>> GetAllAsync(string contextGuid,
            CancellationToken token = default)
        {
            var ret = new List<UserAttendance>();
            var loaded = false;

            try
            {
                try
                {
                    using var cn = new SqlConnection(ClsConnection.connectionString);
                    using var cmd = new SqlCommand("[sp_UserAttendance_SelectAll]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(token);
                    using var dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token))
                        ret.Add(new UserAttendance(contextGuid, dr));

                    cn.Close();
                    loaded = true;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                // Runs in the finally block, but a default administrator is created only when a
                // completed read returned an empty list.
                if (loaded && (!ret?.Any() ?? false))
                    await AddTestUserAsync(contextGuid, ret!);
            }

            return ret;
        }

        /// <summary>
        /// Creates an active user with code 1 and an empty password. Its ID is 0, so SaveAsync
        /// inserts it, and it is then appended to the caller's list so that list is not returned
        /// empty. GetAllAsync passes no token, so this save cannot be cancelled.
        /// </summary>
        private static async Task AddTestUserAsync(string contextGuid, [ItemNotNull] List<UserAttendance> ret,
            CancellationToken token = default)
        {
            try
            {
                var cls = new UserAttendance(contextGuid) { Name = "مدیر" };
                cls.SetPassword("");
                cls.Code = 1;
                cls.ST = true;
                await cls.SaveAsync(token);
                ret.Add(cls);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Loads by the short ID and checks the password. An unknown ID yields an instance with ID
        /// 0 that the base checks, and any exception is logged and returns false.
        /// </summary>
        public static async Task<bool> CheckInfoAsync(string contextGuid, short id, string pass,
            CancellationToken token = default)
        {
            try
            {
                var cls = await GetAsync(contextGuid, id, token);
                return cls.CheckPassWord(pass);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return false;
        }

        /// <summary>
        /// Delegates to the base check keyed by this instance's ID.
        /// </summary>
        public bool CheckPassWord(string pass)
        {
            return CheckPassWord(pass, ID);
        }


        /// <summary>
        /// Returns the highest stored code plus one as text. For example, a maximum of 7 gives "8".
        /// On an empty table max returns a database null whose text does not parse as int, so the
        /// exception is logged and rethrown.
        /// </summary>
        [ItemNotNull]
        public static async Task<string> NextCodeAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                using var cn =
                    new SqlConnection(contextGuid.GetSqlConnectionString());
                // Plain SQL text, so the command keeps its default Text type.
                using var cmd = new SqlCommand("select max(Code) from [UserAttendance]", cn);
                await cn.OpenAsync(token);
                var result = await cmd.ExecuteScalarAsync(token);
                var returnValue = int.Parse(result.ToString()!) + 1;
                cn.Close();
                return returnValue.ToString();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the password from the base, keyed by this ID.
        /// </summary>
        public string GetPassword()
        {
            return GetPassword(ID);
        }

        /// <summary>
        /// Forwards to the base overload with its flag set to true.
        /// </summary>
        public void SetPassword(string pass)
        {
            SetPassword(pass, true);
        }

        /// <summary>
        /// Runs once per context. Unless the stored setting equals the marker text, it loads every
        /// user and re-saves each one, which re-encrypts the permissions through SaveAsync. It then
        /// writes the marker. If a save throws, the marker is not written, and the error becomes a
        /// warning and is logged.
        /// </summary>
        [NotNull]
        public static async Task<ReturnedSaveFuncInfo> MoveSecurityToPermisiionAsync(string contextGuid,
            CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var val = await SettingAttendance.GetValueAsync(contextGuid, "MoveSecurityToPermisiion", 0, token);
                // Any value other than the exact marker text, including a blank one, starts the
                // pass.
                if (val.Trim() == "" || val != "MoveSecurityToPermisiion is ok")
                {
                    // GetAllAsync may first create the default user if the table is empty.
                    var lstUser = await GetAllAsync(contextGuid, token);
                    foreach (var user in lstUser)
                    {
                        var ok = await user.SaveAsync(token);
                    }

                    var ok2 = (await SettingAttendance.SetValueAsync(contextGuid, "MoveSecurityToPermisiion",
                        "MoveSecurityToPermisiion is ok", 0, token));
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ReturnedState.Warning, ex.Message);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }


        /// <summary>
        /// Returns the ID of the first user in list order whose password matches an empty string,
        /// or 0 when none does. A null list throws NullReferenceException explicitly. An error
        /// during the loop is logged and returns whatever ID was found up to that point.
        /// </summary>
        public static short GetUserIdPassEmpty([NotNull] List<UserAttendance> lstAttendances)
        {
            short i = 0;
            if (lstAttendances == null) throw new NullReferenceException(nameof(lstAttendances));

            try
            {
                foreach (var userAttendance in lstAttendances)
                {
                    if (!userAttendance.CheckPassWord("")) continue;
                    i = userAttendance.ID;
                    break;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return i;
        }
    }
}
