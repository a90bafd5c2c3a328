/*
 * Adds a read-only property that converts DateRegister through Calendar.MiladiToShamsi on every
 * read.
 */
using PacketParser.Payamak.Entities;

namespace PayamakUi.Classes.Entities
{
    public class SMSTemplate : BaseSmsTemplate
    {
        public string DateRegisterPersian => PacketParser.Calendar.MiladiToShamsi(this.DateRegister);
    }
}
