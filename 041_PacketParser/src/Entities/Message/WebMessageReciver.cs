/*
 * Represents one receiver of a message: the receiver string, its send type and, on the server, the
 * owning message ID. The client overload validates only the receiver and its type. The server
 * overload also requires a positive MessageID. Any failure becomes a NotValidExeption listing
 * every error, and it is logged and rethrown.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Message.Validators;
using PacketParser.Exceptions;
using Serilog;
using System;
using System.Linq;

namespace PacketParser.Entities.Message
{
    public class WebMessageReciver
    {
        public long ID { get; set; }
        public long MessageID { get; set; }
        public string Reciver { get; set; }
        public EnMessageSendType Type { get; set; }
        /// <summary>
        /// Nullable, and neither factory sets it, so it stays null unless assigned elsewhere.
        /// </summary>
        public DateTime? Modified { get; set; }
        /// <summary>
        /// فقط در سمت کاربری استفاده کنید
        /// </summary>
        public static WebMessageReciver Factory(string reciver, EnMessageSendType type)
        {
            // Client path: MessageID stays 0, which the validator allows when isServer is false.
            var date = new WebMessageReciver();
            try
            {
                date.Reciver = reciver;
                date.Type = type;
                var validator = new WebMessageReciverValidator();
                // Checks that the receiver string is not null or empty and that the type is not
                // None.
                var validationRes = validator.ValidateModel(date, false);
                if (validationRes.HasError)
                {
                    var exception = new NotValidExeption("خطاهای زیر در رخ داده است \r\n");
                    validationRes.ErrorList.ToList().ForEach(error => exception.ValidationErrors.Add(error));
                    throw exception;
                }

                return date;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// فقط در سمت سرور استفاده کنید
        /// </summary>
        public static WebMessageReciver Factory(string reciver, EnMessageSendType type, long messageID)
        {
            var date = new WebMessageReciver();
            try
            {
                date.Reciver = reciver;
                date.Type = type;
                // The server path links the receiver to its message, and the validator below
                // rejects a value of 0 or less.
                date.MessageID = messageID;
                var validator = new WebMessageReciverValidator();
                // isServer true adds the MessageID check to the receiver and type rules.
                var validationRes = validator.ValidateModel(date, true);
                if (validationRes.HasError)
                {
                    var exception = new NotValidExeption("خطاهای زیر در رخ داده است \r\n");
                    validationRes.ErrorList.ToList().ForEach(error => exception.ValidationErrors.Add(error));
                    throw exception;
                }

                return date;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
