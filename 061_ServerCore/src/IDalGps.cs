/*
 * Declares one batch save of WebGPS points, with the accompanying ids passed alongside and a
 * tryCount that defaults to 10.
 */
namespace Server.Core;

public interface IDalGps
{
    Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<List<PacketParser.EventArgs.SaveResponse>>?> SaveAsync(List<WebGPS> lst, int depUserId, short depId, long hashId, long ime, Guid UserAccGuid, Guid userDepGuid, short tryCount = 10);
}
