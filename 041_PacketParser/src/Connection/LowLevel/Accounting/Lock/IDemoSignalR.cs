namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    /// <summary>
    /// The SignalR client of the licence service's hub for IDemoService (ObdaDexInstances holds one).
    /// </summary>
    public interface IDemoSignalR : IGenericSignalRClient, IDemoService
    {
    }
}
