/*
 * Declares data access for WebAghsatAshkhas records scoped by a short department id. It covers a
 * batch save returning SaveResponse entries, reads by modification time, by TafsilGuid between
 * start and end, or in full, and a Guid lookup that may return null.
 */
namespace Server.Core
{
    public interface IDalAghsatAshkhas
    {
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, List<WebAghsatAshkhas> lst, PacketParser.Entities.ENSource Source, CancellationToken token);
        Task<List<WebAghsatAshkhas>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken);
        Task<List<WebAghsatAshkhas>> GetAllAsync(short DepId, Guid TafsilGuid, DateTime start, DateTime end, CancellationToken cancellationToken);
        Task<List<WebAghsatAshkhas>> GetAllAsync(short DepId, CancellationToken cancellationToken);
        /// <summary>
        /// Reads one slice. GetPartitionsAsync lists the short partition numbers for the same
        /// department and hash id.
        /// </summary>
        Task<List<WebAghsatAshkhas>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
        Task<List<WebAghsatAshkhas>> GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken);
        Task<WebAghsatAshkhas?> GetAsync(Guid guid, short depId);
    }
}
