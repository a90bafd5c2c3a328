/*
 * Carries a department's SMS settings as plain values: decimal minute and clock bounds, on/off
 * flags, message and mobile text, and an integer IdSamane. It has no logic of its own.
 */
namespace PacketParser.BusinessLayer.Models.Attendance
{
    public class AttDepartmentAdminSms
    {
        public decimal SendAbsentSmsMinMinutesAfterShift { get; set; }
        public decimal SendAbsentSmsMaxMinutesAfterShift { get; set; }
        /// <summary>
        /// This is a public field, not a property, so code that reflects over properties only, such
        /// as property-based binding, does not see it.
        /// </summary>
        public decimal SendTaradodSmsMaxMinutes;
        public decimal SendIncompleteSmsFromClock { get; set; }
        public decimal SendIncompleteSmsToClock { get; set; }
        public decimal SendSmsFromClockOfDay { get; set; }
        public decimal SendSmsToClockOfDay { get; set; }
        public bool EnablePayamak { get; set; }
        public string PayamakManageVorod { get; set; }
        public string PayamakManageKhoroj { get; set; }
        public string SmsAbsentManager { get; set; }
        public string SmsIncompleteManager { get; set; }
        public string PayamakManageAdminMobs { get; set; }
        public bool SendVorodManage { get; set; }
        public bool SendKhorojManage { get; set; }
        public bool IsSendSmsAbsentManager { get; set; }
        public bool IsSendSmsIncompleteManager { get; set; }
        public int IdSamane { get; set; }
    }
}
