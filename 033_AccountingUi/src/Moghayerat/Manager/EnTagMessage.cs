namespace AccountingUi.Moghayerat.Manager
{
    /// <summary>
    /// The kind of message a data-check action hands its result window with: the check found errors
    /// and asks for them to be put right.
    /// </summary>
    public enum EnTagMessage : short
    {
        ErrorAndRequestedText = 0
    }
}
