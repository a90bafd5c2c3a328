using System;

namespace ScaleWirelessApi
{
    /// <summary>
    /// Which side opens the connection.
    /// </summary>
    public enum ConnectionMode
    {
        Server = 0
           , Client = 1
           // The modes ScaleService's connections name: its TCP listeners' server side, the Sadr LSG scales' kept-open
           // connections and the Radin scales, whose sales are read from their own database.
           , Net_TCP_Server_Server = Server
           , KeepAlive = 2
           , Process = 3
    }
    /// <summary>
    /// Remote endpoint used to open a connection to the scale.
    /// </summary>
    public interface IClientConnection
    {
        String HostName { get; set; }
        Int32 Port { get; set; }
    }

}
