/*
 * Handles file-info packets for a department's connections. The save, write, delete and commit
 * handlers each mark the packet as processed, call the data layer under Initializer.Dal, and reply
 * to the sender after looking up its connection again by unique id in ConnectionManager.
 * UpdateEntitiesAsync runs beside several handlers and re-saves the product, product group or
 * customer a file belongs to, with a fresh Modified time. Commits are relayed to other connections
 * of the department, and website commits also queue an SMS and a Telegram notice. The Sync methods
 * push stored file records to a client, either in one filtered batch or per partition, and wait
 * for the client's sync-done acknowledgement before saving the sync time.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Message;
using PacketParser.LogPacket;
using Server.Core.Assistance;
using PacketParser.BusinessLayer;
using async = System.Threading.Tasks;
using cancelationToken = System.Threading.CancellationToken;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PacketParser.TransferLayer;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Callers share one instance through FileInfoInstance, and the handlers keep no per-instance
    /// state.
    /// </summary>
    public class ClsFileInfo : IEntity<WebFileInfo>
    {
        #region Ctor
        /// <summary>
        /// Private, so the only instance is the one created inside NestedFileInFo.
        /// </summary>
        ClsFileInfo()
        {
        }
        #endregion
        /*____________________________*/
        #region ApplySecurity
        public async.Task<List<WebFileInfo> > ApplyAccessAsync (IEnumerable<WebFileInfo> lst, IClsConnectionData connection)
        {
            // A connection outside the accounting family gets null rather than an empty list, so
            // callers must treat null as nothing to send. A null input list also yields null.
            if (!connection.IsAccountingFamily) return async.Task.FromResult<List<WebFileInfo>>(null);
            // AccountingOwner sees every record. Other accounting sources only keep records whose
            // ServerStatus is Www or Both, so a record marked for any other status is hidden from
            // them.
            if(connection.Source != ENSource.AccountingOwner)
            {
                var current = lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Www || p.ServerStatus == ServerStatusForClient.Both);
            }
            // The filter is lazy and runs once here in ToList. The result is already complete, so
            // it is wrapped with Task.FromResult instead of being awaited.
            return async.Task.FromResult(lst?.ToList());
        }
        #endregion
        /*____________________________*/
        #region Instance
        public static ClsFileInfo FileInfoInstance => NestedFileInFo.FileInfoInstance;

        /// <summary>
        /// Holder class for the lazily created singleton. Its field is built the first time
        /// FileInfoInstance is read.
        /// </summary>
        private class NestedFileInFo
        {
            /// <summary>
            /// An explicit static constructor stops the runtime from marking the type
            /// beforefieldinit, so the instance is not created before first use.
            /// </summary>
            static NestedFileInFo() { }

            internal static readonly ClsFileInfo FileInfoInstance = new ClsFileInfo();
        }
        #endregion
        /*____________________________*/
        #region Event Handeler : OnSaveRequest
        public async async.Task WebFileInfo_OnSaveRequest(object sender, ConnectionEventArgs<WebFileInfo> e)
        {
           // The using covers the whole try, so the monitor is disposed after the reply is sent or
           // the exception is logged.
           using(var monitor =  new JaegerMonitor())
            try
            {
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketParser.Entities.PacketType.WebFileInfo, (short)WebFileInfoCmd.SaveRequest, true);
                var fileNames = new List<string>(e.ConnectionData.Count);
                var successLst = new List<bool>(e.ConnectionData.Count);
                var message = new List<string>(e.ConnectionData.Count);
                // Saves every record of the packet in one call for the sender's department and
                // source. The returned value goes back unchanged in the save response.
                var returnedValue = await Initializer.Dal.FileInfo.SaveAsync(e.Connection.DepId, e.ConnectionData, e.Connection.Source, e.Connection.cancellationToken);
                // The unique id is kept so the reply goes to whatever connection ConnectionManager
                // holds for it after the awaits. If there is none, nothing is sent.
                var storedId = e.ConnectionUniqueId;

                // The entity timestamp update runs on a thread-pool task that is not awaited, so
                // the reply does not wait for it. Its errors are logged inside
                // UpdateEntitiesAsync.
                async.Task.Run(()=>UpdateEntitiesAsync(e.ConnectionData, e.Connection));

                var connection = ConnectionManager.Instance.GetConnection(storedId);
                // No reply is sent when the token was cancelled during the save or the client is
                // gone.
                if (e.Connection.cancellationToken.IsCancellationRequested || connection == null)
                    return;
                await connection.SendPacketAsync(WebFileInfo.GenerateSaveResponse(returnedValue,""));
            }
            catch (OperationCanceledException) { }
            catch (Exception exp)
            {
                // Any other failure is only logged, and the client gets no save response.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
            }
        }
        #endregion
        /*____________________________*/
        #region Event Handeler : OnWriteRequest
        private static int counter = 0;
        /// <summary>
        /// Writes each file separately and then sends one reply holding three lists: the file
        /// names, a true or false flag per write, and on success the value returned by
        /// FileCreateAsync. One file's exception does not stop the rest of the loop.
        /// </summary>
        public async async.Task FileInstance_OnWriteRequest(object sender, ConnectionEventArgs<WebFileInfo> e)
        {
            using(var monitor =  new JaegerMonitor())
            {
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketParser.Entities.PacketType.WebFileInfo, (short)WebFileInfoCmd.WriteRequest, true);
            var lstSuccess = new List<string>(e.ConnectionData.Count);
            var lstFail = new List<bool>(e.ConnectionData.Count);
            var lstMessage = new List<string>(e.ConnectionData.Count);
            // stepFlag records the last step reached, and the error log includes it. A logged
            // value of 7, for example, means the failure came from FileCreateAsync or from the
            // entity update started after it.
            var stepFlag = 0;
            foreach (var item in e.ConnectionData)
            {
                try
                {
                    // counter is static and shared by all calls. It is only used in this debug
                    // message and grows by one per file.
                    WebErrorLog.Instance.Debug($"HubConnection.FileInstance_OnWriteRequest counter is:{counter++}");
                    stepFlag = 5;
                    lstSuccess.Add(item.FileName);
                    stepFlag = 6;
                    // When FileContent is null or empty, Content is used instead. An item that
                    // carries its bytes only in Content is therefore written from Content.
                    if (!(item.FileContent?.Any() ?? false))
                        item.FileContent = item.Content ;
                    stepFlag = 7;
                    // ConfigureAwait(false) lets the rest of the loop continue on any thread after
                    // the write.
                    var fileCreated = await Initializer.Dal.FileInfo.FileCreateAsync(FileManagement_Parts.WebFileInfo, e.Connection.Source, 
                                item.FileName,
                                item.FileContent, e.Connection.DepId).ConfigureAwait(false);
                    // This call is not awaited, so the owning entities are updated alongside the
                    // remaining writes.
                    UpdateEntitiesAsync(e.ConnectionData, e.Connection);
                    stepFlag = 10;
                    // On error the flag is false and the message is empty. On success the flag is
                    // true and the message is the value returned by the write.
                    if (fileCreated.HasError)
                    {
                        stepFlag = 11;
                        lstFail.Add(false);
                        lstMessage.Add("");
                    }
                    else
                    {
                        stepFlag = 12;
                        lstFail.Add(true);
                        lstMessage.Add(fileCreated.value);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Only a message is added here, so lstFail gets no entry for this item while
                    // lstSuccess already holds its name.
                    lstMessage.Add("توکن کنسل شد");
                }
                catch (Exception exp)
                {

                    // Any other exception records a false flag and the exception text, then logs
                    // the packet data as JSON together with stepFlag.
                    lstFail.Add(false);
                    lstMessage.Add(exp.Message);
                    WebErrorLog.Instance.StartLog(exp, $"Line:{stepFlag}//e.connetionData:{e?.ConnectionData?.ToStringJson()}");
                }
            }
            try
            {
                // The reply goes to the connection found by unique id, if any, and the send is not
                // awaited.
                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebFileInfo.GenerateWriteResponse(lstSuccess, lstFail, lstMessage));
                lstSuccess = null;
                lstFail = null;
                lstMessage = null;
                }
            catch (OperationCanceledException) { }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
            }
            }
}

        /// <summary>
        /// Re-saves each file's owning entity with Modified set to now. The entity is chosen by
        /// item.Part and looked up by item.EntityGuid within the connection's department. Null
        /// items, payment records, scales, unknown parts and owners that no longer load are
        /// skipped. An exception ends the whole loop and is only logged, so files later in the list
        /// are not processed.
        /// </summary>
        private async async.Task UpdateEntitiesAsync(List<WebFileInfo> files, ConnectionData connection)
        {
            try
            {
                if (files?.Any() ?? false)
                    foreach (var item in files)
                    {
                        if (item == null) continue;
                        // Inside this switch, continue moves to the next file, while break only
                        // leaves the switch. Both end the work for the current item.
                        switch (item.Part)
                        {
                            case FileManagement_Parts.WebPaymentRecord: break;
                            case FileManagement_Parts.WebScale: break;
                            // Products and product pictures both reload the product and save it
                            // back as a WebProduct. All other arguments come from the connection.
                            case FileManagement_Parts.WebProduct:
                            case FileManagement_Parts.WebProductPic:
                                {
                                    var product = await Initializer.Dal.Product.GetAsync(connection.DepId, item.EntityGuid);
                                    if (product == null) continue;
                                    product.Modified = DateTime.Now;
                                    await Initializer.Dal.Product.SaveAsync(connection.DepId, connection.HashId, new List<WebProduct> { (WebProduct)product }, connection.Source, default);
                                }
                                break;
                            case FileManagement_Parts.WebPrdGroup:
                                {
                                    // The product group is saved only when it loads. A missing
                                    // group is skipped quietly.
                                    var prdGrp = await Initializer.Dal.ProductGroup.LoadDataAsync(connection.DepId, item.EntityGuid , default);
                                    if(prdGrp != null)
                                    {
                                        prdGrp.Modified = DateTime.Now;
                                        await Initializer.Dal.ProductGroup.SaveAsync(connection.DepId, connection.HashId, connection.Source,
                                                        new List<WebPrdGroup> { prdGrp }, default);
                                    }
                                }
                                break;
                            // Account-info logos and pictures both update the customer record.
                            case FileManagement_Parts.WebAccInfoLogo:
                            case FileManagement_Parts.WebAccInfoPic:
                                {
                                    var cus = await Initializer.Dal.Cus.GetAsync(connection.DepId, item.EntityGuid);
                                    if (cus == null) continue;
                                    cus.Modified = DateTime.Now;
                                    await Initializer.Dal.Cus.SaveAsync("clsFileInfo", connection.DepId, connection.HashId,
                                        new List<WebCus> { cus }, connection.Source, default);
                                }
                                break;
                            default:
                                continue;
                        }
                    }
            }
            catch (Exception exp )
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        #endregion
        /*____________________________*/
        #region Event Handeler : OnDeleteRequest
        public async async.Task FileInstance_OnDeleteRequest(object sender, ConnectionEventArgs<WebFileInfo> e)
        {
            // The using spans the try, so the monitor is disposed on every return path.
            using (var monitor = new JaegerMonitor())
            try
            {
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketParser.Entities.PacketType.WebFileInfo, (short)WebFileInfoCmd.DeleteRequest, true);
                // The handler does nothing when the list is missing or empty, or when the
                // department id is zero or less. The client gets no reply in any of these cases.
                if (e?.ConnectionData == null) return;
                if (e.ConnectionData?.Count <= 0) return;
                if(e.Connection.DepId <= 0) return;
                #region Sync Return
                    // The entity update is started and not awaited. The records are then relayed
                    // to the department's connections as a read response for partition 0.
                    async.Task.Run(()=>UpdateEntitiesAsync(e.ConnectionData, e.Connection));
                var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId);
                if (connections?.Count > 0)
                    foreach (var clsConnectionData in connections)
                    {
                        // A connection is skipped only when it has the sender's HashId and is an
                        // AppSpecific source. For example, a connection with the sender's HashId
                        // but the Accounting source still receives the records. Sends are awaited
                        // one after another at low priority.
                        if (clsConnectionData.HashId != e.Connection.HashId || clsConnectionData.Source != ENSource.AppSpecific)
                           await clsConnectionData
                                .SendPacketAsync(WebFileInfo.GenerateReadResponse(e.ConnectionData, 0, false), Priority.Low);
                    }
                #endregion
            }
            catch (OperationCanceledException) { }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
            }
        }
        #endregion
        /*____________________________*/
        #region Event Handeler : OnCommitRequest
        private static List<string> _commitedFiles = new List<string>();

        /// <summary>
        /// Commits an uploaded file through CommitAsync and replies once with a commit response
        /// carrying the CRC, URL, reference id and file GUID. On success the new record is pushed
        /// to other accounting connections of the department. For website uploads, the first commit
        /// of a file name in this process triggers an SMS and a Telegram notice. _commitedFiles is
        /// static and only grows, so a later commit with the same name sends no notices.
        /// </summary>
        internal async async.Task FileInstance_OnCommitRequest(object sender, FileCommitRequestEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                Packet packet = null;
                try
                {
                    PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketParser.Entities.PacketType.WebFileInfo, (short)WebFileInfoCmd.CommitRequest, true);
                    #region Modify FileName
                    // The cleaned name is written back into e, so CommitAsync, both responses and
                    // the notices all use it.
                    e.FileName = PacketParser.Text.FixString(e.FileName);
                    #endregion
                    #region Create File
                    var watch = new Stopwatch();
                    watch.Start();
                    var fileInfo = await Initializer.Dal.FileInfo.CommitAsync(e);
                    watch.Stop();
                    // A null commit result builds a failure packet, which the finally block sends.
                    if (fileInfo == null)
                    {
                        packet = WebFileInfo.GenerateCommitResponse(0, false, "File Created fail", e.FileName, "", e.PacketReferenceId, e.FileGuid);
                        return;
                    }
                    // The success response echoes e.Crc and the stored URL. The failure responses
                    // send 0 and an empty URL.
                    packet = WebFileInfo.GenerateCommitResponse(e.Crc, true, "File Created successfuly", e.FileName, fileInfo.Url, e.PacketReferenceId, e.FileGuid);
                    #endregion
                    #region Sync Return new File
                    // Recipients are accounting-family connections of the same department. The
                    // sender's HashId and the AppSpecific, Accounting and AccountingPlatform
                    // sources are left out.
                    var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?
                       .Where(p => p.IsAccountingFamily && p.Source != ENSource.AppSpecific && p.HashId != e.Connection.HashId
                                   && p.Source != ENSource.Accounting && !(p.Source == ENSource.AccountingPlatform));
                    // Website uploads are not relayed to other connections.
                    if (connections != null && connections.Any() && e.Connection.Source != ENSource.WebSite)
                    {
                        foreach (var clsConnectionData in connections)
                        {
                            // A new read response holding only the committed record is built for
                            // each recipient and sent at low priority.
                            var packetLst = WebFileInfo.GenerateReadResponse(new List<WebFileInfo>() { fileInfo }, 0, false);
                            await clsConnectionData.SendPacketAsync(packetLst, Priority.Low);
                        }
                    }
                    #endregion
                    // Only website uploads send notices. The Contains check followed by Add on the
                    // shared list decides whether this name has been seen before.
                    if (e.Connection.Source == ENSource.WebSite && !_commitedFiles.Contains(e.FileName))
                    {
                        _commitedFiles.Add(e.FileName);
                        // Both notices are started without awaiting, so the reply in finally does
                        // not wait for them. Each one logs its own errors.
                        SendSmsAsync(e, fileInfo.Url);
                        SendToTelegramAsync(e , fileInfo.Url, e.Connection.UserId);
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
                    // Any exception replaces a success packet that was already built with a
                    // failure response.
                    packet = WebFileInfo.GenerateCommitResponse(0, false, "File Created fail", e.FileName, "", e.PacketReferenceId, e.FileGuid);
                }
                finally
                {
                    // This always runs, so the client gets one reply: the success packet, the
                    // failure packet from the catch or from a null commit result, or null when the
                    // token was cancelled.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(packet, Priority.Low);
                }
            }
        }

        /// <summary>
        /// Builds a Telegram message with the current date and time, the file name and its link,
        /// and stores it through Message.InsertAsync. Recipients are the mobile numbers of the
        /// user's department and of the user.
        /// </summary>
        async async.Task SendToTelegramAsync(FileCommitRequestEventArgs e , string url , int userId)
        {
            try
            {
                // If the user or the department does not load, the property access below throws,
                // the catch only logs it, and no message is stored.
                var user = await Initializer.Dal.User.LoadDataAsync(userId);
                var department = await Initializer.Dal.Department.LoadDataAsync(user.DepId);
                var tafsilNumbers = new List<WebTafsilNumbers>();
                // A Mob field can hold several numbers. SplitString breaks it into parts, and each
                // part is wrapped as a WebTafsilNumbers.
                if (!string.IsNullOrEmpty(department.Mob)) tafsilNumbers.AddRange(department.Mob.SplitString().Select(p => new WebTafsilNumbers(p)));
                if (!string.IsNullOrEmpty(user.Mob)) tafsilNumbers.AddRange(user.Mob.SplitString().Select(p => new WebTafsilNumbers(p)));
                // Only entries that are valid and mobile are kept, by their CalcedNumber, with
                // duplicates removed. A department and user sharing the same mobile number give
                // one recipient.
                var sendNumberLst = tafsilNumbers.Where(p => p.IsValid && p.Mobile).Select(p => p.CalcedNumber).Distinct().ToList();
                // When no usable number is found, a single fixed number is added, so the receiver
                // list is never empty.
                if (!(sendNumberLst.Any()))
                    sendNumberLst.Add(9000000001);
                // The date comes from Calendar.MiladiToCalture. The time parts are not
                // zero-padded, so 9:05:03 is written as 9:5:3.
                var messageBody = $"{Calendar.MiladiToCalture(DateTime.Now)}   {DateTime.Now.Hour }:{DateTime.Now.Minute}:{DateTime.Now.Second}\r\n" +
                                    $"✅پشتیبان شما با موفقیت به سرور های نمونه ارسال شد.\r\n\r\n" +
                                    $"نام فایل:\r\n{e.FileName}\r\n\r\nلینک دانلود:\r\n🌐{url}\r\n\r\n" +
                                    $"💥💥شرکت نمونه💥💥\r\n" +
                                    $"پیشرو در ارائه خدمات نوین \r\n" +
                                    $"🤗با ما همراه باشید🤗\r\n\r\n" +
                                    $"👇👇👇👇👇👇👇👇👇👇👇👇👇👇👇👇\r\n" +
                                    $"با عضویت در کانال تلگرام شرکت از آخرین اخبار و اطلاعیه های ما مطلع شوید\r\n@Example_channel\r\n\r\n" +
                                    $"شعار ما\r\n🇮🇷تولید ملی🇮🇷\r\n🇮🇷افتخار ملی🇮🇷\r\n💪💪حمایت از جوان ایرانی💪💪";
                var message = WebMessage.Factory(DateTime.Now, messageBody, 10, ENPlatFormType.Telegram);
                message.Sender = 9000000002;
                // The download link is also attached as a TxtLink detail, alongside the copy
                // inside the text.
                var messageDetail = new List<WebMessageDetail>() { WebMessageDetail.Factory(url, enWebMesssageDetailType.TxtLink) };
                message.MessageRecivers = new List<WebMessageReciver>();
                message.MessageDetails = messageDetail;
                // Each number becomes an instant-send receiver, written as its decimal string.
                sendNumberLst.ForEach(m => message.MessageRecivers.Add(WebMessageReciver.Factory(m.ToString(), EnMessageSendType.Instant)));
                await Initializer.Dal.Message.InsertAsync(message, 3);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// Sends an SMS about the stored backup to the user's own mobile number, using the user's
        /// own SMS panel settings. A user with any panel field or the mobile number missing is
        /// skipped silently. Every failure is logged and never thrown to the caller.
        /// </summary>
        async async.Task SendSmsAsync(FileCommitRequestEventArgs e , string url, cancelationToken token = default)
        {
            using(var monitor = new JaegerMonitor())
            {
                // The line variable records the step reached and goes into the error log.
                var line = 0;
                var UserFullName = "NotSet"; 
                var depId = e?.Connection?.DepId ?? -1;
                try
                {
                    // A missing connection or a department id of zero or less throws into the
                    // catch, which logs it with the line variable at 0.
                    if((e?.Connection?.DepId ?? -1) <= 0) throw new Exception("DepId is zero!");
                    line =1;
                    var user = await Initializer.Dal.User.LoadDataAsync(e.Connection.UserId);
                    // UserFullName is kept for the warning text. A null user still throws at the
                    // field check below, which is logged with the line variable at 2.
                    UserFullName = user?.UserFullName ?? ""; 
                    line = 2;
                    if (string.IsNullOrEmpty(user.PanelUName) ||
                        string.IsNullOrEmpty(user.PanelPass) ||
                        string.IsNullOrEmpty(user.PanelDomain) ||
                        string.IsNullOrEmpty(user.SMSLine) ||
                        string.IsNullOrEmpty(user.Mob))
                        return;
                    line =3;
                    line =4;
                    var messageBody = $"مشترک گرامی\r\n" +
                        $"{user.UserFullName}\r\n" +
                        $"فایل بکاپ شما\r\n" +
                        $"{e.FileName}\r\n" +
                        $"در سرور نمونه ذخیره شد\r\n{url}";
                    line = 5;
                    // The sender returns an array of codes, and a positive first code counts as
                    // success.
                    var smsLst = await WebSmsStandard.SmsSender.SendSmsAsync(user.PanelUName, user.PanelPass
                                , user.PanelDomain, messageBody, user.Mob,
                                user.SMSLine, token);
                    line = 60;
                    // A null or empty result, or a first code of zero or less, logs a warning with
                    // the code, its friendly text from Utilities and the panel settings, with the
                    // password masked. A null result, for example, logs "Null" together with the
                    // text for code 0.
                    if((smsLst == null && (smsLst == null || smsLst.Length == 0)) || ((smsLst?.FirstOrDefault() ?? -1) <= 0))
                    {
                        line = 61;
                        WebErrorLog.Instance.Warning($"userFullName:{UserFullName}\r\n" +
                                                    $"DepId:{depId}\r\n" +
                                                    $"smsDendError:{smsLst?.FirstOrDefault().ToString() ?? "Null"}({(Utilities.GetUserFriendlyTextForSendSmsErrorCode(smsLst?.FirstOrDefault() ?? 0))})\r\n" +
                                                    $"PanelDomain:{user.PanelDomain}\r\n" +
                                                    $"Mob:{user.Mob}\r\n" +
                                                    $"SMSLine:{user.SMSLine}\r\n" +
                                                    $"PanelUName:{user.PanelUName}\r\n" +
                                                    $"PanelPass:***" +
                                                    $"FileName:{e.FileName}");
                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp, $"Line:{line}");
                }
            }
        }
        #endregion
        /*____________________________*/
        #region Sync
        /// <summary>
        ///     <commandPath >
        ///          FileInfo
        ///     </commandPath>
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public async async.Task<ReturnedSaveFuncInfo> Sync2Client (ClsConnectionData connection , string ConnectionUniqueId)
        {
                // Full sync for clients below version 10. It loads file records changed since the
                // stored FileInfo sync time, adds customer pictures for AccountingPlatform,
                // filters the list with ApplyAccessAsync, sends it as one read response, and waits
                // for the client's sync-done packet before saving the new sync time. The finally
                // block calls SendSyncDoneResponseAsync without awaiting, including after the
                // early returns inside the try.
                var ret = new ReturnedSaveFuncInfo();
                var line = 0;
                try
                {
                    if (connection.Source == ENSource.AppSpecific) return ret;
                    // Clients at version 10 or higher are handed to the partitioned sync, and its
                    // result is returned.
                    if (connection.ClientVersion >= 10)
                        return await this.Sync2Client_AccV6OrGrather_Async(connection, ConnectionUniqueId);
                    #region Load Partitions
                    var info = await connection.GetSyncInfoAsync();
                    line = 1;
                    #region Remove This While After Version 6
                    // For AccountingOwner the stored time is replaced by a point ten years and ten
                    // days back, so the owner receives every record changed since then.
                    if (connection.Source == ENSource.AccountingOwner && info != null)
                        info.FileInfo = DateTime.Now.AddYears(-10).AddDays(-10);
                    #endregion
                    line = 5;
                    // Without sync info nothing is loaded, and a warning is returned.
                    if (info == null)
                    {
                        ret.AddReturnedValue(ReturnedState.Warning, "connection?.SyncInfo == null");
                        return ret;
                    }
                    line = 6;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("", "", "Sync2Client");
                    line = 7;
                    // The short delay honors the token, so a cancellation during it throws and
                    // becomes a cancelled result in the catch.
                    await async.Task.Delay(10, connection.cancellationToken);
                    line = 8;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("", "", "Sync2Client");
                    line = 9;
                    // The sync time is taken before the load, so the saved time is never later
                    // than the data that was read.
                    var syncing = DateTime.Now;
                    line = 10;
                    var webFileInfo = await Initializer.Dal.FileInfo.GetAllAsync(connection.DepId , connection.Source, 
                        info?.FileInfo ?? new DateTime(1900,1,1), connection.cancellationToken, false);
                    if (connection.Source == ENSource.AccountingPlatform)
                    {
                        // Customer pictures are loaded with the same lower time bound and added to
                        // the list only when some are found and the main list is not null.
                        var cusInfo = await Initializer.Dal.FileInfo.GetCustomerPicsAsync(connection.DepId , 
                            connection.CustomerTafsilGuid, info?.FileInfo ?? new DateTime(1900, 1, 1) , connection.cancellationToken, false);
                        if(cusInfo != null && cusInfo?.Count > 0)
                            webFileInfo?.AddRange(cusInfo);
                    }
                    line = 11;
                    if (connection.cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("", "", "Sync2Client");
                    #endregion
                    line = 16;
                    #region Send To Client
                    // ApplyAccessAsync has already finished, so ContinueWith only copies its list.
                    // A connection outside the accounting family gets null here, and nothing is
                    // sent.
                    webFileInfo = await ApplyAccessAsync(webFileInfo, connection)
                        .ContinueWith(p => p.Result?.ToList());
                    line = 17;
                    if (webFileInfo?.Any() ?? false)
                    {
                        #region Wait For Ack
                        // The waiter is keyed by context, HashId, partition 0 and the FileInfo
                        // part, with a 300000 ms limit, which is five minutes, and it honors the
                        // token.
                        using (var waiter = new SyncDoneWaiter(
                            connection.ContextGuid,
                            connection.HashId,
                            0,
                            EntityPart.FileInfo,
                            300000,
                            connection.cancellationToken))
                        {
                            #region Send Packets
                                line = 18;
                                await connection.SendPacketAsync(WebFileInfo.GenerateReadResponse(webFileInfo, 0, true));
                                line = 19;
                                // On a timeout or a false result a warning is returned and no sync
                                // time is saved, so the next sync starts again from the old time.
                                if ((webFileInfo?.Any() ?? false) &&
                                    !(await waiter.WaitForSyncDonePacket()))
                            {
                                ret.AddReturnedValue(ReturnedState.Warning, "!await waiter.WaitForSyncDonePacket()");
                                return ret;
                            }
                            #endregion

                            line = 21;
                            // If ret already holds an error, this throws into the catch below.
                            ret.throwExceptionIfError();
                            #region Save User Info
                            var lastRet = ret;
                            // The sync time is saved for partition 0, and its result is merged
                            // into ret.
                            var returnedValue =
                                await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.FileInfo, syncing, connection);
                            lastRet.AddReturnedValue(returnedValue, ReturnedState.Normal, "Sync2Client");
                            #endregion
                        }
                        #endregion
                    }
                    #endregion
                }
                catch (OperationCanceledException) {
                    ret.AddErrorTokenIsCancelled("", "", "Sync2Client"); }
                catch (Exception exp)
                {
                    // The log records the line variable, the source and the department id.
                    // Defaults are used when the connection is null.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp , $"#Line_{line}\r\nSource:{connection?.Source ?? 0 }\r\ndepID:{connection?.DepId ?? -1}");
                    ret.AddReturnedValue(exp);
                }
                finally
                {
                    // Not awaited, so the return does not wait for the sync-done response.
                    ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection: connection);
                }
                return ret;
        }

        /// <summary>
        /// Partitioned sync. It gets the partition numbers for the department and HashId and syncs
        /// each through SyncPartitionAsync, with at most maxParalel running at once. With the
        /// default of 10 and 25 partitions, the loop waits for one task to finish each time the
        /// list reaches 10, then removes it; the last 9 or fewer are awaited by WhenAll. A
        /// maxParalel of 1 or less runs the partitions one at a time.
        /// </summary>
        public async async.Task<ReturnedSaveFuncInfo> Sync2Client_AccV6OrGrather_Async(ClsConnectionData connection , string ConnectionUniqueId , short maxParalel = 10)
        {
            using(var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (connection.Source == ENSource.AppSpecific) return ret;
                    // Cancellation throws here and becomes a cancelled result. A disposed or null
                    // connection returns the same result without throwing.
                    connection?.cancellationToken.ThrowIfCancellationRequested();
                    if (connection?.IsDisposed ?? true)
                        return ret.AddErrorTokenIsCancelled("", "", "Sync2Client_AccV6OrGrather_Async");
                    #region Load Partitions
                    var partitions = await Initializer.Dal.FileInfo.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken);
                    #endregion
                    if (partitions != null && partitions.Any())
                    {
                        var tasks = new List<async.Task>();
                        foreach (var partition in partitions)
                        {
                            // The per-partition results are not collected, so a partition that
                            // times out leaves ret without an error.
                            tasks.Add(SyncPartitionAsync(partition, connection));
                            if (tasks.Count >= maxParalel)
                                tasks.Remove(await async.Task.WhenAny(tasks));
                        }
                        await async.Task.WhenAll(tasks);
                    }
                }
                catch (OperationCanceledException) { ret.AddErrorTokenIsCancelled("", "", "Sync2Client_AccV6OrGrather_Async"); }
                catch (Exception exp) { PacketParser.Entities.WebErrorLog.Instance.StartLog(exp); ret.AddReturnedValue(exp); }
                finally
                {
                    // The final sync-done response is sent only when ret has no error. It runs on
                    // a thread-pool task that is not awaited, after each partition has sent its
                    // own.
                    if (!ret.HasError)
                    async.Task.Run(()=> ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection: connection));
                }
                return ret;
            }
        }

        /// <summary>
        /// Sends one partition's records and waits up to five minutes for the client's sync-done
        /// for that partition, then saves the sync time for that partition. The AppSpecific return
        /// comes before the try, so it sends no sync-done response. Every other path reaches the
        /// finally.
        /// </summary>
        private async async.Task<ReturnedSaveFuncInfo> SyncPartitionAsync(int partition , ClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (connection.Source == ENSource.AppSpecific) return ret;
                try
                {
                    // Extra tafsil data is asked for when the client is at version 10 or higher
                    // and the source is not Accounting.
                    var additionalTafsilInclude = (connection.ClientVersion >= 10 && connection.Source != ENSource.Accounting);
                    var syncing = DateTime.Now;
                    // The token checks return a cancelled result without throwing. A cancellation
                    // inside the awaited calls lands in the catch instead.
                    if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", "SyncPartitionAsync");
                    var webFileInfo = await Initializer.Dal.FileInfo.GetAllAsync(connection.DepId, connection.HashId,
                        partition, connection.cancellationToken, additionalTafsilInclude);
                    if (webFileInfo?.Any() ?? false)
                    {
                        if (connection.cancellationToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "", "SyncPartitionAsync");
                        using (var waiter = new SyncDoneWaiter(
                        connection.ContextGuid,
                            connection.HashId,
                            partition,
                            EntityPart.FileInfo,
                            (int)TimeSpan.FromMinutes(5).TotalMilliseconds,
                        connection.cancellationToken))
                        {
                            await connection.SendPacketAsync(WebFileInfo.GenerateReadResponse(webFileInfo, partition, true));
                            // On a timeout a warning is returned and the partition's sync time is
                            // not saved.
                            if (!(await waiter.WaitForSyncDonePacket()))
                            {
                                ret.AddReturnedValue(ReturnedState.Warning, "WaitForSyncDonePacket timeOut");
                                return ret;
                            }
                            ret.throwExceptionIfError();
                            #region Save User Info
                            ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(partition, EntityPart.FileInfo,
                                syncing, connection) , ReturnedState.Normal , "SyncPartitionAsync");
                            #endregion
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled("", "", "SyncPartitionAsync");
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                finally
                {
                    // Not awaited, and it runs whether the partition succeeded, timed out or
                    // failed.
                    async.Task.Run(()=> ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection: connection));
                }
                return ret;
            }

        }
        #endregion

    }
}
