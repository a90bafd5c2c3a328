/*
 * Declares WebCusGroup storage: a batch save with hash id and source, a nullable read by
 * modification time, and lookups by Guid or short Id that return ICusGroup rather than the
 * concrete type.
 */
using PacketParser.Entities.Interfaces;
namespace Server.Core
{
    public interface IDalCusGroup
    {
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashid, PacketParser.Entities.ENSource source, List<WebCusGroup> lst, CancellationToken token);


        Task<List<WebCusGroup>?> GetAllAsync(short depId, DateTime Modified, CancellationToken cancellationToken);
        Task<ICusGroup?> GetAsync(short depId, Guid groupGuid);
        Task<ICusGroup?> GetAsync(short depId, short Id);
    }
}
