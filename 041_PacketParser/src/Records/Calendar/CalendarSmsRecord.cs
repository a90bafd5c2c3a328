/*
 * Mutable record carrying SMS text, a numeric receiver and a reference GUID.
 */
using System;

namespace PacketParser.Records.Calendar
{
    public record  CalendarSmsRecord
    {
        public Guid RefrenceGuid { get; set; }
        public string SmsText { get; set; }
        public long Reciever { get; set; }
    }
}
