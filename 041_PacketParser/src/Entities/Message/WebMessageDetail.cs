/*
 * Represents one content part of a message: its text, its type and, on the server, the ID of the
 * message that owns it. Two factory overloads build and validate a part: the client one needs only
 * content and type, and the server one also needs the owning message ID and stamps Modified. Both
 * collect validation errors into a NotValidExeption and rethrow after logging.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Message.Validators;
using PacketParser.Exceptions;
using Serilog;
using System;
using System.Linq;

namespace PacketParser.Entities.Message
{
    public class WebMessageDetail
    {
        public long ID { get; set; }
        public string Content { get; set; }
        public long MessageID { get; set; }

        /// <summary>
        /// Starting at None means a part whose type is never set fails validation.
        /// </summary>
        public enWebMesssageDetailType ContentType { get; set; } = enWebMesssageDetailType.None;

        public DateTime Modified { get; set; }

        /// <summary>
        /// فقط سمت کلاینت استفاده کنید
        /// </summary>
        public static WebMessageDetail Factory(string content, enWebMesssageDetailType contentType)
        {
            // Client path: MessageID stays 0 and Modified stays at DateTime's default value,
            // because the message does not exist yet.
            var messageDetail = new WebMessageDetail();
            try
            {
                messageDetail.Content = content;
                messageDetail.ContentType = contentType;
                var validator = new WebMessageDetailValidator();
                // isServer false skips the MessageID rule, so only content and type are checked.
                var validationRes = validator.ValidateModel(messageDetail, false);
                if (validationRes.HasError)
                {
                    var exception = new NotValidExeption("خطاهای زیر در رخ داده است \r\n");
                    // All validator errors are copied into the exception so the caller sees every
                    // problem at once.
                    validationRes.ErrorList.ToList().ForEach(error => exception.ValidationErrors.Add(error));
                    throw exception;
                }

                return messageDetail;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrowing keeps the original exception, validation or otherwise, for the caller
                // after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// فقط سمت سرور استفاده کنید
        /// </summary>
        public static WebMessageDetail Factory(string content, enWebMesssageDetailType contentType, long messageID)
        {
            // Server path: the part must belong to an existing message, so a MessageID of 0 or
            // less is rejected.
            var messageDetail = new WebMessageDetail();
            try
            {
                messageDetail.Content = content;
                messageDetail.ContentType = contentType;
                messageDetail.MessageID = messageID;
                // Modified is stamped with local time when the part is built.
                messageDetail.Modified = DateTime.Now;
                var validator = new WebMessageDetailValidator();
                // isServer true adds the positive-MessageID rule on top of the content and type
                // checks.
                var validationRes = validator.ValidateModel(messageDetail, true);
                if (validationRes.HasError)
                {
                    var exception = new NotValidExeption("خطاهای زیر در رخ داده است \r\n");
                    validationRes.ErrorList.ToList().ForEach(error => exception.ValidationErrors.Add(error));
                    throw exception;
                }

                return messageDetail;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
