namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    /// <summary>
    /// The SignalR client of the licence service's hub for ICheckActivationService (ObdaDexInstances holds one).
    /// </summary>
    public interface ICheckActivationSignalR : IGenericSignalRClient, ICheckActivationService
    {
    }
}
