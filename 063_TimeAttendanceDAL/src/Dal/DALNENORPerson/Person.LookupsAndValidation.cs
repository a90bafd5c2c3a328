/*
 * Reads Person records for the current cache context, either from the CachePersons cache or
 * directly from SQL Server, and runs count-based uniqueness checks against the Person table. Every
 * connection string comes from Extensions.GetSqlConnectionString with
 * EntityCacheConfig.CacheInstance.ContextGuid, so all methods work against whichever context is
 * current at call time. Single-person and list lookups fill hardWareCodes lazily through
 * SetHardWareCodesAsync, and only when it is still null. LoadDataAsync maps one data-reader row
 * onto a new Person by column ordinal and then calls SetEnrollDataAsync, so every row it loads
 * also costs one enrollment lookup. Failures are logged through Serilog or ErrorLogInstance; every
 * method except GetAsync(Person) rethrows them, and that overload returns null instead.
 */
#region «Using directives»

using System;
using System.Collections.Generic;
using System.Data;
using PacketParser;
using PacketParser.Attendance.Entities;
using TimeAttendanceDevices;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using SmartAssembly.Attributes;
using System.Text;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Settings;
using static PacketParser.Entities.WebErrorLog;

#endregion

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    // [Serializable] is on Person.LoadSaveEnroll.cs
    [DoNotPruneType]
    public partial class Person : PersonBase
    {


        #region [ Methods ]

        #region [ GetAll ]

        /// <summary>
        /// همه پرسنل را از دیتابیس می خواند و بر می گرداند.
        /// </summary>
        /// <returns>لیست پرسنل برگردانده شده از دیتابیس</returns>
        public static async Task<List<Person>> GetAllBaseOnBiostarAsync()
        {
            // The CHARINDEX filter is inside a SQL line comment, so the query returns every Person
            // row ordered by Staff_NO. nameof only puts the type name into that commented text.
            var selectCmd = $@"
SELECT *
FROM [dbo].[Person]
--WHERE CHARINDEX('{nameof(TafsilBiostarModel)}', CONVERT (NVARCHAR (MAX), [LawyerInfo])) > 0 
ORDER BY Staff_NO";
            // CancellationToken.None is passed, so callers of this method cannot cancel the read.
            return await SelectPersonByQueryAsync(selectCmd, CancellationToken.None);
        }

        #endregion [ GetAll ]

        #region [ GetByCodeTafsil ]

        /// <summary>
        /// Calls the SelectByCodeTafsil stored procedure and maps each returned row through the
        /// synchronous LoadData. The result is an empty list when no row matches, not null.
        /// </summary>
        public static List<Person> GetByCodeTafsil(Int64 codeTafsil)
        {
            // The connection and command are created outside the try block and are not wrapped in
            // using, so they are closed only by the explicit Close calls on the success path.
            var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
            var cmd = new SqlCommand("SelectByCodeTafsil", conn);
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CodeTafsil", codeTafsil);
                conn.Open();
                // The reader is read forward once, and each row becomes its own Person.
                var reader = cmd.ExecuteReader();

                var list = new List<Person>();
                while (reader.Read())
                {
                    list.Add(LoadData(reader));
                }
                // The reader is closed before the connection because the reader holds the
                // connection open while it is active.
                reader.Close();
                conn.Close();
                return list;
            }
            catch (Exception ex)
            {
                // The empty message template means the log entry carries only the exception; throw
                // keeps the original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// لیست پرسنل از کش، با کدهای سخت افزاری
        /// </summary>
        /// <param name="personIds">شماره شناسائی پرسنل؛ خالی برای همه</param>
        /// <param name="token">Сancellation token</param>
        /// <returns>Task{list{Person}}</returns>
        public static async Task<List<Person>> GetAllAsync(List<int> personIds, CancellationToken token)
        {
            // An empty personIds loads every cached person, while a non-empty list loads only
            // those ids. A null list throws at the Count check and is logged and rethrown.
            try
            {
                var contextGuid = EntityCacheConfig.CacheInstance.ContextGuid;
                var cachedList = new List<Person>();
                // The context's cache is reset before every fetch, so each call reads the cache
                // state that follows the reset rather than what an earlier call left.
                CachePersons.GetCachePersons(contextGuid).Reset();
                if (personIds.Count > 0)
                {
                    cachedList = await CachePersons.GetCachePersons(contextGuid).GetAllAsync(personIds, token);
                }
                else
                {
                    // Either branch gives a cachedList that replaces the empty list created above.
                    cachedList = await CachePersons.GetCachePersons(contextGuid).GetAllAsync(token);
                }

                foreach (var person in cachedList)
                {
                    // Hardware codes are fetched one person at a time and only where they are
                    // still missing, so a list of 50 persons with no codes makes 50 sequential
                    // awaits.
                    if (person.hardWareCodes == null)
                    {
                        await person.SetHardWareCodesAsync(token);
                    }
                }
                return cachedList;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion [ GetByCodeTafsil ]

        #region [ GetById ]
        /// <summary>
        /// Gets the specified Person object based on the Id primary key
        /// آبجکت شخص انتخابی بر اساس شماره شناسائی
        /// </summary>
        /// <param name="pId">شماره شناسائی شخص</param>
        /// <param name="token">Сancellation token</param>
        /// <returns>Task{Person}</returns>
        ///<call>GetById(Int32 id)</call>
        public static async Task<Person> GetByIdAsync(Int32 pId, CancellationToken token)
        {
            try
            {
                // The lookup goes through the cache for the current context only, not through a
                // direct database query.
                var person = await CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).GetByIdAsync(pId, token);
                if (person == null)
                {
                    // A missing id yields null rather than an exception, so callers must check for
                    // null.
                    return null;
                }
                // Persons whose hardWareCodes is already set are returned as they are, without a
                // refresh.
                if (person.hardWareCodes == null)
                {
                    await person.SetHardWareCodesAsync(token);
                }

                return person;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public static async Task<Person> GetAsync(Guid guid, CancellationToken token)
        {
            try
            {
                // The 100 ms delay is not given the token, so it always runs in full. Cancellation
                // is only seen in the check after it, and it returns null instead of throwing.
                await Task.Delay(100);
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                Person person = null;
                // Guid.Empty skips the cache lookup completely, so it falls through to the null
                // return below.
                if (guid != Guid.Empty)
                {
                    person = await CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).GetByGuidAsync(guid, token);
                }

                // A null here covers both an empty guid and a guid that is not in the cache.
                if (person == null)
                {
                    return null;
                }
                if (person.hardWareCodes == null)
                {
                    await person.SetHardWareCodesAsync(token);
                }
                return person;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetByCodeTafsilAsync(Int64 CodeTafsil, CancellationToken token)
        {
            try
            {
                // The same delay-then-check pattern as GetAsync(Guid), with 10 ms; a cancelled
                // token gives null, not OperationCanceledException.
                await Task.Delay(10);
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                // Despite its name, list holds a single Person, or null when no cached person has
                // this CodeTafsil.
                var list = await CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).GetByCodeTafsilAsync(CodeTafsil, token);
                if (list == null)
                {
                    return null;
                }
                // list is already known to be non-null here, so this only tests whether
                // hardWareCodes still needs loading.
                if (list?.hardWareCodes == null)
                {
                    await list.SetHardWareCodesAsync(token);
                }
                return list;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<Person> GetAsync(Person person, CancellationToken token)
        {
            try
            {
                // The fallback result is a new Person that carries only the requested Id. It is
                // returned when no row matches, so callers get a mostly empty object rather than
                // null.
                var sp = new Person
                {
                    _Id = person.Id
                };

                // Columns are listed in the fixed order that ordinal-based mapping relies on. The
                // row must match the Id and either contain the caller's _Guid text anywhere in
                // LawyerInfo or have LawyerInfo null. Both values are placed into the SQL text
                // itself, not passed as parameters.
                var selectCmd = $@"
SELECT  [ID]
      ,[Name],[L_name],[F_name],[Ename],[El_name],[EF_name]
      ,[Work_St],[EWork_St]
      ,[PersonNO],[STAFF_NO],[CodeM],[CodeT]
      ,[Birth_father],[Birth_certificateNo],[Birth_Date],[Birth_Date_Sh],[Birth_Place],[Father_cod_melli]
      ,[R_Name],[R_L_name],[R_F_name],[R_Ename],[R_El_name],[R_EF_name]
      ,[IsDead],[Enm_LanguageID],[Enm_GenderID],[Comp_Code],[Comp_Name]
      ,[Enm_ClassID],[Enm_MarriageID],[Enm_ChildrenID]
      ,[cod_melli],[B_Date_Time],[B_Date],[B_Date_Sh],[Email],[Tel],[NativeOrLocal],[TwoYearWarPartID]
      ,[TwoYearWarPartPercent],[NextInsuranceDate],[PersonStatus]
      ,[HasDrivingLicense],[DrivingLicenseNumber],[CarInsuranceExpireDate]
      ,[AuthorityStatus],[ChangeAuthStatus],[AuthExpDate],[BaseImageID],[BasePersonTypeID]
      ,[EnmAuthTolyID],[EnmBaseProvinceID],[EnmReligionID]
      ,[EnmTypeTypeID],[Name_Namayande],[Nat_cod_Namayande]
      ,[GrdShamsi]
      ,[WorkLocationId],[BaseCityID],[EnmBaseStateID],[EnmChildrenID],[EnmPostPostID]
      ,[EnmRequestStatusID],[EnmStructID],[EnmSupervisorID]
      ,[EnrolledStationId],[EntityDetail],[EntityID]
      ,[IdentifyDocID],[IdentityIsOk],[LawyerInfo],[LogDate]
      ,[Mob],[NAT_cod],[NameCity],[NodeAddress],[OfficialImage],[St],[SupervisorId],[SupervisorIdOld],[Tel_f],[Tel_m]
      ,[TypeName],[WorkFlag],[WorkOrder],[godparent],[godparent_idcode],[idcode],[idcode_home]
      ,[m_name],[m_name_k],[pass],[passportNo],[pic_id],[pic_idcode],[sh_enlistment],[shomarehsanad],[sibil] ,[cod_melli_Marrid_Wife],[AreaNo],[EconomicalCode],[RegNo],[PostalCode],[HomeAddress],[EmergencyTel]
  FROM [dbo].[Person]
  WHERE [ID] = {person.Id}
  AND (LawyerInfo like '%{person._Guid}%' or [LawyerInfo] is null)";
                var lst = new List<Person>();
                lst = await SelectPersonByQueryAsync(selectCmd, token);
                // The query already filters on ID, so this picks the first returned row with that
                // Id, or null when none came back.
                var selected = lst.FirstOrDefault(c => c.Id == person.Id);
                if (selected != null)
                {

                    // When a row is found, the loaded Person replaces the stub completely,
                    // including its Id.
                    sp = selected;
                    if (sp.hardWareCodes == null)
                    {
                        await sp.SetHardWareCodesAsync(token);
                    }
                }
                // The method returns either the database row with hardware codes filled in, or the
                // Id-only stub.
                return sp;
            }
            catch (Exception ex)
            {
                // Unlike the other getters, this overload logs the failure and returns null
                // instead of rethrowing. A null person argument or a cancelled token also ends
                // here as a null result.
                ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static async Task<Person> GetAsync(string personNo, long deviceNo, CancellationToken token = default)
        {
            try
            {
                Person item = null;
                // using declarations dispose the connection, command and reader when the method
                // exits, even on an exception.
                using var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
                using var cmd = new SqlCommand("[sp_Person_SelectByPersonNo_DeviceNo]", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PersonNo", personNo);
                cmd.Parameters.AddWithValue("@DeviceNo", deviceNo);
                await conn.OpenAsync(token);
                using var reader = await cmd.ExecuteReaderAsync(token);
                // If the procedure returns several rows, each one is loaded in turn and only the
                // last is kept. With no rows, item stays null.
                while (await reader.ReadAsync(token))
                {
                    token.ThrowIfCancellationRequested();
                    // The cache context passed here becomes the new Person's context, and
                    // LoadDataAsync also loads enrollment data for every row it reads.
                    item = await LoadDataAsync(EntityCacheConfig.CacheInstance.ContextGuid, reader);
                }
                reader.Close();
                conn.Close();

                // Hardware codes are only fetched for a found person; a null result is returned as
                // it is.
                if (item != null && item.hardWareCodes == null)
                {
                    await item.SetHardWareCodesAsync(token);
                }

                return item;
            }
            catch (Exception ex)
            {
                // Errors, including cancellation, are recorded through ErrorLogInstance and then
                // rethrown to the caller.
                ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        #endregion [ GetById ]

        #region [ IsFldarValid ]
        /// <summary>
        /// Runs sp_IS_FELDAR_LIST_VALID with codeM and codeT only; id is not sent to the procedure.
        /// The result is the integer in the first column of the last row, or 0 if the procedure
        /// returns no rows.
        /// </summary>
        public static int IsFldarValid(int id, Int64 codeM, Int64 codeT)
        {
            var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
            var cmd = new SqlCommand("sp_IS_FELDAR_LIST_VALID", conn);
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CodeMoein", codeM);
                cmd.Parameters.AddWithValue("@CodeTafsil", codeT);
                conn.Open();
                var reader = cmd.ExecuteReader();
                int count = 0;
                // Each row overwrites count, so for results 3 and then 5 the method returns 5.
                while (reader.Read())
                {
                    count = reader.GetInt32(0);
                }
                reader.Close();
                conn.Close();
                return count;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// منحصر به فرد بودن شماره پرسنلی
        /// </summary>
        public static async Task<int> IsPersonalNumberValidAsync(int id, Int64 codeM, Int64 codeT, CancellationToken token)
        {
            try
            {
                // Counts active persons (St = 'True') other than id that share this CodeMoein and
                // CodeTafsil. 0 means the pair is free for id; any larger number is how many
                // active rows already use it.
                using var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
                using var cmd = new SqlCommand("", conn);
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@CodeMoein", codeM);
                cmd.Parameters.AddWithValue("@CodeTafsil", codeT);

                // For id 5, if an active row with id 7 already has the same codes, the count is 1.
                // Excluding the record's own id lets an existing record be saved again without
                // counting itself.
                cmd.CommandText = "Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";
                // The wrapped query has the form Select isnull((Select Count(*) ...),0), so the
                // scalar is always a number.
                cmd.CommandText = "Select isnull((" + cmd.CommandText + "),0)";
                await conn.OpenAsync(token);
                var result = await cmd.ExecuteScalarAsync(token);
                // The scalar is turned into a string and then parsed back into an int below.
                string res = result.ToString();
                conn.Close();
                // int.Parse works here because the wrapped query always returns a whole-number
                // count.
                var count = int.Parse(res);
                return count;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so only real failures reach the error
                // log.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Sends val, codeM and codeT as strings to sp_IsPersonalNumberValid and returns its first
        /// scalar as a bool. The exact meaning of true depends on that procedure.
        /// </summary>
        public static async Task<bool> IsPersonalNumberValidAsync(string val, string codeM, string codeT, CancellationToken token)
        {
            try
            {
                using var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
                using var cmd = new SqlCommand("[sp_IsPersonalNumberValid]", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@persNo", val);
                cmd.Parameters.AddWithValue("@codeM", codeM);
                cmd.Parameters.AddWithValue("@codeT", codeT);

                await conn.OpenAsync(token);
                var result = await cmd.ExecuteScalarAsync(token);
                // If the procedure returns no row, ExecuteScalar gives null and this ToString call
                // throws; the exception is logged and rethrown below.
                string res = result.ToString();
                conn.Close();
                // bool.Parse accepts "True" or "False" in any letter case, which is what a SQL bit
                // value produces through ToString. Any other text throws FormatException.
                var count = bool.Parse(res);
                return count;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// منحصر به فرد بودن شماره پرسنلی
        /// </summary>
        public static async Task<int> IsPersonIdValidAsync(int id, Int64 codeM, Int64 codeT, CancellationToken token)
        {
            // This method has no try/catch, so connection, SQL and parse errors reach the caller
            // without being logged here.
            using var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
            using var cmd = new SqlCommand("", conn);
            cmd.Parameters.AddWithValue("@ID", id);
            cmd.Parameters.AddWithValue("@CodeMoein", codeM);
            cmd.Parameters.AddWithValue("@CodeTafsil", codeT);

            // Unlike IsPersonalNumberValidAsync(int, ...), this matches the same ID instead of
            // excluding it. It counts whether the active record with this id still carries the
            // given CodeMoein and CodeTafsil pair.
            cmd.CommandText = "Select Count(*) from Person Where CodeMoein = @CodeMoein and CodeTafsil = @CodeTafsil and ( ID = @ID) and St = 'True'";
            cmd.CommandText = "Select isnull((" + cmd.CommandText + "),0)";
            await conn.OpenAsync(token);
            var result = await cmd.ExecuteScalarAsync(token);
            var res = result.ToString();
            conn.Close();
            // For an id whose active row has both codes, the count is 1; for an id that is
            // inactive or has other codes, it is 0.
            var count = int.Parse(res);
            return count;
        }

        #endregion [ IsFldarValid ]

        #region [ IsNationalCodeValid ]

        /// <summary>
        /// منحصر به فرد بودن کد ملی
        /// </summary>
        public static int IsNationalCodeValid(int id, string nationalCode)
        {
            // Counts active persons other than id that have the same NationalCode. 0 means the
            // code is not used by any other active record.
            var conn = new SqlConnection(Extensions.GetSqlConnectionString(EntityCacheConfig.CacheInstance.ContextGuid));
            var cmd = new SqlCommand("", conn);
            try
            {
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@NationalCode", nationalCode);

                // The query runs on the NationalCode column with id excluded, so updating a record
                // with its own unchanged code counts 0.
                cmd.CommandText = "Select Count(*) from Person Where NationalCode = @NationalCode and ( ID <> @ID)  and St = 'True'";
                cmd.CommandText = "Select isnull((" + cmd.CommandText + "),0)";
                conn.Open();
                var result = cmd.ExecuteScalar();
                string res = result.ToString();
                conn.Close();
                // The isnull wrapper guarantees a numeric scalar, so parsing cannot see DBNull.
                var count = int.Parse(res);
                return count;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        #endregion [ IsNationalCodeValid ]

        #region [ LoadData ]

        /// <summary>
        /// بارگذاری قرائت شده در اسکیمای یک آبجکت شخص
        /// </summary>
        /// <param name="cacheInstanceContextGuid"></param>
        /// <param name="reader">اسکیمای قرائت شده دیتابیس پرسنلی</param>
        /// <returns>آبجکت بارگذاری شده</returns>
        /// <call>LoadData(Int32 cacheInstanceContextGuid, IDataReader reader)</call>
        public static async Task<Person> LoadDataAsync(Guid cacheInstanceContextGuid, IDataReader reader)
        {
            // Fields are read by ordinal, so the reader's column order must match the column list
            // in GetAsync(Person). For each column, a null value becomes the default shown in its
            // else branch.
            var item = new Person(cacheInstanceContextGuid);
            // A null ID becomes 0, which is never a real row id but lets the rest of the mapping
            // continue.
            if (!reader.IsDBNull(0)) { item._Id = reader.GetInt32(0); } else { item._Id = 0; }
            if (!reader.IsDBNull(1)) { item._Name = reader.GetString(1).Trim(); } else { item._Name = string.Empty; }
            if (!reader.IsDBNull(2)) { item._LastName = reader.GetString(2).Trim(); } else { item._LastName = string.Empty; }
            if (!reader.IsDBNull(3)) { item._FirstName = reader.GetString(3).Trim(); } else { item._FirstName = string.Empty; }
            if (!reader.IsDBNull(4)) { item._EName = reader.GetString(4).Trim(); } else { item._EName = string.Empty; }
            if (!reader.IsDBNull(5)) { item._PersianName = reader.GetString(5).Trim(); } else { item._PersianName = string.Empty; }
            if (!reader.IsDBNull(6)) { item._EFirstName = reader.GetString(6).Trim(); } else { item._EFirstName = string.Empty; }
            if (!reader.IsDBNull(7)) { item._WorkSt = reader.GetString(7).Trim(); } else { item._WorkSt = string.Empty; }
            if (!reader.IsDBNull(8)) { item._EWorkSt = reader.GetString(8).Trim(); } else { item._EWorkSt = string.Empty; }
            // Identifier text fields such as PersonNO and Staff_NO become null when missing, while
            // name fields become an empty string. Callers therefore see different empty values for
            // different fields.
            if (!reader.IsDBNull(9)) { item._PersonNO = reader.GetString(9).Trim(); } else { item._PersonNO = null; }
            if (!reader.IsDBNull(10)) { item._Staff_NO = reader.GetString(10).Trim(); } else { item._Staff_NO = null; }
            if (!reader.IsDBNull(11)) { item._CodeM = reader.GetInt64(11); } else { item._CodeM = 0; }
            if (!reader.IsDBNull(12)) { item._CodeT = reader.GetInt64(12); } else { item._CodeT = 0; }
            if (!reader.IsDBNull(13)) { item._BirthFather = reader.GetString(13).Trim(); } else { item._BirthFather = null; }
            if (!reader.IsDBNull(14)) { item._BirthCertificateNo = reader.GetString(14).Trim(); } else { item._BirthCertificateNo = null; }
            // 1753-01-01 is the lowest value SQL Server's datetime type can store, and it is used
            // here as the missing-date value.
            if (!reader.IsDBNull(15)) { item._BirthDate = reader.GetDateTime(15); } else { item._BirthDate = new DateTime(1753, 1, 1); }
            if (!reader.IsDBNull(16)) { item._BirthDateSh = reader.GetString(16).Trim(); } else { item._BirthDateSh = null; }
            if (!reader.IsDBNull(17)) { item._BirthPlace = reader.GetString(17).Trim(); } else { item._BirthPlace = null; }
            // Ordinal 18 (Father_cod_melli in the select list) is not read, so the mapping goes on
            // at 19.
            if (!reader.IsDBNull(19)) { item._RPersianName = reader.GetString(19).Trim(); } else { item._RPersianName = string.Empty; }
            if (!reader.IsDBNull(20)) { item._RLastName = reader.GetString(20).Trim(); } else { item._RLastName = string.Empty; }
            if (!reader.IsDBNull(21)) { item._RFirstName = reader.GetString(21).Trim(); } else { item._RFirstName = string.Empty; }
            if (!reader.IsDBNull(22)) { item._REName = reader.GetString(22).Trim(); } else { item._REName = string.Empty; }
            if (!reader.IsDBNull(23)) { item._REPersianName = reader.GetString(23).Trim(); } else { item._REPersianName = string.Empty; }
            if (!reader.IsDBNull(24)) { item._REFirstName = reader.GetString(24).Trim(); } else { item._REFirstName = string.Empty; }
            if (!reader.IsDBNull(25)) { item._IsDead = reader.GetBoolean(25); } else { item._IsDead = false; }
            // Several enum-style ids fall back to 1 when null, while others below fall back to 0
            // or other fixed values. Each default is taken as written and should be kept when
            // columns are added.
            if (!reader.IsDBNull(26)) { item._EnmLanguageID = reader.GetInt32(26); } else { item._EnmLanguageID = 1; }
            if (!reader.IsDBNull(27)) { item._EnmGenderID = reader.GetInt32(27); } else { item._EnmGenderID = 1; }
            if (!reader.IsDBNull(28)) { item._CompCode = reader.GetInt32(28); } else { item._CompCode = 0; }
            if (!reader.IsDBNull(29)) { item._CompName = reader.GetString(29).Trim(); } else { item._CompName = string.Empty; }
            if (!reader.IsDBNull(30)) { item._EnmClassID = reader.GetInt32(30); } else { item._EnmClassID = 1; }
            if (!reader.IsDBNull(31)) { item._EnmMarriageID = reader.GetInt32(31); } else { item._EnmMarriageID = 1; }
            if (!reader.IsDBNull(32)) { item._EnmChildrenID = reader.GetInt32(32); } else { item._EnmChildrenID = 1; }
            if (!reader.IsDBNull(33)) { item._CodeMelli = reader.GetString(33).Trim(); } else { item._CodeMelli = string.Empty; }
            if (!reader.IsDBNull(34)) { item._BDateTime = reader.GetString(34).Trim(); } else { item._BDateTime = string.Empty; }
            if (!reader.IsDBNull(35)) { item._BDate = reader.GetString(35).Trim(); } else { item._BDate = string.Empty; }
            if (!reader.IsDBNull(36)) { item._BDateSh = reader.GetString(36).Trim(); } else { item._BDateSh = string.Empty; }
            if (!reader.IsDBNull(37)) { item._Email = reader.GetString(37).Trim(); } else { item._Email = string.Empty; }
            if (!reader.IsDBNull(38)) { item._Tel = reader.GetString(38).Trim(); } else { item._Tel = string.Empty; }
            if (!reader.IsDBNull(39)) { item._NativeOrLocal = reader.GetString(39).Trim(); } else { item._NativeOrLocal = string.Empty; }
            if (!reader.IsDBNull(40)) { item._TwoYearWarPartID = reader.GetInt32(40); } else { item._TwoYearWarPartID = 1; }
            if (!reader.IsDBNull(41)) { item._TwoYearWarPartPercent = reader.GetString(41).Trim(); } else { item._TwoYearWarPartPercent = string.Empty; }
            if (!reader.IsDBNull(42)) { item._NextInsuranceDate = reader.GetString(42).Trim(); } else { item._NextInsuranceDate = string.Empty; }
            if (!reader.IsDBNull(43)) { item._PersonStatus = reader.GetInt32(43); } else { item._PersonStatus = 1; }
            if (!reader.IsDBNull(44)) { item._HasDrivingLicense = reader.GetBoolean(44); } else { item._HasDrivingLicense = false; }
            if (!reader.IsDBNull(45)) { item._DrivingLicenseNumber = reader.GetString(45).Trim(); } else { item._DrivingLicenseNumber = string.Empty; }
            if (!reader.IsDBNull(46)) { item._CarInsuranceExpireDate = reader.GetString(46).Trim(); } else { item._CarInsuranceExpireDate = string.Empty; }
            if (!reader.IsDBNull(47)) { item._AuthorityStatus = reader.GetInt32(47); } else { item._AuthorityStatus = 1; }
            if (!reader.IsDBNull(48)) { item._ChangeAuthStatus = reader.GetString(48).Trim(); } else { item._ChangeAuthStatus = string.Empty; }
            if (!reader.IsDBNull(49)) { item._AuthExpDate = reader.GetString(49).Trim(); } else { item._AuthExpDate = string.Empty; }
            if (!reader.IsDBNull(50)) { item._BaseImageID = reader.GetInt32(50); } else { item._BaseImageID = 0; }
            if (!reader.IsDBNull(51)) { item._BasePersonTypeID = reader.GetInt32(51); } else { item._BasePersonTypeID = 1; }
            if (!reader.IsDBNull(52)) { item._EnmAuthTolyID = reader.GetInt32(52); } else { item._EnmAuthTolyID = 14; }
            if (!reader.IsDBNull(53)) { item._EnmBaseProvinceID = reader.GetInt32(53); } else { item._EnmBaseProvinceID = 0; }
            if (!reader.IsDBNull(54)) { item._EnmReligionID = reader.GetInt32(54); } else { item._EnmReligionID = 0; }
            if (!reader.IsDBNull(55)) { item._EnmTypeTypeID = reader.GetInt32(55); } else { item._EnmTypeTypeID = 1; }
            if (!reader.IsDBNull(56)) { item._NameNamayande = reader.GetString(56).Trim(); } else { item._NameNamayande = string.Empty; }
            if (!reader.IsDBNull(57)) { item._NatCodNamayande = reader.GetString(57).Trim(); } else { item._NatCodNamayande = null; }
            if (!reader.IsDBNull(58)) { item._GrdShamsi = reader.GetString(58).Trim(); } else { item._GrdShamsi = string.Empty; }
            if (!reader.IsDBNull(59)) { item._WorkLocationId = reader.GetInt32(59); } else { item._WorkLocationId = 0; }
            if (!reader.IsDBNull(60)) { item._BaseCityID = reader.GetInt32(60); } else { item._BaseCityID = 0; }
            if (!reader.IsDBNull(61)) { item._EnmBaseStateID = reader.GetInt32(61); } else { item._EnmBaseStateID = 0; }
            if (!reader.IsDBNull(62)) { item._EnmChildrenID = reader.GetInt32(62); } else { item._EnmChildrenID = 0; }
            // Null EnmPostPostID and EnmStructID become -999, not 0, so code that checks for unset
            // values must test for that number.
            if (!reader.IsDBNull(63)) { item._EnmPostPostID = reader.GetInt32(63); } else { item._EnmPostPostID = -999; }
            if (!reader.IsDBNull(64)) { item._EnmRequestStatusID = reader.GetInt32(64); } else { item._EnmRequestStatusID = 0; }
            if (!reader.IsDBNull(65)) { item._EnmStructID = reader.GetInt32(65); } else { item._EnmStructID = -999; }
            if (!reader.IsDBNull(66)) { item._EnmSupervisorID = reader.GetInt32(66); } else { item._EnmSupervisorID = 0; }
            if (!reader.IsDBNull(67)) { item._EnrolledStationId = reader.GetInt32(67); } else { item._EnrolledStationId = 1; }
            if (!reader.IsDBNull(68)) { item._EntityDetail = reader.GetString(68).Trim(); } else { item._EntityDetail = string.Empty; }
            if (!reader.IsDBNull(69)) { item._EntityID = reader.GetInt64(69); } else { item._EntityID = 0; }
            if (!reader.IsDBNull(70)) { item._IdentifyDocID = reader.GetInt32(70); } else { item._IdentifyDocID = 0; }
            if (!reader.IsDBNull(71)) { item._IdentityIsOk = reader.GetBoolean(71); } else { item._IdentityIsOk = false; }
            // Column 72 is LawyerInfo in the select list, but by default its text goes into
            // _ShowRoomInfo, and _LawyerInfo is not set when the column is null.
            if (!reader.IsDBNull(72))
            {
                item._ShowRoomInfo = reader.GetString(72).Trim();

                //for priod 30 Jan To 13 March 2023
                if (item._ShowRoomInfo.Contains("BiostarId"))
                {
                    // Text that contains "BiostarId" is moved to _LawyerInfo and _ShowRoomInfo is
                    // cleared, so a single value never fills both fields.
                    item._LawyerInfo = item._ShowRoomInfo;
                    item._ShowRoomInfo = null;
                }
            }
            else { item._ShowRoomInfo = null; }
            if (!reader.IsDBNull(73)) { item._LogDate = reader.GetDateTime(73); } else { item._LogDate = new DateTime(1753, 1, 1); }
            // When Mob is null, it falls back to whatever _Mobile holds on the new item, and to an
            // empty string when that is blank.
            if (!reader.IsDBNull(74)) { item._Mob = reader.GetString(74).Trim(); } else { item._Mob = string.IsNullOrWhiteSpace(item._Mobile) ? "" : item._Mobile; }
            if (!reader.IsDBNull(75)) { item._NatCod = reader.GetString(75).Trim(); } else { item._NatCod = null; }
            if (!reader.IsDBNull(76)) { item._NameCity = reader.GetString(76).Trim(); } else { item._NameCity = null; }
            if (!reader.IsDBNull(77)) { item._NodeAddress = reader.GetString(77).Trim(); } else { item._NodeAddress = string.Empty; }
            if (!reader.IsDBNull(78)) { item._OfficialImage = reader.GetString(78).Trim(); } else { item._OfficialImage = string.Empty; }
            // A null St is read as active (true). That differs from the SQL checks above, which
            // only count rows where St is 'True'.
            if (!reader.IsDBNull(79)) { item._St = reader.GetBoolean(79); } else { item._St = true; }
            if (!reader.IsDBNull(80)) { item._SupervisorId = reader.GetInt32(80); } else { item._SupervisorId = 0; }
            if (!reader.IsDBNull(81)) { item._SupervisorIdOld = reader.GetInt32(81); } else { item._SupervisorIdOld = 0; }
            if (!reader.IsDBNull(82)) { item._Tel_f = reader.GetString(82).Trim(); } else { item._Tel_f = string.Empty; }
            if (!reader.IsDBNull(83)) { item._Tel_m = reader.GetString(83).Trim(); } else { item._Tel_m = string.Empty; }
            if (!reader.IsDBNull(84)) { item._TypeName = reader.GetString(84).Trim(); } else { item._TypeName = string.Empty; }
            if (!reader.IsDBNull(85)) { item._WorkFlag = reader.GetInt16(85); } else { item._WorkFlag = 0; }
            if (!reader.IsDBNull(86)) { item._WorkOrder = reader.GetInt32(86); } else { item._WorkOrder = 0; }
            if (!reader.IsDBNull(87)) { item._godparent = reader.GetString(87).Trim(); } else { item._godparent = string.Empty; }
            if (!reader.IsDBNull(88)) { item._godparent_idcode = reader.GetString(88).Trim(); } else { item._godparent_idcode = string.Empty; }
            if (!reader.IsDBNull(89)) { item._idcode = reader.GetString(89).Trim(); } else { item._idcode = string.Empty; }
            if (!reader.IsDBNull(90)) { item._idcode_home = reader.GetString(90).Trim(); } else { item._idcode_home = string.Empty; }
            if (!reader.IsDBNull(91)) { item._m_name = reader.GetString(91).Trim(); } else { item._m_name = string.Empty; }
            if (!reader.IsDBNull(92)) { item._m_name_k = reader.GetString(92).Trim(); } else { item._m_name_k = string.Empty; }
            if (!reader.IsDBNull(93)) { item._pass = reader.GetString(93).Trim(); } else { item._pass = string.Empty; }
            if (!reader.IsDBNull(94)) { item._passportNo = reader.GetString(94).Trim(); } else { item._passportNo = string.Empty; }
            if (!reader.IsDBNull(95)) { item._pic_id = reader.GetInt32(95); } else { item._pic_id = 0; }
            if (!reader.IsDBNull(96)) { item._pic_idcode = reader.GetString(96).Trim(); } else { item._pic_idcode = string.Empty; }
            if (!reader.IsDBNull(97)) { item._sh_enlistment = reader.GetString(97).Trim(); } else { item._sh_enlistment = string.Empty; }
            if (!reader.IsDBNull(98)) { item._shomarehsanad = reader.GetString(98).Trim(); } else { item._shomarehsanad = string.Empty; }
            if (!reader.IsDBNull(99)) { item._sibil = reader.GetString(99).Trim(); } else { item._sibil = string.Empty; }
            if (!reader.IsDBNull(100)) { item._cod_melli_Marrid_Wife = reader.GetString(100).Trim(); } else { item._cod_melli_Marrid_Wife = string.Empty; }

            if (!reader.IsDBNull(101)) { item._AreaNo = reader.GetString(101).Trim(); } else { item._AreaNo = string.Empty; }
            if (!reader.IsDBNull(102)) { item._EconomicalCode = reader.GetString(102).Trim(); } else { item._EconomicalCode = string.Empty; }
            if (!reader.IsDBNull(103)) { item._RegNo = reader.GetString(103).Trim(); } else { item._RegNo = string.Empty; }
            if (!reader.IsDBNull(104)) { item._PostalCode = reader.GetString(104).Trim(); } else { item._PostalCode = string.Empty; }
            if (!reader.IsDBNull(105)) { item._HomeAddress = reader.GetString(105).Trim(); } else { item._HomeAddress = string.Empty; }
            if (!reader.IsDBNull(106)) { item._EmergencyTel = reader.GetString(106).Trim(); } else { item._EmergencyTel = string.Empty; }

            // A blank or whitespace-only AuthExpDate becomes the string "0", so readers of this
            // field never see an empty value.
            if (string.IsNullOrWhiteSpace(item._AuthExpDate))
            {
                item._AuthExpDate = "0";
            }

            try
            {
                // Enrollment data is loaded with no cancellation token. A failure here is logged
                // and rethrown, so the item is not returned without its enrollment data.
                await item.SetEnrollDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return item;
        }

        #endregion

        #region [ SetEnrollDataAsync ]

        /// <summary>
        /// تنظیم لیست قالب های کارت پرسنلی
        /// </summary>
        ///<call>async SetEnrollDataAsync()</call>
        public async Task SetEnrollDataAsync(CancellationToken token = default)
        {
            try
            {
                // The enrollment lookup takes a list of ids, so this person's Id is wrapped in a
                // one-item list.
                var list = new List<int>() { Id };
                // The enrollment manager is taken from
                // EntityCacheConfig.CacheInstance.ContextGuid, the current global context, not
                // from the guid given to the Person constructor.
                var col = await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(list, token);
                // SetEnrollDataObj receives the fetched collection and applies it to this
                // instance; the local references are then dropped.
                SetEnrollDataObj(col);
                col = null;
                list = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #endregion [ Methods ]


    }
}
