using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A web-shop request that waits to be sent to the shop (the main server's sync, sp_WooPendingRequest_*).
    /// </summary>
    public class WebWooPendingRequest : IWooPendingRequest
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public short DepId { get; set; }
        public Guid EntityGuid { get; set; }
        public string Description { get; set; }
        public WooRequestType RequestType { get; set; }
        public string Data { get; set; }
    }
}
