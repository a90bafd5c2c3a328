/*
 * Loads, saves and deletes person records in SQL Server through stored procedures and one text
 * query, and keeps several lazily filled caches on each Person instance. Enrollment data moves
 * between three forms: raw bytes in the EnrollData column, a JSON string in _strEnrollDatas, and a
 * List<EnrollData> in _enrollDataObj. The getters fill each form from the one before it on first
 * use, and SetEnrollDataObj writes both forms at once. EnrollManage is the other source and target
 * for that data. Every method rethrows OperationCanceledException without logging, and logs any
 * other exception through Serilog before rethrowing it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType] 
    public partial class Person : PersonBase
    {
        #region Events

        /// <summary>
        /// The event is static, so a handler attached here is shared by the whole class rather than
        /// by one person, and each handler returns a Task that a raiser can await.
        /// </summary>
        public static event Func<Task> OnServerStatusChanged;

        #endregion Events

        #region Function

        /// <summary>
        /// Loads the hardware codes once per instance and returns the cached list on later calls.
        /// The list is not refreshed if the person's data changes afterwards.
        /// </summary>
        public async Task<List<HardwareCodeCUSView>> GetHardWareCodesAsync(CancellationToken token = default)
        {
            try
            {
                // A token that is already cancelled makes the method return null instead of
                // throwing, unlike the awaited call below.
                if (token.IsCancellationRequested)
                    return null;

                // An unsaved person (Id of 0 or less) is never queried, so the method returns
                // whatever is cached, which is null if nothing was loaded before.
                if (Id > 0 && _hardWareCodes == null)
                    _hardWareCodes = await HardwareCodeCUSView.GetAsync(ContextGuid, Id, token);

                return _hardWareCodes;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Looks up the group name by GroupId on the first call and caches it, so later changes to
        /// GroupId do not change the returned name.
        /// </summary>
        public async Task<string> GetGroupNameAsync(CancellationToken token = default)
        {
            try
            {
                // A null _groupName is the only signal for "not loaded yet", so after the first
                // load the group is never fetched again.
                if (_groupName == null)
                {
                    var pGroup = await PersonGroup.GetAsync(
                                    ContextGuid,
                                    GroupId,
                                    token);

                    _groupName = pGroup.Name;
                }

                return _groupName;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Returns the enrollment JSON text, reading it from the database through
        /// LoadEnrollDataAsync only while the cache is null. An empty result is cached as an empty
        /// string, so it is not fetched again.
        /// </summary>
        public async Task<string> GetStrEnrollDatasAsync(CancellationToken token)
        {
            try
            {
                if (_strEnrollDatas == null)
                {
                    var result = await LoadEnrollDataAsync(token);
                    _strEnrollDatas = result;
                }

                return _strEnrollDatas;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Only the text cache is replaced. A list already held in _enrollDataObj stays as it was
        /// until SetEnrollDataObj is called.
        /// </summary>
        public void SetStrEnrollDatas(string value)
        {
            _strEnrollDatas = value;
        }

        /// <summary>
        /// Builds the enrollment list by deserializing the cached JSON text. On first use this may
        /// go to the database through GetStrEnrollDatasAsync.
        /// </summary>
        public async Task<List<EnrollData>> GetEnrollDataObjAsync(CancellationToken token)
        {
            try
            {
                // The deserialized list is kept, so later changes to the text cache through
                // SetStrEnrollDatas alone are not reflected here.
                if (_enrollDataObj == null)
                {
                    var result = await GetStrEnrollDatasAsync(token);
                    _enrollDataObj = JsonConvert.DeserializeObject<List<EnrollData>>(result);
                }
                return _enrollDataObj;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Keeps the two enrollment caches consistent by storing the list and its JSON
        /// serialization together. SaveEnrollDataAsync later persists that JSON.
        /// </summary>
        public void SetEnrollDataObj(List<EnrollData> value)
        {
            _enrollDataObj = value;
            SetStrEnrollDatas(JsonConvert.SerializeObject(_enrollDataObj));
        }

        #endregion Function

        #region Properties

        /// <summary>
        /// Maps the person's send status to an image from ImageResourceManager for display.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                switch (sentToServerStatus)
                {
                    // DirectDelivery and Delivered share the "delivered" image.
                    case ServerStatusForClient.DirectDelivery:
                    case ServerStatusForClient.Delivered:
                        return ImageResourceManager.ServerStatusDelivered;
                    case ServerStatusForClient.DeliveryError:
                        return ImageResourceManager.ServerStatusDeliveryFailed;
                    case ServerStatusForClient.Sent:
                        return ImageResourceManager.ServerStatusSent;
                    case ServerStatusForClient.SendError:
                        return ImageResourceManager.ServerStatusSentError;
                    // Any status not listed above, including unknown enum values, shows the "none"
                    // image.
                    default:
                        return ImageResourceManager.ServerStatusNone;
                }
            }
        }

        #endregion Properties

        #region Static Function

        /// <summary>
        /// Fetches the person through GetAllAsync with a one-item id list. The method returns null
        /// when nothing comes back.
        /// </summary>
        public static async Task<Person> GetByPersonIdAsync(
            string contextGuid, int personId, CancellationToken token = default)
        {
            try
            {
                var listResult = await GetAllAsync(contextGuid, new List<int> { personId }, true, token);

                if (listResult == null || listResult.Count <= 0)
                    return null;

                // SingleOrDefault throws if two returned persons share the id. That exception is
                // logged and rethrown by the handler below.
                var pResult = listResult.SingleOrDefault(p => p.Id == personId);
                return pResult;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Finds a person by Guid by loading the list with an empty id list and searching it in
        /// memory.
        /// </summary>
        public static async Task<Person> GetBypersonGuidAsync(
            string contextGuid, Guid personGuid, CancellationToken token)
        {
            try
            {
                var list = await GetAllAsync(contextGuid, new List<int>(), true);

                if (list == null || list.Count <= 0)
                    return null;

                // Returns null when no person has this Guid. A duplicate Guid makes
                // SingleOrDefault throw, and that exception is logged and rethrown.
                var pResult = list.SingleOrDefault(p => p.Guid == personGuid);
                return pResult;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Uses the same load-then-filter approach as the Guid lookup, matching on CodeTafsil
        /// instead.
        /// </summary>
        public static async Task<Person> GetByPersonCodeTafsilAsync(
            string contextGuid, long personCodeTafsil, CancellationToken token = default)
        {
            try
            {
                var list = await GetAllAsync(contextGuid, new List<int>(), true);
                if (list == null || list.Count <= 0)
                    return null;

                // Returns null for no match. Two persons with the same CodeTafsil make
                // SingleOrDefault throw.
                var pResult = list.SingleOrDefault(p => p.CodeTafsil == personCodeTafsil);
                return pResult;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Runs a stored procedure keyed by device id and personNo and maps the first row, if any,
        /// through LoadData.
        /// </summary>
        public static async Task<Person> GetbyDeviceIdPersonNoAsync(
            string contextGuid, int deviceId, int personNo, CancellationToken token)
        {
            try
            {
                // Unlike the other lookups, a missing row does not give null. The caller receives
                // this fresh Person with default field values, such as Id 0.
                var retvalue = new Person(contextGuid);
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[sp_Person_SelectBy_deviceIdPersonNo]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DeviceID", deviceId);
                        cmd.Parameters.AddWithValue("@PersonNo", personNo);

                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is read, so any further rows the procedure
                            // returns are ignored.
                            if (await dr.ReadAsync(token))
                            {
                                retvalue = LoadData(contextGuid, dr);
                            }
                            dr.Close();
                            cn.Close();
                            return retvalue;
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        #endregion Static Function

        #region Function

        /// <summary>
        /// Inserts the person when Id is 0 or less and updates it otherwise. It then writes a
        /// user-log entry and returns true. Any failure throws instead of returning false.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        #region Set Parameter
                        // All shared parameters are added before the command text is chosen,
                        // because the insert and the update procedure take the same set. The
                        // update then adds only ID.
                        cmd.Parameters.AddWithValue("GroupID", GroupId);
                        cmd.Parameters.AddWithValue("TitleID", TitleId);
                        cmd.Parameters.AddWithValue("Hid", Hid);
                        cmd.Parameters.AddWithValue("HType", HType);
                        cmd.Parameters.AddWithValue("Code", " ");
                        cmd.Parameters.AddWithValue("Type", Type);
                        cmd.Parameters.AddWithValue("FullCode", FullCode.FixString());
                        cmd.Parameters.AddWithValue("Name", Name.FixString());
                        cmd.Parameters.AddWithValue("LatinFullName", LatinFullName.FixString());
                        cmd.Parameters.AddWithValue("Family", Family.FixString());
                        cmd.Parameters.AddWithValue("FullName", FullName.FixString());
                        cmd.Parameters.AddWithValue("FatherName", FatherName.FixString());
                        cmd.Parameters.AddWithValue("DateMStartWork", DateMStartWork);
                        cmd.Parameters.AddWithValue("DateMFinishW", DateMFinishW);
                        cmd.Parameters.AddWithValue("DateMBirthday", DateMBirthday);
                        cmd.Parameters.AddWithValue("CodeMeli", CodeMeli.FixString());
                        cmd.Parameters.AddWithValue("ZipCode", ZipCode.FixString());
                        cmd.Parameters.AddWithValue("Adress", Address.FixString());
                        cmd.Parameters.AddWithValue("Mob1", Mob1.FixString());
                        cmd.Parameters.AddWithValue("Mob2", Mob2.FixString());
                        cmd.Parameters.AddWithValue("Tel1", Tel1.FixString());
                        cmd.Parameters.AddWithValue("Tel2", Tel2.FixString());
                        cmd.Parameters.AddWithValue("St", St);
                        cmd.Parameters.AddWithValue("Guid", Guid);
                        cmd.Parameters.AddWithValue("PicPath", PicPath.FixString());
                        cmd.Parameters.AddWithValue("Description", Description.FixString());
                        cmd.Parameters.AddWithValue("NOBimeh", NoBimeh.FixString());
                        cmd.Parameters.AddWithValue("SodorSH", SodorSh.FixString());
                        cmd.Parameters.AddWithValue("MTavalod", MTavalod.FixString());
                        cmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
                        cmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
                        cmd.Parameters.AddWithValue("EisarID", EisarId);
                        cmd.Parameters.AddWithValue("SHSH", Shsh.FixString());
                        cmd.Parameters.AddWithValue("SerialSH", SerialSh.FixString());
                        cmd.Parameters.AddWithValue("Jensiat", Jensiat);
                        cmd.Parameters.AddWithValue("MadrakTahsili", MadrakTahsili.FixString());
                        cmd.Parameters.AddWithValue("UserName", UserName ?? "");
                        cmd.Parameters.AddWithValue("HashPassword", HashPassword ?? new byte[50]);
                        cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                        cmd.Parameters.AddWithValue("DepartmentGuid", GuidDepartment);
                        #endregion Set Parameter

                        // The connection is opened only after the parameters are built, so a
                        // failure while building them does not leave an open connection.
                        await cn.OpenAsync(token);
                        // Id decides the path. For example, a new Person with Id 0 goes to
                        // sp_Person_Insert, while one loaded with Id 15 goes to sp_Person_Update
                        // with ID = 15.
                        if (Id <= 0)
                        {
                            #region Insert
                            cmd.CommandText = "[dbo].[sp_Person_Insert]";

                            // The insert procedure is expected to return the new key as a scalar.
                            // That value is written back into Id so the same instance can be
                            // updated or deleted later.
                            var newId = await cmd.ExecuteScalarAsync(token);

                            // If the scalar is null, Id stays at its old value and the log entry
                            // below records that value.
                            if (newId != null)
                                Id = Convert.ToInt32(newId.ToString());

                            await LogUsers.RegisterNewLogAsync<Person>(ContextGuid,
                                "[افزودن اطلاعات یک شخص جدید] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil, 
                                "Personnel.PersonnelInsert",
                                    this, Id.ToString());
                            #endregion Insert
                        }
                        else
                        {
                            #region Update
                            cmd.CommandText = "[dbo].[sp_Person_Update]";
                            // ID is added only on this path because the insert procedure does not
                            // take it.
                            cmd.Parameters.AddWithValue("ID", Id);

                            await cmd.ExecuteNonQueryAsync(token);

                            await LogUsers.RegisterNewLogAsync<Person>(ContextGuid, 
                                    "[ویرایش اطلاعات پرسنلی] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil,
                                    "Personnel.PersonnelUpdate",
                                    this, Id.ToString());
                            #endregion Update
                        }

                        cn.Close();
                        // Reset runs only after the write and the log entry have both succeeded.
                        // An exception skips it.
                        Reset();
                        return true;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Deletes the row by Id. It then logs the full name and CodeTafsil that are still held on
        /// this instance, and returns true.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[dbo].[sp_Person_DeleteRow]", cn)
                    { CommandType = CommandType.StoredProcedure })
                    {

                        cmd.Parameters.AddWithValue("ID", Id);

                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();

                        // The log text is built after the delete, from the in-memory fields,
                        // because the row no longer exists in the database.
                        string str = "[حذف اطلاعات پرسنلی] : " + FullName +
                                     " [با کد تفصیلی  ] : " + CodeTafsil;
                        await LogUsers.RegisterNewLogAsync<Person>(ContextGuid,
                            str, 
                            "Personnel.PersonnelDelete",
                            this, Id.ToString());

                        return true;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Reads the raw EnrollData bytes for this Id with a parameterized text query and decodes
        /// them as UTF-8. It returns an empty string when no row exists or the column is null.
        /// </summary>
        public async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {
                byte[] result = null;
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("Select EnrollData from Person Where ID = @ID", cn)
                    { CommandType = CommandType.Text })
                    {
                        cmd.Parameters.AddWithValue("@ID", Id);

                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // A missing row and a null column are handled alike, and both leave
                            // result as null.
                            if (await dr.ReadAsync(token) && dr["EnrollData"].ToString() != DBNull.Value.ToString())
                            {
                                result = (byte[])dr["EnrollData"];
                            }
                            cn.Close();
                            // Null bytes become an empty string rather than null, so
                            // GetStrEnrollDatasAsync caches "" and does not query again.
                            return result != null ? Encoding.UTF8.GetString(result) : "";
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Fetches this person's enrollment from EnrollManage and stores it in memory only, through
        /// SetEnrollDataObj. SaveEnrollDataAsync must be called afterwards to write it to the
        /// database.
        /// </summary>
        public async Task GetEnrollDataAsync(CancellationToken token)
        {
            try
            {
                var personIdList = new List<int> { Id };
                var enrollManage = EnrollManage.GetEnrollManage(ContextGuid);
                var enrollData = await enrollManage.GetEnrollDataAsync(personIdList, token);
                SetEnrollDataObj(enrollData);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Sends the cached enrollment list, loading it from the database first if needed, to
        /// EnrollManage.
        /// </summary>
        public async Task PutEnrollDataAsync(CancellationToken token)
        {
            try
            {
                var enrollManage = EnrollManage.GetEnrollManage(ContextGuid);
                // If the caches are empty, this call goes through GetStrEnrollDatasAsync and
                // LoadEnrollDataAsync to the database before anything is sent.
                var enrollData = await GetEnrollDataObjAsync(token);
                await enrollManage.PutEnrollDataAsync(enrollData, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Writes the cached enrollment JSON for this Id as UTF-8 bytes through
        /// sp_Person_SaveEnrollData, loading the text first if the cache is empty.
        /// </summary>
        public async Task<bool> SaveEnrollDataAsync(CancellationToken token)
        {
            try
            {
                byte[] bytes;

                var strEnrollData = await GetStrEnrollDatasAsync(token);
                // Enrollment text is turned into bytes with UTF-8 here, matching the decoding in
                // LoadEnrollDataAsync, so the JSON comes back as it was.
                bytes = Encoding.UTF8.GetBytes(strEnrollData);

                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_Person_SaveEnrollData", cn)
                    { CommandType = CommandType.StoredProcedure })
                    {
                        // Id is not checked here, so it must refer to a saved person for the
                        // procedure to have a row to change.
                        cmd.Parameters.AddWithValue("ID", Id);
                        cmd.Parameters.AddWithValue("serializeObj", bytes);

                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                        return true;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Reads enrollment rows for the given personIDs string through sp_Person_LoadEnrollData.
        /// Each row is deserialized as a single EnrollData, and rows that are empty or do not match
        /// are skipped.
        /// </summary>
        public static async Task<List<EnrollData>> LoadEnrollDataAsync(
            string contextGuid, string personIDs = "", CancellationToken token = default)
        {
            try
            {
                var xret = new List<EnrollData>();
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", cn)
                    { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);
                        // Adding the parameter after the connection opens is harmless, because the
                        // command runs only at ExecuteReaderAsync.
                        cmd.Parameters.AddWithValue("personIDs", personIDs);

                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                int id = 0;
                                // A null ID leaves id at 0. The PersonId check below then keeps
                                // only entries whose PersonId is also 0.
                                if (dr["ID"].ToString() != DBNull.Value.ToString())
                                {
                                    id = (int)dr["ID"];
                                }

                                String str = "";
                                if (dr["EnrollData"].ToString() != DBNull.Value.ToString())
                                {
                                    var value = dr["EnrollData"];
                                    // The column may come back as bytes or as text. Bytes are
                                    // decoded as UTF-8 and anything else goes through ToString, so
                                    // rows written by either SaveEnrollDataAsync overload can be
                                    // read.
                                    str = value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : value.ToString();
                                }

                                // Rows with a null or empty EnrollData value are skipped instead
                                // of being deserialized.
                                if (str != "")
                                {
                                    var enroll = JsonConvert.DeserializeObject<EnrollData>(str);
                                    // An entry is kept only when the PersonId inside the JSON
                                    // equals the row's ID. For example, a row with ID 7 whose JSON
                                    // says PersonId 9 is dropped.
                                    if (enroll.PersonId == id)
                                        xret.Add(enroll);
                                }
                            }
                            return xret;
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Saves many enrollment entries over one connection and one command, one procedure call
        /// per item. It then writes a single user-log entry for the whole list.
        /// </summary>
        public static async Task<bool> SaveEnrollDataAsync(
            string contextGuid, List<EnrollData> enrollDataList, CancellationToken token)
        {
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", cn)
                    { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);

                        foreach (var item in enrollDataList)
                        {
                            // The parameters are cleared on every pass because the same command
                            // object is reused. Without this, the second item would add a
                            // duplicate ID and serializeObj.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("ID", item.PersonId);
                            // This overload sends indented JSON as text, whereas the instance
                            // overload sends UTF-8 bytes. The static loader accepts both forms.
                            var strenrollData = JsonConvert.SerializeObject(item, Formatting.Indented);
                            cmd.Parameters.AddWithValue("serializeObj", strenrollData);
                            await cmd.ExecuteNonQueryAsync(token);
                        }

                        // The log is written once, after all items succeed. A failure partway
                        // through throws before this line, leaving the earlier items saved and
                        // nothing logged.
                        await LogUsers.RegisterNewLogAsync(contextGuid, "[ذخیره اطلاعات اثر انگشت تعدادی از پرسنل] : ",
                            "Personnel.PersonnelSaveEnrollData",
                            enrollDataList, "");
                        cn.Close();
                        return true;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Builds a login address for this person from the user name, stored password hash, Guid
        /// and the NPACCUserName setting. It returns "---" when the person has no usable
        /// credentials.
        /// </summary>
        public async Task<string> GenerateUrlQueryStringAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                // A null hash, a hash of 0 or 1 bytes, or an empty user name means there is
                // nothing to sign, so the placeholder is returned without reading the settings.
                if (HashPassword == null || HashPassword.Length <= 1 || string.IsNullOrEmpty(UserName))
                    return "---";

                var setting = await TimeAttendanceSettings
                    .GeTimeAttendanceSettingsAsync(contextGuid, token);

                // The hashed input joins the user name, the Base64 form of HashPassword, the
                // person Guid and NPACCUserName with no separators. The Guid is also passed as the
                // second argument.
                var hpwd = CashierBusiness.CalcHashedPassword(
                        $"{UserName}{Convert.ToBase64String(HashPassword)}{Guid}{setting.WebServiceKey.NPACCUserName}", Guid);

                // "/" and "+" are removed so the code can sit in a URL path segment. For example,
                // "ab+c/d==" becomes "abcd==", and "=" padding is kept.
                var securityCode = Convert.ToBase64String(hpwd)
                                    .Replace("/", "")
                                    .Replace("+", "");

                return $"https://attendance-portal.example/Login/{setting.WebServiceKey.NPACCUserName}/{securityCode}";
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        #endregion Function

        #region Static Function

        /// <summary>
        /// Maps one reader row to a new Person. Each column that is DBNull is skipped, so the field
        /// keeps its default from the constructor.
        /// </summary>
        private static Person LoadData(string contextGuid, SqlDataReader dr)
        {
            try
            {
                var person = new Person(contextGuid);

                // The direct casts unbox, so each column's stored SQL type must match exactly, for
                // example int for Id and smallint for short fields. Otherwise an
                // InvalidCastException is logged and rethrown.
                if (dr["Id"] != DBNull.Value)
                    person.Id = (int)dr["Id"];
                // CodeTafsil and CodeMoein are parsed from their string form, so any numeric
                // column type that prints as an integer is accepted.
                if (dr["CodeTafsil"] != DBNull.Value)
                    person.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
                if (dr["CodeMoein"] != DBNull.Value)
                    person.CodeMoein = long.Parse(dr["CodeMoein"].ToString());
                if (dr["GroupID"] != DBNull.Value)
                    person.GroupId = (short)dr["GroupID"];
                if (dr["TitleID"] != DBNull.Value)
                    person.TitleId = (short)dr["TitleID"];
                if (dr["Name"] != DBNull.Value)
                    person.Name = dr["Name"].ToString();
                if (dr["LatinFullName"] != DBNull.Value)
                    person.LatinFullName = dr["LatinFullName"].ToString();
                if (dr["Family"] != DBNull.Value)
                    person.Family = dr["Family"].ToString();
                // Phone and mobile values are trimmed, while the other text fields are kept
                // exactly as stored.
                if (dr["Mob1"] != DBNull.Value)
                    person.Mob1 = dr["Mob1"].ToString().Trim();
                if (dr["Mob2"] != DBNull.Value)
                    person.Mob2 = dr["Mob2"].ToString().Trim();
                if (dr["Tel1"] != DBNull.Value)
                    person.Tel1 = dr["Tel1"].ToString().Trim();
                if (dr["Tel2"] != DBNull.Value)
                    person.Tel2 = dr["Tel2"].ToString().Trim();
                if (dr["Adress"] != DBNull.Value)
                    person.Address = dr["Adress"].ToString();
                if (dr["Description"] != DBNull.Value)
                    person.Description = dr["Description"].ToString();
                if (dr["CodeMeli"] != DBNull.Value)
                    person.CodeMeli = dr["CodeMeli"].ToString();
                if (dr["ZipCode"] != DBNull.Value)
                    person.ZipCode = dr["ZipCode"].ToString();
                if (dr["SHSH"] != DBNull.Value)
                    person.Shsh = dr["SHSH"].ToString();
                if (dr["SodorSH"] != DBNull.Value)
                    person.SodorSh = dr["SodorSH"].ToString();
                if (dr["FatherName"] != DBNull.Value)
                    person.FatherName = dr["FatherName"].ToString();
                if (dr["SerialSH"] != DBNull.Value)
                    person.SerialSh = dr["SerialSH"].ToString();
                if (dr["Jensiat"] != DBNull.Value)
                    person.Jensiat = (short)dr["Jensiat"];
                if (dr["DateMBirthday"] != DBNull.Value)
                    person.DateMBirthday = (DateTime)dr["DateMBirthday"];
                if (dr["NOBimeh"] != DBNull.Value)
                    person.NoBimeh = dr["NOBimeh"].ToString();
                if (dr["MadrakTahsili"] != DBNull.Value)
                    person.MadrakTahsili = dr["MadrakTahsili"].ToString();
                if (dr["DateMStartWork"] != DBNull.Value)
                    person.DateMStartWork = (DateTime)dr["DateMStartWork"];
                if (dr["DateMFinishW"] != DBNull.Value)
                    person.DateMFinishW = (DateTime)dr["DateMFinishW"];
                if (dr["EisarID"] != DBNull.Value)
                    person.EisarId = (short)dr["EisarID"];
                if (dr["Hid"] != DBNull.Value)
                    person.Hid = (int)dr["Hid"];
                if (dr["HType"] != DBNull.Value)
                    person.HType = (short)dr["HType"];
                if (dr["Type"] != DBNull.Value)
                    person.Type = (short)dr["Type"];
                if (dr["FullCode"] != DBNull.Value)
                    person.FullCode = dr["FullCode"].ToString();
                if (dr["St"] != DBNull.Value)
                    person.St = (bool)dr["St"];
                // Guid and DepartmentGuid must be uniqueidentifier columns for this unboxing cast
                // to succeed.
                if (dr["Guid"] != DBNull.Value)
                    person.Guid = (Guid)dr["Guid"];
                if (dr["PicPath"] != DBNull.Value)
                    person.PicPath = dr["PicPath"].ToString();
                if (dr["MTavalod"] != DBNull.Value)
                    person.MTavalod = dr["MTavalod"].ToString();
                if (dr["UserName"] != DBNull.Value)
                    person.UserName = dr["UserName"].ToString();
                if (dr["HashPassword"] != DBNull.Value)
                    person.HashPassword = (byte[])dr["HashPassword"];
                // The stored value is unboxed straight to the enum, so the column's type must
                // match the enum's underlying type.
                if (dr["sentToServerStatus"] != DBNull.Value)
                    person.sentToServerStatus = (ServerStatusForClient)dr["sentToServerStatus"];
                if (dr["DepartmentGuid"] != DBNull.Value)
                    person.GuidDepartment = (Guid)dr["DepartmentGuid"];
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
        #endregion Static Function
    }
}
