namespace PacketParser.Performance.Monitor
{
    /// <summary>
    /// A metrics engine that a TraceStatistician may be given (JaegerBuilder.SetMetrics); the
    /// statistician only checks whether it has one.
    /// </summary>
    public interface ITraceSummaryMetrics
    {
    }
}
