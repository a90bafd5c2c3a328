/*
 * Specialises BaseTcpClientConnection for a service-side TCP client, with an empty ping command
 * and 4096 passed to the base constructor.
 */
using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.Entities;
using PacketParser.PacketParser.ConnectionManagement;
using Serilog;
using System;
using System.Net.Sockets;

namespace ClientHub.TcpConnection
{
    public class ServiceTcpClientConnection : BaseTcpClientConnection
    {
        public override string PingCommand => "";
        public ServiceTcpClientConnection(int port, TcpClient connection, ILogger logger = null) : base(port, connection, logger, 4096)
        {
            try
            {
                // Not awaited; the catch only sees exceptions thrown while the call itself runs,
                // not a faulted returned task.
                InitializeAsync();
            }
            catch (Exception exp)
            {
                exp.StartLog();
            }
        }
    }
}
