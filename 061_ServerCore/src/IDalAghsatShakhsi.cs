/*
 * Declares data access for WebAghsatShakhsi. It matches the Ashkhas contract except for the
 * TafsilGuid date-range read: a batch save tagged with an ENSource, reads by department and
 * modification time, in full or per hash-id partition, and a Guid lookup that may return null.
 */
namespace Server.Core
{
    public interface IDalAghsatShakhsi
    {
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, List<WebAghsatShakhsi> lst, PacketParser.Entities.ENSource Source, CancellationToken token);
        Task<List<WebAghsatShakhsi>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken);
        Task<List<WebAghsatShakhsi>> GetAllAsync(short DepId, CancellationToken cancellationToken);
        Task<List<WebAghsatShakhsi>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
        Task<List<WebAghsatShakhsi>> GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken);
        Task<WebAghsatShakhsi?> GetAsync(Guid guid, short depId);
    }

}
