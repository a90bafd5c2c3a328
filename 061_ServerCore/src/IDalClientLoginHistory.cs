/*
 * Declares login-history logging: an async insert whose tryCount defaults to 10, a read with all
 * filters optional, and a synchronous call that records a connection's disconnect time and reason.
 */
using Server.Core.Connection;


namespace Server.Core
{
    public interface IDalClientLoginHistory
    {


        Task<BusinessLayer.ReturnedSaveFuncInfo> InsertLogAsync(ClientLoginHistory logObj, short tryCount = 10);
        Task<List<ClientLoginHistory>> GettAllAsync(CancellationToken? token = default, long? top = default, long? hashId = default, DateTime? startTime = default);
        void InsertDisconnectTime(string ConnectionUniqueId, DateTime DisConnectTime, string reason);
    }

}
