using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The members the version-5 move (SolraTix) calls on payments: the guids not moved yet, the
    /// transfer-line count, and the save that keeps the old voucher number, as ReceptionBusiness has them.
    /// </summary>
    public partial class PardakhtBusiness
    {
        public int EnteghalCount => Enteghal?.Count ?? 0;

        public static Task<List<Guid>> GetNotTransferedAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetNotTransferedAsync(token, tranName);

        /// <summary>
        /// Just for transfer payment from V5 to V6
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, int oldSanadNumber, CancellationToken token = default)
        {
            _oldPardakht = new PardakhtBusiness(ContextGuid) { SanadNo = oldSanadNumber };
            return SaveAsync(system, token, sendToServer: false, priority: Priority.SaveIntoFailedList);
        }
    }

    public partial class ReceptionBusiness
    {
        public static Task<List<Guid>> GetNotTransferedAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IReception.GetNotTransferedAsync(token, tranName);

        public static Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(string contextGuid, OperationTransfer filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IReception.UpdateTransferDateAsync(filter, token, tranName);
    }
}
