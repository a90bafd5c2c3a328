namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    /// <summary>
    /// The SignalR client of the licence service's hub for ISoftwareSerialService (ObdaDexInstances holds one).
    /// </summary>
    public interface ISoftwareSerialManagerSignalR : IGenericSignalRClient, ISoftwareSerialService
    {
    }
}
