/*
 * Declares WebCusTitle storage: a batch save, a nullable read by modification time named GetAll
 * though it returns a Task, and lookups by Guid or short Id.
 */
namespace Server.Core
{
    public interface IDalCusTitle
    {
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, PacketParser.Entities.ENSource source, List<WebCusTitle> lst, CancellationToken token);
        Task<List<WebCusTitle>?> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken);
        Task<WebCusTitle?> GetAsync(short depId, Guid guid);
        Task<WebCusTitle?> GetAsync(short DepId, short Id);
    }

}
