using PacketParser.Entities;
using System.Collections.Generic;

namespace WebSmsStandard.RestEntities
{
    /// <summary>
    /// این کلاس پاسخ مربوط به متود فعال سازی متودهای ارسال فوری را نگهداری میکند
    /// </summary>
    public class ActiveSendJsonResponse
    {
        /// <summary>
        /// لیست پارامترهای بازگشتی
        /// </summary>
        public List<long> Result { get; set; }

        /// <summary>
        /// Status of the call. Result is meaningful only according to this status.
        /// </summary>
        public ResponseResult Message { get; set; }
    }
}
