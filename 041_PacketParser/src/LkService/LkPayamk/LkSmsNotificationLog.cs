/*
 * A row linking an SMS notification template Id to an LkSerial and a registration date.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.LkService.LkPayamk
{
    public class LkSmsNotificationLog
    {
        public long Id { get; set; }
        public int LkSmsNotificationTemplateId { get; set; }
        public long LkSerial { get; set; }
        public DateTime RegisteDate { get; set; }
    }
}
