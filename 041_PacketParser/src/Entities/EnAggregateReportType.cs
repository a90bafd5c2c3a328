/*
 * Aggregation periods numbered 0, 1 and 2, from daily to monthly.
 */
namespace PacketParser.Entities
{
    public enum EnAggregateReportType
    {
        Dailly = 0,
        Weeklly = 1,
        Monthlly = 2,

    }
}
