/*
 * Extends the INoGuidRepository contract for BarcodeBusiness with lookups by barcode text or by a
 * list of product Guids. It also adds removals by barcode, by one product Guid or by a list of
 * them, each reporting through ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository
{
    public interface IBarcodeRepository : INoGuidRepository<BarcodeBusiness>
    {
        /// <summary>
        /// The barcodes whose sequence conflicts with another product's (data check 52).
        /// </summary>
        Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.BarcodeModel>> GetAllConflictsAsync(CancellationToken token = default, string tranName = "");

        Task<BarcodeBusiness> GetAsync(string barcode, CancellationToken token, string tranName);

        /// <summary>
        /// The removals take tranName before the token, while GetAsync takes the token first.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, CancellationToken token);
        Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, CancellationToken token);
        /// <summary>
        /// Despite its singular name, prdGuid is a List&lt;Guid&gt; here. This is the ranged
        /// counterpart of RemoveAsyncByPrdGuid.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, CancellationToken token);

        Task<List<BarcodeBusiness>> GetByPrdGuidAsync(List<Guid> prdGuid, CancellationToken token, string tranName);
    }
}
