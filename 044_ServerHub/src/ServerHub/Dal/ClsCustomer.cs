/*
 * Handles customer records for the hub in four ways: a two-step sign-up with verification codes,
 * saves pushed by clients, partition-by-partition sync down to clients, and re-sending customers
 * to a department's accounting connection. Sign-up state lives in static timing caches keyed by
 * request Guid and by IP. A temp save request stores the pending customer and its codes. Then
 * either a commit request carrying the sent code, or an incoming SMS carrying the other code
 * (ProgressSms), saves the customer. Save requests are cleaned of duplicates, saved through
 * Initializer.Dal.Cus, answered, and relayed between the accounting connection and the
 * department's other connections. Sync2Client drives SyncPartitionsAsync and SyncPartitionAsync,
 * which send each partition, wait for the client's sync-done reply and then record the partition
 * as synced.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Security.Cryptography;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Caching;
using PacketParser.Mapping;
using PacketParser.Assistance;
using PacketParser.TransferLayer;
using ServerHub.Connection;
using WebSmsStandard;
using Server.Core;
using Serilog;

namespace ServerHub.Dal
{

    /// <summary>
    /// Exposed as one shared instance through CusInstance, and the private constructor keeps other
    /// code from creating more. Most members are static and share the static caches below, so
    /// instance and static paths see the same pending sign-ups and counters.
    /// </summary>
    public class ClsCustomer : IEntity<WebCus>
    {

        private ClsCustomer()
        {
        }


        /// <summary>
        /// Reading CusInstance is what first touches NestedCus, so the instance is built on first
        /// use rather than when ClsCustomer itself is loaded.
        /// </summary>
        public static ClsCustomer CusInstance => NestedCus.CusInstance;
        private class NestedCus
        {
            /// <summary>
            /// An explicit static constructor, even an empty one, stops the runtime from
            /// initialising the nested type's fields early, which keeps the creation of CusInstance
            /// lazy.
            /// </summary>
            static NestedCus()
            {
            }

            /// <summary>
            /// The single instance used by CusInstance.ApplyAccessAsync and
            /// CusInstance.SendCustomerAsync calls from the static methods further down.
            /// </summary>
            internal static readonly ClsCustomer CusInstance = new ClsCustomer();
        }


        private static TimingCache<short, MapperItemContainer<bool>> _dic_IsNewCustomerExistsFromClient;
        /// <summary>
        /// Each cache property below follows the same pattern. The backing field is created on the
        /// first read, with the key string "empty", a default value object and 300 as constructor
        /// arguments. If construction throws, the exception is logged and swallowed, the field
        /// stays null and the property returns null.
        /// </summary>
        private static TimingCache<short, MapperItemContainer<bool>> dic_IsNewCustomerExistsFromClient
        {
            get
            {
                try
                {
                    if (_dic_IsNewCustomerExistsFromClient == null)
                        _dic_IsNewCustomerExistsFromClient = new TimingCache<short, MapperItemContainer<bool>>("empty", new MapperItemContainer<bool>(), 300);
                }
                catch (Exception ext)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ext);
                }
                return _dic_IsNewCustomerExistsFromClient;
            }
        }

        private static TimingCache<short, MapperItemContainer<DateTime>> _dic_isModifiedDepartmentData;
        /// <summary>
        /// Keyed by department id; UpdateDictionaryAsync stores the moment of the latest change for
        /// each department here.
        /// </summary>
        private static TimingCache<short, MapperItemContainer<DateTime>> dic_isModifiedDepartmentData
        {
            get
            {
                try
                {

                    if (_dic_isModifiedDepartmentData == null)
                        _dic_isModifiedDepartmentData = new TimingCache<short, MapperItemContainer<DateTime>>("empty", new MapperItemContainer<DateTime>(), 300);
                }
                catch (Exception ext)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ext);
                }
                return _dic_isModifiedDepartmentData;
            }
        }




        private static TimingCache<Guid, WebCus> _dic_TempRequests;
        /// <summary>
        /// Pending sign-up customers keyed by the client's request Guid. The temp save handler
        /// writes them, and they are taken out on commit or when a matching SMS leads to a
        /// successful save.
        /// </summary>
        private static TimingCache<Guid, WebCus> dic_TempRequests
        {
            get
            {
                try
                {
                    if (_dic_TempRequests == null)
                        _dic_TempRequests = new TimingCache<Guid, WebCus>("empty", new WebCus(), 300);
                }
                catch (Exception ext)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ext);
                }
                return _dic_TempRequests;
            }
        }

        private static TimingCache<Guid, CustomerRegister> _dic_TempRegCus;
        /// <summary>
        /// Pending registration details under the same Guid keys as dic_TempRequests. They hold
        /// both verification codes, the caller's IP, the mobile, and the unique id of the
        /// connection the reply must go back to.
        /// </summary>
        private static TimingCache<Guid, CustomerRegister> dic_TempRegCus
        {
            get
            {
                try
                {
                    if (_dic_TempRegCus == null)
                        _dic_TempRegCus = new TimingCache<Guid, CustomerRegister>("empty", new CustomerRegister(), 300);
                }
                catch (Exception ext)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ext);
                }
                return _dic_TempRegCus;
            }
        }


        private static TimingCache<string, RegisterRequest> _dic_RegRequests;
        /// <summary>
        /// Per-IP request counters used to refuse further temp save requests from one address once
        /// the count passes 5; the commit handler lowers the count again.
        /// </summary>
        private static TimingCache<string, RegisterRequest> dic_RegRequests
        {
            get
            {
                try
                {
                    if (_dic_RegRequests == null)
                        _dic_RegRequests = new TimingCache<string, RegisterRequest>("empty", new RegisterRequest(), 300);
                }
                catch (Exception ext)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ext);
                }
                return _dic_RegRequests;
            }
        }


        /// <summary>
        /// One shared cryptographic generator, used by GetVerificationCode for every code.
        /// </summary>
        static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// Completes a sign-up when the user texts the code back. The message is normalised first,
        /// then the pending registrations are scanned for one whose mobile matches and whose
        /// ReciveVerificationCode equals the text. Without a match, or without a pending customer
        /// under that Guid, nothing happens and no reply is sent.
        /// </summary>
        public static async Task ProgressSms(long mobile, string panel, string massage)
        {
            // line is advanced as steps pass, so a logged exception records how far the method
            // got.
            int line = 0;
            using (JaegerMonitor jaegerMonitor = new())
            {
                try
                {
                    line = 1;
                    massage = Text.FixString(massage);
                    line = 2;
                    // If GetAll returns null, temp is null and the method ends quietly without
                    // logging.
                    CustomerRegister? temp = dic_TempRegCus.GetAll()?.FirstOrDefault(p => p.Mobile == mobile && p.ReciveVerificationCode == massage);
                    line = 10;

                    if (temp != null)
                    {
                        line = 11;
                        if (dic_TempRequests.TryGetValue(temp.Guid, out WebCus? cus) == false)
                            return;
                        line = 15;
                        CustomerRegister? request;
                        // Looks up the same Guid again to get the stored registration. It supplies
                        // ConnectionGuid, the connection that made the temp save request, and the
                        // save and the reply both use that connection.
                        dic_TempRegCus.TryGetValue(temp.Guid, out request);
                        line = 16;

                        var connection = ConnectionManager.GetConnection(request.ConnectionGuid);
                        line = 17;
                        var res = await Initializer.Dal.Cus.SaveAsync("serverHubStandar.ClsCustomer.ProgressSms", connection, new List<WebCus>(1) { cus! });
                        line = 18;
                        // Only a successful save sends Ok and clears both cache entries. On a
                        // failed save the entries stay, so a later commit request or SMS can still
                        // find them while the cache keeps them.
                        if (res?.FirstOrDefault()?.SaveResultStatus == true)
                        {
                            line = 19;
                            Packet packet = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Ok, temp.Guid);
                            line = 20;
                            // Started without awaiting; if the connection is gone, GetConnection
                            // yields null and no packet is sent.
                            _ = ConnectionManager.GetConnection(request.ConnectionGuid)?.SendPacketAsync(packet);
                            line = 21;

                            dic_TempRequests.TryRemove(temp.Guid, out WebCus value);
                            line = 22;
                            dic_TempRegCus.TryRemove(temp.Guid, out CustomerRegister rvalue);
                            line = 23;
                        }
                    }
                    line = 30;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
            }
        }
        /// <summary>
        /// Records DateTime.Now as the latest modification time of the department, and tranName is
        /// passed through to the cache update.
        /// </summary>
        public static async Task UpdateDictionaryAsync(short depId, string tranName = "")
        {
            try
            {
                dic_isModifiedDepartmentData.TryGetValue(depId, out var temp);
                await dic_isModifiedDepartmentData.UpdateTimeAsync(depId, new MapperItemContainer<DateTime>(DateTime.Now), tranName);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Step one of sign-up. The request is checked for connection data, for clashes with
        /// existing customers and for the per-IP limit. Then a pending registration with two fresh
        /// codes is stored, or an earlier one for the same Guid is reused, and the code is sent
        /// out. The reply packet is sent in the finally block on every path.
        /// </summary>
        public static async Task CustomerInstance_OnTempSaveRequest(object sender, CustomerTempSaveRequestEventArgs e)
        {
            using (JaegerMonitor jaegerMonitor = new())
            {
                Packet? res = null;
                int line = 0;
                short depId = 0;
                string extraData = "";
                try
                {
                    try
                    {
                        // Marks this packet type as handled before any check can fail.
                        LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (short)CustomerClassEnum.TempSaveRequest, true);
                        string tranName = "";
                        line = 1;
                        // The IP is the key of the rate limit; for HawkeyeWeb connections the IP
                        // supplied in the request replaces the connection's own address.
                        string ip = e?.Connection?.Ip ?? "";
                        line = 2;
                        if (e.Connection.Source == ENSource.HawkeyeWeb)
                            ip = e?.ClientIp ?? "";
                        line = 3;
                        WebCus tempCus = e.TempCustomer;
                        if (e?.Connection == null)
                            throw new NullReferenceException("e?.Connection==null");
                        if (e?.Connection?.DepId <= 0)
                            throw new NullReferenceException("e.Connection.depId<=0");
                        if (Initializer.Dal?.Cus == null)
                            throw new NullReferenceException("Initializer.Dal?.Cus==null");
                        depId = e.Connection.DepId;
                        // A summary of the request, kept for the error log in the catch block
                        // below.
                        extraData = $"TafsilGuid:{e.Connection?.CustomerTafsilGuid ?? Guid.Empty}//tempCus.User:{tempCus?.User ?? "null"}//tmpCus.Mob1:{tempCus?.Mob1 ?? "Null"}//tmpCus.Email:{tempCus?.Email ?? "Null"}";

                        line = 4;
                        // IsUnique is given the username, mobile, email and department. A result
                        // other than the default CusTmpCmtRsp is treated as a clash and sent
                        // straight back as the reply status.
                        var existsCus = Initializer.Dal.Cus.IsUnique(tempCus.User, tempCus.Mob1, tempCus.Email, e.Connection.DepId);

                        line = 5;

                        if (existsCus != default(CusTmpCmtRsp))
                        {
                            res = WebCus.GenerateTempSaveResponse(existsCus, e?.TempCustomer?.Guid ?? Guid.Empty);
                            line = 6;
                            // return still runs the outer finally, which sends res to the client.
                            return;
                        }

                        line = 7;
                        CustomerRegister? tmpCus = null;
                        line = 8;
                        // First request from this IP: a counter starting at zero is stored, and it
                        // is raised further down only when a code is actually sent.
                        if (dic_RegRequests.TryGetValue(ip, out var request) == false)
                        {
                            line = 9;
                            request = new RegisterRequest()
                            {
                                LastRequest = DateTime.Now,
                                RequestCount = 0
                            };
                            line = 10;
                            await dic_RegRequests.UpdateTimeAsync(ip, request, tranName: tranName);
                            line = 11;
                        }
                        else
                        {
                            // The limit check. A counter at 5 passes and is raised to 6; a counter
                            // at 6 is refused with TooManyRequests and no code is sent.
                            if (request?.RequestCount > 5)
                            {
                                res = WebCus.GenerateTempSaveResponse(CusTmpCmtRsp.TooManyRequests, e?.TempCustomer?.Guid ?? Guid.Empty);
                                return;
                            }
                        }

                        line = 12;
                        // Loaded for its SMSLine, which goes back to the client together with
                        // ReciveVerificationCode, the code ProgressSms expects in an incoming SMS.
                        var user = await Initializer.Dal.User.LoadDataAsync(e.Connection.UserId);

                        // A repeated request with the same Guid keeps the stored codes, so a code
                        // already sent stays valid; only a new Guid gets a new registration.
                        if (!dic_TempRegCus.TryGetValue(e.TempCustomer.Guid, out tmpCus))
                        {
                            line = 13;
                            // Two independent codes are made. SentVerificationCode goes out by SMS
                            // and must come back in a commit request, while ReciveVerificationCode
                            // is returned to the client and must arrive from the user's mobile in
                            // ProgressSms.
                            tmpCus = new CustomerRegister()
                            {
                                Email = e.TempCustomer.Email,
                                Mobile = PacketParser.Utilities.ParseToLong(e.TempCustomer.Mob1, 0),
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
                            request.LastRequest = DateTime.Now;
                            request.RequestCount++;
                            // The registration is stored before sending, while the pending
                            // customer is stored only after SentMessage returns; ProgressSms and
                            // the commit handler both need the two entries.
                            await dic_TempRegCus.UpdateTimeAsync(e.TempCustomer.Guid, tmpCus, tranName: tranName);
                            line = 15;
                            // Cancellation here lands in the empty OperationCanceledException
                            // catch, so res keeps the value it had, null, when the finally block
                            // sends it.
                            e.Connection.cancellationToken.ThrowIfCancellationRequested();
                            line = 16;
                            // Whatever SentMessage reports becomes the reply status: sent to
                            // mobile, sent to email, or an error code. The pending customer is
                            // cached even when sending failed.
                            var resFinvali = await SentMessage(tmpCus, tempCus!.Guid, e.Connection.DepId, e.Connection.UserId, e.TempCustomer.Mob1);
                            line = 17;
                            res = WebCus.GenerateTempSaveResponse(resFinvali, tempCus!.Guid, tmpCus.ReciveVerificationCode, user.SMSLine);
                            await dic_TempRequests.UpdateTimeAsync(e.TempCustomer.Guid, e.TempCustomer, tranName: tranName);
                            line = 18;

                        }
                        else
                        {
                            // Resend path: the existing registration and its codes are reused, and
                            // the counter still goes up, so resends count toward the limit.
                            line = 19;
                            line = 20;
                            request.LastRequest = DateTime.Now;
                            line = 21;
                            request.RequestCount++;
                            line = 22;
                            var resFinvali = await SentMessage(tmpCus, tempCus!.Guid, e.Connection.DepId, e.Connection.UserId, e.TempCustomer.Mob1);
                            line = 23;

                            res = WebCus.GenerateTempSaveResponse(resFinvali, tempCus!.Guid, tmpCus.ReciveVerificationCode, user.SMSLine);
                            await dic_TempRequests.UpdateTimeAsync(e.TempCustomer.Guid, e.TempCustomer, tranName: tranName);
                            line = 24;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged with the step reached, the department and
                        // the request summary, and the client gets Undefined.
                        WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//DepId:{depId}//Data:{extraData}");
                        res = WebCus.GenerateTempSaveResponse(CusTmpCmtRsp.Undefined, e?.TempCustomer?.Guid ?? Guid.Empty);
                    }
                }
                finally
                {
                    // The reply goes to whichever connection currently holds the request's unique
                    // id; if none does, the reply is dropped.
                    var conn = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (conn != null)
                    {
                        await conn.SendPacketAsync(res);
                    }
                }
            }
        }
        /// <summary>
        /// Tries email first and then SMS, both with SentVerificationCode, and a successful SMS
        /// wins over email. SendEmailVerificationCode as shown always returns false. The result is
        /// therefore SentMsgReciveMobile when the SMS goes out and ErrorSentMsg otherwise, and
        /// Undefined only on an exception.
        /// </summary>
        public static async Task<CusTmpCmtRsp> SentMessage(CustomerRegister tmpCus, Guid CusGuid, short DepId, int UserId, string Mobile)
        {
            using (JaegerMonitor jaegerMonitor = new())
            {
                try
                {
                    var resEmail = await SendEmailVerificationCode(tmpCus.SentVerificationCode, Mobile, DepId, UserId);
                    var res = await SendVerificationCode(tmpCus.SentVerificationCode, Mobile, DepId, UserId);

                    if (res)
                        return CusTmpCmtRsp.SentMsgReciveMobile;
                    else if (resEmail)
                        return CusTmpCmtRsp.SentMsgReciveEmail;
                    else
                        return CusTmpCmtRsp.ErrorSentMsg;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return CusTmpCmtRsp.Undefined;
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// Returns false without sending anything, so SentMessage never reports SentMsgReciveEmail.
        /// </summary>
        private static async Task<bool> SendEmailVerificationCode(string verificationCode, string mobile, short depId, int userId)
        {
            return false;
        }
        /// <summary>
        /// Builds a five-digit code from four random bytes. The unsigned value modulo 89999 lies in
        /// 0..89998, so the result lies in 10000..99998. Example: bytes giving 100000 yield 100000
        /// % 89999 = 10001, plus 10000 = 20001.
        /// </summary>
        private static string GetVerificationCode()
        {
            byte[] bytes = new byte[4];
            random.GetBytes(bytes);
            return (10000 + BitConverter.ToUInt32(bytes, 0) % 89999).ToString();
        }
        /// <summary>
        /// Step two of sign-up: the client sends the Guid and the code it got by SMS. Both pending
        /// entries are removed up front, so a commit can be tried only once whatever its outcome.
        /// The per-IP counter is lowered by one once both entries were found.
        /// </summary>
        public static async Task CustomerInstance_OnTempCommitRequest(object sender, CustomerCommitRequestEventArgs e)
        {
            using (JaegerMonitor jaegerMonitor = new())
            {
                Packet? responsePacket = null;
                try
                {
                    try
                    {
                        LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (short)CustomerClassEnum.TempCommitRequest, true);
                        var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                        // The registration is removed before the pending customer is checked. If
                        // the customer entry turns out to be missing, the registration is already
                        // gone as well.
                        if (!dic_TempRegCus.TryRemove(e.Guid, out CustomerRegister? requestTemp))
                        {
                            responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.NotFound, e.Guid);
                            return;
                        }
                        dic_RegRequests.TryGetValue(requestTemp.Ip, out var tempRequest);
                        if (dic_TempRequests.TryRemove(e.Guid, out var tempCus) == false)
                        {
                            responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.NotFound, e.Guid);
                            return;
                        }
                        // Lowered before the code is compared, so a wrong code also frees a slot
                        // for the IP.
                        if (tempRequest != null)
                            tempRequest.RequestCount--;
                        // Compared with SentVerificationCode, the code that went out by SMS, not
                        // with ReciveVerificationCode.
                        if (requestTemp.SentVerificationCode == e.SmsCode)
                        {
                            // This request's own entry was removed above, so these checks see only
                            // other pending sign-ups. The first clash on mobile, then on exact
                            // username, then on a non-empty email decides the reply, and only
                            // without any clash is the customer saved.
                            if (dic_TempRegCus.GetAll().Count(w => w.Mobile == requestTemp.Mobile) > 0)
                            {
                                responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.ExistsMobile, e.Guid);
                            }
                            else if (dic_TempRegCus.GetAll().Count(w => w.UserName == requestTemp.UserName) > 0)
                            {
                                responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.ExistsUserName, e.Guid);
                            }
                            else if (dic_TempRegCus.GetAll().Count(w => !string.IsNullOrEmpty(w.Email) && w.Email == requestTemp.Email) > 0)
                            {
                                responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.ExistsEmail, e.Guid);
                            }
                            else
                            {
                                // Saved on behalf of the connection the commit came from; any
                                // result other than a true SaveResultStatus is answered with
                                // Undefined.
                                var saveRes = await Initializer.Dal.Cus.SaveAsync("serverHubStandar.ClsCustomer.OnTempCommitRequest", connection, new List<WebCus>(1) { tempCus! });
                                if (saveRes?.FirstOrDefault()?.SaveResultStatus == true)
                                    responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Ok, tempCus!.Guid);
                                else
                                    responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Undefined, e.Guid);
                            }
                        }
                        else
                        {
                            responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.BadVerification, e.Guid);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown here, unlike in the temp save handler. The
                        // finally block still runs and sends responsePacket, which is null if
                        // nothing was set yet.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        responsePacket = WebCus.GenerateCommitResponse(CusTmpCmtRsp.Undefined, e.Guid);
                    }
                }
                finally
                {
                    var conn = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    if (conn != null)
                    {
                        await conn.SendPacketAsync(responsePacket);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing and completes at once.
        /// </summary>
        public async static Task CustomerInstance_OnPasswordRecoveryRequest(object? sender, CustomerPasswordRecoveryRequestEventArgs e)
        {
        }
        /// <summary>
        /// Sends code inside the department's sign-up SMS template from the user's SMSLine. It
        /// returns false when the department has no template, when the mobile fails
        /// WebTafsilNumbers validation, when the filled template is empty, or when the sender
        /// returns an empty result. Every case except the missing department template is logged.
        /// </summary>
        private static async Task<bool> SendVerificationCode(string code, string Mobile, short DepId, int UserId)
        {
            using (JaegerMonitor jaegerMonitor = new())
            {
                try
                {
                    var user = await Initializer.Dal.User.LoadDataAsync(UserId);

                    var dep = await Initializer.Dal.Department.LoadDataAsync(DepId);

                    if (!String.IsNullOrEmpty(dep.SMSTemplate_Singup))
                    {
                        var template = dep.SMSTemplate_Singup;
                        // The placeholder token in the template is replaced by the code.
                        template = template.Replace("[کد]", code);
                        var validationResult1 = new WebTafsilNumbers(Mobile).Mobile;
                        if (validationResult1 == false)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(new Exception($"خطا در ارسال پیامک کد فعال سازی شماره موبایل نامعتبر است . شماره موبایل:{Mobile} کد:{code} شناسه دپارتمان:{DepId} شناسه کاربر:{UserId} متن:{template ?? "Null!!"}"));
                            return false;
                        }
                        if (String.IsNullOrEmpty(template))
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(new Exception($"خطا در ارسال پیامک کد فعال سازی متن پیام خالی است . شماره موبایل:{Mobile} کد:{code} شناسه دپارتمان:{DepId} شناسه کاربر:{UserId} متن:{template ?? "Null!!"}"));
                            return false;
                        }
                        SMSSender sms = new();
                        var res = await sms.SendSmsAsync("YOUR_SMS_API_KEY", template, Mobile, new List<string>() { user.SMSLine });
                        // An empty result array counts as failure, and any non-empty result counts
                        // as sent.
                        if (res.Length < 1)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(new Exception($"خطا در ارسال پیامک کد فعال سازی .کد خطا:{res.FirstOrDefault()}{"\r\n"} شماره موبایل:{Mobile}{"\r\n"} کد:{code}{"\r\n"} شناسه دپارتمان:{DepId}{"\r\n"} شناسه کاربر:{UserId}{"\r\n"} متن:{template ?? "Null!!"}{"\r\n"} Username:{user.PanelUName}{"\r\n"} domain:{user.PanelDomain}{"\r\n"} line:{user.SMSLine}"));
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns true without sending anything.
        /// </summary>
        public static async Task<bool> SendPasswordRecovery(string Password, string UserName, string Mobile, short DepId, int UserId)
        {
            return true;
        }
        /// <summary>
        /// Filters a customer list down to what one accounting-family connection may see and
        /// returns a new list or null. Null comes back when the connection is not accounting
        /// family, when the list is null or empty, or on an exception. Filters run in order: tafsil
        /// group membership, special customers, visitor ownership and finally ServerStatus Ok or
        /// Changed.
        /// </summary>
        public async Task<IEnumerable<WebCus>?> ApplyAccessAsync(IEnumerable<WebCus>? lst, Server.Core.Connection.IClsConnectionData connection)
        {
            using (JaegerMonitor jaegerMonitor = new())
            {
                try
                {
                    if (connection.IsAccountingFamily == false)
                        return null;
                    if (lst == null || lst?.Count() <= 0) return null;
                    var user = await connection.GetUserAsync();
                    var userInfo = await connection.GetUserAccInfoAsync();

                    // For department 908 the credit fields are zeroed on the items of the input
                    // list before any filtering, so the change also reaches items filtered out
                    // later.
                    if (connection.DepId == 908)
                        if (lst != null)
                            foreach (var item in lst)
                                if (item != null)
                                {
                                    item.EtebarCheck = 0;
                                    item.Etebar = 0;
                                }
                    StringBuilder strB = new StringBuilder();
                    int userId = user?.Id ?? 0;
                    strB.AppendLine("#CustomerApplyAccess");
                    strB.AppendLine($"#DepId_{connection?.DepId ?? 0}");
                    strB.AppendLine($"#UserId_{user?.Id ?? 0}");
                    strB.AppendLine("#UserName_" + user?.Name);
                    strB.AppendLine($"CountBefore:{lst?.Count() ?? 0}");
                    // Applied only when the user has a non-empty tafsil group list; a customer
                    // passes if its TafsilLevel equals any entry.
                    if (userInfo?.UserAccess?.TafsilGroupList?.Count > 0)
                    {
                        strB.AppendLine($"TafsilLevelFilter countTafsil:{userInfo?.UserAccess?.TafsilGroupList?.Count ?? 0}");
                        lst = lst?.Where(e => userInfo.UserAccess.TafsilGroupList.Any(e2 => e2.Equals(e.TafsilLevel))).ToList();
                        strB.AppendLine($"CountAfterTafsilLevelFilter:{lst?.Count() ?? 0}////Enables:{lst?.Count(p => p.Status) ?? 0}");
                    }
                    // Only an explicit false removes special customers, because a null access
                    // object makes the comparison false and leaves them in.
                    if (userInfo?.UserAccess?.Customers?.Customer_DastrasiBeAshkhaseKhas == false)
                    {
                        lst = lst?.Where(e => e.Special == false)?.ToList();
                        strB.AppendLine($"CountAfterSpecialFilter:{lst?.Count() ?? 0}");
                    }
                    // Likewise only an explicit false limits the list to customers whose
                    // VisitorGuid equals the user's.
                    if (userInfo?.AllVisitorAccess == false)
                    {
                        lst = lst?.Where(e => e.VisitorGuid == userInfo.VisitorGuid)?.ToList();
                        strB.AppendLine($"CountAfterVisitor:{lst?.Count() ?? 0}");
                    }
                    // Customers in any other server state are never handed to the client.
                    lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Ok || p.ServerStatus == ServerStatusForClient.Changed)?.ToList();
                    strB.AppendLine($"تعداد اشخاص ارسال شده:{lst?.Count() ?? 0}//اشخاص فعال:{lst?.Count(p => p.Status) ?? 0}");

                    return lst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Relays a read response from the accounting connection to every other connection of the
        /// same department, and other sources are logged as unsupported. Each send runs on Task.Run
        /// without waiting, so the handler returns at once and send failures are not seen here.
        /// </summary>
        public Task WebCus_OnReadResponse(object sender, ConnectionEventArgs<WebCus> e)
        {
            try
            {
                LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (short)CustomerClassEnum.ReadResponse, true);
                if (e.Connection.Source != ENSource.Accounting)
                    throw new Exception($"Source({e.Connection.Source}) not supported!");

                var adversary = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p.Source != ENSource.Accounting);
                if (adversary != null && adversary.Any())
                {
                    foreach (var connection in adversary)
                    {
                        Task.Run(() => connection.SendPacketAsync(WebCus.GenerateReadResponse(e.ConnectionData, 0, false)));
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Runs the inner save handler with a 30-second limit, and Task.WhenAny does not stop the
        /// slower task. On timeout the save keeps going and only a log entry is written, holding
        /// the step trace in sb and the request as JSON. If the connection token is cancelled
        /// first, the delay ends as cancelled, WhenAny returns it and the same timeout log is
        /// written.
        /// </summary>
        public async Task CustomerInstance_OnSaveRequest(object? sender, ConnectionEventArgs<WebCus> e)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                short depId = e?.Connection?.DepId ?? -1;

                ENSource source = e?.Connection?.Source ?? default(ENSource);

                int user = e?.Connection?.UserId ?? -1;
                var timeout = Task.Delay(30000, e.Connection.cancellationToken);

                var t = await Task.WhenAny(timeout, CustomerInstance_OnSaveRequest_(sender, e, sb));

                if (t == timeout)
                {
                    Log.Error("TimedOut!\r\n" +
                        $"depId:{e?.Connection?.DepId ?? -1}\r\n" +
                        $"source:{source}\r\n" +
                        $"user:{user}\r\n" +
                        $"sb:{sb}\r\n" +
                        $"Data:" +
                        Json.ToStringJson(e));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Saves customers pushed by a client and routes the result. It first cleans duplicates for
        /// older clients, then maps title and group ids, and then saves. The sender gets its reply
        /// once PacketManager reports the packet done. Requests from other sources then go on to
        /// the department's accounting connection, while saves from accounting are pushed to the
        /// other accounting-family connections. sb records each step for the caller's timeout log.
        /// </summary>
        private async Task CustomerInstance_OnSaveRequest_(object? sender, ConnectionEventArgs<WebCus>? e, StringBuilder sb)
        {
            var cancellationToken = e.Connection.cancellationToken;
            int line = 0;
            // An empty or missing batch returns without any reply.
            if (e?.ConnectionData == null || e?.ConnectionData?.Count <= 0)
                return;
            IEnumerable<SaveResponse>? ret = new List<SaveResponse>();
            line = 1;
            using (JaegerMonitor jaegerMonitor = new())
            {
                jaegerMonitor.SetTag("CountOfList", e?.ConnectionData?.Count ?? -1);
                jaegerMonitor.SetTag("SourceOfClient", (e?.Connection?.Source ?? default(ENSource)).ToString());
                short depIdOnStart = e?.Connection?.DepId ?? -1;
                try
                {
                    sb.AppendLine("CustomerInstance_OnSaveRequest_...");
                    // Runs before the save and edits e.ConnectionData in place; its returned info
                    // is not checked here.
                    await FixDuplicateErrorForOldClientsAsync(e, sb);
                    sb.AppendLine("FixDuplicateErrorForOldClientsAsync has been finished!");
                    LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Customer, (short)CustomerClassEnum.SaveRequest, true);
                    sb.AppendLine($"line:{line}");
                    if (!(e?.ConnectionData?.Any() ?? false))
                        throw new Exception("Connection contains no element");
                    var conn = ConnectionManager.GetConnection(e.ConnectionUniqueId);


                    line = 2;
                    sb.AppendLine($"line:{line}");
                    e?.Connection?.cancellationToken.ThrowIfCancellationRequested();

                    line = 3;
                    sb.AppendLine($"line:{line}");
                    // A connection without a department id ends silently through the cancellation
                    // catch, and no reply is sent.
                    if ((e?.Connection?.DepId ?? 0) <= 0)
                        throw new OperationCanceledException();

                    line = 4;
                    sb.AppendLine($"line:{line}");
                    // Title and group ids are resolved from their Guids only for non-accounting
                    // sources, one customer at a time.
                    if (e.Connection.Source != ENSource.Accounting && e.ConnectionData?.Count > 0)
                    {
                        foreach (var cus in e.ConnectionData)
                        {
                            await Fix(e.Connection.DepId, cus);
                        }
                    }

                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    line = 50;
                    sb.AppendLine($"line:{line}");

                    cancellationToken.ThrowIfCancellationRequested();

                    line = 51;
                    ret = await Initializer.Dal.Cus.SaveAsync("serverHubStandar.ClsCustomer.OnSaveRequest", conn, e.ConnectionData);
                    line = 52;

                    sb.AppendLine("✅✅#Save_Successfully");
                    line = 53;
                    if (ret == null)
                    {
                        line = 54;
                        throw new NullReferenceException("ret");
                    }
                    line = 55;
                    // Each response is tagged with the request's partition id before it is sent
                    // back.
                    foreach (SaveResponse saveResponse in ret)
                    {
                        line = 56;
                        e.Connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 57;
                        saveResponse.PartitionId = e.PartitionId;
                    }
                    line = 6;
                    sb.AppendLine($"line:{line}");
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();

                    // PacketManager is told this part succeeded, given the part number, part count
                    // and reference id, and the save response is sent only when it returns true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        e.Connection.cancellationToken.ThrowIfCancellationRequested();
                        line = 7;
                        sb.AppendLine($"line:{line}");
                        var rightConn = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                        line = 8;
                        sb.AppendLine($"line:{line}");
                        if (rightConn != null)
                        {
                            await rightConn.SendPacketAsync(WebCus.GenerateSaveResponse(ret), cancellationToken: e.Connection.cancellationToken);
                        }
                        line = 9;
                        sb.AppendLine($"line:{line}");
                        rightConn = null;
                    }

                    // A save from a client is forwarded, without waiting, as a save request to the
                    // department's accounting connection when one is open. If there is none,
                    // nothing is queued here; SendNotDelivered sends customers that the delivery
                    // status store lists as not sent.
                    if (e.Connection.Source != ENSource.Accounting)
                    {
                        line = 10;
                        sb.AppendLine($"line:{line}");
                        var accConnection = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                        line = 110;
                        sb.AppendLine($"line:{line}");
                        if (!(accConnection?.IsDisposed ?? true))
                        {
                            line = 113;
                            sb.AppendLine($"line:{line}");
                            e.Connection.cancellationToken.ThrowIfCancellationRequested();
                            line = 114;
                            sb.AppendLine($"line:{line}");
                            _ = accConnection.SendPacketAsync(WebCus.GenerateSaveRequest(e.ConnectionData, 0), cancellationToken: e.Connection.cancellationToken);
                        }
                        else
                        {
                            line = 1150;
                            sb.AppendLine($"line:{line}");
                            if ((conn?.DepId ?? -1) == 3)
                            {
                                line = 1151;
                                sb.AppendLine($"line:{line}");
                                line = 1152;
                                sb.AppendLine($"line:{line}");
                            }
                            line = 1153;
                            sb.AppendLine($"line:{line}");
                        }


                        line = 12;
                        sb.AppendLine($"line:{line}");

                        accConnection = null;
                    }


                    line = 15;
                    sb.AppendLine($"line:{line}");
                    // A save from accounting is pushed as a read response to each live
                    // accounting-family connection that is not itself accounting. Clients below
                    // version 10, other than Sample_App_1, first get the list through
                    // ApplyAccessAsync, and if nothing is left they get no packet.
                    if (e.Connection.Source == ENSource.Accounting)
                    {
                        var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p != null && p.IsDisposed == false && p.IsAccountingFamily && p.Source != ENSource.Accounting);
                        if (!(connections?.Any() ?? false))
                            return;
                        foreach (var item in connections)
                        {
                            if (item?.IsDisposed ?? true)
                                continue;
                            line = 17;
                            sb.AppendLine($"line:{line}");
                            IEnumerable<WebCus>? c = e.ConnectionData;
                            if (item.ClientVersion < 10 && item.Source != ENSource.Sample_App_1)
                                c = await CusInstance.ApplyAccessAsync(c, item);
                            if (c != null && c.Any())
                                _ = item.SendPacketAsync(WebCus.GenerateReadResponse(c, 0, false), Priority.High, 0, item.cancellationToken);
                            line = 18;
                            sb.AppendLine($"line:{line}");

                            c = null;
                        }
                    }
                    conn = null;
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception dal)
                {
                    sb.Append($"DepID:{e?.Connection?.DepId ?? -1}");
                    sb.AppendLine($"❌❌❌Exception=>{dal.Message}");
                    if (dal.InnerException != null)
                        sb.Append($"❌❌❌InnerException=>{dal.InnerException.Message}");
                    if (dal.InnerException?.InnerException != null)
                        sb.Append($"❌❌❌InnerInnerException=>{dal.InnerException.InnerException.Message}");

                    // On failure a SaveResponse with SaveResultStatus false is added to whatever
                    // responses exist, and PacketManager is told the part failed. The sender then
                    // gets the save response without waiting for the send.
                    ret = ret.Append(new SaveResponse() { SaveResultStatus = false });

                    InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                    var rightConn = ConnectionManager.GetConnection(e.ConnectionUniqueId);

                    if (rightConn != null)
                        _ = rightConn.SendPacketAsync(WebCus.GenerateSaveResponse(ret));
                    WebErrorLog.ErrorLogInstance.StartLog(dal, $"Line:{line}\r\nDepIdOnStart:{depIdOnStart}\r\nCurrentDepId:{e?.Connection?.DepId ?? -1}\r\nIsNull:{e?.Connection == null}\r\nIsDisposed:{e?.Connection?.IsDisposed ?? true}\r\nTokenCancell:{e?.Connection?.cancellationToken.IsCancellationRequested ?? true}\r\nsb:{sb}");
                    rightConn = null;
                }
            }
        }

        /// <summary>
        /// Edits batches from clients below version 12, other than MobileCustomerCommercial and
        /// Sample_App_1. Against stored data it blanks a username held by another customer and
        /// renames an email held by another customer. Within the batch it keeps only the last entry
        /// of each duplicated username or email. Errors are logged and stored in the returned info,
        /// and the local trace is always appended to sbTotal.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> FixDuplicateErrorForOldClientsAsync(ConnectionEventArgs<WebCus> data, StringBuilder sbTotal)
        {
            using (JaegerMonitor jeagerMonitor = new())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                StringBuilder sb = new StringBuilder();
                try
                {
                    sb.AppendLine($"#DepId_{data.Connection.DepId}");
                    if (!data?.ConnectionData?.Any() ?? true)
                        return ret;

                    if (data.Connection.Source == ENSource.MobileCustomerCommercial || data.Connection.Source == ENSource.Sample_App_1)
                        return ret;


                    if (data.Connection.ClientVersion >= 12)
                        return ret;

                    short depId = data.Connection.DepId;
                    foreach (var cus in data.ConnectionData!)
                    {
                        if (cus == null)
                            continue;
                        // An empty Email is filled from RSTR9 and the case is logged as an error.
                        if (string.IsNullOrEmpty(cus.Email) && !string.IsNullOrEmpty(cus.RSTR9))
                        {
                            cus.Email = cus.RSTR9;
                            Log.Error("❌❌❌❌❌❌❌❌❌❌❌❌\r\n" +
                                "❌❌❌❌❌❌❌❌❌❌❌❌\r\n" +
                                "❌❌❌❌❌❌❌❌❌❌❌❌\r\n" +
                                "cus.Email : " + cus.Email +
                                "\r\ncus.Rstr9 : " + cus.RSTR9 +
                                "\r\nفیلد ایمیل برای این شخص درست پر نشده است !!!!");
                        }

                        sb.AppendLine($"#Guid: #{cus.Guid}\r\n" +
                            "#Email: #" + cus.Email);
                        // Cancellation stops the loop and returns info marked as cancelled,
                        // leaving the rest of the batch unchanged.
                        if (data?.Connection?.cancellationToken.IsCancellationRequested ?? true)
                            return ret.AddErrorTokenIsCancelled();

                        // The stored copy with the same Guid. A username or email equal to the
                        // stored one, ignoring case, needs no lookup for other owners.
                        var userDb = await Initializer.Dal.Cus.GetAsync(data.Connection.DepId, cus.Guid);
                        if (!string.IsNullOrEmpty(cus.User))
                        {
                            if ((userDb?.User?.ToLower() ?? "") != (cus.User?.ToLower() ?? ""))
                            {
                                var cusDbCheck = Initializer.Dal.Cus.LoadData(depId, cus.User, "", "", null);
                                // Another customer with a different Guid already holds this
                                // username in the department, so the incoming username is blanked.
                                if (cusDbCheck != null && cusDbCheck.Guid != cus.Guid)
                                {
                                    sb.AppendLine($"UserConfilict\r\nGuid:{cus.Guid}\r\nConfilictedGuid:{cusDbCheck.Guid}\r\nUser:{cus.User}");
                                    cus.User = "";
                                }
                            }
                        }

                        sb.AppendLine($"x100/ #ExistsEmail_{userDb?.Email} / ExistsIsNull:{userDb == null}");

                        sb.AppendLine($"x200/ #CusEmail_{cus?.Email} / CusIsNull:{cus == null} / CusEmailIsNull:{string.IsNullOrEmpty(cus.Email)}");

                        if (data?.Connection?.cancellationToken.IsCancellationRequested ?? true)
                            return ret.AddErrorTokenIsCancelled();
                        if (!string.IsNullOrEmpty(cus.Email))
                        {
                            if ((userDb?.Email?.ToLower() ?? "") != (cus?.Email?.ToLower() ?? ""))
                            {
                                var cusDbCheck = Initializer.Dal.Cus.LoadData(depId, "", "", cus.Email, null);
                                sb.AppendLine($"x5/ #SearchByEmail_{cusDbCheck?.Email}");

                                if (cusDbCheck != null && cusDbCheck.Guid != cus.Guid)
                                {
                                    sb.AppendLine($"EMailConfilict\r\nGuid:{cus.Guid}\r\nConfilictedGuid:{cusDbCheck.Guid}\r\nEMail:{cus.Email}");
                                    // The email is kept but made distinct with an R_ prefix and a
                                    // random number, and then mirrored into RSTR9. Example: with
                                    // Next() returning 12345, the email becomes R_12345_ followed
                                    // by the old address.
                                    cus.Email = $"R_{new Random().Next()}_{cus?.Email ?? "x@noreply.example"}";
                                    cus.RSTR9 = cus.Email;
                                }
                            }
                        }
                    }
                    sb.AppendLine($"FixDuplicate/Line:1");

                    // Grouping is case-insensitive on username. Null usernames fall into the
                    // empty-string group, which the loop below leaves alone because its count
                    // skips empty names.
                    var cusRepeats = data!.ConnectionData!
                      .GroupBy(p => p.User?.ToLower() ?? "")
                      .Select(group => new { UserName = group.Key, Count = group.Count() })
                      .Where(p => p.Count > 1);

                    sb.AppendLine($"FixDuplicate/Line:2");

                    int k = 0;
                    foreach (var duplicateItem in cusRepeats)
                    {
                        // Blanks the first matching entry until only one remains. Example: Ali,
                        // ali and ALI form group ali of 3, so the first two are blanked, ALI stays
                        // and k ends at 2. k is not reset between groups, so more than 100
                        // blankings across all username groups throw.
                        while (data!.ConnectionData.Count(p => !string.IsNullOrEmpty(p.User) && p.User.ToLower() == duplicateItem.UserName) > 1)
                        {
                            k++;
                            if (k > 100)
                                throw new Exception($"index({k}) out of range!");
                            WebCus? cus = data!.ConnectionData.First(p => !string.IsNullOrEmpty(p.User) && p.User.ToLower() == duplicateItem.UserName);
                            cus.User = "";
                        }
                    }

                    sb.AppendLine($"FixDuplicate/Line:5");

                    var cusRepeats1 = data!.ConnectionData!
                        .GroupBy(p => p.Email?.ToLower() ?? "")
                        .Select(group => new { EMail = group.Key, Count = group.Count() })
                        .Where(p => p.Count > 1);
                    // Reset here, so emails get their own limit of 100 blankings.
                    k = 0;
                    foreach (var duplicateItem in cusRepeats1)
                    {
                        while (data!.ConnectionData.Count(p => !string.IsNullOrEmpty(p.Email) && (p?.Email?.ToLower() ?? "") == duplicateItem.EMail) > 1)
                        {
                            k++;
                            if (k > 100)
                                throw new Exception($"index1({k}) out of range!");
                            WebCus? cus = data!.ConnectionData.First(p => !string.IsNullOrEmpty(p.Email) && (p?.Email?.ToLower() ?? "") == duplicateItem.EMail);
                            // Email and RSTR9 are both cleared, keeping them in step with the
                            // RSTR9 copy made earlier.
                            cus.Email = "";
                            cus.RSTR9 = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"❌Exception:{ex.Message}");
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    sb.AppendLine("ClsCus.FixDuplicate ha been finished!");
                    sbTotal.AppendLine(sb.ToString());
                }
                return ret;
            }
        }
        /// <summary>
        /// Replaces the incoming title and group references with the department's local ids. A Guid
        /// that is set but not found gives id 0, and an empty Guid leaves the field unchanged.
        /// Errors are logged and the customer is then saved as it is.
        /// </summary>
        private async Task Fix(short depId, WebCus webCus)
        {
            using (JaegerMonitor jeagerMonitor = new())
            {
                try
                {
                    if (webCus.TitleGuid != Guid.Empty)
                    {
                        var title = await Initializer.Dal.CusTitle.GetAsync(depId, webCus.TitleGuid);
                        webCus.Title = title?.Id ?? 0;
                    }
                    if (webCus.GroupGuid != Guid.Empty)
                        webCus.IdGroup = Initializer.Dal.CusGroup.Get(depId, webCus.GroupGuid)?.Id ?? 0;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"{webCus}");
                }
            }
        }

        /// <summary>
        /// Brings one client up to date with customers. Clients below version 10, other than
        /// Sample_App_1, that are flagged for a customer reset first get the full list of visible
        /// Guids and ids and must confirm. Pending partitions are then synced in rounds until a
        /// fresh query yields no partition not already handled. A sync-done response is started in
        /// finally on every path, including errors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel, StringBuilder sb)
        {
            using (JaegerMonitor jeager = new(nameof(Sync2Client), "", 300000))
            {
                jeager.SetTag("Source", PacketParser.Utilities.GetDisplay(connection?.Source ?? default(ENSource)));
                jeager.SetTag("HashId", connection?.HashId ?? -1);
                jeager.SetTag("DepId", connection?.DepId ?? -1);
                jeager.SetTag("UserName", connection?.Username ?? "");
                ReturnedSaveFuncInfo ret = new();
                int line = 0;
                try
                {
                    line = 1;
                    if ((connection?.IsDisposed ?? true) || connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    var syncInfo = await connection.GetSyncInfoAsync();
                    if (connection.ClientVersion < 10 && syncInfo?.CustomerReset == true && connection.Source != ENSource.Sample_App_1)
                    {

                        line = 2;
                        // Loads all of the department's customers, from a 1900 cut-off, then
                        // filters them with ApplyAccessAsync for this connection.
                        var customers = Initializer.Dal.Cus.GetAll(connection.DepId, new DateTime(1900, 1, 1), connection.cancellationToken);

                        line = 3;
                        customers = await CusInstance.ApplyAccessAsync(customers, connection);

                        line = 4;
                        List<SyncResetItem> resetCodes = new();

                        line = 5;
                        if (customers?.Count() > 0)
                            foreach (var customer in customers)
                                resetCodes.Add(new SyncResetItem() { Guid = customer.Guid, Id = customer.Id });

                        line = 10;
                        // The waiter is created before the reset packet is sent, so it already
                        // exists when the client answers, and sync is marked done only when the
                        // client confirmed.
                        var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.Customer, 300000, connection.cancellationToken);
                        line = 11;
                        _ = connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.Customer, resetCodes));
                        line = 12;
                        var syncDone = await waiter.WaitForSyncDonePacket();

                        if (syncDone)
                            await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.Customer, connection.cancellationToken);

                        line = 15;
                        customers = null;
                        resetCodes = null;

                        waiter = null;
                    }

                    line = 16;
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    line = 17;
                    var totalPartitions = new List<int>();

                    line = 18;
                    List<Int32>? partitions = Initializer.Dal.Cus.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                    line = 19;
                    if (partitions?.Any() ?? false)
                    {
                        totalPartitions.AddRange(partitions);
                        line = 20;
                        // Each round syncs the current partitions, then asks again and keeps only
                        // ids never seen. Example: the first query gives [1,2]. After syncing, the
                        // query returns [2,3], so the next round syncs only 3. If it then returns
                        // [2,3] again, nothing is new and the loop ends, and partitions still
                        // pending are not retried within this call.
                        do
                        {
                            if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            else
                            {
                                line = 21;
                                await SyncPartitionsAsync(partitions, connection, maxParalel);


                                line = 22;
                                partitions = Initializer.Dal.Cus.GetPartitions(connection.DepId, connection.HashId, connection.cancellationToken);
                                line = 23;
                                if (partitions != null && partitions.Any())
                                {
                                    partitions = partitions.Where(x => !totalPartitions.Contains(x)).ToList();
                                    totalPartitions.AddRange(partitions);
                                }
                                line = 24;
                            }
                        } while (partitions?.Any() ?? false);
                    }

                    line = 25;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Started without awaiting, whether or not the sync succeeded.
                    ClsSync.SendSyncDoneResponseAsync(connection!.cancellationToken, connection, null);

                    sb.AppendLine($"CustomerSyncResult:{!ret.HasError}");
                }
                return ret;
            }
        }
        /// <summary>
        /// Runs SyncPartitionAsync for each partition with at most maxParalel running at once. At
        /// the limit it waits for one to finish, records its result and removes it before starting
        /// the next. Example: limit 2 with partitions 1,2,3 starts 1 and 2, waits for either, then
        /// starts 3 and finally awaits the rest. Sample_App_1 always gets a limit of 1, and a limit
        /// of 0 or less also runs one at a time.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionsAsync(IEnumerable<int> partitions, ClsConnectionData connection, short maxParalel)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (connection.Source == ENSource.Sample_App_1)
                    maxParalel = 1;
                if ((partitions?.Count() ?? 0) <= 0)
                    return ret.AddInformation("partitions is null or empty!");
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();

                foreach (int partition in partitions)
                {
                    tasks.Add(SyncPartitionAsync(
                        partition, connection));

                    if (tasks.Count >= maxParalel)
                    {
                        var t = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await t);
                        tasks.Remove(t);
                    }
                }
                ret.AddReturnedValue(await Task.WhenAll(tasks));

                // Cancellation or disposal during the run is reported even when every partition
                // returned normally.
                if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    ret.AddErrorTokenIsCancelled("connection is disposed or token is canceled!");
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Syncs a single partition. It loads the partition's customers and sends deletes for items
        /// an old client may no longer see. The rest go out as a read response, then it waits for
        /// the client's sync-done packet and records the partition as synced. Empty partitions,
        /// before or after filtering, are recorded as synced at once.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SyncPartitionAsync(int partition, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            int line = 0;
            try
            {
                line = 1;
                // Taken before the data is loaded and passed to every SaveSyncedAsync call in this
                // method.
                DateTime issueDate = DateTime.Now;

                if (connection?.IsDisposed ?? true)
                    return ret.AddError("disposed");

                var syncInfo = await connection.GetSyncInfoAsync();

                IEnumerable<WebCus>? lst = Initializer.Dal.Cus.GetAll(connection.DepId, connection.HashId, partition, connection.cancellationToken);
                line = 10;
                connection.cancellationToken.ThrowIfCancellationRequested();
                line = 15;
                if (lst?.Any() != true)
                {
                    line = 20;
                    await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Customer, issueDate, connection);
                    line = 21;
                    return ret.AddInformation($"there is no data on partition({partition})");
                }
                line = 250;
                IEnumerable<WebCus>? unAccessLst = lst;
                var customers = lst;
                line = 251;
                // Old clients get the access filter, while newer clients and Sample_App_1 only get
                // the server-status filter here.
                if (connection.ClientVersion < 10 && connection.Source != ENSource.Sample_App_1)
                {
                    customers = await CusInstance.ApplyAccessAsync(lst, connection);
                }
                else
                {
                    customers = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Changed || p.ServerStatus == ServerStatusForClient.Ok);
                }
                line = 254;
                // For old clients unAccessLst becomes the loaded items the filter removed. If
                // ApplyAccessAsync returned null, unAccessLst stays the full loaded list, and for
                // newer clients it is not used further.
                if (customers != null && connection.ClientVersion < 10)
                    unAccessLst = lst?.Except(customers).ToList();
                line = 255;
                if (connection.ClientVersion < 10 && (unAccessLst?.Count() ?? 0) > 0)
                {
                    line = 31;
                    if (connection?.IsDisposed ?? true)
                    {
                        line = 32;
                        ret.AddReturnedValue(ReturnedState.OperationCanceledException, $"disposed");
                        return ret;
                    }

                    line = 35;
                    if ((connection?.IsDisposed ?? true) || (connection?.cancellationToken.IsCancellationRequested ?? true))
                        return ret.AddErrorTokenIsCancelled();

                    // Only removed items whose ResetTime is later than syncInfo.Customer, and
                    // which are still Ok or Changed, are deleted on the client.
                    unAccessLst = unAccessLst?.Where(x => x.ResetTime > syncInfo.Customer && (x.ServerStatus == ServerStatusForClient.Changed || x.ServerStatus == ServerStatusForClient.Ok)).ToList();

                    line = 40;
                    if ((unAccessLst?.Count() ?? 0) > 0)
                    {
                        line = 41;
                        // Sample_App_1 gets 1800000 instead of 300000 as the waiter limit and
                        // receives whole records in the delete request, while other clients
                        // receive only Guids.
                        var waiterForDelete = new GetDeleteResponsePacket(connection.HashId, partition, connection.Source == ENSource.Sample_App_1 ? 1800000 : 300000, connection.cancellationToken, EntityPart.Customer);
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        if (connection.Source == ENSource.Sample_App_1)
                            _ = connection.SendPacketAsync(WebCus.GenerateDeleteRequest(unAccessLst!, partition), Priority.High, partition, connection.cancellationToken);
                        else
                            _ = connection.SendPacketAsync(WebCus.GenerateDeleteRequest(unAccessLst!.Select(p => p.Guid), partition), Priority.High, partition, connection.cancellationToken);
                        var waiterForDeleteResult = await waiterForDelete.WaitForDeleteDonePacket();
                        line = 50;
                        // A failed delete wait aborts the partition only when ResetTimeFlag is
                        // true; otherwise the sync goes on to send the visible customers.
                        if (false == waiterForDeleteResult)
                            if (Initializer.Dal.ResetTimeFlag == true)
                            {
                                return ret.AddError($"waiterForDeleteResult:{waiterForDeleteResult}" +
                                    $"\r\nResetTimeFlag:{Initializer.Dal.ResetTimeFlag}" +
                                    $"\r\nSource:{connection.Source}");

                            }
                        line = 55;
                        waiterForDelete = null;
                    }
                    line = 60;
                }
                line = 65;
                if (!(customers?.Any() ?? false))
                {
                    line = 70;
                    await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Customer, issueDate, connection);
                    line = 71;
                    return ret.AddInformation($"After apply access!!! there is no data on partition({partition})");
                }
                line = 75;
                // Built before the read response goes out. A failed wait returns an error, and the
                // partition is then not recorded as synced.
                var waiter = new SyncDoneWaiter(connection.HashId, partition, EntityPart.Customer, connection.Source == ENSource.Sample_App_1 ? 1800000 : 300000, connection.cancellationToken);
                line = 80;
                _ = connection.SendPacketAsync(WebCus.GenerateReadResponse(customers, partition, true), Priority.High, partition, connection.cancellationToken);
                line = 85;
                var waiterResult = await waiter.WaitForSyncDonePacket();
                if (waiterResult == false)
                    return ret.AddError("WaitForSyncDonePacket failed!");
                line = 90;
                connection.cancellationToken.ThrowIfCancellationRequested();
                line = 91;
                var saveSyncRes = ret;
                saveSyncRes.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.Customer, issueDate, connection));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"#Line_{line}\r\nSource:{connection?.Source}\r\n{Json.ToStringJson(connection)}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// سعی در ارسال مشتریانی که هنوز به حسابداری ارسال نشده اند
        /// </summary>
        /// <returns><see cref="ReturnedSaveFuncInfo"/></returns>
        public async Task<ReturnedSaveFuncInfo> SendNotDelivered(StringBuilder sb, ClsConnectionData connection, string ConnectionUniqueId, short maxParalelTask = 5)
        {
            // Looks up each Guid listed as not sent for this department and sends the customer
            // over connection, with at most maxParalelTask sends awaiting replies at once. Guids
            // whose customer no longer loads are skipped. The count, or -1 when the list is null,
            // is written to sb first.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor jaegerMonitor = new())
            {
                try
                {
                    List<Guid>? lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Customer, connection.cancellationToken);
                    sb.AppendLine($"تعداد اشخاص جهت ارسال به کانکشن حسابداری: {lst?.Count ?? -1}");
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    if (!lst?.Any() ?? true)
                        return ret.AddInformation("شخصی برای سینک با حسابداری وجود ندارد.");

                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    foreach (var guid in lst!)
                    {
                        connection.cancellationToken.ThrowIfCancellationRequested();
                        var customer = Initializer.Dal.Cus.LoadData(connection.DepId, guid);
                        if (customer == null)
                            continue;
                        tasks.Add(SendCustomerAsync(sb, customer, connection));
                        if (tasks.Count >= maxParalelTask)
                        {
                            var t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Sends one customer as a save request, and the waiter is given 30000 as its limit. The
        /// waiter is built before the packet goes out, so it exists before any reply. The outcome
        /// is written to sb as a success or failure line.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendCustomerAsync(StringBuilder sb, WebCus cus, ClsConnectionData connection)
        {
            using (JaegerMonitor jaegerMonitor = new())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    CustomerSaveWaiter waiter = new CustomerSaveWaiter(connection.Context, cus.Guid, connection.cancellationToken, 30000);
                    _ = connection.SendPacketAsync(WebCus.GenerateSaveRequest(new List<WebCus> { cus }, 0), Priority.Medium);
                    // t1 is the same object as ret, so the waiter result lands in ret and decides
                    // the line written in finally.
                    var t1 = ret;
                    var waiterResult = await waiter.WaitForSaveResponse("CustomerNotSent=>GenerateSaveRequest\r\n" +
                        $"Guid:{cus?.Guid}\r\n" +
                        $"Name:{cus?.Name} Family:{cus?.Family}\r\n" +
                        $"#DepId{connection?.DepId ?? -1} {(connection?.DepName == null ? null : PacketParser.Text.FixForTelegram(connection.DepName, "_"))}\r\n" +
                        $"#HashId{connection?.HashId}\r\n" +
                        $"#Source:{(connection == null ? null : PacketParser.Utilities.GetTelegramDisplay(connection.Source))}");

                    t1.AddReturnedValue(waiterResult);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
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
        /// Sends the customers named in guids to an accounting connection of version 10 or above.
        /// Each customer goes after its group and title when those are Ok or Changed. Customer
        /// sends overlap up to maxParalelTasks, while group and title sends are awaited one at a
        /// time. The timeout token ends the method at once and returns what was collected, without
        /// waiting for customer sends still running.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SendCustomerIfNotDeliveredToAccAsync(ClsConnectionData accountingConnection, short maxParalelTasks, List<Guid?> guids, CancellationToken timeOutToken)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                if ((accountingConnection?.IsDisposed ?? true) || accountingConnection.ClientVersion < 10)
                    return ret;
                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                line = 1;
                if (!(guids?.Any() ?? false))
                    return ret;
                line = 2;
                foreach (var localGuid in guids)
                {
                    if ((timeOutToken.IsCancellationRequested))
                        return ret;
                    // A null Guid maps to Guid.Empty, and that stops all remaining Guids rather
                    // than skipping one.
                    var guid = localGuid ?? Guid.Empty;
                    if (guid == Guid.Empty)
                        return ret;
                    line = 50;
                    if (accountingConnection?.IsDisposed ?? true)
                        throw new Exception("AccountingConnection is disposed!");

                    line = 51;
                    // A Guid with no stored customer is passed over without error.
                    var cus = await Initializer.Dal.Cus.GetAsync(accountingConnection.DepId, localGuid.Value);
                    if ((timeOutToken.IsCancellationRequested))
                        return ret;
                    if (cus != null)
                    {
                        line = 7;
                        var cusGroup = Initializer.Dal.CusGroup.Get(accountingConnection.DepId, cus.GroupGuid);
                        if (cusGroup?.ServerStatus == ServerStatusForClient.Changed || cusGroup?.ServerStatus == ServerStatusForClient.Ok)
                        {
                            if ((timeOutToken.IsCancellationRequested))
                                return ret;

                            line = 10;
                            var groupRes = await ClsCusGroup.CusGroupInstance.SendGroupAsync(cusGroup, accountingConnection);
                            ret.AddReturnedValue(groupRes);
                        }
                        if ((timeOutToken.IsCancellationRequested))
                            return ret;
                        line = 11;
                        var resultTitle = await Initializer.Dal.CusTitle.GetAsync(accountingConnection.DepId, cus.TitleGuid);
                        line = 12;
                        if (resultTitle?.ServerStatus == ServerStatusForClient.Changed || resultTitle?.ServerStatus == ServerStatusForClient.Ok)
                        {
                            if ((timeOutToken.IsCancellationRequested))
                                return ret;
                            line = 15;
                            var titleRes = await ClsCusTitle.CusTitleInstance.SendTitleAsync(resultTitle, accountingConnection);
                            ret.AddReturnedValue(titleRes);
                        }

                        if ((timeOutToken.IsCancellationRequested))
                            return ret;
                        line = 16;
                        // Throws if any error has been collected so far, including from earlier
                        // customers. The catch then logs it and ends the whole method.
                        ret.throwExceptionIfError();

                        line = 17;
                        if (cus.ServerStatus == ServerStatusForClient.Changed || cus.ServerStatus == ServerStatusForClient.Ok)
                        {
                            if ((timeOutToken.IsCancellationRequested))
                                return ret;
                            line = 20;
                            // Only customers still Ok or Changed are sent; a fresh StringBuilder
                            // takes the per-customer trace.
                            tasks.Add(CusInstance.SendCustomerAsync(new StringBuilder(), cus, accountingConnection));
                            line = 21;
                            if (tasks.Count >= maxParalelTasks)
                            {
                                line = 22;
                                var t = await Task.WhenAny(tasks);
                                if ((timeOutToken.IsCancellationRequested))
                                    return ret;
                                line = 23;
                                ret.AddReturnedValue(await t);
                                line = 24;
                                tasks.Remove(t);
                                line = 25;
                            }
                        }
                    }
                }

                if ((timeOutToken.IsCancellationRequested))
                    return ret;

                line = 30;
                // Collects the results of the customer sends still running when the loop ends
                // normally.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (Exception ex)
            {
                // Logged only while the connection is still open, and the error is recorded in ret
                // either way.
                if (accountingConnection?.IsDisposed == false)
                    WebErrorLog.Instance.StartLog(ex, $"Line:{line}//DepId:{accountingConnection?.DepId ?? -1}//Version:{accountingConnection?.ClientVersion ?? -1}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
