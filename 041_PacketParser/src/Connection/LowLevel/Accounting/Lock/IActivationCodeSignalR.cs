namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    /// <summary>
    /// The SignalR client of the licence service's hub for IActivationCodeService (ObdaDexInstances holds one).
    /// </summary>
    public interface IActivationCodeSignalR : IGenericSignalRClient, IActivationCodeService
    {
    }
}
