/*
 * Declares WebDepEnteghal access: a single-item save with an int tryCount defaulting to 10, a Guid
 * load, a read filtered by ReadStatus values and capped by top, and FixAsync on one item.
 */
namespace Server.Core;
public interface IDalDepEnteghal
{
    Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(short depId, int depUserId, long hashId, ENSource _source, WebDepEnteghal item, int tryCount = 10);

    Task<WebDepEnteghal?> LoadDataAsync(short DepId, Guid guid);
    Task<List<WebDepEnteghal>?> GetAllAsync(short DepId, List<ReadStatus> ST, int top, CancellationToken cancellationToken);
    Task FixAsync(PacketParser.Entities.ConnectionData connection, WebDepEnteghal item);
    Task<WebDepEnteghal?> GetAsync(Guid guid, short depId);
}
