/*
 * Declares a batch save of WebChequeMOperation records, with the source ahead of the list, and a
 * nullable Guid lookup per department.
 */
namespace Server.Core;

public interface IDalChequeMOperation
{
    Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebChequeMOperation> lst, CancellationToken token);

    Task<WebChequeMOperation?> GetAsync(Guid guid, short depId);
}
