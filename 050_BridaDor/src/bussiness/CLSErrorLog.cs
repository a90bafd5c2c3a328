/*
 * Queues error reports sent by clients, writes them to SQL Server from one background consumer,
 * and reads stored reports back by hash or by filter. SaveAsync removes reports from some sources
 * and versions, wraps each remaining report with user, department and IP, and posts it to a static
 * BufferBlock. The private constructor runs once, for the static Instance, and starts
 * GetFromBufferAndSaveToDbAsync. That loop saves one item, then drains the buffer and saves each
 * drained item whose hash it has not seen yet. SavetoDbAsync inserts through a stored procedure
 * with two SHA-256 hashes and retries after a delay. The reader constructor and LoadData rebuild
 * reports for the query methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using EntityCache.Mapping.BusinessMappers;
using Serilog;
using System.Threading.Tasks.Dataflow;
using System.Threading;
using System.Text;
using Newtonsoft.Json;
using PacketParser.Activation;
using System.Security.Cryptography;
using System.Data.SqlClient;
using PacketParser.BusinessLayer;
using System.Net.Sockets;
using System.IO;
using Microsoft.Extensions.Logging;
using BridaDor.DaldaRoCustomClasses;
using BridaDor.Exceptions;

namespace BridaDor.bussiness
{
	/// <summary>
	/// Adds queued persistence, querying and support-text building on top of WebErrorLog; the
	/// static members are shared by every instance.
	/// </summary>
	public class CLSErrorLog : WebErrorLog
    {
        /// <summary>
        /// Unbounded queue shared by all callers: SaveAsync is the producer and the consumer loop
        /// is the single reader, so SaveAsync never waits on the database.
        /// </summary>
        static BufferBlock<ErrorLogPackedData> BufferForSaveOnDatabase = new BufferBlock<ErrorLogPackedData>();
        /// <summary>
        /// The consumer loop checks this token between its steps and stops once it is cancelled;
        /// the constructor replaces it.
        /// </summary>
        static CancellationTokenSource _saveOnDbCancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Building this singleton runs the private constructor, so the first use of the class also
        /// starts the background consumer.
        /// </summary>
        public static CLSErrorLog Instance { get; private set; } = new CLSErrorLog();
        /// <summary>
        /// Hashes of drained items already written; a drained item whose hash is here is skipped.
        /// The shown code only adds to it, so it lasts for the life of the process.
        /// </summary>
        static HashSet<string> reportedErrors = new HashSet<string>();
        private CLSErrorLog()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Cancels any loop started with an earlier token before a new token is created
                    // and handed to the new loop.
                    _saveOnDbCancellationToken?.Cancel();
                    _saveOnDbCancellationToken = new CancellationTokenSource();
                    // The task is not awaited; the loop catches its own exceptions and keeps
                    // running, so only a failure to start it reaches the catch below.
                    Task.Run(() => GetFromBufferAndSaveToDbAsync(_saveOnDbCancellationToken.Token));
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// Used by the query methods; compact skips the large text columns and the customer lookup
        /// in LoadData.
        /// </summary>
        public CLSErrorLog(SqlDataReader dr, bool compact = false) => LoadData(dr, compact);
        /// <summary>
        /// Passed to ErrorLogMapper when FilterAsync maps each row.
        /// </summary>
        public override string ContextGuid { get; set; } = "";

        /// <summary>
        /// Returns as soon as the reports are queued, so the result only carries exceptions from
        /// filtering or posting, never from the database write that happens later on the consumer.
        /// </summary>
        public ReturnedSaveFuncInfo SaveAsync(int UserId, short DepId, string Ip, List<WebErrorLog> lst, short tryCount = 10, Dictionary<string, string> extraData = null)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    // Returns null for null or empty input and an empty list when every report is
                    // removed; the check below handles both cases.
                    lst = RemoveObsoletedVersions(lst);
                    if (lst?.Any() == true)
                    {
                        foreach (var item in lst)
                        {
                            var sendData = new ErrorLogPackedData()
                            {
                                Error = item,
                                DepId = DepId,
                                Ip = Ip,
                                UserId = UserId,
                            };
                            // Post on this unbounded, never-completed block accepts the item, so
                            // every filtered report reaches the consumer.
                            BufferForSaveOnDatabase.Post(sendData);
                        }
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    result.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }

                return result;
            }
        }

        private List<WebErrorLog> RemoveObsoletedVersions(List<WebErrorLog> lst)
        {
            using (new JaegerMonitor())
            {
                var filteredList = new List<WebErrorLog>();
                // Records the last step reached, so the log entry in the catch shows where the
                // failure happened.
                var line = 0;
                try
                {
                    if (lst?.Any() != true)
                        return null;
                    line = 1;
                    // Matched with List.Contains, which compares strings exactly, so a version
                    // with extra spaces or other casing is kept.
                    List<string> ndpVersions = new List<string>
                {
"5.5.6.9",
"5.5.1.4",
"5.5.8.9",
"5.5.2.0",
"5443",
"5.5.6.1",
"5.7.9.2479",
"5.5.5.6",
                    };

                    List<string> iOSVersions = new List<string>
                {
"40207010"
                    };
                    line = 5;
                    foreach (var item in lst)
                    {
                        if (item == null)
                            continue;
                        line = 10;
                        // Inside the switch, continue moves to the next report and skips the Add;
                        // break only leaves the switch, and the report is then added.
                        switch (item.Source)
                        {
                            case ENSource.NetDisplay:
                                line = 15;
                                if (ndpVersions.Contains(item.Version))
                                {
                                    continue;
                                }
                                break;
                            case ENSource.iOS:
                                line = 20;
                                if (iOSVersions.Contains(item.Version))
                                {
                                    continue;
                                }
                                break;
                            case ENSource.ConsolePhpTrader:
                                line = 25;
                                continue;
                            case ENSource.BridaDor:
                                line = 30;
                                continue;
                            default:
                                break;
                        }
                        line = 31;
                        filteredList.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    // After an exception the reports collected so far are still returned, so a
                    // failure part way through queues only that part.
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                }

                return filteredList;
            }
        }

        /// <summary>
        /// Runs until the token is cancelled. Each pass waits for one item, opens a new connection,
        /// saves that item, then takes everything else queued at that moment. An empty buffer ends
        /// the pass. A batch over one million items is not written. Otherwise each drained item
        /// with an unseen hash is saved on the same connection. Any exception empties the buffer
        /// and the loop goes on.
        /// </summary>
        static async Task GetFromBufferAndSaveToDbAsync(CancellationToken token)
        {
            while (true)
            {

                try
                {
                    // 300 × 1000 ms is 300,000 ms. A new source is made on every pass, so the
                    // limit applies per pass and is only checked inside the drain loop below.
                    var timeOutToken = new CancellationTokenSource(300 * 1000).Token;///5 Minute timeout
                    if (token.IsCancellationRequested)
						break;
                    // Waits without the token, so a cancellation is noticed only after the next
                    // item arrives.
                    var data = await BufferForSaveOnDatabase.ReceiveAsync();
                    if (data == null)
						continue;
                    if (token.IsCancellationRequested)
						break;
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        // OpenAsync honours the token; a cancellation here throws
                        // OperationCanceledException, and the next pass's check then breaks the
                        // loop.
                        await cn.OpenAsync(token);
                        if (token.IsCancellationRequested)
							break;
                        // The first item of a pass is always saved, without the reportedErrors
                        // check, and its hash is not recorded.
                        await Instance.SavetoDbAsync(cn, data.UserId, data.DepId, data.Ip, data.Error, 1);
                        if (token.IsCancellationRequested)
							break;

                        IList<ErrorLogPackedData>? all = new List<ErrorLogPackedData>();
                        // TryReceiveAll returns false when nothing else is queued; continue ends
                        // the pass and the using block disposes the connection.
                        if (!BufferForSaveOnDatabase.TryReceiveAll(out all))
							continue;

                        if (token.IsCancellationRequested)
							break;
                        // With more than 1,000,000 queued items the batch is taken off the queue
                        // and not written to the database.
                        if (all?.Count > 1000000)
                        {
                            if (token.IsCancellationRequested)
								break;

                            // The first item is added back before counting, so the per-level
                            // counts include it.
                            all.Add(data);
                            var errorCount = all?.Count(p => p.Error.Level == LogLevel.Error) ?? 0; 
                            var warningsCount = all?.Count(p => p.Error.Level == LogLevel.Warning) ?? 0;
                            var criticalCount = all?.Count(p => p.Error.Level == LogLevel.Critical) ?? 0;
                            var debugCount = all?.Count(p => p.Error.Level == LogLevel.Debug) ?? 0;
                            var informationCount = all?.Count(p => p.Error.Level == LogLevel.Information) ?? 0;
                            var traceCount = all?.Count(p => p.Error.Level == LogLevel.Trace) ?? 0;
                            var noneCount = all?.Count(p => p.Error.Level == LogLevel.None) ?? 0;

                            if (token.IsCancellationRequested)
								break;
                            continue;
                        }
                        if (token.IsCancellationRequested)
							break;
                        // Except uses the default equality of ErrorLogPackedData and also returns
                        // each distinct element once, so equal items in a batch are saved at most
                        // once.
                        var lst = all?.Except(new List<ErrorLogPackedData> { data });
                        foreach (var item in lst)
                        {
                            // Once the five-minute source fires, this throws and the catch below
                            // discards whatever is still queued.
                            timeOutToken.ThrowIfCancellationRequested();

                            var hash = item.CalcHash();
                            if (!reportedErrors.Contains(hash))
                            {
								// The hash is recorded before the save, so an item whose save
								// fails is still treated as reported and is not saved again later
								// in the process.
								reportedErrors.Add(hash);
								await Instance.SavetoDbAsync(cn, item.UserId, item.DepId, item.Ip, item.Error, 1);
                            }
                        }
                        cn.Close();
                    }
                }
                catch (OperationCanceledException ex) {
                    Log.Warning(ex, "");
                    BufferForSaveOnDatabase?.TryReceiveAll(out var l);
                    l = null;
                }
                catch (Exception ex)
                {
                    // Any other failure also drops what is queued; the while loop keeps running.
                    WebErrorLog.Instance.StartLog(ex);
                    BufferForSaveOnDatabase?.TryReceiveAll(out var l);
                    l = null;

                }

            }

        }

        static async Task SendMessagedToSecondBotAsync(List<ErrorLogPackedData> lst)
        {
            try
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        /// <summary>
        /// Works on the caller's open connection. It normalises the class name, hashes the report,
        /// inserts it through sp_Web_ErrorLog_Insert, sends a CLSErrorLogSum when the group first
        /// becomes known, then builds support text. On any exception it waits one second and calls
        /// itself with tryCount minus one. The consumer passes 1, so a report gets at most two
        /// attempts: 1 fails, retry with 0 fails, and the error is logged.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SavetoDbAsync(SqlConnection cn, int UserId, short DepId, string Ip, WebErrorLog item, short tryCount = 1)
        {
            using var Monitor = new JaegerMonitor();
            var shortRetVal = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                // Strips the directory and extension before hashing, so "Folder/Main.cs" and
                // "Main.cs" both become "Main" and land in the same group.
                item.ClassName = RemoveFileExtention(item.ClassName);

                if (item == null)
                    return shortRetVal;
                line = 3;
                // This hash includes DepId and Version, so the same exception from another
                // department or version forms a separate group; CalcExceptionHash leaves both out.
                byte[]? hashAll = CalcGroupingHash(item, DepId);
                line = 8;
                // Built before the insert; after the insert a fresh instance from the same hash is
                // compared with this one to detect a group that became known through this report.
                var errorHash = new CLSErrorHash(hashAll);
                line = 9;
                line = 10;
                var cmd = new SqlCommand("sp_Web_ErrorLog_Insert", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                line = 11;
                cmd.Parameters.AddWithValue("DepID", DepId);
                cmd.Parameters.AddWithValue("Guid", item.Guid);
                cmd.Parameters.AddWithValue("source", (short)item.Source);
                cmd.Parameters.AddWithValue("Version", item.Version.FixLength(10));
                line = 15;
                // Overwrites the client's date with the server's current time, so the stored date
                // is the time of saving.
                item.Date = DateTime.Now;
                cmd.Parameters.AddWithValue("Date", item.Date);
                cmd.Parameters.AddWithValue("ClassName", (item)?.ClassName.FixLength(50));
                line = 20;
                cmd.Parameters.AddWithValue("FuncName", (item)?.FuncName.FixLength(200));
                cmd.Parameters.AddWithValue("IP", Ip.FixLength(15));
                cmd.Parameters.AddWithValue("AndroidIme", item.AndroidIme.FixLength(50));
                cmd.Parameters.AddWithValue("CpuSerial", item.CpuSerial.FixLength(50));
                cmd.Parameters.AddWithValue("HardSerial", item.HardSerial.FixLength(50));
                cmd.Parameters.AddWithValue("LKSerial", item?.LKSerial);
                line = 25;
                cmd.Parameters.AddWithValue("UserID", UserId);
                // The user account and department credential parameters are always sent as 0 and
                // empty strings.
                cmd.Parameters.AddWithValue("UserAccID", 0);
                cmd.Parameters.AddWithValue("DepUser", "");
                cmd.Parameters.AddWithValue("DepPass", "");
                cmd.Parameters.AddWithValue("ExceptionType", (item)?.ExceptionType.FixLength(500));
                cmd.Parameters.AddWithValue("ExceptionPlace", (short)item.ExceptionPlace);
                line = 30;
                cmd.Parameters.AddWithValue("ExceptionMessage", (item)?.ExceptionMessage.FixLength(1000));
                cmd.Parameters.AddWithValue("Exception", (item?.ExceptionError) ?? "");
                cmd.Parameters.AddWithValue("StackTrace", (item?.StackTrace) ?? "");
                cmd.Parameters.AddWithValue("Description", (item)?.Description?.FixLength(5000) ?? "");
                cmd.Parameters.AddWithValue("Screenshot", (item?.ScreenShot) ?? "");
                cmd.Parameters.AddWithValue("Fatal", item.Fatal);
                line = 35;
                cmd.Parameters.AddWithValue("HashException", CalcExceptionHash(item));
                // The same byte array the CLSErrorHash instances were built from, so the lookup
                // and the stored row use one value.
                cmd.Parameters.AddWithValue("HashAll", hashAll);
                cmd.Parameters.AddWithValue("Path", item.Path);
                cmd.Parameters.AddWithValue("@LoggerVersion", (item)?.LoggerVersion.FixLength(10));
                cmd.Parameters.AddWithValue("FlowStackTrace", (item?.FlowStackTrace) ?? "");
                cmd.Parameters.AddWithValue("ClientUsername", (item)?.Username.FixLength(50));
                line = 40;
                line = 41;
                // A failure from the database goes to the catch and so to the delayed retry.
                await cmd.ExecuteNonQueryAsync();
                line = 42;
                // Id <= 0 means the group was not known before this insert; only then is it looked
                // up again.
                if (errorHash.Id <= 0)
                {
                    line = 44;
                    errorHash = new CLSErrorHash(hashAll);
                    line = 45;
                    if (errorHash.Id > 0)
                    {
                        line = 46;
                        List<CLSErrorLogSum> lst = null;
                        line = 47;
                        lst = new List<CLSErrorLogSum> { new CLSErrorLogSum(DepId, errorHash.Id, 100) };
                        line = 48;
                        // Not awaited, so a failure in SendToServer does not reach this method's
                        // catch or its retry.
                        _ = Task.Run(() => CLSErrorLogSum.SendToServer(lst));
                        line = 49;
                    }
                    line = 50;
                }

                // Runs after every successful insert, whether or not the group is new.
                SendToSupporters(item, Ip);
                hashAll = null;
                errorHash = null;
                cmd = null;



            }
            catch (Exception ex)
            {
                // The retry uses the same connection and the same item. The prefix decrement
                // passes the reduced count, so the recursion ends at zero.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    shortRetVal = await SavetoDbAsync(cn, UserId, DepId, Ip, item, --tryCount);
                }
                else
                {
                    // Logged only after the last retry fails, so one failing report leaves one log
                    // entry.
                    ErrorLogInstance.StartLog(ex, $"Line:{line}//Task<ReturnedSaveFuncInfo> SaveAsync(SqlConnection cn, int UserId, short DepId, string Ip, WebErrorLog item, short tryCount = 10)//{item}");
                    shortRetVal.AddReturnedValue(ex);
                }
            }

            return shortRetVal;
        }
        /// <summary>
        /// Returns the file name without its directory or extension, and "" for null or empty
        /// input. Replace removes every occurrence of the extension text, so "a.cs.cs" becomes "a".
        /// If FileInfo throws, the input is returned unchanged.
        /// </summary>
        private string RemoveFileExtention(string className)
        {
            try
            {
                if (string.IsNullOrEmpty(className))
                    return "";
                var file = new FileInfo(className);
                if (string.IsNullOrEmpty(file.Extension))
                    return file.Name;
                return file.Name.Replace(file.Extension, "");

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return className;
            }
        }

      
        /// <summary>
        /// Returns at most count reports whose HashAll matches, each loaded in compact form. A
        /// database error is logged and the rows read so far are returned, so the caller may get an
        /// empty list.
        /// </summary>
        public async Task<IEnumerable<WebErrorLog>> GetByHashAll(int hashAll, int count)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var ret = new List<WebErrorLog>();
                    try
                    {
                        using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                        {
                            var cmd = new SqlCommand("[sp_Web_ErrorLog_SelectByHashAll]", cn);
                            cmd.Parameters.AddWithValue("@HashAll", hashAll);
                            cmd.Parameters.AddWithValue("@Top", count);
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            cn.Open();
                            using (var dr = cmd.ExecuteReader())
                            {
                                while (await dr.ReadAsync())
                                    ret.Add(new CLSErrorLog(dr, true));

                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogInstance.StartLog(ex);
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }



        /// <summary>
        /// Looks up the customer by the lock's TafsilGuid and appends one balance line: a positive
        /// balance gets one label, a negative one gets a flagged label, and zero or a failed lookup
        /// adds nothing. A null or empty guid returns "".
        /// </summary>
        private string GetBedBesInfoForTelegram(Department.LKInfo lk)
        {
            using (new JaegerMonitor())
            {
                var line = 0;
                var strRet = new StringBuilder();
                WebCus? cus = null;
                try
                {
                    if (lk?.TafsilGuid != null && lk?.TafsilGuid != Guid.Empty)
                    {
                        line = 1;
                        cus = CLSCus.LoadData(3, lk.TafsilGuid);

                        line = 20;
                        if ((cus?.Account ?? 0) > 0)
                        {
                            line = 21;
                            strRet.AppendLine($"مانده حساب:{cus.Account:N0} بستانکار");
                        }
                        else if ((cus?.Account ?? 0) < 0)
                        {
                            line = 22;
                            strRet.AppendLine($"مانده حساب❌❌:{cus.Account:N0} بدهکار❌❌");
                        }
                        line = 23;

                    }
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex, $"Line:{line}//cus is null:{cus}//Lk is null:{lk == null}//LkSerial:{lk?.LKSerial ?? -1}");
                }
                return strRet.ToString();
            }

        }
        /// <summary>
        /// For ConsoleNDisp or NetDisplay with either listed serial, it returns a fixed
        /// trial-version text. A serial whose decimal form is not 12 characters returns "", so
        /// 12345 gives "" and 123456789012 is looked up. An unknown lock gives a text naming the
        /// serial. Otherwise the lock and balance texts are joined.
        /// </summary>
        private string GetLkInformationForTelegram(long lkSerial, ENSource source)
        {
            using (new JaegerMonitor())
            {
                var line = 0;
                var strRet = new StringBuilder();
                try
                {
                    if ((source == ENSource.ConsoleNDisp || source == ENSource.NetDisplay)
                        && (lkSerial == 0 || lkSerial == 1234567890))
                        return "#نسخه_آزمایشی نرم افزار " + source.GetDisplay();
                    line = 1;
                    if (lkSerial.ToString().Length != 12)
                        return "";
                    var lk = CLSLKInfo.LoadData(lkSerial, true, DaldaRoCustomers.Instance);

                    if (lk != null && lk.LKSerial > 0)
                    {
                        line = 4;
                        string? str = GetLkInfoForTelegram(lk);
                        // A text of one character or less is not added.
                        if (str.Length > 1)
                            strRet.AppendLine(str);
                        line = 5;
                        str = GetBedBesInfoForTelegram(lk);
                        if (str.Length > 1)
                            strRet.AppendLine(str);
                    }
                    else
                        return $"⁉️⁉️⁉️ #Lk{lkSerial} تعریف نشده";
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
                return strRet.ToString();
            }
        }
        /// <summary>
        /// Builds Ime and UserName lines for the user with this IME and, when the user has a
        /// department, DepId and DepName lines; each value passes through FixForTelegram.
        /// </summary>
        private string GetUserAndDepInfoWithImeForTelegram(long ime, ENSource source)
        {
            using (new JaegerMonitor())
            {
                var line = 0;
                var strRet = new StringBuilder();
                try
                {
                    if (!(ime > 0 && source == ENSource.iOS && source == ENSource.NetBroker) || source != ENSource.iNetBroker)
                        return "";
                    line = 1;
                    var user = new WebUser();
                    Task.Run(async () =>
                    {
                        line = 2;
                        user = await CLSUser.UserInstance.GetByImeAsync(ime);
                    }
                        );
                    line = 3;
                    if (user != null && user.Id > 0)
                    {
                        strRet.AppendLine("Ime:" + user.AndroidIme.ToString().FixForTelegram("_"));
                        line = 4;
                        strRet.AppendLine("UserName:" + user.Name.FixForTelegram("_"));
                        line = 5;
                        line = 6;
                        if (user?.DepId  > 0)
                        {
                            line = 7;
                            WebDepartment dep = ClsDepartment.DepartmentInstance.LoadData(user?.Guid ?? Guid.Empty);
                            line = 8;
                            if (dep != null && dep.Id > 0)
                            {
                                strRet.AppendLine("DepId:" + dep.Id.ToString().FixForTelegram("_"));
                                strRet.AppendLine("DepName:" + dep.Name.FixForTelegram("_"));
                            }
                        }
                    }
                    line = 9;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
                return strRet.ToString();

            }
        }

        /// <summary>
        /// For a lock with a positive serial, appends the customer name ("Null!!" when missing),
        /// the serial and ExpireDateSh, the lock description, and FailedDate and FailedDescription
        /// under fixed Persian labels. A null lock or a serial of zero or less gives "".
        /// </summary>
        private string GetLkInfoForTelegram(Department.LKInfo lk)
        {
            using (new JaegerMonitor())
            {
                var line = 0;
                var strRet = new StringBuilder();

                try
                {
                    if (lk != null && lk.LKSerial > 0)
                    {
                        line = 100;
                        strRet.AppendLine("مشتری:" + (lk?.Customer_CLS?.FullName?.FixForTelegram("_") ?? "Null!!"));
                        line = 2;
                        strRet.AppendLine("سریال قفل:" + $"{lk.LKSerial}".FixForTelegram("_") + " , اعتبار:" + lk.ExpireDateSh);
                        line = 3;
                        strRet.AppendLine("توضیحات قفل:" + lk.DescriptionForTelegram());
                        strRet.AppendLine($"⭕️⭕️⭕️ قفل {lk.LKSerial} مسدود میباشد.");
                        strRet.AppendLine($"تاریخ مسدودی: {lk.FailedDate}");
                        strRet.AppendLine($"توضیحات مسدودی: {lk.FailedDescription}");
                    }

                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex, $"Line:{line}//Lk is null:{lk == null}//lk.Customer_CLS is null:{lk?.Customer_CLS == null}//{lk.ToStringJson()}"); ;
                }
                return strRet.ToString();
            }
        }
        /// <summary>
        /// Joins the fields without separators, in the order department, version, numeric source,
        /// class, function, exception type and message, then hashes the UTF-8 bytes with SHA-256
        /// into 32 bytes. Example: DepId 5, Version "1.0", source 2 start the string as "51.02".
        /// Null fields add nothing. Returns null on failure.
        /// </summary>
        private byte[] CalcGroupingHash(WebErrorLog item, short DepId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var str = DepId.ToString() + item.Version + ((short)item.Source).ToString() + item.ClassName + item.FuncName + item.ExceptionType + item.ExceptionMessage;
                    var sha256 = new SHA256CryptoServiceProvider();
                    byte[]? arr = sha256.ComputeHash(Encoding.UTF8.GetBytes(str));
                    return arr;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Unlike the grouping hash, this one adds the source as its enum name from ToString, not
        /// its number, and leaves out department and version, so it matches one exception across
        /// departments and versions.
        /// </summary>
        private byte[] CalcExceptionHash(WebErrorLog item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var str = item.Source.ToString() + item.ClassName + item.FuncName + item.ExceptionType + item.ExceptionMessage;
                    var sha256 = new SHA256CryptoServiceProvider();
                    byte[]? arr = sha256.ComputeHash(Encoding.UTF8.GetBytes(str));
                    return arr;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Loads up to top full reports for one hash id and department. The list always has at
        /// least one element: if nothing is read, or the query fails, an empty WebErrorLog is
        /// added. Null is returned only when something outside the query block throws.
        /// </summary>
        public List<WebErrorLog> GetAll(short DepId, long HashId, short top)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var ret = new List<WebErrorLog>();
                    try
                    {
                        using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                        {
                            var cmd = new SqlCommand("[sp_Web_ErrorLog_SelectByHashID]", cn);
                            cmd.Parameters.AddWithValue("@HashID", HashId);
                            cmd.Parameters.AddWithValue("@DepId", DepId);
                            cmd.Parameters.AddWithValue("@Top", top);
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            cn.Open();
                            using (var dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                    ret.Add(new CLSErrorLog(dr));

                                dr.Close();
                                cn.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogInstance.StartLog(ex);
                    }
                    if (ret.Count == 0)
                        ret.Add(new WebErrorLog());
                    return ret;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Fills this instance from the current row. A cast on a DBNull or missing column throws,
        /// and the exception is logged, so the fields set before that column stay filled and the
        /// rest keep their defaults.
        /// </summary>
        private void LoadData(SqlDataReader dr, bool compact = false)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    Guid = (Guid)dr["GUID"];
                    Source = (ENSource)(short)dr["Source"];
                    Version = dr["Version"].ToString();

                    Date = (DateTime)dr["Date"];
                    ClassName = dr["ClassName"].ToString();
                    FuncName = dr["FuncName"].ToString();
                    Ip = dr["IP"].ToString();
                    AndroidIme = dr["AndroidIme"].ToString();
                    CpuSerial = dr["CpuSerial"].ToString();
                    HardSerial = dr["HardSerial"].ToString();
                    // If parsing fails, lk1 is 0, so LKSerial becomes 0 and the customer lookup
                    // below is skipped.
                    var tryLK = Int64.TryParse(dr["LKSerial"].ToString(), out long lk1);
                    LKSerial = lk1;
                    ExceptionType = dr["ExceptionType"].ToString();
                    ExceptionPlace = (PlaceError)(short)dr["ExceptionPlace"];
                    ExceptionMessage = dr["ExceptionMessage"].ToString();
                    // Compact mode leaves the five large text columns unread, which is what
                    // GetByHashAll uses for listings.
                    if (!compact)
                    {
                        ExceptionError = dr["Exception"].ToString();
                        StackTrace = dr["StackTrace"].ToString();
                        Description = dr["Description"].ToString();
                        ScreenShot = dr["ScreenShot"].ToString();
                        FlowStackTrace = dr["FlowStackTrace"].ToString();
                    }
                    Fatal = (bool)dr["Fatal"];
                    HashAll = (int)dr["HashAll"];
                    Path = dr["path"].ToString();

                    if (LKSerial > 0 && !compact)
                    {
                        // Only for full loads with a positive serial: takes the customer's full
                        // name from the lock, or "" when any step gives null.
                        CustInfo = CLSLKInfo.LoadData(LKSerial, true, DaldaRoCustomers.Instance)?.Customer_CLS?.FullName ?? "";
                        if (string.IsNullOrEmpty(CustInfo))
                        {
                            // Nito's AsyncContext.Run blocks until the async lookup ends; the lock
                            // serial is passed as the IME, and the user's full name is the
                            // fallback.
                            var user = Nito.AsyncEx.AsyncContext.Run(() => CLSUser.UserInstance.GetByImeAsync(LKSerial));
                            if (user != null)
                                CustInfo = user.UserFullName;
                        }

                    }
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// Returns up to 100 reports for one department, source and date range. Optional criteria
        /// are sent only when non-empty, and ip is sent only when it does not start with the
        /// dotted-space pattern. Each row is passed through ErrorLogMapper. On any exception the
        /// rows mapped so far are returned.
        /// </summary>
        public async Task<List<WebErrorLog>> FilterAsync(ENSource source,
            DateTime start,
            DateTime end,
            string ip,
            string version,
            string lkSerial,
            string ime,
            string funcname,
            string classname,
            int DepId)
        {
            using (new JaegerMonitor())
            {
                var ret = new List<WebErrorLog>();
                try
                {
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_Web_ErrorLog_Filter]", cn);
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@Top", 100);
                        cmd.Parameters.AddWithValue("@Date1", start);
                        cmd.Parameters.AddWithValue("@Date2", end);
                        // A null ip throws here; the catch then returns an empty list.
                        ip = ip.Trim();
                        if (!ip.StartsWith(".   .   ."))
                            cmd.Parameters.AddWithValue("@ip", ip);
                        if (!string.IsNullOrEmpty(version))
                            cmd.Parameters.AddWithValue("@ver", version);
                        if (!string.IsNullOrEmpty(lkSerial))
                            cmd.Parameters.AddWithValue("@lkSerial", lkSerial);
                        if (!string.IsNullOrEmpty(ime))
                            cmd.Parameters.AddWithValue("@ime", ime);
                        if (!string.IsNullOrEmpty(funcname))
                            cmd.Parameters.AddWithValue("@funcname", funcname);
                        if (!string.IsNullOrEmpty(classname))
                            cmd.Parameters.AddWithValue("@classname", classname);
                        cmd.Parameters.AddWithValue("@Source", (short)source);


                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                ret.Add(await ErrorLogMapper.Instance.MapAsync(ContextGuid, new CLSErrorLog(dr), null, ""));

                            dr.Close();
                            cn.Close();
                            return ret.Cast<WebErrorLog>().ToList();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    return ret;
                }
            }

        }


        /// <summary>
        /// Classifies the error text first, and builds the customer information only when a text
        /// was produced; exceptions are logged with the step reached.
        /// </summary>
        private void SendToSupporters(WebErrorLog item, string ip)
        {
            using (new JaegerMonitor())
            {
                var line = 0;
                try
                {
                    var temText = GetErrorTextForTelegram(item);
                    line = 1;
                    if (string.IsNullOrEmpty(temText)==false) {
                        var strRet = GetCustomerInfoOfError(item, ip);
                        line = 2;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
            }
        }
        /// <summary>
        /// Joins the lock information, the user and department information (both keyed by
        /// LKSerial), and an "Ip:" line through RemoveNoNumbers and FixForTelegram. Each part is
        /// added only when non-empty. A null item or any exception gives "".
        /// </summary>
        private string GetCustomerInfoOfError(WebErrorLog item, string ip)
        {
            using (new JaegerMonitor())
            {
                if (item == null)
                    return "";
                var strRet = new StringBuilder();
                var line = 0;
                try
                {
                    var str =GetLkInformationForTelegram(item.LKSerial,item.Source);
                    if (!string.IsNullOrEmpty(str))
                        strRet.AppendLine(str);
                    line = 1;
                    str = GetUserAndDepInfoWithImeForTelegram(item.LKSerial,item.Source);
                    if (!string.IsNullOrEmpty(str))
                        strRet.AppendLine(str);
                    line = 2;
                    if (!string.IsNullOrEmpty(ip))
                        strRet.AppendLine("Ip:" + ip.RemoveNoNumbers("_").FixForTelegram("_"));
                    line = 3;

                    return strRet.ToString();
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex, $"line={line}");
                }


                return "";
            }
        }

        /// <summary>
        /// Checks ExceptionMessage against fixed substrings in order, and the first match decides
        /// the text. Contains is case-sensitive, so "disk full" does not match "Disk full". A null
        /// message throws and is logged, and no match gives "". "Failed to allocate a" is checked
        /// earlier, so the iOS ImageResizer branch is reached only when "Failed to allocate" is not
        /// followed by " a".
        /// </summary>
        private string GetErrorTextForTelegram(WebErrorLog item)
        {
            using (new JaegerMonitor())
            {
                var strRet = new StringBuilder();
                try
                {
                    if (item.ExceptionMessage.Contains("The Microsoft Access database engine cannot open or write") ||
                        item.ExceptionMessage.Contains("provider is not registered"))
                    {
                        // Both Access-engine messages use the same ErrorDetection helper with the
                        // full message.
                        return (new ErrorDetection()).GetAccessDatabaseError( item.ExceptionMessage);
                    }
                    else  if (item.ExceptionMessage.Contains("because it does not exist or you do not have permissions") )
                    {
                        return (new ErrorDetection()).GetNotExistOrNotPermissionError(item.ExceptionMessage);
                    }
                    else if (item.ExceptionMessage.Contains("not enough space") ||
                        item.ExceptionMessage.Contains("Disk full") || item.ExceptionMessage.Contains("Not enough storage"))
                    {
                        return (new ErrorDetection()).GetDiskFullError(item.ExceptionMessage);
                    }
                    else if (item.ExceptionMessage.Contains("Failed to allocate a") || item.ExceptionMessage.Contains("xception of type 'System.OutOfMemoryException"))
                    {
                        // Covers managed allocation failures and OutOfMemoryException text from
                        // any source with one fixed message.
                        return "Ⓜ️ فضای رم کافی وجود ندارد";
                    }
                    else if (item.ExceptionMessage.Contains("Java.Lang.Error: OutOfMemoryError") || item.ExceptionMessage.Contains("disk I/O error"))
                    {
                        // Java OutOfMemoryError and "disk I/O error" share one fixed message.
                        return "Ⓜ️📲 فضای رم کافی روی گوشی اندروید وجود ندارد";
                    }
                    else if (item.ExceptionMessage.Contains("Could not load file or assembly"))
                    {
                        return (new ErrorDetection()).GetAssemblyError(item.ExceptionMessage);
                    }
                    else if (item.ExceptionMessage.Contains("Font") && item.ExceptionMessage.Contains("does not support style"))
                    {
                        return (new ErrorDetection()).GetFontError(item.ExceptionMessage);
                    }
                    else if (item.ExceptionMessage.Contains("Could not allocate a new page for database"))
                    {
                        // Matched before the write-protect and file-not-found checks, so a message
                        // that has both texts gets this one.
                        return "💾❓ فضای کافی برای دیتابیس وجود ندارد یا حجم دیتابیس بیشتر از 4 گیگ شده است";
                    }
                    else if (item.ExceptionMessage.Contains("The media is write protected."))
                    {
                        return "✏️💾⛔️ امکان نوشتن در دیسک یا رسانه مورد نظر، وجود ندارد";
                    }
                    else if (item.ExceptionMessage.Contains("file not found"))
                    {
                        return (new ErrorDetection()).GetFileNotFoundError(item.ExceptionMessage);
                    }
                    else if (item.ExceptionMessage.Contains("IOError") && item.Source == ENSource.iOS)
                    {
                        // Used only when the report comes from iOS; the same text from another
                        // source reaches the later checks.
                        return "💾📵 خطای حافظه یا مموری";
                    }
                    else if (item.ExceptionMessage.Contains("Failed to allocate") && item.Source == ENSource.iOS && item.ClassName == "ImageResizer" && item.FuncName == "ReSize")
                    {
                        // Needs all four conditions: the message text, iOS source, and exact class
                        // and function names.
                        return "💾📸 بعلت کمبود فضا روی گوشی، امکان تغییر سایز عکس وجود ندارد";
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                }
                // The builder is never appended to, so this returns "" whenever no branch matched.
                return strRet.ToString();
            }
        }
    }
}
