namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    /// <summary>
    /// The SignalR client of the licence service's hub for ILkServerService (ObdaDexInstances holds one).
    /// </summary>
    public interface ILkServerTcpSignalR : IGenericSignalRClient, ILkServerService
    {
    }
}
