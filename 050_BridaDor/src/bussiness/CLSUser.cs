/*
 * Reads and writes web user records in SQL Server through stored procedures, and keeps a shared
 * in-memory copy of each user it loads. Every query that returns full user rows sends each row
 * through the private reader-based LoadDataAsync. That method merges the row's serialized data
 * with its columns, fills in the department id and account guid when they are missing, and writes
 * the user into two static concurrent dictionaries that all instances share. Setters change one
 * column, then reload the user and rewrite it through SaveAsync so the serialized copy agrees with
 * the column. Reset methods drop the user's by-id dictionary entry. Failures are logged through
 * WebErrorLog and mostly become null, false, an empty list or an error entry in the result;
 * LoadDataAsync(int) is the exception and rethrows.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Host;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Every public member wraps its work in a JaegerMonitor scope that is disposed on exit. Each
    /// query opens and closes its own SqlConnection, so calls do not share a connection or a
    /// transaction.
    /// </summary>
    public class CLSUser : IDalUser
    {
        /// <summary>
        /// Users keyed by id narrowed to short, each stored with the local time it was added. The
        /// field is static, so the singleton and any instance built with the public constructor
        /// share it. The narrowing is unchecked, so ids above 32767 wrap: 40000 becomes 40000 -
        /// 65536 = -25536, and ids 1 and 65537 both map to key 1.
        /// </summary>
        private static ConcurrentDictionary<short, Tuple<DateTime, WebUser>> _userBufferById = new ConcurrentDictionary<short, Tuple<DateTime, WebUser>>();
        /// <summary>
        /// Maps a name and password pair to the short id used as the key of _userBufferById.
        /// Because UserCredintial is a struct with no custom equality, two keys match when both
        /// strings match with ordinal, case-sensitive comparison.
        /// </summary>
        private static ConcurrentDictionary<UserCredintial, short> _userBufferByCredintial = new ConcurrentDictionary<UserCredintial, short>();

        /// <summary>
        /// Dictionary key for _userBufferByCredintial. It uses the default value-type Equals and
        /// GetHashCode, which compare the two string properties by value.
        /// </summary>
        private struct UserCredintial
        {
            public UserCredintial(string userName,string password)
            {
                UserName = userName;
                Password = password;
            }
            public string UserName { get; set; }
            public string Password { get; set; }
        }
        /// <summary>
        /// Admin user name
        /// </summary>
        private const string AdminUName = "DaldaRo";
        /// <summary>
        /// Admin user password
        /// </summary>
        private const string AdminPass = "ADMIN_PASSWORD_PLACEHOLDER";
        #region " ----------- Singletone ------------ "
        /// <summary>
        /// Public, so callers can create extra instances besides UserInstance. Those instances
        /// still share the static buffers.
        /// </summary>
        public CLSUser()
        { }

        /// <summary>
        /// Gives the lazily created shared instance held by NestedUser.
        /// </summary>
        public static CLSUser UserInstance => NestedUser.UserInstance;

        /// <summary>
        /// The static constructor runs once, on first access to UserInstance. The runtime's
        /// type-initialization guarantee makes that creation thread-safe without a lock.
        /// </summary>
        private class NestedUser
        {
            internal static readonly CLSUser UserInstance;
            static NestedUser() => UserInstance = new CLSUser();
        }

        /// <summary>
        /// Reads one user by id with sp_Web_User_SelectRow and maps only the first row; with no row
        /// it returns null. Unlike the other loaders, an exception is logged with the id and then
        /// rethrown. The setters below rely on this: their own catch blocks record the failure in
        /// their result.
        /// </summary>
        public async Task<WebUser> LoadDataAsync(int id)
        {
            using (var jm = new JaegerMonitor(nameof(LoadDataAsync)))
            {
                try
                {
                    var ret = GetUserFromBuffer(unchecked((short)id), new UserCredintial("", ""));
                    if (ret != null)
                        return ret;

                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_User_SelectRow", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("ID", id);
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                                ret = await LoadDataAsync(dr);

                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // This catch must come before catch (Exception) to keep thread aborts out of
                    // the general logging path.
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    // Logs with the requested id attached, then rethrows so the caller still sees
                    // the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Id:{id}");
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Looks a user up by name with sp_Web_User_SelectRowByUserName. The empty-name check sits
        /// outside the try, so that ArgumentException reaches the caller. Any other failure is
        /// logged and the method returns null, the same as when the name is not found.
        /// CheckValidationAsync depends on this method for its duplicate-name test.
        /// </summary>
        public async Task<WebUser> LoadDataByUserNameAsync(string userName)
        {
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("User name is null or empty!");
            using (var jm = new JaegerMonitor("LoadDataAsyncByUserName"))
            {
                WebUser ret = null;
                try
                {
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd =
                            new SqlCommand("sp_Web_User_SelectRowByUserName", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("Name", userName);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        if (await dr.ReadAsync())
                            ret = await LoadDataAsync(dr);
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "UserName:" + userName);
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns users from sp_Web_User_CheckLastLogin for the given source and date, leaving out
        /// those that have a live connection. A failure is logged and gives null. No
        /// ThreadAbortException catch comes first here, so an abort is logged like any other error.
        /// </summary>
        public async Task<List<WebUser>> LastLoginAsync(ENSource enSource, DateTime date)
        {
            using (var jm = new JaegerMonitor(nameof(LastLoginAsync)))
            {
                try
                {
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (var cmd =
                        new SqlCommand("sp_Web_User_CheckLastLogin", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // The source enum is sent as a short here, while GetAllAsync(ENSource)
                        // sends it as an int.
                        cmd.Parameters.AddWithValue("Source", (short)enSource);
                        cmd.Parameters.AddWithValue("date", date);
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            List<WebUser> ret = new List<WebUser>();
                            // Takes one snapshot of the live connections before reading rows. A
                            // user who connects while the rows are being read is still returned.
                            var ActiveConnections = ConnectionManager.Instance.GetAllConnectionsData();
                            while (await dr.ReadAsync())
                            {
                                var a = await LoadDataAsync(dr);
                                // Drops the row when any connection reports the same user id. For
                                // example, a connection with UserId 7 removes the row with Id 7. A
                                // null entry in the snapshot gives a null UserId, which never
                                // equals an Id, so it excludes nothing.
                                if (ActiveConnections.FirstOrDefault(p => p?.UserId == a?.Id) == null)
                                    ret.Add(a);
                            }

                            return ret;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Finds the user owning an SMS line number through the SMSLine parameter. It returns null
        /// both when no row matches and when the query fails, so callers cannot tell the two cases
        /// apart.
        /// </summary>
        public async Task<WebUser> LoadDataAsync(string LineNumber)
        {
            using (var jm = new JaegerMonitor("LoadDataAsyncByLineNumber"))
            {
                try
                {
                    WebUser ret = null;
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd =
                            new SqlCommand("sp_Web_User_SelectRowByLineNumber", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("SMSLine", LineNumber);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        if (await dr.ReadAsync())
                            ret = await LoadDataAsync(dr);
                        cn.Close();

                        return ret;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Finds the user bound to an Android device identifier with sp_Web_User_SelectRowByIme. As
        /// with the line-number lookup, it returns null for no match and for a logged failure.
        /// </summary>
        public async Task<WebUser> GetByImeAsync(long ime)
        {
            using (var jm = new JaegerMonitor(nameof(GetByImeAsync)))
            {
                try
                {
                    WebUser ret = null;
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd =
                            new SqlCommand("[sp_Web_User_SelectRowByIme]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("ime", ime);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        if (await dr.ReadAsync())
                            ret = await LoadDataAsync(dr);
                        cn.Close();

                        return ret;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Authenticates by name and password against sp_Web_User_SelectRowUserPass. An empty name
        /// or password returns null before any query runs. On failure the exception is logged and
        /// ret is returned, which is null unless mapping had already finished.
        /// </summary>
        public async Task<WebUser> LoadDataAsync(string userName, string pass)
        {
            WebUser ret = null;
            using (var jm = new JaegerMonitor("LoadDataAsyncByUserPass"))
            {
                // Step counter written into the error log so the failing step can be found. For
                // example, a failure inside OpenAsync logs Line:8, because 8 is assigned just
                // before that call.
                int line = 0;
                try
                {
                    ret = GetUserFromBuffer(null, new UserCredintial(userName, pass));
                    if (ret != null)
                        return ret;

                    line = 1;
                    if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(pass)) return null;
                    line = 2;
                    // Both values are passed through Text.FixString, trimmed and lower-cased
                    // before they are sent, so "  Admin " is queried as "admin". The stored name
                    // and password must therefore be in that same form to match.
                    userName = Text.FixString(userName).Trim().ToLower();
                    line = 3;
                    pass = Text.FixString(pass).Trim().ToLower();
                    line = 4;
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 5;
                        var cmd = new SqlCommand("sp_Web_User_SelectRowUserPass", cn)
                        { CommandType = CommandType.StoredProcedure };
                        line = 6;
                        cmd.Parameters.AddWithValue("Name", userName);
                        line = 7;
                        cmd.Parameters.AddWithValue("Pass", pass);
                        line = 8;
                        await cn.OpenAsync();
                        line = 9;
                        var dr = await cmd.ExecuteReaderAsync();
                        line = 10;
                        if (await dr.ReadAsync())
                        {
                            line = 11;
                            ret = await LoadDataAsync(dr);
                            line = 12;
                        }
                        line = 13;
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"User:{userName}//Line:{line}");
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns every user of one source type with full mapping. Each row can trigger a
        /// department lookup and an account load. A failure gives null, not an empty list.
        /// </summary>
        public async Task<IEnumerable<WebUser>> GetAllAsync(ENSource source)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    List<WebUser> ret = new List<WebUser>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd =
                            new SqlCommand("sp_Web_User_SelectAllByType", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@source", (int)source);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync())
                            ret.Add(await LoadDataAsync(dr));
                        cn.Close();
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a WebUser from the current reader row. It starts from the SerializedData text
        /// when present; otherwise, or when deserializing yields null, it starts from an empty
        /// WebUser. The columns then overwrite the matching properties, so a column value wins over
        /// the serialized one. The catch logs and carries on, so a row that fails mid-way returns a
        /// partly filled user that still goes through the department and account steps and into the
        /// buffer.
        /// </summary>
        private async Task<WebUser> LoadDataAsync(SqlDataReader dr)
        {
            var ret = new WebUser();
            // Step marker logged on failure. The value 15 is assigned twice, so a logged 15 covers
            // any read from SMSLine through UserAccID.
            int line = 0;
            object obj = null;
            try
            {
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString().Trim()))
                    ret = Serializable<WebUser>.FromString(dr["SerializedData"].ToString());
                line = 5;
                if (ret == null) ret = new WebUser();
                // The unboxing casts need the exact column types: ID as int, ExpireDate as
                // datetime, and so on. An int boxed as a long would throw InvalidCastException and
                // stop mapping at that point.
                ret.Id = (int)dr["ID"];
                ret.Name = dr["Name"].ToString();
                ret.Pass = dr["Pass"].ToString();
                ret.Mob = dr["mob"].ToString();
                line = 10;
                ret.ExpireDate = (DateTime)dr["ExpireDate"];
                ret.Description = dr["Description"].ToString();
                ret.DateRegister = (DateTime)dr["DateRegister"];
                ret.Mail = dr["Mail"].ToString();
                line = 15;
                // The reader returns DBNull.Value, not null, for a NULL column, so this test
                // passes and DBNull's ToString stores an empty string. The same holds for the
                // panel fields below.
                obj = dr["SMSLine"];
                if (obj != null)
                    ret.SMSLine = obj.ToString();
                obj = dr["Panel_Domain"];
                if (obj != null)
                    ret.PanelDomain = obj.ToString();
                line = 15;
                obj = dr["PanelPass"];
                if (obj != null)
                    ret.PanelPass = obj.ToString();
                obj = dr["PanelUName"];
                if (obj != null)
                    ret.PanelUName = obj.ToString();
                // UserAccID is only read when not NULL. Otherwise the value from SerializedData,
                // or the default, stays.
                if (dr["UserAccID"] != System.DBNull.Value)
                    ret.UserAccId = (short)(int)dr["UserAccID"];
                line = 20;
                ret.DefDepotId = (int)dr["DefDepotID"];
                ret.Status = (bool)dr["Statuse"];
                line = 25;
                ret.AndroidIme = (long)dr["AndroidIme"];
                ret.PC_Serial = dr["PC_Serial"].ToString();
                // Type and SmsType are stored as smallint. They must be unboxed as short first;
                // only then can they be widened and turned into the enum.
                ret.Type = (ENSource)(int)(short)dr["Type"];
                ret.Server_Parameters = dr["Server_Parameters"].ToString();
                ret.SmsType = (SMSSendType)(int)(short)dr["SmsType"];
                line = 30;
                ret.LastLogin = (DateTime)dr["LastLogin"];
                ret.IsTest = (bool)dr["IsTest"];
                ret.UserFullName = dr["UserFullName"].ToString();
                // DBGuid is only assigned when the column is not NULL, so a NULL leaves any value
                // that came from SerializedData.
                if (dr["DBGuid"] != DBNull.Value)
                    ret.DBGuid = (Guid)dr["DBGuid"];

                //------Version Bahman Jan 31 2013-------
                ret.LastSaved = Serializable<LastSavedNumbers>.FromString((string)dr["settingsInformation"]);
                line = 35;
                // The metadata list is parsed from JSON only when the column is not NULL. Without
                // it, the list from SerializedData is kept.
                if (dr["ListMetaData"] != DBNull.Value)
                    ret.ListMetaData = dr["ListMetaData"]?.ToString().FromJson<List<WebUserDepMetaData>>();
                //---------------------------------------
            }
            catch (ThreadAbortException)
            {
                throw; // بعنوان احترام در مقابل ترد
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"dataReader\r\n#Line_{line}");
            }


            // No column sets DepId, so it comes only from SerializedData. When that gives 0 or
            // less, the department is looked up by user id. This step and the next are outside the
            // try, so their exceptions reach the calling query's catch.
            if (ret.DepId <= 0)
                ret.DepId = CLSUDep.SelectDepID((int)ret.Id);

            // When the account guid is still empty, the account is loaded by department and
            // account id, and its Guid is copied if it exists.
            if (ret.UserAccGuid == Guid.Empty)
            {
                var userAcc = await CLSUserACC.UserAccInstance.LoadDataAsync(ret.DepId, ret.UserAccId);
                if (userAcc != null)
                    ret.UserAccGuid = userAcc.Guid;
            }

            // Each mapped user, including a partly mapped one, replaces its entries in both static
            // dictionaries.
            UpdateBuffer(ret);

            return ret;
        }


        #endregion

        private WebUser GetUserFromBuffer(short? id, UserCredintial credintial, short expireSeconds = 60)
        {
            if (id > 0 || (!string.IsNullOrEmpty(credintial.UserName) && !string.IsNullOrEmpty(credintial.Password)))
                try
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

            return null;
        }

        /// <summary>
        /// Replaces a user's entries in both dictionaries by removing and then adding. The two
        /// steps are not one atomic operation. If another thread adds the same key in between,
        /// TryAdd returns false and that thread's entry stays. Only the pair currently on the user
        /// is replaced; an entry stored under an earlier name or password is left as it is. A null
        /// user is ignored, and any exception is logged rather than thrown.
        /// </summary>
        private void UpdateBuffer(WebUser user)
        {
            try
            {
                if (user == null)
                    return;
                var credintail = new UserCredintial(user.Name, user.Pass);
                _userBufferByCredintial.TryRemove(credintail, out short value);
                _userBufferByCredintial.TryAdd(credintail, unchecked((short)user.Id));
                _userBufferById.TryRemove(unchecked((short)user.Id), out Tuple<DateTime, WebUser> user2);
                // The timestamp records when this copy was cached, using local time.
                _userBufferById.TryAdd(unchecked((short)user.Id), new Tuple<DateTime, WebUser>(DateTime.Now, user));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Writes the PC serial column through its procedure, then reloads the user by id. The user
        /// must exist, be active, have a name and password, and have a positive id. If so, the
        /// change is saved again through SaveAsync so the serialized data carries the same serial.
        /// When the check fails, the column update has already run and stays in place.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetPcSerialAsync(short id, string cpuSerial)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var jm = new JaegerMonitor(nameof(SetPcSerialAsync)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {

                        SqlCommand cmd = new SqlCommand("[sp_Web_User_SetPcSerial]", cn);
                        cmd.Parameters.AddWithValue("@PcSerial", cpuSerial);
                        cmd.Parameters.AddWithValue("@Id", id);

                        // Setting CommandType after the parameters works, because it only has to
                        // be set before execution.
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                        // The short id widens to int, so this calls the rethrowing id loader. Its
                        // exceptions land in the catch below.
                        WebUser user = await LoadDataAsync(id);
                        if (user == null || !user.Status || string.IsNullOrEmpty(user.Name) || string.IsNullOrEmpty(user.Pass) ||
                            user.Id <= 0)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "Null refrenced!");
                            return ret;
                        }

                        user.PC_Serial = cpuSerial;
                        await SaveAsync(user.DepId, user, nameof(SetPcSerialAsync));
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Stamps the login time through sp_Web_User_SetLastLogin using the server's current local
        /// time. It neither reloads the user nor touches the buffers, so SerializedData and any
        /// cached copy keep the old LastLogin.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetLastLoginAsync(int id, DateTime now)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var jm = new JaegerMonitor(nameof(SetLastLoginAsync)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_SetLastLogin]", cn);
                        cmd.Parameters.AddWithValue("@LoginDate", DateTime.Now);
                        cmd.Parameters.AddWithValue("@Id", id);

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Sets the database guid column, reloads the user and saves it through SaveAsync, adding
        /// the save's result to ret as Info. A missing user gives an error entry, but the column
        /// update has already been applied.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDBGuidAsync(int Id, Guid guid)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var jm = new JaegerMonitor(nameof(SetDBGuidAsync)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_SetDBGuid]", cn);
                        cmd.Parameters.AddWithValue("@DBGuid", guid);
                        cmd.Parameters.AddWithValue("@Id", Id);

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();

                        var user = await LoadDataAsync(Id);
                        if (user == null)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "NullRefrenced!");
                            return ret;
                        }

                        user.DBGuid = guid;
                        ret.AddReturnedValue(await SaveAsync(user.DepId, user, nameof(SetDBGuidAsync)), ReturnedState.Info);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Same pattern for the Android device identifier. sp_Web_User_SetIME updates the column
        /// first, then the reloaded user is saved again so SerializedData agrees. The save's result
        /// is merged into ret as Info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetAndroidImeAsync(int userId, long ime)
        {
            using (var jm = new JaegerMonitor(nameof(SetAndroidImeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_User_SetIME", cn);
                        cmd.Parameters.AddWithValue("@AndroidIme", ime);
                        cmd.Parameters.AddWithValue("@ID", userId);

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                        var user = await LoadDataAsync(userId);
                        if (user == null)
                        {
                            ret.AddReturnedValue(ReturnedState.Error, "NullRefrenced!");
                            return ret;
                        }

                        user.AndroidIme = ime;
                        ret.AddReturnedValue(await SaveAsync(user.DepId, user, nameof(SetAndroidImeAsync)), ReturnedState.Info);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Saves a whole user in two phases. The first try checks the input and returns an error
        /// result without writing anything. The second updates the buffer, validates the name for
        /// duplicates, and writes every column plus the serialized form through
        /// sp_Web_User_SaveSerializedData. It then stores the returned id on the item and links the
        /// user to the department with CLSUDep.Save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, WebUser item, string callerInfo)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var jm = new JaegerMonitor(nameof(SaveAsync)))
            {
                try
                {
                    if (string.IsNullOrEmpty(item.ToString()))
                        WebErrorLog.ErrorLogInstance.StartLog(" WebUser Department Send To Server IS Null Or Empty  ");

                    if (item == null)
                        throw new ArgumentNullException(nameof(item));

                    // A missing name or password is reported as an error in the result, not
                    // thrown, because the catch below converts it.
                    if (string.IsNullOrEmpty(item.Pass) || string.IsNullOrEmpty(item.Name))
                        throw new ArgumentNullException("UserName or password is null");
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    return ret;
                }

                try
                {
                    // The buffer receives the item before validation and the write, so it holds
                    // this item even when the save below is rejected or fails.
                    UpdateBuffer(item);
                    item.DepId = depId;
                    // SQL Server datetime cannot hold years before 1753. A default DateTime, year
                    // 1, would be rejected, so any year below 1900 is replaced with the current
                    // time.
                    if (item.LastLogin.Year < 1900)
                        item.LastLogin = DateTime.Now;

                    var returnedValue = ret;
                    // ret and returnedValue are the same object, so a duplicate-name error added
                    // here makes HasError true and the save stops.
                    returnedValue.AddReturnedValue(await CheckValidationAsync(item), ReturnedState.Info);
                    if (ret.HasError)
                        return ret;
                    item.DepId = depId;
                    using (var cn = new SqlConnection(
                        ClsConnection.ConnectionString))
                    {
                        var cmd =
                            new SqlCommand("[sp_Web_User_SaveSerializedData]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("ID", item.Id);
                        cmd.Parameters.AddWithValue("Name", item.Name);
                        cmd.Parameters.AddWithValue("Pass", item.Pass);
                        cmd.Parameters.AddWithValue("Mob", item.Mob);

                        cmd.Parameters.AddWithValue("ExpireDate", item.ExpireDate);
                        cmd.Parameters.AddWithValue("Description", item.Description);
                        cmd.Parameters.AddWithValue("DateRegister", item.DateRegister);
                        cmd.Parameters.AddWithValue("DateRegisterSH", item.DateRegisterSh);
                        cmd.Parameters.AddWithValue("ExpireDateSH", item.ExpireDateSh);
                        // AddWithValue with a null value sends no value, and a stored procedure
                        // then reports the parameter as missing. That is why optional strings fall
                        // back to an empty string.
                        cmd.Parameters.AddWithValue("mail", item.Mail ?? "");
                        cmd.Parameters.AddWithValue("SMSLine", item.SMSLine ?? "");

                        cmd.Parameters.AddWithValue("PanelUName", item.PanelUName ?? "");
                        cmd.Parameters.AddWithValue("PanelPass", item.PanelPass ?? "");
                        cmd.Parameters.AddWithValue("Panel_Domain", item.PanelDomain ?? "");

                        cmd.Parameters.AddWithValue("UserACCID", item.UserAccId);
                        cmd.Parameters.AddWithValue("DefDepotID", item.DefDepotId);
                        cmd.Parameters.AddWithValue("Statuse", item.Status);

                        cmd.Parameters.AddWithValue("AndroidIme", item.AndroidIme);
                        cmd.Parameters.AddWithValue("PC_Serial", item.PC_Serial ?? "");
                        cmd.Parameters.AddWithValue("Type", item.Type);

                        cmd.Parameters.AddWithValue("Server_Parameters", item.Server_Parameters ?? "");
                        cmd.Parameters.AddWithValue("SMSType", (short)item.SmsType);
                        cmd.Parameters.AddWithValue("settingsInformation", (item.LastSaved.ToString() ?? ""));

                        // The serialized text must not be empty. Throwing here logs the caller
                        // name and leaves the row unwritten.
                        string sqlVer = item.ToString();
                        if (string.IsNullOrEmpty(sqlVer))
                            throw new Exception("Json data is null or empty!//CallerInfo:" + callerInfo);
                            
                        cmd.Parameters.AddWithValue("SerializedData", item.ToString());

                        cmd.Parameters.AddWithValue("LastLogin", item.LastLogin);
                        cmd.Parameters.AddWithValue("UserFullName", item?.UserFullName ?? "");
                        cmd.Parameters.AddWithValue("IsTest", item?.IsTest ?? false);
                        cmd.Parameters.AddWithValue("DBGuid", item?.DBGuid ?? Guid.Empty);
                        // The ListMetaData parameter is left out when the list is null or empty,
                        // and only sent as JSON when it has entries.
                        if (item?.ListMetaData?.Any() == true)
                            cmd.Parameters.AddWithValue("ListMetaData", item.ListMetaData.ToStringJson());

                        await cn.OpenAsync();

                        var TmpObj = item;
                        // TmpObj is the same reference as item, so the id returned by the
                        // procedure is stored on the caller's object. The scalar must come back as
                        // an int or the cast throws.
                        TmpObj.Id = (int)await cmd.ExecuteScalarAsync();

                        cn.Close();

                        // Links the user id to the department after the row is written. A failure
                        // here is logged even though the user row is already saved.
                        CLSUDep.Save(item.Id, depId);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Calle:{callerInfo}//item.ToString()");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }

        }

        public bool Delete(int id)
        {
            using (var jm = new JaegerMonitor(nameof(Delete)))
            {
                try
                {
                    return false;
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
                finally
                {
                    RemoveFromBuffer(unchecked((short)id));
                }
            }
        }

        public IEnumerable<DepUserView> GetAll(short depId, ENSource? userType = null)
        {
            using (var jm = new JaegerMonitor(nameof(GetAll)))
            {
                try
                {
                    var ret = new List<DepUserView>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_Web_User_SelectViewByDepId]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        if (userType != null)
                            cmd.Parameters.AddWithValue("@UserType", (short)userType.Value);

                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {

                            while (dr.Read())
                                ret.Add(LoadMiniData(dr));
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reports a duplicate when another user already has this name. If the existing user has Id
        /// 5, a new item with Id 0 or an item with Id 8 gets the error, while the item with Id 5
        /// passes. A failed lookup returns null from LoadDataByUserNameAsync, so it passes
        /// validation without an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(WebUser item)
        {
            using (var jm = new JaegerMonitor(nameof(CheckValidationAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var existsUser = await LoadDataByUserNameAsync(item.Name);
                    if (existsUser != null && existsUser.Id > 0 && (item.Id == 0 || item.Id != existsUser.Id))
                        ret.AddError("نام کاربری (" + item.Name + ") قبلا ثبت نام شده است.");
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Lists all users as lightweight views. The token cancels the open, the execute and each
        /// read. A cancellation, like any other failure, is logged and gives an empty list rather
        /// than null.
        /// </summary>
        public async Task<IEnumerable<DepUserView>> GetAllAsync(CancellationToken token)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    var list = new List<DepUserView>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_Web_User_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        await cn.OpenAsync(token);
                        var dr = await cmd.ExecuteReaderAsync(token);
                        while (await dr.ReadAsync(token))
                        {
                            list.Add(LoadMiniData(dr));
                        }
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new List<DepUserView>();
                }
            }
        }

        /// <summary>
        /// Lists lightweight user views for one referenced type id. The token and the
        /// empty-list-on-failure behaviour match the unfiltered listing.
        /// </summary>
        public async Task<List<DepUserView>> GetAllAsyncBySource(int refId, CancellationToken token)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllAsyncBySource)))
            {
                try
                {
                    List<DepUserView> list = new List<DepUserView>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_SelectAll_ByListSource]", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@typeRefrencedId", refId);
                        await cn.OpenAsync(token);
                        var dr = await cmd.ExecuteReaderAsync(token);
                        while (await dr.ReadAsync(token))
                            list.Add(LoadMiniData(dr));
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new List<DepUserView>();
                }
            }
        }

        /// <summary>
        /// Builds a DepUserView from the row without the serialized data, the department lookup or
        /// the buffer. The id is parsed from text, so any numeric column type works. Type and DepId
        /// are unboxed as short, so those columns must be smallint.
        /// </summary>
        private DepUserView LoadMiniData(SqlDataReader dr)
        {
            var ret = new DepUserView
            {
                Id = Int32.Parse(dr["id"].ToString()),
                Name = dr["Name"].ToString(),
                Source = (ENSource)(short)dr["Type"],
                DepId = (short)dr["DepId"]
            };
            return ret;
        }

        /// <summary>
        /// Returns full users from sp_Web_User_SelectALLDepartmentUsers for the given name and
        /// password. An empty password throws outside the try and reaches the caller. The user name
        /// is passed on unchecked. A failure during the query is logged and gives null.
        /// </summary>
        public async Task<List<WebUser>> GetAllAsync(string userName, string password)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllAsync)))
            {
                if (string.IsNullOrEmpty(password))
                    throw new ArgumentException("Password is null or empty!");

                try
                {
                    var ret = new List<WebUser>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_User_SelectALLDepartmentUsers", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@Dep_UserName", userName);
                        cmd.Parameters.AddWithValue("@Dep_Password", password);
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                                ret.Add(await LoadDataAsync(dr));
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every full user of one department, each mapped with the department and account
        /// steps. A failure gives null.
        /// </summary>
        public async Task<IEnumerable<WebUser>> GetAllAsync(short DepID)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    var ret = new List<WebUser>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_User_SelectByDepId", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepId", DepID);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync())
                            ret.Add(await LoadDataAsync(dr));
                        cn.Close();
                        return ret;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// نقشه افرادی که موجودی پیام کوتاه گروهی دارند و میتوانند موجودی را مصرف کنند
        /// </summary>
        public async Task<IEnumerable<WebUser>> GetAllSmsAsync(string userName, string password)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllSmsAsync)))
            {
                try
                {
                    // GetAllAsync throws for an empty password. The catch below logs that and this
                    // method returns null.
                    var ret = await GetAllAsync(userName, password);

                    // Keeps only users whose SMS line is not blank after trimming, so a line of
                    // spaces is dropped. A null list from GetAllAsync makes Where throw, and that
                    // too ends in the catch, returning null.
                    ret = ret.Where(e => e.SMSLine.Trim() != "").ToList();
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public async Task<IEnumerable<WebUser>> GetAllExpireAsync(int countDay)
        {
            using (var jm = new JaegerMonitor(nameof(GetAllExpireAsync)))
            {
                try
                {
                    var ret = new List<WebUser>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_User_Department_SelectAllExpire", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@Day", countDay);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync())
                            ret.Add(await LoadDataAsync(dr));
                        cn.Close();
                        return ret;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Clears the stored device identifier. It returns true when the procedure ran and false
        /// after a logged failure. The finally block drops the by-id buffer entry in both cases,
        /// but the credential entry stays.
        /// </summary>
        public async Task<bool> ResetImeAsync(int userId)
        {
            using (var jm = new JaegerMonitor(nameof(ResetImeAsync)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_ResetIME]", cn);
                        cmd.Parameters.AddWithValue("@ID", userId);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                        return true;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
                finally
                {
                    RemoveFromBuffer(unchecked((short)userId));
                }
            }
        }

        /// <summary>
        /// Clears the stored database guid. The return values and the buffer removal in finally
        /// work the same way as in ResetImeAsync.
        /// </summary>
        public async Task<bool> ResetDBGuidAsync(int userId)
        {
            using (var jm = new JaegerMonitor(nameof(ResetDBGuidAsync)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_ResetDBGuid]", cn);
                        cmd.Parameters.AddWithValue("@ID", userId);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                        return true;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
                finally
                {
                    RemoveFromBuffer(unchecked((short)userId));
                }
            }
        }

        /// <summary>
        /// Removes only the by-id entry. The name-and-password entry in _userBufferByCredintial is
        /// kept. A missing key is not an error.
        /// </summary>
        private void RemoveFromBuffer(short userId)
        {
            try
            {
                _userBufferById.TryRemove(userId, out Tuple<DateTime, WebUser> value);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Contains no await, so the procedure call runs synchronously on the caller's thread, and
        /// the task is already complete when returned. A failure is recorded in the result, and the
        /// by-id buffer entry is dropped either way.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResetPcSerial(int userId)
        {
            using (var jm = new JaegerMonitor(nameof(ResetPcSerial)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_ResetPC_Serial]", cn);
                        cmd.Parameters.AddWithValue("@ID", userId);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    RemoveFromBuffer(unchecked((short)userId));
                }
                return ret;
            }
        }

        /// <summary>
        /// Clears the server parameters synchronously, like ResetPcSerial. It records a failure in
        /// the result and always drops the by-id buffer entry in finally.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResetServerParameters(int userId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var jm = new JaegerMonitor(nameof(ResetServerParameters)))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_User_ResetServer_Parameters]", cn);
                        cmd.Parameters.AddWithValue("@ID", userId);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw; // بعنوان احترام در مقابل ترد
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    RemoveFromBuffer(unchecked((short)userId));
                }
                return ret;
            }
        }
        // The reads of the newer core by a department's own user and by the tax client id: this class holds neither
        // query, so it says so, and the caller's catch runs.
        Task<WebUser> IDalUser.GetByUserOfDepartmentAsync(int depId, ENSource source) =>
            throw new NotSupportedException(nameof(CLSUser) + " holds no read by the department's user");
        /// <summary>
        /// Explicit interface implementation, so this member can only be called through an IDalUser
        /// reference, not on a CLSUser variable.
        /// </summary>
        Task<WebUser> IDalUser.LoadDataByTaxClientIdAsync(string taxClientId) =>
            throw new NotSupportedException(nameof(CLSUser) + " holds no read by tax client id");
    }
}
