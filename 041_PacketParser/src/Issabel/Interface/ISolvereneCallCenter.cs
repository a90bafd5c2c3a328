/*
 * Connection settings and live state for a call center: address and port, credentials, display
 * name, queue list, line release code and connection state.
 */
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Issabel.Interface
{
    public interface ISolvereneCallCenter
    {
        string Ip { get; set; }
        int Port { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string FriendllyName { get; set; }
        List<SolvereneQueue> Queues { get; set; }
        string LineReleaseCode { get; set; }
        EnConnectionState CallCenterStatus { get; set; }
    }
}
