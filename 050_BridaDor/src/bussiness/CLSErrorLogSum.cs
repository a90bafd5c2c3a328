/*
 * Loads grouped error-log summaries from SQL Server stored procedures, filters out known noisy
 * errors, and forwards the remaining ones to connected host clients. Each row becomes a
 * CLSErrorLogSum through LoadData(SqlDataReader, ...), which can also pull the row's detail errors
 * and state changes. GetAll sorts the rows, CanSend2Telegram screens them against class, function,
 * version and message rules, and SendToServer runs the survivors through SendToTelegramAsync
 * before pushing one packet to the host connections of a department. The IDalErrorLogSum members
 * map loaded summaries to WebErrorLogSum objects. Most methods log failures through WebErrorLog
 * and continue; the two static list loaders log and rethrow.
 */
using PacketParser.Entities; 
using PacketParser.Entities.CRM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient; 
using System.Linq;
using PacketParser;
using System.Text; 
using System.Xml.Serialization;
using Newtonsoft.Json; 

namespace BridaDor.bussiness
{
    /// <summary>
    /// Extends WebErrorLogSum with database loading, filtering and mapping, and serves as the
    /// data-access implementation of IDalErrorLogSum through its explicit interface members.
    /// </summary>
    public class CLSErrorLogSum : WebErrorLogSum, Server.Core.IDalErrorLogSum
    { 
        /// <summary>
        /// Passed to the mapper in ToWebItemAsync; it is never set inside this class, so callers
        /// assign it before mapping.
        /// </summary>
        public string ContextGuid { get; set; } = "";


        public CLSErrorLogSum()
        {

        }
        /// <summary>
        /// True when the error came from a function containing "parsepacket" in a class whose name
        /// contains "packet.cs", or when the message reports a locked file. The comparisons
        /// lower-case both sides, so case does not matter. The two attributes keep this computed
        /// flag out of JSON and XML output.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool canIgnore
        {
            get
            {
                if (ClassName.ToLower().Contains("Packet.cs".ToLower()) )
                    if (FuncName.ToLower().Contains("ParsePacket".ToLower())) 
                        return true;
                if(ExceptionMessage.ToLower().Contains("The process cannot access the file".ToLower()))
                    return true;

                return false;
            }
        }


        /// <summary>
        /// Loads a single summary row by department and hash, detail errors included. Any exception
        /// is logged rather than thrown, so a failed or empty lookup still yields an object,
        /// holding whatever fields were set before the failure.
        /// </summary>
        public CLSErrorLogSum(short DepId, int HashId, short top = 100)
        {
            using (var Monitor = new JaegerMonitor())
            {
                try
                {

                    LoadData(DepId, HashId, top);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// Builds a summary from the reader's current row; the caller must already have called
        /// Read. Errors are logged and swallowed, which leaves the instance only partly filled.
        /// </summary>
        public CLSErrorLogSum(SqlDataReader dr, bool LoadDets, short top = 100)
        {
            using (var Monitor = new JaegerMonitor())
            {
                try
                {
                    LoadData(dr, LoadDets, top);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// True for rows whose Status is zero or negative. GetAll sorts on this key in descending
        /// order, so these rows come first.
        /// </summary>
        public bool SortStatus{get => Status <= 0;}

        /// <summary>
        /// Returns list of Not Reported Errors
        /// </summary>
        public static List<CLSErrorLogSum> GetAll_NotReported(bool LoadDets, short top = 100)
        {
            using (var Monitor = new JaegerMonitor())
            {
                try
                { 
                    // Every not-reported row becomes a summary; with LoadDets set, each row also
                    // opens its own detail queries while this reader is still open.
                    var ret = new List<CLSErrorLogSum>();

                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_ErrorLogSum_SelectNotReported]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                ret.Add(new CLSErrorLogSum(dr, LoadDets, top));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    // Unlike the instance loaders, this method logs and then rethrows, so callers
                    // see the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex); 
                    throw;
                }
            }
        }
         

        /// <summary>
        /// Returns the department's summaries between the two dates, filtered by source, status and
        /// an optional hash list. If cancellation is requested, it returns null instead of a
        /// partial list, so callers must handle a null result.
        /// </summary>
        public static List<CLSErrorLogSum> GetAll(short DepId, DateTime Date1, DateTime Date2, List<ENSource> Sources,
            int Status, bool LoadDets, short top, string HashList, System.Threading.CancellationToken cancellationToken)
        {
            using (var Montior = new JaegerMonitor())
            {
                try
                {
                    var ret = new List<CLSErrorLogSum>();

                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_ErrorLogSum_Select]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@Date1", Date1);
                        cmd.Parameters.AddWithValue("@Date2", Date2);
                        cmd.Parameters.AddWithValue("@top", top);
                        // When HashList is null or empty the parameter is left out entirely, so
                        // the procedure receives no @HashList.
                        if (!string.IsNullOrEmpty(HashList))
                            cmd.Parameters.AddWithValue("@HashList", HashList);
                        // Sources are sent as a comma-separated list of their short values; for
                        // example, two sources with values 1 and 3 give "1,3". A null or empty
                        // list sends "".
                        cmd.Parameters.AddWithValue("@Source", Sources?.Count > 0 ? string.Join(",", Sources.Select(e => (short)e)) : "");
                        cmd.Parameters.AddWithValue("@Status", Status);
                        cn.Open();
                        // Cancellation is checked after the connection opens and again before each
                        // row is built, so a long read can stop between rows.
                        if (cancellationToken.IsCancellationRequested)
                            return null;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                    return null;

                                ret.Add(new CLSErrorLogSum(dr, LoadDets, top));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    // Sorted by SortStatus, then Priority, then FirstLogTime, all descending. For
                    // example, a Status 0 row with low priority comes before a Status 1 row with
                    // high priority, and among equal rows the most recent first log time comes
                    // first.
                    return ret.OrderByDescending(e => e.SortStatus).ThenByDescending(e => e.Priority).ThenByDescending(e => e.FirstLogTime).ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies the reader's current row into this instance and, on request, loads the detail
        /// errors and state changes. An exception is logged with the last checkpoint reached and is
        /// not rethrown.
        /// </summary>
        private void LoadData(SqlDataReader dr, bool LoadDets, short top)
        {
            int line = 0;
            using (var Monitor = new JaegerMonitor())
            {
                try
                {
                    #region LoadData

                    // The line variable marks progress; the logged "Line:n" shows the last
                    // checkpoint passed before a failure.
                    line = 1;
                    ClassName = dr["className"].ToString();
                    line = 2;
                    // The direct casts require the exact column types (int, short, DateTime,
                    // Guid); a DBNull or a different numeric type throws InvalidCastException
                    // here, and the fields read earlier keep their values.
                    HashAll = (int)dr["HashAll"];
                    Source = (ENSource)(short)dr["Source"];
                    line = 4;
                    Version = dr["Version"].ToString();
                    ClassName = dr["ClassName"].ToString();
                    line = 6;
                    FuncName = dr["FuncName"].ToString();
                    Status = (short)dr["Status"];
                    line = 8;
                    ExceptionType = dr["ExceptionType"].ToString();
                    ExceptionMessage = dr["ExceptionMessage"].ToString();
                    Description = dr["Description"].ToString();
                    line = 10;
                    Count = (int)dr["Count"];
                    FirstLogTime = (DateTime)dr["FirstLogTime"];
                    line = 12;
                    Priority = (Priority)(short)dr["Priority"];
                    DepId = (short)dr["DepId"];
                    Guid = (Guid)dr["Guid"];
                    line = 14;
                    // The detail queries use DepId and HashAll, which are read just above, so this
                    // block must stay after them. Errors is limited to top entries.
                    if (LoadDets)
                    {
                        line = 18;
                        Errors = CLSErrorLog.Instance.GetAll(DepId, HashAll, top);
                        line = 19;
                        StateChanges = CLSErrorStateChanges.LoadData(HashAll);
                        line = 20;
                    }

                    #endregion LoadData
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}"); }
            }
        }

        /// <summary>
        /// Runs the single-row procedure for one department and hash and always loads details. If
        /// no row matches, the instance keeps its default values and nothing is logged.
        /// </summary>
        private void LoadData(short DepId, int HashId, short top)
        {
            using (var Monitor = new JaegerMonitor())
            {
                try
                {
                    #region LoadData

                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_ErrorLogSum_SelectRow]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@HashId", HashId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first returned row is used; any further rows are ignored.
                            if (dr.Read())
                            {
                                LoadData(dr, true, top);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    #endregion LoadData
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            }
        }

        #region Send Data To Telegram

        public static System.Threading.Tasks.Task SendNotReported()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
         

        /// <summary>
        /// Forwards the sendable summaries in lst. Each one passes through SendToTelegramAsync, and
        /// then one combined error packet goes to every host connection registered for a
        /// department.
        /// </summary>
        public static async System.Threading.Tasks.Task SendToServer(IEnumerable<CLSErrorLogSum> lst)
        {
            using (var Montior = new JaegerMonitor())
            {
                try
                {
                    // Rows rejected by CanSend2Telegram are dropped here; a null list or an empty
                    // result ends the method without doing anything.
                    var errors = lst?.Where(p => p.CanSend2Telegram())?.ToList();
                    if (errors == null || errors?.Count <= 0)
                        return;

                    // Items are awaited one after another, so the packet below goes out only after
                    // all of them are processed.
                    foreach (var item in errors)
                        if (item != null)
                            await item.SendToTelegramAsync();

                    // The department comes from the first filtered error only; every host
                    // connection found for that DepId receives the whole filtered list.
                    var guids = Server.Core.Connection.ConnectionManager.Instance.GetGuids(errors.FirstOrDefault().DepId);
                    if (guids == null)
                        return;
                    foreach (var guid in guids)
                    {
                        if (guid == null)
                            continue;
                        var connection = Server.Core.Connection.ConnectionManager.Instance.GetConnection(guid);
                        if (connection == null)
                            continue;
                        // Only connections whose Source is Host get the packet. SendPacketAsync is
                        // not awaited, so the loop moves on to the next connection at once.
                        if (connection.Source == ENSource.Host)
                            connection.SendPacketAsync(WebErrorLogSum.GenerateNewError(errors.Cast<IErrorLogSum>().ToList()), Priority.Low);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Lower-cases only the word and tests whether the text contains it, so the text must
        /// already be lower-case. For example, "Timeout expired" becomes "timeout expired" and
        /// matches "connection timeout expired.".
        /// </summary>
        private bool CheckString(string word, string exception)
        {
            return exception.Contains(word.ToLower());
        }

        /// <summary>
        /// Returns false when the summary matches any exclusion rule and true otherwise. The rules
        /// are checked in order and the first match decides. An exception inside the checks is
        /// logged and the method still returns true.
        /// </summary>
        public bool CanSend2Telegram()
        {
            using (var Monitor = new JaegerMonitor())
            {
                try
                {
                    // Null names and messages become "", and all three are lower-cased once here
                    // so that CheckString can compare them directly.
                    var className = this?.ClassName?.ToLower() ?? "";
                    var funcName = this?.FuncName?.ToLower() ?? "";
                    var exceptionMesg = this?.ExceptionMessage?.ToLower() ?? "";
                    // Both this value and the thresholds below go through the same
                    // VersionStringToLong conversion, so the comparisons work on converted
                    // numbers, not on strings.
                    var version = Utilities.VersionStringToLong(Version); 

                    // Checks that take only a message apply to every class and function, for
                    // example anything mentioning a full disk or a deadlock victim.
                    if (CheckString("database or disk is full", exceptionMesg))
                        return false;

                    if (CheckString("disk I/O error", exceptionMesg))
                        return false;

                    if (className == "ClsConnection".ToLower()
                        && funcName == "SetConnectionString".ToLower()
                        && CheckString("Login failed for user", exceptionMesg))
                        return false; 



                    if (className == "FrmSetting".ToLower() &&
                        CheckString("Access denied to COM port", exceptionMesg))
                        return false;


                    if (className == "RunScript".ToLower() &&
                        CheckString("Your tempdb is probably out of space", exceptionMesg))
                        return false; 


                    // Skips this GetTimeFormat message unless the message also contains "v:6.4.8".
                    // The word is lower-cased by CheckString, so "V:6.4.8" in the source still
                    // matches.
                    if (className == "Utilities".ToLower() &&
                        funcName == "GetTimeFormat".ToLower() &&
                        CheckString("مقداری که باعث شده خطا ایجاد شود", exceptionMesg) &&
                        !CheckString("V:6.4.8", exceptionMesg))
                        return false;

                    // Client errors from GetTimeFormat are skipped when the version is at or below
                    // 6.4.5 after conversion.
                    if (className == "Utilities".ToLower() &&
                        funcName == "GetTimeFormat".ToLower() &&
                        Source == ENSource.Client &&
                        version <= Utilities.VersionStringToLong("6.4.5"))
                        return false;

                    // Mobile app errors are skipped when the converted version is at or below the
                    // converted "30078".
                    if (Source == ENSource.MobileApp &&
                        version <= Utilities.VersionStringToLong("30078"))
                        return false;


                    if (className == "Client".ToLower() &&
                        funcName == "Connect".ToLower())
                        return false;



                    if (className == "Utility".ToLower()
                        && funcName == "ManageAdvSend".ToLower()
                        && CheckString("Object reference not set to an instance of an object", exceptionMesg))
                        return false;


                    if (CheckString("Cannot create commands from", exceptionMesg))
                        return false;

                    if (CheckString("The client was unable to establish a connection because of an error during connection initialization process before login", exceptionMesg))
                        return false;

                    if (className == "Encryption".ToLower() &&
                        funcName == "DecryptString".ToLower() && CheckString("input is not a valid Base-64 string as it contains", exceptionMesg))
                        return false;

                    // Applies to any function whose name contains "search". For example, funcName
                    // "btnsearch_click" with a message mentioning "string pattern" is skipped.
                    if (CheckString("search", funcName) && CheckString("string pattern", exceptionMesg))
                        return false;


                    if (className == "FRMInitialSettings".ToLower() &&
                        funcName == "BTNTestConnection_Click".ToLower()
                        && CheckString("user is not associated with a trusted SQL Server connection", exceptionMesg))
                        return false;



                    if (CheckString("FRMPrintPreview", className))
                        return false;

                    if (CheckString("_ClsPrint", className))
                        return false;

                    if (CheckString("DataBaseAction", className))
                        return false;

                    if (CheckString("نميتواند منفي شود", exceptionMesg))
                        return false;

                    if (CheckString("The transaction log for database", exceptionMesg))
                        return false;

                    if (CheckString("Ha!Ha!Ha!Ha!", exceptionMesg))
                        return false;

                    if (CheckString("Could not allocate space for object", exceptionMesg))
                        return false;

                    if (CheckString("deadlock victim", exceptionMesg))
                        return false;

                    if (CheckString("A network-related or instance-specific error occurred while establishing a connection to SQL Server", exceptionMesg))
                        return false;

                    if (CheckString("There is not enough space on the disk", exceptionMesg))
                        return false;

                    if (CheckString("path not exists", exceptionMesg))
                        return false;

                    if (CheckString("Access to the path", exceptionMesg))
                        return false;

                    if (CheckString("موجودي کالاي", exceptionMesg))
                        return false;

                    if (CheckString("موجودی حساب بانک نمی تواند منفی شود", exceptionMesg))
                        return false;

                    if (CheckString("Could not write to output file", exceptionMesg))
                        return false;

                    if (CheckString("error not found", exceptionMesg))
                        return false;

                    if (CheckString("Cannot open database", exceptionMesg))
                        return false;

                    if (CheckString("The request was aborted: The operation has timed out", exceptionMesg))
                        return false;

                    if (CheckString("Connection Timeout Expired", exceptionMesg))
                        return false;

                    if (CheckString("A potentially dangerous Request.RawUrl value was detected from the client", exceptionMesg))
                        return false;

                    if (CheckString("An operation was attempted on something that is not a socket", exceptionMesg))
                        return false;

                    if (CheckString("Thread was being aborted", exceptionMesg))
                        return false;

                    if (CheckString("The client disconnected", exceptionMesg))
                        return false;

                    if (CheckString("A connection was successfully established with the server, but then an error occurred during the login process", exceptionMesg))
                        return false;

                    if (CheckString("Timeout expired", exceptionMesg))
                        return false;

                    if (CheckString("The remote server returned an error: (404) Not Found", exceptionMesg))
                        return false;

                    if (CheckString("The timeout period elapsed while attempting to consume the pre-login handshake", exceptionMesg))
                        return false;

                    if (CheckString("The underlying connection was closed", exceptionMesg))
                        return false;

                    if (CheckString("Cannot process request because the process", exceptionMesg))
                        return false;

                    if (CheckString("The HTTP request to the remote WebDriver server for URL", exceptionMesg))
                        return false;

                    if (CheckString("The process cannot access the file", exceptionMesg))
                        return false;

                    if (CheckString("Could not find file ", exceptionMesg))
                        return false;

                    if (CheckString("Unable to connect to the remote server", exceptionMesg))
                        return false;

                    if (CheckString("An error occurred while executing the command definition", exceptionMesg))
                        return false;

                    if (CheckString("StatusCode: 404, ReasonPhrase: 'Not Found'", exceptionMesg))
                        return false;

                    if (CheckString("A connection attempt failed because the connected party did not properly respond after a period of time", exceptionMesg))
                        return false;

                    if (CheckString("A transport-level error has occurred when receiving results from the server", exceptionMesg))
                        return false;

                    if (CheckString("The underlying connection was closed", exceptionMesg))
                        return false;

                    if (CheckString("No such host is known", exceptionMesg))
                        return false;

                    if (CheckString("The server disconnected before the handshake could be started", exceptionMesg))
                        return false;

                    if (CheckString("The underlying connection was closed: The connection was closed unexpectedly", exceptionMesg))
                        return false;

                    if (CheckString("موجودی حساب صندوق نمی تواند منفی شود", exceptionMesg))
                        return false;

                    if (CheckString("An exception occurred during a WebClient request", exceptionMesg))
                        return false;

                    if (CheckString("An error occurred while sending the request.", exceptionMesg))
                        return false;

                    if (CheckString("متن پیام نمیتواند خالی باشدSendSMS", exceptionMesg))
                        return false;

                    if (CheckString("Pending send points", exceptionMesg))
                        return false;

                    if (CheckString("کالا_در_ترازو_یافت_نشد", exceptionMesg))
                        return false;

                    if (CheckString("ScaleMem record not found", exceptionMesg))
                        return false;

                    // This rule compares the raw ClassName and FuncName with case-sensitive
                    // equality, unlike the lower-cased locals used by the other rules.
                    if (ClassName == "AghsateM" && FuncName == "Save" && CheckString("Cannot insert duplicate key row in object 'dbo.AGHSATASHKHAS' with unique index 'IX_AGHSATASHKHAS'.", exceptionMesg))
                        return false;

                    // Rows whose class and function are both "#" are skipped.
                    if ((className == "#" && funcName == "#"))
                        return false;

                    // Rows with neither a class name nor a function name are skipped; this also
                    // covers rows where both fields are null.
                    if (String.IsNullOrEmpty(className) && string.IsNullOrEmpty(funcName))
                        return false;
                }
                catch (Exception ex)
                {
                    // No return in this catch, so an error during the checks falls through to the
                    // true below.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return true;
            }
        }

        /// <summary>
        /// Builds a text report for one summary: source, position, class, function and version,
        /// then an identity line chosen from the most recent detail error, then the message and
        /// description. Failures are logged with the last offset reached.
        /// </summary>
        private async System.Threading.Tasks.Task SendToTelegramAsync()
        {
            // Records the last step reached; the value appears in the log as "#Line_n" when an
            // exception occurs.
            int offset = 0;
            using (var Monitor = new JaegerMonitor())
            {
                try
                {
                    #region Send To Telegram

                    // Filters again even though SendToServer already did, so a direct caller gets
                    // the same screening.
                    if (CanSend2Telegram())
                    {

                        offset = 1;
                        var sb = new StringBuilder();
                        offset = 2;
                        sb.AppendLine($"📌Source:{Utilities.GetTelegramDisplay(Source)}");
                        offset = 3;
                        // Strips ".vb" and ".cs" from the class name; for example, "Packet.cs"
                        // with ParsePacket gives "Position:#Packet_ParsePacket".
                        sb.AppendLine($"Position:#{ClassName.Replace(".vb", "").Replace(".cs", "")}_{FuncName}");
                        offset = 4;
                        sb.AppendLine($"ClassName:#{ClassName.Replace(".vb", "").Replace(".cs", "")}");
                        offset = 5;
                        sb.AppendLine($"FuncName:#{FuncName}");
                        offset = 6;
                        sb.AppendLine($"Version:#V{Text.RemoveNoNumbers(Version, "_")}");
                        offset = 7;
                        // Takes the newest detail error (top 1). If there is none, the
                        // NullReferenceException below is caught and logged with offset 8, and no
                        // identity or message lines are added.
                        var lk = CLSErrorLog.Instance.GetAll(DepId, HashAll, 1)?.FirstOrDefault();
                        offset = 8;
                        if (lk == null)
                            throw new NullReferenceException("Last instance is null!!");
                        offset = 9;
                        // The identity branches are checked in order: a 12-digit LKSerial uses the
                        // customer info, otherwise a non-empty Username is used, and only after
                        // that a serial longer than 12 digits is looked up by IME. For example, a
                        // 15-digit serial with username "a" takes the username branch. Fewer than
                        // 12 digits and no username adds no identity line.
                        if (lk.LKSerial.ToString().Length == 12)
                        {
                            sb.AppendLine($"LkCustomer🕵:{lk?.CustInfo?.FixForTelegram("_") ?? "Null!!" }");
                        }
                        else if (!String.IsNullOrEmpty(lk.Username))
                        {
                            offset = 15;
                            // Looks up the user by name, then the user's department id, then the
                            // department. Each result that is found adds one line.
                            var user = await CLSUser.UserInstance.LoadDataByUserNameAsync(lk.Username);
                            sb.AppendLine($"UserOfDepartmentByUserName🕵:{user?.Name ?? "Null!!"}");
                            offset = 20;
                            if (user != null)
                            {
                                offset = 21;
                                var uDepId = CLSUDep.SelectDepID(user.Id);
                                offset = 23;
                                var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(uDepId);
                                offset = 24;
                                sb.AppendLine($"Department\u200DByUserName🦰: {dep.Name?.FixForTelegram("_") ?? "Null!!"}");
                                offset = 25;
                                dep = null;
                            }

                            offset = 26;
                            user = null;
                        }
                        else if (lk.LKSerial.ToString().Length > 12)
                        {
                            offset = 27;
                            // The serial is passed to the IME lookup; the serial itself is also
                            // written to the report.
                            var user = await CLSUser.UserInstance.GetByImeAsync(lk?.LKSerial ?? 0);
                            offset = 28;
                            sb.AppendLine($"IME:{lk.LKSerial}");
                            offset = 29;
                            sb.AppendLine($"UserOfDepartmentByIme🕵:{user?.Name ?? "Null!!" }");
                            offset = 30;
                            if (user != null)
                            {
                                offset = 31;
                                var uDepId = CLSUDep.SelectDepID(user.Id);
                                offset = 32;
                                var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(uDepId);
                                offset = 33;
                                sb.AppendLine($"Department\u200DByIme🦰: {dep.Name?.FixForTelegram("_") ?? "Null!!" }");
                                offset = 34;
                                dep = null;
                            }

                            offset = 35;
                            user = null;
                        }

                        offset = 36;
                        sb.AppendLine(ExceptionMessage ?? "");
                        offset = 37;
                        if (!string.IsNullOrEmpty(Description))
                            sb.AppendLine("❌Desc:" + Description);
                        offset = 40;
                        sb = null;
                        lk = null;


                    }
                    #endregion Send To Telegram
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // ThreadAbortException is rethrown before the general catch so it is not
                    // logged as an ordinary error.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"#Line_{offset}");
                }
            }
        }

        #endregion Send Data To Telegram

        #region Mapper

        /// <summary>
        /// Loads the summaries through GetAll and maps each one to a WebErrorLogSum. HasList
        /// controls whether detail errors are loaded. It returns null on cancellation, and after a
        /// logged exception it returns the items mapped so far.
        /// </summary>
        async System.Threading.Tasks.Task<IEnumerable<WebErrorLogSum>> Server.Core.IDalErrorLogSum.GetAllAsync(short DepId, DateTime Min, DateTime Max, List<ENSource> Sources, short State, bool HasList, short Top, string HashList, System.Threading.CancellationToken cancellationToken)
        {
            using (var Montior = new JaegerMonitor())
            {
                var ret = new List<WebErrorLogSum>();
                try
                {
                    // GetAll may itself return null on cancellation; the null-conditional count
                    // below tolerates that, and the check that follows returns null anyway.
                    var lst = GetAll(DepId, Min, Max, Sources, State, HasList, Top, HashList, cancellationToken);
                    if (cancellationToken.IsCancellationRequested)
                        return null;

                    // Items are mapped one at a time, and cancellation is checked before each one.
                    if (lst?.Count > 0)
                    {
                        foreach (var item in lst)
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return null;
                            ret.Add(await item.ToWebItemAsync());
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Maps this summary with the shared mapper and ContextGuid, then copies its detail errors
        /// into a new list on the result.
        /// </summary>
        private async System.Threading.Tasks.Task<WebErrorLogSum> ToWebItemAsync()
        {
            using (var Montior = new JaegerMonitor())
            {
                var ret = await Mapping.ErrorLogSunMapper.Instance.MapAsync(ContextGuid, this);
                // The mapped result's Errors is replaced only when this instance has detail
                // errors; otherwise the mapper's value is kept.
                if (Errors?.Count > 0)
                {
                    ret.Errors = new List<WebErrorLog>();
                    foreach (var item in Errors)
                        ret.Errors.Add(item);
                }

                return ret;
            }
        }

        /// <summary>
        /// Builds a summary by department and hash through the loading constructor, with detail
        /// errors, and returns its mapped form. A missing row still maps from a default instance.
        /// </summary>
        async System.Threading.Tasks.Task<WebErrorLogSum> Server.Core.IDalErrorLogSum.LoadDataAsync(short Depid, int id)
        {
            return await new CLSErrorLogSum(Depid, id, 0).ToWebItemAsync();
        }

        #endregion Mapper

        #region Last Errors Reports

        /// <summary>
        /// Runs the last-errors report procedure for the given tafsil Guid, count and cutoff date.
        /// It always returns a result whose value list is non-null. After a logged failure that
        /// list holds the rows read before the error.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<WebLastErrorReportCrm>>> GetDataAsync(Guid tafsilGuid, int counts, DateTime PassedDate)
        {
            using (var Monitor = new JaegerMonitor())
            {
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<WebLastErrorReportCrm>>();

                ret.value = new List<WebLastErrorReportCrm>();

                // Progress marker used in the log message, as in LoadData.
                int line = 0;

                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_ErrorLog_LastErrorsReport]", cn);
                        line = 3;
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("@tafsilGuid", tafsilGuid);
                        cmd.Parameters.AddWithValue("@counts", counts);
                        cmd.Parameters.AddWithValue("@PassedDate", PassedDate);

                        line = 5;
                        await cn.OpenAsync();
                        line = 6;
                        System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync();
                        line = 7;
                        // Each row read is converted by LoadDataErrorsReport and added in the
                        // order the procedure returns them.
                        while (await dr.ReadAsync())
                            ret.value.Add(LoadDataErrorsReport(dr));

                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line: {line}");
                }

                return ret;
            }
        }
        /// <summary>
        /// Converts one report row. Each field goes through its string form and a Utilities parse
        /// helper rather than a direct cast. An exception is logged and the partly filled object is
        /// still returned.
        /// </summary>
        private WebLastErrorReportCrm LoadDataErrorsReport(System.Data.SqlClient.SqlDataReader dr)
        {
            using (var Monitor = new JaegerMonitor())
            {
                var ret = new WebLastErrorReportCrm();
                try
                {

                    ret.Counter = Utilities.ParseToInt(dr["Counter"].ToString());
                    ret.ClassName = dr["ClassName"].ToString();
                    ret.FuncName = dr["FuncName"].ToString();
                    ret.LKSerial = Utilities.ParseToLong(dr["LKSerial"].ToString());
                    ret.Source = Utilities.ParseToShort(dr["Source"].ToString());
                    ret.Version = dr["Version"].ToString();
                    ret.HashAll = Utilities.ParseToInt(dr["HashAll"].ToString());
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }
        #endregion

        #region Singleton

        /// <summary>
        /// Holds the shared instance in a nested class. The explicit static constructor makes the
        /// field initialize only on the first access to ClsErrorLogSumInstance.
        /// </summary>
        private class NestedClsErrorLogSum
        {
            static NestedClsErrorLogSum()
            {
            }

            /// <summary>
            /// Built with the parameterless constructor, so it carries no loaded row; it serves as
            /// a handle for instance methods such as GetDataAsync.
            /// </summary>
            internal static readonly CLSErrorLogSum ClsErrorLogSumInstance = new CLSErrorLogSum();
        }

        public static CLSErrorLogSum ClsErrorLogSumInstance => NestedClsErrorLogSum.ClsErrorLogSumInstance;

        #endregion Singleton
    }
}
