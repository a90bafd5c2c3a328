namespace PacketParser.Entities.Accounting.Crm
{
    /// <summary>
    /// Where a call log stands in its ServerStatus column beside the ServerStatusForClient values:
    /// Sent has the same number as ServerStatusForClient.Sent; a call still ringing, or whose ringing
    /// has just ended, is not complete and is not sent (the call log repository's not-sent query).
    /// </summary>
    public enum CallStatus : short
    {
        Sent = 1,
        Ringing = 100,
        RingingFinish = 101,
    }
}
