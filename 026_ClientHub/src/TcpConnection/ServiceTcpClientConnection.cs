/*
 * TCP client connection for a given port and TcpClient that passes 4096 to its base and starts
 * initialization in the constructor, logging construction errors.
 */
using PacketParser.Assistance.Net;
using Serilog;
using System;
using System.Net.Sockets;

namespace ClientHub.TcpConnection
{
    public class ServiceTcpClientConnection : BaseTcpClientConnection
    {
        public override string PingCommand => "";

        public ServiceTcpClientConnection(int port, TcpClient connection, ILogger? logger = null) : base(port, connection, logger, 4096)
        {
            try
            {
                InitializeAsync();
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
    }
}
