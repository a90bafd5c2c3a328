using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting.DepotReceipt
{
    /// <summary>
    /// A depot receipt or remittance moves stock only: it posts no accounting voucher, so it
    /// changes no account and its account-change lists are empty. Its stock changes come from
    /// GetLstProductsAnbarChangesAsync.
    /// </summary>
    public partial class DepotReceiptBusiness
    {
        /// <summary>مخزن رسید انبار؛ این سند جدا به سرور تحویل داده نمی شود و مخزن تحویل ندارد (null)</summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.DepotReceipt as IEditableDelivery;

        public Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
            => Task.FromResult<SanadBusiness>(null);

        public Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => Task.FromResult(new List<HesabChanges>());

        public Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => Task.FromResult(new List<MoeinChanges>());

        public Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => Task.FromResult(new List<TafsilChanges>());
    }
}
