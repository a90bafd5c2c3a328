/*
 * Master-keyed repository for PardakhtCheckMBusiness in the Core.Repository namespace. On top of
 * the base calls, it lists items by cheque Guid, lists all items without a master, and offers a
 * save that takes the master object and an EnSystem value.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Core;
using PacketParser.Settings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Core.Repository
{
    public interface IPardakhtCheckMRepository : IPersistenceMasterRepository<PardakhtCheckMBusiness>
    {
        Task<IEnumerable<PardakhtCheckMBusiness>> GetAllWithChequeGuidAsync(Guid chequeGuid, CancellationToken token, string tranName = null);
        /// <summary>
        /// This overload takes the master PardakhtBusiness object rather than only its Guid, and
        /// its retry count is named trycount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, PardakhtBusiness masterItem, EnSystem system, short trycount, CancellationToken token, string tranName = null);
        Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(CancellationToken token, string tranName = null);
    }
}
