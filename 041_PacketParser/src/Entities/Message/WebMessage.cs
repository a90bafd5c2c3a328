/*
 * Builds outgoing messages with their content parts (details) and receivers, validates them, and
 * sends them compressed to the Message API. Each Factory overload fills a new WebMessage and runs
 * WebMessageValidator on it. If the validator reports errors, the factory throws NotValidExeption
 * with every error attached. The first overload uses the client rules; the others use the server
 * rules and stamp InsertTime with the current time. PostToApiAsync serializes a finished message
 * to JSON, gzips it, and posts it with login details, reporting the outcome in a
 * ReturnedSaveFuncInfo instead of throwing.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities.Message.Validators;
using PacketParser.Exceptions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Message
{
    public class WebMessage
    {
        /// <summary>
        /// Fixed once from HttpHelpers.ApiUrl when the type is first used; PostToApiAsync appends
        /// "SendAsync" to it.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "Message/";
        public long ID { get; set; }

        /// <summary>
        /// Newtonsoft.Json leaves DepID out of serialized output, so the department ID set by the
        /// server-side factories is not part of the posted body.
        /// </summary>
        [JsonIgnore]
        public short DepID { get; set; }

        public long Sender { get; set; }

        public DateTime? InsertTime { get; set; }

        public DateTime? SendTime { get; set; }

        public DateTime? ScadualedTime { get; set; }

        public enMessageSender Status { get; set; }

        public string Caption { get; set; }

        public short TryCount { get; set; }

        public ENPlatFormType PlatformType { get; set; }

        public DateTime Modified { get; set; }

        public List<WebMetaData> MetaData { get; set; }

        public List<WebFileInfo> FilesForUpload { get; set; }

        public List<WebMessageDetail> MessageDetails { get; set; }

        public List<WebMessageReciver> MessageRecivers { get; set; }

        /// <summary>
        /// Client-side overload: validates with isServer false, so DepID, TryCount and InsertTime
        /// are not checked. No details or receivers are attached.
        /// </summary>
        public static WebMessage Factory(DateTime? scadualedTime, string caption, short tryCount, ENPlatFormType platformType)
        {
            var webMessage = new WebMessage();
            try
            {
                // A null schedule means send now; the timestamp is then slightly in the past but
                // within the same truncated day, so the date check passes.
                webMessage.ScadualedTime = scadualedTime ?? DateTime.Now;
                webMessage.Caption = caption;
                webMessage.TryCount = tryCount;
                webMessage.PlatformType = platformType;
                var validator = new WebMessageValidator();
                var validationRes = validator.ValidateModel(webMessage, false);
                if (validationRes.HasError)
                {
                    // Every validator message is copied into ValidationErrors so the caller can
                    // show them all, not just the first.
                    var ex = new NotValidExeption("خطا های زیر پیش آمده است: \r\n");
                    ex.ValidationErrors.AddRange(validationRes.ErrorList.ToList());
                    throw ex;
                }

                return webMessage;
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown unchanged, so the caller still receives the
                // NotValidExeption with its error list.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Server-side overload for a single receiver and no details. It needs a positive depID and
        /// tryCount to pass validation.
        /// </summary>
        public static WebMessage Factory(DateTime? scadualedTime, string caption, short tryCount, short depID, ENPlatFormType platformType, WebMessageReciver reciver)
        {
            var webMessage = new WebMessage();
            try
            {
                webMessage.ScadualedTime = scadualedTime;
                webMessage.Caption = caption;
                webMessage.TryCount = tryCount;
                webMessage.DepID = depID;
                webMessage.PlatformType = platformType;
                // The receiver is stored as given; null is not checked here, and the message
                // validator never looks at receivers.
                webMessage.MessageRecivers = new List<WebMessageReciver>(1) { reciver };
                // Stamping InsertTime with the current time before validation means the
                // server-side insert date check always passes and .Value never sees null.
                webMessage.InsertTime = DateTime.Now;
                webMessage.ScadualedTime = DateTime.Now;
                var validator = new WebMessageValidator();
                var validationRes = validator.ValidateModel(webMessage, true);
                if (validationRes.HasError)
                {
                    var ex = new NotValidExeption("خطا های زیر پیش آمده است: \r\n");
                    ex.ValidationErrors.AddRange(validationRes.ErrorList.ToList());
                    throw ex;
                }

                return webMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Turns a contact string and a list of texts into a message with one receiver and one
        /// detail per text. Each part is built by the client-side factories of WebMessageReciver
        /// and WebMessageDetail, so any invalid part throws before the message itself is validated.
        /// </summary>
        public static WebMessage Factory(DateTime? scadualedTime, string caption, short tryCount, short depID, ENPlatFormType platformType, string contact, List<string> messages)
        {
            var webMessage = new WebMessage();
            try
            {
                webMessage.ScadualedTime = scadualedTime;
                webMessage.Caption = caption;
                webMessage.TryCount = tryCount;
                webMessage.DepID = depID;
                webMessage.PlatformType = platformType;
                webMessage.InsertTime = DateTime.Now;
                webMessage.ScadualedTime = DateTime.Now;
                // The receiver is created with send type 0, and its validator decides whether that
                // value is accepted.
                var reciver = WebMessageReciver.Factory(contact, 0);
                webMessage.MessageDetails = new List<WebMessageDetail>();
                // The texts are processed in list order and each becomes its own detail. A null
                // list makes ForEach throw, which the catch below logs and rethrows.
                messages.ForEach(message =>
                {
                    var detail = WebMessageDetail.Factory(message, 0);
                    webMessage.MessageDetails.Add(detail);
                });

                webMessage.MessageRecivers = new List<WebMessageReciver>();
                webMessage.MessageRecivers.Add(reciver);
                var validator = new WebMessageValidator();
                // Only the message-level fields are checked here; the parts were already validated
                // by their own factories.
                var validationRes = validator.ValidateModel(webMessage, true);
                if (validationRes.HasError)
                {
                    var ex = new NotValidExeption("خطا های زیر پیش آمده است: \r\n");
                    ex.ValidationErrors.AddRange(validationRes.ErrorList.ToList());
                    throw ex;
                }

                return webMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Uses the caller's detail and receiver lists as they are, by reference, so later changes
        /// to those lists show up in the message. Their items are not validated again here.
        /// </summary>
        public static WebMessage Factory(DateTime? scadualedTime, string caption, short tryCount, short depID, ENPlatFormType platformType, List<WebMessageDetail> details, List<WebMessageReciver> recivers)
        {
            var webMessage = new WebMessage();
            try
            {
                webMessage.ScadualedTime = scadualedTime;
                webMessage.Caption = caption;
                webMessage.TryCount = tryCount;
                webMessage.DepID = depID;
                webMessage.PlatformType = platformType;
                // Either list may be null, because nothing in this overload or in the message
                // validator checks them.
                webMessage.MessageRecivers = recivers;
                webMessage.MessageDetails = details;
                webMessage.InsertTime = DateTime.Now;
                webMessage.ScadualedTime = DateTime.Now;
                var validator = new WebMessageValidator();
                var validationRes = validator.ValidateModel(webMessage, true);
                if (validationRes.HasError)
                {
                    var ex = new NotValidExeption("خطا های زیر پیش آمده است: \r\n");
                    ex.ValidationErrors.AddRange(validationRes.ErrorList.ToList());
                    throw ex;
                }

                return webMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Wraps one detail and one receiver in new single-item lists; a null argument becomes a
        /// list holding null.
        /// </summary>
        public static WebMessage Factory(DateTime? scadualedTime, string caption, short tryCount, short depID, ENPlatFormType platformType, WebMessageDetail detail, WebMessageReciver reciver)
        {
            var webMessage = new WebMessage();
            try
            {
                webMessage.ScadualedTime = scadualedTime;
                webMessage.Caption = caption;
                webMessage.TryCount = tryCount;
                webMessage.DepID = depID;
                webMessage.PlatformType = platformType;
                webMessage.MessageDetails = new List<WebMessageDetail> { detail };
                webMessage.MessageRecivers = new List<WebMessageReciver> { reciver };
                webMessage.InsertTime = DateTime.Now;
                webMessage.ScadualedTime = DateTime.Now;
                var validator = new WebMessageValidator();
                var validationRes = validator.ValidateModel(webMessage, true);
                if (validationRes.HasError)
                {
                    var ex = new NotValidExeption("خطا های زیر پیش آمده است: \r\n");
                    ex.ValidationErrors.AddRange(validationRes.ErrorList.ToList());
                    throw ex;
                }

                return webMessage;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sends a message without throwing: every exception inside the try is logged and recorded
        /// in the returned result instead. The token only reaches the HTTP call.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> PostToApiAsync(ENSource source, WebMessage message, string userName = "", string password = "", CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null message ends the call before any network work and returns an error named
                // after the parameter.
                if (message == null)
                {
                    return res.AddError(nameof(message));
                }

                // The JSON bytes are gzip-compressed before posting, so the body sent is
                // compressed JSON rather than plain JSON.
                var body = await GZip.Compress(Json.ToBytesJson(message));

                // Empty or null credentials fall back to fixed built-in values, so a caller can
                // omit both.
                if (string.IsNullOrEmpty(userName))
                    userName = "YOUR_API_USERNAME";

                if (string.IsNullOrEmpty(password))
                    password = "YOUR_API_PASSWORD";

                // The source tells the API which channel is sending, and it goes out together with
                // the resolved credentials.
                var loginInfo = new LoginInfo()
                {
                    UserName = userName,
                    Password = password,
                    Source = source
                };

                // The HTTP result is merged into res rather than returned directly, so callers
                // always get the same result object.
                var response = await HttpHelpers.PostToApiBytesAsync<ReturnedSaveFuncInfo>(body, apiUrl + "SendAsync", loginInfo, token: token);
                res.AddReturnedValue(response);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is stored in the result, so the caller learns of failures through
                // it, not through a throw.
                res.AddReturnedValue(ex);
            }
            // A message that passed through without errors gives a result carrying the API's
            // reply.
            return res;
        }
    }
}
