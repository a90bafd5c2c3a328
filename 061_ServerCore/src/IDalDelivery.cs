/*
 * Declares WebDelivery storage, partly keyed by a ConnectionData. It covers a batch save of
 * IDelivery items, load and removal by Guid, nullable reads by modification time or by a Guid
 * list, and a save from connection event args.
 */
namespace Server.Core;

public interface IDalDelivery
{
    /// <summary>
    /// Each write here takes a tryCount that defaults to 10 when omitted.
    /// </summary>
    Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(PacketParser.Entities.ConnectionData connection, IEnumerable<IDelivery> lst, short tryCount = 10);
    Task<WebDelivery?> LoadDataAsync(PacketParser.Entities.ConnectionData connection, Guid Guid);
    Task<List<WebDelivery>?> GetAllAsync(short depId, DateTime Modified, CancellationToken? token = default);
    Task<List<WebDelivery>?> GetDeliveryByGuidSAsync(short depId, List<Guid>? guids, CancellationToken? token = default);
    Task<BusinessLayer.ReturnedSaveFuncInfo> SaveDeliveryAsync(PacketParser.EventArgs.ConnectionEventArgs<WebDelivery> e, short tryCount = 10);

    Task<BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(PacketParser.Entities.ConnectionData connection, Guid guid, short tryCount = 10);

}
