using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection
{
    /// <summary>
    /// Sends to connections addressed by a unique id string.
    /// </summary>
    public interface IServer
    {
        WebContextHolder WebContextHolder { get; }
        /// <summary>
        /// reading 4 byte as message length , 2 byte as instruction  , 1 byte sender flag , 1 byte encoding , 1 byte Is Compressed
        /// </summary>
        /// <param name="connectionUniqueId"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> SendBytesAsync(string connectionUniqueId, byte[] data, string sender);
        /// <summary>
        /// Sends text under an instruction code, formatted by the per-client settings.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SendAsync(string connectionUniqueId, EnServerMessageInstruction instruction, string data, ClientConnectionSettings sett);
        /// <summary>
        /// Lets a caller test for a connection before sending to an id that may be gone.
        /// </summary>
        bool ExistsConnection(string connectionUniqueId);
    }
}
