/*
 * Person records are read, cached, saved and deleted in SQL Server through stored procedures, and
 * each person's enrollment data moves between the database, JSON and the enroll manager. Lookups
 * by id, Guid or CodeTafsil go through the per-context CachePersons cache. The lookup by device
 * and person number queries the database directly and builds the Person with LoadDataAsync. After
 * a lookup finds a person, its hardware codes are loaded if they are still null. Save and delete
 * reset that cache so later lookups reload from the database. Several getters fill private fields
 * on first call and reuse them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;

using Serilog;
using System.Threading;
using EntityCache.Business.Accounting;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{


    [Serializable]
    [DoNotPruneType]
    public partial class Person : PersonBase
    {        
       
        

        /// <summary>
        /// Static, so every Person instance shares one subscriber list. Each handler returns a
        /// Task.
        /// </summary>
        public static event Func<System.Threading.Tasks.Task> OnServerStatusChanged;

        /// <summary>
        /// Loads hardware codes only for a stored person (Id &gt; 0) and only when none are held
        /// yet. A cancelled token, or a TaskCanceledException from the load, leaves the field as it
        /// was without raising an error. Other errors are logged and rethrown.
        /// </summary>
        public async Task SetHardWareCodesAsync(CancellationToken token = default)
        {
            try
            {


                if (token.IsCancellationRequested) return;
               
                // A person with Id 0 or below has no row yet, so no lookup is attempted.
                if (base.Id > 0)
                    hardWareCodes = hardWareCodes ?? await HardwareCodeCus.GetAsync(base.ContextGuid, base.Id, token); 
            }

            catch (TaskCanceledException) { }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }

        }

        /// <summary>
        /// Resolves the group name once through PersonGroup and keeps it in _groupName. It uses the
        /// global cache context, not the instance's ContextGuid. Later calls return the stored name
        /// even if GroupId has changed since.
        /// </summary>
        public async Task<string> GetGroupNameAsync(CancellationToken token = default)
        { try
            {
                return _groupName ?? (_groupName = (await PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, base.GroupId, token)).Name);
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Caches the raw enrollment JSON on first use. Loading happens only while _strEnrollDatas
        /// is null, so a value given to SetStrEnrollDatas is never replaced by a database read.
        /// </summary>
        public async Task<string> GetStrEnrollDatasAsync(CancellationToken token)
        {
            try
            {
            return _strEnrollDatas ?? (_strEnrollDatas = await LoadEnrollDataAsync(token));
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Overwrites the cached JSON only. The deserialized list in _enrollDataObj is left
        /// unchanged, so the two caches can disagree until SetEnrollDataObj is called.
        /// </summary>
        public void SetStrEnrollDatas(string value)
        {
            _strEnrollDatas = value;
        }


        /// <summary>
        /// Builds the object list from the cached JSON string, which is itself loaded lazily. Both
        /// layers keep their result, so only the first call can reach the database.
        /// </summary>
        public async Task<List<EnrollData>> GetEnrollDataObjAsync(CancellationToken token)
        {
            try
            {
                return _enrollDataObj ??
               (_enrollDataObj = JsonConvert.DeserializeObject<List<EnrollData>>(await GetStrEnrollDatasAsync(token)));
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Keeps the list and the JSON string in step by serializing the new list into the string
        /// cache straight away.
        /// </summary>
        public void SetEnrollDataObj(List<EnrollData> value)
        {
            _enrollDataObj = value;
            SetStrEnrollDatas(JsonConvert.SerializeObject(_enrollDataObj));
        }

        /// <summary>
        /// Maps the send status to an image. Delivered and DirectDelivery share the delivered
        /// image, and any status not listed, including unset, gets the "none" image.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                switch (sentToServerStatus)
                {
                    case ServerStatusForClient.Delivered:
                    case ServerStatusForClient.DirectDelivery:
                        return ImageResourceManager.ServerStatusDelivered;
                    case ServerStatusForClient.DeliveryError:
                        return ImageResourceManager.ServerStatusDeliveryFailed;
                    case ServerStatusForClient.Sent:
                        return ImageResourceManager.ServerStatusSent;
                    case ServerStatusForClient.SendError:
                        return ImageResourceManager.ServerStatusSentError;
                    default:
                        return ImageResourceManager.ServerStatusNone;
                }
            }
        }




        /// <summary>
        /// Looks the person up by id in the context's cache and returns null when it is absent.
        /// Otherwise it fills in hardware codes before returning, so callers get a person with
        /// codes attached whenever the load succeeds.
        /// </summary>
        public static async Task<Person> GetAsync(string contextGuid, int pId, CancellationToken token = default)
        {
            try
            {
                Person person = await CachePersons.GetCachePersons(contextGuid).GetByIdAsync(pId, token);
                if (person == null)
                    return null;
                // Checking here avoids an extra call. SetHardWareCodesAsync repeats the same null
                // check.
                if (person.hardWareCodes == null)
                 await   person.SetHardWareCodesAsync(token);
                return person;
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Lookup by Guid. It waits 100 ms first, and that delay is not tied to the token. It then
        /// returns null if cancellation was requested, if the Guid is Guid.Empty, or if the cache
        /// has no match.
        /// </summary>
        public static async Task<Person> GetAsync(string contextGuid,Guid guid, CancellationToken token)
        {
            try
            {
                await Task.Delay(100);
                if (token.IsCancellationRequested) return null;
                Person ret = null;
                // Guid.Empty never reaches the cache, so ret stays null and the method returns
                // null.
                if (guid != Guid.Empty)
                    ret =await   CachePersons.GetCachePersons(contextGuid).GetByGuidAsync(guid, token);
                if (ret == null)
                    return null;
                if (ret.hardWareCodes == null)
                 await   ret.SetHardWareCodesAsync(token);
                return ret;
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Lookup by CodeTafsil after a 10 ms pause. Cancellation is checked only once, after the
        /// pause, and a missing person gives null.
        /// </summary>
        public static async Task<Person> GetAsync(string contextGuid, long CodeTafsil, CancellationToken token=default )
        {
            try
            {
                await Task.Delay(10);
                if (token.IsCancellationRequested) return null;
                Person person = await CachePersons.GetCachePersons(contextGuid).GetByCodeTafsilAsync(CodeTafsil, token);
                if (person == null)
                    return null;
                if (person?.hardWareCodes == null)
                  await  person.SetHardWareCodesAsync(token);
                return person;
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Bypasses the cache. It runs sp_Person_SelectByPersonNo_DeviceNo and maps only the first
        /// returned row, so any further matches are ignored. It returns null when no row comes
        /// back. Errors go to WebErrorLog rather than Serilog.
        /// </summary>
        public static async Task<Person> GetAsync(String contextGuid,int deviceNo, int personNo, CancellationToken token)
        {
            try
            {


                Person ret = null;

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_Person_SelectByPersonNo_DeviceNo]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@PersonNo", personNo);
                        cmd.Parameters.AddWithValue("@DeviceNo", deviceNo);
                        await cn.OpenAsync(token);


                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is read. The token is checked again before the
                            // row is mapped.
                            if (await dr.ReadAsync(token))
                            {
                                token.ThrowIfCancellationRequested();
                                ret = await LoadDataAsync(contextGuid,dr);
                            }

                            // Reader and connection are closed before the hardware codes are
                            // loaded, so that extra query does not run while this connection is
                            // still held.
                            dr.Close();
                            cn.Close();
                            
                            if (ret != null)
                            {
                                if (ret.hardWareCodes == null)
                                    await ret.SetHardWareCodesAsync(token);
                            }

                            return ret;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc, "");
                throw;
            }
        }



        /// <summary>
        /// Inserts or updates depending on Id. All parameters are added once. After the connection
        /// opens, Id &lt;= 0 picks sp_Person_Insert and anything else picks sp_Person_Update.
        /// Either way, a user log entry is written and the context's person cache is reset, so
        /// cached lookups see the change. Returns true on success and rethrows on failure.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {


                using (SqlConnection cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                    using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("GroupID", base.GroupId);
                        cmd.Parameters.AddWithValue("TitleID", base.TitleId);
                        cmd.Parameters.AddWithValue("Hid", base.Hid);
                        cmd.Parameters.AddWithValue("HType", base.HType);
                        // Code is always sent as a single space, whatever the entity holds.
                        cmd.Parameters.AddWithValue("Code", " ");
                        cmd.Parameters.AddWithValue("Type", base.Type);
                        // String fields pass through FixString before they are stored.
                        cmd.Parameters.AddWithValue("FullCode", base.FullCode.FixString());
                        cmd.Parameters.AddWithValue("Name", base.Name.FixString());
                        cmd.Parameters.AddWithValue("Family", base.Family.FixString());
                        cmd.Parameters.AddWithValue("FullName", base.FullName.FixString());
                        cmd.Parameters.AddWithValue("FatherName", base.FatherName.FixString());
                        cmd.Parameters.AddWithValue("DateMStartWork", DateMStartWork);
                        cmd.Parameters.AddWithValue("DateMFinishW", DateMFinishW);
                        cmd.Parameters.AddWithValue("DateMBirthday", DateMBirthday);
                        cmd.Parameters.AddWithValue("CodeMeli", base.CodeMeli.FixString());
                        cmd.Parameters.AddWithValue("ZipCode", base.ZipCode.FixString());
                        cmd.Parameters.AddWithValue("Adress", base.Address.FixString());
                        cmd.Parameters.AddWithValue("Mob1", base.Mob1.FixString());
                        cmd.Parameters.AddWithValue("Mob2", base.Mob2.FixString());
                        cmd.Parameters.AddWithValue("Tel1", base.Tel1.FixString());
                        cmd.Parameters.AddWithValue("Tel2", base.Tel2.FixString());
                        cmd.Parameters.AddWithValue("St", base.St);
                        cmd.Parameters.AddWithValue("Guid", base.Guid);
                        cmd.Parameters.AddWithValue("PicPath", base.PicPath.FixString());
                        cmd.Parameters.AddWithValue("Description", base.Description.FixString());
                        cmd.Parameters.AddWithValue("NOBimeh", base.NoBimeh.FixString());
                        cmd.Parameters.AddWithValue("SodorSH", base.SodorSh.FixString());
                        cmd.Parameters.AddWithValue("MTavalod", base.MTavalod.FixString());
                        cmd.Parameters.AddWithValue("CodeTafsil", base.CodeTafsil);
                        cmd.Parameters.AddWithValue("CodeMoein", base.CodeMoein);
                        cmd.Parameters.AddWithValue("EisarID", base.EisarId);
                        cmd.Parameters.AddWithValue("SHSH", base.Shsh.FixString());
                        cmd.Parameters.AddWithValue("SerialSH", base.SerialSh.FixString());
                        cmd.Parameters.AddWithValue("Jensiat", base.Jensiat);
                        cmd.Parameters.AddWithValue("MadrakTahsili", base.MadrakTahsili.FixString());
                        cmd.Parameters.AddWithValue("UserName", UserName ?? "");
                        // When HashPassword is null, a new 50-byte array is sent instead, so the
                        // parameter always carries a byte array.
                        cmd.Parameters.AddWithValue("HashPassword", HashPassword ?? new byte[50]);

                        cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                        cmd.Parameters.AddWithValue("DepartmentGuid", base.GuidDepartment);


                        await cn.OpenAsync(token);
                        if (base.Id <= 0)
                        {
                            cmd.CommandText = "[dbo].[sp_Person_Insert]";
                            // The insert procedure's scalar result becomes the new Id. For
                            // example, a returned 57 sets Id to 57, and later saves then take the
                            // update branch. A null result leaves Id unchanged.
                            var reval = await cmd.ExecuteScalarAsync(token);
                            if (reval != null) base.Id = Convert.ToInt32(reval.ToString());
                            await  LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, "[افزودن اطلاعات یک شخص جدید] : " + base.FullName + " [با کد تفصیلی  ] : " + base.CodeTafsil,
                                "Personnel.PersonnelInsert", this, id: base.Id.ToString());
                        }
                        else
                        {
                            cmd.CommandText = "[dbo].[sp_Person_Update]";
                            // ID is added only for updates, so the insert procedure never receives
                            // it.
                            cmd.Parameters.AddWithValue("ID", base.Id);
                            await cmd.ExecuteNonQueryAsync(token);
                            await  LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid,
                                "[EditPersonInfo] : " + base.FullName + " [با کد تفصیلی  ] : " + base.CodeTafsil,
                                "Personnel.PersonnelUpdate", this, id: base.Id.ToString());
                        }
                        cn.Close();
                        // Clears the cached person list so the next GetAsync reads the saved row
                        // instead of a stale copy.
                        CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).Reset();
                        return true;
                    }
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw; 
            }
        }
        
        /// <summary>
        /// Deletes the row for the current Id, logs the deletion with name and CodeTafsil, then
        /// resets the person cache so the removed person is no longer served from it.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {



                using (SqlConnection cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                    using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("ID", base.Id);

                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                        string desc = "[DeletePersonInfo] : " + base.FullName + " [با کد تفصیلی  ] : " + base.CodeTafsil;
                        await  LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, desc, "Personnel.PersonnelDelete", this, id: base.Id.ToString());
                        CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).Reset();
                        return true;
            }
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Reads this person's EnrollData column as bytes and decodes it as UTF-8. It returns an
        /// empty string when there is no row or the column is null. GetStrEnrollDatasAsync uses
        /// this to fill its cache.
        /// </summary>
        public async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {

                byte[]  result = null;
                using (SqlConnection cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                    using (SqlCommand cmd = new SqlCommand("Select EnrollData from Person Where ID = @ID", cn) { CommandType = CommandType.Text })
                    {
                        cmd.Parameters.AddWithValue("@ID", base.Id);
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                            {
                          
                                // Compares the value's string form with DBNull's so that a null
                                // column leaves result unset. Otherwise the value is cast to
                                // byte[].
                                if (dr["EnrollData"].ToString() != DBNull.Value.ToString()) result =   (byte[]) dr["EnrollData"];
                            }
                            cn.Close();
                            return result != null ? UTF8Encoding.UTF8.GetString(result) : "";
                        }
                    }
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }


        /// <summary>
        /// Asks the enroll manager for enrollment data for a one-item id list holding only this
        /// person. The result goes through SetEnrollDataObj, so both the list cache and the JSON
        /// cache are replaced.
        /// </summary>
        public async Task GetEnrollDataAsync(CancellationToken token)
        {
            try
            {
                List<int> ret = new List<int>() { base.Id };
                SetEnrollDataObj( await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(ret, token));
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }


        /// <summary>
        /// Sends this person's enrollment list to the enroll manager. The list comes from cache or
        /// is loaded from the database first via GetEnrollDataObjAsync.
        /// </summary>
        public async Task PutEnrollDataAsync(CancellationToken token)
        {
            try
            {
                await   EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).PutEnrollDataAsync(await GetEnrollDataObjAsync(token), token);
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }


        /// <summary>
        /// Stores the cached or lazily loaded enrollment JSON into this person's row through
        /// sp_Person_SaveEnrollData. It returns true once the procedure has run and writes no user
        /// log entry.
        /// </summary>
        public async Task<bool> SaveEnrollDataAsync(CancellationToken token)
        {
            try
            {


                ASCIIEncoding encoding = new ASCIIEncoding();

                // The string is turned into bytes with ASCII encoding before it is passed as
                // serializeObj.
                byte[] queryBytes = encoding.GetBytes(await GetStrEnrollDatasAsync(token));




                using (SqlConnection cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_Person_SaveEnrollData", cn) { CommandType = CommandType.StoredProcedure })
                    {



                        cmd.Parameters.AddWithValue("ID", base.Id);
                        cmd.Parameters.AddWithValue("serializeObj", queryBytes);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        
                        cn.Close();
                        return true;
                    }
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }

        /// <summary>
        /// Runs sp_Person_LoadEnrollData with a personIDs string and turns each row's EnrollData
        /// JSON into an EnrollData. Rows whose data is empty are skipped. An object is kept only
        /// when its PersonId equals the row's ID, so a row whose JSON names another person
        /// contributes nothing.
        /// </summary>
        public static async Task<List<EnrollData>> LoadEnrollDataAsync(string contextGuid, string personIDs = "", CancellationToken token = default)
        {
            try
            {
                List<EnrollData> xret = new List<EnrollData>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);


                        cmd.Parameters.AddWithValue("personIDs", personIDs);


                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                int xid = 0;
                                // A null ID column leaves xid at 0, so only JSON that also has
                                // PersonId 0 passes the match test below.
                                if (dr["ID"].ToString() != DBNull.Value.ToString()) xid = (int)dr["ID"];
                                string xstr = "";
                                if (dr["EnrollData"].ToString() != DBNull.Value.ToString()) xstr = dr["EnrollData"].ToString();

                                if (xstr == "")
                                {
                                }
                                else
                                {
                                    EnrollData xcls = JsonConvert.DeserializeObject<EnrollData>(xstr);
                                    // For example, a row with ID 12 whose JSON has PersonId 15 is
                                    // dropped, while PersonId 12 is added.
                                    if (xcls.PersonId == xid)
                                    {
                                        xret.Add(xcls);
                                    }
                                }
                            }
                            return xret;
                        }
                    }
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }


        /// <summary>
        /// Saves many enrollment records over one connection and one reused command, one procedure
        /// call per item in list order. A single user log entry covering the whole list is written
        /// after the loop, and it is written even when the list is empty.
        /// </summary>
        public static async Task<bool> SaveEnrollDataAsync(string contextGuid, List<EnrollData> enrollDataList, CancellationToken token)
        {
            try
            {

                
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);

                        foreach (EnrollData item in enrollDataList)
                        {
                            // Clearing is needed because the same command is reused. Without it, a
                            // second pass would add a second ID and serializeObj parameter.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("ID", item.PersonId);
                            // Each item is written as indented JSON text keyed by its own
                            // PersonId, not by any instance Id.
                            string xserialize = JsonConvert.SerializeObject(item, Formatting.Indented);
                            cmd.Parameters.AddWithValue("serializeObj", xserialize);

                            await cmd.ExecuteNonQueryAsync(token);
                        }
                        string desc = "[SaveFingerOfPersons] : ";
                        await  LogUsers.RegisterNewLogAsync(contextGuid, desc, "Personnel.PersonnelSaveEnrollData", enrollDataList);
                        cn.Close();
                        return true;
                    }
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw;
            }
        }


        /// <summary>
        /// Builds a per-person login address. It returns "---" when HashPassword is null or at most
        /// one byte long, or when UserName is empty. Otherwise it hashes the user name, the Base64
        /// password hash, the person Guid and the settings user name, and appends the result to a
        /// fixed address.
        /// </summary>
        public async Task<string> GenerateUrlQueryStringAsync(string contextGuid, CancellationToken token=default)
        {            
            try
            {
                if (HashPassword == null || HashPassword.Length <= 1 || string.IsNullOrEmpty(UserName)) return "---";
      
                // Settings are read for the given context, and only their web-service user name is
                // used.
                TimeAttendanceSettings setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);


                string xResults = $"{UserName}{ Convert.ToBase64String(HashPassword) }{  Guid}{  setting.WebServiceKey.IXRIVANUserName}";
                // The concatenated text is hashed by CashierBusiness.CalcHashedPassword, with the
                // person's Guid as the second argument.
                var result = CashierBusiness.CalcHashedPassword(xResults, Guid);

                // Removing '/' and '+' keeps the Base64 text usable as one path segment, though
                // characters are dropped and '=' padding remains.
                string base64String = Convert.ToBase64String(result).Replace("/", "").Replace("+", "");
                
                return "https://attendance.example/Login/" + setting.WebServiceKey.IXRIVANUserName + "/" + base64String;
            }
            catch (Exception exc)
            {
                Log.Error(exc ,"");
                throw; ;
            }
        }

        /// <summary>
        /// Maps one reader row onto a new Person for the given context. Each column is assigned
        /// only when it is not DBNull, so null columns keep whatever the constructor set. The
        /// direct casts require matching SQL types: Int16 for smallint columns, Int32 for Hid, bool
        /// for St, and byte[] for HashPassword.
        /// </summary>
        private static async Task<Person> LoadDataAsync(string contextGuid,SqlDataReader dr)
        {
            try
            {
                Person person = new Person(contextGuid) { };
                if (dr["Id"] != DBNull.Value) person.Id = (int)dr["Id"];
                // CodeTafsil and CodeMoein go through ToString and long.Parse, so any numeric
                // column type works as long as its text parses as a long.
                if (!(dr["CodeTafsil"] is DBNull)) person.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
                if (!(dr["CodeMoein"] is DBNull)) person.CodeMoein = long.Parse(dr["CodeMoein"].ToString());

                if (!(dr["GroupID"] is DBNull)) person.GroupId = (Int16)dr["GroupID"];
                if (!(dr["TitleID"] is DBNull)) person.TitleId = (Int16)dr["TitleID"];

                if (!(dr["Name"] is DBNull)) person.Name = dr["Name"].ToString();
                if (!(dr["Family"] is DBNull)) person.Family = dr["Family"].ToString();

                // Phone numbers are trimmed, which drops padding from fixed-width columns. Other
                // strings are kept as stored.
                if (!(dr["Mob1"] is DBNull)) person.Mob1 = dr["Mob1"].ToString().Trim();
                if (!(dr["Mob2"] is DBNull)) person.Mob2 = dr["Mob2"].ToString().Trim();
                if (!(dr["Tel1"] is DBNull)) person.Tel1 = dr["Tel1"].ToString().Trim();
                if (!(dr["Tel2"] is DBNull)) person.Tel2 = dr["Tel2"].ToString().Trim();
                if (!(dr["Adress"] is DBNull)) person.Address = dr["Adress"].ToString();
                if (!(dr["Description"] is DBNull)) person.Description = dr["Description"].ToString();
                if (!(dr["CodeMeli"] is DBNull)) person.CodeMeli = dr["CodeMeli"].ToString();
                if (!(dr["ZipCode"] is DBNull)) person.ZipCode = dr["ZipCode"].ToString();
                if (!(dr["SHSH"] is DBNull)) person.Shsh = dr["SHSH"].ToString();
                if (!(dr["SodorSH"] is DBNull)) person.SodorSh = dr["SodorSH"].ToString();
                if (!(dr["FatherName"] is DBNull)) person.FatherName = dr["FatherName"].ToString();
                if (!(dr["SerialSH"] is DBNull)) person.SerialSh = dr["SerialSH"].ToString();
                if (!(dr["Jensiat"] is DBNull)) person.Jensiat = (Int16)dr["Jensiat"];
                if (!(dr["DateMBirthday"] is DBNull)) person.DateMBirthday = (DateTime)dr["DateMBirthday"];
                if (!(dr["NOBimeh"] is DBNull)) person.NoBimeh = dr["NOBimeh"].ToString();
                if (!(dr["MadrakTahsili"] is DBNull)) person.MadrakTahsili = dr["MadrakTahsili"].ToString();
                if (!(dr["DateMStartWork"] is DBNull)) person.DateMStartWork = (DateTime)dr["DateMStartWork"];
                if (!(dr["DateMFinishW"] is DBNull)) person.DateMFinishW = (DateTime)dr["DateMFinishW"];
                if (!(dr["EisarID"] is DBNull)) person.EisarId = (Int16)dr["EisarID"];
                if (!(dr["Hid"] is DBNull)) person.Hid = (Int32)dr["Hid"];
                if (!(dr["HType"] is DBNull)) person.HType = (Int16)dr["HType"];
                if (!(dr["Type"] is DBNull)) person.Type = (Int16)dr["Type"];
                if (!(dr["FullCode"] is DBNull)) person.FullCode = dr["FullCode"].ToString();
                if (!(dr["St"] is DBNull)) person.St = (bool)dr["St"];
                if (!(dr["Guid"] is DBNull)) person.Guid = (Guid)dr["Guid"];

                if (!(dr["PicPath"] is DBNull)) person.PicPath = dr["PicPath"].ToString();
                if (!(dr["MTavalod"] is DBNull)) person.MTavalod = dr["MTavalod"].ToString();

                if (!(dr["UserName"] is DBNull)) person.UserName = dr["UserName"].ToString();
                if (!(dr["HashPassword"] is DBNull)) person.HashPassword = (byte[])dr["HashPassword"];


                // The stored value is cast straight to the enum, so the column must hold a value
                // whose boxed type matches ServerStatusForClient's underlying type.
                if (!(dr["sentToServerStatus"] is DBNull)) person.sentToServerStatus = (ServerStatusForClient)dr["sentToServerStatus"];
                if (!(dr["DepartmentGuid"] is DBNull)) person.GuidDepartment = (Guid) dr["DepartmentGuid"];

                return person;
            }
            catch(Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc, "");
                throw;
            }
        }


    }
}
