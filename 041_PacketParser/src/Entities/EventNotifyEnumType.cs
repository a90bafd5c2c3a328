namespace PacketParser.Entities
{
    /// <summary>
    /// Where a notice (EventArgsNotify) stands; the SMS program's notices start in the SMS box.
    /// </summary>
    public enum EventNotifyEnumType
    {
        SmsBox,
    }
}
