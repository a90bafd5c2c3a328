using System;

namespace PacketParser.SiteManagementApiModel
{
    /// <summary>
    /// What the packet-log sums report asks the main server for: one link's (department and hash) sums between two dates.
    /// </summary>
    public class WebLogPacketSumModel
    {
        public int DepId { get; set; }
        public int HashId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
