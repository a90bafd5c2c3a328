/*
 * Reads, lists, saves and deletes LKInfo rows in SQL Server through stored procedures, mostly
 * against ConnectionString.LocalConnection. Delete and the single-item SaveAsync also write to
 * ConnectionString.RemoteConnection when it is set. Every reader-based method sends each row
 * through the private LoadData(SqlDataReader, ...) mapper, which can also fetch the matching
 * customer through an ICusDal. Most methods catch errors and log them to WebErrorLog, so callers
 * get null, false, an empty or partial list, or a result object carrying the error instead of an
 * exception. Saves retry after delays, and the list SaveAsync runs per-item saves concurrently
 * with a cap on pending tasks.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SqlServer.Server;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Settings;
using SharedActivation;
using Serilog;

namespace PacketParser.Activation
{
    /// <summary>
    /// Has only static methods and no fields, so the state its methods share is the connection
    /// strings and the database itself.
    /// </summary>
    public class CLSLKInfo
    {
        /// <summary>
        /// مقادیر آن ممکن است نال باشد بنابراین قبل از استفاده فیلد
        /// Tafsilguid
        /// را چک کنید
        /// اگر خالی بود به این مفهوم است که در جدول تعاریف لک پیدا نشده است
        /// </summary>
        /// <param name="Serial"></param>
        /// <param name="loadCustomer"></param>
        /// <param name="cusDal"></param>
        /// <returns></returns>
        public static LKInfo LoadData(long Serial, bool loadCustomer, ICusDal cusDal)
        {
            // Disposed when the method returns, so it spans the query, the row mapping and any
            // logging in the catch.
            using var monitor = new JaegerMonitor();
            LKInfo ret = null;
            // Progress marker included in the error log so an entry shows which step was reached;
            // the values are step labels, not source positions.
            var line = 0;
            try
            {
                // A zero or negative serial returns null without any database call, the same
                // result as a serial that is not found.
                if (Serial <= 0)
                    return ret;
                line = 1;
                // A serial longer than 12 digits is cut to its first 12 characters and parsed
                // back, so 1234567890123456 is looked up as 123456789012; shorter serials pass
                // unchanged.
                if (Serial.ToString().Length > 12)
                    Serial = Serial.ToString().Substring(0, 12).ParseToLong();
                line = 2;
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    line = 3;
                    var cmd = new SqlCommand("sp_LKInfo_SelectRow", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    try
                    {
                        line = 4;
                        cmd.Parameters.AddWithValue("@LKSerial", Serial);
                        line = 5;
                        cn.Open();
                        var dr = cmd.ExecuteReader();
                        try
                        {
                            line = 6;
                            // Only the first row is used; if the procedure returns no rows, ret
                            // stays null.
                            if (dr.Read())
                            {
                                line = 7;
                                // The caller label only tags log entries written by the mapper.
                                // The mapper's cusDal null check runs outside its own try, so that
                                // exception reaches the catch below instead.
                                ret = LoadData(dr, loadCustomer, cusDal, $"LoadData(Serial:{Serial},LoadCus:{loadCustomer})");
                                line = 8;
                            }
                            line = 9;
                            dr.Close();
                            cn.Close();
                        }
                        finally
                        {
                            dr.Dispose();
                        }
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {

                // Any failure is logged with the step marker, and ret is returned as it stands,
                // which is null unless the mapper had already returned.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            return ret;
        }

        /// <summary>
        /// No try/catch here, unlike most methods in the class, so connection, query or conversion
        /// errors reach the caller. Each row becomes a name plus the lkserial text parsed with
        /// ParseToLong.
        /// </summary>
        public static List<LkInfoMicro> GetAllLks()
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LkInfoMicro>();
            using (var cn = new SqlConnection(ConnectionString.LocalConnection))
            {
                var cmd = new SqlCommand("sp_LkMicro_SelectAllLk", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                cn.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        ret.Add(new LkInfoMicro
                        {
                            Name = dr["name"].ToString(),
                            LkSerial = dr["lkserial"].ToString().ParseToLong()
                        });
                    }
                    dr.Close();
                    cn.Close();
                    return ret;
                }
            }
        }

        /// <summary>
        /// Same shape as GetAllLks, but LkSerial is filled from the androidime column, so here it
        /// holds that value. Errors also propagate to the caller.
        /// </summary>
        public static List<LkInfoMicro> GetAllImes()
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LkInfoMicro>();
            using (var cn = new SqlConnection(ConnectionString.LocalConnection))
            {
                var cmd = new SqlCommand("sp_LkMicro_SelectAllIme", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                cn.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        ret.Add(new LkInfoMicro
                        {
                            Name = dr["name"].ToString(),
                            LkSerial = dr["androidime"].ToString().ParseToLong()
                        });
                    }
                    dr.Close();
                    cn.Close();
                    return ret;
                }
            }
        }

        /// <summary>
        /// اگر اشکالی وجود نداشته رشته خالی باز گردانده میشود
        /// </summary>
        /// <param name="softSerail"></param>
        /// <param name="LK"></param>
        /// <returns></returns>
        public static string Check(string softSerail, LKInfo LK)
        {
            // A failed record takes priority over every other check and returns a message with the
            // serial and FailedDescription, before the software serial is even looked at.
            if (LK != null && LK.IsFailed)
            {
                return $"مشترک گرامی،\r\nقفل شما با سریال {LK.LKSerial}\r\nبعلت {LK.FailedDescription}\r\nمسدود میباشد.";
            }
            // An empty TafsilGuid throws instead of returning a message, so callers must handle an
            // exception from this method. A null LK skips this check and falls through to the
            // branches below.
            if (LK != null && LK.TafsilGuid == Guid.Empty)
            {
                throw new Exception($"قفل با شماره سریال{LK.LKSerial}\r\nدر سیستم تعریف نشده است.\r\nTafsilGuid is Empty!");
            }

            // Branch order matters: a software serial shorter than 10 characters is reported
            // before a null LK is, so a short serial with no record gets the invalid-serial
            // message.
            if (LK != null && LK.IsFailed)
                return LK.FailedDescription;
            else if (softSerail.Length < 10)
                return "سریال نرم افزار وارد شده معتبر نمیباشد";
            else if (LK == null)
                return "قفل در سیستم تعریف نشده است.";
            else
            {
                // The first four characters of the serial pick the version, and the async load is
                // run synchronously. A serial with fewer than four digits makes Substring throw.
                var ver = CLSVersion.LoadDataAsync(LK.LKSerial.ToString().Substring(0, 4)).GetAwaiter().GetResult();
                // Passes only when ExpireDate is strictly later than the version's PublishDateM.
                // An expiry equal to the publish date gets the renewal message naming StrVersion.
                if (LK.ExpireDate > ver.PublishDateM)
                    return string.Empty;
                else
                    return $"شما مجوز استفاده از نسخه {ver.StrVersion} را ندارید لطفا جهت تمدید قرارداد اقدام فرمایید.\r\nhttps://www.activation-portal.example/Active.aspx?LK={LK.LKSerial}";
            }
        }

        /// <summary>
        /// When a remote connection string is set, the remote delete starts on the thread pool and
        /// is not awaited. Its bool is discarded, and the returned value reflects only the local
        /// delete.
        /// </summary>
        public static bool Delete(long LKSerial)
        {
            if (!string.IsNullOrEmpty(ConnectionString.RemoteConnection))
                Task.Run(() => Delete(LKSerial, ConnectionString.RemoteConnection));
            return Delete(LKSerial, ConnectionString.LocalConnection);
        }

        /// <summary>
        /// Returns true whenever the procedure runs without throwing, whether or not a row matched.
        /// Any exception is logged and gives false.
        /// </summary>
        private static bool Delete(long LKSerial, string connectionString)
        {
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    var cmd = new SqlCommand("[sp_LKInfo_DeleteRow]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@LKSerial", LKSerial);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Every row is loaded with customer data, so cusDal must not be null. A null cusDal makes
        /// the mapper throw on the first row; the catch logs it and the list comes back empty. Any
        /// later failure returns the rows gathered so far.
        /// </summary>
        public static List<LKInfo> GetALL(DateTime beginExpireDate, DateTime endExpireDate, ICusDal cusDal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LKInfo>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKInfo_soon_expired]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@BeginExpireDate", beginExpireDate);
                        cmd.Parameters.AddWithValue("@EndExpireDate", endExpireDate);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                ret.Add(LoadData(dr, true, cusDal, $"GetALL({beginExpireDate},{endExpireDate})"));
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// The token is checked before opening and before mapping each row. Cancellation throws,
        /// and the catch below swallows it without logging, so the caller gets a partial list with
        /// no sign it was cut short. Rows are loaded without customer data.
        /// </summary>
        public static List<LKInfo> GetALL(DateTime beginExpireDate, DateTime endExpireDate, CancellationToken Token, ICusDal cusDal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LKInfo>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKInfo_soon_expired]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@BeginExpireDate", beginExpireDate);
                        cmd.Parameters.AddWithValue("@EndExpireDate", endExpireDate);
                        if (Token.IsCancellationRequested)
                            throw new OperationCanceledException();
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (Token.IsCancellationRequested)
                                    throw new OperationCanceledException();
                                ret.Add(LoadData(dr, false, cusDal, $"LoadDatax1({beginExpireDate},,{endExpireDate})"));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// Keeps every row the procedure returns for the serial, whereas LoadData(long, ...) keeps
        /// only the first. The serial is not cut to 12 digits here.
        /// </summary>
        public static List<LKInfo> GetALL(long LKSerial, bool loadCustomer, ICusDal cusDal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LKInfo>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {

                    using (var cmd = new SqlCommand("[sp_LKInfo_SelectRowsByOneSerial]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@LKSerial", LKSerial);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                ret.Add(LoadData(dr, loadCustomer, cusDal, $"GetAll(LkSerial:{LKSerial},loadCustomer:{loadCustomer})"));
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// Plain-text command that removes every LKInfo row from the local database only; a remote
        /// database is not touched. Any logged exception gives false.
        /// </summary>
        public static bool DeleteAll()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    var cmd = new SqlCommand("DELETE FROM LKInfo", cn) { CommandType = System.Data.CommandType.Text };
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public static List<LKInfo> GetAllByGuid(List<Guid> customerGuids, bool loadCustomer, ICusDal cusDal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LKInfo>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKInfo_SelectRowsByGuid]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cn.Open();
                        foreach (var tafsilGuid in customerGuids)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@CusGuid", tafsilGuid);
                            using (var dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                    ret.Add(LoadData(dr, loadCustomer, cusDal, $"GetAllByGuid(Guids:{String.Join(",", customerGuids)},LoadCustomer:{loadCustomer})"));
                                dr.Close();
                            }
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// Only row reads are awaited. Opening the connection and ExecuteReader are synchronous,
        /// and each row is mapped synchronously.
        /// </summary>
        public static async Task<List<LKInfo>> GetAllByGuidAsync(List<Guid> customerGuids, bool loadCustomer, ICusDal cusDal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LKInfo>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKInfo_SelectRowsByGuid]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cn.Open();
                        foreach (var tafsilGuid in customerGuids)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@CusGuid", tafsilGuid);
                            using (var dr = cmd.ExecuteReader())
                            {
                                while (await dr.ReadAsync())
                                    ret.Add(LoadData(dr, loadCustomer, cusDal,
                                        $"GetAllByGuidAsync(customerGuids:{String.Join(",", customerGuids)},LoadCustomer:{loadCustomer})"));
                                dr.Close();
                            }
                        }

                        cn.Close();
                    }
                }


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// این متد برای جلوگیری از لاک جدول هست
        /// </summary>
        /// <returns></returns>
        public static List<Guid> GetAllGuidsDontLock()
        {
            // Differs from GetAllGuidsHasLock only in the procedure it calls. A NULL Guid value
            // fails the direct cast, which is logged, and the GUIDs read before it are returned.
            var ret = new List<Guid>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    var cmd = new SqlCommand("[sp_LKInfo_SelectAllGuid_DontLock]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            ret.Add((Guid)dr["Guid"]);
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// Same mapping and error handling as GetAllGuidsDontLock, against a different procedure.
        /// Neither method starts a monitor.
        /// </summary>
        public static List<Guid> GetAllGuidsHasLock()
        {
            var ret = new List<Guid>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    var cmd = new SqlCommand("[sp_LKInfo_SelectAllGuid_HasLock]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            ret.Add((Guid)dr["Guid"]);
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }


        /// <summary>
        /// Maps the reader's current row by column name. The casts require each column's exact
        /// stored type: smallint for Type, Hozor_Hoghogh and the counts, bit for the flags, and
        /// datetime for the dates.
        /// </summary>
        private static LKInfo LoadData(SqlDataReader dr, bool LoadCustomerInfo, ICusDal cusDal, string callerDescriptionForLog)
        {
            // Sits outside the try, so a null cusDal with LoadCustomerInfo set reaches the
            // caller's catch instead of being logged here. With LoadCustomerInfo false, cusDal may
            // be null.
            if (cusDal == null & LoadCustomerInfo)
                throw new NullReferenceException(nameof(ICusDal));
            var line = 0;
            var ret = new LKInfo();
            try
            {
                ret.LKSerial = dr["LKSerial"].ToString().ParseToLong();
                line = 4;
                // A NULL TafsilGuid converts to empty text and becomes Guid.Empty, the value Check
                // treats as an undefined record.
                ret.TafsilGuid = string.IsNullOrEmpty(dr["TafsilGuid"].ToString()) ? Guid.Empty : (Guid)dr["TafsilGuid"];
                line = 5;
                ret.ExpireDate = (DateTime)dr["ExpireDate"];
                line = 6;
                ret.StartDate = (DateTime)dr["StartDate"];
                line = 7;
                ret.Description = dr["Description"].ToString();
                line = 8;
                // Unboxing needs the boxed value to be exactly short, so the column must be
                // smallint. The short is then converted to the enum.
                ret.TypeAccounting = (ENCode)(short)dr["Type"];
                line = 9;
                ret.Tolid = (bool)dr["Tolid"];
                line = 10;
                ret.BarCode = (bool)dr["BarCode"];
                line = 11;
                ret.Scale = (bool)dr["Scale"];
                line = 12;
                ret.Hozor_Hoghogh = (TypeHozor)(short)dr["Hozor_Hoghogh"];
                line = 13;
                ret.ScaleCount = (short)dr["ScaleCount"];
                line = 14;
                ret.MaxActivationDays = (short)dr["MaxActivationDays"];
                line = 15;
                ret.Net_Hozor = (short)dr["Net_Hozor"];
                line = 16;
                ret.Net_Accounting = (short)dr["Net_Accounting"];
                line = 17;
                ret.Net_Scales = (short)dr["Net_Scales"];
                line = 18;
                ret.CallerID = (bool)dr["CallerID"];
                line = 19;
                ret.SpecialAccountingPackage = (bool)dr["SpecialAccountingPackage"];
                // When these columns are NULL, the properties keep the values set by new LKInfo().
                if (dr["FailedDate"] != DBNull.Value)
                    ret.FailedDate = (DateTime)dr["FailedDate"];
                if (dr["FailedDescription"] != DBNull.Value)
                    ret.FailedDescription = dr["FailedDescription"].ToString();
                line = 20;
                if (LoadCustomerInfo)
                {
                    line = 210;
                    // The customer is found by TafsilGuid. A null result throws into the catch
                    // below, so ret comes back with every column filled but no Customer_CLS.
                    var cus = cusDal.Get(ret.TafsilGuid);
                    if (cus == null)
                        throw new NullReferenceException($"Cus is null.\r\n" +
                                                         $"TafsilGuid:{ret.TafsilGuid}\r\n" +
                                                         $"LkSerial:{ret.LKSerial}\r\n" +
                                                         $"LkJsonData:{cus}");
                    line = 211;
                    ret.Customer_CLS = new Customer(cus);
                    line = 23;
                    var settings = Serializable<AbonmanSettings>.FromString(CLSSettings.GetValue("_New_AbonmanSettings"));
                    line = 24;
                    var dep = new WebDepartment();
                    line = 25;
                }

                line = 26;
            }
            catch (Exception ex)
            {
                // Logs the step marker, the caller label and a JSON dump of the partly filled ret,
                // then returns that object. Callers may therefore receive records with default
                // fields instead of an error.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"ret.TafsilGuid:{ret?.TafsilGuid.ToString() ?? "Null!!"}//callerDescriptionForLog:{callerDescriptionForLog}\r\n" +
                                                       $"LoadData(dr)//Line:{line}//ret is null:{ret == null}//ret.TafsilGuid:{ret?.TafsilGuid ?? Guid.Empty}//cusDal is null:{cusDal == null}//ret:{ret.ToStringJson(false)}");
            }

            return ret;
        }

        /// <summary>
        /// Rows are loaded without customer data, so a null cusDal is accepted here. Errors are
        /// logged and the rows read so far are returned.
        /// </summary>
        public static List<LKInfo> ListAll(ICusDal cusDal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<LKInfo>();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKInfo_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                ret.Add(LoadData(dr, false, cusDal, $"ListAll"));
                            dr.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Saves each item on the thread pool through the single-item SaveAsync. Once more than 100
        /// tasks are pending, the first to finish is merged and removed, so at most 101 run at
        /// once. Cancellation or a merged error ends the loop early, and tasks already started keep
        /// running unawaited.
        /// </summary>
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(List<LKInfo> infos, CancellationToken token, short tryCount = 10)
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var tasks = new List<Task<BusinessLayer.ReturnedSaveFuncInfo>>();
                foreach (var lkInfo in infos)
                {
                    // Cancellation is checked only before each item is started; items already
                    // started are not stopped.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    tasks.Add(Task.Run(() => SaveAsync(lkInfo, token, tryCount)));
                    if (tasks.Count > 100)
                    {
                        var t = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await t, PacketParser.Entities.ReturnedState.NoState);
                        tasks.Remove(t);
                    }

                    // ret changes only when a finished task is merged, so with 100 or fewer items
                    // an error first shows up in the drain loop below.
                    if (ret.HasError)
                        return ret;
                }

                // Drains the remaining tasks in completion order and merges each result.
                while (tasks.Count > 0)
                {
                    var t = await Task.WhenAny(tasks);
                    ret.AddReturnedValue(await t, PacketParser.Entities.ReturnedState.NoState);
                    tasks.Remove(t);
                }
            }
            catch (Exception ex)
            {
                // An exception here waits 60 seconds and resubmits the whole list with tryCount
                // reduced by one. With the default of 10, that allows up to 11 passes, and items
                // already saved are saved again.
                if (tryCount > 0)
                {
                    await Task.Delay(60000);
                    return await SaveAsync(infos, token, --tryCount);
                }

                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// Uses the connection string the caller passes. Rows are loaded without customer data. A
        /// cancellation exception lands in the general catch and is logged like any other error,
        /// and rows added before the failure stay in value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<LKInfo>>> LKInfoType(Guid tafsilGuid, CancellationToken Token, ICusDal Cusdal, string sqlConnectionString)
        {
            var LstLk = new ReturnedSaveFuncInfoWithValue<List<LKInfo>>
            {
                value = new List<LKInfo>()
            };

            // This using has no braces, so it covers the whole try/catch/finally statement that
            // follows.
            using (var cn = new SqlConnection(sqlConnectionString))

                try
                {
                    var cmd = new SqlCommand("[sp_LKInfoType_SelectRowsByGuid]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("@Guid", tafsilGuid);

                    await cn.OpenAsync(Token);
                    var dr = await cmd.ExecuteReaderAsync(Token);
                    while (await dr.ReadAsync(Token))
                        LstLk.value.Add(LoadData(dr, false, Cusdal, $""));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    LstLk.AddReturnedValue(ex);
                }
                finally
                {
                    // Closes the connection explicitly if it is still open; the using then
                    // disposes it.
                    if (cn.State == System.Data.ConnectionState.Open)
                        cn.Close();
                }
            return LstLk;
        }

        /// <summary>
        /// Lists locks expiring within DaysBetween days, as interpreted by the procedure.
        /// Cancellation is recorded in the result but not logged, while other errors are logged and
        /// recorded in the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<LKInfo>>> ListExpire_Soon(int DaysBetween, CancellationToken Token, ICusDal cusDal, string sqlConnectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<LKInfo>>
            {
                value = new List<LKInfo>()
            };
            using (var cn = new SqlConnection(sqlConnectionString))
            {
                try
                {
                    using (var cmd = new SqlCommand("[Sp_Lk_ListExpireSoon]", cn)
                    { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // OpenAsync is not given the token, so cancellation applies only to
                        // running the query and reading rows.
                        cmd.Parameters.AddWithValue("@Day", DaysBetween);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync(Token);
                        while (await dr.ReadAsync(Token))
                            ret.value.Add(LoadData(dr, false, cusDal, $""));
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (cn.State == System.Data.ConnectionState.Open)
                        cn.Close();
                }
            }
            return ret;
        }


        /// <summary>
        /// Same shape as ListExpire_Soon with three filters. The token is checked before the query
        /// and before each row, and an early return hands back ret marked cancelled, keeping the
        /// rows already added.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<LKInfo>>> ListExpire_dateCus(DateTime dateExpire,
            ENCode Noskhe, bool Status, CancellationToken Token, ICusDal cusDal, string sqlConnectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<LKInfo>>
            {
                value = new List<LKInfo>()
            };
            // The using has no braces and covers the try statement, so the finally closes the
            // connection before disposal.
            using (var cn = new SqlConnection(sqlConnectionString))
                try
                {
                    if (Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    using (var cmd = new SqlCommand("[Sp_ListExpire_dateCus]", cn)
                    { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Date", dateExpire);
                        cmd.Parameters.AddWithValue("@ST", Status);
                        cmd.Parameters.AddWithValue("@Type", Noskhe);
                        await cn.OpenAsync();
                        var dr = await cmd.ExecuteReaderAsync(Token);

                        while (await dr.ReadAsync(Token))

                        {
                            if (Token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            ret.value.Add(LoadData(dr, false, cusDal, $""));
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (cn.State == System.Data.ConnectionState.Open)
                        cn.Close();
                }
            return ret;
        }

        /// <summary>
        /// The local save is awaited first. The remote save starts only if the local one has no
        /// error, runs on the thread pool unawaited, and its result is discarded. tryCount defaults
        /// to 2 here and is passed on to the private overload.
        /// </summary>
        public static async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(LKInfo info,

            CancellationToken token, short tryCount = 2)
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(
                    await SaveAsync(info, ConnectionString.LocalConnection, token, tryCount));
                if (!string.IsNullOrEmpty(ConnectionString.RemoteConnection) && !ret.HasError)
                    Task.Run(() => SaveAsync(info, ConnectionString.RemoteConnection, token, tryCount));
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Does the work for the public single-item save. A cancelled token or a non-positive
        /// serial returns an error immediately, without touching the database or retrying.
        /// </summary>
        private static async Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(LKInfo info,
            string ConnectionString, CancellationToken token, short tryCount = 10)
        {



            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (info.LKSerial <= 0)
                    return ret.AddError(EnSystem.activation, $"سریال قفل وارد شده معتبر نمیباشد : {info.LKSerial}", "LKSerial");



                using (var cn = new SqlConnection(ConnectionString))
                {
                    // Step-numbered progress messages written through Serilog around opening the
                    // connection and running the insert.
                    Log.Information("5,بعداز کانکشن");

                    var cmd = new SqlCommand("[sp_LKInfo_SaveNew]", cn)
                    { CommandType = System.Data.CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@LKSerial", info.LKSerial);
                    cmd.Parameters.AddWithValue("@TafsilGuid", info.TafsilGuid);
                    // Only the date part is sent; the time of day in ExpireDate and StartDate is
                    // dropped.
                    cmd.Parameters.AddWithValue("@ExpireDate", info.ExpireDate.Date);
                    cmd.Parameters.AddWithValue("@StartDate", info.StartDate.Date);
                    cmd.Parameters.AddWithValue("@Description", info.Description);
                    cmd.Parameters.AddWithValue("@Type", (short)info.TypeAccounting);
                    cmd.Parameters.AddWithValue("@Tolid", info.Tolid);
                    cmd.Parameters.AddWithValue("@BarCode", info.BarCode);
                    cmd.Parameters.AddWithValue("@Scale", info.Scale);
                    cmd.Parameters.AddWithValue("@Hozor_Hoghogh", (short)info.Hozor_Hoghogh);
                    cmd.Parameters.AddWithValue("@ScaleCount", info.ScaleCount);
                    cmd.Parameters.AddWithValue("@MaxActivationDays",
                        info.MaxActivationDays);
                    cmd.Parameters.AddWithValue("@Net_Accounting", info.Net_Accounting);
                    cmd.Parameters.AddWithValue("@Net_Hozor", info.Net_Hozor);
                    cmd.Parameters.AddWithValue("@Net_Scales", info.Net_Scales);
                    cmd.Parameters.AddWithValue("@CallerID", info.CallerID);
                    cmd.Parameters.AddWithValue("@SpecialAccountingPackage",
                        info.SpecialAccountingPackage);
                    // When unset, these two parameters are left off the call entirely rather than
                    // sent as NULL.
                    if (info.FailedDate.HasValue)
                        cmd.Parameters.AddWithValue("@FailedDate", info.FailedDate);
                    if (!string.IsNullOrEmpty(info.FailedDescription))
                        cmd.Parameters.AddWithValue("@failedDescription", info.FailedDescription);
                    await cn.OpenAsync(token);
                    Log.Information("6,بعد از باز کردن کانکشن _ قبل از انجام ایزرت");
                    await cmd.ExecuteNonQueryAsync(token);
                    Log.Information("7,بعد از انجام ایزرت");
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                // Each failure waits one second and calls this method again with tryCount reduced
                // by one, so the default of 2 from the public overload gives up to 3 attempts. A
                // cancellation exception also retries, and the retry then returns the cancelled
                // error at the token check.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveAsync(info, ConnectionString, token, --tryCount);
                }

                // Reached only after the last attempt fails. Logs the serial, the TafsilGuid and
                // the description with the exception.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"{info.LKSerial}|{info.TafsilGuid}|{info.Description}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }
}
