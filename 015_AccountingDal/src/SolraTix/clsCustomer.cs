/*
 * Copies customer records from a source SQL Server database into the local accounting store as one
 * step of a larger transfer, and records which of those customers are listed in a
 * CustomerMotefareghe table. SaveOnAccountingV5 reads the customers through list_Server_CustAsync,
 * waits for the customer group, customer title, tafsil group and tafsil tasks on the aggregator,
 * then saves the customers and their extra string and date fields as metadata.
 * SaveMotefaregheOnAccountingV5 waits for the customer task, maps the listed IDs to customer GUIDs
 * and stores them as JSON in the local settings. Both steps share the TransferSqquestAggregator
 * and TransferSettings: each completes its own task in a finally block, so steps waiting on it are
 * released whether it succeeds or fails, and each sets its settings flag, which makes a later call
 * skip a step that already succeeded.
 */
using JallaLio.AssistanceClasses;
using EntityCache.Business.Accounting;
using EntityCache.Business;
using EntityCache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;


namespace SolraTix
{
    /// <summary>
    /// Every member shown is static, so callers use the class without creating an instance.
    /// </summary>
    public class clsCustomer
    {
        static bool IsSending = false;
        /// <summary>
        /// Starts with an initial and maximum count of 1, so at most one caller can hold it at a
        /// time.
        /// </summary>
        private static SemaphoreSlim _cusSaveSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Returns the combined result and also adds it to transferwaiter.ReturnedResult.
        /// Exceptions are caught and recorded in the result, not thrown, so callers check HasError
        /// rather than wrapping the call in try/catch.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString,
            TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
          

                // A true flag means customers were already transferred, so the step reports
                // success without reading anything. Because this return is inside the try, the
                // finally block still runs after it; its TrySetResult then has no effect, since
                // the task already holds a result.
                if (sett.Customers)
                {
                    transferwaiter.Customers.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddCustomerInformation("شروع عملیات دریافت لیست اشخاص");
                // -1 is passed as the partition. lstCust is null when the source tables are
                // missing, and it is passed on unchanged; a failed read throws.
                var lstCust = await list_Server_CustAsync(-1, connectionString, CancellationToken.None);
                // The null-conditional count prints 0 when the source tables were missing and
                // lstCust is null.
                transferwaiter.AddCustomerInformation($"تعداد {lstCust?.Count ?? 0} شخص دریافت شد");

                transferwaiter.AddCustomerInformation("درحال انتظار اشخاص برای گروه اشخاص، عناوین اشخاص، گروه تفصیلی و حساب تفصیلی");
                // Only completion is awaited here. The bool each task carries is not read, so a
                // prerequisite that finished with false does not stop the customer save. If one of
                // the tasks is faulted or canceled, the await throws into the catch below.
                await Task.WhenAll(transferwaiter.CusGroup.TaskStatus.Task,
                    transferwaiter.CusTitle.TaskStatus.Task,
                    transferwaiter.TafsilGroup.TaskStatus.Task,
                    transferwaiter.Tafsil.TaskStatus.Task);

                // The monitor is disposed when this block exits, including on the two early
                // returns below.
                using (var jaeger = new JaegerMonitor())
                {
                    transferwaiter.AddCustomerInformation("شروع عملیات ذخیره سازی اشخاص");

                    #region Save To Local

                    ret.AddReturnedValue(await CusBusiness.SaveRangeAsync(contextGuid, false, false, lstCust,
                        CancellationToken.None), ReturnedState.Warning);

                    // This early return still goes through finally, which sets sett.Customers to
                    // false and completes the Customers task with false, so
                    // SaveMotefaregheOnAccountingV5 is released rather than left waiting.
                    if (ret.HasError)
                    {
                        transferwaiter.AddCustomerError("خطا در ذخیره سازی اشخاص " + ret.GetErrorMessage());
                        return ret;
                    }

                    // Metadata is saved only after the customers themselves.
                    // SaveCustomersMetaDataAsync reports its failures in the returned object
                    // instead of throwing, so HasError is the only signal.
                    ret.AddReturnedValue(await SaveCustomersMetaDataAsync(contextGuid, lstCust));
                    if (ret.HasError)
                    {
                        transferwaiter.AddCustomerError("خطا در ذخیره سازی متاهای " + ret.GetErrorMessage());
                        return ret;
                    }
                    #endregion
                    transferwaiter.AddCustomerSuccess($"پایان عملیات انتقال اشخاص با انتقال {lstCust?.Count ?? 0} شخص");
                }

            }
            catch (Exception e)
            {
                // Recording the exception makes ret.HasError true, which the finally block turns
                // into a false settings flag and a false task result.
                ret.AddReturnedValue(e);
                Log.Error(e, "");

                transferwaiter.AddCustomerError("خطا در انتقال اشخاص " + e.Message);
            }
            finally
            {
                // Runs on every path, so the flag and the Customers task always reflect the final
                // outcome. A true flag makes the next call take the skip branch above.
                sett.Customers = !ret.HasError;
                transferwaiter.Customers.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);



            }

            return ret;
        }
        /// <summary>
        /// دریافت لیست اشخاص از دیتابیس سرور
        /// </summary>
        /// <returns></returns>
        public static async Task<List<WebCus>> list_Server_CustAsync(short PartitionId, string connectionString, CancellationToken token)
        {
            // Returns null when a required table is missing or on ThreadAbortException, the rows
            // read so far on cancellation, and otherwise every customer with Id above 0. Other
            // failures are logged and rethrown.
            using (var jaeger = new JaegerMonitor())
            {
                // Progress marker written into the error log, so a failure can be placed. Values 1
                // to 6 cover setup, 10 to 86 cover the work on one row, and 87 to 89 cover the
                // steps after the loop.
                var line = 0;
                try
                {

                    // Both the Customers and the Products_group tables must be found in the
                    // source. If either lookup returns null or nothing, the method returns null
                    // before opening a connection.
                    var lstval = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "Customers" });
                    if (lstval?.Any() != true)
                        return null;

                    var lstval2 = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "Products_group" });
                    if (lstval2?.Any() != true)
                        return null;

                    line = 1;
                    var lst = new List<WebCus>();
                    line = 2;
                    using (var conn = new SqlConnection(connectionString))
                    {
                        line = 3;
                        using (var cmd = new SqlCommand("sp_Customer_SelectByPartition", conn))
                        {
                            line = 4;
                            cmd.Parameters.AddWithValue("@PartitionId", PartitionId);
                            line = 5;
                            cmd.CommandType = CommandType.StoredProcedure;
                            line = 6;
                            // The connection and the reader are opened synchronously, so this part
                            // blocks the calling thread until all rows are read.
                            conn.Open();
                            using (var dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    line = 10;
                                    // On cancellation the customers read so far are returned as
                                    // they are. That return skips the Id > 0 filter and the
                                    // dictionary clear at the end.
                                    if (token.IsCancellationRequested)
                                        return lst;

                                    #region Loading Customer
                                    // Each column is checked against DBNull before it is assigned,
                                    // so a NULL column leaves that property at whatever value a
                                    // new WebCus starts with.
                                    var newObj = new WebCus();
                                    if (dr["NAME"] != DBNull.Value) newObj.Name = dr["NAME"].ToString();
                                    if (dr["FAMILY"] != DBNull.Value) newObj.Family = dr["FAMILY"].ToString();
                                    if (dr["TEL1"] != DBNull.Value) newObj.Tel1 = dr["TEL1"].ToString();
                                    if (dr["TEL2"] != DBNull.Value) newObj.Tel2 = dr["TEL2"].ToString();
                                    line = 15;
                                    if (dr["FAX"] != DBNull.Value) newObj.Fax = dr["FAX"].ToString();
                                    if (dr["MOB1"] != DBNull.Value) newObj.Mob1 = dr["MOB1"].ToString();
                                    if (dr["MOB2"] != DBNull.Value) newObj.Mob2 = dr["MOB2"].ToString();
                                    if (dr["ADD1"] != DBNull.Value) newObj.Address1 = dr["ADD1"].ToString();
                                    if (dr["ADD2"] != DBNull.Value) newObj.Address2 = dr["ADD2"].ToString();
                                    line = 20;
                                    if (dr["DESCRIPTION"] != DBNull.Value) newObj.Description = dr["DESCRIPTION"].ToString();
                                    if (dr["ZIP"] != DBNull.Value) newObj.Zip = dr["ZIP"].ToString();
                                    // Each unboxing cast below needs the exact column type, such
                                    // as decimal, smallint, int, bit or uniqueidentifier. A
                                    // mismatch throws InvalidCastException, and the catch then
                                    // rethrows it for the whole list. Math.Round with no mode
                                    // rounds half to even, so 1234.5 becomes 1234 and 1235.5
                                    // becomes 1236.
                                    if (dr["Account"] != DBNull.Value) newObj.Account = Math.Round(((decimal)dr["Account"]), 0);
                                    line = 25;
                                    if (dr["ID_GROUP"] != DBNull.Value) newObj.IdGroup = (short)dr["ID_GROUP"];
                                    if (dr["STATUS"] != DBNull.Value) newObj.Status = (bool)dr["STATUS"];
                                    if (dr["Title"] != DBNull.Value) newObj.Title = (short)dr["Title"];
                                    if (dr["Date"] != DBNull.Value) newObj.Date = (DateTime)dr["Date"];
                                    line = 30;
                                    if (dr["EghtesadiNO"] != DBNull.Value) newObj.EghtesadiNo = dr["EghtesadiNO"].ToString();
                                    if (dr["CodeMeli"] != DBNull.Value) newObj.CodeMeli = dr["CodeMeli"].ToString();
                                    if (dr["Company"] != DBNull.Value) newObj.Company = dr["Company"].ToString();
                                    if (dr["Job"] != DBNull.Value) newObj.Job = dr["Job"].ToString();
                                    if (dr["BazaryabID"] != DBNull.Value) newObj.VisitorId = (int)dr["BazaryabID"];
                                    line = 35;
                                    if (dr["Code"] != DBNull.Value) newObj.Code = dr["Code"].ToString();
                                    if (dr["EtebarCheck"] != DBNull.Value) newObj.EtebarCheck = Math.Round(((decimal)dr["EtebarCheck"]), 0);
                                    if (dr["Pass"] != DBNull.Value) newObj.Password = dr["Pass"].ToString();
                                    if (dr["UserName"] != DBNull.Value) newObj.User = dr["UserName"].ToString();
                                    line = 40;
                                    if (dr["PICFace"] != DBNull.Value) newObj.PicFace = dr["PICFace"].ToString();
                                    if (dr["PICSign"] != DBNull.Value) newObj.PicSign = dr["PICSign"].ToString();
                                    if (dr["IDPath"] != DBNull.Value) newObj.IdPath = (int)dr["IDPath"];
                                    if (dr["ID"] != DBNull.Value) newObj.Id = (int)dr["ID"];
                                    if (dr["Etebar"] != DBNull.Value) newObj.Etebar = Math.Round(((decimal)dr["Etebar"]), 0);
                                    line = 45;
                                    // The column is unboxed as int, narrowed to short, then cast
                                    // to the enum. For example, a stored 2 becomes (short)2 and
                                    // then the EnPriceType member with value 2. A column that is
                                    // not int throws InvalidCastException.
                                    if (dr["DefPrice"] != DBNull.Value) newObj.DefPrice = (EnPriceType)((short)(int)dr["DefPrice"]);
                                    if (dr["ISBazaryab"] != DBNull.Value) newObj.IsBazaryab = (bool)dr["ISBazaryab"];
                                    if (dr["ISSup"] != DBNull.Value) newObj.IsSupervisor = (bool)dr["ISSup"];
                                    if (dr["SupID"] != DBNull.Value) newObj.SupervisorId = (int)dr["SupID"];
                                    if (dr["RStr1"] != DBNull.Value) newObj.RSTR1 = dr["RStr1"].ToString();
                                    line = 50;
                                    if (dr["RStr2"] != DBNull.Value) newObj.RSTR2 = dr["RStr2"].ToString();
                                    if (dr["RStr3"] != DBNull.Value) newObj.RSTR3 = dr["RStr3"].ToString();
                                    if (dr["RStr4"] != DBNull.Value) newObj.RSTR4 = dr["RStr4"].ToString();
                                    if (dr["RStr5"] != DBNull.Value) newObj.RSTR5 = dr["RStr5"].ToString();
                                    if (dr["RStr6"] != DBNull.Value) newObj.RSTR6 = dr["RStr6"].ToString();
                                    line = 55;
                                    if (dr["RStr7"] != DBNull.Value) newObj.RSTR7 = dr["RStr7"].ToString();
                                    if (dr["RStr8"] != DBNull.Value) newObj.RSTR8 = dr["RStr8"].ToString();
                                    if (dr["RStr9"] != DBNull.Value) newObj.RSTR9 = dr["RStr9"].ToString().FixLength(50);
                                    if (dr["RStr10"] != DBNull.Value) newObj.RSTR10 = dr["RStr10"].ToString();
                                    line = 60;
                                    if (dr["RTEL1"] != DBNull.Value) newObj.RT1 = dr["RTEL1"].ToString();
                                    if (dr["RTEL2"] != DBNull.Value) newObj.RT2 = dr["RTEL2"].ToString();
                                    if (dr["RTEl3"] != DBNull.Value) newObj.RT3 = dr["RTEl3"].ToString();
                                    if (dr["RTEL4"] != DBNull.Value) newObj.RT4 = dr["RTEL4"].ToString();
                                    if (dr["RTEL5"] != DBNull.Value) newObj.RT5 = dr["RTEL5"].ToString();
                                    line = 65;
                                    if (dr["RTEL6"] != DBNull.Value) newObj.RT6 = dr["RTEL6"].ToString();
                                    if (dr["RTEL7"] != DBNull.Value) newObj.RT7 = dr["RTEL7"].ToString();
                                    if (dr["RTEL8"] != DBNull.Value) newObj.RT8 = dr["RTEL8"].ToString();
                                    if (dr["RTEL9"] != DBNull.Value) newObj.RT9 = dr["RTEL9"].ToString();
                                    if (dr["RTEL10"] != DBNull.Value) newObj.RT10 = dr["RTEL10"].ToString();
                                    line = 70;
                                    if (dr["RDate1"] != DBNull.Value) newObj.Rdate1 = (DateTime)dr["RDate1"];
                                    if (dr["RDate2"] != DBNull.Value) newObj.RDate2 = (DateTime)dr["RDate2"];
                                    if (dr["RDate3"] != DBNull.Value) newObj.RDate3 = (DateTime)dr["RDate3"];
                                    if (dr["RDate4"] != DBNull.Value) newObj.Rdate4 = (DateTime)dr["RDate4"];
                                    if (dr["RDate5"] != DBNull.Value) newObj.RDate5 = (DateTime)dr["RDate5"];
                                    line = 75;
                                    if (dr["guid"] != DBNull.Value) newObj.Guid = (Guid)dr["guid"];
                                    if (dr["tafsilLevel"] != DBNull.Value) newObj.TafsilLevel = (short)dr["tafsilLevel"];
                                    if (dr["tafsilId"] != DBNull.Value) newObj.TafsilId = (int)dr["tafsilId"];
                                    if (dr["Guid_Group"] != DBNull.Value) newObj.GroupGuid = (Guid)dr["Guid_Group"];
                                    if (dr["Guid_Title"] != DBNull.Value) newObj.TitleGuid = (Guid)dr["Guid_Title"];
                                    line = 80;
                                    if (dr["Guid_Visitor"] != DBNull.Value) newObj.VisitorGuid = (Guid)dr["Guid_Visitor"];
                                    // BPercent goes through ToString and Utilities.ParseToDecimal
                                    // instead of an unboxing cast, so the cast exceptions noted
                                    // above do not apply to it, whatever the column type. The
                                    // decimal is then narrowed to float.
                                    if (dr["BPercent"] != DBNull.Value) newObj.BPercent = (float)Utilities.ParseToDecimal(dr["BPercent"].ToString());

                                    // Evaluated once for each row, with the connection string
                                    // passed along, while the reader stays open on this
                                    // connection.
                                    newObj.Special = clsCusGroup.CheckIsSpecial(newObj, connectionString);
                                    newObj.ServerStatus = ServerStatusForClient.ExistInServer;

                                    line = 85;
                                    #endregion
                                    lst.Add(newObj);
                                    line = 86;
                                }
                                line = 87;

                                // Clearing this shared static dictionary after the loop means the
                                // next read starts with it empty.
                                clsCusGroup.Dic_GroupIsSpecial.Clear();
                                line = 88;
                                dr.Close();
                                conn.Close();
                                line = 89;
                                // Rows whose ID is 0 or negative are dropped here, and so is a row
                                // with a NULL ID if a new WebCus starts with Id 0.
                                return lst.Where(e=>e.Id > 0).ToList();
                            }

                        }

                    }
                }
                catch (ThreadAbortException)
                {
                    // Returns null, the same value as for missing tables, so a caller cannot tell
                    // these two cases apart from the result alone.
                    return null;
                }
                catch (Exception e)
                {
                    // The log entry carries the progress marker. For example, an
                    // InvalidCastException on ID_GROUP is logged with "Line:25", because that
                    // marker is set just before the cast. The exception is then rethrown, so
                    // SaveOnAccountingV5 records it in its own catch.
                    var log = WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                    throw;
                }
            }

        }


   
        /// <summary>
        /// Runs the sp_Customers_fix procedure on a new connection. Any failure is logged and
        /// swallowed, so the caller gets no sign that it failed.
        /// </summary>
        static void FixCustomer(string connectionString)
        {
            using (var jaeger = new JaegerMonitor())
            {
                try
                {
                    using (var conn = new SqlConnection(connectionString))
                    using (var cmd = new SqlCommand("sp_Customers_fix", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        conn.Close();
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as SaveOnAccountingV5: skip when the flag is already set, catch
        /// and record exceptions, and complete its own task and flag in finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveMotefaregheOnAccountingV5(string contextGuid, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                // A true flag means the step already succeeded. As in SaveOnAccountingV5, finally
                // still runs after this return.
                if (sett.CustomerMotefareghe)
                {
                    transferwaiter.CustomerMotefareghe.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddCustomerInformation("درحال انتظار مشتری متفرقه برای اشخاص");
                // This task is completed by the finally block of SaveOnAccountingV5 on every path.
                // Its bool is not checked here, so this step goes on even after a failed customer
                // transfer.
                await transferwaiter.Customers.TaskStatus.Task;

                using (var jaeger = new JaegerMonitor())
                {
                    transferwaiter.AddCustomerInformation("شروع عملیات انتقال مشتری متفرقه");

                    // Null means the source has no CustomerMotefareghe table. An empty list means
                    // the table has no rows. In both cases nothing is saved and the step finishes
                    // without error.
                    var ids = await GetMotefaregheIdsAsync(connectionString);
                    if (ids != null && ids.Count > 0)
                    {
                        //جستجوی گوید اشخاص در جدول اشخاص و ذخیره آن با یک تنظیمات مشخص در تنظیمات 
                        var listGuid = GetMotefaregheGuids(ids, connectionString);
                        // If none of the IDs matched a customer row, the settings are left
                        // unchanged and the step still ends without error.
                        if (listGuid != null && listGuid.Count > 0)
                        {
                            // The GUID list is written into the local settings for this context as
                            // JSON and then persisted by SaveAsync on the next line.
                            LocalSettingBusiness.GetSetting(contextGuid).Customers.CustomerMotefaregheGuidList = listGuid.ToStringJson(false);

                            ret.AddReturnedValue(await LocalSettingBusiness.GetSetting(contextGuid).SaveAsync(contextGuid));
                            if (ret.HasError)
                            {
                                transferwaiter.AddCustomerError("خطا در ذخیره سازی مشتری متفرقه " + ret.GetErrorMessage());
                                return ret;
                            }
                            transferwaiter.AddCustomerSuccess($"پایان انتقال مشتری متفرقه با انتقال {listGuid.Count} مشتری");
                        }
                    }

                }

            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                Log.Error(e, "");

                transferwaiter.AddCustomerError("خطا در انتقال مشتری متفرقه " + e.Message);
            }
            finally
            {
                // Reaching here with no error, including when no IDs or GUIDs were found, marks
                // the step as done, so later calls skip it.
                sett.CustomerMotefareghe = !ret.HasError;
                transferwaiter.CustomerMotefareghe.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }

            return ret;
        }

        /// <summary>
        /// Returns the ID column of every row in CustomerMotefareghe, or null when that table does
        /// not exist.
        /// </summary>
        static async Task<List<int>> GetMotefaregheIdsAsync(string connectionString)
        {
            var ids = new List<int>();
            try
            {
                var lstval = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "CustomerMotefareghe" });
                // This returns null when the source has no CustomerMotefareghe table. On a read
                // error the error is logged and rethrown to the caller.
                if (lstval?.Any() != true)
                    return null;

                using (var conn = new SqlConnection(connectionString))
                {
                    var cmd = new SqlCommand("Select * From CustomerMotefareghe", conn);
                    conn.Open();
                    var refar = cmd.ExecuteReader();
                    while (refar.Read())
                    {
                        // The unboxing cast needs an int ID column. A NULL or differently typed ID
                        // throws InvalidCastException, which is logged and rethrown below.
                        ids.Add((int)refar["ID"]);
                    }

                    refar.Close();
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return ids;
        }

        /// <summary>
        /// Looks up the CUSTOMERS.Guid for each ID. Errors are logged and swallowed, and the GUIDs
        /// collected before the failure are returned.
        /// </summary>
        static List<Guid> GetMotefaregheGuids(List<int> ids, string connectionString)
        {
            var listguid = new List<Guid>();
            try
            {
                using (var conn = new SqlConnection(connectionString))
                {
                    // One command object and one open connection are reused for all IDs, which
                    // means one scalar query per ID.
                    var cmd = new SqlCommand("", conn);

                    conn.Open();
                    foreach (var id in ids)
                    {
                        // Parameters are cleared on each pass, because adding @ID again to a
                        // command that already has it would give it a duplicate parameter.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "Select Guid From CUSTOMERS Where ID=@ID";
                        cmd.Parameters.AddWithValue("@ID", id);

                        // ExecuteScalar returns null when no CUSTOMERS row has this ID and DBNull
                        // when the Guid is NULL. DBNull.ToString() is empty, so both cases are
                        // skipped. For example, IDs 3, 7 and 9, where 7 has no row, give two
                        // GUIDs.
                        var value = cmd.ExecuteScalar();
                        if (value != null && !string.IsNullOrEmpty(value?.ToString()))
                        {
                            // Guid.Parse throws on text that is not a GUID. That exception ends
                            // the loop through the catch below, and the GUIDs found so far are
                            // kept.
                            listguid.Add(Guid.Parse(value.ToString()));
                        }
                    }

                    conn.Close();
                }

            }
            catch (Exception e)
            {
                // Failures are logged only. The caller cannot tell a failed lookup from one that
                // found fewer GUIDs.
                Log.Error(e, "");
            }
            return listguid;
        }

        /// <summary>
        /// Turns each customer's extra fields into metadata rows keyed by position and saves them
        /// in one batch. Exceptions are recorded in the returned object rather than thrown.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> SaveCustomersMetaDataAsync(string contextGuid, List<WebCus> lst)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lstdata = new List<MetaDataBusiness>();
                // A null or empty list produces no rows, and the method returns a result with no
                // error.
                if (lst?.Any() == true)
                {

                    foreach (var itm in lst)
                    {
                        // Keys are fixed by field: RSTR1 to RSTR8 map to "0" to "7", RSTR10 maps
                        // to "8", and RDate1 to RDate5 map to "9" to "13". Null or empty strings
                        // produce no row.
                        if (!string.IsNullOrEmpty(itm.RSTR1))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "0", Value = itm.RSTR1 });
                        if (!string.IsNullOrEmpty(itm.RSTR2))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "1", Value = itm.RSTR2 });
                        if (!string.IsNullOrEmpty(itm.RSTR3))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "2", Value = itm.RSTR3 });
                        if (!string.IsNullOrEmpty(itm.RSTR4))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "3", Value = itm.RSTR4 });
                        if (!string.IsNullOrEmpty(itm.RSTR5))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "4", Value = itm.RSTR5 });
                        if (!string.IsNullOrEmpty(itm.RSTR6))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "5", Value = itm.RSTR6 });
                        if (!string.IsNullOrEmpty(itm.RSTR7))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "6", Value = itm.RSTR7 });
                        if (!string.IsNullOrEmpty(itm.RSTR8))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "7", Value = itm.RSTR8 });
                        if (!string.IsNullOrEmpty(itm.RSTR10))
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.String, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "8", Value = itm.RSTR10 });
                        // Dates are stored as DateTime.ToString() with no format, so the text
                        // follows the current culture of the thread doing the save.
                        if (itm.Rdate1.HasValue)
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.DateTime, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "9", Value = itm.Rdate1.Value.ToString() });
                        if (itm.RDate2.HasValue)
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.DateTime, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "10", Value = itm.RDate2.Value.ToString() });
                        if (itm.RDate3.HasValue)
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.DateTime, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "11", Value = itm.RDate3.Value.ToString() });
                        if (itm.Rdate4.HasValue)
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.DateTime, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "12", Value = itm.Rdate4.Value.ToString() });
                        if (itm.RDate5.HasValue)
                            lstdata.Add(new MetaDataBusiness(contextGuid) { DataType = EnDataType.DateTime, EntityGuid = itm.Guid, EntityType = EntityPart.Customer, Key = "13", Value = itm.RDate5.Value.ToString() });

                    }
                }

                // Skips the save call entirely when no customer has any extra field set.
                if (lstdata.Count > 0)
                    res.AddReturnedValue(await MetaDataBusiness.SaveRangeAsync(lstdata));
            }
            catch (Exception e)
            {
                // The exception is logged and added to res, so SaveOnAccountingV5 sees HasError
                // and returns with a metadata error message.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

    }
}
