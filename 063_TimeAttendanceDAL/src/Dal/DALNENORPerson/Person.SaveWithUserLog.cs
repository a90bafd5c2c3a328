/*
 * Loads, saves and deletes person records in SQL Server, and keeps derived data for each Person
 * instance in lazily filled fields. Lookups by id, guid or CodeTafsil go through the per-context
 * CachePersons cache. Lookup by device and person number runs a stored procedure and maps the row
 * with LoadDataAsync. After any lookup, hardware codes are filled in if they are still null.
 * SaveAsync and DeleteAsync write through stored procedures, record a user log entry and then
 * reset the person cache. Enroll data is held both as a JSON string and as its deserialized list,
 * and each async method logs any exception and rethrows it.
 */
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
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
	/*
	===============================
	نوع پرسن
	==============================
	*/
	[Serializable]
	[DoNotPruneType]
	public partial class Person : PersonBase
	{
		/// <summary>
		/// Static event whose handlers return a Task; because it is static, subscribers are not
		/// tied to any single Person instance.
		/// </summary>
		public static event Func<Task> OnServerStatusChanged;
		/*
		===============================
		تنظیم شماره های سخت افزاری
		==============================
		*/
		public async Task SetHardWareCodesAsync(CancellationToken token = default)
		{
			try
			{
				// Cancellation here returns quietly without throwing, so callers cannot tell a
				// cancelled call from one that loaded nothing.
				if (token.IsCancellationRequested) return;
				// SaveAsync treats an Id of zero or below as a record not yet inserted, so no
				// hardware codes exist to fetch for it.
				if (Id > 0)
				{
                    // The codes are fetched once per instance; any non-null value, even an empty
                    // one, stops later reloads.
                    if(hardWareCodes == null)
                    {
						// Uses this instance's ContextGuid, unlike GetGroupNameAsync and
						// SaveAsync, which use the global cache context.
						hardWareCodes = await HardwareCodeCus.GetAsync(this.ContextGuid, Id, token);
					}
                }
            }
            catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
		/*
		===============================
		دریافت نام گروه
		==============================
		*/
		public async Task<string> GetGroupNameAsync(CancellationToken token = default)
		{
			try
			{
				// The name is fetched on first use and then cached; later calls return the stored
				// value whatever GroupId holds at that time.
				if (_groupName == null)
				{
					// The group is read with the global EntityCacheConfig context rather than this
					// instance's ContextGuid.
					var xclc = await PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, GroupId, token);
					_groupName = xclc.Name;
				}
                return _groupName;
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
      
        /*
      ===============================
      دریافت شناسه های انگشت بصورت رشته ای
      ==============================
      */
        public async Task<string> GetStrEnrollDatasAsync( CancellationToken token)
        {
			try
			{
				// Null means not loaded yet. LoadEnrollDataAsync returns "" when there is no row
				// or the column is NULL, and that counts as loaded.
				if (_strEnrollDatas == null)
				{
					_strEnrollDatas = await LoadEnrollDataAsync(token);
				}
				return _strEnrollDatas;
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
        }
        /*
        ===============================
        تنظیم مقدار شناسه های جاری برای انگشت
        ==============================
        */
        public void SetStrEnrollDatas(string value)
        {
            // Only the string form changes here; a list already held in _enrollDataObj is left as
            // it was.
            _strEnrollDatas = value;
        }
        /*
        ===============================
        دریافت وضعیت شناسه های انگشت
        ==============================
        */
        public async Task<System.Collections.Generic.List<EnrollData>> GetEnrollDataObjAsync(CancellationToken token)
        {
			try
			{
				// Deserializing an empty string gives null, so for a person without enroll data
				// this field stays null and the string is read again on the next call.
				if (_enrollDataObj == null)
				{
					var schar = await GetStrEnrollDatasAsync(token);
					_enrollDataObj = JsonConvert.DeserializeObject<System.Collections.Generic.List<EnrollData>>(schar);
				}
                return _enrollDataObj;
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
        }
        /*
        ===============================
        تنظیم وضعیت شناسه های انگشت
        ==============================
        */
        public void SetEnrollDataObj(System.Collections.Generic.List<EnrollData> value)
        {
            // Sets both forms together so the string is always the JSON of the list; a null list,
            // for example, is stored as the text "null".
            _enrollDataObj = value;
            SetStrEnrollDatas(JsonConvert.SerializeObject(_enrollDataObj));
        }

        public byte[] ServerStatusImage
        {
            get
            {
                // Delivered and DirectDelivery share one icon, and any status not listed below
                // falls through to the "none" image.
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
                }
                return ImageResourceManager.ServerStatusNone;
            }
        }
        /*
		===============================
		دریافت اطلاعات شخص با شماره شناسایی
		پارامتر ورودی: : شماره شناسایی
		پارامتر خروجی: شخص
		==============================
		*/
        public static async Task<Person> GetAsync(string contextGuid, int pId, CancellationToken token = default)
        {
            try
            {
                // The cache returns null for an unknown id; the null is passed on to the caller
                // unchanged.
                var xret = await CachePersons.GetCachePersons(contextGuid).GetByIdAsync(pId, token);
                if (xret == null) return null;
                // Cached persons may have been built without hardware codes, so they are filled in
                // before the person is returned.
                if (xret.hardWareCodes == null) await xret.SetHardWareCodesAsync(token);

                return xret;
            }
            catch (Exception xex)
            {
                Log.Error(xex, "");
                throw;
            }
        }

        /*
        ===============================
        دریافت اطلاعات شخص با شناسه سراسری
        پارامتر ورودی: : شناسه سراسری
        پارامتر خروجی: شخص
        ==============================
        */
        public static async Task<Person> GetAsync(string contextGuid, Guid guid, CancellationToken token)
        {
            try
            {
                // The fixed pause is not given the token, so cancellation is only noticed after it
                // ends, and the call then returns null.
                await Task.Delay(100);
                if (token.IsCancellationRequested) return null;
                Person ret = null;
                // Guid.Empty short-circuits to null without touching the cache.
                if (guid != Guid.Empty)
                    ret = await CachePersons.GetCachePersons(contextGuid).GetByGuidAsync(guid, token);

                if (ret == null) return null;
                if (ret.hardWareCodes == null) await ret.SetHardWareCodesAsync(token);

                return ret;
            }
            catch (Exception xex)
            {
                Log.Error(xex, "");
                throw;
            }
        }
        /*
		===============================
		دریافت اطلاعات شخص با codetafsil
		پارامتر ورودی: : کدتفضیلی
		پارامتر خروجی: شخص
		==============================
		*/
        public static async Task<Person> GetAsync(string contextGuid, long CodeTafsil, CancellationToken token = default)
        {
            try
            {
                // Same pattern as the guid lookup: a short uncancellable pause, then a null result
                // if the token is already cancelled.
                await Task.Delay(10);
                if (token.IsCancellationRequested) return null;
                var xret = await CachePersons.GetCachePersons(contextGuid).GetByCodeTafsilAsync(CodeTafsil, token);
                if (xret == null) return null;
                if (xret?.hardWareCodes == null) await xret.SetHardWareCodesAsync(token);

                return xret;
            }
            catch (Exception xex)
            {
                Log.Error(xex, "");
                throw;
            }
        }
        /*
		===============================
		دریافت اطلاعات شخص با deviceNo و personNo
		پارامتر ورودی: : شماره دستگاه - شماره شخص
		پارامتر خروجی: شخص
		==============================
		*/
        public static async Task<Person> GetAsync(string contextGuid, int deviceNo, int personNo, CancellationToken token)
        {
            try
            {
                Person xret = null;
                // Goes straight to the database instead of the cache, using the connection string
                // of the given context.
                using (var xcn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var xcmd = new SqlCommand("[sp_Person_SelectByPersonNo_DeviceNo]", xcn))
                    {
                        xcmd.CommandType = CommandType.StoredProcedure;
                        xcmd.Parameters.AddWithValue("@PersonNo", personNo);
                        xcmd.Parameters.AddWithValue("@DeviceNo", deviceNo);
                        await xcn.OpenAsync(token);
                        using (var xdr = await xcmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is mapped; any further rows returned by the
                            // procedure are ignored.
                            if (await xdr.ReadAsync(token))
                            {
                                // Unlike the cache lookups, cancellation after a row is found
                                // throws OperationCanceledException instead of returning null.
                                token.ThrowIfCancellationRequested();
                                xret = await LoadDataAsync(contextGuid, xdr);
                            }
                            // The reader and connection are closed first, because
                            // SetHardWareCodesAsync opens its own connection.
                            xdr.Close();
							xcn.Close();
							if (xret != null && xret.hardWareCodes == null)
							{
								await xret.SetHardWareCodesAsync(token);
							}
                            return xret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here go to WebErrorLog rather than to Serilog as in the other methods.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
				throw;
            }
        }
		/*
		===============================
		ذخیره تغییرات 
		==============================
		*/
		public async Task<bool> SaveAsync(CancellationToken token = default)
		{
			try
			{
				// The connection comes from the global cache context, not from this instance's
				// ContextGuid.
				using (SqlConnection xcn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
				{
					// The command text stays empty until Id decides between insert and update, so
					// both procedures receive the same parameter set.
					using (SqlCommand xcmd = new SqlCommand("", xcn) { CommandType = CommandType.StoredProcedure })
					{
						xcmd.Parameters.AddWithValue("GroupID", GroupId);
						xcmd.Parameters.AddWithValue("TitleID", TitleId);
						xcmd.Parameters.AddWithValue("Hid", Hid);
						xcmd.Parameters.AddWithValue("HType", HType);
						// Code is always sent as a single space; this method never saves a real
						// value for it.
						xcmd.Parameters.AddWithValue("Code", " ");
						xcmd.Parameters.AddWithValue("Type", Type);
						xcmd.Parameters.AddWithValue("FullCode", this.FullCode.FixString());
						xcmd.Parameters.AddWithValue("Name", Name.FixString());
						xcmd.Parameters.AddWithValue("Family", Family.FixString());
						xcmd.Parameters.AddWithValue("FullName", FullName.FixString());
						xcmd.Parameters.AddWithValue("FatherName", FatherName.FixString());
						xcmd.Parameters.AddWithValue("DateMStartWork",DateMStartWork);
						xcmd.Parameters.AddWithValue("DateMFinishW", DateMFinishW);
						xcmd.Parameters.AddWithValue("DateMBirthday", DateMBirthday);
						xcmd.Parameters.AddWithValue("CodeMeli", CodeMeli.FixString());
						xcmd.Parameters.AddWithValue("ZipCode", ZipCode.FixString());
						xcmd.Parameters.AddWithValue("Adress", Address.FixString());
						xcmd.Parameters.AddWithValue("Mob1", Mob1.FixString());
						xcmd.Parameters.AddWithValue("Mob2", Mob2.FixString());
						xcmd.Parameters.AddWithValue("Tel1", Tel1.FixString());
						xcmd.Parameters.AddWithValue("Tel2", Tel2.FixString());
						xcmd.Parameters.AddWithValue("St", St);
						xcmd.Parameters.AddWithValue("Guid", Guid);
						xcmd.Parameters.AddWithValue("PicPath", PicPath.FixString());
						xcmd.Parameters.AddWithValue("Description", Description.FixString());
						xcmd.Parameters.AddWithValue("NOBimeh", NoBimeh.FixString());
						xcmd.Parameters.AddWithValue("SodorSH", SodorSh.FixString());
						xcmd.Parameters.AddWithValue("MTavalod", MTavalod.FixString());
						xcmd.Parameters.AddWithValue("CodeTafsil", CodeTafsil);
						xcmd.Parameters.AddWithValue("CodeMoein", CodeMoein);
						xcmd.Parameters.AddWithValue("EisarID", EisarId);
						xcmd.Parameters.AddWithValue("SHSH", Shsh.FixString());
						xcmd.Parameters.AddWithValue("SerialSH", SerialSh.FixString());
						xcmd.Parameters.AddWithValue("Jensiat", Jensiat);
						xcmd.Parameters.AddWithValue("MadrakTahsili", MadrakTahsili.FixString());
						// A null user name is sent as "" and a null hash as a 50-byte array, so
						// the procedures always receive a value for both.
						xcmd.Parameters.AddWithValue("UserName", this.UserName ?? "");
						xcmd.Parameters.AddWithValue("HashPassword", this.HashPassword ?? new byte[50]);
						xcmd.Parameters.AddWithValue("sentToServerStatus", this.sentToServerStatus);
						xcmd.Parameters.AddWithValue("DepartmentGuid", this.GuidDepartment);
						await xcn.OpenAsync(token);

						// Id of zero or below marks a new person, so an insert is done and the new
						// key is read back.
						if (Id <= 0)
						{
							xcmd.CommandText = "[dbo].[sp_Person_Insert]";
							// ExecuteScalar returns the first column of the first row. If it is
							// null, Id keeps its old value, and the log entry below still records
							// that old value.
							var xreval = await xcmd.ExecuteScalarAsync(token);
							if (xreval != null)
								Id = Convert.ToInt32(xreval.ToString());

							// The log entry comes after the insert so that it can carry the newly
							// assigned Id.
							await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, "[AddNewUserInfo] : " + FullName + " [BaCodeTafsili] : " + CodeTafsil.ToString(),
								"Personnel.PersonnelInsert", this, Id.ToString());
						}
						else
						{
							xcmd.CommandText = "[dbo].[sp_Person_Update]";
							// ID is added only for updates, because the insert procedure is given
							// no key.
							xcmd.Parameters.AddWithValue("ID", Id);
							await xcmd.ExecuteNonQueryAsync(token);
                            await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, "[EditPersonInfo] : " + FullName + " [BaCodeTafsili] : " + CodeTafsil.ToString(),
                                "Personnel.PersonnelUpdate", this, Id.ToString());
                        }
						xcn.Close();
						// The cache is reset so that the next GetAsync call reloads persons and
						// sees this change; the reset happens only after the log entry succeeds.
						CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).Reset();
						// Always true on success; any failure leaves by the exception path.
						return true;
					}
				}
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
                throw;
			}
		}
        /*
		===============================
		حذف شی
		==============================
		*/
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
			try
			{
				using (var xcn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
				{
					using (var xcmd = new SqlCommand("[dbo].[sp_Person_DeleteRow]", xcn) { CommandType = CommandType.StoredProcedure })
					{
						// The row is deleted by Id alone; the person's other fields are used only
						// to build the log text.
						xcmd.Parameters.AddWithValue("ID", Id);
						await xcn.OpenAsync(token);
						await xcmd.ExecuteNonQueryAsync(token);
						xcn.Close();
						string desc = "[DeletePersonInfo] : " + FullName + " [BaCodeTafsili] : " + CodeTafsil.ToString();
						await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid, desc, "Personnel.PersonnelDelete", this, Id.ToString());
						// Resetting the cache keeps GetAsync from returning the deleted person
						// again.
						CachePersons.GetCachePersons(EntityCacheConfig.CacheInstance.ContextGuid).Reset();
						return true;
					}
				}
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
       
        /*
		===============================
		دریافت مقدار قالب های مهر انگشت
		پارامتر ورودی: را نمیدهد
		پارامتر خروجی: محتوی قالب مهر انگشت
		==============================
		*/
        public async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
			try
			{
				Byte[] xret = null;
				using (var xcn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
				{
					// Reads only the raw EnrollData column of this person's row.
					using (var xcmd = new SqlCommand("Select EnrollData from Person Where ID = @ID", xcn) { CommandType = CommandType.Text })
					{
						xcmd.Parameters.AddWithValue("@ID", Id);
						await xcn.OpenAsync(token);
						using (var xdr = await xcmd.ExecuteReaderAsync(token))
						{
							if (await xdr.ReadAsync(token))
							{
								// DBNull.Value.ToString() is the empty string, so this test skips
								// NULL and any value whose text is empty. A byte array's text is
								// its type name, so real data passes.
								if (xdr["EnrollData"].ToString() != DBNull.Value.ToString())
									xret = ((Byte[])xdr["EnrollData"]);
							}
							xcn.Close();
							// The stored bytes are decoded as UTF-8. No row, or a NULL column,
							// gives "" instead of null.
							return xret != null ? System.Text.Encoding.UTF8.GetString(xret) : "";
						}
					}
				}
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
		/*
		===============================
		دریافت شناسه های انگشت
		==============================
		*/
		public async Task GetEnrollDataAsync(CancellationToken token)
		{
			try
			{
				// EnrollManage takes a list of ids; here the list holds only this person's Id.
				List<int> ret = new List<int>() { Id };
				var schar = await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(ret, token);
                // The fetched list replaces both the list form and the string form of the enroll
                // data.
                SetEnrollDataObj(schar);
            }
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
        /*
        ===============================
        ارسال شناسه های انگشت
        ==============================
        */
        public async Task PutEnrollDataAsync(CancellationToken token)
        {
			try
			{
                // May load from the database first, through GetStrEnrollDatasAsync, if neither
                // form is cached yet.
                var enrolDataObj = await GetEnrollDataObjAsync(token);
                await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).PutEnrollDataAsync(enrolDataObj, token);
            }
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
        }
        /*
		===============================
		ذخیره مقدار قالب های مهر انگشت
		==============================
		*/
        public async Task<bool> SaveEnrollDataAsync(CancellationToken token)
        {
			try
			{
				// ASCIIEncoding stores any character outside ASCII as '?', while
				// LoadEnrollDataAsync reads the bytes back as UTF-8.
				System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                string strEnrollDatas = await GetStrEnrollDatasAsync( token);
				Byte[] queryBytes = encoding.GetBytes(strEnrollDatas);
				using (var xcn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
				{
					using (var xcmd = new SqlCommand("sp_Person_SaveEnrollData", xcn) { CommandType = CommandType.StoredProcedure })
					{
						xcmd.Parameters.AddWithValue("ID", Id);
						// This overload sends the data as bytes, whereas the static overload below
						// sends the same parameter as an indented JSON string.
						xcmd.Parameters.AddWithValue("serializeObj", queryBytes);
						await xcn.OpenAsync(token);
						await xcmd.ExecuteNonQueryAsync(token);
						xcn.Close();
						return true;
					}
				}
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}

		/*
		===============================
		بارگذاری قالب مهر انگشت شخص
		پارامتر ورودی : شماره شناسایی شخص
		پارامتر خروجی: مهر انگشت
		==============================
		*/
		public static async Task<List<EnrollData>> LoadEnrollDataAsync(string contextGuid, string personIDs = "", CancellationToken token = default)
		{
			try
			{
				var xret = new List<EnrollData>();
				using (var xcn = new SqlConnection(contextGuid.GetSqlConnectionString()))
				{
					using (var xcmd = new SqlCommand("[dbo].[sp_Person_LoadEnrollData]", xcn) { CommandType = CommandType.StoredProcedure })
					{
						await xcn.OpenAsync(token);
						// personIDs is passed to the procedure as it is; the procedure decides
						// which rows come back.
						xcmd.Parameters.AddWithValue("personIDs", personIDs);
						using (var xdr = await xcmd.ExecuteReaderAsync(token))
						{
							while (await xdr.ReadAsync(token))
							{
								int xid = 0;
								// A NULL ID leaves xid at 0, so the PersonId check below keeps
								// such a row only if its JSON also says 0.
								if (xdr["ID"].ToString() != DBNull.Value.ToString()) xid = (int)xdr["ID"];
								string xstr = "";
								if (xdr["EnrollData"].ToString() != DBNull.Value.ToString())
								{
									var xval = xdr["EnrollData"];
									// The column may arrive as bytes, which are decoded as UTF-8,
									// or as another type, which is converted with ToString.
									xstr = xval is byte[] xbytes ? Encoding.UTF8.GetString(xbytes) : xval.ToString();
								}
								// Rows with no enroll data are skipped rather than added as empty
								// entries.
								if (xstr == "") continue;
								var xcls = JsonConvert.DeserializeObject<EnrollData>(xstr);
								// A row is kept only if the PersonId inside its JSON matches the
								// row's ID; for example, row ID 7 holding JSON with PersonId 9 is
								// dropped.
								if (xcls.PersonId == xid)
								{
									xret.Add(xcls);
								}
							}
							return xret;
						}
					}
				}
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
        /*
		===============================
		ذخیره تعریف اثر انگشت شخص
		پارامتر ورودی : لیست اطلاعات اثر انگشت شخص
		==============================
		*/
        public static async Task<bool> SaveEnrollDataAsync(string contextGuid, System.Collections.Generic.List<EnrollData> enrollDataList, CancellationToken token)
        {
			try
			{
				using (var xcn = new SqlConnection(contextGuid.GetSqlConnectionString()))
				{
					using (var xcmd = new SqlCommand("[dbo].[sp_Person_SaveEnrollData]", xcn) { CommandType = CommandType.StoredProcedure })
					{
						await xcn.OpenAsync(token);
						// One command and one connection are reused for every item, and parameters
						// are cleared on each pass. No transaction is opened, so items written
						// before a failing one stay written.
						foreach (var xitem in enrollDataList)
						{
							xcmd.Parameters.Clear();
							xcmd.Parameters.AddWithValue("ID", xitem.PersonId);
							// Each EnrollData is stored separately under its own PersonId, as
							// indented JSON text.
							var xserialize = JsonConvert.SerializeObject(xitem, Formatting.Indented);
							xcmd.Parameters.AddWithValue("serializeObj", xserialize);
							await xcmd.ExecuteNonQueryAsync(token);
						}
						// A single log entry covers the whole list, and it is written even when
						// the list is empty.
						await LogUsers.RegisterNewLogAsync(contextGuid, "[SaveFingerOfPersons] : ", "Personnel.PersonnelSaveEnrollData", enrollDataList, "");
						xcn.Close();
						return true;
					}
				}
			}
			catch (Exception xex)
			{
				Log.Error(xex, "");
				throw;
			}
		}
        /*
		===============================
		تهیه رشته لینک ورود به سامانه مدیریت سالن
		==============================
		*/
        public async Task<string> GenerateUrlQueryStringAsync(string contextGuid, CancellationToken token = default)
        {
			try
			{
				// A missing user name, or a hash of one byte or less, gives the "---" placeholder
				// instead of a link.
				if (this.HashPassword == null || this.HashPassword.Length <= 1 || string.IsNullOrEmpty(this.UserName))
					return "---";
				var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

				// The string to hash joins the user name, the Base64 form of the password hash,
				// the person Guid and the configured IXRIVANUserName, with no separators.
				string xstr = String.Format("{0}{1}{2}{3}", this.UserName, Convert.ToBase64String(this.HashPassword), this.Guid, setting.WebServiceKey.IXRIVANUserName);
				// The person Guid is passed to the hash call as well as being part of the input
				// string.
				byte[] hashedData = EntityCache.Business.Accounting.CashierBusiness.CalcHashedPassword(xstr, this.Guid);
				// '/' and '+' are removed so the token fits in a single path segment, while '='
				// padding is kept; for example, "ab+c/d==" becomes "abcd==".
				var base64Data = System.Convert.ToBase64String(hashedData).Replace("/", "").Replace("+", "");
				// The link is a fixed base, followed by the configured IXRIVANUserName and then
				// the token, each as its own path segment.
				return "https://attendance-portal.example/Login/" + setting.WebServiceKey.IXRIVANUserName + "/" + base64Data;
			}
			catch (Exception xex)
			{
                Log.Error(xex , "");
				throw;
			}
		}
		/*
		===============================
		از اطلاعات موجود داخل بانک اطلاعاتی و اطلاعات یک خواننده  
		property
		های مورد نظر را تنظیم می کند
		پارامترهای ورودی: یک شی از کلاس گزارش  ودیتاریدر
		لیست شامل فیلدهایی که نباید قرائت شوند
		در صورت نبودن اطلاعات
		خالی گذاشته می شود
		پارامتر خروجی:ندارد
		==============================
		*/
		private static async Task<Person> LoadDataAsync(string contextGuid, SqlDataReader dr)
		{
			try
			{
				// Columns that are NULL are not copied, so those properties keep the values a new
				// Person(contextGuid) starts with.
				Person ret = new Person(contextGuid);
				if (dr["Id"].ToString() != DBNull.Value.ToString()) ret.Id = (int)dr["Id"];
				// The Code fields are parsed from text, so they load whatever numeric SQL type the
				// columns use.
				if (dr["CodeTafsil"].ToString() != DBNull.Value.ToString()) ret.CodeTafsil = long.Parse(dr["CodeTafsil"].ToString());
				if (dr["CodeMoein"].ToString() != DBNull.Value.ToString()) ret.CodeMoein = long.Parse(dr["CodeMoein"].ToString());
				// Direct casts need the exact stored types, such as smallint for short fields; any
				// other column type throws InvalidCastException.
				if (dr["GroupID"].ToString() != DBNull.Value.ToString()) ret.GroupId = (short)dr["GroupID"];
				if (dr["TitleID"].ToString() != DBNull.Value.ToString()) ret.TitleId = (short)dr["TitleID"];
				if (dr["Name"].ToString() != DBNull.Value.ToString()) ret.Name = dr["Name"].ToString();
				if (dr["Family"].ToString() != DBNull.Value.ToString()) ret.Family = dr["Family"].ToString();
				// Phone and telephone values are trimmed; the other text fields are copied as
				// read.
				if (dr["Mob1"].ToString() != DBNull.Value.ToString()) ret.Mob1 = dr["Mob1"].ToString().Trim();
				if (dr["Mob2"].ToString() != DBNull.Value.ToString()) ret.Mob2 = dr["Mob2"].ToString().Trim();
				if (dr["Tel1"].ToString() != DBNull.Value.ToString()) ret.Tel1 = dr["Tel1"].ToString().Trim();
				if (dr["Tel2"].ToString() != DBNull.Value.ToString()) ret.Tel2 = dr["Tel2"].ToString().Trim();
				if (dr["Adress"].ToString() != DBNull.Value.ToString()) ret.Address = dr["Adress"].ToString();
				if (dr["Description"].ToString() != DBNull.Value.ToString()) ret.Description = dr["Description"].ToString();
				if (dr["CodeMeli"].ToString() != DBNull.Value.ToString()) ret.CodeMeli = dr["CodeMeli"].ToString();
				if (dr["ZipCode"].ToString() != DBNull.Value.ToString()) ret.ZipCode = dr["ZipCode"].ToString();
				if (dr["SHSH"].ToString() != DBNull.Value.ToString()) ret.Shsh = dr["SHSH"].ToString();
				if (dr["SodorSH"].ToString() != DBNull.Value.ToString()) ret.SodorSh = dr["SodorSH"].ToString();
				if (dr["FatherName"].ToString() != DBNull.Value.ToString()) ret.FatherName = dr["FatherName"].ToString();
				if (dr["SerialSH"].ToString() != DBNull.Value.ToString()) ret.SerialSh = dr["SerialSH"].ToString();
				if (dr["Jensiat"].ToString() != DBNull.Value.ToString()) ret.Jensiat = (short)dr["Jensiat"];
				if (dr["DateMBirthday"].ToString() != DBNull.Value.ToString()) ret.DateMBirthday = (DateTime)dr["DateMBirthday"];
				if (dr["NOBimeh"].ToString() != DBNull.Value.ToString()) ret.NoBimeh = dr["NOBimeh"].ToString();
				if (dr["MadrakTahsili"].ToString() != DBNull.Value.ToString()) ret.MadrakTahsili = dr["MadrakTahsili"].ToString();
				if (dr["DateMStartWork"].ToString() != DBNull.Value.ToString()) ret.DateMStartWork = (DateTime)dr["DateMStartWork"];
				if (dr["DateMFinishW"].ToString() != DBNull.Value.ToString()) ret.DateMFinishW = (DateTime)dr["DateMFinishW"];
				if (dr["EisarID"].ToString() != DBNull.Value.ToString()) ret.EisarId = (short)dr["EisarID"];
				if (dr["Hid"].ToString() != DBNull.Value.ToString()) ret.Hid = (int)dr["Hid"];
				if (dr["HType"].ToString() != DBNull.Value.ToString()) ret.HType = (short)dr["HType"];
				if (dr["Type"].ToString() != DBNull.Value.ToString()) ret.Type = (short)dr["Type"];
				if (dr["FullCode"].ToString() != DBNull.Value.ToString()) ret.FullCode = dr["FullCode"].ToString();
				if (dr["St"].ToString() != DBNull.Value.ToString()) ret.St = (bool)dr["St"];
				if (dr["Guid"].ToString() != DBNull.Value.ToString()) ret.Guid = (Guid)dr["Guid"];
				if (dr["PicPath"].ToString() != DBNull.Value.ToString()) ret.PicPath = dr["PicPath"].ToString();
				if (dr["MTavalod"].ToString() != DBNull.Value.ToString()) ret.MTavalod = dr["MTavalod"].ToString();
				if (dr["UserName"].ToString() != DBNull.Value.ToString()) ret.UserName = dr["UserName"].ToString();
				if (dr["HashPassword"].ToString() != DBNull.Value.ToString()) ret.HashPassword = (byte[])dr["HashPassword"];
				// Unboxing to the enum works only when the column's type matches the enum's
				// underlying type.
				if (dr["sentToServerStatus"].ToString() != DBNull.Value.ToString()) ret.sentToServerStatus = (ServerStatusForClient)dr["sentToServerStatus"];
				// Here NULL is tested against DBNull.Value directly, not through the ToString
				// comparison used above.
				if (dr["DepartmentGuid"] != DBNull.Value)
					ret.GuidDepartment = (Guid)dr["DepartmentGuid"];
				return ret;
			}
			catch (Exception xex)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(xex);
				throw;
			}
		}
	}
}
