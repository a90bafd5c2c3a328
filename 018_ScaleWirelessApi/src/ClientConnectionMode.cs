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
