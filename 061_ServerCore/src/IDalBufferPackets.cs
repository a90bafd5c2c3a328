/*
 * Declares insert, delete and read-all operations for BufferPacket records keyed by a hash id.
 */
namespace Server.Core
{
    public interface IDalBufferPackets
    {
        Task InsertAsync(BufferPacket BufferPacket);
        Task DeleteAsync(int Hashid);
        Task<List<BufferPacket>> GetAllAsync(short HashId);
    }
}
