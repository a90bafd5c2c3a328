namespace PacketParser.Entities
{
    /// <summary>
    /// The base of the objects a report screen answers with (033 ReportTitleCode: a report's title and code).
    /// </summary>
    public class ResponseObject
    {
    }
}
