/*
 * Three log inserts for SignalR traffic: a sent Packet with its connection ids, raw received bytes
 * from one connection, and a send request with its Source, DepId and UserId.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
namespace Server.Core
{
    public interface IDalSignalRLogger
    {
        Task SlogSent_InsertAsync(Packet Message, List<string> ConnectionUniqueIds);

        Task SlogReceviedMsg_InsertAsync(byte[] Message, string ConnectionUniqueId);

        Task SlogSendReq_InsertAsync(Packet Message, short Source, short DepId, int UserId, List<string> ConnectionUniqueId);
    }
}
