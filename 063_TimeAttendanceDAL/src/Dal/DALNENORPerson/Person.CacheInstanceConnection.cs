/*
 * Loads, caches and stores one personnel record along with its enrollment data. A lookup takes the
 * full person list that GetAllAsync returns for a context, picks one match, and fills in the
 * match's hardware codes on first use. SaveAsync and DeleteAsync run stored procedures over a
 * short-lived SqlConnection and then write an audit entry through LogUsers. Enrollment data is
 * kept two ways: as a JSON string in _strEnrollDatas and as a parsed List<EnrollData> in
 * _enrollDataObj. The getters fill the string from the database and the list from the string, and
 * SetEnrollDataObj rewrites both. Every async method uses the same error handling: cancellations
 * pass through, an exception carrying the cancel phrase becomes OperationCanceledException, and
 * any other exception is logged with Serilog and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [Serializable, DoNotPruneType]
    public class Person : PersonBase
    {
        public static event Func<Task> OnServerStatusChanged;

        /// <summary>
        /// Fills hardWareCodes from HardwareCodeCus for this person's Id, using the person's own
        /// ContextGuid property. It does this only while the field is null, so repeated calls cost
        /// one lookup at most.
        /// </summary>
        public async Task SetHardWareCodesAsync(CancellationToken token = default)
        {
            try
            {
                if (token.IsCancellationRequested) return;
                // An Id of zero or less marks a person not yet inserted, which SaveAsync treats as
                // the insert case. There is nothing to look up then, so the field stays null.
                if (Id <= 0) return;
                hardWareCodes
                    ??= await HardwareCodeCus.GetAsync(ContextGuid, Id, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // An exception whose message contains this phrase counts as a cancellation. It is
                // rethrown as OperationCanceledException and is not logged, so callers see one
                // exception type for every kind of cancel.
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                // Any other failure is logged with the exception attached and rethrown unchanged,
                // so the caller still decides how to react.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the name of the group that GroupId points to and keeps it in _groupName after
        /// the first lookup.
        /// </summary>
        public async Task<string> GetGroupNameAsync(CancellationToken token = default)
        {
            try
            {
                // Reading the field into a local first means a cached name is returned without
                // awaiting anything. A group whose Name is null leaves the cache null, so it is
                // looked up again on the next call.
                var names = _groupName;
                // The group is read through EntityCacheConfig.CacheInstance.ContextGuid, not
                // through the ContextGuid property that SetHardWareCodesAsync uses.
                names
                    ??= _groupName = (await PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, GroupId, token).ConfigureAwait(false)).Name;
                return names;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the enrollment data as a JSON string, reading the Person row through
        /// LoadEnrollDataAsync only while _strEnrollDatas is null. That method returns an empty
        /// string instead of null when nothing is stored, so an empty result is cached too and the
        /// database is not queried again.
        /// </summary>
        public async Task<string> GetStrEnrollDatasAsync(CancellationToken token)
        {
            try
            {
                var enrollDatas = _strEnrollDatas;
                enrollDatas ??= _strEnrollDatas = await LoadEnrollDataAsync(token).ConfigureAwait(false);
                return enrollDatas;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Replaces only the cached string and leaves _enrollDataObj as it was. The parsed list
        /// therefore matches the string only after SetEnrollDataObj is used.
        /// </summary>
        public void SetStrEnrollDatas(string value)
        {
            _strEnrollDatas = value;
        }

        /// <summary>
        /// Parses the cached JSON string into a list on first use. The string comes from
        /// GetStrEnrollDatasAsync, so a single call can trigger both the database read and the
        /// parse.
        /// </summary>
        public async Task<List<EnrollData>> GetEnrollDataObjAsync(CancellationToken token)
        {
            try
            {
                var enrollDataObj = _enrollDataObj;
                // If the string is empty, JsonConvert returns null, the list cache stays null, and
                // the parse runs again on the next call.
                enrollDataObj
                    ??= _enrollDataObj =
                        JsonConvert.DeserializeObject<List<EnrollData>>(
                            await GetStrEnrollDatasAsync(token).ConfigureAwait(false));
                return enrollDataObj;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Stores the list and at once re-serializes it into the string cache so both forms agree.
        /// SaveEnrollDataAsync writes that string, so new data must go through here before it is
        /// saved.
        /// </summary>
        public void SetEnrollDataObj(List<EnrollData> value)
        {
            _enrollDataObj = value;
            SetStrEnrollDatas(JsonConvert.SerializeObject(_enrollDataObj));
        }

        /// <summary>
        /// Picks the status icon for sentToServerStatus. DirectDelivery and Delivered share the
        /// delivered image, and any value not listed falls through to the none image.
        /// </summary>
        public byte[] ServerStatusImage =>
            sentToServerStatus switch
            {
                ServerStatusForClient.DirectDelivery or ServerStatusForClient.Delivered => ImageResourceManager.ServerStatusDelivered,
                ServerStatusForClient.DeliveryError => ImageResourceManager.ServerStatusDeliveryFailed,
                ServerStatusForClient.Sent => ImageResourceManager.ServerStatusSent,
                ServerStatusForClient.SendError => ImageResourceManager.ServerStatusSentError,
                _ => ImageResourceManager.ServerStatusNone,
            };

        /// <summary>
        /// Finds a person by Id in the list that GetAllAsync returns for the context, then loads
        /// the person's hardware codes if they are missing. SingleOrDefault throws
        /// InvalidOperationException when two entries share the Id, and the catch below logs and
        /// rethrows it.
        /// </summary>
        public static async Task<Person> GetAsync_(string contextGuid, int pId, CancellationToken token = default)
        {
            try
            {
                var persons = await GetAllAsync(contextGuid).ConfigureAwait(false);
                // A null list, an empty list and a missing match all return null, so callers must
                // check the result.
                if (persons == null) return null;
                if (persons.Count == 0) return null;
                var person = persons.SingleOrDefault(p => p.Id == pId);
                if (person == null) return null;
                // Hardware codes are stored on the found object itself, so a later lookup that
                // returns the same instance skips this call.
                if (person.hardWareCodes == null) await person.SetHardWareCodesAsync(token).ConfigureAwait(false);
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same lookup as the Id overload, but matched on Guid.
        /// </summary>
        public static async Task<Person> GetAsync_(string contextGuid, Guid personGuid, CancellationToken token)
        {
            try
            {
                var persons = await GetAllAsync(contextGuid).ConfigureAwait(false);
                if (persons == null) return null;
                if (persons.Count == 0) return null;
                var person = persons.SingleOrDefault(p => p.Guid == personGuid);
                if (person == null) return null;
                if (person.hardWareCodes == null) await person.SetHardWareCodesAsync(token).ConfigureAwait(false);
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same lookup, matched on CodeTafsil. If more than one person has that code,
        /// SingleOrDefault throws and the exception is logged and rethrown.
        /// </summary>
        public static async Task<Person> GetAsync_(string contextGuid, long personCodeTafsil, CancellationToken token = default)
        {
            try
            {
                var persons = await GetAllAsync(contextGuid).ConfigureAwait(false);
                if (persons == null) return null;
                if (persons.Count == 0) return null;
                var person = persons.SingleOrDefault(p => p.CodeTafsil == personCodeTafsil);
                if (person == null) return null;
                if (person.hardWareCodes == null) await person.SetHardWareCodesAsync(token).ConfigureAwait(false);
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Resolves a device-side person number in two steps: HardwareCodeCus maps personNo and
        /// deviceId to a PersonId, then the Id overload loads the person. Example: personNo 15 on
        /// device 3 maps to PersonId 42, so the person with Id 42 is returned with its hardware
        /// codes loaded.
        /// </summary>
        public static async Task<Person> GetAsync_byDeviceIdPersonNo(string contextGuid, int deviceId, int personNo, CancellationToken token)
        {
            try
            {
                var hardwareCodeCus = await HardwareCodeCus
                    .GetAsync_ByPersonNoDeviceId(contextGuid, personNo, deviceId, token).ConfigureAwait(false);
                // If there is no mapping, or the mapping's PersonId is zero or less, the method
                // returns null without reading the person list.
                if (hardwareCodeCus == null || hardwareCodeCus.PersonId <= 0) return null;
                return await GetAsync_(contextGuid, hardwareCodeCus.PersonId, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Inserts or updates this person through stored procedures, then writes an audit entry. It
        /// returns true on success; failures surface as exceptions, never as false.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // Both procedures get the parameter set built here; only the update adds ID
                    // afterwards.
                    cmd.Parameters.AddWithValue("GroupID", GroupId);
                    cmd.Parameters.AddWithValue("TitleID", TitleId);
                    cmd.Parameters.AddWithValue("Hid", Hid);
                    cmd.Parameters.AddWithValue("HType", HType);
                    // Code is always sent as a single space.
                    cmd.Parameters.AddWithValue("Code", " ");
                    cmd.Parameters.AddWithValue("Type", Type);
                    // String fields pass through FixString before they reach the database.
                    cmd.Parameters.AddWithValue("FullCode", FullCode.FixString());
                    cmd.Parameters.AddWithValue("Name", Name.FixString());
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
                    // A null UserName is sent as an empty string and a null HashPassword as a
                    // newly allocated 50-byte array, so neither parameter is null.
                    cmd.Parameters.AddWithValue("UserName", UserName ?? "");
                    cmd.Parameters.AddWithValue("HashPassword", HashPassword ?? new byte[50]);
                    cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                    cmd.Parameters.AddWithValue("DepartmentGuid", GuidDepartment);

                    await cn.OpenAsync(token).ConfigureAwait(false);
                    // An Id of zero or less means the row does not exist yet. Example: a new
                    // person with Id 0 runs sp_Person_Insert; if the scalar result is 57, Id
                    // becomes 57 and the audit entry is keyed "57". A null scalar leaves Id
                    // unchanged.
                    if (Id <= 0)
                    {
                        cmd.CommandText = "[dbo].[sp_Person_Insert]";
                        var reval = await cmd.ExecuteScalarAsync(token).ConfigureAwait(false);
                        if (reval != null) Id = Convert.ToInt32(reval.ToString());
                        // The audit entry is written only after the insert succeeds. It carries
                        // the person object and the new Id as its key.
                        await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid,"[افزودن اطلاعات یک شخص جدید] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil, "Personnel.PersonnelInsert", this, Id.ToString()).ConfigureAwait(false);
                    }
                    else
                    {
                        cmd.CommandText = "[dbo].[sp_Person_Update]";
                        // ID is added only in this branch, because only the update procedure needs
                        // it to find the row.
                        cmd.Parameters.AddWithValue("ID", Id);
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid,"[ویرایش اطلاعات پرسنلی] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil, "Personnel.PersonnelUpdate", this, Id.ToString()).ConfigureAwait(false);
                    }

                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Deletes this person's row by Id, then records an audit entry built from FullName and
        /// CodeTafsil. The in-memory object, its Id and its caches are left unchanged.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn =
                       new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_DeleteRow]", cn)
                {
                    CommandType = CommandType.StoredProcedure
                })
                {
                    cmd.Parameters.AddWithValue("ID", Id);
                    await cn.OpenAsync(token).ConfigureAwait(false);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    // The connection is closed before the audit write, so the log call runs
                    // without holding it open.
                    cn.Close();
                    var desc = "[حذف اطلاعات پرسنلی] : " + FullName + " [با کد تفصیلی  ] : " + CodeTafsil;
                    await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, desc, "Personnel.PersonnelDelete", this, Id.ToString()).ConfigureAwait(false);
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Reads the raw EnrollData column for this person's Id and decodes it as UTF-8. A missing
        /// row or a NULL column gives an empty string rather than null, which
        /// GetStrEnrollDatasAsync then caches.
        /// </summary>
        public async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {
                byte[] result = null;
                using (SqlConnection cn =
                       new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd =
                       new SqlCommand("Select EnrollData from Person Where ID = @ID", cn)
                       { CommandType = CommandType.Text })
                {
                    cmd.Parameters.AddWithValue("@ID", Id);
                    await cn.OpenAsync(token).ConfigureAwait(false);
                    using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        // Only the first row is read. The NULL test compares the column's text
                        // with DBNull's text before casting the value to byte[].
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                            if (dr["EnrollData"].ToString() != DBNull.Value.ToString())
                                result = (byte[])dr["EnrollData"];
                        cn.Close();

                        return result != null ? Encoding.UTF8.GetString(result) : "";
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Asks EnrollManage for this person's enrollment data and stores the answer through
        /// SetEnrollDataObj, which replaces both caches. Nothing is written to the database here.
        /// </summary>
        public async Task GetEnrollDataAsync(CancellationToken token)
        {
            try
            {
                // EnrollManage takes a list of ids, so the single Id is wrapped in a one-element
                // list.
                List<int> ret = new List<int> { Id };
                SetEnrollDataObj(
                    await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid)
                        .GetEnrollDataAsync(ret, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sends this person's enrollment list to EnrollManage. If no list is cached yet,
        /// GetEnrollDataObjAsync first loads it from the database and parses it.
        /// </summary>
        public async Task PutEnrollDataAsync(CancellationToken token)
        {
            try
            {
                await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid)
                    .PutEnrollDataAsync(await GetEnrollDataObjAsync(token).ConfigureAwait(false), token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes the cached enrollment JSON to the Person row through sp_Person_SaveEnrollData,
        /// loading the JSON first if needed. The data is sent as a byte array, the form
        /// LoadEnrollDataAsync reads back, and unlike SaveAsync no audit entry is written.
        /// </summary>
        public async Task<bool> SaveEnrollDataAsync(CancellationToken token)
        {
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] queryBytes = encoding.GetBytes(await GetStrEnrollDatasAsync(token).ConfigureAwait(false));
                using (SqlConnection cn =
                       new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_Person_SaveEnrollData", cn)
                { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("ID", Id);
                    cmd.Parameters.AddWithValue("serializeObj", queryBytes);
                    await cn.OpenAsync(token).ConfigureAwait(false);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Loads enrollment records for the people named in personIDs through
        /// sp_Person_LoadEnrollData, using the given context instead of the cached instance. Each
        /// row's EnrollData column is parsed as a single EnrollData object, while the instance path
        /// parses a list.
        /// </summary>
        public static async Task<List<EnrollData>> LoadEnrollDataAsync(string contextGuid, string personIDs = "", CancellationToken token = default)
        {
            try
            {
                List<EnrollData> xret = new List<EnrollData>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", cn)
                { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token).ConfigureAwait(false);
                    cmd.Parameters.AddWithValue("personIDs", personIDs);
                    using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // A NULL ID leaves xid at 0.
                            int xid = 0;
                            if (dr["ID"].ToString() != DBNull.Value.ToString()) xid = (Int32)dr["ID"];

                            string xstr = "";
                            if (dr["EnrollData"].ToString() != DBNull.Value.ToString())
                                xstr = dr["EnrollData"].ToString();
                            // Rows with no enrollment text are skipped before parsing.
                            if (xstr == "") continue;
                            var xcls = JsonConvert.DeserializeObject<EnrollData>(xstr);
                            // A record is kept only when its own PersonId matches the row's ID.
                            // Example: JSON saying PersonId 12 is added when stored under row ID
                            // 12 and dropped when stored under row ID 15.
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
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Saves each EnrollData in the list to its person's row, one at a time over one open
        /// connection, then writes a single audit entry for the whole batch.
        /// </summary>
        public static async Task<bool> SaveEnrollDataAsync(string contextGuid, List<EnrollData> enrollDataList, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", cn)
                { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token).ConfigureAwait(false);
                    // No transaction is opened here, so each procedure call stands alone. An
                    // exception partway through leaves the earlier items saved and skips the audit
                    // entry; an empty list runs no procedure but is still logged.
                    foreach (var item in enrollDataList)
                    {
                        // The same SqlCommand is reused for every item, so the previous item's
                        // parameters must be cleared first; otherwise AddWithValue would add a
                        // second ID and a second serializeObj.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("ID", item.PersonId);
                        // Each item is sent as indented JSON text, not as the byte array that the
                        // instance overload sends.
                        var xserialize = JsonConvert.SerializeObject(item, Formatting.Indented);
                        cmd.Parameters.AddWithValue("serializeObj", xserialize);
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    }

                    await LogUsers.RegisterNewLogAsync(contextGuid, "[ذخیره اطلاعات اثر انگشت تعدادی از پرسنل] : ",
                        "Personnel.PersonnelSaveEnrollData", enrollDataList, "").ConfigureAwait(false);
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Builds a personal login address for this person, or returns "---" when the credentials
        /// are missing.
        /// </summary>
        public async Task<string> GenerateUrlQueryStringAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                // Credentials count as missing when HashPassword is null or only 0 or 1 bytes
                // long, or when UserName is null or empty.
                if (HashPassword == null || HashPassword.Length <= 1 || string.IsNullOrEmpty(UserName)) return "---";
                // Settings are read for the contextGuid argument, while the person's own fields
                // are already in memory.
                var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token).ConfigureAwait(false);
                // The hash input joins UserName, the Base64 text of HashPassword, the person's
                // Guid and the settings' IXRIVANUserName. Guid is also passed as the second
                // argument to CalcHashedPassword.
                var hashedData =
                    CashierBusiness
                        .CalcHashedPassword(UserName + Convert.ToBase64String(HashPassword) +
                                            Guid + setting.WebServiceKey.IXRIVANUserName, Guid);
                // Removing '/' and '+' keeps the Base64 text usable as a single path segment.
                var base64Data = Convert.ToBase64String(hashedData).Replace("/", "").Replace("+", "");
                // The address ends with IXRIVANUserName and the stripped hash as its last two path
                // segments.
                return "https://attendance-portal.example/Login/" + setting.WebServiceKey.IXRIVANUserName + "/" + base64Data;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user")) throw new OperationCanceledException();
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
