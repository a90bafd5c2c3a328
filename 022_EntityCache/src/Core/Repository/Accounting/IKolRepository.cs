/*
 * Contract for KolBusiness accounts on top of the sync and editable-delivery bases. It offers
 * lookups by int code, child counts, code ranges, searches, gardesh bytes, and saves of single
 * items, lists or WebKol batches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IKolRepository : ISyncRepository<KolBusiness>,IEditableDelivery
    {
        Task<KolBusiness> GetAsync(int codeKol, CancellationToken token, string tranName);
        Task<int> CountChilderenNotZeroAsync(Guid guid, CancellationToken token, string tranName);

        /// <summary>
        /// The list save and SaveAsync both carry updateAccount and a tryCount; the WebKol overload
        /// further down takes neither.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount,
            short tryCount, CancellationToken token, string tranName);

        Task<IEnumerable<KolBusiness>> GetAllAsync(string search, CancellationToken token, bool? status,
            Guid? groupGuid, string tranName);
        /// <summary>
        /// Asks for the next int code in one group between startCode and endCode.
        /// </summary>
        Task<int> NextCodeInGroupAsync(Guid groupGuid, int startCode, int endCode, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, short tryCount, CancellationToken token, string tranName);
        Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName);
        /// <summary>
        /// Returns its result for one Guid as a raw byte array rather than typed rows.
        /// </summary>
        Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebKol> items, CancellationToken token, string tranName);
    }

}
