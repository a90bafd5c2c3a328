using PacketParser.Entities.Attendance;
using System;

namespace PacketParser.BusinessLayer.Models.Attendance
{
    public class HardWareCodeCustomerModel
    {
        public Guid Guid { get; set; }
        public Guid DeviceGuid { get; set; }
        public DeviceModelEnumType DeviceType { get; set; }
        public Guid PersonGuid { get; set; }
        public string PersonName { get; set; }
        /// <summary>
        /// قسمتی دیگر از نام کاربر
        /// برای ارسال در دستگاه
        /// و استفاده کاربر به عنوان نام کاربری
        /// در بعضی از مدل ها
        /// </summary>
        public string HardWareName => Text.Negasht(PersonName).Replace("-", "").Replace(" ", "");
        /// <summary>
        /// کد حضورغیاب
        /// برای استفاده دستگاه
        /// </summary>
        public string HardWareCode { get; set; }
    }
}
