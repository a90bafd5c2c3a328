/*
 * Models one user activity log entry and moves it to and from SQL Server through stored
 * procedures, using the connection string that ContextGuid resolves to. Entries are read one at a
 * time by GetAsync or in bulk by SelectAllAsync, and both fill their fields through LoadData. New
 * entries are built by the RegisterNewLogAsync overloads, which set the texts and call SaveAsync
 * to insert the row and take back its Id. The constructors take UserId from
 * UserAttendance.SelectedUser when one is set, so an entry is attributed to whoever is selected
 * when it is created.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.User
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class LogUsers
    {
        /// <summary>
        /// Kept out of JSON output; it is the value GetSqlConnectionString turns into the
        /// connection string for every query here.
        /// </summary>
        [JsonIgnore]
        public string ContextGuid { get; set; }

        /// <summary>
        /// Set only by LoadData or by the insert in SaveAsync; a value above zero marks the row as
        /// existing, and SaveAsync then skips the insert.
        /// </summary>
        public long Id { get; private set; }
        public Guid Guid { get; private set; }
        public int UserId { get; set; }
        public string DateCalture
        {
            get { return Calendar.MiladiToCalture(DateM) ?? ""; }
        }
        public string UserName { get; set; }
        /// <summary>
        /// Stamped when the object is built, not when it is saved, so a save that is retried after
        /// delays keeps the original time.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        public string Description { get; set; } = "";
        public string ActionTypeName { get; set; } = "";

        public string LogData { get; set; } = "";
        public string LogDataOld { get; set; } = "";
        public string LogDataNew { get; set; } = "";

        public string Refrence { get; set; } = "";



        public string TheTime
        {
            get
            {
                // Hours in 24-hour form and minutes, e.g. 14:05 for five past two in the
                // afternoon; the date part is dropped.
                return DateM.ToString("HH:mm");
            }
        }

        public string DescActionTypeName
        {
            get
            {
                // Looked up on every read through the shared AccessLevelClass instance rather than
                // stored with the entry.
                return AccessLevelClass.Instance.GetDescription(ActionTypeName);
            }
        }


        public LogUsers(string contextGuid)
        {
            ContextGuid = contextGuid;
            // Stays 0 when nobody is selected; SaveAsync later files such an entry under user 1.
            if (UserAttendance.SelectedUser != null) UserId = UserAttendance.SelectedUser.ID;
        }
        /// <summary>
        /// Reads the row with the given id. When no row matches, the returned entry keeps its
        /// defaults with Id 0, so callers must check Id rather than null. Errors are logged and
        /// rethrown.
        /// </summary>
        public async static Task<LogUsers> GetAsync(string contextGuid, long logId, CancellationToken token = default)
        {
            try
            {
                var ret = new LogUsers(contextGuid) { ContextGuid = contextGuid };
                if (UserAttendance.SelectedUser != null) ret.UserId = UserAttendance.SelectedUser.ID;
                using (var cn = new SqlConnection(ret.ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_LogUsers_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", logId);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token)) ret.LoadData(dr);
                        }
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception Ex)
            {
                Log.Error(Ex, "");
                throw;
            }
        }

        /// <summary>
        /// Fills an entry from the reader's current row; any exception is logged and swallowed, so
        /// the object may be only partly filled and SelectAllAsync still adds it.
        /// </summary>
        public LogUsers(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            try
            {
                if (UserAttendance.SelectedUser != null) UserId = UserAttendance.SelectedUser.ID;
                LoadData(dr);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }

        }
        /// <summary>
        /// Copies columns by name from the current row, skipping any whose text form equals that of
        /// DBNull.Value so the default stays. The casts expect Id as a 64-bit and UserID as a
        /// 32-bit integer column. Name and ActionTypeName are read too, so every procedure feeding
        /// this must return all eleven columns, or the lookup by name throws.
        /// </summary>
        bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString()) Id = (long)dr["Id"];
                if (dr["Guid"].ToString() != DBNull.Value.ToString()) Guid = (System.Guid)dr["Guid"];
                if (dr["UserID"].ToString() != DBNull.Value.ToString()) UserId = (int)dr["UserID"];
                if (dr["DateM"].ToString() != DBNull.Value.ToString()) DateM = (System.DateTime)dr["DateM"];
                if (dr["Description"].ToString() != DBNull.Value.ToString()) Description = dr["Description"].ToString();
                if (dr["LogData"].ToString() != DBNull.Value.ToString()) LogData = dr["LogData"].ToString();
                if (dr["LogDataOld"].ToString() != DBNull.Value.ToString()) LogDataOld = dr["LogDataOld"].ToString();
                if (dr["LogDataNew"].ToString() != DBNull.Value.ToString()) LogDataNew = dr["LogDataNew"].ToString();
                if (dr["Refrence"].ToString() != DBNull.Value.ToString()) Refrence = dr["Refrence"].ToString();

                if (dr["Name"].ToString() != DBNull.Value.ToString()) UserName = dr["Name"].ToString();
                if (dr["ActionTypeName"].ToString() != DBNull.Value.ToString()) ActionTypeName = dr["ActionTypeName"].ToString();

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies the stored fields into the transport type; UserName, ContextGuid and the computed
        /// properties are not carried over. On an exception it logs and returns null.
        /// </summary>
        public PacketParser.Attendance.User.WebLogUsers ToWebLogUsers()
        {
            try
            {
                return new PacketParser.Attendance.User.WebLogUsers()
                {
                    Id = Id,
                    Guid = Guid,
                    UserId = UserId,
                    DateM = DateM,
                    Description = Description,
                    ActionTypeName = ActionTypeName,
                    LogData = LogData,
                    LogDataOld = LogDataOld,
                    LogDataNew = LogDataNew,
                    Refrence = Refrence
                };
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return null;
        }


        /// <summary>
        /// Inserts only while Id is zero or less and an entry that already has an Id returns true
        /// untouched. On failure it waits three seconds and retries: the default tryCount of 3
        /// gives at most four attempts and nine seconds of waiting, then the error is logged and
        /// false returned.
        /// </summary>
        public async Task<bool> SaveAsync(short tryCount = 3, bool awaitOnSemaphore = true)
        {
            try
            {
                // Retries pass false here because the outer call still holds this semaphore;
                // waiting again on a count of one would block forever.
                if (awaitOnSemaphore == true) await semaphoreSlim.WaitAsync();
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("dbo.sp_LogUsers_Insert", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        if (Id <= 0)
                        {
                            if (UserId == 0) UserId = 1;
                            cmd.Parameters.AddWithValue("UserID", UserId);
                            cmd.Parameters.AddWithValue("DateM", DateM);
                            cmd.Parameters.AddWithValue("ActionTypeName", ActionTypeName ?? "");
                            // Texts pass through GetTranslate before storage, Description first
                            // through FixString; a null result is stored as empty.
                            cmd.Parameters.AddWithValue("Description", PacketParser.Utilities.GetTranslate(PacketParser.Text.FixString(Description)) ?? "");
                            cmd.Parameters.AddWithValue("LogData", PacketParser.Utilities.GetTranslate(LogData) ?? "");
                            cmd.Parameters.AddWithValue("LogDataOld", PacketParser.Utilities.GetTranslate(LogDataOld) ?? "");
                            cmd.Parameters.AddWithValue("LogDataNew", PacketParser.Utilities.GetTranslate(LogDataNew) ?? "");
                            cmd.Parameters.AddWithValue("Refrence", Refrence ?? "");
                            cmd.CommandTimeout = 60;
                            await cn.OpenAsync();
                            var iRet = await cmd.ExecuteScalarAsync();
                            cn.Close();
                            // A null scalar leaves Id unchanged, so a later SaveAsync on the same
                            // object would insert again.
                            if (iRet != null) Id = Convert.ToInt64(iRet.ToString());
                            iRet = null;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(3000);
                    return await SaveAsync((short)(tryCount - 1), false);
                }
                else
                {
                    ex.StartLog();
                }
            }
            finally
            {
                // Only the outermost call acquired the semaphore, so only it releases, after every
                // nested retry has finished.
                if (awaitOnSemaphore == true) semaphoreSlim.Release();
            }
            return false;
        }

        /// <summary>
        /// Loads each entry the procedure returns for the given user list and date range, one
        /// object per row through the reader constructor; errors are logged and rethrown.
        /// </summary>
        public static async Task<List<LogUsers>> SelectAllAsync(string contextGuid, string pLstUsersId, System.DateTime dateM1, System.DateTime dateM2, string desc, CancellationToken token)
        {
            try
            {
                List<LogUsers> ret = new List<LogUsers>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_LogUsers_SelectAll]", cn))
                    {
                        cmd.Parameters.AddWithValue("LstUsersID", pLstUsersId);
                        cmd.Parameters.AddWithValue("DateM1", dateM1);
                        cmd.Parameters.AddWithValue("DateM2", dateM2);
                        // Wrapped in % on both sides, the SQL LIKE wildcard, e.g. late becomes
                        // %late%.
                        cmd.Parameters.AddWithValue("Desc", "%" + desc + "%");
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                ret.Add(new LogUsers(contextGuid, dr));
                            }
                        }
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Stores the given JSON text as LogData unless it is null or empty; unlike the other
        /// overloads it rethrows after logging.
        /// </summary>
        public static async Task RegisterNewLogAsync(string contextGuid, string pDesc, string pActionName, string refrenceId, string jsonLogData)
        {
            try
            {
                LogUsers cls = new LogUsers(contextGuid)
                {
                    Description = pDesc,
                    ActionTypeName = pActionName,
                    Refrence = refrenceId
                };
                if (!string.IsNullOrEmpty(jsonLogData)) cls.LogData = jsonLogData;
                await cls.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// The pLogData argument is serialized to JSON and stored in LogData, along with the
        /// description, action and reference; members that cannot be read are left out.
        /// </summary>
        public static async Task RegisterNewLogAsync<T>(string contextGuid, string pDesc, string pActionName, T pLogData, string refrenceId = null)
        {
            try
            {
                LogUsers cls = new LogUsers(contextGuid)
                {
                    Description = pDesc,
                    ActionTypeName = pActionName,
                    Refrence = refrenceId
                };
                // A member that cannot be read (a lookup that fails) or that loops back is left out, so the
                // entry is still written.
                if (pLogData != null) cls.LogData = JsonConvert.SerializeObject(pLogData, new JsonSerializerSettings
                { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, Error = (s, e) => e.ErrorContext.Handled = true });
                await cls.SaveAsync();
            }
            catch (Exception ex)
            {
                // Logged and swallowed here, so a failed log write does not reach the caller.
                ex.StartLog();
            }
        }
        public static async Task RegisterNewLogAsync(string contextGuid, string pDesc, string pActionName, string jsonLogDataOld, string jsonLogDataNew, string refrenceId)
        {
            try
            {
                LogUsers cls = new LogUsers(contextGuid)
                {
                    Description = pDesc,
                    ActionTypeName = pActionName,
                    Refrence = refrenceId
                };
                // The old JSON fills both LogData and LogDataOld, so readers of LogData, such as
                // Deserialize, see the state before the change.
                if (jsonLogDataOld != null)
                {
                    cls.LogData = jsonLogDataOld;
                    cls.LogDataOld = jsonLogDataOld;
                }
                if (jsonLogDataNew != null)
                {
                    cls.LogDataNew = jsonLogDataNew;
                }
                await cls.SaveAsync();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Writes an entry with only a description and action; true means no exception escaped,
        /// since the result of SaveAsync is not checked.
        /// </summary>
        public static async Task<bool> RegisterNewLogAsync(string contextGuid, string pDesc, string pActionName)
        {
            try
            {
                LogUsers cls = new LogUsers(contextGuid)
                {
                    Description = pDesc,
                    ActionTypeName = pActionName
                };
                await cls.SaveAsync();
                return true;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return false;
        }

        public T Deserialize<T>()
        {
            // Parses LogData with default Json.NET settings; data written by the generic
            // RegisterNewLogAsync can be read back as the same type.
            return JsonConvert.DeserializeObject<T>(LogData);
        }

        /// <summary>
        /// One per entry, not shared between instances, so it only orders concurrent SaveAsync
        /// calls on the same object.
        /// </summary>
        public SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);

    }
}
