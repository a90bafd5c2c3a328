/*
 * Contract for a server that sends raw bytes or instruction-tagged messages to a connection named
 * by its unique ID, and receives system messages and raw bytes. Send results come back as
 * ReturnedSaveFuncInfo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using System.Threading.Tasks;

namespace ServerHub
{
    public interface IServer
    {
        public string ServerTempGuid { get; }
        WebContextHolder WebContextHolder { get; set; }

        public Task<ReturnedSaveFuncInfo> SendBytesAsync(string ConnectionUniqueId, byte[] data, string sender);

        public Task<ReturnedSaveFuncInfo> SendAsync(string connectionUniqueId, EnServerMessageInstruction instruction, string data, ClientConnectionSettings sett);

        public Task RecieveSystemMessagesAsync(EnServerMessageInstruction instruction, string data);
        public Task RecieveBytesAsync(byte[] data);






    }

}
