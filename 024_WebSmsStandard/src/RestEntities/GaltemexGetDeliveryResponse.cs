using PacketParser.Entities;
using System.Collections.Generic;

namespace WebSmsStandard.RestEntities
{
    /// <summary>
    /// این کلاس پاسخ مربوط به متود دریافت وضعیت ارسال را نگهداری میکند
    /// </summary>
    public class GaltemexGetDeliveryResponse
    {
        /// <summary>
        /// لیست دریافت دیتا از نوع عدد صحیح
        /// </summary>
        public List<int> Result { get; set; }

        /// <summary>
        /// Status of the call. Result is meaningful only according to this status.
        /// </summary>
        public ResponseResult Message { get; set; }
    }
}
