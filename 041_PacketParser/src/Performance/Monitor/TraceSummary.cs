namespace PacketParser.Performance.Monitor
{
  /// <summary>
  /// Represents statistics gathered 
  /// across multiple traces for a service, 
  /// or for the duration represented 
  /// by an instance of this object.
  /// </summary>
  public class TraceSummary
  {
    // Name of the service operation.
    public string OperationName { get; set; }

    // Number of times the operation was seen.
    public ulong Count { get; set; }

    // Total amount of time spent in the operation
    // across all traces.
    public ulong ElapsedSum { get; set; }
  }
}
