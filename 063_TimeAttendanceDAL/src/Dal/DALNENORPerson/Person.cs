/*
 * Person extends PersonBase with async SQL Server access for one person record and that person's
 * enrollment data. Several values are lazy caches filled on the first get and kept on the
 * instance: hardware codes, group name, the enrollment JSON string and its deserialized list.
 * SetEnrollDataObj keeps the list and the string in step. Lookups either call the base GetAllAsync
 * and filter in memory, or run a stored procedure directly. SaveAsync inserts or updates depending
 * on Id, and each write is followed by a user log entry. Every method logs non-cancellation
 * exceptions with Serilog and rethrows them.
 */
using System;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Transactions;
using Newtonsoft.Json;
using Serilog;
using PacketParser;
using PacketParser.Attendance.Entities;
using TimeAttendanceDAL.Dal.Device;
using EntityCache.Utilities;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.User;
using SmartAssembly.Attributes;
using System.Threading;
using TimeAttendanceDevices;
using System.Linq;
using System.Text;
using TimeAttendanceDAL.Settings;
using EntityCache.Business.Accounting;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable]
    [DoNotPruneType]
    public class Person : PersonBase
    {
        /// <summary>
        /// The event is static, so its handlers are shared by every Person instance and stay
        /// referenced until they are removed.
        /// </summary>
        public static event Func<Task> OnServerStatusChanged;

        public async Task<List<HardwareCodeCUSView>> GetHardWareCodesAsync(CancellationToken token = default)
        {
            try
            {
                // A token that is already cancelled returns null here rather than throwing, so
                // callers must handle a null list.
                if (token.IsCancellationRequested) return null;
                // Loads only for a saved person (Id above zero) whose cache is still empty. An
                // unsaved person gets null, and the query runs at most once per instance while the
                // field stays set.
                if (Id > 0 && _hardWareCodes == null) _hardWareCodes = await HardwareCodeCUSView.GetAsync(ContextGuid, Id, token);
                return _hardWareCodes;

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                // Logs with an empty message template and rethrows with the original stack.
                // Cancellation is not logged because the catch above rethrows it first. The same
                // pattern ends every method below.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// گرفتن اطلاعات نام گره
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetGroupNameAsync(CancellationToken token = default)
        {
            try
            {
                // The name is cached after the first load, so a later change to GroupId is not
                // picked up by this method while _groupName is set.
                if (_groupName == null)
                {
                    // The group is looked up with the global cache ContextGuid, not the instance
                    // ContextGuid that GetHardWareCodesAsync uses.
                    var group = await TimeAttendanceDAL.Dal.DALNENORPerson.PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, GroupId, token);
                    _groupName = group.Name;
                }

                return _groupName;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// گرفتن اطلاعات  
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetStrEnrollDatasAsync(CancellationToken token)
        {
            try
            {
                // LoadEnrollDataAsync returns an empty string when the column has no data. That
                // empty string is cached and is not null, so the database is not queried again for
                // this instance.
                if (_strEnrollDatas == null)
                {
                    var enrolldatas = await LoadEnrollDataAsync(token);
                    _strEnrollDatas = enrolldatas;
                }

                return _strEnrollDatas;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Replaces only the cached JSON string. The deserialized list in _enrollDataObj is left
        /// unchanged.
        /// </summary>
        public void SetStrEnrollDatas(string value)
        {

            _strEnrollDatas = value;

        }

        /// <summary>
        /// گرفتن اطلاعات  
        /// </summary>
        /// <returns></returns>
        public async Task<List<EnrollData>> GetEnrollDataObjAsync(CancellationToken token)
        {
            try
            {
                if (_enrollDataObj == null)
                {
                    // The list is built from the string cache, so this call can trigger a database
                    // read through GetStrEnrollDatasAsync.
                    var strEnrollData = await GetStrEnrollDatasAsync(token);
                    // The stored JSON is read as an array of EnrollData. A single-object JSON
                    // would not match this shape.
                    var enrollDataObj = JsonConvert.DeserializeObject<List<EnrollData>>(strEnrollData);
                    _enrollDataObj = enrollDataObj;
                }

                return _enrollDataObj;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sets the list and writes its JSON into the string cache, so both getters return the same
        /// data afterwards. Nothing is written to the database.
        /// </summary>
        public void SetEnrollDataObj(List<EnrollData> value)
        {
            _enrollDataObj = value;
            // Serialized with default Json.NET formatting. The static SaveEnrollDataAsync overload
            // uses indented formatting instead.
            SetStrEnrollDatas(JsonConvert.SerializeObject(_enrollDataObj));
        }

        public byte[] ServerStatusImage
        {
            get
            {
                // Delivered and DirectDelivery share one image. Any status not listed here falls
                // through to ServerStatusNone.
                if (this.sentToServerStatus == ServerStatusForClient.Delivered || this.sentToServerStatus == ServerStatusForClient.DirectDelivery)
                    return ImageResourceManager.ServerStatusDelivered;
                else if (this.sentToServerStatus == ServerStatusForClient.DeliveryError)
                    return ImageResourceManager.ServerStatusDeliveryFailed;
                else if (this.sentToServerStatus == ServerStatusForClient.Sent)
                    return ImageResourceManager.ServerStatusSent;
                else if (this.sentToServerStatus == ServerStatusForClient.SendError)
                    return ImageResourceManager.ServerStatusSentError;
                else
                    return ImageResourceManager.ServerStatusNone;
            }
        }

        public static async Task<Person> GetByPersonIdAsync(string contextGuid, int personId, CancellationToken token = default)
        {
            try
            {
                // The base GetAllAsync is called with a one-element id list, so only the requested
                // person is asked for.
                var persons = await GetAllAsync(contextGuid, new List<int>(1) { personId }, true, token);
                // Both a null result and an empty result give null to the caller.
                if (persons == null || persons.Count <= 0) return null;
                // SingleOrDefault throws if more than one returned person has this Id. That
                // exception is logged and rethrown like any other.
                Person person = persons.SingleOrDefault(p => p.Id == personId);
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetBypersonGuidAsync(string contextGuid, Guid personGuid, CancellationToken token)
        {
            try
            {
                // Passes an empty id list and then matches the Guid in memory over whatever
                // GetAllAsync returns.
                var persons = await GetAllAsync(contextGuid, new List<int>(), true, default);
                if (persons == null || persons.Count <= 0) return null;
                Person person = persons.SingleOrDefault(p => p.Guid == personGuid);
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }


        public static async Task<Person> GetByPersonCodeTafsilAsync(string contextGuid, long personCodeTafsil, CancellationToken token = default)
        {
            try
            {
                // Same approach as the Guid lookup. If two persons share a CodeTafsil,
                // SingleOrDefault throws InvalidOperationException, which is logged and rethrown.
                var persons = await GetAllAsync(contextGuid, new List<int>(), true, default);
                if (persons == null || persons.Count <= 0) return null;
                Person person = persons.SingleOrDefault(p => p.CodeTafsil == personCodeTafsil);
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetbyDeviceIdPersonNoAsync(string contextGuid, int deviceId, int personNo, CancellationToken token)
        {
            try
            {
                // Starts from a new Person, so a device/person number pair with no matching row
                // returns a default-filled object rather than null. Callers must check Id to tell
                // the two cases apart.
                var ret = new Person(contextGuid);
                using (var cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd = new SqlCommand("[sp_Person_SelectBy_deviceIdPersonNo]", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DeviceID", deviceId);
                    cmd.Parameters.AddWithValue("@PersonNo", personNo);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Only the first row is mapped through LoadData. Any further rows from the
                        // procedure are ignored.
                        if (await dr.ReadAsync(token))
                            ret = LoadData(contextGuid, dr);
                        dr.Close();
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // These parameters are shared by the insert and update procedures. Names
                    // without the @ prefix are accepted by SqlClient. ID is added only in the
                    // update branch below.
                    cmd.Parameters.AddWithValue("GroupID", base.GroupId);
                    cmd.Parameters.AddWithValue("TitleID", base.TitleId);
                    cmd.Parameters.AddWithValue("Hid", base.Hid);
                    cmd.Parameters.AddWithValue("HType", base.HType);
                    cmd.Parameters.AddWithValue("Code", " ");
                    cmd.Parameters.AddWithValue("Type", base.Type);
                    // Text fields pass through PacketParser.Text.FixString before being sent.
                    // Numeric, date and Guid fields go unchanged.
                    cmd.Parameters.AddWithValue("FullCode", PacketParser.Text.FixString(base.FullCode));
                    cmd.Parameters.AddWithValue("Name", PacketParser.Text.FixString(base.Name));
                    cmd.Parameters.AddWithValue("LatinFullName", PacketParser.Text.FixString(base.LatinFullName));
                    cmd.Parameters.AddWithValue("Family", PacketParser.Text.FixString(base.Family));
                    cmd.Parameters.AddWithValue("FullName", PacketParser.Text.FixString(base.FullName));
                    cmd.Parameters.AddWithValue("FatherName", PacketParser.Text.FixString(base.FatherName));
                    cmd.Parameters.AddWithValue("DateMStartWork", base.DateMStartWork);
                    cmd.Parameters.AddWithValue("DateMFinishW", base.DateMFinishW);
                    cmd.Parameters.AddWithValue("DateMBirthday", base.DateMBirthday);
                    cmd.Parameters.AddWithValue("CodeMeli", PacketParser.Text.FixString(base.CodeMeli));
                    cmd.Parameters.AddWithValue("ZipCode", PacketParser.Text.FixString(base.ZipCode));
                    cmd.Parameters.AddWithValue("Adress", PacketParser.Text.FixString(base.Address));
                    cmd.Parameters.AddWithValue("Mob1", PacketParser.Text.FixString(base.Mob1));
                    cmd.Parameters.AddWithValue("Mob2", PacketParser.Text.FixString(base.Mob2));
                    cmd.Parameters.AddWithValue("Tel1", PacketParser.Text.FixString(base.Tel1));
                    cmd.Parameters.AddWithValue("Tel2", PacketParser.Text.FixString(base.Tel2));
                    cmd.Parameters.AddWithValue("St", base.St);
                    cmd.Parameters.AddWithValue("Guid", base.Guid);
                    cmd.Parameters.AddWithValue("PicPath", PacketParser.Text.FixString(base.PicPath));
                    cmd.Parameters.AddWithValue("Description", PacketParser.Text.FixString(base.Description));
                    cmd.Parameters.AddWithValue("NOBimeh", PacketParser.Text.FixString(base.NoBimeh));
                    cmd.Parameters.AddWithValue("SodorSH", PacketParser.Text.FixString(base.SodorSh));
                    cmd.Parameters.AddWithValue("MTavalod", PacketParser.Text.FixString(base.MTavalod));
                    cmd.Parameters.AddWithValue("CodeTafsil", base.CodeTafsil);
                    cmd.Parameters.AddWithValue("CodeMoein", base.CodeMoein);
                    cmd.Parameters.AddWithValue("EisarID", base.EisarId);
                    cmd.Parameters.AddWithValue("SHSH", PacketParser.Text.FixString(base.Shsh));
                    cmd.Parameters.AddWithValue("SerialSH", PacketParser.Text.FixString(base.SerialSh));
                    cmd.Parameters.AddWithValue("Jensiat", base.Jensiat);
                    cmd.Parameters.AddWithValue("MadrakTahsili", PacketParser.Text.FixString(base.MadrakTahsili));
                    // AddWithValue with a null value sends no value at all, so replacement values
                    // are supplied to keep both parameters present.
                    cmd.Parameters.AddWithValue("UserName", UserName ?? "");
                    cmd.Parameters.AddWithValue("HashPassword", HashPassword ?? new byte[50]);
                    cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                    cmd.Parameters.AddWithValue("DepartmentGuid", base.GuidDepartment);

                    await cn.OpenAsync(token);
                    // An Id of zero or less marks a person that has not been stored yet and
                    // chooses the insert path.
                    if (base.Id <= 0)
                    {
                        cmd.CommandText = "[dbo].[sp_Person_Insert]";
                        // The insert procedure returns the new key as a scalar. If it returns
                        // null, Id keeps its old value and the log below records that value.
                        var reval = await cmd.ExecuteScalarAsync(token);
                        if (reval != null)
                            base.Id = Convert.ToInt32(reval.ToString());
                        // The log entry carries FullName and CodeTafsil, the insert action key,
                        // this object and the resulting Id as text.
                        await LogUsers.RegisterNewLogAsync<Person>(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid, "[افزودن اطلاعات یک شخص جدید] : " + base.FullName + " [با کد تفصیلی  ] : " + base.CodeTafsil.ToString(), "Personnel.PersonnelInsert", this, base.Id.ToString());
                    }
                    else
                    {
                        cmd.CommandText = "[dbo].[sp_Person_Update]";
                        // Added only here, so the insert procedure never receives an ID parameter.
                        cmd.Parameters.AddWithValue("ID", base.Id);
                        await cmd.ExecuteNonQueryAsync(token);
                        await LogUsers.RegisterNewLogAsync<Person>(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid, "[ویرایش اطلاعات پرسنلی] : " + base.FullName + " [با کد تفصیلی  ] : " + base.CodeTafsil.ToString(), "Personnel.PersonnelUpdate", this, base.Id.ToString());
                    }
                    cn.Close();
                    // Reset runs only after the command and its log entry have both completed, so
                    // a failure skips it.
                    Reset();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Deletes by the current Id without checking it first. The log text is built afterwards
        /// from the values still held in memory.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("ID", base.Id);

                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    string strLog = "[حذف اطلاعات پرسنلی] : " + this.FullName + " [با کد تفصیلی  ] : " + this.CodeTafsil.ToString();
                    await LogUsers.RegisterNewLogAsync<Person>(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid, strLog, "Personnel.PersonnelDelete", this, base.Id.ToString());
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// خواندن اطلاعات اثر انگشت این شخص
        /// </summary>
        /// <returns></returns>
        public async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {
                // Stays null when no row is found or the column is NULL, which becomes an empty
                // string on return.
                byte[] ret = null;
                using (SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("Select EnrollData from Person Where ID = @ID",
                    cn) { CommandType = CommandType.Text })
                {
                    cmd.Parameters.AddWithValue("@ID", base.Id);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await dr.ReadAsync(token))
                        {
                            // NULL values come back as DBNull, and its ToString matches the
                            // comparison value, so the byte[] cast runs only on real data.
                            if (dr["EnrollData"].ToString() != System.DBNull.Value.ToString())
                                ret = (byte[])dr["EnrollData"];
                        }

                        cn.Close();
                        // The stored bytes are decoded as UTF-8 into the JSON string that the
                        // enrollment getters cache.
                        return ret != null ? System.Text.Encoding.UTF8.GetString(ret) : "";
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// اطلاعات اثر انگشت یک کاربر را در کلاس enrolldata قرار می دهد
        /// در ادامه این اطلاعات کلاس را می توان در سیستم تجهیزات ذخیره نمود
        /// </summary>
        /// <returns></returns>
        public async Task GetEnrollDataAsync(CancellationToken token)
        {
            try
            {
                // A one-element list holding this person's Id, because EnrollManage takes a list
                // of ids.
                var ret = new List<int> { this.Id };
                var enrolldataObj = await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(ret, token);
                // The result goes through SetEnrollDataObj, so both caches are replaced. It is not
                // written to the database until SaveEnrollDataAsync runs.
                SetEnrollDataObj(enrolldataObj);

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// حفط همه فنگر های یک شخص
        /// </summary>
        /// <returns></returns>
        public async Task PutEnrollDataAsync(CancellationToken token)
        {
            try
            {
                // Uses the cached list and loads it from the database first if it is empty. The
                // whole list is then passed to EnrollManage.
                var ret = await GetEnrollDataObjAsync(token);
                await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).PutEnrollDataAsync(ret, token);

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        public async Task<bool> SaveEnrollDataAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(TimeAttendanceDAL.Settings.EntityCacheConfig.CacheInstance.ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("sp_Person_SaveEnrollData", cn) { CommandType = CommandType.StoredProcedure })
                {

                    // ASCIIEncoding replaces any character outside 0–127 with '?', so the saved
                    // bytes equal the cached string only when it is pure ASCII.
                    System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    // The value comes from the string cache, which may have been set by
                    // SetEnrollDataObj rather than read from the database.
                    var queryBytes = encoding.GetBytes(await GetStrEnrollDatasAsync(token));

                    cmd.Parameters.AddWithValue("ID", base.Id);
                    cmd.Parameters.AddWithValue("serializeObj", queryBytes);

                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// This static overload hands personIDs to the stored procedure as one string, and the
        /// procedure decides its format. It returns one EnrollData per row that passes the checks
        /// below.
        /// </summary>
        public static async Task<List<EnrollData>> LoadEnrollDataAsync(string contextGuid, string personIDs = "", CancellationToken token = default)
        {
            try
            {

                List<EnrollData> xret = new List<EnrollData>();
                using (SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    cmd.Parameters.AddWithValue("personIDs", personIDs);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // A NULL ID leaves xid at zero, so only an EnrollData whose PersonId
                            // is also zero can match it.
                            int xid = 0;
                            if (dr["ID"].ToString() != System.DBNull.Value.ToString())
                                xid = (int)dr["ID"];
                            string xstr = "";
                            if (dr["EnrollData"].ToString() != System.DBNull.Value.ToString())
                                xstr = dr["EnrollData"].ToString();
                            // Rows with no enrollment data are skipped before deserializing.
                            if (xstr == "") continue;
                            var xcls = JsonConvert.DeserializeObject<EnrollData>(xstr);
                            // Keeps a row only when the JSON's PersonId equals the row ID. For
                            // example, row ID 5 with PersonId 5 is kept, but row ID 5 with
                            // PersonId 7 is dropped.
                            if (xcls.PersonId == xid)
                            {
                                xret.Add(xcls);

                            }
                        }

                        return xret;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// One connection and one command are reused for the whole list. There is no transaction
        /// here, so if one row fails, the rows already written stay saved and the exception
        /// propagates.
        /// </summary>
        public static async Task<bool> SaveEnrollDataAsync(string contextGuid, List<EnrollData> enrollDataList, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", cn) { CommandType = CommandType.StoredProcedure })
                {


                    await cn.OpenAsync(token);
                    // An empty list writes nothing, but the log entry below is still recorded.
                    foreach (EnrollData item in enrollDataList)
                    {
                        // Parameters are cleared on each pass so every execution sends only the
                        // current person's ID and JSON.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("ID", item.PersonId);
                        // Each item is stored as indented JSON of a single EnrollData object,
                        // which is the shape the static LoadEnrollDataAsync reads back.
                        var xserialize = JsonConvert.SerializeObject(item, Formatting.Indented);
                        cmd.Parameters.AddWithValue("serializeObj", xserialize);
                        await cmd.ExecuteNonQueryAsync(token);
                    }
                    // One log entry covers the whole list and carries the list itself with an
                    // empty id string.
                    await LogUsers.RegisterNewLogAsync<List<EnrollData>>(contextGuid, "[ذخیره اطلاعات اثر انگشت تعدادی از پرسنل] : ", "Personnel.PersonnelSaveEnrollData", enrollDataList, "");

                    cn.Close();

                    return true;

                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// توليد آدرس ويژه براي دسترسي به سامانه
        /// </summary>
        /// <returns></returns>
        public async Task<string> GenerateUrlQueryStringAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                // The placeholder "---" is returned when there is no password hash (null or at
                // most one byte) or no user name, and no settings are read.
                if (HashPassword == null || HashPassword.Length <= 1 || string.IsNullOrEmpty(UserName))
                    return "---";
                // The settings supply WebServiceKey.NPACCUserName, which goes into both the hashed
                // input and the address path.
                var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                string userName = this.UserName;
                string hashPassword = Convert.ToBase64String(HashPassword);
                string personGuid = base.Guid.ToString();
                string NPOurAppUserName = setting.WebServiceKey.NPACCUserName;
                // The input is plain concatenation in this order: user name, Base64 hash, person
                // Guid, then the settings user name. Any change to this order changes the
                // resulting hash.
                var srt = $"{userName}{hashPassword}{personGuid}{NPOurAppUserName}";
                // The person Guid is passed to CalcHashedPassword along with the concatenated
                // text.
                var hashedData = CashierBusiness.CalcHashedPassword(srt, base.Guid);

                var base64Data = Convert.ToBase64String(hashedData);
                // Removes '/' and '+' so the Base64 text can sit in a single URL path segment,
                // while '=' padding is kept. For example, "ab+c/d==" becomes "abcd==".
                base64Data = base64Data.Replace("/", "").Replace("+", "");
                // The address ends in two path segments: the settings user name and then the
                // cleaned hash.
                var addres = "https://portal.example/Login/" + setting.WebServiceKey.NPACCUserName + "/" + base64Data;

                return addres;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }


    }
}
