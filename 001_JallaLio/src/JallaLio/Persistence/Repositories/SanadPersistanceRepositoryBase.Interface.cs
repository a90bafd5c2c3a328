using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The members of EntityCache's voucher repository interface in the form its business class
    /// calls them.
    /// </summary>
    internal abstract partial class SanadPersistanceRepositoryBase
    {
        public Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness item, EnSystem system, int oldSanadNo, CancellationToken token, string tranName,
            IEnumerable<ViewSanadDetailCoverBusiness> lst, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => SaveAsync(nameof(SaveAsync), item, system, oldSanadNo, token, tranName, lst, autoSanadItemsForSave);

        public Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
            => GetAllRoznameSanadDetAsync(new RoznameFilter { DateFrom = date1, DateTo = date2 }, tranName, token);

        /// <summary>
        /// Documents are kept by Guid here; an int document id is another version's key (the
        /// version-5 reader answers it).
        /// </summary>
        public Task<Guid> AsId_To_AsGuidAsync(int asId, Document asType, CancellationToken token, string tranName) => throw new NotSupportedException();
    }
}
