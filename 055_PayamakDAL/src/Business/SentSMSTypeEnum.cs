namespace PayamakDAL.Business
{
    /// <summary>
    /// The kind of a reminder queued in the outbox, passed as the message's priority (PayamakSettings' cheque reminder
    /// names it; the instalment and personal-cheque reminders pass 1 alike).
    /// </summary>
    public enum SentSMSTypeEnum : short
    {
        SmsCheck = 1
    }
}
