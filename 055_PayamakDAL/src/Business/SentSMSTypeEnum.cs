namespace PayamakDAL.Business
{
    /// <summary>
    /// The kind of a queued accounting message, handed to SmsOutBox as its priority (the reminders of 056 Hesabdari);
    /// the other accounting messages queue with 1 as well.
    /// </summary>
    public enum SentSMSTypeEnum : short
    {
        SmsCheck = 1,
    }
}
