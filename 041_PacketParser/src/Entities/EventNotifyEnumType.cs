namespace PacketParser.Entities
{
    /// <summary>
    /// Where a notice (EventArgsNotify) stands; the SMS program's notices start in the SMS box.
    /// </summary>
    public enum EventNotifyEnumType
    {
        SmsBox,
        /// <summary>Not seen by anyone yet (stored as 21).</summary>
        کسی_دیده_نشده_21 = 21,
        /// <summary>A notice waiting for its reader (the time-attendance notice list, 049 FrmEventNotifyList): the
        /// unseen notices, the status the list's date-range read asks for.</summary>
        SubscribeNote = کسی_دیده_نشده_21,
        /// <summary>A notice its reader has ticked as read (049 FrmEventNotifyList saves it so): it leaves the list.</summary>
        ReadNote = 22,
    }
}
