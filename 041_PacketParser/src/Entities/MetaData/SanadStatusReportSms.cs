/*
 * Holds the SMS settings for status reports: whether to send, a text pattern, and a send status.
 * MessagePattern returns a built-in multi-line template with bracketed placeholders whenever no
 * pattern has been set.
 */
namespace PacketParser.Entities.MetaData
{
    public class SanadStatusReportSms
    {
        private string _pattern;
        public bool IsSendSms { get; set; }

        public string MessagePattern
        {
            get
            {
                // The default is filled in lazily on read. Setting null or an empty string makes
                // the next read return the built-in template again.
                if (string.IsNullOrEmpty(_pattern))
                    _pattern = "[نام مشتری] عزیز ❤\uFE0F\r\nسفارش شما با شماره [شماره رسید] در مرحله [نام وضعیت] می باشد.\r\nتا آخرین مرحله کنار شما هستیم ! 🌺\r\n🏢 [نام شرکت]\r\n☎\uFE0F [تلفن]\r\n📱 [همراه]";

                return _pattern;
            }

            set => _pattern = value;
        }

        public PayamakSendStatus SendStatus { get; set; }
    }
}
