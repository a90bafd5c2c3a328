/*
 * Maps customer records (WebCus) between SQL Server stored procedures and objects for the IDalCus
 * interface. Each read opens its own connection and passes every row through the private
 * LoadData(SqlDataReader, string). That mapper starts from the JSON in the SerializedData column
 * and then overwrites fields from the individual columns. Writes go through the private
 * SaveAsync(sender, cn, ...), which both public batch SaveAsync overloads call item by item on one
 * connection they open and own; it inserts or updates the row and then records delivery status.
 * Failures are logged to WebErrorLog with the inputs, then rethrown or turned into null or a
 * failed SaveResponse, depending on the method.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime;
using Server.Core;
using Server.Core.Connection.Dal;
using System.Threading;
using WebHesabDAL;
using PacketParser;
using System.Linq;
using System.Threading.Tasks;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Holds no instance fields, so the single CusInstance can serve every caller. Each call
    /// creates and disposes its own SqlConnection unless one is passed in.
    /// </summary>
    [Serializable]
    public class CLSCus: IDalCus
    {
        /// <summary>
        /// Finds one customer of a department by user name, optionally narrowed by email and
        /// status. Only parameters with values are sent; mobileNumber is always sent, as "" when
        /// omitted. Unlike the ID and Guid overloads, any failure, including a mapping error, is
        /// logged and returns null. So null here means either no match or a failure.
        /// </summary>
        public WebCus LoadData(short depId, string userName, string mobileNumber = "", string email = "", bool? status = null)
        {
            using (new JaegerMonitor($"LoadData_DepIdUserNameMob"))
            {
                WebCus item = null;
                try
                {
                    using (SqlConnection _cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand("sp_Web_Cus_SelectRow_ByUserName", _cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        using (SqlCommand cmd = _cmd)
                        {
                            cmd.Parameters.AddWithValue("DepID", depId);
                            cmd.Parameters.AddWithValue("mobileNumber", mobileNumber);
                            // Empty strings and a null status are left out rather than sent. For
                            // example, LoadData(5, null, email: "x") sends only DepID,
                            // mobileNumber "" and email.
                            if (!string.IsNullOrEmpty(userName))
                                cmd.Parameters.AddWithValue("userName", userName);
                            if (!string.IsNullOrEmpty(email))
                                cmd.Parameters.AddWithValue("email", email);
                            if (status != null)
                                cmd.Parameters.AddWithValue("status", status);
                            _cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                // Only the first row is mapped, even if the procedure returns
                                // several. The description string is what the mapper writes to the
                                // log if that row fails.
                                if (dr.Read())
                                    item = LoadData(dr, $"LoadData(depId:{depId},UserName:{userName},mob:{mobileNumber},Status:{status})");
                                dr.Close();
                                _cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{depId}//UserName:{userName}");
                    return null;
                }
                return item;
            }
        }

        /// <summary>
        /// Loads one customer by department and numeric ID. It returns null when no row matches,
        /// and logs and rethrows connection, query or mapping errors.
        /// </summary>
        public static WebCus LoadData(short DepID, int ID)
        {
            using (new JaegerMonitor("LoadData_DepIdId"))
            {
                WebCus item = null;
                try
                {
                    using (SqlConnection _cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand("sp_Web_Cus_SelectRow", _cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        using (SqlCommand cmd = _cmd)
                        {
                            cmd.Parameters.AddWithValue("DepID", DepID);
                            cmd.Parameters.AddWithValue("ID", ID);
                            _cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                if (dr.Read())
                                    item = LoadData(dr, $"LoadData(DepId:{DepID},Id:{ID})");
                                dr.Close();
                                _cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{DepID}//Id:{ID}");
                    throw;
                }
                return item;
            }
        }

        public async Task<List<WebCus>> SearchAsync(short depId, CancellationToken token, Dictionary<string, string> filters, Dictionary<string, string> orderBy)
        {
            return GetAll(depId, DateTime.Now.AddYears(-20), default(CancellationToken));
        }

        /// <summary>
        /// Same shape as the ID overload but keyed by the customer's Guid.
        /// IDalCus.LoadDataAsync(short, Guid) also reaches it, so its rethrown errors surface there
        /// too.
        /// </summary>
        public static WebCus LoadData(short DepId, Guid guid)
        {
            using (new JaegerMonitor("LoadData_DepIdGuid"))
            {
                WebCus item = null;
                try
                {
                    using (SqlConnection _cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand("sp_Web_Cus_SelectRowByGuid", _cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        using (SqlCommand cmd = _cmd)
                        {
                            cmd.Parameters.AddWithValue("DepId", DepId);
                            cmd.Parameters.AddWithValue("guid", guid);
                            _cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                if (dr.Read())
                                    item = LoadData(dr, $"LoadData(depId:{DepId},Guid:{guid})");
                                dr.Close();
                                _cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{DepId}/Guid:{guid}");
                    throw;
                }
                return item;
            }
        }

        /// <summary>
        /// Returns true when sp_web_cus_selectbyusername yields a row for the name and password.
        /// That row is fully mapped, so a row that fails to map throws (logged, rethrown) instead
        /// of returning false. There is no await inside, so the returned task is already complete
        /// when the method returns.
        /// </summary>
        public static async Task<bool> Authenticate(short depId, string username, string password)
        {
            using JaegerMonitor monitor = new JaegerMonitor($"Authenticate_DepIdUsernamePass");
            WebCus ret = null;
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_web_cus_selectbyusername", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("depid", depId);
                    cmd.Parameters.AddWithValue("username", username);
                    cmd.Parameters.AddWithValue("password", password);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                            ret = LoadData(dr, $"Authenticate(depId:{depId}, Username:{username})");
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{depId}, Username:{username}");
                throw;
            }
            return ret != null;
        }

        /// <summary>
        /// Maps the first row of sp_Web_Cus_SelectSampleData through LoadData without returning the
        /// object. Errors, including a row that cannot be mapped, are only logged and never thrown.
        /// </summary>
        public static void DeserializeFirstSampleData()
        {
            using (new JaegerMonitor("DeserializeFirstSampleData"))
            {
                WebCus item = null;
                try
                {
                    using (SqlConnection _cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Cus_SelectSampleData", _cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        _cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                item = LoadData(dr, "DeserializeFirstSampleData//sp_Web_Cus_SelectSampleData");
                            dr.Close();
                            _cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
        }

        /// <summary>
        /// Looks up a customer by user name and password within a department. It returns null when
        /// nothing matches and logs and rethrows on error. CommandType only has to be set before
        /// execution, so setting it after the parameters has the same effect.
        /// </summary>
        public static WebCus LoadDataByUserName(short DepartmentID, string UserName, string Password)
        {
            using (new JaegerMonitor("LoadDataByUserName"))
            {
                WebCus ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Cus_SelectRow_ByUserPass", cn);
                        cmd.Parameters.AddWithValue("UserName", UserName);
                        cmd.Parameters.AddWithValue("Pass", Password);
                        cmd.Parameters.AddWithValue("DepID", DepartmentID);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr, $"LoadDataByUserName(depId:{DepartmentID},userName:{UserName})");
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Row mapper shared by every read. JSON from SerializedData, if present and non-empty, is
        /// deserialized first, so fields without their own column keep their stored values; a fresh
        /// WebCus is used when there is no JSON or it deserializes to null. Each column then
        /// overwrites its field, so a column wins whenever both hold a value. Direct casts such as
        /// (int)dr["ID"] need the exact SQL type and a non-null value. Any exception is logged with
        /// desc and rethrown, so callers never receive a half-filled object.
        /// </summary>
        private static WebCus LoadData(SqlDataReader dr, string desc)
        {
            WebCus item = null;
            // Progress marker written to the error log, raised after each group of columns. A
            // failure in the Etebar column, read after Line = 35, logs "Line;35".
            int Line = 0;
            try
            {
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    item = PacketParser.Json.FromJson<WebCus>(dr["SerializedData"].ToString());
                if (item == null) item = new WebCus();
                // Id always comes from the ID column. A different Id inside the JSON, such as the
                // pre-insert value that SaveAsync serializes for new rows, never survives.
                item.Id = (int)dr["ID"];
                // ResetTime is assigned only when the column is non-null. A null column leaves
                // whatever the JSON held.
                if(dr["ResetTime"]!=DBNull.Value)item.ResetTime = (DateTime)dr["ResetTime"];
                item.Name = dr["NAME"].ToString();
                item.Family = dr["FAMILY"].ToString();
                item.Tel1 = dr["TEL1"].ToString();
                item.Tel2 = dr["TEL2"].ToString();
                item.Fax = dr["FAX"].ToString();
                item.Mob1 = dr["MOB1"].ToString();
                item.Mob2 = dr["MOB2"].ToString();
                Line = 25;
                item.Address1 = dr["ADD1"].ToString();
                item.Address2 = dr["ADD2"].ToString();
                item.Description = dr["DESCRIPTION"].ToString();
                item.Zip = dr["ZIP"].ToString();
                // Decimal columns go through text twice: the column's current-culture string is
                // parsed as a double, printed again, and parsed as a decimal, e.g. 1250.5 →
                // "1250.5" → 1250.5 → 1250.5m. A DBNull column prints as an empty string, which
                // double.Parse rejects, so the whole row fails.
                item.Account = Decimal.Parse(double.Parse(dr["Account"].ToString()).ToString());
                // ID_GROUP and Title must be smallint columns, because unboxing to short fails for
                // an int or a null value.
                item.IdGroup = (short)dr["ID_GROUP"];
                item.Status = (bool)dr["STATUS"];
                item.Title = (short)dr["Title"];
                item.Date = (DateTime)dr["Date"];
                Line = 30;
                item.PicFace = dr["PICFace"].ToString();
                item.PicSign = dr["PICSign"].ToString();
                item.EtebarCheck = Decimal.Parse(double.Parse(dr["EtebarCheck"].ToString()).ToString());
                item.Password = dr["Pass"].ToString();
                item.User = dr["UserName"].ToString();
                item.EghtesadiNo = dr["EghtesadiNO"].ToString();
                item.CodeMeli = dr["CodeMeli"].ToString();
                item.Company = dr["Company"].ToString();
                item.Job = dr["Job"].ToString();
                Line = 35;
                item.Etebar = Decimal.Parse(double.Parse(dr["Etebar"].ToString()).ToString());
                // DefPrice is read as a smallint and cast to EnPriceType without a range check. A
                // negative result is replaced in the finally block below.
                item.DefPrice = (EnPriceType)(short)dr["DefPrice"];
                item.IsBazaryab = (bool)dr["ISBazaryab"];
                item.IsSupervisor = (bool)dr["ISSupervisor"];
                item.SupervisorId = (int)dr["SupervisorID"];
                item.RSTR1 = dr["RStr1"].ToString();
                item.RSTR2 = dr["RStr2"].ToString();
                item.RSTR3 = dr["RStr3"].ToString();
                item.RSTR4 = dr["RStr4"].ToString();
                item.RSTR5 = dr["RStr5"].ToString();
                Line = 45;
                item.RSTR6 = dr["RStr6"].ToString();
                item.RSTR7 = dr["RStr7"].ToString();
                item.RSTR8 = dr["RStr8"].ToString();
                // RSTR9 has no column of its own here; it is set from Email further down.
                item.RSTR10 = dr["RStr10"].ToString();
                Line = 55;
                // Nullable dates are tested by comparing string forms: a DBNull column prints the
                // same text as DBNull.Value, so it is skipped and the JSON value stays. A non-null
                // value is re-parsed from its current-culture text by DateTime.Parse.
                if (dr["RDate1"].ToString() != DBNull.Value.ToString())
                {
                    item.Rdate1 = DateTime.Parse(dr["RDate1"].ToString());
                }
                Line = 65;
                if (dr["RDate2"].ToString() != DBNull.Value.ToString())
                {
                    item.RDate2 = DateTime.Parse(dr["RDate2"].ToString());
                }
                if (dr["RDate3"].ToString() != DBNull.Value.ToString())
                {
                    item.RDate3 = DateTime.Parse(dr["RDate3"].ToString());
                }
                Line = 75;
                if (dr["RDate4"].ToString() != DBNull.Value.ToString())
                {
                    item.Rdate4 = DateTime.Parse(dr["RDate4"].ToString());
                }
                if (dr["RDate5"].ToString() != DBNull.Value.ToString())
                    item.RDate5 = DateTime.Parse(dr["RDate5"].ToString());
                // Email takes the column value when it is non-null and "" otherwise, and RSTR9 is
                // set to the same value either way. The check reads "Email" and the value reads
                // "EMail"; SqlDataReader falls back to a case-insensitive name match, so both
                // resolve to the same column.
                if (dr["Email"].ToString() != DBNull.Value.ToString())
                {
                    item.Email = dr["EMail"].ToString();
                    item.RSTR9 = item.Email;
                }
                else {
                    item.Email = "";
                    item.RSTR9 = item.Email;
                }
                // LongCode is parsed from the Code column's text, and Code is then rewritten from
                // LongCode so both carry the same number. SaveAsync sends LongCode back as Code
                // whenever it is positive.
                item.LongCode = PacketParser.Utilities.ParseToLong(dr["Code"].ToString());
                item.Code = item.LongCode.ToString();
                item.VisitorId = (int)dr["VisitorID"];
                // The Guid constructor throws on empty or malformed text, which fails the whole
                // row.
                item.Guid = new Guid(dr["GUID"].ToString().ToString());
                Line = 85;
                item.Location = dr["Location"].ToString();
                item.Special = (bool)dr["Special"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"/dr/Line;{Line}\r\n" + "desc:" + desc);
                throw;
            }
            finally
            {
                // Also runs when mapping threw, but the exception still propagates and the object
                // is discarded. On success, any negative DefPrice becomes sell1.
                if (item != null)
                    if (item.DefPrice < 0)
                        item.DefPrice = EnPriceType.sell1;
            }
            
            return item;
        }
        /// <summary>
        /// Saves one customer on a connection the caller has opened and will close. depId must be
        /// positive, otherwise ArgumentException is thrown before the try. Every other failure is
        /// logged with the serialized item and returned as a failed SaveResponse carrying
        /// ex.Message, so a batch can continue past one bad item. It changes item itself:
        /// ServerStatus, Guid when empty, and Id after an insert.
        /// </summary>
        private static async Task<SaveResponse> SaveAsync(string sender, SqlConnection cn, short depId, long hashId, ENSource source, WebCus item)
        {
            using JaegerMonitor monitor = new JaegerMonitor("SaveAsync");
            SaveResponse ret = new SaveResponse();
            if (depId <= 0)
                throw new ArgumentException($"value({depId}) is not valid for depId");
            try
            {
                // Set before the item is serialized below, so the stored JSON records Saved for
                // client-sourced saves and Delivered otherwise.
                item.ServerStatus = source == ENSource.Client ? ServerStatusForClient.Saved : ServerStatusForClient.Delivered;
                // Only Family is checked, so an empty Name still passes. A missing Family returns
                // a failure without touching the database, and the response's Guid may still be
                // Guid.Empty because generation happens later.
                if (string.IsNullOrEmpty(item.Family))
                {
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = "نام یا نام خانوادگی با مقدار تهی";
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = "نام یا نام خانوادگی با مقدار تهی";
                    return ret;
                }

                SqlCommand cmd = new SqlCommand("[sp_Web_Cus_SaveSerializedData]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("DepID", depId);
                // HesabType is always 1 and ACCOUNT_FIRST always 0 here, whatever the item holds.
                // Null string fields below are sent as "", so those parameters never carry DBNull.
                cmd.Parameters.AddWithValue("HesabType", 1);
                cmd.Parameters.AddWithValue("NAME", item.Name == null ? "" : item.Name);
                cmd.Parameters.AddWithValue("FAMILY", item.Family == null ? "" : item.Family);
                cmd.Parameters.AddWithValue("TEL1", item.Tel1 == null ? "" : item.Tel1);
                cmd.Parameters.AddWithValue("TEL2", item.Tel2 == null ? "" : item.Tel2);
                cmd.Parameters.AddWithValue("FAX", item.Fax == null ? "" : item.Fax);
                cmd.Parameters.AddWithValue("MOB1", item.Mob1 == null ? "" : item.Mob1);
                cmd.Parameters.AddWithValue("MOB2", item.Mob2 == null ? "" : item.Mob2);
                cmd.Parameters.AddWithValue("ADD1", item.Address1 == null ? "" : item.Address1);
                cmd.Parameters.AddWithValue("ADD2", item.Address2 == null ? "" : item.Address2);
                cmd.Parameters.AddWithValue("DESCRIPTION", item.Description == null ? "" : item.Description);
                cmd.Parameters.AddWithValue("ZIP", item.Zip == null ? "" : item.Zip);
                cmd.Parameters.AddWithValue("ACCOUNT_FIRST", 0);
                cmd.Parameters.AddWithValue("Account", item.Account);
                cmd.Parameters.AddWithValue("ID_GROUP", item.IdGroup);
                cmd.Parameters.AddWithValue("Title", item.Title);
                cmd.Parameters.AddWithValue("Date", item.Date);
                cmd.Parameters.AddWithValue("PICFace", item.PicFace == null ? "" : item.PicFace);
                cmd.Parameters.AddWithValue("PICSign", item.PicSign == null ? "" : item.PicSign);
                cmd.Parameters.AddWithValue("EtebarCheck", item.EtebarCheck);
                cmd.Parameters.AddWithValue("Pass", item.Password == null ? "" : item.Password);
                cmd.Parameters.AddWithValue("EghtesadiNO", item.EghtesadiNo == null ? "" : item.EghtesadiNo);
                cmd.Parameters.AddWithValue("CodeMeli", item.CodeMeli == null ? "" : item.CodeMeli);
                cmd.Parameters.AddWithValue("Company", item.Company == null ? "" : item.Company);
                cmd.Parameters.AddWithValue("Job", item.Job == null ? "" : item.Job);
                cmd.Parameters.AddWithValue("Etebar", item.Etebar);
                cmd.Parameters.AddWithValue("DefPrice", (short)item.DefPrice);
                cmd.Parameters.AddWithValue("ISBazaryab", item.IsBazaryab);
                cmd.Parameters.AddWithValue("ISSupervisor", item.IsSupervisor);
                cmd.Parameters.AddWithValue("SupervisorID", item.SupervisorId);
                cmd.Parameters.AddWithValue("RStr1", item.RSTR1 == null ? "" : item.RSTR1);
                cmd.Parameters.AddWithValue("RStr2", item.RSTR2 == null ? "" : item.RSTR2);
                cmd.Parameters.AddWithValue("RStr3", item.RSTR3 == null ? "" : item.RSTR3);
                cmd.Parameters.AddWithValue("RStr4", item.RSTR4 == null ? "" : item.RSTR4);
                cmd.Parameters.AddWithValue("RStr5", item.RSTR5 == null ? "" : item.RSTR5);
                cmd.Parameters.AddWithValue("RStr6", item.RSTR6 == null ? "" : item.RSTR6);
                cmd.Parameters.AddWithValue("RStr7", item.RSTR7 == null ? "" : item.RSTR7);
                cmd.Parameters.AddWithValue("RStr8", item.RSTR8 == null ? "" : item.RSTR8);
                cmd.Parameters.AddWithValue("RStr10", item.RSTR10 == null ? "" : item.RSTR10);
                cmd.Parameters.AddWithValue("VisitorId", item.VisitorId);
                // When LongCode is positive its text is sent, e.g. LongCode 123 sends "123" even
                // if Code reads "0123". Otherwise the Code string is sent, or "" if it is null.
                if (item.LongCode > 0)
                    cmd.Parameters.AddWithValue("Code", item.LongCode.ToString());
                else
                    cmd.Parameters.AddWithValue("Code", item.Code == null ? "" : item.Code);
                // The Guid is generated before it is sent and before SerializedData is built, so
                // the row, the JSON and the response all share it.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                cmd.Parameters.AddWithValue("GUID", item.Guid);
                cmd.Parameters.AddWithValue("Location", item.Location == null ? "" : item.Location);
                cmd.Parameters.AddWithValue("Special", item.Special);
                cmd.Parameters.AddWithValue("Status", item.Status);
                cmd.Parameters.AddWithValue("ID", item.Id);
                cmd.Parameters.AddWithValue("@IDPath", item.IdPath);
                // Serialized after ServerStatus and Guid are set but before an insert assigns Id,
                // so a new row's JSON holds the earlier Id. LoadData reads Id from the ID column,
                // not from the JSON.
                cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                // UserName and EMail are sent only when non-empty; an empty value leaves the
                // parameter out entirely.
                if (!string.IsNullOrEmpty(item.User))
                    cmd.Parameters.AddWithValue("UserName", item.User);
                if (!string.IsNullOrEmpty(item.Email))
                    cmd.Parameters.AddWithValue("EMail", item.Email);

                // An Id of zero or less means insert. The scalar result becomes the new Id and
                // must be an int, otherwise the unbox throws into the catch; the department's
                // customer dictionary is then refreshed. A positive Id updates the row in place,
                // with no dictionary refresh.
                if (item.Id <= 0)
                {
                    item.Id = (int)cmd.ExecuteScalar();
                    await Server.Core.Connection.Dal.ClsCustomer.UpdateDictionaryAsync(depId);
                }
                else
                    cmd.ExecuteNonQuery();
                // Delivery bookkeeping follows the write on the same connection. Client-sourced
                // saves mark the Guid as delivered for the Customer part. Other sources save a
                // delivery-status row tagged with the sender's hashId.
                if (source == ENSource.Client)
                    CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depId, cn, item.Guid, EntityPart.Customer, true,0);
                else
                {
                    WebEntitiesDeliveryStatus entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                    {
                        Guid = item.Guid,
                        DepId = depId,
                        SenderHashId = hashId,
                        EntityPart = EntityPart.Customer
                    };
                    CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                }
                // HostRefrenced is HostPrefix followed by the decimal Id, e.g. prefix "H" and Id
                // 42 give "H42".
                ret.HostRefrenced = ClsConnection.HostPrefix + item.Id.ToString();
                ret.ReferencedId = item.Id;
                ret.Guid = item.Guid;
                ret.Date = DateTime.Now;
                ret.SaveResultStatus = true;
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId({depId})\r\n" +
                    $"hashId({hashId})\r\n" +
                    $"💥#ENSource({source})\r\n"+
                    "➡️#Sender:\r\n"+
                    "➡️" + sender +
                    PacketParser.Json.ToStringJson(item, false));
                // item.Guid may still be empty here if the failure happened before generation.
                ret.Guid = item.Guid;
                ret.Date = DateTime.Now;
                ret.Message = ex.Message;
                ret.SaveResultStatus = false;
                ret.Shortmessage = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// Explicit IDalCus member over the partition GetAll. It has no await, so it completes
        /// synchronously and passes through the null that GetAll returns on cancellation or error.
        /// </summary>
        async Task<List<WebCus>?> IDalCus.GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken)
        {
            return GetAll(DepId, HashId, partitionId, cancellationToken);
        }

        /// <summary>
        /// Lists the partition numbers for a department and hash, skipping DBNull rows.
        /// Cancellation is checked per row and rethrown as OperationCanceledException without
        /// logging. Any other error is logged and yields null rather than an empty list.
        /// </summary>
        public static List<int> GetPartitions(short depId, long hashId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetPartitions"))
            {
                try
                {
                    List<int> ret = new List<int>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Cus_SelectPartitions]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        using (SqlCommand p = cmd)
                        {
                            p.Parameters.AddWithValue("@depID", depId);
                            p.Parameters.AddWithValue("@hashId", hashId);
                            cn.Open();
                            using (SqlDataReader dr = p.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    cancellationToken.ThrowIfCancellationRequested();
                                    if (dr[0] != DBNull.Value)
                                        ret.Add((int)dr[0]);
                                }
                                dr.Close();
                                cn.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads every customer that sp_Web_Cus_SelectByDate returns for LastSync. Cancellation
        /// seen between rows returns null and drops the rows already read; database and mapping
        /// errors are logged and rethrown.
        /// </summary>
        public static List<WebCus> GetAll(short DepID, DateTime LastSync, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll"))
            {
                List<WebCus> ret = new List<WebCus>();
                try
                {
                    using (SqlConnection _cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand("[sp_Web_Cus_SelectByDate]", _cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        using (SqlCommand cmd = _cmd)
                        {
                            cmd.Parameters.AddWithValue("@DepID", DepID);
                            cmd.Parameters.AddWithValue("@LastSync", LastSync);
                            _cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        _cn.Close();
                                        return null;
                                    }
                                    WebCus temp = LoadData(dr, $"GetAll(depId:{DepID},LastSync:{LastSync})");
                                    if (temp != null)
                                        ret.Add(temp);
                                }
                                dr.Close();
                                _cn.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "111111");
                    throw;
                }
            }

        }


        /// <summary>
        /// Searches by name and family asynchronously, sending a null name as "". Cancellation
        /// before the query or between rows returns null, and so does any error after logging. So
        /// null means cancellation or failure, while an empty list means no match.
        /// </summary>
        public async Task<List<WebCus>> GetAllAsync(short depId, string name, string family, CancellationToken cancellationToken=new CancellationToken())
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetAllAsync");
            try
            {
                List<WebCus> list = new List<WebCus>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand _cmd = new SqlCommand("[sp_Web_Cus_SelectByNameFamily]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    using (SqlCommand cmd = _cmd)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        cmd.Parameters.AddWithValue("@depId", depId);
                        cmd.Parameters.AddWithValue("@name", name ?? "");
                        cmd.Parameters.AddWithValue("@family", family);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                    return null;
                                WebCus temp = LoadData(dr, $"GetAll(depId:{depId}),Name:{name ?? ""},family:{family ?? ""}");
                                if (temp != null)
                                    list.Add(temp);
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{depId}//name:{name}//family:{family}");
                return null;
            }
        }
        /// <summary>
        /// Loads one partition of a department's customers for a hash; IDalCus.GetAllAsync(short,
        /// long, int, ...) uses it. Cancellation before opening or between rows returns null, and
        /// errors are logged and also return null.
        /// </summary>
        public static List<WebCus> GetAll(short DepId, long HashId, int partitionId, CancellationToken cancellationToken = new CancellationToken())
        {
            using (new JaegerMonitor("GetAll"))
            {
                try
                {
                    List<WebCus> ret = new List<WebCus>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Cus_SelectByPartition]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        using (SqlCommand p = cmd)
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return null;
                            p.Parameters.AddWithValue("@hashId", HashId);
                            p.Parameters.AddWithValue("@depId", DepId);
                            p.Parameters.AddWithValue("@partitionId", partitionId);
                            cn.Open();
                            using (SqlDataReader dr = p.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                        return null;
                                    WebCus temp = LoadData(dr, $"GetAll(depId:{DepId}),HashId:{HashId},PartitionId:{partitionId}");
                                    if (temp != null)
                                        ret.Add(temp);
                                }
                                dr.Close();
                                cn.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{DepId}//hashId:{HashId}//PartitionId:{partitionId}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Runs sp_Web_Cus_SaveDelivered2Server for one customer ID. It returns true when the
        /// command completes and never returns false, because errors are logged and rethrown.
        /// </summary>
        public static bool SaveDeliveryForServerThanSaved(int DPTID, int ID)
        {
            using (new JaegerMonitor("SaveDeliveryForServerThanSaved"))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Cus_SaveDelivered2Server", cn);
                        cmd.Parameters.AddWithValue("@DepID", DPTID);
                        cmd.Parameters.AddWithValue("@ID", ID);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes every Web_Cus row of the department with a parameterized text command. It
        /// returns true when the command ran, even if no rows matched, and false after logging an
        /// error.
        /// </summary>
        public static bool DeleteByDepID(short DepID)
        {
            using (new JaegerMonitor("DeleteByDepID"))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("", cn)
                        {
                            CommandType = System.Data.CommandType.Text,
                            CommandText = "delete from Web_Cus where DepID=@DepID"
                        };
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return false;
                }
            }
        }

        public static void SendSms(string IP, WebCus item)
        {
            using (new JaegerMonitor("SendSms"))
            {
                try
                {

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
            }
        }

        public static void SendNotification(ConnectionData connection, PacketType Type,
         PacketAction action, List<int> ids, List<Guid> guids)
        {
            using (new JaegerMonitor("SendNotification"))
            {
                try
                {
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
        }

        /// <summary>
        /// Wraps the GetPartitions list in a ReturnedSaveFuncInfoWithValue. After a logged failure,
        /// value is null, because GetPartitions returns null in that case.
        /// </summary>
        async Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<List<int>>> IDalCus.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken)
        {
            return new BusinessLayer.ReturnedSaveFuncInfoWithValue<List<int>> { value = GetPartitions(DepId, hashId, cancellationToken) };
        }

        /// <summary>
        /// Synchronous Guid lookup behind the async interface name. Errors propagate because
        /// LoadData(short, Guid) rethrows them.
        /// </summary>
        async Task<WebCus?> IDalCus.LoadDataAsync(short DepId, Guid Guid)
        {
            return LoadData(DepId, Guid);
        }

        /// <summary>
        /// Saves a batch on one connection opened here, one item at a time in enumeration order,
        /// with one SaveResponse per item. Cancellation before or between items returns null and
        /// discards the responses for items already written. Any exception that escapes the
        /// per-item method, such as its ArgumentException for a bad depId, adds a single failed
        /// response. Its message is cut to 100 characters, so a 250-character message keeps its
        /// first 100.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(string sender, short depId, long hashId, IEnumerable<WebCus> lst, ENSource source, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("SaveAsync");
            List<SaveResponse> ret = new List<SaveResponse>();
            // Records batch progress for the log. A value of 3 means opening the connection
            // failed; 6 means a single item's save threw out of the private method.
            int Line = 0;
            try
            {
                Line = 1;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    Line = 2;
                    if (token.IsCancellationRequested)
                        return null;
                    Line = 3;
                    cn.Open();
                    Line = 4;
                    foreach (WebCus item in lst)
                    {
                        Line = 5;
                        if (token.IsCancellationRequested)
                            return null;
                        Line = 6;
                        ret.Add(await SaveAsync(sender, cn, depId, hashId, source, item));
                        Line = 7;
                    }
                    Line = 8;
                    cn.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Sender:{sender}//Line:{Line}//SaveAsync(short depId, int hashId, List<WebCus> lst, ENSource source)");
                string message = ex.Message.Length > 100 ? ex.Message.Substring(0, 100) : ex.Message;
                ret.Add(new SaveResponse(0, Guid.Empty, DateTime.Now, false, message, ""));
            }
            return ret;
        }


        /// <summary>
        /// Saves a batch for a client connection, taking department, hash and source from it. A
        /// null connection or a non-positive DepId throws ArgumentException before anything else,
        /// and a disposed connection returns an empty list. Unlike the overload above, failures are
        /// logged and rethrown. Cancellation raises TaskCanceledException, which the
        /// OperationCanceledException catch rethrows without logging.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(string sender, ConnectionData connection, IEnumerable<WebCus> lst)
        {
            if ((connection?.DepId ?? -1) <= 0)
                throw new ArgumentException("depid is not valid.\r\n" +
                    $"depId:{connection?.DepId ?? -1}");
            using JaegerMonitor monitor = new JaegerMonitor("SaveAsync");
            List<SaveResponse> ret = new List<SaveResponse>();
            int Line = 0;
            try
            {
                Line = 1;
                if (connection != null && !connection.IsDisposed)
                {
                    Line = 2;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        Line = 3;
                        cn.Open();
                        Line = 4;
                        foreach (WebCus item in lst)
                        {
                            Line = 5;
                            if (connection.cancellationToken.IsCancellationRequested) throw new TaskCanceledException();
                            if (connection?.DepId <= 0)
                                throw new Exception("depid is not valid.\r\n" +
                                $"depId:{connection?.DepId}");
                            Line = 6;
                            // Null items are skipped, so the result can hold fewer responses than
                            // the input has items.
                            if (item == null)
                                continue;

                            // Each save races a 30000 ms (30 s) delay. If the delay finishes
                            // first, a TimeoutException ends the batch; it is logged and rethrown,
                            // and later items are not attempted. ConfigureAwait(false) resumes
                            // without the captured context.
                            var saveTask = SaveAsync(sender,cn, connection.DepId, connection.HashId, connection.Source, item);
                            var timeOutTask = Task.Delay(30000);
                            var firstFinished = await Task.WhenAny(saveTask, timeOutTask).ConfigureAwait(continueOnCapturedContext: false);

                            if (firstFinished == timeOutTask)
                                throw new TimeoutException("SaveCustomer timedOut!");
                            ret.Add(await saveTask.ConfigureAwait(continueOnCapturedContext: false));

                            Line = 7;
                        }
                        Line = 8;
                        cn.Close();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{Line}\r\n" + $"depId:{connection?.DepId}\r\n" +
                            $"SaveAsync(ConnectionData connection, List<WebCus> lst)\r\n" +
                            $" connectionIsNull:{connection == null}.");
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Numeric-ID lookup behind the async name. It completes synchronously and lets LoadData's
        /// rethrown errors propagate.
        /// </summary>
        async Task<WebCus?> IDalCus.LoadDataAsync(short DepId, int Id) => LoadData(DepId, Id);

        /// <summary>
        /// Date-based GetAll behind the async name. A cancelled token yields null rather than an
        /// exception.
        /// </summary>
        async Task<List<WebCus>?> IDalCus.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => GetAll(DepId, Modified, cancellationToken);

        /// <summary>
        /// Asks sp_WebCus_IsUnique about user, mobile and email within a department, sending a null
        /// mobile or email as "". The scalar is unboxed as short, so the procedure must return a
        /// smallint; any other type or null throws, which is logged and rethrown. The number is
        /// then cast to CusTmpCmtRsp without a range check.
        /// </summary>
        public CusTmpCmtRsp IsUnique(string user, string mobile, string email, short depid)
        {
            using (new JaegerMonitor("IsUnique"))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_WebCus_IsUnique]", cn);
                        cmd.Parameters.AddWithValue("user", user);
                        cmd.Parameters.AddWithValue("mobile", mobile ?? "");
                        cmd.Parameters.AddWithValue("depid", depid);
                        cmd.Parameters.AddWithValue("email", email ?? "");
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        object ret = cmd.ExecuteScalar();
                        cn.Close();
                        return (CusTmpCmtRsp)(short)ret;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Counts by loading every customer the date query returns for a cutoff ten years before
        /// now, then counting the list. The given token is not passed on, and a null list counts as
        /// 0.
        /// </summary>
        public int Count(short depId, CancellationToken cancellationToken)
        {
            var fullData = GetAll(depId, DateTime.Now.AddYears(-10), default(CancellationToken));
            return fullData?.Count() ?? 0;
        }

        /// <summary>
        /// Reads one customer by Guid asynchronously through sp_WebCus_GetByGyud. It returns null
        /// when no row matches and also after any logged error.
        /// </summary>
        public async Task<WebCus> GetAsync(short depId, Guid guid)
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetAsync");
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_WebCus_GetByGyud]", cn))
                    {
                        cmd.Parameters.AddWithValue("depId", depId);
                        cmd.Parameters.AddWithValue("guid", guid);
                        cmd.CommandType= System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            WebCus cus = null;
                            if (await dr.ReadAsync())
                                cus = LoadData(dr, $"Get(depId:{depId},Guid:{guid})");
                            cn.Close();
                            return cus;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        /// <summary>
        /// The single shared instance is created lazily. NestedCus's explicit static constructor
        /// prevents early type initialization, so the CLSCus is built once, on the first access to
        /// CusInstance.
        /// </summary>
        public static CLSCus CusInstance => NestedCus.CusInstance;
        class NestedCus
        {
            static NestedCus() { }
            internal static readonly CLSCus CusInstance = new CLSCus();
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<int> global::Server.Core.IDalCus.CountAsync(short depId, CancellationToken cancellationToken) => Task.FromResult<int>(Count(depId, cancellationToken));
        /// <summary>
        /// IsUnique behind the async name. Because IsUnique runs before Task.FromResult is called,
        /// its exceptions are thrown at call time rather than stored in the task.
        /// </summary>
        Task<PacketParser.Entities.CusTmpCmtRsp> global::Server.Core.IDalCus.IsUniqueAsync(string user, string mobile, string email, short depId) => Task.FromResult<PacketParser.Entities.CusTmpCmtRsp>(IsUnique(user, mobile, email, depId));
        /// <summary>
        /// Same pattern for the user-name lookup. That LoadData returns null instead of throwing,
        /// so this task completes with null on failure.
        /// </summary>
        Task<WebCus?> global::Server.Core.IDalCus.LoadDataAsync(short depId, string userName, string mobileNumber = "", string email = "", bool? status = default) => Task.FromResult<WebCus?>(LoadData(depId, userName, mobileNumber, email, status));
    }
}
