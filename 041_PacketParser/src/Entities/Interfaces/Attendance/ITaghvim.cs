namespace PacketParser.Entities.Interfaces.Attendance
{
    /// <summary>
    /// A calendar day with its occasion and official-holiday flag: the same record as ICalendar,
    /// under the name the calendar aggregator and its entities use.
    /// </summary>
    public interface ITaghvim : ICalendar
    {
    }
}
