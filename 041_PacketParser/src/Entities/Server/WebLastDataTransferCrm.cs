/*
 * Holds one row of a client's transfer summary: the user and connection it belongs to, packet
 * counts and byte sums in each direction, the last packet's type and action, the time window and
 * whether the client is online.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A client's last data transfer with the main server, as the CRM lists it (packet log sums).
    /// </summary>
    public class WebLastDataTransferCrm : ILastDataTransferCrm
    {
        public long hashId { get; set; }
        public long HashId { get; set; }
        public int DepUserId { get; set; }
        public short DepId { get; set; }
        public string Username { get; set; }
        public string ConnectionUniqueId { get; set; }
        public int DisconnectedCount { get; set; }
        public long SumRecieved { get; set; }
        public long SumSent { get; set; }
        public long SumSentClientPacketLengh { get; set; }
        public long SumServerReceivedPacketLengh { get; set; }
        public int ClientSentPacketCount { get; set; }
        public int ServerReceivedPacketCount { get; set; }
        public PacketType PacketType { get; set; }
        /// <summary>
        /// A plain short and not one action enum, because the entity action enums share numbers,
        /// such as 5 for ReadRequest.
        /// </summary>
        public short PacketAction { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime LastConnectionTime { get; set; }
        public ENSource Source { get; set; }
        public DateTime LastSync { get; set; }
        public bool IsOnline { get; set; }
    }
}
