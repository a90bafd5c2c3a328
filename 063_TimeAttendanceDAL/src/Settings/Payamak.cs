using SmartAssembly.Attributes;
using System;

namespace TimeAttendanceDAL.Settings
{
    /// <summary>
    /// The SMS part of the time-attendance settings: which punches and absences send a text, to
    /// managers or to persons (or their parents), the texts themselves and the hours and minutes
    /// in which they go. Stored in serialized form with the other settings.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class Payamak
    {
        public bool EnablePayamak { get; set; }
        public string ConnectionStringPayamak { get; set; }
        public int IdSamane { get; set; }
        public bool SendVorodManage { get; set; }
        public bool SendKhorojManage { get; set; }
        public bool SendVorodValed { get; set; }
        public bool SendKhorojValed { get; set; }
        public string PayamakManageVorod { get; set; }
        public string PayamakManageKhoroj { get; set; }
        public string PayamakValedVorod { get; set; }
        public string PayamakValedKhoroj { get; set; }
        public string PayamakManageAdminMobs { get; set; }
        public bool IsSendSmsAbsentManager { get; set; }
        public bool IsSendSmsAbsentPerson { get; set; }
        public bool IsSendSmsVacationManager { get; set; }
        public bool IsSendSmsIncompleteManager { get; set; }
        public bool IsSendSmsIncompletePerson { get; set; }
        public string SmsAbsentManager { get; set; }
        public string SmsAbsentPerson { get; set; }
        public string SmsIncompleteManager { get; set; }
        public string SmsIncompletePerson { get; set; }
        public decimal SendSmsFromClockOfDay { get; set; }
        public decimal SendSmsToClockOfDay { get; set; }
        public decimal SendIncompleteSmsFromClock { get; set; }
        public decimal SendIncompleteSmsToClock { get; set; }
        public decimal SendTaradodSmsMaxMinutes { get; set; }
        public decimal SendAbsentSmsMinMinutesAfterShift { get; set; }
        public decimal SendAbsentSmsMaxMinutesAfterShift { get; set; }
    }
}
