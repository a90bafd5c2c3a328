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
    }
}
