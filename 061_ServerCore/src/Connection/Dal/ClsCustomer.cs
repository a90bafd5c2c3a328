/*
 * Handles customer records on the server side: self-registration by verification code, password
 * recovery by SMS, saving customer batches sent by clients, and syncing customers to client and
 * accounting connections. Registration keeps its pending state in static timing caches keyed by
 * customer Guid and by client IP. A temp-save request must therefore come before the matching
 * commit request, or before the incoming SMS handled by ProgressSms. Save requests are normalized,
 * stored through Initializer.Dal.Cus, answered to the sender and then relayed to other connections
 * of the same department. Sync walks database partitions with a bounded number of parallel tasks,
 * filtering through ApplyAccessAsync for clients below version 10 and waiting for acknowledgement
 * packets before a partition is recorded as synced.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Server.Core.Assistance;
using PacketParser;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Security.Cryptography;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using Server.Core.Connection;
using WebSmsStandard;
using PacketParser.BusinessLayer;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Static members serve the registration events and share the caches below. Instance members
    /// are reached through CusInstance, the single instance created by the nested holder class.
    /// </summary>
    public class ClsCustomer : IEntity<WebCus>
    {
        /// <summary>
        /// Private, so the only instance is the one NestedCus creates.
        /// </summary>
        private ClsCustomer()
        { }
        public static ClsCustomer CusInstance => NestedCus.CusInstance;
        /// <summary>
        /// The explicit static constructor keeps the nested type from being marked beforefieldinit.
        /// CusInstance is therefore built on the first read of NestedCus.CusInstance, rather than
        /// at an earlier point the runtime may choose.
        /// </summary>
        private class NestedCus
        { static NestedCus() { } internal static readonly ClsCustomer CusInstance = new ClsCustomer(); }

        #region Dictionaries
        private static Caching.TimingCache<short, MapperItemContainer<bool>> _dic_IsNewCustomerExistsFromClient;
        private static Caching.TimingCache<short, MapperItemContainer<bool>> dic_IsNewCustomerExistsFromClient
        {
            get
            {
                try
                {
                    if (_dic_IsNewCustomerExistsFromClient == null)
                        _dic_IsNewCustomerExistsFromClient = new Caching.TimingCache<short, MapperItemContainer<bool>>("empty", new MapperItemContainer<bool>(), 300);
                }
                catch (Exception ex)
                { WebErrorLog.Instance.StartLog(ex); }
                return _dic_IsNewCustomerExistsFromClient;
            }
        }

        private static Caching.TimingCache<short, MapperItemContainer<DateTime>> _dic_isModifiedDepartmentData;
        /// <summary>
        /// Keyed by department id and holding a timestamp container; UpdateDictionaryAsync is its
        /// only writer in this class. Like the other caches it is created on first access with the
        /// arguments shown. A construction failure is logged, and the field is returned as it
        /// stands.
        /// </summary>
        private static Caching.TimingCache<short, MapperItemContainer<DateTime>> dic_isModifiedDepartmentData
        {
            get
            {
                try
                {
                    if (_dic_isModifiedDepartmentData == null)
                        _dic_isModifiedDepartmentData = new Caching.TimingCache<short, MapperItemContainer<DateTime>>("empty", new MapperItemContainer<DateTime>(), 300);
                }
                catch (Exception ex)
                { WebErrorLog.Instance.StartLog(ex); }
                return _dic_isModifiedDepartmentData;
            }
        }

        private static Caching.TimingCache<Guid, WebCus> _dic_TempRequests;
        /// <summary>
        /// Holds the customer entities from temp-save requests, keyed by the temp customer's Guid.
        /// An entry is removed when the customer is committed, either by OnTempCommitRequest or by
        /// a matching SMS in ProgressSms.
        /// </summary>
        private static Caching.TimingCache<Guid, WebCus> dic_TempRequests
        {
            get
            {
                try
                {
                    if (_dic_TempRequests == null)
                        _dic_TempRequests = new Caching.TimingCache<Guid, WebCus>("empty", new WebCus(), 300);
                }
                catch (Exception ex)
                { WebErrorLog.Instance.StartLog(ex); }
                return _dic_TempRequests;
            }
        }

        private static Caching.TimingCache<Guid, CustomerRegister> _dic_TempRegCus;
        /// <summary>
        /// Registration state per temp customer Guid: both verification codes, mobile, user name,
        /// email, client IP and the connection to answer on. Its keys match those in
        /// dic_TempRequests. OnTempCommitRequest removes the entry whether or not the submitted
        /// code turns out to be correct.
        /// </summary>
        private static Caching.TimingCache<Guid, CustomerRegister> dic_TempRegCus
        {
            get
            {
                try
                {
                    if (_dic_TempRegCus == null)
                        _dic_TempRegCus = new Caching.TimingCache<Guid, CustomerRegister>("empty", new CustomerRegister(), 300);
                }
                catch (Exception ex)
                { WebErrorLog.Instance.StartLog(ex); }
                return _dic_TempRegCus;
            }
        }

        private static Caching.TimingCache<string, RegisterRequest> _dic_RegRequests;
        /// <summary>
        /// Per-IP counter used to throttle verification sends. The key is the IP string chosen in
        /// CustomerInstance_OnTempSaveRequest, which is empty when neither the connection nor the
        /// event carries one.
        /// </summary>
        private static Caching.TimingCache<string, RegisterRequest> dic_RegRequests
        {
            get {
                try
                {
                    if (_dic_RegRequests == null)
                        _dic_RegRequests = new Caching.TimingCache<string, RegisterRequest>("empty", new RegisterRequest(), 300);
                }
                catch (Exception ex)
                { WebErrorLog.Instance.StartLog(ex); }
                return _dic_RegRequests; 
            }
        }

        #endregion

        #region Progress

        /// <summary>
        /// static method for add sms data you recieved from customer
        /// </summary>
        public static async Task ProgressSms(long mobile, string panel, string massage)
        {
            // The line variable records the last step reached, so the error log shows where an
            // exception happened; its values are markers only.
            int line = 0;
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // The text is normalized with FixString before the comparison below, so
                    // ReciveVerificationCode is matched against the fixed text, not the raw
                    // message.
                    massage = massage.FixString();
                    line = 2;
                    // Every pending registration is scanned. An entry matches only when both the
                    // sender's mobile number and the message text equal its Mobile and
                    // ReciveVerificationCode. With no match, the SMS is ignored.
                    var by =              dic_TempRegCus.GetAll();
                    CustomerRegister temp = by == null ? null : by.FirstOrDefault(p => p.Mobile == mobile && p.ReciveVerificationCode == massage);

                    line = 10;
                    if (temp != null)
                    {
                        line = 11;
                        // Without a cached WebCus for the same Guid there is nothing to save, so
                        // the method returns without touching either cache.
                        if (!dic_TempRequests.TryGetValue(temp.Guid, out WebCus e))
                            return;
                          
                        line = 15;
                            dic_TempRegCus.TryGetValue(temp.Guid, out CustomerRegister request);
                        line = 16;
                        // The save runs with the connection that made the temp-save request,
                        // looked up again by its stored unique id.
                        ClsConnectionData cn = ConnectionManager.Instance.GetConnection(request.ConnectionGuid);

                        line = 17;
                        List<SaveResponse> ret = await Initializer.Dal.Cus.SaveAsync("serverHubStandar." + nameof(ClsCustomer) + "." + nameof(ProgressSms), cn, new List<WebCus>() { e });
                        line = 18;

                        // Only a true SaveResultStatus on the first response counts as success. An
                        // empty response list or a false status leaves both cache entries in
                        // place, so a later matching SMS can retry the save.
                        if (ret.FirstOrDefault()?.SaveResultStatus ?? false)
                        {
                            line = 19;
                            var packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Created, temp.Guid);
                            line = 20;
                            // The Created commit response goes to the original connection if it is
                            // still registered; the send is started but not awaited.
                            ConnectionManager.Instance.GetConnection(request.ConnectionGuid)?.SendPacketAsync(packet);
                            line = 21;
                            // Both entries for this Guid are dropped, so a repeated SMS with the
                            // same code finds no pending registration.
                            dic_TempRequests.TryRemove(temp.Guid,out var useless1);
                            line = 22;
                            dic_TempRegCus.TryRemove(temp.Guid,out var useless2);
                            line = 23;
                        }
                    }
                    line = 30;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "Line:" + line);
                }
            }
        }

        /// <summary>
        /// Marks a department as modified by storing the current local time under its id; tranName
        /// is passed through to the cache update. Errors are logged, never thrown to the caller.
        /// </summary>
        public static async Task UpdateDictionaryAsync(short depId, string tranName = "")
        {
            try
            {
                dic_isModifiedDepartmentData.TryGetValue(depId, out MapperItemContainer<DateTime> value);
                await dic_isModifiedDepartmentData.UpdateTimeAsync(depId, new MapperItemContainer<DateTime>(DateTime.Now), tranName);
            }
            catch (Exception ex)
            { WebErrorLog.Instance.StartLog(ex); }
        }
        #endregion

        #region Events
        /// <summary>
        /// First step of self-registration. It checks the connection, rejects a user name, mobile
        /// or email that is not unique in the department, throttles by client IP, creates or reuses
        /// a pending CustomerRegister and sends the verification code. Whatever packet has been
        /// built is sent from finally, so early rejections are answered too. On cancellation the
        /// packet is sent as it stands, which can still be null.
        /// </summary>
        public static async Task CustomerInstance_OnTempSaveRequest(object sender, CustomerTempSaveRequestEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                Packet packet = null;
                int line = 0;
                short depId = 0;
                string UseFullData = "";
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (byte)CustomerActions.TempSaveRequest);
                    string tranName = "";
                    line = 1;
                    // For wordpress sources the client IP from the event args replaces the
                    // connection IP. Whichever value is chosen becomes the key for the per-IP
                    // limit in dic_RegRequests and is stored on the register entry.
                    string ip = (e?.Connection?.Ip ?? "");
                    line = 2;
                    if (e.Connection.Source == ENSource.wordpress)
                        ip = e?.ClientIp ?? "";
                    line = 3;
                    var tmpCus = e.TempCustomer;
                    if (e?.Connection == null)
                        throw new NullReferenceException("e?.Connection==null");
                    // A non-positive department or a missing customer DAL throws into the general
                    // catch, which answers ServerFailed.
                    if (e.Connection.DepId <= 0)
                        throw new NullReferenceException("e.Connection.depId<=0");
                    if (Initializer.Dal?.Cus == null)
                        throw new NullReferenceException("Server.Core.Assistance.Initializer.Dal?.Cus==null");

                    depId = e.Connection.DepId;
                    // Summary of the identifying fields, kept only for the error log in the catch
                    // block.
                    UseFullData = $"TafsilGuid:{e.Connection?.CustomerTafsilGuid ?? Guid.Empty}//tempCus.User:{tmpCus?.User ?? "null"}//tmpCus.Mob1:{tmpCus?.Mob1 ?? "Null"}//tmpCus.Email:{tmpCus?.Email ?? "Null"}";


                    line = 4;
                    // IsUniqueAsync returns zero when the user name, mobile and email are free in
                    // this department. Any other value is sent straight back as the response code,
                    // and the flow stops before any SMS or caching.
                    CusTmpCmtRsp uniqueData = await Initializer.Dal.Cus.IsUniqueAsync(tmpCus.User, tmpCus.Mob1, tmpCus.Email, e.Connection.DepId);
                    line = 5;
                    if (uniqueData != 0)
                    {
                        line = 5;
                        packet = WebCus.GenerateTempSaveResponse(uniqueData, e.TempCustomer.Guid);
                        line = 6;
                        return;
                    }

                    line = 7;
                    CustomerRegister Cus = null;

                    line = 8;
                    // The first request from an IP stores a counter starting at zero. An existing
                    // counter above 5 refuses the request with SMSLimitation before anything is
                    // sent. For example, a stored count of 5 still proceeds, while 6 is refused.
                    if (!dic_RegRequests.TryGetValue(ip, out var request))
                    {
                        line = 9;
                        request = new RegisterRequest
                            {LastRequest = DateTime.Now, RequestCount = 0};
                        line = 10;
                        await dic_RegRequests.UpdateTimeAsync(ip,request);
                        line = 11;
                    }
                    else if (request.RequestCount > 5)
                    {
                        packet = WebCus.GenerateTempSaveResponse(CusTmpCmtRsp.SMSLimitation, e.TempCustomer.Guid);
                        return;
                    }

                    line = 12;
                    // The user record loaded here supplies SMSLine, which is put into the response
                    // packet next to ReciveVerificationCode.
                    var user =  await Initializer.Dal.User.LoadDataAsync(e.Connection.UserId);
                    
                    // A Guid seen for the first time gets a new CustomerRegister with two
                    // independently generated codes. SentVerificationCode goes out by SMS and is
                    // checked in OnTempCommitRequest. ReciveVerificationCode is returned to the
                    // client and matched by ProgressSms against incoming SMS text.
                    if (!dic_TempRegCus.TryGetValue(e.TempCustomer.Guid, out Cus))
                    {
                        line = 13;
                        Cus = new CustomerRegister
                        {
                            Email = e.TempCustomer.Email,
                            Mobile = e.TempCustomer.Mob1.ParseToLong(0),
                            UserName = e.TempCustomer.User,
                            ReciveVerificationCode = GetVerificationCode(),
                            SentVerificationCode = GetVerificationCode(),
                            Ip = ip,
                            Guid = e.TempCustomer.Guid,
                            ConnectionGuid = e.ConnectionUniqueId,
                            Source = e.Connection.Source,
                            DepId = e.Connection.DepId
                        };
                        line = 14;
                        // The register entry is cached before the send is attempted. A later
                        // request with the same Guid therefore takes the resend path below, even
                        // if this send fails.
                        await dic_TempRegCus.UpdateTimeAsync(e.TempCustomer.Guid,Cus);
                        line = 15;
                        // If the connection was cancelled after caching, nothing is sent and the
                        // counter is not raised; the finally block still runs with a null packet.
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            return;
                        line = 16;
                        // The counter is raised before the send, so failed attempts also count
                        // toward the per-IP limit.
                        request.LastRequest = DateTime.Now;
                        request.RequestCount++;
                        var send = await SentMessage(Cus,tmpCus.Guid,e.Connection.DepId,e.Connection.UserId, e.TempCustomer.Mob1);
                        line = 17;
                        packet = WebCus.GenerateTempSaveResponse(send, tmpCus.Guid, Cus.ReciveVerificationCode, user.SMSLine);
                        // The submitted entity is cached for the commit step. Each call overwrites
                        // the stored WebCus for this Guid with the latest data.
                        await dic_TempRequests.UpdateTimeAsync(e.TempCustomer.Guid,e.TempCustomer);
                        line = 18;

                        return;
                    }

                    // Resend path: the existing register keeps its original codes. The same
                    // SentVerificationCode is sent again, and the code the client already holds
                    // stays valid.
                    line = 19;
                    line = 20;
                    request.LastRequest = DateTime.Now;
                    line = 21;
                    request.RequestCount++;
                    line = 22;
                    var resendSend = await SentMessage(Cus,tmpCus.Guid,e.Connection.DepId,e.Connection.UserId, e.TempCustomer.Mob1);
                    line = 23;
                    packet = WebCus.GenerateTempSaveResponse(resendSend, tmpCus.Guid, Cus.ReciveVerificationCode, user.SMSLine);
                    await dic_TempRequests.UpdateTimeAsync(e.TempCustomer.Guid,e.TempCustomer);

                    line = 24;
                }
                catch (OperationCanceledException)
                { }
                catch (Exception ex)
                {
                    // Failures are logged with the line marker, department and identifying data,
                    // and the client receives ServerFailed.
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}//DepId:{depId}//Data:{UseFullData}");
                    packet = WebCus.GenerateTempSaveResponse(CusTmpCmtRsp.ServerFailed, e.TempCustomer.Guid);
                }
                finally
                {
                    // The connection is fetched again by its unique id. If it is no longer
                    // registered, nothing is sent.
                    ClsConnectionData connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (connection != null)
                        await connection.SendPacketAsync(packet); 

                }
            }
        }

        /// <summary>
        /// Sends SentVerificationCode through the email helper and then the SMS helper, and maps
        /// the outcome. SMS success gives SMS_Sent; otherwise email success gives EMail_Sent; if
        /// neither succeeds the result is PanelProblem. An exception yields ServerFailed.
        /// </summary>
        public static async Task<CusTmpCmtRsp> SentMessage(CustomerRegister tmpCus,Guid CusGuid, short DepId, int UserId, string Mobile)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Both helpers are awaited in turn, email first, and each runs regardless of
                    // the other's result.
                    bool resEmail = await SendEmailVerificationCode(tmpCus.SentVerificationCode, Mobile, DepId, UserId);
                    bool resSms = await SendVerificationCode(tmpCus.SentVerificationCode, Mobile,DepId,UserId);
                   
                    if (resSms)
                        return CusTmpCmtRsp.SMS_Sent;
                    else if(resEmail)
                        return CusTmpCmtRsp.EMail_Sent;
                    else
                        return CusTmpCmtRsp.PanelProblem;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex); 
                    return CusTmpCmtRsp.ServerFailed;
                }
            }
        }

        private static async Task<bool> SendEmailVerificationCode(string verificationCode, string mobile,short depId, int userId)
        {
            return false;
        }

        /// <summary>
        /// Builds a code from 4 cryptographically random bytes. The unsigned value modulo 89999
        /// falls between 0 and 89998, and adding 10000 gives 10000 to 99998, always five digits.
        /// For example, a random value of 100000 gives 100000 % 89999 = 10001, so the code is
        /// 20001.
        /// </summary>
        private static string GetVerificationCode()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                return (10000 + (int)(BitConverter.ToUInt32(bytes, 0) % 89999)).ToString();
            }
        }

        /// <summary>
        /// Second step of registration, when the client submits the SMS code. The pending register
        /// and WebCus are taken out of the caches, the code is compared with SentVerificationCode,
        /// and conflicts with other pending registrations are checked. The customer is then saved.
        /// The response goes from finally to the requesting connection; an unknown Guid or a
        /// missing WebCus yields Error.
        /// </summary>
        public static async Task CustomerInstance_OnTempCommitRequest(object sender, CustomerCommitRequestEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                Packet packet = null;
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (byte)CustomerActions.CommitRequest);
                    ClsConnectionData connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

                    // TryRemove takes the register out before the code is checked. A wrong code
                    // therefore still consumes the pending registration, and the client must start
                    // again with a new temp-save request.
                    if (!dic_TempRegCus.TryRemove(e.Guid, out var user))
                    {
                        packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Error, e.Guid);
                        return;
                    }

                       // The IP counter is found through the IP stored at temp-save time. It is
                       // lowered only after the WebCus entry was also found.
                       dic_RegRequests.TryGetValue(user.Ip, out var request);

                    if (!dic_TempRequests.TryRemove(e.Guid, out WebCus cus))
                    {
                        packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Error, e.Guid);
                        return;
                    }

                    if (request != null)
                        request.RequestCount--;
                    // Plain string equality, so the submitted code must match the generated digits
                    // exactly.
                    if (user.SentVerificationCode == e.SmsCode)
                    {
                        // This entry was already removed, so these counts see only other pending
                        // registrations. Another registration with the same mobile, user name or
                        // non-empty email blocks this commit with the matching Duplicate code. The
                        // email check never matches when this user's email is empty.
                        if (dic_TempRegCus.GetAll().Count(w => w.Mobile == user.Mobile) > 0)
                        {
                            packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.DuplicateMobile, e.Guid);
                            return;
                        }

                        if (dic_TempRegCus.GetAll().Count(w => w.UserName == user.UserName) > 0)
                        {
                            packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.DuplicateUser, e.Guid);
                            return;
                        }

                        if (dic_TempRegCus.GetAll().Count(w => !string.IsNullOrEmpty(w.Email) && w.Email == user.Email) > 0)
                        {
                            packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.DuplicateEMail, e.Guid);
                            return;
                        }

                        // The save uses the connection looked up at the start. Success is judged
                        // only by the first response's SaveResultStatus.
                        var saved = await Initializer.Dal.Cus.SaveAsync("serverHubStandar." + nameof(ClsCustomer) + "." + "OnTempCommitRequest",  connection, new List<WebCus>(1){cus});
                        if (saved?.FirstOrDefault()?.SaveResultStatus ?? false)
                            packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Created, cus.Guid);
                        else
                            packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.ServerFailed, e.Guid);
                    }
                    else
                        packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.IncorrectCode, e.Guid);
                }
                catch (OperationCanceledException)
                { }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.ServerFailed, e.Guid);
                }
                finally
                {
                    ClsConnectionData connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (connection != null)
                        await connection.SendPacketAsync(packet);
                }
            }
        }

        /// <summary>
        /// Looks up a customer in the requester's department by user name, mobile and email. It
        /// then sends the stored password and user name by SMS through the department's recovery
        /// template. The outcome text goes back in the response; after an exception the packet
        /// stays null. Whatever the packet holds is sent from finally without awaiting.
        /// </summary>
        public static async Task CustomerInstance_OnPasswordRecoveryRequest(object sender, CustomerPasswordRecoveryRequestEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                Packet packet = null;
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (byte)CustomerActions.PasswordRecoveryRequest);
                    var cus = await Initializer.Dal.Cus.LoadDataAsync(e.Connection.DepId, e.UserName, e.MobileNumber, e.Email,true);
                    if (cus == null)
                    {
                        packet = WebCus.GeneratePasswordRecoveryResponse(false, "کاربری با این مشخصات یافت نشد");
                        return;
                    }
                    // The SMS goes to the mobile stored on the customer record, not to the number
                    // given in the request.
                    if (!await SendPasswordRecovery(cus.Password, cus.User, cus.Mob1, e.Connection.DepId, e.Connection.UserId))
                    {
                        packet = WebCus.GeneratePasswordRecoveryResponse(false, "سیستم قادر به ارسال پیامک نیست");
                        return;
                    }

                    packet = WebCus.GeneratePasswordRecoveryResponse(true, "پیامک حاوی رمز عبور ارسال شد");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(packet);
                }
            }
        }
        #endregion

        #region SpacialFunctions
        /// <summary>
        /// Fills the department's sign-up SMS template with the code and sends it through the
        /// user's SMS panel. It returns false, without throwing, when the template is empty, the
        /// mobile fails the WebTafsilNumbers check, the sender returns no ids, or an exception
        /// occurs. It returns true only when the sender returns at least one id.
        /// </summary>
        private static async Task<bool> SendVerificationCode(string code, string Mobile, short DepId, int UserId, CancellationToken token = default)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var user = await Initializer.Dal.User.LoadDataAsync(UserId);
                    var depObj = await Initializer.Dal.Department.LoadDataAsync(DepId);
                    if (!string.IsNullOrEmpty(depObj.SMSTemplate_Singup))
                    {
                        string resTemplate = depObj.SMSTemplate_Singup;
                        // The placeholder token in the template is replaced by the code; a
                        // template without the token is sent unchanged.
                        resTemplate = resTemplate.Replace(@"[کد]", code);

                        // WebTafsilNumbers parses the raw number, and its Mobile flag decides
                        // whether the send is attempted. Rejected numbers are logged together with
                        // the full message text.
                        WebTafsilNumbers webTafsilNumbers = new WebTafsilNumbers(Mobile);

                        if (!webTafsilNumbers.Mobile)
                        {
                            WebErrorLog.Instance.StartLog(new Exception($"خطا در ارسال پیامک کد فعال سازی شماره موبایل نامعتبر است . شماره موبایل:{Mobile} کد:{code} شناسه دپارتمان:{DepId} شناسه کاربر:{UserId} متن:{resTemplate ?? "Null!!"}"));
                            return false;
                        }

                        if (string.IsNullOrEmpty(resTemplate))
                        {
                            WebErrorLog.Instance.StartLog(new Exception($"خطا در ارسال پیامک کد فعال سازی متن پیام خالی است . شماره موبایل:{Mobile} کد:{code} شناسه دپارتمان:{DepId} شناسه کاربر:{UserId} متن:{resTemplate ?? "Null!!"}"));
                            return false;
                        }
                        // Panel credentials, domain and sending line come from the user record
                        // loaded by UserId, not from the department.
                        long[] res = await SmsSender.SendSmsAsync(user.PanelUName, user.PanelPass, user.PanelDomain, resTemplate, Mobile, user.SMSLine, token);
                        // Only an empty result array counts as failure here; the returned ids are
                        // not inspected further.
                        if (res.Length < 1)
                        {
                            WebErrorLog.Instance.StartLog(new Exception($"خطا در ارسال پیامک کد فعال سازی .کد خطا:{string.Join(",", res)}\r\n شماره موبایل:{Mobile}\r\n کد:{code}\r\n شناسه دپارتمان:{DepId}\r\n شناسه کاربر:{UserId}\r\n متن:{resTemplate ?? "Null!!"}\r\n Username:{user.PanelUName}\r\n domain:{user.PanelDomain}\r\n line:{user.SMSLine}"));
                            return false;
                        }
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as SendVerificationCode, using the recovery template and replacing
        /// both the password and user name placeholders. The sender result must hold exactly one
        /// id. Single throws for zero or several ids, and the catch turns that into false; a single
        /// id below 1 is logged and also returns false. No mobile check is made before sending.
        /// </summary>
        public static async Task<bool> SendPasswordRecovery(string Password, string UserName, string Mobile, short DepId, int UserId, CancellationToken token = default)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var user = await Initializer.Dal.User.LoadDataAsync(UserId);
                    var depObj = await Initializer.Dal.Department.LoadDataAsync(DepId);
                    if (!string.IsNullOrEmpty(depObj.SMSTemplate_RecoveryPass))
                    {
                        string resTemplate = depObj.SMSTemplate_RecoveryPass;
                        resTemplate = resTemplate.Replace(@"[کلمه عبور]", Password);
                        resTemplate = resTemplate.Replace(@"[نام کاربری]", UserName);

                        long[] res = await SmsSender.SendSmsAsync(user.PanelUName, user.PanelPass, user.PanelDomain, resTemplate, Mobile, user.SMSLine, token);
                        if (res.Single() < 1)
                        {
                            WebErrorLog.Instance.StartLog(new Exception($"خطا در ارسال پیامک بازیابی کلمه عبور .کد خطا:{res} شماره موبایل:{Mobile} User:{UserName} شناسه دپارتمان:{DepId} شناسه کاربر:{UserId}"));
                            return false;
                        }
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return false;
                }
            }
        }

        #endregion

        #region Interface
        /// <summary>
        /// Filters customers to those a connection's user may receive and returns them as a list.
        /// It returns null when the connection is not in the accounting family, the input is null,
        /// or nothing is left after the first status filter. Filters run in order: transfer status
        /// (skipped at first for MyHesab), tafsil level, special customers, visitor, and a final
        /// transfer-status pass for all sources.
        /// </summary>
        public async Task<List<WebCus>> ApplyAccessAsync(IEnumerable<WebCus> lst, IClsConnectionData connection)
        {
            try
            {
                using (var monitor = new JaegerMonitor())
                {
                    if (!connection.IsAccountingFamily)
                        return null;

                    if (connection.Source != ENSource.MyHesab)
                        lst = lst?.Where(p=>p.ServerStatus == ServerStatusForClient.ModifyForTransfer || p.ServerStatus == ServerStatusForClient.Add2Transfer);
                    if (lst == null || lst.Count() <= 0)
                        return null;

                    WebUser user =await connection.GetUserAsync();
                    var userInfo =await connection.GetUserAccInfoAsync();

                    var sb = new StringBuilder(100000);

                    sb.AppendLine("#CustomerApplyAccess");
                    sb.AppendLine(string.Format("#DepId_{0}", connection.DepId));
                    sb.AppendLine(string.Format("#UserId_{0}", user?.Id ?? 0));
                    sb.AppendLine(string.Format("#UserName_{0}", user?.Name));
                    sb.AppendLine(string.Format("CountBefore:{0}", lst?.Count() ?? 0));
                    // The tafsil filter applies only when the user has at least one tafsil group,
                    // and an item passes when its TafsilLevel equals any listed group. For
                    // example, groups {1,3} keep customers at levels 1 and 3 and drop level 2.
                    if (userInfo?.UserAccess?.TafsilGroupList?.Count > 0)
                    {
                        sb.AppendLine(string.Format("TafsilLevelFilter countTafsil:{0}", userInfo?.UserAccess?.TafsilGroupList?.Count ?? 0));
                        lst = lst?.Where(e => userInfo.UserAccess.TafsilGroupList.Any(e2 => e2.Equals(e.TafsilLevel))).ToList();
                        sb.AppendLine(string.Format("CountAfterTafsilLevelFilter:{0}////Enables:{1}", lst?.Count() ?? 0, lst?.Count(p=>p.Status)??0));
                    }

                    // Special customers are dropped only when the flag is explicitly false. A
                    // missing userInfo or a missing access object leaves them in.
                    if (userInfo?.UserAccess?.Customers?.Customer_DastrasiBeAshkhaseKhas == false)
                    {
                        lst = lst.Where(e => !e.Special).ToList();
                        sb.AppendLine(string.Format("CountAfterSpecialFilter:{0}", lst?.Count() ?? 0));
                    }

                    // Unless AllVisitorAccess is exactly true (null counts as not true), only
                    // customers whose VisitorGuid equals the user's VisitorGuid remain.
                    if (userInfo?.AllVisitorAccess != true)
                    {
                        lst = lst.Where(e => e.VisitorGuid == userInfo?.VisitorGuid).ToList();
                        sb.AppendLine(string.Format("CountAfterVisitor:{0}", lst?.Count() ?? 0));
                    }

                    lst = lst?.Where(p=>p.ServerStatus == ServerStatusForClient.ModifyForTransfer || p.ServerStatus == ServerStatusForClient.Add2Transfer).ToList();
                    sb.AppendLine(string.Format("تعداد اشخاص ارسال شده:{0}//اشخاص فعال:{1}", lst?.Count() ?? 0 , lst?.Count(p=>p.Status)??0));
                    // The stage counts are sent through the monitoring bot on every call that
                    // reaches this point, even when the final list is empty.
                    WebTelegramMessage.GetWebServiceMonitoring_bot().Sent2web(sb.ToString());
                    return lst?.ToList();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Accepts a read response only from a terminal source; any other source throws inside the
        /// try, which only logs. The customers are relayed as a read response to every non-terminal
        /// connection of the same department. Each send starts on its own task and is not awaited,
        /// and the method returns a completed task.
        /// </summary>
        public Task WebCus_OnReadResponse(object sender, ConnectionEventArgs<WebCus> e)
        {
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (byte)CustomerActions.ReadResponse);
                if (e.Connection.Source != ENSource.terminal)
                {
                    throw new Exception($"Source({e.Connection.Source}) not supported!");
                }

                var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p.Source != ENSource.terminal); 
                if (connections != null && connections.Any())
                {
                    foreach (ClsConnectionData connection in connections)
                    {
                        Task.Run(() => connection.SendPacketAsync(WebCus.GenerateReadResponse(e.ConnectionData, 0)));
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the real save handler against a 30-second delay tied to the connection's token. If
        /// the delay finishes first, the timeout is logged with the progress text gathered in sb;
        /// the save task keeps running and is not awaited further. A cancelled token also completes
        /// the delay early, which takes the same logging branch.
        /// </summary>
        public async Task CustomerInstance_OnSaveRequest(Object sender, ConnectionEventArgs<WebCus> e)
        {
            var sb = new StringBuilder(100000);
            try
            {
                var depId = e?.Connection?.DepId ?? -1;
                var source = e?.Connection?.Source ?? default(ENSource);
                var user = e?.Connection?.UserId ?? -1;
                var timeout = Task.Delay(30 * 1000, e.Connection.cancellationToken);
                var savetask = CustomerInstance_OnSaveRequest_(sender, e, sb);
                var c = await Task.WhenAny(timeout, savetask);
                if (c == timeout)
                {

                    WebErrorLog.Instance.StartLog("TimedOut!\r\n"
                            + $"depId:{e?.Connection?.DepId ?? -1}\r\n"
                            + $"source:{source}\r\n"
                            + $"user:{user}\r\n"
                            + $"sb:{sb}\r\n"
                            + "Data:"
                            + e.ToStringJson());

                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
         
        /// <summary>
        /// Saves a batch of customers sent by a client and fans the result out. Steps run in order:
        /// old-client duplicate cleanup, title and group id resolution for non-terminal sources,
        /// SaveAsync, and PartitionId stamping. Once PacketManager accepts the part, the save
        /// response goes to the sender, then a relay goes to accounting (non-terminal source) or to
        /// accounting-family clients (terminal source). Each step appends a marker to sb, so a
        /// timeout in the caller shows how far it got.
        /// </summary>
        private async Task CustomerInstance_OnSaveRequest_(Object sender, ConnectionEventArgs<WebCus> e, StringBuilder sb)
        {
            using (var monitor = new JaegerMonitor())
            {
                short depIdOnStart = -1;
                int line = 0;
                IEnumerable<SaveResponse> ret = new List<SaveResponse>();
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (byte)CustomerActions.SaveRequest);

                    sb.AppendLine("CustomerInstance_OnSaveRequest_...");


                    // Changes the entities in e.ConnectionData in place before anything else is
                    // checked or saved.
                    var fix = await FixDuplicateErrorForOldClientsAsync(e, sb);
                    sb.AppendLine($"FixDuplicateErrorForOldClientsAsync has been finished!");

                    line = 1;
                    if (e?.ConnectionData == null || e?.ConnectionData.Count <= 0)
                        return;

                    depIdOnStart = (e?.Connection?.DepId ?? -1);

                    line = 2;
                    sb.AppendLine($"line:{line}");

                    {
                        var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        line = 3;
                        sb.AppendLine($"line:{line}");
                        e?.Connection?.cancellationToken.ThrowIfCancellationRequested();

                        // A non-positive department id is handled as cancellation. The outer catch
                        // swallows it silently, and no response is sent.
                        if (e.Connection.DepId <= 0)
                            throw new OperationCanceledException();

                        line = 4;
                        sb.AppendLine($"line:{line}");
                        // Terminal sources are skipped. For other sources, each customer's Title
                        // and IdGroup are filled from their Guids before saving.
                        if (e.Connection.Source != ENSource.terminal && e.ConnectionData?.Count > 0)
                            foreach (var cus in e.ConnectionData)
                            {
                                await Fix(e.Connection.DepId, cus);
                            }

                        if (e.Connection.cancellationToken.IsCancellationRequested)
                            return;

                        line = 5;
                        e.Connection.cancellationToken.ThrowIfCancellationRequested();
                        if (e.ConnectionData?.Count > 0)
                        {
                            line = 6;

                            line = 50;
                            sb.AppendLine($"line:{line}");
                            e.Connection.cancellationToken.ThrowIfCancellationRequested();

                            line = 51;
                        // All customers are saved in one call under the given transaction name. A
                        // null result is turned into an exception, so the catch sends a failure
                        // response.
                        var list = await Initializer.Dal.Cus.SaveAsync("serverHubStandar." + nameof(ClsCustomer) + "." + "OnSaveRequest", connection, e.ConnectionData);
                        ret = list;
                            line = 52;
                            sb.AppendLine("✅✅#Save_Successfully");

                            line = 53;
                            if (ret == null)
                            {
                                line = 54;
                                throw new NullReferenceException(nameof(ret));
                            }
                            line = 55;
                            // Each SaveResponse is tagged with the incoming packet's PartitionId
                            // before anything is sent back.
                            foreach (SaveResponse sr in ret)
                            {
                                line = 56;
                                if (e.Connection.cancellationToken.IsCancellationRequested)
                                    return;

                                line = 57;
                                sr.PartitionId = e.PartitionId;
                            }


                            line = 6;
                            sb.AppendLine($"line:{line}");

                            if (e.Connection.cancellationToken.IsCancellationRequested)
                                return;

                            // PacketManager receives the part number, total parts and reference
                            // id. Responses and relays go out only when it returns true; the catch
                            // calls it again with false.
                            if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                            {
                                if (e.Connection.cancellationToken.IsCancellationRequested)
                                    return;

                                line = 7;
                                sb.AppendLine($"line:{line}");

                                var sourceConnection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

                                line = 8;
                                sb.AppendLine($"line:{line}");
                                if (sourceConnection != null)
                                    await sourceConnection.SendPacketAsync(WebCus.GenerateSaveResponse(ret), Priority.Medium, 0, e.Connection.cancellationToken);

                                line = 9;
                                sb.AppendLine($"line:{line}");

                                if (e.Connection.Source != ENSource.terminal)
                                {
                                    line = 10;
                                    sb.AppendLine($"line:{line}");
                                    // Non-terminal saves are forwarded as a save request to the
                                    // department's accounting connection when it exists and is not
                                    // disposed. The forward runs on its own task and is not
                                    // awaited.
                                    ClsConnectionData acc = ConnectionManager.Instance.GetAccountingConnection(e.Connection.DepId);

                                    line = 110;
                                    sb.AppendLine($"line:{line}");

                                    if (acc?.IsDisposed == false)
                                    {
                                        line = 113;
                                        sb.AppendLine($"line:{line}");
                                        if (e.Connection.cancellationToken.IsCancellationRequested)
                                            return;

                                        line = 114;
                                        sb.AppendLine($"line:{line}");

                                        Task.Run(() => acc.SendPacketAsync(WebCus.GenerateSaveRequest(e.ConnectionData, 0), cancellationToken:e.Connection.cancellationToken));
                                    }
                                    else
                                    {
                                        line = 1150;
                                        sb.AppendLine($"line:{line}");

                                        // When no usable accounting connection exists, a bot
                                        // notice is sent only for department 3.
                                        if (connection?.DepId == 3)
                                        {
                                            line = 1151;
                                            sb.AppendLine($"line:{line}");
                                            WebTelegramMessage.GetNp_ServerMessaging_bot().Sent2web("accounting connection could not found!");
                                            line = 1152;
                                            sb.AppendLine($"line:{line}");
                                        }

                                        line = 1153;
                                        sb.AppendLine($"line:{line}");
                                    }

                                    line = 12;
                                    sb.AppendLine($"line:{line}");
                                }

                                line = 15;
                                sb.AppendLine($"line:{line}");
                                if (e.Connection.Source == ENSource.terminal)
                                {
                                    // Terminal saves go as read responses to live,
                                    // accounting-family, non-terminal connections in the
                                    // department. The IsDisposed check inside the loop skips any
                                    // connection disposed since the query ran.
                                    var l = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && !(p.Source == ENSource.terminal));
                                    if (l != null && l.Any())
                                        foreach (var cn in l)
                                        {
                                            if (cn?.IsDisposed != false)
                                                continue;
                                            line = 17;
                                            sb.AppendLine($"line:{line}");
                                            var SendLst = e.ConnectionData;
                                            // Clients below version 10, other than hesabres,
                                            // receive only what ApplyAccessAsync lets through for
                                            // them. Newer clients and hesabres get the batch
                                            // unfiltered. A null or empty result means nothing is
                                            // sent to that connection.
                                            if (cn.ClientVersion < 10 && cn.Source != ENSource.hesabres)
                                            {
                                                SendLst = await CusInstance.ApplyAccessAsync(SendLst, cn);
                                            }

                                            if (SendLst?.Any()==true)
                                                Task.Run(() => cn.SendPacketAsync(WebCus.GenerateReadResponse(SendLst, 0), Priority.Low));
                                            line = 18;
                                            sb.AppendLine($"line:{line}");
                                        }
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("Connection contains no element");
                        }


                    }
                }
                catch (OperationCanceledException)
                { }

                catch (Exception ex)
                {
                    sb.Append($"DepID:{e?.Connection?.DepId ?? -1}");
                    sb.AppendLine("❌❌❌Exception=>" + ex.Message);
                    if (ex.InnerException != null)
                        sb.Append("❌❌❌InnerException=>" + ex.InnerException.Message);
                    if (ex.InnerException?.InnerException != null)
                        sb.Append("❌❌❌InnerInnerException=>" + ex.InnerException.InnerException.Message);
                     
                    line = -5;
                    // ret keeps any responses gathered before the failure, and a failed entry is
                    // appended, so the reply always holds at least one false status.
                    ret = ret.Append(new SaveResponse { SaveResultStatus = false });

                    PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    ClsConnectionData connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (connection != null)      
                        Task.Run(() => connection.SendPacketAsync(WebCus.GenerateSaveResponse(ret)));

                    WebErrorLog.Instance.StartLog(ex, "Line:" + line + "\r\n" + "DepIdOnStart:" + depIdOnStart + "\r\n" + "CurrentDepId:" + (e?.Connection?.DepId ?? -1)
                            + "\r\n" + "IsNull:" + (e?.Connection == null) + "\r\n" + "IsDisposed:" + (e?.Connection?.IsDisposed ?? true)
                            + "\r\n" + "TokenCancell:" + (e?.Connection?.cancellationToken.IsCancellationRequested ?? true) + $"\r\nsb:{sb}");

                }
            }
           
        }

        /// <summary>
        /// Normalizes a save batch from older clients so user names and emails do not collide,
        /// changing the WebCus objects in data.ConnectionData. It does nothing for empty batches,
        /// terminal or hesabres sources, or client versions 12 and above. Each customer is first
        /// checked against stored customers, then duplicates inside the batch are cleared. The
        /// trace goes to a bot message and is appended to sbTotal.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> FixDuplicateErrorForOldClientsAsync(ConnectionEventArgs<WebCus> data, StringBuilder sbTotal)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var retInfo = new ReturnedSaveFuncInfo();

                    StringBuilder sb = new StringBuilder(100000);

                    sb.AppendLine($"#DepId_{data.Connection.DepId}");
                    if (data?.ConnectionData?.Any() != true)
                        return retInfo;
                    if (data.Connection.Source == ENSource.terminal || data.Connection.Source == ENSource.hesabres)
                        return retInfo;
                    if (data.Connection.ClientVersion >= 12)
                        return retInfo;

                    short cBD = data.Connection.DepId;
                    foreach (var cus in data.ConnectionData)
                    {
                        if (cus == null)
                            continue;

                        // An empty Email is filled from RSTR9 when RSTR9 holds a value, and the
                        // event is logged.
                        if (string.IsNullOrEmpty(cus.Email) && !string.IsNullOrEmpty(cus.RSTR9))
                        {
                            cus.Email = cus.RSTR9;
                            WebErrorLog.Instance.StartLog(
                                $"❌❌❌❌❌❌❌❌❌❌❌❌\r\n❌❌❌❌❌❌❌❌❌❌❌❌\r\n❌❌❌❌❌❌❌❌❌❌❌❌\r\ncus.Email : {cus?.Email}\r\ncus.Rstr9 : {cus?.RSTR9}\r\nفیلد ایمیل برای این شخص درست پر نشده است !!!!");

                        }

                        sb.AppendLine($"" +
                                 $"#Guid: #{cus.Guid}\r\n" +
                                 $"#Email: #{cus.Email}");

                        if (data.Connection?.cancellationToken.IsCancellationRequested??true)
                            return retInfo.AddErrorTokenIsCancelled();
                        // The stored copy with the same Guid decides whether the user name or
                        // email changed; values that did not change are not searched again.
                        var existsCus = await Initializer.Dal.Cus.GetAsync(data.Connection.DepId, cus.Guid);
                        var ee = existsCus; 

                        #region UserName
                        if (!string.IsNullOrEmpty(cus.User))
                        {
                            // The comparison ignores case. For example, stored 'Ali' with incoming
                            // 'ali' counts as unchanged and is skipped. An incoming 'Reza' is
                            // searched, and if a customer with a different Guid already has it,
                            // the incoming user name is cleared.
                            if ((existsCus?.User?.ToLower() ?? "") != (cus.User?.ToLower() ?? ""))
                            {
                                var tmpExits = await Initializer.Dal.Cus.LoadDataAsync(cBD, cus.User, "", "");
                                if (tmpExits != null && tmpExits.Guid != cus.Guid)
                                {
                                    sb.AppendLine("UserConfilict\r\n" +
                                                 $"Guid:{cus.Guid}\r\n" +
                                                 $"ConfilictedGuid:{tmpExits.Guid}\r\n" +
                                                 $"User:{cus.User}");
                                    cus.User = "";
                                }
                            }
                        }
                        #endregion
                        sb.AppendLine($"x100/ #ExistsEmail_{ee?.Email} / ExistsIsNull:{ee == null}");
                        sb.AppendLine($"x200/ #CusEmail_{cus?.Email} / CusIsNull:{cus == null} / CusEmailIsNull:{string.IsNullOrEmpty(cus.Email)}");

                        if (data.Connection?.cancellationToken.IsCancellationRequested ?? true)
                            return retInfo.AddErrorTokenIsCancelled();
                        if (!string.IsNullOrEmpty(cus.Email))
                        {
                            if (((ee?.Email?.ToLower() ?? "") != (cus?.Email?.ToLower() ?? "")))
                            {
                                var ex = await Initializer.Dal.Cus.LoadDataAsync(cBD, "", "", cus.Email);
                                sb.AppendLine($"x5/ #SearchByEmail_{ex?.Email}");
                                if (ex != null && ex.Guid != cus.Guid)
                                {
                                    sb.AppendLine("EMailConfilict\r\n" +
                                                 $"Guid:{cus.Guid}\r\n" +
                                                 $"ConfilictedGuid:{ex.Guid}\r\n" +
                                                 $"EMail:{cus.Email}");
                                    cus.Email = string.Format("R_{0}_{1}", new Random().Next(), ((cus?.Email) ?? ("x@mail.example")));
                                    cus.RSTR9 = cus.Email;
                                }
                            }
                        }
                    }

                    #region Duplicate
                    try
                    {
                        sb.AppendLine("FixDuplicate/Line:1");
                        // In-batch pass: user names are grouped ignoring case, and within each
                        // group of more than one the first remaining match is cleared until one
                        // keeps the name. For example, 'Ali', 'ali' and 'ALI' form group 'ali' of
                        // three; the first two are blanked and 'ALI' stays. Null or empty names
                        // share the empty key, which the loop never matches.
                        var lst = data.ConnectionData.GroupBy(p => p.User?.ToLower() ?? "")
                        .Select(group => new { UserName = group.Key, Count = group.Count() })
                        .Where(p => p.Count > 1);

                        sb.AppendLine($"FixDuplicate/Line:2");
                        // count is shared across all groups, so more than 100 clearings in one
                        // batch throw and stop the pass. The exception is logged and recorded in
                        // retInfo.
                        int count = 0;
                        foreach (var duplicateItem in lst)
                        {
                            while (data.ConnectionData.Count(p => !string.IsNullOrEmpty(p.User) && p.User.ToLower() == duplicateItem.UserName) > 1)
                            {
                                count++;
                                if (count > 100)
                                    throw new Exception($"index({count}) out of range!");

                                data.ConnectionData.First(p => !string.IsNullOrEmpty(p.User) && p.User.ToLower() == duplicateItem.UserName).User = "";
                            }
                        }

                        sb.AppendLine($"FixDuplicate/Line:5");
                        // Same pass for emails, ignoring case. Clearing an email also clears
                        // RSTR9, and count2 has its own limit of 100.
                        var lst2 = data.ConnectionData.GroupBy(p => p.Email?.ToLower() ?? "")
                               .Select(group => new { EMail = group.Key, Count = group.Count() })
                               .Where(p => p.Count > 1);

                        int count2 = 0;
                        foreach (var duplicateItem in lst2)
                        {
                            while (data.ConnectionData.Count(p => !string.IsNullOrEmpty(p.Email) && (p?.Email?.ToLower() ?? "") == duplicateItem.EMail) > 1)
                            {
                                count2++;
                                if (count2 > 100)
                                    throw new Exception($"index1({count2}) out of range!");

                                var first = data.ConnectionData.First(p => !string.IsNullOrEmpty(p.Email) && (p?.Email?.ToLower() ?? "") == duplicateItem.EMail);
                                first.Email = "";
                                first.RSTR9 = "";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        sb.AppendLine($"❌Exception:{ex.Message}");
                        WebErrorLog.Instance.StartLog(ex);
                        retInfo.AddReturnedValue(ex);
                    }
                    finally
                    {
                        sb.AppendLine("ClsCus.FixDuplicate ha been finished!");
                        // The trace is sent even when the pass failed, and it is also appended to
                        // the caller's text.
                        WebTelegramMessage.GetHotelAsa_bot().Sent2web(sb.ToString());
                        sbTotal.AppendLine(sb.ToString());
                    }
                    #endregion
                    return retInfo;
                }
                catch (Exception ex)
                {
                    // An outer failure returns an empty result. The caller then goes on with
                    // whatever changes were already made to the batch.
                    WebErrorLog.Instance.StartLog(ex);
                    return new ReturnedSaveFuncInfo();
                }
            }
        }

        /// <summary>
        /// Resolves the Title and IdGroup integer ids from TitleGuid and GroupGuid in this
        /// department, blocking on each lookup. An unknown Guid sets the id to 0, and an empty Guid
        /// leaves the field as it was. Errors are logged per customer, and the returned task is
        /// always already complete.
        /// </summary>
        private Task Fix(short depId, WebCus webCus)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (webCus.TitleGuid != Guid.Empty)
                    {
                        var title = Initializer.Dal.CusTitle.GetAsync(depId, webCus.TitleGuid).Result;
                        webCus.Title = title?.Id??0;
                    }

                    if (webCus.GroupGuid != Guid.Empty)
                    {
                        var group = Initializer.Dal.CusGroup.GetAsync(depId, webCus.GroupGuid).Result;
                        webCus.IdGroup = ((WebCusGroup)group)?.Id??0;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex,$"{webCus}");
                }
                return Task.CompletedTask;
            }
        }
        #endregion

        #region sync
        /// <summary>
        /// Brings one client connection up to date with the department's customers. Clients below
        /// version 10 flagged with CustomerReset, except hotelsite, first get a reset list of every
        /// visible customer's Guid and Id; once the client confirms, the reset is marked done.
        /// Pending partitions for the connection's HashId are then synced in rounds until a fetch
        /// returns no partition not already handled. A sync-done response is always started in
        /// finally, and the overall result is appended to sb.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, String ConnectionUniqueId, short maxParalel, StringBuilder sb)
        {
            using (var monitor = new JaegerMonitor(nameof(Sync2Client), "", 60000*5))
            {
                var ret = new ReturnedSaveFuncInfo();
                int line = 0;
                try
                {
                    line = 1;
                    // The method goes on only for a live connection whose token is not cancelled;
                    // otherwise it returns a cancellation error.
                    if (connection?.IsDisposed == false && connection?.cancellationToken.IsCancellationRequested == false)
                    {

                    }
                    else
                        return ret.AddErrorTokenIsCancelled();


                    var c = connection;
                    var syncInfo = await c.GetSyncInfoAsync();
                    if (connection.ClientVersion < 10 && syncInfo?.CustomerReset == true && connection.Source != ENSource.hotelsite)
                    {
                        line = 2;
                        // All customers are loaded with 1900-01-01 as the date argument and then
                        // narrowed by ApplyAccessAsync. A null result produces an empty reset
                        // list.
                        var lst =await Initializer.Dal.Cus.GetAllAsync(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken);
                        line = 3;
                        lst = await CusInstance.ApplyAccessAsync(lst, connection);
                        line = 4;
                        var ResetItems = new List<SyncResetItem>();
                        line = 5;
                        if (lst?.Count() > 0)
                        {
                            foreach (var item in lst)
                            {
                                ResetItems.Add(new SyncResetItem { Guid = item.Guid, Id = item.Id });
                            }
                        }

                        line = 10;
                        // The waiter is created before the reset packet is sent. Only a confirmed
                        // sync-done reply leads to SetSyncDoneAsync; a timeout skips it and the
                        // partition sync still runs.
                        var waiterForDeleteResult = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.Customer, 5 * 60 * 1000, connection.cancellationToken);
                        line = 11;
                        Task.Run(() => connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Customer, ResetItems)));

                        line = 12;
                        if (await waiterForDeleteResult.WaitForSyncDonePacket())
                        {
                            await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Customer, connection.cancellationToken);
                        }
                        line = 15;
                    }

                    line = 16;
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    line = 17;
                    List<int> totalPartitions = new List<int>();
                    line = 18;
                    // An error from the partition query ends the sync with that error.
                    var partitions = await Initializer.Dal.Cus.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    ret.AddReturnedValue(partitions);
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    line = 19;
                    // GetPartitionsAsync is called again after each round, and totalPartitions
                    // holds every number already handled, so none is synced twice. For example, a
                    // first fetch of [1,2,3] is synced; a next fetch of [2,4] is cut to [4]. If
                    // the fetch after that is [4], it is cut to [] and the loop ends.
                    if (partitions?.value?.Any() == true)
                    {
                        totalPartitions.AddRange(partitions.value);
                        line = 20;
                        do
                        {
                            // Checked before every round; a disposed or cancelled connection ends
                            // the loop with a cancellation error.
                            if (connection?.IsDisposed != false || connection?.cancellationToken.IsCancellationRequested != false)
                                return ret.AddErrorTokenIsCancelled();

                            line = 21;
                            ret.AddReturnedValue(await this.SyncPartitionsAsync(partitions.value, connection, maxParalel));
                            line = 22;
                            partitions = await Initializer.Dal.Cus.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);

                            line = 23;
                            if (partitions != null && partitions.value.Any()) 
                                partitions.value = partitions.value.Where(x => !totalPartitions.Contains(x)).ToList();
                            if (partitions?.value != null)
                                totalPartitions.AddRange(partitions.value);

                            line = 24;
                        }
                        while (partitions?.value?.Any() == true);
                    }

                    line = 25;
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation is recorded in the result without being logged.
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, $"Line:{line}");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // The sync-done response is started on its own task even after an error or
                    // cancellation, and it is not awaited.
                    Task.Run(()=> ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken??default, connection));
                    sb.AppendLine($"CustomerSyncResult:{!ret.HasError}");
                }

                return ret;
            }
        }

        /// <summary>
        /// Runs SyncPartitionAsync for each partition, with at most maxParalel running. When the
        /// list reaches the limit, it waits for any one task, records its result and removes it
        /// before starting the next. For example, a limit of 3 with partitions 1 to 5 starts 1, 2
        /// and 3, waits for one, starts 4, waits again, starts 5, then awaits the rest. A limit of
        /// 0 or less behaves like 1, and hotelsite is forced to 1.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(IEnumerable<int> partitions, ClsConnectionData connection, short maxParalel)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection.Source == ENSource.hotelsite)
                {
                    maxParalel = 1;
                }

                // An empty or null partition list returns an informational note, not an error.
                if ((partitions?.Count() ?? 0)<=0)
                {
                    return ret.AddInformation("partitions is null or empty!");
                }

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var p in partitions)
                {
                    tasks.Add(SyncPartitionAsync(p,connection));
                    if (tasks.Count >= maxParalel)
                    {
                        var resTask = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await resTask);
                        tasks.Remove(resTask);
                    }
                }

                ret.AddReturnedValue( await Task.WhenAll(tasks));
                // Even when every partition succeeded, a connection that is disposed or cancelled
                // by the end is reported as a cancellation error.
                if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled("connection is disposed or token is canceled!");
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.Instance.StartLog(e);
            }

            return ret;
        }

        /// <summary>
        /// Syncs one partition to a client. It loads the partition's customers for the connection's
        /// HashId, and for old clients it deletes what they may no longer see. It sends the visible
        /// customers as a read response and waits for the client's sync-done reply before recording
        /// the partition. syncTime is taken before loading and is the value passed to
        /// SaveSyncedAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(int partition, ClsConnectionData connection)
        {
            var ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    DateTime syncTime = DateTime.Now;
                    line = 1;
                    if (connection?.IsDisposed ?? true)
                    {
                        return ret.AddError("disposed");
                    }

                    var syncInfo = await connection.GetSyncInfoAsync();
                    // Cancellation right after the load ends the partition with a cancellation
                    // error, before anything is sent.
                    IEnumerable<WebCus> lst = await Initializer.Dal.Cus.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                    line = 10;
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    line = 15;
                    line = 250;
                    // deletedLst starts as the full partition. For clients below version 10 it
                    // becomes the items ApplyAccessAsync filtered out, that is, the customers this
                    // client is not to receive.
                    var deletedLst = lst;
                    line = 251;
                    // Old clients, except hotelsite, get the access filter; all others get only
                    // the transfer-status filter.
                    if ((connection.ClientVersion < 10 && connection.Source != ENSource.hotelsite))
                    {
                        lst = await CusInstance.ApplyAccessAsync(lst, connection);
                    }
                    else
                    {
                        lst = lst?.Where(p=>p.ServerStatus == ServerStatusForClient.ModifyForTransfer || p.ServerStatus == ServerStatusForClient.Add2Transfer);
                    }
                    line = 254;
                    if(lst!=null && connection.ClientVersion < 10)
                        deletedLst = deletedLst?.Except(lst).ToList();
                    line = 255;
                    if (connection.ClientVersion < 10 && deletedLst?.Count() > 0)
                    {
                        line = 31;
                        if (connection?.IsDisposed ?? true)
                        {
                            line = 32;
                            ret.AddReturnedValue(ReturnedState.Error, "disposed");
                            return ret;
                        }

                        line = 35;
                        if (connection?.IsDisposed == false && connection?.cancellationToken.IsCancellationRequested == false)
                        {
                        }
                        else
                            return ret.AddErrorTokenIsCancelled();

                        // Only hidden customers whose ResetTime is later than the client's last
                        // customer sync time, and which are still in a transfer status, are
                        // deleted.
                        deletedLst = deletedLst?.Where(p => p.ResetTime > syncInfo.Customer && (p.ServerStatus == ServerStatusForClient.ModifyForTransfer || p.ServerStatus == ServerStatusForClient.Add2Transfer)).ToList();

                        line = 40;
                        if (deletedLst?.Count()>0)
                        {
                            line = 41;
                            // hotelsite gets a longer wait and full customer objects in the delete
                            // request, while other sources get only Guids. A failed or timed-out
                            // delete stops the partition only when ResetTimeFlag is set; otherwise
                            // the sync continues.
                            var waiterForDeleteResult = new GetDeleteResponsePacket(connection.HashId, partition, connection.Source == ENSource.hotelsite ? 30 * 60 * 1000 : 5 * 60 * 1000, connection.cancellationToken, EntityPart.Customer);
                            if (connection.cancellationToken.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            if (connection.Source == ENSource.hotelsite)
                            {
                                Task.Run(() => connection.SendPacketAsync(WebCus.GenerateDeleteRequest(deletedLst, partition)));
                            }
                            else
                            {
                                Task.Run(() => connection.SendPacketAsync(WebCus.GenerateDeleteRequest(deletedLst.Select(p=>p.Guid), partition)));
                            }

                            if (!(await waiterForDeleteResult.WaitForDeleteDonePacket()))
                            {
                                if (Initializer.Dal.ResetTimeFlag)
                                {
                                    return ret.AddError($"waiterForDeleteResult:{(waiterForDeleteResult)}" +
                                       $"\r\nResetTimeFlag:{Initializer.Dal.ResetTimeFlag}" +
                                       $"\r\nSource:{connection.Source}");
                                }
                            }
                            line = 55;
                        }

                        line = 60;
                    }

                    line = 65;

                    line = 75;
                    if (lst!=null&&lst.Any())
                    {
                        SyncDoneWaiter waiterForCus = null;
                        try
                        {
                            line = 80;
                            // The read response is started without awaiting. The partition counts
                            // as synced only after the sync-done reply arrives within the waiter's
                            // limit.
                            Task.Run(() => connection.SendPacketAsync(WebCus.GenerateReadResponse(lst, partition, true)));

                            line = 85;
                            waiterForCus = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, partition, EntityPart.Customer, 5 * 60 * 1000, connection.cancellationToken);

                            if (waiterForCus == null || await waiterForCus.WaitForSyncDonePacket() == false)
                            {
                                return ret.AddError("WaitForSyncDonePacket failed!");
    
                            }

                            line = 90;
                            if (connection?.IsDisposed ?? true)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            line = 91;
                            // An error already recorded in ret throws here, so SaveSyncedAsync is
                            // not called; the catch records the exception.
                            ret.throwExceptionIfError();
                            ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Customer, syncTime, connection));
                            
                        }
                        finally
                        {
                            // The waiter is disposed on every path out of the send step, including
                            // the early error returns.
                            waiterForCus?.Dispose();
                        }
                    }

                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, $"#Line_{line}\r\n" + $"Source:{connection?.Source}\r\n" + Json.ToStringJson(connection, false));
                    ret.AddReturnedValue(e);
                }
                return ret;
            }
        }

        /// <summary>
        /// Resends to an accounting connection every customer that the delivery-status store lists
        /// as not sent for this department, with at most maxParalelTask at a time. Guids whose
        /// customer can no longer be loaded are skipped. The count found is written to sb, or -1
        /// when the query returned null; per-customer outcomes are added by SendCustomerAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDelivered(StringBuilder sb, ClsConnectionData connection, String ConnectionUniqueId, short maxParalelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var notSentGuids = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Customer, connection.cancellationToken);
                    sb.AppendLine($"تعداد اشخاص جهت ارسال به کانکشن حسابداری: {notSentGuids?.Count ?? -1}");
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Having no pending customers is reported as information, not as an error.
                    if (notSentGuids == null || !notSentGuids.Any())
                        return ret.AddInformation("شخصی برای سینک با حسابداری وجود ندارد.");

                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var guid in notSentGuids)
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        var cus = await Initializer.Dal.Cus.LoadDataAsync(connection.DepId, guid);
                        if (cus != null)
                        {
                            tasks.Add(SendCustomerAsync(sb, cus, connection));
                            if (tasks.Count >= maxParalelTask)
                            {
                                var resTask = await Task.WhenAny(tasks);
                                ret.AddReturnedValue(await resTask);
                                tasks.Remove(resTask);
                            }
                        }
                    }

                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Sends one customer as a high-priority save request and waits for the matching save
        /// response through a CustomerWaiter keyed by the customer Guid, with a limit of 30000. The
        /// waiter is created before the packet is sent. The text passed to the waiter identifies
        /// the customer, department, HashId and source. sb then receives a success or failure line,
        /// depending on whether ret holds an error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendCustomerAsync(StringBuilder sb, WebCus cus, ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (var waiter = new CustomerWaiter(connection.Context, cus.Guid, connection.cancellationToken, 30000))
                    {
                        Task.Run(() => connection.SendPacketAsync(WebCus.GenerateSaveRequest(new List<WebCus> { cus }, 0), Priority.High, 0));
                        ret.AddReturnedValue(await waiter.WaitForSaveResponse(
                            "CustomerNotSent=>GenerateSaveRequest\r\n" +
                            $"Guid:{cus?.Guid}\r\n" +
                            $"Name:{cus?.Name} Family:{cus?.Family}\r\n" +
                            $"#DepId{connection?.DepId ?? -1} {(connection?.DepName == null ? null : PacketParser.Text.FixForTelegram(connection.DepName, "_"))}\r\n" +
                            $"#HashId{connection?.HashId}\r\n" +
                            $"#Source:{(connection == null ? null : PacketParser.Utilities.GetTelegramDisplay(connection.Source))}"));
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    if (!ret.HasError)
                        sb.AppendLine($"✅✅ارسال موفق ارسال شخص به حسابداری ({cus?.Name}//{cus?.Family}) Guid({cus?.Guid})");
                    else
                        sb.AppendLine($"❌❌ارسال ناموفق شخص به حسابداری ({cus?.Name}//{cus?.Family}) Guid({cus?.Guid})");
                }
                return ret;
            }
        }

        /// <summary>
        /// For each given Guid, pushes the customer, and the group, title and role it refers to,
        /// onto an accounting connection. Only records not already in Add2Transfer or
        /// ModifyForTransfer status are sent. Dependencies are sent and awaited one by one before
        /// the customer, and throwExceptionIfError stops everything if any of them failed. Customer
        /// sends run in parallel up to maxParalelTasks. A disposed connection or a version below 10
        /// returns an empty result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendCustomerIfNotDeliveredToAccAsync(ClsConnectionData accountingConnection, short maxParalelTasks, List<Guid?> guids, CancellationToken timeOutToken)
        {
            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                if ((accountingConnection?.IsDisposed ?? true) || accountingConnection.ClientVersion < 10)
                    return ret;

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                line = 1;
                if (guids?.Any() != true)
                    return ret;

                line = 2;
                foreach (var guid in guids)
                {
                    // Each timeout check returns the result gathered so far; sends already started
                    // are left running and are not awaited.
                    if (timeOutToken.IsCancellationRequested)
                        return ret;
                    // A null or empty Guid ends the whole loop, not just this item, and returns
                    // what has been gathered so far.
                    if ((guid ?? Guid.Empty) == Guid.Empty)
                        return ret;

                    line = 50;
                    if (accountingConnection?.IsDisposed ?? true)
                        throw new Exception("AccountingConnection is disposed!");

                    line = 51;
                    var cus = await Initializer.Dal.Cus.GetAsync(accountingConnection.DepId, guid.Value);
                    if (timeOutToken.IsCancellationRequested)
                        return ret;
                    if (cus == null)
                        continue;

                    line = 7;
                    // The group is sent first when it exists and is not already in a transfer
                    // status, and its result is added to ret.
                    var group = (WebCusGroup)await Initializer.Dal.CusGroup.GetAsync(accountingConnection.DepId, cus.GroupGuid);
                    if (group != null && group.ServerStatus != ServerStatusForClient.Add2Transfer && group.ServerStatus != ServerStatusForClient.ModifyForTransfer)
                    {
                        if (timeOutToken.IsCancellationRequested)
                            return ret;
                        line = 10;
                        ret.AddReturnedValue(await ClsCusGroup.CusGroupInstance.SendGroupAsync(group, accountingConnection));
                    }

                    if (timeOutToken.IsCancellationRequested)
                        return ret;
                    line = 11;
                    var title = await Initializer.Dal.CusTitle.GetAsync(accountingConnection.DepId, cus.TitleGuid);
                    line = 12;
                    if (title != null && title.ServerStatus != ServerStatusForClient.Add2Transfer && title.ServerStatus != ServerStatusForClient.ModifyForTransfer)
                    {
                        if (timeOutToken.IsCancellationRequested)
                            return ret;
                        line = 15;
                        ret.AddReturnedValue(await ClsCusTitle.CusTitleInstance.SendTitleAsync(title, accountingConnection));
                    }

                    // A null RoleGuid is looked up as Guid.Empty.
                    var role = await Initializer.Dal.CustomerRole.GetAsync(accountingConnection.DepId, cus.RoleGuid ?? Guid.Empty);
                    line = 12;
                    if (role != null && role.ServerStatus != ServerStatusForClient.Add2Transfer && role.ServerStatus != ServerStatusForClient.ModifyForTransfer)
                    {
                        if (timeOutToken.IsCancellationRequested)
                            return ret;
                        line = 15;
                        ret.AddReturnedValue(await ClsCustomerRole.CustomerRoleInstance.SendAsync(role, accountingConnection));
                    }

                    if (timeOutToken.IsCancellationRequested)
                        return ret;
                    line = 16;
                    // Any failure recorded for a group, title or role throws here, so the customer
                    // is not sent after a dependency failed.
                    ret.throwExceptionIfError();
                    line = 17;
                    // The customer itself is queued only when it is not already in a transfer
                    // status.
                    if (cus.ServerStatus != ServerStatusForClient.Add2Transfer && cus.ServerStatus != ServerStatusForClient.ModifyForTransfer)
                    {
                        if (timeOutToken.IsCancellationRequested)
                            return ret;
                        line = 20;
                        tasks.Add(CusInstance.SendCustomerAsync(new StringBuilder(100000), cus, accountingConnection));
                        line = 21;
                        // Once maxParalelTasks sends are pending, the loop waits for one to finish
                        // and records its result before reading the next Guid.
                        if (tasks.Count >= maxParalelTasks)
                        {
                            line = 22;
                            var resTask = await Task.WhenAny(tasks);
                            if (timeOutToken.IsCancellationRequested)
                                return ret;
                            line = 23;
                            ret.AddReturnedValue(await resTask);
                            line = 24;
                            tasks.Remove(resTask);
                            line = 25;
                        }
                    }
                }

                if (timeOutToken.IsCancellationRequested)
                    return ret;
                line = 30;
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (Exception ex)
            {
                // Errors are logged only while the connection is still alive; the exception is
                // recorded in ret either way.
                if (!(accountingConnection?.IsDisposed ?? true))
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}//DepId:{accountingConnection?.DepId ?? -1}//Version:{accountingConnection?.ClientVersion ?? -1}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

    }
}
