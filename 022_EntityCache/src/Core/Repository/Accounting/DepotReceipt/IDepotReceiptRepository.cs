/*
 * Declares the data-access contract for DepotReceiptBusiness records beyond IRepository. It covers
 * numbering and id2 lookup for an EnDepotReceiptType, a filtered report list, reference Guid
 * updates from SanadAttchmentModel items, and a lookup by order Guid. Each member takes a
 * CancellationToken and a tranName string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Models.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting.DepotReceipt
{
    public interface IDepotReceiptRepository : IRepository<DepotReceiptBusiness>
    {
        /// <summary>
        /// The next number is asked for one EnDepotReceiptType, and GetGuidById2Async likewise
        /// needs the type beside the id2.
        /// </summary>
        Task<int> GetNextNumberAsync(EnDepotReceiptType type,CancellationToken token,string tranName);
        Task<Guid> GetGuidById2Async(EnDepotReceiptType type,int id2, CancellationToken token, string tranName);
        Task<IEnumerable<DepotReceiptReportBusiness>> GetAllAsync(DepotReceiptFilter filter,CancellationToken token
            , string tranName);

        Task<ReturnedSaveFuncInfo> UpdateRefrenceGuidAsync(List<SanadAttchmentModel> model,CancellationToken token,string tranName);

        /// <summary>
        /// Guids of the receipts made from the order (invoice) with this Guid.
        /// </summary>
        Task<IEnumerable<Guid>> GetAllByOrderGuidAsync(Guid orderGuid, CancellationToken token, string tranName);
    }
}
