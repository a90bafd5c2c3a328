namespace PacketParser.Entities
{
    /// <summary>
    /// Where an error report says the error happened; stored as a smallint. No place is named in
    /// the code, so the stored numbers are kept as they come.
    /// </summary>
    public enum PlaceError : short
    {
    }
}
