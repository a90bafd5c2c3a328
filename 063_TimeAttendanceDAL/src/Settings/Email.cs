/*
 * Serializable settings for email notifications: the Titr and Body texts for Taradod and Absent
 * mails, the manager address, the sender account, the flags that choose which mails go out, and
 * bracketed tokens with default values.
 */
using SmartAssembly.Attributes;
using System;

namespace TimeAttendanceDAL.Settings
{
    [Serializable]
    [DoNotPruneType]
    public class Email
    {
        public string EmailTaradodTitr { get; set; }
        public string EmailTaradodBody { get; set; }
        public string EmailAbsentTitr { get; set; }
        public string EmailAbsentBody { get; set; }
        public string EmailManager { get; set; }
        public string EmailSender { get; set; }
        public string EmailSenderPass { get; set; }
        public bool SendTaradodManage { get; set; }
        public bool SendTaradodValed { get; set; }
        public bool IsSendEmailAbsentManager { get; set; }
        public bool IsSendEmailAbsentPerson { get; set; }
        public int IdSamane { get; set; }
        /// <summary>
        /// A public field, unlike the other members, which are properties.
        /// </summary>
        public int DaysToSendTaradod;
        /// <summary>
        /// Email stays off unless it is set explicitly.
        /// </summary>
        public bool EnableEmail { get; set; } = false;
        /// <summary>
        /// Held as text in hours:minutes form, defaulting to "04:00".
        /// </summary>
        public string AfterMinutsSndAbsentEmail { get; set; } = "04:00";

        public string TitlePersonNameOld { get; set; } = "[PersonName]";
        /// <summary>
        /// The old and new person-name tokens have the same default, "[PersonName]".
        /// </summary>
        public string TitlePersonNameNew { get; set; } = "[PersonName]";
        public string TitleMoeinCode { get; set; } = "[CodeMoein]";
        public string TitleTafsilCode { get; set; } = "[CodeTafsil]";
        public string TitleDate { get; set; } = "[Date]";
        public string TitleTime { get; set; } = "[Time]";
        public string TitleTypeTaradod { get; set; } = "[TaradodType]";
        public string TitleOverTime { get; set; } = "[EzafeKar]";
        public string TitleLowTime { get; set; } = "[KasreKar]";
    }
}
