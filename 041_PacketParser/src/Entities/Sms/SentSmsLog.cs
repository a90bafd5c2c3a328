/*
 * Plain record of one sent SMS: send time, text, outbox id, mobile number as long, guid string,
 * relation id, type.
 */
using System;

namespace PacketParser.Entities.Sms
{
    public class SentSmsLog
    {
        public DateTime SendDate { get; set; }
        public string SmsMessage { get; set; }
        public int SmsOutBoxId { get; set; }
        public long SmsMobileNumber { get; set; }
        public string Guid { get; set; }
        public int RelationId { get; set; }
        public EnSmsChqueType Type { get; set; }
    }
}
