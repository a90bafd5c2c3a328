using PacketParser.Entities;
using PacketParser.Issabel.Interface;
using System.Collections.Generic;

namespace PacketParser.Issabel
{
    /// <summary>
    /// Stored and transferred form of one call-centre server: its address, login, queues and last
    /// known connection state.
    /// </summary>
    public class SolvereneCallCenterBase : ISolvereneCallCenter
    {
        public string Ip { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FriendllyName { get; set; }
        public List<SolvereneQueue> Queues { get; set; }
        public string LineReleaseCode { get; set; }
        public EnConnectionState CallCenterStatus { get; set; }
    }
}
