namespace PacketParser.Entities.Sms
{
    /// <summary>
    /// Which reminder an SMS log row records; the main window's cheque reminder writes and reads MakeSh rows so that a
    /// cheque due today is texted once.
    /// </summary>
    public enum EnSmsChqueType
    {
        MakeSh = 1
    }
}
