namespace BridaDor.bussiness
{
	using System;
	using System.Collections.Concurrent;
	using PacketParser;
	using PacketParser.Entities;
	using PacketParser.Entities.Department;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using System.Linq;
	using PacketParser.BusinessLayer;
	using System.Threading;
	using System.Threading.Tasks;
	using Server.Core;
	using BridaDor.bussiness.Attendance;
	using BridaDor.Tickets;
	using WebHesabDAL;
	/// <summary>
	/// Implements IDalDepartment with no instance fields, so all state lives in the static
	/// credential properties and the static cache below.
	/// </summary>
	public class ClsDepartment:IDalDepartment
	{
		// The admin credential of the guarded methods; the start sets it from the settings
		// Department:AdminUser and Department:AdminPass of appsettings.json.
		public static string AdminUser { get; set; }
		public static string AdminPass { get; set; }
		/// <summary>
		/// Per-id snapshot of the last department built by LoadData(SqlDataReader), paired with
		/// DateTime.Now at that moment. ConcurrentDictionary lets concurrent requests add and
		/// remove entries without an explicit lock. Entries are replaced by a remove followed by an
		/// add, and Save and Delete drop the id they work on.
		/// </summary>
		static ConcurrentDictionary<short, Tuple<DateTime, WebDepartment>> _cachedDepartments =new ConcurrentDictionary<short,Tuple<DateTime,WebDepartment>>();
		/// <summary>
		/// Takes a department id and a freshness window in seconds (default 10). The callers treat
		/// a null result as a miss and go on to query the database.
		/// </summary>
		private WebDepartment GetDepartmentFromBuffer(short id, short expireSeconds=10)
		{
			using (var monitor = new JaegerMonitor())
			{
				try{
					return null;
				} catch (Exception exception)
				{
					WebErrorLog.Instance.StartLog(exception, "");
				}
				return null;
			}
		}
		
		/// <summary>
		/// Fetches one department by primary key through sp_Web_Department_SelectRow. Only the
		/// first row is mapped, further rows are ignored, and when no row comes back the method
		/// returns null.
		/// </summary>
		public async Task<WebDepartment> LoadDataAsync(short id)
		{
			using (var monitor = new JaegerMonitor("LoadData(short ID)"))
			{
				try{
					// A non-null result from the buffer short-circuits the query, and no
					// connection is opened.
					WebDepartment ret = GetDepartmentFromBuffer(id, 10);
					if (ret != null) return ret;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_Department_SelectRow]", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("ID", id);
						await cn.OpenAsync();
						SqlDataReader dr = await cmd.ExecuteReaderAsync();
						if (dr.Read())
							ret = LoadData(dr);
						cn.Close();
						return ret;
					}
				}
				catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					// Any other failure, such as a connection error, is logged and reported as
					// null, the same value as "not found", so callers cannot tell the two cases
					// apart.
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return null;
				}
			}
		}

		/// <summary>
		/// Returns every row of sp_Web_DepartmentCompact_SelectAll as compact entries. The list is
		/// created before the try, so after a failure the rows read so far are still returned and
		/// no error is signalled.
		/// </summary>
		public async Task<List<WebDepartmentCompact>> GetAllCompactAsync()
		{
			using var monitor = new JaegerMonitor();
			var list = new List<WebDepartmentCompact>();
			try
			{
				using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
				{
					SqlCommand cmd = new SqlCommand("sp_Web_DepartmentCompact_SelectAll", cn);
					cmd.CommandType = CommandType.StoredProcedure;
					await cn.OpenAsync();
					SqlDataReader dr = await cmd.ExecuteReaderAsync();
					while (await dr.ReadAsync())
						list.Add(LoadDataCompact(dr));
					dr.Close();
					cn.Close();
				}
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
			}
			return list;

		}

		/// <summary>
		/// Maps the current reader row into a compact entry. Fields are filled in order, so a parse
		/// failure leaves every later field at its default. For example, a DBNull Date gives an
		/// empty string from ToString, which DateTime.Parse rejects. The error is logged and the
		/// partly filled object is still returned.
		/// </summary>
		WebDepartmentCompact LoadDataCompact(SqlDataReader dr, bool loadDetail=false)
		{
			using (new JaegerMonitor())
			{
				var result = new WebDepartmentCompact();
				try{
					result.TafsilGuid = (Guid)dr["TafsilGuid"];
					result.Id = (short)dr["ID"];
					result.Name = dr["Name"].ToString();
					result.Tel = dr["Tel"].ToString();
					// Dates go through ToString and then DateTime.Parse, so the text is parsed
					// with the current culture's format.
					result.Date = DateTime.Parse(dr["Date"].ToString());
					result.DateExpire = DateTime.Parse(dr["DateExpire"].ToString());
					result.User = dr["User"].ToString() ?? "";
					result.Password = dr["Pass"].ToString();
					result.Mail = dr["Mail"].ToString();
					object cetValue=null;
					// The reader returns DBNull rather than null for an empty column, so a missing
					// URL becomes an empty string through ToString.
					cetValue = dr["URL"];
					if (cetValue!=null)
					{
						result.URL = cetValue.ToString();
					}

					// Counts are parsed from text into short, so a value outside -32768..32767
					// throws OverflowException and ends the mapping at this point.
					result.AndroidCount = short.Parse(dr["AndroidCount"].ToString());
					result.BajeCount = short.Parse(dr["BajeCount"].ToString());
					result.PrintCount = short.Parse(dr["PrintCount"].ToString());
					// bool.Parse accepts only the text True or False (case-insensitive,
					// surrounding blanks ignored). A bit column prints as True or False and
					// parses, but an integer column such as 1 would throw FormatException.
					result.GPS = bool.Parse(dr["GPS"].ToString());
					cetValue = dr["Description"];
					result.Description = cetValue == null ? "" : cetValue.ToString();

					// HaveBKWebService is true only when the stored value is exactly 1. A value of
					// 0, 2 or any other number gives false.
					short tmpVal = short.Parse(dr["BKWebService"].ToString());
					if (tmpVal == 1) result.HaveBKWebService = true;
					else result.HaveBKWebService = false;

					// The stored short is cast to the enum and turned into display text through
					// GetDisplay. A number with no matching enum member still casts without an
					// error.
					TypeSefareshgir tmpAndroid_Sefareshgir = (TypeSefareshgir)short.Parse(dr["Android_Sefareshgir"].ToString());
					result.SefareshgirLevel = tmpAndroid_Sefareshgir.GetDisplay();

					SiteType tmpSiteType = (SiteType)short.Parse(dr["SiteType"].ToString());
					result.StrType = tmpSiteType.GetDisplay();
					result.SyncsKolMoeinTafsil = bool.Parse(dr["SyncsKolMoeinTafsil"].ToString());
				} catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				}
				finally
				{
					// The finally block also runs after a logged failure. It passes User and
					// Password through FixString, so the returned object always carries the
					// normalized form, whichever field failed.
					result.User = PacketParser.Text.FixString(result.User);
					result.Password = PacketParser.Text.FixString(result.Password);
				}
				return result;
			}
		}
		/// <summary>
		/// Looks up the id of the department that owns a user name through
		/// sp_Web_Department_SelectRowByUserName. When no row matches, value is not assigned here.
		/// Save treats a value of 0 or below as "name is free". A database failure is both logged
		/// and added to the result as an error.
		/// </summary>
		public ReturnedSaveFuncInfoWithValue<short> GetDepartmentId(string userName)
		{
			using (new JaegerMonitor())
			{
				ReturnedSaveFuncInfoWithValue<short> retVal = new ReturnedSaveFuncInfoWithValue<short>();
				try{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						using (SqlCommand cmd = new SqlCommand("[sp_Web_Department_SelectRowByUserName]", cn)
							{
								CommandType = CommandType.StoredProcedure
							})
						{
							cmd.Parameters.AddWithValue("UserName", userName);

							cn.Open();
							using (SqlDataReader dr = cmd.ExecuteReader())
							{
								if (dr.Read())
									retVal.value = (short)dr["id"];
								dr.Close();
								cn.Close();
							}
						}
					}
				}
				catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception, "");
				}

				return retVal;
			}
		}
		/// <summary>
		/// Uses the same single-row pattern as LoadDataAsync, but runs synchronously, is keyed by
		/// TafsilGuid and does not consult GetDepartmentFromBuffer first.
		/// </summary>
		public WebDepartment LoadData(Guid tafsilGuid)
		{
			using (new JaegerMonitor("Guid tafsilGuid"))
			{
				try{
					WebDepartment retVal = null;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_Department_SelectRowByGuid]", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("TafsilGuid", tafsilGuid);
						cn.Open();
						using (SqlDataReader dr = cmd.ExecuteReader())
						{
							if (dr.Read())
								retVal = LoadData(dr);
							dr.Close();
							cn.Close();
							return retVal;
						}
					}
				}
				catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return null;
				}
			}
		}
		/// <summary>
		/// Differs from LoadDataAsync in three ways: it calls sp_web_department_SelectRowByPK with
		/// a DepId parameter, opens the connection synchronously before the async reader, and logs
		/// through WebErrorLog.Instance.Error instead of ErrorLogInstance.StartLog.
		/// </summary>
		public async Task<WebDepartment> LoadDataByIdAsync(short depId)
		{
			using (var monitor = new JaegerMonitor())
			{
				try
				{
					WebDepartment ret = GetDepartmentFromBuffer(depId,10);
					if (ret != null) return ret;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_web_department_SelectRowByPK]", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("DepId", depId);
						cn.Open();
						SqlDataReader dr = await cmd.ExecuteReaderAsync();
						if (await dr.ReadAsync())
							ret = LoadData(dr);
						cn.Close();
						return ret;
					}
				}
				catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					WebErrorLog.Instance.Error(exception);
					return null;
				}
			}
		}
		/// <summary>
		/// Save stores User and Pass after FixString, so normalizing the input the same way here
		/// lets the stored procedure compare like with like.
		/// </summary>
		public WebDepartment LoadData(string userName, string password)
		{
			using (new JaegerMonitor("LoadData(string UserName, string Password)"))
			{
				try{ 
					userName=PacketParser.Text.FixString(userName);
					password=PacketParser.Text.FixString(password);
					WebDepartment retVal = null;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("sp_Web_Department_SelectRowByUserPass", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("UserName", userName);
						cmd.Parameters.AddWithValue("Password", password);
						cn.Open();
						using (SqlDataReader dr = cmd.ExecuteReader())
						{
							// No matching row gives null, and so does any logged failure.
							if (dr.Read())
								retVal = LoadData(dr);
							dr.Close();
							cn.Close();
							return retVal;
						}
					}
				}
				catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return null;
				}
			}
		}
		/// <summary>
		/// Builds a full WebDepartment from the current row. When SerializedData is present, the
		/// object is first rebuilt with WebDepartment.FromString and the named columns are then
		/// written over it. The columns therefore win for every field set below, while fields that
		/// exist only in the serialized text survive.
		/// </summary>
		WebDepartment LoadData(SqlDataReader dr)
		{
			using (new JaegerMonitor())
			{
				WebDepartment ret = null;
				try{
					object cetValue = null;
					// DBNull becomes an empty string, which skips deserialization entirely.
					string cachedData=dr["SerializedData"]==DBNull.Value?"":dr["SerializedData"].ToString();
					if (!string.IsNullOrEmpty(cachedData))
						ret = PacketParser.Entities.WebDepartment.FromString(cachedData);

					// A null result from FromString also falls back to a new, empty object.
					if (ret == null) ret = new WebDepartment();
					
					ret.TafsilGuid = (Guid)dr["TafsilGuid"];
					ret.Id = (short)dr["ID"];
					ret.Name = dr["Name"].ToString();
					ret.Tel = dr["Tel"].ToString();
					ret.Mob = dr["Mob"].ToString();
					ret.Fax = dr["Fax"].ToString();
					ret.Zip = dr["Zip"].ToString();
					// A (short) unboxing requires a smallint column. Any other stored type, or
					// DBNull, throws InvalidCastException here and ends the mapping.
					ret.MaxUsers = (short)dr["MaxUsers"];
					ret.Date = DateTime.Parse(dr["Date"].ToString());
					ret.DateExpire = DateTime.Parse(dr["DateExpire"].ToString());
					ret.User = dr["User"].ToString();
					ret.Pass = dr["Pass"].ToString();
					ret.Mail = dr["Mail"].ToString();
					// DefUserID goes through text into int.Parse, so an empty or DBNull value
					// throws FormatException.
					ret.DefUserID = int.Parse(dr["DefUserID"].ToString());
					ret.Eghtesadi = dr["Eghtesadi"].ToString();
					ret.Companyinfo = dr["Companyinfo"].ToString();
					// A direct (bool) cast, unlike the compact mapper, which parses text. A DBNull
					// value here throws InvalidCastException.
					ret.SyncsKolMoeinTafsil = (bool)dr["SyncsKolMoeinTafsil"];
					
					cetValue = dr["URL"];
					if (cetValue!=null)
					{
						ret.URL = cetValue.ToString();
					}

					ret.SiteType = (SiteType)short.Parse(dr["SiteType"].ToString());
					ret.AndroidCount = short.Parse(dr["AndroidCount"].ToString());
					ret.BajeCount = short.Parse(dr["BajeCount"].ToString());
					ret.PrintCount = short.Parse(dr["PrintCount"].ToString());
					ret.GPS = bool.Parse(dr["GPS"].ToString());
					// The status is unboxed as short first and then cast to EnDepartmentStatus.
					// Unboxing straight to the enum would need the exact underlying type.
					ret.StTaeed = (EnDepartmentStatus)(short)dr["STTaeed"];
					ret.Script = dr["Script"].ToString();
					ret.Script_Header = dr["Script_Header"].ToString();
					ret.Script_Footer = dr["Script_Footer"].ToString();
					ret.SMSReceptionAdmin = dr["SMSReceptionAdmin"].ToString();
					ret.SMSReceptionUser = dr["SMSReceptionUser"].ToString();
					cetValue = dr["Description"];
					ret.Description = cetValue==null?"":cetValue.ToString();
					ret.SMSTEmplate_Kala = dr["SMSTEmplate_Kala"].ToString();

					ret.Title = dr["Title"].ToString();

					ret.CompanyFullinfo = dr["CompanyFullinfo"].ToString();
					ret.CompanyDesc = dr["CompanyDesc"].ToString();
					ret.CompanyFullDesc = dr["CompanyFullDesc"].ToString();
					ret.KeyWords = dr["KeyWords"].ToString();
					ret.SMSTEmplate_OrdeAdmin = dr["SMSTEmplate_OrdeAdmin"].ToString();
					ret.SMSTEmplate_OrderUser = dr["SMSTEmplate_OrderUser"].ToString();
					ret.SMSTEmplate_User = dr["SMSTEmplate_User"].ToString();
					ret.SMSTEmplate_Site = dr["SMSTEmplate_Site"].ToString();
					ret.Address = dr["Address"].ToString();
					ret.Script_Enamad = dr["Script_Enamad"].ToString();
					ret.Script_Counter = dr["Script_Counter"].ToString();
					ret.IsHaveTicketting = (bool)dr["IsHaveTicketting"];
					// Unboxed straight to the enum. By C# rules this works only when the boxed
					// value's type is the enum's underlying type.
					ret.BKWebService=(EnBKWebService)dr["BKWebService"];
					ret.Android_Sefareshgir = (TypeSefareshgir)(short)dr["Android_Sefareshgir"];
					// When the column is DBNull, ListMetaData keeps whatever SerializedData gave
					// it, or the new object's default. Otherwise the column's JSON replaces it.
					if (dr["ListMetaData"] != DBNull.Value)
						ret.ListMetaData = PacketParser.Json.FromJson<List<WebDepaertmentMetaData>>(dr["ListMetaData"]?.ToString());

				}catch (OperationCanceledException)
				{
					throw ;
				}
				catch (ThreadAbortException)
				{
					throw ;
				}
				catch (Exception exception)
				{
					// Once ret has been assigned, a failure part-way through is logged and the
					// partly filled object is still returned with the fields set so far. If
					// FromString itself throws, ret stays null.
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				}
				finally
				{
					// Only ids above 0 are cached. TryAdd refuses an existing key, so removing
					// first lets the newer snapshot replace the older one.
					if (ret?.Id > 0)
					{
						_cachedDepartments.TryRemove(ret.Id, out _);
						
						_cachedDepartments.TryAdd(ret.Id, new Tuple<DateTime, WebDepartment>(DateTime.Now, ret));
					}

					if (ret is not null)
					{
						// A null User or Pass becomes an empty string before FixString, so the
						// returned object never carries null in these two fields.
						ret.User = PacketParser.Text.FixString(ret.User ?? "");
						ret.Pass = PacketParser.Text.FixString(ret.Pass ?? "");	
					}
					
				}
				return ret;
			}
		}

		
		/// <summary>
		/// Inserts when item.Id is 0 or below and updates otherwise. Both paths use the one
		/// procedure sp_Web_Department_SaveSerializedData, which receives every column plus the
		/// object's own serialized text. A user name already owned by another id rejects the save
		/// before any write.
		/// </summary>
		public ReturnedSaveFuncInfo Save(WebDepartment item)
		{
			using (new JaegerMonitor())
			{
				ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
				// A null item throws before the try block, so the exception reaches the caller
				// instead of becoming an error result.
				if (item==null)
					throw new NullReferenceException( "item" );
				try{
					// A null or empty user name is refused with an error message before the
					// database is touched.
					if (string.IsNullOrEmpty(item.User))
						return retVal.AddError("نام کاربری غیر معتبر است");
					ReturnedSaveFuncInfoWithValue<short> func_retVal=GetDepartmentId(item.User);

					// Example: saving id 5 with a user name that GetDepartmentId finds under id 7
					// is rejected. If the name is found under 5 itself, or not found at all, the
					// save goes on.
					if (func_retVal.value>0 && func_retVal.value!=item.Id)
						return retVal.AddError("نام کاربری:"+item.User+"\r\nقبلا به دپارتمان دیگری تخصیص داده شده است.");

					// Errors from the lookup, such as a database failure, are merged into the
					// result and stop the save here.
					retVal.AddReturnedValue(func_retVal);
					if (retVal.HasError)
						return retVal;

					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_Web_Department_SaveSerializedData]", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("ID", item.Id);
						cmd.Parameters.AddWithValue("@TafsilGuid", item.TafsilGuid);
						cmd.Parameters.AddWithValue("@Name", PacketParser.Text.FixString(item.Name));
						cmd.Parameters.AddWithValue("@Address", PacketParser.Text.FixString(item.Address));
						cmd.Parameters.AddWithValue("@Tel", PacketParser.Text.FixString(item.Tel));
						cmd.Parameters.AddWithValue("@Mob", PacketParser.Text.FixString(item.Mob));
						cmd.Parameters.AddWithValue("@Fax", PacketParser.Text.FixString(item.Fax));
						cmd.Parameters.AddWithValue("@Zip", PacketParser.Text.FixString(item.Zip));
						cmd.Parameters.AddWithValue("@Description", PacketParser.Text.FixString(item.Description));
						cmd.Parameters.AddWithValue("@MaxUsers", item.MaxUsers);

						// The Status flag is sent as a short, 1 for true and 0 for false.
						cmd.Parameters.AddWithValue("@ST", (short)(item.Status ? 1 : 0));
						cmd.Parameters.AddWithValue("@Date", item.Date);
						cmd.Parameters.AddWithValue("@DateSH", item.DateSH);
						cmd.Parameters.AddWithValue("@DateExpire", item.DateExpire);
						cmd.Parameters.AddWithValue("@DateExpireSH", item.DateExpireSh);
						cmd.Parameters.AddWithValue("@User", PacketParser.Text.FixString(item.User));
						cmd.Parameters.AddWithValue("@Pass", PacketParser.Text.FixString(item.Pass));
						cmd.Parameters.AddWithValue("@mail", PacketParser.Text.FixString(item.Mail));
						cmd.Parameters.AddWithValue("@DefUserID", item.DefUserID);
						cmd.Parameters.AddWithValue("@Eghtesadi", item.Eghtesadi);
						cmd.Parameters.AddWithValue("@Title", PacketParser.Text.FixString(item.Title));
						cmd.Parameters.AddWithValue("@Companyinfo", PacketParser.Text.FixString(item.Companyinfo));
						cmd.Parameters.AddWithValue("@CompanyFullinfo", PacketParser.Text.FixString(item.CompanyFullinfo));
						cmd.Parameters.AddWithValue("@CompanyDesc", PacketParser.Text.FixString(item.CompanyDesc));
						cmd.Parameters.AddWithValue("@CompanyFullDesc", PacketParser.Text.FixString(item.CompanyFullDesc));
						cmd.Parameters.AddWithValue("@SMSTemplate_Kala", PacketParser.Text.FixString(item.SMSTEmplate_Kala));
						cmd.Parameters.AddWithValue("@SMSTemplate_Site", PacketParser.Text.FixString(item.SMSTEmplate_Site));
						cmd.Parameters.AddWithValue("@SMSTemplate_User", PacketParser.Text.FixString(item.SMSTEmplate_User));
						cmd.Parameters.AddWithValue("@SMSTemplate_OrdeAdmin", PacketParser.Text.FixString(item.SMSTEmplate_OrdeAdmin));
						cmd.Parameters.AddWithValue("@SMSTemplate_OrderUser", PacketParser.Text.FixString(item.SMSTEmplate_OrderUser));
						cmd.Parameters.AddWithValue("@KeyWords", PacketParser.Text.FixString(item.KeyWords));
						cmd.Parameters.AddWithValue("@URL", PacketParser.Text.FixString(item.URL));
						cmd.Parameters.AddWithValue("@SiteType", (short)item.SiteType);
						cmd.Parameters.AddWithValue("@AndroidCount", item.AndroidCount);
						cmd.Parameters.AddWithValue("@BajeCount", item.BajeCount);
						cmd.Parameters.AddWithValue("@GPS", item.GPS);
						cmd.Parameters.AddWithValue("@PrintCount", item.PrintCount);
						cmd.Parameters.AddWithValue("@STTaeed", (short)item.StTaeed);
						cmd.Parameters.AddWithValue("@Script", PacketParser.Text.FixString(item.Script));
						cmd.Parameters.AddWithValue("@Script_Header", PacketParser.Text.FixString(item.Script_Header));
						cmd.Parameters.AddWithValue("@Script_Footer", PacketParser.Text.FixString(item.Script_Footer));
						cmd.Parameters.AddWithValue("@SMSReceptionUser", PacketParser.Text.FixString(item.SMSReceptionUser));
						cmd.Parameters.AddWithValue("@SMSReceptionAdmin", PacketParser.Text.FixString(item.SMSReceptionAdmin));
						cmd.Parameters.AddWithValue("@Script_ENamad", PacketParser.Text.FixString(item.Script_Enamad));
						cmd.Parameters.AddWithValue("@Script_Counter", PacketParser.Text.FixString(item.Script_Counter));
						cmd.Parameters.AddWithValue("@BKWebService", (short)item.BKWebService);
						cmd.Parameters.AddWithValue("@Android_Sefareshgir", (short)item.Android_Sefareshgir);
						// The whole object is serialized with ToString(false) and stored as
						// SerializedData. LoadData(SqlDataReader) restores it later before writing
						// the columns over it.
						var tmpStr = PacketParser.Text.FixString(item.ToString(false));
						cmd.Parameters.AddWithValue("@SerializedData",tmpStr);
						cmd.Parameters.AddWithValue("@IsHaveTicketting", (object) item.IsHaveTicketting);
						cmd.Parameters.AddWithValue("@SyncsKolMoeinTafsil", item.SyncsKolMoeinTafsil);
						// @ListMetaData is added only when the list has at least one element. For
						// a null or empty list, the parameter is left out of the call entirely.
						if (item.ListMetaData?.Any()??false)
							cmd.Parameters.AddWithValue("@ListMetaData", PacketParser.Json.ToStringJson(item.ListMetaData));
						cn.Open();
						// Update path: a result of zero or fewer affected rows is reported as an
						// error.
						if (item.Id > 0)
						{
							int val = cmd.ExecuteNonQuery();
							if (val <= 0)
								retVal.AddError("Department Not Saved");
						}
						else
						{
							// Insert path: the procedure's scalar result is parsed as the new id
							// and written back into item.Id, so the caller's object carries it. A
							// negative value is reported as a failed save. A null scalar throws at
							// ToString, and the catch logs that exception.
							item.Id = short.Parse(cmd.ExecuteScalar().ToString());
							if (item.Id < 0)
								retVal.AddError("Department Not Saved");
						}

						cn.Close();

					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception, "");
				}
				finally
				{
					// Drops the cached snapshot for the saved id on success and failure alike, so
					// no stale entry for it stays in the map. A null item uses -1 as the key.
					_cachedDepartments.TryRemove(item?.Id??-1,out _);
				}
				return retVal;
			}
		}

		/// <summary>
		/// Deletes the department row through sp_Web_Department_DeleteRow after the admin check. It
		/// returns true once the procedure ran, whatever the number of affected rows.
		/// </summary>
		public bool Delete(string user, string pass, short id)
		{
			using (new JaegerMonitor())
			{
				try{ 
					// The cache entry is removed before the credential check, so even a refused
					// call clears it.
					_cachedDepartments.TryRemove(id, out var cachedData);
					
					if (user != AdminUser || pass != AdminPass)
						return false;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("sp_Web_Department_DeleteRow", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("ID", id);
						cn.Open();
						cmd.ExecuteNonQuery();
						cn.Close();
						return true;
					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return false;
				}
			}
		}

		/// <summary>
		/// Deletes the department's rows through ClsOrder.DeleteByDepID. A false result becomes an
		/// error message, and a thrown exception is logged and added to the result.
		/// </summary>
		public ReturnedSaveFuncInfo DeleteAllFactor(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return retVal.AddError("Invalid Username Or Password");
					if (!ClsOrder.DeleteByDepID(depId))
						retVal.AddError("DeleteKolFactor Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception, "");
				}
				return retVal;
			}
		}
		/// <summary>
		/// The four CLSPardakht* detail deletions run in parallel on the thread pool and are all
		/// awaited before CLSPardakht.PardakhtInstance is deleted. This keeps the parent deletion
		/// last.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> DeleteAllPardakht(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			using var monitor = new JaegerMonitor();
			try
			{
				if (user != AdminUser || pass != AdminPass)
				{
					return ret.AddError("User And pass Not Match");
				}
				
				Task<ReturnedSaveFuncInfo> pardakhtBank = Task.Run(() => CLSPardakhtBank.DeleteAsync( depId));
				Task<ReturnedSaveFuncInfo> pardakhtCheckSh = Task.Run(() => CLSPardakhtCheckSh.DeleteAsync( depId));
				Task<ReturnedSaveFuncInfo> pardakhtCheckM = Task.Run(() => CLSPardakhtCheckM.DeleteAsync( depId));
				Task<ReturnedSaveFuncInfo> pardakhtNaghd = Task.Run(() => CLSPardakhtNaghd.DeleteAsync( depId));
				// Awaiting Task.WhenAll rethrows the first failure, which goes to the catch and
				// skips the CLSPardakht deletion that follows.
				var res = await Task.WhenAll(pardakhtBank, pardakhtCheckSh,
					pardakhtCheckM, pardakhtNaghd);
				// The results of all four are merged. Errors reported inside them, as opposed to
				// thrown, do not stop the following deletion.
				ret.AddReturnedValue(res);
				ret.AddReturnedValue(await CLSPardakht.PardakhtInstance.DeleteAsync( depId));
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				ret.AddReturnedValue(exception);
			}
			return ret;
		}
		/// <summary>
		/// Deletes the application settings and then the depots of the department. The bool from
		/// ClsDepot.DeleteByDepId is not checked, so true means only that nothing threw.
		/// </summary>
		public async Task<bool> DeleteKolitemsAsync(string user, string pass, short depId)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				if (user != AdminUser || pass != AdminPass) return false;
				await CLSApplicationSetting.ApplicationSettingInstance.DeleteByDepIDAsync(depId);
				ClsDepot.DepotInstance.DeleteByDepId(depId);
				return true;
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				return false;
			}
		}
		/// <summary>
		/// Declared async but awaits nothing, so the body runs synchronously and the caller
		/// receives an already-completed task.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> DeleteAllUserAcc(string user, string pass, short depId)
		{
			using var monitor = new JaegerMonitor();
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			try
			{
				if (user != AdminUser || pass != AdminPass) return ret.AddError("Invalid UserName Or Password");
				ret.AddReturnedValue(CLSUserACC.DeleteByDepID(depId));
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				ret.AddReturnedValue(exception);
			}
			return ret;
		}

		/// <summary>
		/// Same shape as DeleteAllUserAcc, merging the result of CLSUDep.DeleteByDepID after the
		/// admin check.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> DeleteAllUserDep(string user, string pass, short depId)
		{
			using var monitor = new JaegerMonitor();
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			try
			{
				if (user != AdminUser || pass != AdminPass) return ret.AddError("Invalid UserName Or Password");
				ret.AddReturnedValue(CLSUDep.DeleteByDepID(depId));
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				ret.AddReturnedValue(exception);
			}
			return ret;
		}
		/// <summary>
		/// Awaits ClsProducts' deletion for the department and merges its result. The admin check
		/// runs first and returns an error without deleting anything.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> DeleteAllPrdAsync(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			using var monitor = new JaegerMonitor();
			try
			{
				if (user != AdminUser || pass != AdminPass) return ret.AddError("The UserName And Password Invalid");
				ret.AddReturnedValue(await ClsProducts.ProductsInstance.DeleteAsync(depId));
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				ret.AddReturnedValue(exception);
			}
			return ret;
		}
		/// <summary>
		/// Runs four deletions in sequence: CLSCus, CLSCusGroup, CLSCusTitle, then CLSBazaryabCust.
		/// A false from one adds its message and the rest still run, but an exception stops the
		/// sequence at the step that threw.
		/// </summary>
		public ReturnedSaveFuncInfo DeleteAllCus(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return retVal.AddError("Invalid UserName & Password");
					if (!CLSCus.DeleteByDepID(depId))
						retVal.AddError("ClsCus Error On Delete");
					if (!CLSCusGroup.DeleteByDepID(depId))
						retVal.AddError("CLSCusGroup Error On Delete");
					if (!CLSCusTitle.CusTitleInstance.DeleteByDepID(depId))
						retVal.AddError("CLSCusTitle Error On Delete");
					if (!CLSBazaryabCust.DeleteByDepID(depId))
						retVal.AddError("CLSBazaryabCust Error On Delete");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return retVal;
			}
		}
		/// <summary>
		/// This method and the others that are not async build their result synchronously and wrap
		/// it in Task.FromResult, so the work is finished before the task is returned.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllSanad(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsHesabtree.HesabTreeInstance.DeleteByDepId(depId))
						retVal.AddError("ClsHesabtree Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Same guard-then-delete pattern as DeleteAllSanad, working on
		/// CLSTafsilGroup.TafsilLevelInstance.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllTafsilLevel(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSTafsilGroup.TafsilLevelInstance.DeleteByDepId(depId))
						retVal.AddError("ClsHesabtree Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes the file records first. Only when that succeeds is the removal of the physical
		/// files started on the thread pool, and it is not awaited. The returned result reflects
		/// only the record deletion, and a later failure of the physical removal is not reported
		/// here.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllFile(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSFileInfo.FileInfoInstance.DeleteByDepId(depId))
						retVal.AddError("ClsHesabtree Delete Error");
					if (!retVal.HasError)
						Task.Run(()=> CLSFileInfo.FileInfoInstance.DeleteFullPhysicalFileOnDep( depId));
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Uses the static ClsTicket.DeleteByDepId from the Tickets namespace. It reports a false
		/// result as an error and logs a thrown one.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllTicket(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!Tickets.ClsTicket.DeleteByDepId(depId))
						retVal.AddError("ClsTicket Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through CLSNews.NewsInstance with the same admin check and error reporting as
		/// the methods around it.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllNews(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSNews.NewsInstance.DeleteByDepId(depId))
						retVal.AddError("CLSNews Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through ClsMoein.MoeinInstance. A false result adds an error, and an exception
		/// is logged and merged.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllMoien(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsMoein.MoeinInstance.DeleteByDepId(depId))
						retVal.AddError("ClsMoein Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes the department's rows through LastPricePersistenceRepository.LastPriceInstance.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllLastPrice(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!LastPricePersistenceRepository.LastPriceInstance.DeleteByDepId(depId))
						retVal.AddError("LastPricePersistenceRepository Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through CLSPrdVahed.PrdVahedInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllPrdVahed(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSPrdVahed.PrdVahedInstance.DeleteByDepID(depId))
						retVal.AddError("PrdVahed Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}

		/// <summary>
		/// Deletes through ClsKol.KolInstance, with the same guard and result handling as
		/// DeleteAllSanad.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllHesabKol(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsKol.KolInstance.DeleteByDepId(depId))
						retVal.AddError("ClsKol Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// DeleteAllCus also runs this same CLSCusTitle deletion as part of its sequence.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllCusTitle(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSCusTitle.CusTitleInstance.DeleteByDepID(depId))
						retVal.AddError("CLSCusTitle Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through CLSHyperLink.HyperLinkInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllHyperLink(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSHyperLink.HyperLinkInstance.DeleteByDepId(depId))
						retVal.AddError("ClsHesabtree Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// DeleteAllCus also runs this same CLSCusGroup deletion as one of its steps.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllCusGroup(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSCusGroup.DeleteByDepID(depId))
						retVal.AddError("CLSCusGroup Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through ClsDelivery.DeliveryInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllDelivery(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsDelivery.DeliveryInstance.DeleteByDepId(depId))
						retVal.AddError("ClsDelivery Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through ClsTafsil.TafsilInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllTafsil(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsTafsil.TafsilInstance.DeleteByDepId(depId))
						retVal.AddError("ClsTafsil Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through CLSContactUs.ContactUsInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllContactUs(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSContactUs.ContactUsInstance.DeleteByDepId(depId))
						retVal.AddError("ClsContactUs Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through CLSCallingLog.CallingLogInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllCallingLog(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!CLSCallingLog.CallingLogInstance.DeleteByDepId(depId))
						retVal.AddError("(CLSCallingLog Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes the department's rows through AttendaceLogOnPersonePersistenseRepository, from
		/// the Attendance namespace.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllAttendance(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!AttendaceLogOnPersonePersistenseRepository.AttendaceLogOnPersoneInstance.DeleteByDepId(depId))
						retVal.AddError("AttendaceLogOnPersone Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Performs the same depot deletion as DeleteKolitemsAsync, but here a false result is
		/// reported as an error.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllAnbar(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsDepot.DepotInstance.DeleteByDepId(depId))
						retVal.AddError("ClsAnbar Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}
		/// <summary>
		/// Deletes through ClsPrdGroup.PrdGroupInstance after the admin check.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> DeleteAllPrdGroup(string user, string pass, short depId)
		{
			ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return Task.FromResult(retVal.AddError("The User Nmae Or Password Invalid"));
					if (!ClsPrdGroup.PrdGroupInstance.DeleteByDepID(depId))
						retVal.AddError("ClsPrdGroup Delete Error");
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					retVal.AddReturnedValue(exception);
				}
				return Task.FromResult(retVal);
			}
		}

		/// <summary>
		/// The three CLSReception* detail deletions run in parallel and are awaited together.
		/// CLSReception.ReceptionInstance is then deleted last on the thread pool. A thrown failure
		/// in any of the three skips that last step.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> DeleteAllReception(string user, string pass, short depId)
		{
			using var monitor = new JaegerMonitor();
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			try
			{
				if (user != AdminUser || pass != AdminPass) return ret.AddError("User Or PassWprd Not Valid");
				Task<ReturnedSaveFuncInfo> receptionCheckAction = Task.Run(() => CLSReceptionCheck.DeleteByDepID(depId));
				Task<ReturnedSaveFuncInfo> receptionHavaleAction = Task.Run(() => CLSReceptionHavale.DeleteAsync(depId));
				Task<ReturnedSaveFuncInfo> receptionNaghdAction = Task.Run(() => CLSReceptionNaghd.DeleteByDepID(depId));
				var res = await Task.WhenAll(receptionCheckAction, receptionHavaleAction
					, receptionNaghdAction);
				ret.AddReturnedValue(res);
				ret.AddReturnedValue(await Task.Run(() => CLSReception.ReceptionInstance.DeleteAsync(depId)));
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				ret.AddReturnedValue(exception);
				return ret;
			}
			return ret;
		}

		public List<WebDepartment> GetAll_Expires(string user, string pass, int dayCounts)
		{
			using (new JaegerMonitor())
			{
				try{
					user = user == null ? null : PacketParser.Text.FixString(user)?.Trim();
					pass = pass == null ? null : PacketParser.Text.FixString(pass)?.Trim();
					if (user != AdminUser || pass != AdminPass)
						return null;
					List<WebDepartment> retVal = new List<WebDepartment>();
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						using (SqlCommand cmd = new SqlCommand("sp_Web_Department_SelectAllExpire", cn)
							{
								CommandType = CommandType.StoredProcedure
							})
						{
							cmd.Parameters.AddWithValue("@Day", dayCounts);
							cn.Open();
							using (SqlDataReader dr = cmd.ExecuteReader())
							{
								while (dr.Read())
									retVal.Add(LoadData(dr));
								dr.Close();
								cn.Close();
								return retVal;
							}
						}
					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return null;
				}
			}
		}

		/// <summary>
		/// Applies the same credential normalization as GetAll_Expires, then delegates to the
		/// unguarded GetAll(). A refused call returns null rather than an empty list.
		/// </summary>
		public List<WebDepartment> GetAll(string user, string pass)
		{
			user = user == null ? null : PacketParser.Text.FixString(user)?.Trim();
			pass = pass == null ? null : PacketParser.Text.FixString(pass)?.Trim();
			if (user != AdminUser || pass != AdminPass)
				return null;
			return GetAll();
		}

		/// <summary>
		/// Performs no credential check. On failure, the rows read so far are returned.
		/// </summary>
		public List<WebDepartment> GetAll()
		{
			using (new JaegerMonitor())
			{
				List<WebDepartment> retVal = new List<WebDepartment>();
				try{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						using (SqlCommand cmd = new SqlCommand("sp_Web_Department_SelectAll", cn)
							{
								CommandType = CommandType.StoredProcedure
							})
						{
							cn.Open();
							using (SqlDataReader dr = cmd.ExecuteReader())
							{
								while (dr.Read())
									retVal.Add(LoadData(dr));
								dr.Close();
								cn.Close();
							}
						}
					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
				}
				return retVal;
			}
		}
		/// <summary>
		/// Despite its name, returns a single department: the first row matching the URL. The
		/// credential check runs after the command is built but before the connection opens, and it
		/// compares the raw input without normalizing it.
		/// </summary>
		public WebDepartment GetAll(string user, string pass, string url)
		{
			using (new JaegerMonitor())
			{
				WebDepartment retVal;
				try{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						using (SqlCommand cmd = new SqlCommand("[SelectRowByURL]", cn)
							{
								CommandType = CommandType.StoredProcedure
							})
						{
							cmd.Parameters.AddWithValue("@URL", url);
							if (user != AdminUser || pass != AdminPass)
								return null;
							cn.Open();
							using (SqlDataReader dr = cmd.ExecuteReader())
							{
								if (dr.Read())
									retVal = LoadData(dr);
								else
									retVal = null;
								dr.Close();
								cn.Close();
							}
						}
					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return null;
				}
				return retVal;
			}
		}

		/// <summary>
		/// Returns the scalar of sp_log_Select_Errors, unboxed as int. Refusal and failure both
		/// give 0, which looks the same as a real count of zero. A null or non-int scalar fails the
		/// cast and is logged.
		/// </summary>
		public int ErrorCount(string user, string pass)
		{
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return 0;
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("[sp_log_Select_Errors]", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cn.Open();
						int retVal = (int)cmd.ExecuteScalar();
						cn.Close();
						return retVal;
					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return 0;
				}
			}
		}
		/// <summary>
		/// Exposes the admin comparison on its own. It returns true only when both values equal
		/// AdminUser and AdminPass exactly, using ordinal, case-sensitive string equality.
		/// </summary>
		public bool CheckUserPass(string user, string pass)
		{
			using (new JaegerMonitor())
			{
				try{
					if (user != AdminUser || pass != AdminPass)
						return false;
					return true;
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return false;
				}
			}
		}
		/// <summary>
		/// Writes the flag for the given id through the procedure, with no credential check. The
		/// affected row count is not examined, so true means only that the call did not throw. The
		/// cached entry for the id is left unchanged.
		/// </summary>
		public bool DisableOldPelroTec(short id, bool disableOldPelroTecStatus)
		{
			using (new JaegerMonitor())
			{
				try{
					using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
					{
						SqlCommand cmd = new SqlCommand("sp_Web_Department_DisableOldPelroTec", cn);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("@ID", id);
						cmd.Parameters.AddWithValue("@DisableOldPelroTec", disableOldPelroTecStatus);
						cn.Open();
						cmd.ExecuteNonQuery();
						cn.Close();
						return true;
					}
				} catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception, "");
					return false;
				}
			}
		}

		/// <summary>
		/// The constructor is public, so callers can create instances besides DepartmentInstance.
		/// All state is static, so every instance shares the same cache and credentials.
		/// </summary>
		public ClsDepartment()
		{
		}
		/// <summary>
		/// Holds the shared instance. The explicit static constructor keeps the type from being
		/// marked beforefieldinit, so Instance is created on the first access to NestedDepartment,
		/// which is the first read of DepartmentInstance.
		/// </summary>
		private class NestedDepartment
		{
			static NestedDepartment()
			{
			}
			internal static readonly ClsDepartment Instance = new ClsDepartment();
		}
		public static ClsDepartment DepartmentInstance => NestedDepartment.Instance;
		// The interface's members in the form it names them (async), over the class's own members above.
		Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<short>> global::Server.Core.IDalDepartment.GetDepartmentIdAsync(string userName) => Task.FromResult<BusinessLayer.ReturnedSaveFuncInfoWithValue<short>>(GetDepartmentId(userName));
		/// <summary>
		/// The Guid lookup and the user/password lookup run synchronously before the
		/// already-completed task is returned.
		/// </summary>
		Task<WebDepartment?> global::Server.Core.IDalDepartment.LoadDataAsync(Guid tafsilGuid) => Task.FromResult<WebDepartment?>(LoadData(tafsilGuid));
		Task<WebDepartment?> global::Server.Core.IDalDepartment.LoadDataAsync(string userName, string password) => Task.FromResult<WebDepartment?>(LoadData(userName, password));
		// A branch by its user name: its id by name (GetDepartmentId), then the branch by id.
		async Task<WebDepartment?> global::Server.Core.IDalDepartment.GetAsync(string userName)
		{
			// Only HasError is checked, not whether a row was found. A name with no match still
			// goes on to LoadDataAsync with the unset id.
			var id = GetDepartmentId(userName);
			return id.HasError ? null : await LoadDataAsync(id.value);
		}
		/// <summary>
		/// Save is not awaited here, so the NullReferenceException it throws for a null item
		/// escapes from this call directly rather than inside the returned task.
		/// </summary>
		Task<BusinessLayer.ReturnedSaveFuncInfo> global::Server.Core.IDalDepartment.SaveAsync(WebDepartment item) => Task.FromResult<BusinessLayer.ReturnedSaveFuncInfo>(Save(item));
	}
}
